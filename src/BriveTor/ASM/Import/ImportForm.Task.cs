/*
 * Runs the import for this form and handles what follows it. StartImport checks that the log and
 * temp folders can be written, collects the ticked rows from the direct (MSI) and install-capture
 * tables, records them in a restart journal, fills in the task configuration XML and starts the
 * tasks. As each file finishes, file_OnTasksProcessed updates the shared counters, the journal,
 * the summary control and the grid's StatusId, and moves the step display on when the run ends.
 * Analyse then reads application ids from the task results XML and switches to the analysis view.
 * The remaining members set button states for each phase, show a task's GUI or log, and select or
 * mark rows in the current grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TaskManager;
using System.Xml;
using System.Data;
using System.IO;
using System.Collections;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Utilities;
using System.Xml.XPath;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Facades;
using Logger = BriveTor.ASM.Common.Logger;
namespace BriveTor.ASM.Import
{
    partial class ImportForm
    {
        #region Main Task execution
        /// <summary>
        /// Handler for when the current task changes; this is fired by the TaskManagerController
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void currentTask_OnTaskChanged(object sender, EventArgs e)
        {
            // Only the grid is redrawn here. Per-file status columns are written by
            // file_OnTasksProcessed, so a task change just repaints whatever StatusId values are
            // already stored.
            RefreshGrid();
        }

        /// <summary>
        /// Loops through the grid for the specified master table and looks for a processing file
        /// with the same filepath as the one that has been passed in.
        /// It then updates the StatusId for that file based on the tasks current status/warnings
        /// </summary>
        /// <param name="masterTable"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        bool UpdateStatusId(string masterTable, ProcessingFile file)
        {
            // Finds the row by FileFullName string equality, not by object reference, and stops at
            // the first match. It returns false when no row in this table matches, which lets the
            // caller try a second table.
            bool found = false;
            foreach (DataRow row in importDataSet.Tables[masterTable].Rows)
            {
                // Each row keeps its ProcessingFile object in the processingfileToken column. Rows
                // whose cell holds null are skipped.
                ProcessingFile potential = (ProcessingFile)row[processingfileToken];
                if(potential != null)
                    if (potential.FileFullName == file.FileFullName)
                    {
                        // The STATUS enum is stored in the StatusId column as its integer value,
                        // which is what the grid reads.
                        STATUS newstatus = GetStatusId(file);
                        row["StatusId"] = (int)newstatus;
                        found = true;
                        break;
                    }
            }
            return found;
        }

        /// <summary>
        /// From the given tasks current status and warnings, determne what the STATUS_* should be for
        /// this file, in relation to is being displayed in the list on the ImportForm..
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        STATUS GetStatusId(ProcessingFile file)
        {
            // Only the last task decides the result. NONE maps to NOTSTARTED, FAILED maps to
            // FAILURE, and COMPLETE maps to WARNING or SUCCESS depending on the warning flag. Any
            // other TaskStatus keeps the NOTSTARTED default. For example, COMPLETE with
            // LastTaskHasWarning true gives STATUS_WARNING.
            TaskStatus status = file.Tasks.LastTaskStatus;
            bool war = file.Tasks.LastTaskHasWarning;

            STATUS retStatus = STATUS.STATUS_NOTSTARTED;

            switch (status)
            {
                case TaskStatus.NONE:
                    retStatus = STATUS.STATUS_NOTSTARTED;
                    break;
                case TaskStatus.COMPLETE:
                    retStatus = war ? STATUS.STATUS_WARNING : STATUS.STATUS_SUCCESS;
                    break;
                case TaskStatus.FAILED:
                    retStatus = STATUS.STATUS_FAILURE;
                    break;
            }
            return retStatus;
        }

        
        /// <summary>
        /// Event handler fired when the tasks have been processed for a file. This is received
        /// directly from the file..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void file_OnTasksProcessed(object sender, ProcessingFileEventArgs args)
        {
            // Each result branch counts the file once as processed and once as either succeeded or
            // failed, in the MSI or non-MSI counters. A file counts as MSI when it appears in the
            // direct import grid. Only MSI files get journal records for their outcome.
            try
            {
                ProcessingFile file = sender as ProcessingFile;

                // A file with any failed task counts as failed. For an MSI file the journal Status
                // is set to FAILED so the run can be resumed from the restart file.
                if (args.Result == ProcessingFileEventArgs.FileResult.SomeTasksFailed)
                {
                    if (IsMSI(file))
                    {
                        MsiFailedFiles++;
                        MsiProcessedFiles++;
                        Restart.WriteJournalRecord(file, "Status", "FAILED");
                    }
                    else
                    {
                        NonMsiFailedFiles++;
                        NonMsiProcessedFiles++;
                    }
                    // The step moves on only after the last outstanding file reports, so earlier
                    // files leave the step display as it is.
                    if (AllFilesProcessed)
                        ToStepImport();
                }
                else if (args.Result == ProcessingFileEventArgs.FileResult.AllTasksSucceeded)
                {
                    // SucceededFiles counts successes of both kinds and is what ToStepImport uses
                    // for the step's Value. MSI successes also write Ticked False to the journal,
                    // next to their final status.
                    SucceededFiles++;
                    if (IsMSI(file))
                    {
                        MsiSuccessfullFiles++;
                        MsiProcessedFiles++;
                        Restart.WriteJournalRecord(file, "Status", file.Status.ToString());
                        Restart.WriteJournalRecord(file, "Ticked", "False");
                    }
                    else
                    {
                        NonMsiProcessedFiles++;
                        NonMsiSuccessfullFiles++;
                    }
                    if (AllFilesProcessed)
                        ToStepImport();
                }
                else if (args.Result == ProcessingFileEventArgs.FileResult.SomeTasksCancelled)
                {
                    // A cancelled file counts as a failure. Unlike the other two branches,
                    // ToStepImport is called here without checking AllFilesProcessed, so the step
                    // display moves on as soon as one cancellation arrives.
                    if (IsMSI(file))
                    {
                        MsiFailedFiles++;
                        MsiProcessedFiles++;
                        Restart.WriteJournalRecord(file, "Progress", "CANCELLED");
                    }
                    else
                    {
                        NonMsiFailedFiles++;
                        NonMsiProcessedFiles++;
                    }
                    ToStepImport();
                }

                // Warnings are counted apart from the result, so one file can be both succeeded
                // and warned. When the sender is not a ProcessingFile, the summary is still
                // refreshed, with blank file name and status.
                if (file != null)
                {
                    if (args.Warnings)
                    {
                        FilesWithWarnings++;
                        Restart.WriteJournalRecord(file, "Warnings", "True");
                    }
                    
                    SummaryCtrl.UpdateImportSummary(MsiProcessedFiles, NonMsiProcessedFiles, SucceededFiles, MsiSuccessfullFiles, NonMsiSuccessfullFiles, MsiFailedFiles, NonMsiFailedFiles, FilesWithWarnings, file.FileName, file.StatusDescription);
                }
                else
                    SummaryCtrl.UpdateImportSummary(MsiProcessedFiles, NonMsiProcessedFiles, SucceededFiles, MsiSuccessfullFiles, NonMsiSuccessfullFiles, MsiFailedFiles, NonMsiFailedFiles, FilesWithWarnings, string.Empty, string.Empty);
                
                // The file is looked up in the Direct table first. InstallCapture is searched only
                // when no Direct row has the same full path.
                if (!UpdateStatusId("Direct", file))
                    UpdateStatusId("InstallCapture", file);

                RefreshGrid();
            }
            catch (Exception e)
            {
                // Any exception is logged and not rethrown, so it does not propagate back to the
                // file that raised the event.
                Logger.Exception("file_OnTaskProcessed()", e);
                return;
            }
        }

        /// <summary>
        /// Sees if the file that has been passed in is an MSI (finds if the file is a
        /// member of the direct import list
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        bool IsMSI(ProcessingFile file)
        {
            // Whether a file is MSI depends on which grid holds it, not on its extension.
            return GridContainsFile(gridDirectImport, file);
        }

        /// <summary>
        /// Handles the transition between the import task and the next..
        /// </summary>
        private void ToStepImport()
        {
            // Moves the step display to step 1. Its Value is true only when at least one file
            // succeeded: three failures and no successes give false.
            Steps.StepToStep(1);
            Steps.SequentialSteps[1].Value = (SucceededFiles > 0);
            Steps.SequentialSteps[1].Status = StateNode.StatusEnum.On;
        }

        /// <summary>
        /// This begins the import functionality code..
        /// </summary>
        void StartImport()
        {
            // Nothing is queued unless both folder checks pass and at least one row is ticked.
            // With no ticked rows the method returns quietly, with no message.
            try
            {
                // Each probe creates the folder if needed, then writes and deletes a small file.
                // This proves write access before any task starts and needs the folder.
                string pathFilesLogFile = UserProfile.Instance.FilesLogLocation + @"\test.txt";
                string pathFilesTempFile = UserProfile.Instance.FilesTempLocation + @"\temp.txt";

                // Correct the issue with settings directory potentially not being test as the settings wizard is not used.
                try
                {
                    Directory.CreateDirectory(UserProfile.Instance.FilesLogLocation);
                    File.WriteAllText(pathFilesLogFile, Properties.Resources.ImportForm_StartImport_Test);
                    File.Delete(pathFilesLogFile);
                }
                catch (Exception ex)
                {
                    // The dialog's extra button offers Configure. A Yes result opens the Files
                    // settings, but either way the import is not started by this call.
                    ThemedMessageBox tmb = new ThemedMessageBox(Properties.Resources.ImportForm_StartImport_Unable_to_write_to_log_file_location, 
                                                                Properties.Resources.ImportForm_StartImport_Unable_to_write_to_log_file_location,
                                                                "Unable to write to the following location:\r\n\r\n" + UserProfile.Instance.FilesLogLocation + "\r\n\r\nPlease ensure you have permissions to write to this location, or click 'Configure' to change the temporary file location and try again.\r\n\r\nFull Error: " + ex.Message);
                    tmb.SetExtraButtonText(Properties.Resources.ImportForm_StartImport_Configure);
                    tmb.ExtraButtonVisible = true;
                    if (tmb.ShowDialog() == DialogResult.Yes)
                    {
                        goToFilesConfiguration();
                    }
                    
                    return;
                }

                try
                {
                    Directory.CreateDirectory(UserProfile.Instance.FilesTempLocation);
                    File.WriteAllText(pathFilesTempFile, Properties.Resources.ImportForm_StartImport_Test);
                    File.Delete(pathFilesTempFile);
                }
                catch (Exception ex)
                {
                    ThemedMessageBox tmb = new ThemedMessageBox(Properties.Resources.ImportForm_StartImport_Unable_to_write_to_temp_file_location,
                                                                Properties.Resources.ImportForm_StartImport_Unable_to_write_to_temp_file_location,
                                                                "Unable to write to the following location: \r\n\r\n" + UserProfile.Instance.FilesTempLocation + "\r\n\r\nPlease ensure you have permissions to write to this location, or click 'Configure' to change the temporary file location and try again.\r\n\r\nFull Error: " + ex.Message);
                    tmb.SetExtraButtonText(Properties.Resources.ImportForm_StartImport_Configure);
                    tmb.ExtraButtonVisible = true;
                    if (tmb.ShowDialog() == DialogResult.Yes)
                    {
                        goToFilesConfiguration();
                    }

                    return;
                }

                UpdateAppLookup();

                // Only ticked rows from either table are imported. The two lists feed both the
                // summary totals and the dictionaries below.
                List<ProcessingFile> rowsDirect = GetCheckedRows(TableDirect);
                List<ProcessingFile> rowsInstall = GetCheckedRows(TableInstallCapture);

                if (rowsDirect.Any() || rowsInstall.Any())
                {
                    InitImportSummary(rowsDirect.Count, rowsInstall.Count);

                    // The file map and the restart file are reset before any record is inserted,
                    // so the journal holds only this run's files.
                    m_filemap.Clear();

                    Restart.CreateRestartFile(Restart.DefaultRestartFileName);

                    SummaryCtrl.StartTimer();

                    // Files are keyed by FileFullName. If two ticked rows in one table share a
                    // path, Add throws, and the outer catch reports that the import failed to
                    // start.
                    Dictionary<string, ProcessingFile> msiFiles = new Dictionary<string, ProcessingFile>();

                    foreach (ProcessingFile file in rowsDirect)
                    {
                        // Each file is reset and journalled with its row kind (MsiRow or
                        // NonMsiRow) before being handed to the task configuration.
                        file.Reset();
                        msiFiles.Add(file.FileFullName, file);
                        Restart.InsertRecord(file, "MsiRow");
                    }

                    Dictionary<string, ProcessingFile> nonMsiFiles = new Dictionary<string, ProcessingFile>();
                    foreach (ProcessingFile file in rowsInstall)
                    {
                        file.Reset();
                        nonMsiFiles.Add(file.FileFullName, file);
                        Restart.InsertRecord(file, "NonMsiRow");
                    }

                    // The task manager's common folder and results folder both point at the log
                    // location that was just checked as writable.
                    m_tm.Configuration.CommonFolder = UserProfile.Instance.FilesLogLocation;
                    m_tm.ResultsDir = UserProfile.Instance.FilesLogLocation;

                    XmlDocument task_config_xml = GetTaskConfigXML();

                    // VM checks run only when install-capture rows are ticked. A missing
                    // VMExecutionTask node, or a VMTest run that returns false, throws an
                    // exception that the outer catch shows to the user.
                    if (rowsInstall.Any())
                    {
                        // Note - we use the selected installcapture VM only
                        XmlNode vmcfgXmlNode = task_config_xml.SelectSingleNode("TaskConfig/VMExecutionTask");
                        if (vmcfgXmlNode == null)
                        {
                            throw new Exception(Properties.Resources.ImportForm_StartImport_No_VM_configuration_was_selected);
                        }

                        // First run the VM configuration check
                        if(!UserProfile.Instance.PersistentData.SkipVMSystemCheck)
                        {
                            TaskManager.Tasks.VMExecutionTask.VMTest vmconfigtest = new TaskManager.Tasks.VMExecutionTask.VMTest(m_tm.TaskController, vmcfgXmlNode.OuterXml, cbUseAutoClick.MyCheckBox.Checked);
                            vmconfigtest.OnShowHelp += ASMParent.RequestHelp;
                            if (!vmconfigtest.Run(this))
                            {
                                throw new Exception(Properties.Resources.ImportForm_StartImport_The_selected_VM_configuration_was_not_usable);
                            }
                        }
                    }

                    // The four Configure steps all edit the same XmlDocument. They must finish
                    // before its InnerXml is copied into TaskConfigParamsXML, or their changes
                    // would not reach the task manager.
                    ConfigureLegacySetupCaptureTasks(task_config_xml, msiFiles, nonMsiFiles);
                    ConfigureMsiDetailExtractorTask(task_config_xml, msiFiles);
                    ConfigureASMMsiLoaderTask(task_config_xml, msiFiles, nonMsiFiles);
                    ConfigureIceLoaderTask(task_config_xml);

                    m_tm.TaskConfigParamsXML = task_config_xml.InnerXml;

                    // The journal is saved only after configuration succeeds. The UI switches to
                    // the importing state just before BeginTask starts the tasks.
                    Restart.Save();

                    SetImportingStatus();
                    BeginTask();
                }
            }
            catch (ServiceCallForm.CancelledException)
            {
            }
            catch (Exception e)
            {
                // ServiceCallForm.CancelledException is caught first and ignored, so a cancelled
                // service call ends with no dialog. Every other exception's message is shown here.
                ThemedMessageBox prompt = new ThemedMessageBox(Properties.Resources.ImportForm_StartImport_Failed_to_start_the_import, Properties.Resources.ImportForm_StartImport_Failed_to_start_the_import_due_to_error_, e.Message, false);
                prompt.ShowDialog(this);
            }
        }

        private void goToFilesConfiguration()
        {
            // After Files settings are opened and ShowSettings returns true, SettingsSaved
            // refreshes this form only if another view is current.
            if (ASMParent.ShowSettings(SettingsContext.Files) && ASMParent.CurrentView != this)
            {
                // We are on a different tab, so just refresh this one
                SettingsSaved();
            }
        }

        /// <summary>
        /// Fills in the VMExecutionTask part of the configuration, found anywhere in the document.
        /// When there is no such node, the XML is left unchanged. CaptureMode is forced to
        /// InstallCapture, created if absent, and FileCommands is emptied before one FileCommand is
        /// added per file.
        /// </summary>
        private void ConfigureLegacySetupCaptureTasks(XmlDocument task_config_xml, Dictionary<string, ProcessingFile> msi_files, Dictionary<string, ProcessingFile> non_msi_files)
        {
            XmlNode vmcfgXmlNode = task_config_xml.SelectSingleNode("//VMExecutionTask");
            if (vmcfgXmlNode == null)
            {
                return;
            }

            XmlNode captureModeNode = vmcfgXmlNode.SelectSingleNode("CaptureMode") ?? vmcfgXmlNode.AppendChild(task_config_xml.CreateElement("CaptureMode"));
            captureModeNode.InnerText = "InstallCapture";

            XmlNode filecommandsNode = vmcfgXmlNode.SelectSingleNode("FileCommands");
            if (filecommandsNode == null)
            {
                filecommandsNode = task_config_xml.CreateElement("FileCommands");
                vmcfgXmlNode.AppendChild(filecommandsNode);
            }
            filecommandsNode.RemoveAll();

            // MSI files get a FileCommand only when they have an ImportManifestFileName, which is
            // written as the ImportManifest attribute. MSI files without one are left out.
            foreach (ProcessingFile totaskfile in msi_files.Values)
            {
                if (!string.IsNullOrEmpty(totaskfile.ImportManifestFileName))
                {
                    XmlElement fileNode = task_config_xml.CreateElement("FileCommand");
                    fileNode.SetAttribute("file", totaskfile.FileFullName);
                    fileNode.SetAttribute("InstallCommand", totaskfile.InstallCommand);
                    fileNode.SetAttribute("InstallWrkDir", totaskfile.InstallWrkDir);
                    fileNode.SetAttribute("InstallDriveLetter", totaskfile.InstallDriveLetter);
                    fileNode.SetAttribute("ImportManifest", totaskfile.ImportManifestFileName);

                    // The application name, manufacturer and version attributes are added only
                    // when ProductInfo is present.
                    if (totaskfile.ProductInfo != null)
                    {
                        fileNode.SetAttribute("ApplicationName", totaskfile.ProductInfo.ProductName);
                        fileNode.SetAttribute("ApplicationManufacturer", totaskfile.ProductInfo.CompanyName);
                        fileNode.SetAttribute("ApplicationVersion", totaskfile.ProductInfo.ProductVersion);
                    }

                    // The profile is serialized with its runtime type, so a derived profile keeps
                    // its own fields. The XML is then parsed again, and its root element is nested
                    // inside the ExecutionProfile element.
                    XmlElement executionProfileNode = task_config_xml.CreateElement("ExecutionProfile");

                    System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(totaskfile.ExecutionProfile.GetType());
                    StringWriter sw = new StringWriter();
                    xmls.Serialize(sw, totaskfile.ExecutionProfile);

                    XmlDocument ixd = new XmlDocument();
                    ixd.LoadXml(sw.ToString());
                    if (ixd.DocumentElement != null)
                    {
                        executionProfileNode.InnerXml = ixd.DocumentElement.OuterXml;
                    }

                    fileNode.AppendChild(executionProfileNode);
                    filecommandsNode.AppendChild(fileNode);
                }
            }

            // Every non-MSI file gets a FileCommand. It has the same attributes as the MSI one,
            // except for ImportManifest.
            foreach (ProcessingFile totaskfile in non_msi_files.Values)
            {
                XmlElement fileNode = task_config_xml.CreateElement("FileCommand");
                fileNode.SetAttribute("file", totaskfile.FileFullName);
                fileNode.SetAttribute("InstallCommand", totaskfile.InstallCommand);
                fileNode.SetAttribute("InstallWrkDir", totaskfile.InstallWrkDir);
                fileNode.SetAttribute("InstallDriveLetter", totaskfile.InstallDriveLetter);

                if (totaskfile.ProductInfo != null)
                {
                    fileNode.SetAttribute("ApplicationName", totaskfile.ProductInfo.ProductName);
                    fileNode.SetAttribute("ApplicationManufacturer", totaskfile.ProductInfo.CompanyName);
                    fileNode.SetAttribute("ApplicationVersion", totaskfile.ProductInfo.ProductVersion);
                }

                XmlElement executionProfileNode = task_config_xml.CreateElement("ExecutionProfile");

                System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(totaskfile.ExecutionProfile.GetType());
                StringWriter sw = new StringWriter();
                xmls.Serialize(sw, totaskfile.ExecutionProfile);

                XmlDocument ixd = new XmlDocument();
                ixd.LoadXml(sw.ToString());
                executionProfileNode.InnerXml = ixd.DocumentElement.OuterXml;

                fileNode.AppendChild(executionProfileNode);

                filecommandsNode.AppendChild(fileNode);
            }
        }

        
        /// <summary>
        /// Event handler handles a request to cancel the import..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BtnCancelClick(object sender, EventArgs e)
        {
            // The button is disabled at once to block repeat clicks. CancelImport runs on a
            // thread-pool thread, so the UI thread stays responsive while it works.
            btnCancel.Enabled = false;
            System.Threading.ThreadPool.QueueUserWorkItem((state) =>
                                                              {
                                                                  CancelImport();
                                                              });

        }

        /// <summary>
        /// Wizard Import click event, this event will start the Import process for the wizard..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnWizardImportClick(object sender, EventArgs e)
        {
            // When install-capture rows are ticked but no usable VM is chosen (no item, or the
            // Missing entry), the user sees a helper dialog instead of an import. If direct rows
            // are also ticked, the user may continue with MSI only. Otherwise the import is
            // blocked.
            bool allowImport = true;
            ImportHelperDialog helperDialog = new ImportHelperDialog() {SubHeadingText = string.Empty};
            // This closure sets allowImport to false. Choosing the settings link therefore cancels
            // the import once the dialog closes.
            Action gotoSettings = () =>
            {
                helperDialog.Close();
                allowImport = false;
                ASMParent.ShowSettings(SettingsContext.InstallCapture);
            };

            Action gotohelp = () =>
            {
                ASMParent.RequestHelp(HelpMapping);
            };

            // If there are VM imports AND we haven't set up any VMs, show the error.
            if (TableInstallCapture.Rows.OfType<DataRow>().Any(r => (bool)r[selectedToken]))
            {
                if (vmsToolStripComboBox.SelectedItem == null || vmsToolStripComboBox.SelectedItem.ToString() == Properties.Resources.ImportForm_BtnWizardImportClick_Missing)
                {
                    helperDialog.TitleText = Properties.Resources.ImportForm_BtnWizardImportClick_Before_you_can_use_Install_Capture_to_import_an_application__you_need_to_set_up_a_virtual_machine_configuration_;
                    if (TableDirect.Rows.OfType<DataRow>().Any(r => (bool)r[selectedToken]))
                    {
                        helperDialog.InitializeActionLinks(
                            "You can {import only msi files} or {create a virtual machine configuration}",
                            new[]{new Action(() =>
                                                 {
                                                     helperDialog.Close();
                                                     // This link unticks every install-capture row but
                                                     // leaves allowImport true, so the import goes ahead
                                                     // with the direct rows only.
                                                     TableInstallCapture.Rows.OfType<DataRow>().ToList().ForEach(r => r[selectedToken] = false);

                                                 }), gotoSettings}
                     );
                    }
                    else
                    {
                        allowImport = false;
                        helperDialog.InitializeActionLinks("{Create a virtual machine configuration} or {learn more about Install Capture Settings}", gotoSettings, gotohelp);
                    }
                    helperDialog.ShowDialog();
                }
            }

            // allowImport is read after the modal dialog returns, so it reflects whichever link
            // the user picked.
            if (allowImport)
            {
                ChangeProgressPanelVisibility();
                StartImport();
            }
        }

        /// <summary>
        ///Wizard import go to Analyse click event, this event starts the analysis from the wizard
        ///  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWizardGoToAnalyse_Click(object sender, EventArgs e)
        {
            // Passing false marks this as a manual analysis, so a warning is shown when nothing
            // qualifies.
            Analyse(false);
        }

        /// <summary>
        /// This builds up the list of application SIDs that will be passed to the analysis form
        /// prior to the analyis taking place.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="guid_identifier_list"></param>
        /// <param name="auto_analyse"></param>
        private void GetAppIdsToAnalyse(IEnumerable<ProcessingFile> files, List<string> guid_identifier_list, bool auto_analyse)
        {
            // Without a task results document, no application ids or GUIDs are added for these
            // files.
            if (TaskCompletionResult == null)
            {
                return;
            }
            XPathNavigator navtaskresults = TaskCompletionResult.CreateNavigator();
            XPathNodeIterator xnl;
            // A file qualifies when it has a FileFullName and either its Result reports Succeeded,
            // or auto_analyse is true and its Status is COMPLETE.
            foreach (ProcessingFile file in files)
            {
                // There are two ways a file can be added to the analyse list:
                //  1. The file was selected for manual analysis AND was successfully processed
                //  2. The file was auto selected, regardless of success/failure
                if (!string.IsNullOrEmpty(file.FileFullName) && 
                    ((file.Result != null && file.Result.Succeeded) || auto_analyse && !string.IsNullOrEmpty(file.FileFullName) && file.Status == TaskStatus.COMPLETE))
                {
                    // The file's full path is inserted between double quotes in the XPath. Only
                    // the first ASMMsiLoaderTask under the matching File element is read.
                    xnl = navtaskresults.Select(string.Format("//File[@target=\"{0}\"]/ASMMsiLoaderTask", file.FileFullName));
                    if (xnl.MoveNext())
                    {
                        // The application_id attribute is used only when it parses as an int. For
                        // example, "42" adds 42 to ApplicationSIDs and sets file.Id to 42.
                        if (xnl.Current.MoveToAttribute("application_id", ""))
                        {
                            // Found the application id attribute..
                            string application_sid = xnl.Current.Value;
                            int appsid;
                            if (int.TryParse(application_sid, out appsid))
                            {
                                if (application_sid != string.Empty)
                                {
                                    UserProfile.Instance.PersistentData.ApplicationSIDs.Add(Int32.Parse(application_sid));

                                    // Make this ProcessingFile as Self Provisioned so that it also gets considered.
                                    file.Id = Int32.Parse(application_sid);
                                }
                            }
                        }
                    }
                    // The GUID is added for every qualifying file, even when no application id was
                    // found in the results.
                    guid_identifier_list.Add(file.GuidIdentifier);
                }
            }
        }

        /// <summary>
        /// This method actually launches the analysis form
        /// </summary>
        private void Analyse(bool auto_analyse)
        {
            // ApplicationSIDs is cleared first, so it holds only ids from this call. Direct rows
            // are walked before install-capture rows, which fixes the order of the GUID list.
            List<ProcessingFile> table_a = GetCheckedRows(TableDirect);
            List<ProcessingFile> table_b = GetCheckedRows(TableInstallCapture);
            List<string> guid_identifier_list = new List<string>(); //Generic guids will be used to retrieve files from the list
            UserProfile.Instance.PersistentData.ApplicationSIDs.Clear();
            GetAppIdsToAnalyse(table_a, guid_identifier_list, auto_analyse);
            GetAppIdsToAnalyse(table_b, guid_identifier_list, auto_analyse);

            // Any qualifying file replaces the saved app group list with an empty one, saves the
            // converted app list and builds the analysis target. With no qualifying files, only a
            // manual request shows a warning.
            if(guid_identifier_list.Count > 0)
            {
                //Clear other list to make sure there are no other selected apps or groups
                UserProfile.Instance.PersistentData.SaveAppGroupList(UserProfile.Instance.UserInfo.Id, new List<int>());
                UserProfile.Instance.PersistentData.SaveAppList(UserProfile.Instance.UserInfo.Id,ApplicationFacade.ConvertGUIDListToApplicationSids(guid_identifier_list).ToList());
                analysisInfo = new AnalysisTargetInfo
                    {
                        Guids = ApplicationFacade.FilterGuidsByFingerprints(guid_identifier_list),
                        ModuleType = ModuleType.Desktop,
                        AnalyseSelectedApps = true,
                    };

                AutoAnalysis = auto_analyse;
                AnalysisRequested = true;
                // AutoAnalysis, AnalysisRequested and analysisInfo are set before SwitchView, so
                // the analysis view can read them through this form once it becomes current.
                TopParent.SwitchView(typeof(BriveTor.ASM.Analysis.AnalysisForm), false);
            }
            else if (!auto_analyse)
            {
                MessageBox.Show(Properties.Resources.ImportForm_Analyse_No_applications_were_successfully_imported_,Properties.Resources.ImportForm_Analyse_Warning);
            }
        }

        /// <summary>
        /// Returns the target built by the most recent Analyse call that found files to analyse.
        /// </summary>
        public AnalysisTargetInfo GetAnalysisContext()
        {
            return analysisInfo;
        }


        /// <summary>
        /// Analyse sets this to true. Nothing in this file sets it back to false.
        /// </summary>
        public bool AnalysisRequested { get; set; }

        public bool AutoAnalysis { get; set; }
        
        /// <summary>
        /// Idle state after an import. Analysis is enabled only while the license server is
        /// available, and importInProgress is cleared.
        /// </summary>
        private void SetCanImportStatus()
        {
            SuspendLayout();
            btnCancel.Enabled = false;
            btnWizardGoToAnalyse.Enabled = TopParent.IsLicenseServerAvailable;
            btnBrowse.Enabled = true;
            btnSearch.Enabled = true;
            btnFailedRemove.Enabled = true;
            btnRestore.Enabled = true;
            btnSaveTo.Enabled = true;
            btnWizardImport.Enabled = true;
            btnImportList.Enabled = true;
            tabImport.Visible = true;
            ChangeProgressPanelVisibility(false);
            importInProgress = false;
            ResumeLayout();
        }

        /// <summary>
        /// Only Cancel is enabled during a run. btnWizardImport, btnImportList and importInProgress
        /// are not changed here.
        /// </summary>
        private void SetImportingStatus()
        {
            SuspendLayout();
            btnCancel.Enabled = true;
            btnBrowse.Enabled = false;
            btnSearch.Enabled = false;
            btnBrowse.Enabled = false;
            btnFailedRemove.Enabled = false;
            btnRestore.Enabled = false;
            btnSaveTo.Enabled = false;
            btnWizardGoToAnalyse.Enabled = false;
            tabImport.Visible = true;
            ChangeProgressPanelVisibility(true);
            ResumeLayout();

        }

        /// <summary>
        /// Used while the wizard runs. It disables the editing and import buttons and sets
        /// importInProgress, but leaves tab and progress panel visibility alone.
        /// </summary>
        private void SetWizardStatus()
        {
            SuspendLayout();
            btnCancel.Enabled = false;
            btnBrowse.Enabled = false;
            btnSearch.Enabled = false;
            btnFailedRemove.Enabled = false;
            btnRestore.Enabled = false;
            btnSaveTo.Enabled = false;
            btnWizardImport.Enabled = false;
            btnImportList.Enabled = false;
            importInProgress = true;

            ResumeLayout();
        }

        /// <summary>
        /// Restores the buttons that SetWizardStatus disabled. It does not touch the analyse
        /// button, the tab or the progress panel.
        /// </summary>
        private void SetWizardCompleteStatus()
        {
            SuspendLayout();
            btnCancel.Enabled = false;
            btnBrowse.Enabled = true;
            btnSearch.Enabled = true;
            btnFailedRemove.Enabled = true;
            btnRestore.Enabled = true;
            btnSaveTo.Enabled = true;
            btnWizardImport.Enabled = true;
            btnImportList.Enabled = true;
            importInProgress = false;
            ResumeLayout();
        }
        #endregion
        
        #region TaskGui
        /// <summary>
        /// Shows the taskgui window
        /// </summary>
        /// <param name="file"></param>
        private void DisplayTaskGui(ProcessingFile file)
        {
            // The loop walks the task list forward and keeps overwriting the candidate, so it ends
            // on the last task in list order whose status is not NONE. Missing tasks, GUI or
            // control all return without showing anything.
            if (file == null)
            {
                //No file, so NULL gui..
                return;
            }

            if (file.Tasks.Count == 0)
            {
                return;
            }
            FileTask lastvisibletask = null;
            //Search back from the end of the tasks list to find a task gui..
            foreach (FileTask tsk in file.Tasks)
            {
                if (tsk.Status != TaskStatus.NONE)
                    lastvisibletask = tsk;
            }
            
            if(lastvisibletask == null)
                return;    //No active task found!! 

            if (lastvisibletask.TaskGui == null)
                return;     //Just hide the gui if the current task gui is NULL!
            
            if(lastvisibletask.TaskGui.Control == null)
                return;     //No Gui control for this task!!

            Control ctl = lastvisibletask.TaskGui.Control;

            // The display form is created on first use and reused for later calls.
            if (_vmrc == null)
            {
                _vmrc = new TaskManager.Tasks.VMExecutionTaskControls.TaskGuiDisplayForm();
            }

            //Hide any other user controls
            bool found = false;
            // If this control is already hosted, it is neither re-added nor reconnected. The form
            // is only shown if hidden.
            foreach (Control vmc in _vmrc.Controls)
            {
                if (vmc == ctl)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // Other task GUIs are removed before the new control is docked to fill the form,
                // brought to the front and connected.
                foreach (Control vmc in _vmrc.Controls)
                {
                    if (vmc is TaskManager.Tasks.IVMExecutionTaskGui)
                        _vmrc.Controls.Remove(vmc);
                }
                _vmrc.Controls.Add(lastvisibletask.TaskGui.Control);
                lastvisibletask.TaskGui.Control.Dock = DockStyle.Fill;
                ctl.Visible = true;
                ctl.BringToFront();
                ((TaskManager.Tasks.IVMExecutionTaskGui)(ctl)).Connect();
            }


            if (!_vmrc.Visible)
            {
                // The form is shown with this form as owner, and only when it is not already
                // visible.
                _vmrc.Show(this);
            }
        }

        /// <summary>
        /// Displays the log file text in the textbox
        /// </summary>
        /// <param name="file"></param>
        private void RefreshLogContent(ProcessingFile file)
        {
            // FileShare.ReadWrite lets a log that a running task is still writing be read. Any
            // read error is shown in the log text in place of the content.
            if (file == null)
                return;
            if(!string.IsNullOrEmpty(file.LogFileFullName))
            {
                FileStream fs = null;
                StreamReader reader = null;
                try
                {
                    fs = new FileStream(file.LogFileFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    reader = new StreamReader(fs);
                    logViewForm.LogText = reader.ReadToEnd();
                }
                catch (Exception ex)
                {
                    logViewForm.LogText = "Could not display log file:" + Environment.NewLine + ex.Message;
                }
                finally
                {
                    // Both the stream and the reader are closed in finally, whether or not reading
                    // succeeded.
                    if (fs != null)
                        fs.Close();
                    if (reader != null)
                        reader.Close();
                }
            }
            else
            {
                logViewForm.LogText = "No log details currently available.";
            }
        }
        #endregion
       
        #region List selection ISelection members
        /// <summary>
        /// Selects all the Rows in the grid...
        /// </summary>
        public void SelectAll()
        {
                // Acts on whichever grid is current, over its top-level Rows collection.
                // DeselectAll and InvertSelection follow the same pattern.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Rows)
                {
                    ugr.Selected = true;
                }
        }
        /// <summary>
        /// Deselects all the Rows in the grid...
        /// </summary>
        public void DeselectAll()
        {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Rows)
                {
                    ugr.Selected = false;
                }
        }
        /// <summary>
        /// Inverts the selection of the Rows in the grid...
        /// </summary>
        public void InvertSelection()
        {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Rows)
                {
                    ugr.Selected = !ugr.Selected;
                }
        }
        /// <summary>
        /// Marks the selection of the grid (active row or selected ones if they exist..)
        /// </summary>
        public void MarkSelection()
        {
                // Marking ticks the selectedCellToken column of each selected row; UnmarkSelection
                // clears it. Rows outside the selection are left unchanged.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Selected.Rows)
                {
                    (ugr.ListObject as DataRowView)[Applications.Controls.UltraApplicationList.selectedCellToken] = true;
                }
        }

        /// <summary>
        /// Unmarks the selection of the grid (active row or selected ones if they exist..)
        /// </summary>
        public void UnmarkSelection()
        {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Selected.Rows)
                {
                    (ugr.ListObject as DataRowView)[Applications.Controls.UltraApplicationList.selectedCellToken] = false;
                }
        }
        /// <summary>
        /// Toggles the tick state of the marked rows..
        /// The direction this takes depends on whether the fullswitch is set..
        /// </summary>
        /// <param name="fullSwitch"></param>
        public void InvertMarked(bool fullSwitch)
        {
            //If this is a multiple selection tick event and the selected cell is not checked, then..
            //check (for the whole row) all the cells that are not already checked..
            if (fullSwitch && !((currentGrid.ActiveRow.ListObject as DataRowView).Row.Table.TableName.Equals("MST")))  		//we don't want this if we are selecting a direct import child!!
            {
                // A mixed multi-row selection is first made uniform, using the value of the first
                // row that differs from the active row. The flip below then gives every row the
                // active row's original state. For example, active row ticked with selection
                // [ticked, unticked] sets all rows unticked, and the flip leaves all ticked. A
                // uniform selection is simply toggled.
                if (currentGrid.Selected.Rows.Count > 1)
                {

                    // First we need to detect if we're mixing choices. If we have a mixture we need to select all
                    // Find out what state the first selected cell is in
                    var value = (bool)(currentGrid.ActiveRow.ListObject as DataRowView)[Applications.Controls.UltraApplicationList.selectedCellToken];

                    foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Selected.Rows)
                    {
                        DataRowView drv1 = ugr.ListObject as DataRowView;
                        if (drv1[Applications.Controls.UltraApplicationList.selectedCellToken].Equals(value) == false)
                        {
                            // We've found one row with a different value: change ALL items to that value
                            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in currentGrid.Selected.Rows)
                            {
                                DataRowView drv2 = row.ListObject as DataRowView;
                                drv2[Applications.Controls.UltraApplicationList.selectedCellToken] = drv1[Applications.Controls.UltraApplicationList.selectedCellToken];
                            }
                            break;
                        }
                    }
                }
            }

            //Regardless if it was a full switch, each row in the selection has to be checked regardless..
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugr in currentGrid.Selected.Rows)
            {
                DataRowView drv = (ugr.ListObject as DataRowView);
                // If working with a MST (m2), then flip the boolean it has passed
                if (drv.Row.Table.TableName.Equals("MST"))
                {
                    // MST rows hold a DirectImportChild in the Temp2 column. Its Selected flag is
                    // flipped instead of the row's tick cell.
                    BriveTor.ASM.Import.Controls.EditorControls.EditorClasses.DirectImportChild m2 = drv["Temp2"] as BriveTor.ASM.Import.Controls.EditorControls.EditorClasses.DirectImportChild;
                    m2.Selected = !m2.Selected;
                }
                else
                {
                    drv[Applications.Controls.UltraApplicationList.selectedCellToken] = !(bool)drv[Applications.Controls.UltraApplicationList.selectedCellToken];
                }

                // Each row is redrawn as it changes. FireSelectionChanged runs once, after all
                // rows are done.
                ugr.Refresh();
            }

            FireSelectionChanged();  //Fire that selection has changed to update edit context menu.
        }

        /// <summary>
        /// Deletes the marked rows..
        /// </summary>
        public void DeleteMarked()
        {
            // Delete goes to the delete control of the selected tab. Any other tab does nothing.
            if (tabImport.SelectedTab.Equals(tpInstallCapture))
            {
                bCaptureDelete.PerformClick();
            }
            else if (tabImport.SelectedTab.Equals(tpDirectImport))
            {
                toolstripDelete.PerformClick();
            }
            else if (tabImport.SelectedTab.Equals(tpSelfProvision))
            {
                _self_prov.DeleteMarked();
            }
        }

        #endregion

    }
}
