/*
 * Builds the XML task configuration for the import pipeline, creates the GuiTaskBroker that runs
 * it, keeps the VM configuration combo box and application lookup current on activation, and saves
 * and restores the import lists through restart files. CreateTaskManager rebinds the VM list, then
 * GetTaskConfigXML joins the chosen VM configuration's XML with the MSI task XML into one
 * TaskConfig document whose child count becomes TasksCount. The Configure methods rewrite named
 * sections of a given configuration document from ProcessingFile data. ReadRestartDetails turns a
 * saved restart file back into ProcessingFile objects and routes each to a table through
 * AddRestartFileRow. btnSaveTo_Click writes the checked rows out under the tab names that
 * AddRestartFileRow reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import.Controls;
using BriveTor.ASM.Profiles;
using System.Xml.Serialization;
using System.Xml.Linq;
using Infragistics.Win.UltraWinGrid;
using TaskManager;
using TaskManager.Tasks;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WMIWrapper;


namespace BriveTor.ASM.Import {
    internal partial class ImportForm : BaseForm, ISelection, Controls.ISelfProvImport, IAnalysisContext, ICheckable {

        public event SelectionChangedHandler SelectionChanged;
        /// <summary>
        /// Appends the text exactly as given, with no line break added, so callers must supply
        /// their own; writes UTF-16 via Encoding.Unicode. It does nothing when the file has no log
        /// path, and any I/O exception is swallowed so a logging failure cannot stop the caller.
        /// </summary>
        public void AppendProcessingFileLog(ProcessingFile file, string logMessage) {

            if (string.IsNullOrEmpty(file.LogFileFullName)) {
                return;
            }

            try {
                File.AppendAllText(file.LogFileFullName, logMessage, Encoding.Unicode);
            } catch {
            }
        }

        /// <summary>
        /// Closing is allowed when no broker exists or the broker says it can close; in that case
        /// the broker is disposed before returning true. Otherwise the user is told to cancel
        /// pending imports and false keeps the form open.
        /// </summary>
        public override bool CanClose() {
            if (m_tm == null || m_tm.CanClose()) {
                if (m_tm != null) {
                    m_tm.Dispose();
                }
                return true;
            }
            MessageBox.Show(Framework.ImportFormRevamp_CanClose_There_are_tasks_running_that_prevent_this_form_from_being_closed__Please_cancel_any_pending_Application_import_before_closing_);
            return false;
        }

        /// <summary>
        /// Rebinds the VM list so configurations changed in settings show up in the combo box.
        /// </summary>
        public override void SettingsSaved() {
            BindVirtualMachineConfigs();
        }

        /// <summary>
        /// Runs on each activation: reloads the application lookup, refreshes the group dialog only
        /// when groups were flagged invalid, then rebinds the VM configurations.
        /// </summary>
        public override void Activated() {
            try {
                base.Activated();
                UpdateAppLookup();
                // The flag is cleared before the refresh, so one invalidation causes one group
                // reload.
                if (ApplicationFacade.GroupsInvalidated) {
                    ApplicationFacade.GroupsInvalidated = false;
                    _assigndialog.RefreshGroups();
                }
                SettingsSaved();
            } catch (ServiceCallForm.CancelledException) {
                // The user cancelled - so just let him!
            } catch (Exception ex) {
                // A cancelled service call is ignored above; every other error is reported in a
                // dialog owned by this form instead of propagating.
                new ThemedMessageBox(Properties.Resources.ImportForm_btnFindMSIWrappers_Click_Error,
                                     "Failed to initialise the Journal View", ex.Message).ShowDialog(this);
            }
        }

        /// <summary>
        /// Loads the user's VM configurations, lists their names in the combo box in array order,
        /// and selects the one whose ID matches the persisted selection. If a match is found more
        /// than once, the last match wins; if none matches, index 0 stays selected.
        /// </summary>
        private void BindVirtualMachineConfigs() {
            _vmconfigs = VMConfigurationFacade.RetrieveUserVMConfigurations();
            // With no stored configurations, a single fallback entry is built from the embedded
            // default profile, so the combo box is never empty.
            if (_vmconfigs.Length == 0) {
                var doc = new XmlDocument();
                // Parsing and then taking OuterXml re-serialises the resource, so a malformed
                // resource throws here rather than later.
                doc.LoadXml(Resource.GetStringResource("BriveTor.ASM.Import.DefaultVMConfigurationProfile.xml"));
                _vmconfigs = new[] {
                                           new VMConfiguration {
                                               Name = Properties.Resources.ImportForm_BtnWizardImportClick_Missing,
                                               ConfigXml = doc.OuterXml
                                           }
                                       };
            }
            var selectedVMConfig = UserProfile.Instance.PersistentData.SelectedVMConfiguration;

            int selectedIndex = 0;
            vmsToolStripComboBox.Items.Clear();
            foreach (var config in _vmconfigs) {
                var index = vmsToolStripComboBox.Items.Add(config.Name);
                int? configId = config.ID;
                int? selectedId = selectedVMConfig;
                // This spells out nullable equality: IDs 7 and 7 match, and two nulls match, but
                // null and 0 do not, even though GetValueOrDefault gives 0 for both. Example: IDs
                // 4 and 7 with persisted 7 select index 1.
                if ((configId.GetValueOrDefault() == selectedId.GetValueOrDefault()) && (configId.HasValue == selectedId.HasValue)) {
                    selectedIndex = index;
                }
            }
            vmsToolStripComboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Fetches all applications with GUI feedback and indexes them by original source file. The
        /// indexer overwrites, so the last application with a given source file wins. Keys from
        /// earlier calls are left in place, and the out flag is discarded.
        /// </summary>
        private void UpdateAppLookup() {
            bool dummy;
            _apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, true, "importrevamp", out dummy);
            foreach (var app in _apps) {
                _source_app_lookup[app.OriginalSourceFile] = app;
            }
        }

        /// <summary>
        /// Rewrites the first ASMMsiLoaderTask element found anywhere in the document, and leaves
        /// the document unchanged when there is none. It writes one FileSpecificConfig per MSI
        /// file, then one per non-MSI file, each group in dictionary enumeration order. Only MSI
        /// entries get an MSITransforms child; both kinds get Groups and attribute data.
        /// </summary>
        private void ConfigureASMMsiLoaderTask(XmlDocument task_config_xml, Dictionary<string, ProcessingFile> msi_files, Dictionary<string, ProcessingFile> non_msi_files) {
            XmlNode loader_section_template = task_config_xml.SelectSingleNode("//ASMMsiLoaderTask");
            if (loader_section_template == null) {
                return;
            }
            // On an element, RemoveAll drops the attributes as well as the children, so nothing
            // from the template section survives.
            loader_section_template.RemoveAll();

            foreach (ProcessingFile msi in msi_files.Values) {
                XmlElement file_config = task_config_xml.CreateElement("FileSpecificConfig");
                // The attribute name stays "msi" for every entry; non-MSI files below use the same
                // name.
                file_config.SetAttribute("msi", msi.FileFullName);
                file_config.SetAttribute("guididentifier", msi.GuidIdentifier);
                // The installationid attribute is omitted entirely when the file has no
                // installation ID.
                if (msi.InstallationId != null) {
                    file_config.SetAttribute("installationid", msi.InstallationId.ToString());
                }

                XmlElement transforms = task_config_xml.CreateElement("MSITransforms");
                // Only transforms whose flag is true are written, but the MSITransforms element is
                // added even when it ends up empty.
                foreach (Pair<String, bool> transform in msi.Transforms) {
                    if (transform.second) {
                        XmlElement xe = task_config_xml.CreateElement("Transform");
                        xe.InnerText = transform.first;
                        transforms.AppendChild(xe);
                    }
                }
                file_config.AppendChild(transforms);

                // A Groups element is written only when at least one group is selected. Each ID is
                // formatted with the invariant culture and marked usegroup="True".
                if (msi.SelectedGroupIds.Count > 0) {
                    System.Xml.XmlElement groups = task_config_xml.CreateElement("Groups");
                    for (int j = 0; j < msi.SelectedGroupIds.Count; j++) {
                        System.Xml.XmlElement group = task_config_xml.CreateElement("Group");
                        group.SetAttribute("id", msi.SelectedGroupIds[j].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        group.SetAttribute("usegroup", "True");
                        groups.AppendChild(group);
                        file_config.AppendChild(groups);
                    }
                }

                ConfigureAttributeData(task_config_xml, msi, file_config);

                loader_section_template.AppendChild(file_config);
            }

            // Non-MSI files get the same per-file element without transforms.
            foreach (ProcessingFile file in non_msi_files.Values) {
                XmlElement file_config = task_config_xml.CreateElement("FileSpecificConfig");
                file_config.SetAttribute("msi", file.FileFullName);
                file_config.SetAttribute("guididentifier", file.GuidIdentifier);
                if (file.InstallationId != null) {
                    file_config.SetAttribute("installationid", file.InstallationId.ToString());
                }
                if (file.SelectedGroupIds.Count > 0) {
                    System.Xml.XmlElement groups = task_config_xml.CreateElement("Groups");
                    for (int j = 0; j < file.SelectedGroupIds.Count; j++) {
                        System.Xml.XmlElement group = task_config_xml.CreateElement("Group");
                        group.SetAttribute("id", file.SelectedGroupIds[j].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        group.SetAttribute("usegroup", "True");
                        groups.AppendChild(group);
                        file_config.AppendChild(groups);
                    }
                }

                ConfigureAttributeData(task_config_xml, file, file_config);

                loader_section_template.AppendChild(file_config);
            }
        }


        /// <summary>
        /// Adds an MSIAttributes element holding one child per attribute value. Null Attributes
        /// adds nothing; an empty list adds an empty MSIAttributes element.
        /// </summary>
        private void ConfigureAttributeData(System.Xml.XmlDocument task_config_xml, ProcessingFile file, System.Xml.XmlElement config_element) {
            if (file.Attributes == null) {
                return;
            }

            XmlElement attributes = task_config_xml.CreateElement("MSIAttributes");

            foreach (AttributeValue att in file.Attributes) {
                // The attribute's UniqueIdentifier becomes the element name, so it must be a legal
                // XML name.
                XmlElement m_xefile = task_config_xml.CreateElement(att.UniqueIdentifier);
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("datatype"));
                m_xefile.Attributes["datatype"].Value = att.DataType.ToString();

                // ModuelId is written only when a module ID is present, using the attribute name
                // as spelled here.
                if (att.ModuleID != null) {
                    m_xefile.Attributes.Append(task_config_xml.CreateAttribute("ModuelId"));
                    m_xefile.Attributes["ModuelId"].Value = att.ModuleID.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                // All typed value slots are written for every attribute, whatever its data type;
                // only DateValue is formatted with the invariant culture.
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("RAGValue"));
                m_xefile.Attributes["RAGValue"].Value = att.RagValue.ToString();
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("TextValue"));
                m_xefile.Attributes["TextValue"].Value = att.TextValue;
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("BoolValue"));
                m_xefile.Attributes["BoolValue"].Value = att.BoolValue.ToString();
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("FloatValue"));
                m_xefile.Attributes["FloatValue"].Value = att.FloatValue.ToString();
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("DateValue"));
                m_xefile.Attributes["DateValue"].Value = att.DateValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                m_xefile.Attributes.Append(task_config_xml.CreateAttribute("PickValueId"));
                m_xefile.Attributes["PickValueId"].Value = att.PickValueId.ToString();

                attributes.AppendChild(m_xefile);
            }
            config_element.AppendChild(attributes);

        }

        /// <summary>
        /// Rebuilds the MSITransforms child of the first MsiDetailExtractorTask element: an
        /// existing one is cleared, a missing one is created. Other children of that section are
        /// kept. Each file gets an MSITransformData element that lists its enabled transforms.
        /// </summary>
        private void ConfigureMsiDetailExtractorTask(System.Xml.XmlDocument task_config_xml, Dictionary<string, ProcessingFile> files) {
            System.Xml.XmlNode detail_section_template = task_config_xml.SelectSingleNode("//MsiDetailExtractorTask");
            if (detail_section_template == null) {
                return;
            }
            // The relative XPath finds only a direct child of the section, not a deeper
            // descendant.
            System.Xml.XmlNode transform_container_node = detail_section_template.SelectSingleNode("MSITransforms");
            if (transform_container_node == null) {
                transform_container_node = task_config_xml.CreateElement("MSITransforms");
                detail_section_template.AppendChild(transform_container_node);
            } else {
                transform_container_node.RemoveAll();
            }

            foreach (ProcessingFile file in files.Values) {
                System.Xml.XmlElement xne = task_config_xml.CreateElement("MSITransformData");
                xne.SetAttribute("msi", file.FileFullName);
                // AppendChild returns the node it inserted, so later transforms go under the
                // element that is now in the document.
                xne = (XmlElement)transform_container_node.AppendChild(xne);

                foreach (Pair<String, bool> transform in file.Transforms) {
                    if (transform.second) {
                        System.Xml.XmlElement xe = task_config_xml.CreateElement("Transform");
                        xe.InnerText = transform.first;
                        xne.AppendChild(xe);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the shared ICE configuration with the stored cube, executable and parameters only
        /// when the ICE setting is non-empty and true. bool.Parse accepts "true" in any case and
        /// throws FormatException on other text, which is not caught here.
        /// </summary>
        private void ConfigureIceLoaderTask(System.Xml.XmlDocument task_config_xml) {
            /* ICE Settings */
            if (!string.IsNullOrEmpty(UserProfile.Instance.GetUserSetting(UserProfile.CFGKEY_IMPORT_ICE_ENABLED)) &&
                bool.Parse(UserProfile.Instance.GetUserSetting(UserProfile.CFGKEY_IMPORT_ICE_ENABLED))) {
                BriveTorLoadConfiguration.ConfigureIceLoaderTask(task_config_xml, UserProfile.Instance.GetUserSetting(UserProfile.CFGKEY_IMPORT_ICE_CUB), UserProfile.Instance.GetUserSetting(UserProfile.CFGKEY_IMPORT_ICE_EXE), UserProfile.Instance.GetUserSetting(UserProfile.CFGKEY_IMPORT_ICE_PARAMS));
            }
        }

         /// <summary>
         /// Replaces the task broker with one built from the current configuration. The VM list is
         /// rebound first so GetTaskConfigXML reads an up-to-date selection. The broker is then
         /// subscribed to TaskUpdate, told to use an explicit output location, and given the
         /// profile's log folder as its results directory.
         /// </summary>
         private void CreateTaskManager() {
             BindVirtualMachineConfigs();
             
             System.Xml.XmlDocument xd = GetTaskConfigXML();
             TasksCount = xd.CreateNavigator().Select("TaskConfig/*").Count;
             string app_title = string.Format("{0} - File Analyser", System.Windows.Forms.Application.ProductName);

            // A broker with running tasks is never replaced. This check comes after TasksCount and
            // the VM list have already been refreshed.
            if (m_tm != null) {
                if (m_tm.TasksRunning()) {
                    throw new ApplicationException("Cannot create TaskManager while tasks are running");
                }
                m_tm.Dispose();
            }
            // Without queueing the thread count is capped at 3. Example: a profile value of 8
            // becomes 3, while 2 stays 2; with queueing enabled 8 is kept.
            var thread_count = UserProfile.Instance.TMThreadCount;
            if (!IsQueueingEnabled() && thread_count > 3) {
                thread_count = 3;
            }

            
             m_tm = new GuiTaskBroker(this, //body
                                app_title, //app_title
                                 app_title, //gui_name
                                WebServiceFactory.WebServicesServer, //server
                                WebServiceFactory.WebServicesBaseUrl,
                                 xd.OuterXml, //configuration
                                 UserProfile.Instance.Session,
                                 thread_count);
                                 
               m_tm.TaskStatusChanged += new GuiTaskBroker.TaskStatusChangedDelegate(TaskUpdate);
               m_tm.Configuration.OutputLocation = TaskManager.Config.OutputLocationEnum.ExplicitInNamedVar; // error_outputpath
                 m_tm.ResultsDir = UserProfile.Instance.FilesLogLocation; // results_working_dir

         }

         /// <summary>
         /// Reads the ICE flag the same way as ConfigureIceLoaderTask, so a non-boolean setting
         /// throws here too. It then hands the parent element to the shared builder with the SFT
         /// intermediate folder and the setting for keeping MsiDetailExtractorTask logs.
         /// </summary>
         private void buildMSIXml(XmlElement parent) {

             bool is_ice_enabled = false;

             var ice_enabled_s = UserProfile.Instance.GetUserSetting(UserProfile.CFGKEY_IMPORT_ICE_ENABLED);

             if (!string.IsNullOrEmpty(ice_enabled_s) &&
                 bool.Parse(ice_enabled_s)) {
                 is_ice_enabled = true;
             }

             BriveTorLoadConfiguration.buildMSIXml(parent,
                                                 UserProfile.Instance.SFTIntermediateFolder, //sft_intermediate_folder
                                                 is_ice_enabled, // is_ice_enabled
                                                 UserProfile.Instance.SaveMsiDetailExtractorTaskLogs); //msi_detail_extractor_keep_logs
         }
         
        /// <summary>
        /// Builds a fresh TaskConfig document. The chosen VM configuration's XML goes in first,
        /// when it parses, and the MSI task XML follows, so any loader section is the first child.
        /// </summary>
        private XmlDocument GetTaskConfigXML() {
            var doc = new XmlDocument();
            var root = (XmlElement)doc.AppendChild(doc.CreateElement("TaskConfig"));

            var doc_loader_task_xml = new XmlDocument();
            // With no resolver, external entities or DTDs referenced by the stored configuration
            // XML are not fetched while loading.
            doc_loader_task_xml.XmlResolver = null;
            // The selection is matched to a configuration by name against the combo box text, so
            // among duplicate names the first configuration is used.
            var chosen_vm_config = vmsToolStripComboBox.SelectedItem != null ? _vmconfigs.FirstOrDefault(el => el.Name.Equals(vmsToolStripComboBox.SelectedItem)) : null;
            var loader_task_xml = chosen_vm_config == null ? null : chosen_vm_config.ConfigXml;
            // Parse errors are swallowed, which leaves DocumentElement null, so an unreadable
            // configuration just yields no loader section.
            try {
                if (!string.IsNullOrEmpty(loader_task_xml)) {
                    doc_loader_task_xml.LoadXml(loader_task_xml);
                }
            } catch (Exception) {
            }

            if (doc_loader_task_xml.DocumentElement != null) {
                // A deep ImportNode is required because a node from one XmlDocument cannot be
                // appended to another.
                var loader_task_xe = (XmlElement)doc.ImportNode(doc_loader_task_xml.DocumentElement, true);
           
                root.AppendChild(loader_task_xe);
            }

            buildMSIXml(root); 
             
            return doc;
        }
        
        /// <summary>
        /// Leaves checked only the rows whose progress colour mode is Error, by clearing every
        /// check first and then selecting that one mode.
        /// </summary>
        private void OnFailedClick(object sender, EventArgs e) {
            List<ProgressColourModes> modesToSelect = new List<ProgressColourModes>() {
                ProgressColourModes.Error
            };
            DeselectAll();
            CheckSelected(modesToSelect);
        }

        /// <summary>
        /// Same filter as the failed button, for rows in Warning mode.
        /// </summary>
        private void btnWarning_Click(object sender, EventArgs e) {
            List<ProgressColourModes> modesToSelect = new List<ProgressColourModes>() {
                ProgressColourModes.Warning
            };
            DeselectAll();
            CheckSelected(modesToSelect);
        }
        
        /// <summary>
        /// Same filter for rows in Success mode.
        /// </summary>
        private void btnSuccessRemove_Click(object sender, EventArgs e) {
            List<ProgressColourModes> modesToSelect = new List<ProgressColourModes>() {
                ProgressColourModes.Success
            };
            DeselectAll();
            CheckSelected(modesToSelect);
        }
        
        /// <summary>
        /// Maps a saved replaceable-type name to the enum by exact, case-sensitive ordinal
        /// comparison. Anything else, including null or "inputfile", falls back to UseValue, the
        /// same value the "UseValue" name gives.
        /// </summary>
        private VMExecutionProfile.Command.CommandElement.CommandElementReplaceableEnum
            converToCommandElementEnum(string commandElement) {
            if (string.CompareOrdinal("InputFile", commandElement) == 0) {
                return VMExecutionProfile.Command.CommandElement.
                    CommandElementReplaceableEnum.InputFile;
            } else if (string.CompareOrdinal("OutputFile", commandElement) == 0) {

                return VMExecutionProfile.Command.CommandElement.
                    CommandElementReplaceableEnum.OutputFile;
            } else if (string.CompareOrdinal("UseValue", commandElement) == 0) {

                return VMExecutionProfile.Command.CommandElement.
                    CommandElementReplaceableEnum.UseValue;
            } else if (string.CompareOrdinal("WriteScriptFile", commandElement) == 0) {

                return VMExecutionProfile.Command.CommandElement.
                    CommandElementReplaceableEnum.WriteScriptFile;
            } else if (string.CompareOrdinal("OutputPath", commandElement) == 0) {

                return VMExecutionProfile.Command.CommandElement.
                    CommandElementReplaceableEnum.OutputPath;
            } else {
                return VMExecutionProfile.Command.CommandElement.
                    CommandElementReplaceableEnum.UseValue;
            }
        }
        /// <summary>
        /// Restores import rows from a restart file. Each saved application becomes a
        /// ProcessingFile with its install settings, groups, checked state, status styling,
        /// install-capture profile and transforms, and is then added to the Direct or
        /// InstallCapture table. A read failure reports corruption; any failure while parsing shows
        /// a format error and stops, leaving rows already added in place.
        /// </summary>
        internal void ReadRestartDetails(string filename) {

            string strRestartData;
            try {
                strRestartData = Restart.ReadRestartFile(filename);
            } catch (Exception) {
                ThemedMessageBox dialog = new ThemedMessageBox(Properties.Resources.ImportForm_btnFindMSIWrappers_Click_Error,
           Properties.Resources.ImportForm_ReadRestartDetails_Restore_Data,
           "The data file is corrupted.");

                dialog.ShowDialog();
                return;
            }
            StringReader stringReader = new StringReader(strRestartData);
            XmlSerializer deserializer = new XmlSerializer(typeof(RestartXMLData));

            // Peek returns -1 for empty content, so an empty restart file loads nothing and shows
            // no message.
            if (stringReader.Peek() > 0) { //The xml document is not empty, opened from existing file
                try {
                    RestartXMLData applications = (RestartXMLData)deserializer.Deserialize(
                        XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));

                    if (applications.Items == null) {
                        return;
                    }

                    foreach (RestartXMLDataApplication application in applications.Items) {
                        //Create the file;
                        ProcessingFile newFile = new ProcessingFile(TasksCount, application.App_name) {
                            FileName = application.App_name,
                            FileFullName = application.Path,
                            LogFileFullName = application.Full_log,
                            SelectedGroupText = application.Group_name,
                        };

                        // A non-numeric installation ID throws in Int64.Parse and ends the whole
                        // restore via the catch below.
                        if (!string.IsNullOrEmpty(application.Installation_id))
                            newFile.InstallationId = Int64.Parse(application.Installation_id);

                        newFile.InstallCommand = application.Install_command;
                        newFile.InstallWrkDir = application.Install_wrkdir;
                        newFile.InstallDriveLetter = application.Install_driveletter;
                        newFile.ImportManifestFileName = application.Import_manifest;

                        if (!string.IsNullOrEmpty(application.Group_id)) {
                            newFile.SelectedGroupIds = application.Group_id.ToListOfInt();
                        }
                        // Only the exact text "True" restores a row as checked.
                        newFile.Selected = application.Ticked == "True";

                        STATUS taskStatusId = STATUS.STATUS_NOTSTARTED;

                        // Saved status decides both the row styling and the STATUS passed to the
                        // table. COMPLETE becomes STATUS_WARNING when Warnings is "True" and
                        // STATUS_SUCCESS otherwise; FAILED becomes STATUS_FAILURE; everything else
                        // keeps STATUS_NOTSTARTED.
                        switch (application.Status) {
                            case "FAILED":

                                FailedFileGui(newFile);
                                newFile.Status = TaskStatus.FAILED;
                                taskStatusId = STATUS.STATUS_FAILURE;
                                break;
                            case "NONE":
                                newFile.Status = TaskStatus.NONE;
                                newFile.ProgressInfo.ColourMode = ProgressColourModes.None;

                                break;
                            case "NEED_INPUT":
                                // NEED_INPUT marks an existing InstallCapture row only when the
                                // file is already in that table; the -1 result means it is not.
                                int indexOfFileInICTable = IsFileInTable(newFile, "InstallCapture");
                                if (indexOfFileInICTable != -1) {
                                    RequiringInputGui(indexOfFileInICTable);
                                }
                                newFile.Status = TaskStatus.NEED_INPUT;
                                break;
                            case "CANCELLED":
                                CancelledFileGui(newFile);
                                newFile.Status = TaskStatus.CANCELLED;
                                break;
                            case "COMPLETE":
                                bool displayWarningResult = string.CompareOrdinal(application.Warnings, "True") == 0;
                                SuccessfulFileGui(newFile, displayWarningResult);
                                newFile.Status = TaskStatus.COMPLETE;
                                taskStatusId = displayWarningResult ? STATUS.STATUS_WARNING : STATUS.STATUS_SUCCESS;
                                break;
                            case "RUNNING":
                                // A file saved while running is shown with failed styling; its
                                // Status is not assigned here.
                                FailedFileGui(newFile);
                                break;

                            default:
                                newFile.Status = TaskStatus.NONE;
                                break;
                        }

                        // Each install-capture entry overwrites the profile's name, flags,
                        // replaceables and version, so the last entry's values remain. Commands
                        // accumulate across entries, and the profile is canonicalised after each
                        // one.
                        foreach (RestartXMLDataApplicationInstallCapture IC in application.InstallCapture) {
                            newFile.ExecutionProfile.Name = IC.CaptureName;
                            newFile.ExecutionProfileName = IC.CaptureName;
                            newFile.ExecutionProfile.SetOutputFileToInputFile = string.CompareOrdinal(
                                IC.SetOutputFileToInputFile, "True") == 0;
                            newFile.ExecutionProfile.Manual = string.CompareOrdinal(IC.Manual, "True") == 0;
                            newFile.ExecutionProfile.SerializedProfileReplaceables = IC.ProfileReplaceables;
                            newFile.ExecutionProfile.Version = IC.Version;
                            if (IC.CommandElements != null) {
                                foreach (RestartXMLDataApplicationInstallCaptureCommandElements commandElement in IC.CommandElements) {

                                    // One Command is built per saved command entry; the list
                                    // capacity is only a size hint. An empty ExpectedExitCode
                                    // means 0, and Convert.ToInt32 also returns 0 for null.
                                    var cmd = new VMExecutionProfile.Command() {
                                        Elements = new List<VMExecutionProfile.Command.CommandElement>(
                                                IC.CommandElements.Length),
                                        Name = commandElement.CEName,
                                        FailOnUnexpectedExitCode = string.CompareOrdinal(
                                        commandElement.CEFailOnUnexpectedExitCode, "True") == 0,
                                        WaitType = GetWaitType(commandElement.WaitType),
                                        CaptureOutput = string.CompareOrdinal(commandElement.CaptureOutput, "True") == 0,
                                        ShowWindowFlags = GetWindowsFlags(commandElement.ShowWindowFlags),
                                        ExpectedExitCode = commandElement.ExpectedExitCode == "" ? 0 : System.Convert.ToInt32(commandElement.ExpectedExitCode)
                                    };
                                    foreach (RestartXMLDataApplicationInstallCaptureCommandElementsElements element in commandElement.Elements) {
                                        var ce = new VMExecutionProfile.Command.CommandElement {
                                            Name = element.Name,
                                            PrefixSpace = string.CompareOrdinal(element.PrefixSpace, "True") == 0,
                                            Quote = string.CompareOrdinal(element.Quote, "True") == 0,
                                            ReplaceableType = converToCommandElementEnum(element.ReplaceableType),
                                            ScriptFilePath = element.ScriptFilePath,
                                            Value = element.Value
                                        };
                                        // An element equal to one already in this command, by the
                                        // element type's own equality, is skipped.
                                        if (!cmd.Elements.Contains(ce)) {
                                            cmd.Elements.Add(ce);

                                        }
                                    }
                                    newFile.ExecutionProfile.Commands.Add(cmd);
                                }
                            }
                            newFile.ExecutionProfile = TaskManager.Tasks.VMExecutionProfile.Canonicalise(
                                newFile.ExecutionProfile);
                        }
                        // The flag text is checked for "True" before "False", so text containing
                        // both enables the transform; text containing neither drops it.
                        foreach (RestartXMLDataApplicationTransforms transform in application.Transforms) {
                            if (transform.second.Contains("True")) {
                                newFile.Transforms.Add(new Pair<String, bool>(transform.first, true));
                            } else if (transform.second.Contains("False")) {
                                newFile.Transforms.Add(new Pair<String, bool>(transform.first, false));
                            }
                        }

                        // The saved tab decides which table receives the row.
                        AddRestartFileRow(newFile, application.Tab, taskStatusId);
                    }
                } catch {
                    ThemedMessageBox dialog = new ThemedMessageBox(Properties.Resources.ImportForm_btnFindMSIWrappers_Click_Error,
                        Properties.Resources.ImportForm_ReadRestartDetails_Restore_Data,
                       Properties.Resources.ImportForm_ReadRestartDetails_The_data_file_is_in_incorrect_format_
                        );

                    dialog.ShowDialog();
                    return;
                }
            }
            stringReader.Close();
        }

        /// <summary>
        /// An empty string means NoWait. Any other value goes to Enum.Parse, which is
        /// case-sensitive and throws on an unknown name; inside ReadRestartDetails that ends the
        /// restore with the format-error message.
        /// </summary>
        private VMExecutionProfile.Command.WaitTypeEnum GetWaitType(string waitType) {
            VMExecutionProfile.Command.WaitTypeEnum ret = VMExecutionProfile.Command.WaitTypeEnum.NoWait;
            if (waitType.Length > 0) {
                ret = (VMExecutionProfile.Command.WaitTypeEnum)Enum.Parse(typeof(VMExecutionProfile.Command.WaitTypeEnum), waitType);
            }
            return ret;
        }

        /// <summary>
        /// Maps a saved show-window name to the flag value. The pairs SW_SHOWNORMAL/SW_NORMAL,
        /// SW_SHOWMAXIMIZED/SW_MAXIMIZE and SW_FORCEMINIMIZE/SW_MAX each collapse to one value.
        /// Unknown text or null falls through to SW_HIDE.
        /// </summary>
        private static ShowWindowFlags GetWindowsFlags(string flags) {
            ShowWindowFlags ret = ShowWindowFlags.SW_HIDE;
            switch (flags) {
                case "SW_HIDE": ret = ShowWindowFlags.SW_HIDE;
                    break;
                case "SW_SHOWNORMAL":
                case "SW_NORMAL":
                    ret = ShowWindowFlags.SW_NORMAL;
                    break;
                case "SW_SHOWMINIMIZED": ret = ShowWindowFlags.SW_SHOWMINIMIZED;
                    break;
                case "SW_SHOWMAXIMIZED":
                case "SW_MAXIMIZE":
                    ret = ShowWindowFlags.SW_MAXIMIZE;
                    break;
                case "SW_SHOWNOACTIVATE": ret = ShowWindowFlags.SW_SHOWNOACTIVATE;
                    break;
                case "SW_SHOW": ret = ShowWindowFlags.SW_SHOW;
                    break;
                case "SW_MINIMIZE": ret = ShowWindowFlags.SW_MINIMIZE;
                    break;
                case "SW_SHOWMINNOACTIVE": ret = ShowWindowFlags.SW_SHOWMINNOACTIVE;
                    break;
                case "SW_SHOWNA": ret = ShowWindowFlags.SW_SHOWNA;
                    break;
                case "SW_RESTORE": ret = ShowWindowFlags.SW_RESTORE;
                    break;
                case "SW_SHOWDEFAULT": ret = ShowWindowFlags.SW_SHOWDEFAULT;
                    break;
                case "SW_FORCEMINIMIZE":
                case "SW_MAX":
                    ret = ShowWindowFlags.SW_MAX;
                    break;
            }
            return ret;
        }



        /// <summary>
        /// Adds a restored file to the right table unless IsFileInTable already finds it there. The
        /// "NonMsiRow" tab always goes to InstallCapture; otherwise MSI and SFT files go to Direct
        /// and other non-MST files go to InstallCapture. An MST file from any other tab is not
        /// added, though its event handler is still attached.
        /// </summary>
        private void AddRestartFileRow(ProcessingFile newFile, String tabType, STATUS taskStatusId) {
            newFile.OnTasksProcessed += file_OnTasksProcessed;
            pnlConfigWarning.Hide();
            if ("NonMsiRow".Equals(tabType)) {
                // A path that does not start with a UNC prefix shows the warning panel.
                if (!newFile.FileFullName.StartsWith(@"\\")) {
                    pnlWarning.Show();
                }

                if (IsFileInTable(newFile, "InstallCapture") == -1) {
                    AddInstallCaptureRow(newFile, taskStatusId);
                }
            } else if (newFile.IsMSI || newFile.IsSFT) {
                if (IsFileInTable(newFile, "Direct") == -1) {
                    AddDirectImportRow(newFile, taskStatusId);
                }
            } else if (!newFile.IsMST) {
                if (!newFile.FileFullName.StartsWith(@"\\")) {
                    pnlWarning.Show();
                }
                if (IsFileInTable(newFile, "InstallCapture") == -1) {
                    AddInstallCaptureRow(newFile, taskStatusId);
                }
            }
        }

        /// <summary>
        /// After the user confirms a path, writes the checked Direct rows as "MsiRow" and the
        /// checked InstallCapture rows as "NonMsiRow", the tab names AddRestartFileRow reads back.
        /// This is done first to the chosen file and then to the default restart file, each time in
        /// the order CreateRestartFile, InsertRecord per row, Save.
        /// </summary>
        private void btnSaveTo_Click(object sender, EventArgs e) {
            var frm = new SaveTo();
            if (frm.ShowDialog() == DialogResult.OK) {
                if (Restart.CreateRestartFile(frm.Filepath)) {
                    var selectedRowsss = GetCheckedRows(TableDirect);
                    foreach (ProcessingFile file in selectedRowsss) {
                        Restart.InsertRecord(file, "MsiRow");
                    }

                    var selectedRows = GetCheckedRows(TableInstallCapture);
                    foreach (ProcessingFile file in selectedRows) {
                        Restart.InsertRecord(file, "NonMsiRow");
                    }
                    Restart.Save();
                }
                
                // The error dialog is tied only to creating the default restart file, though its
                // message shows the user's chosen path.
                if (Restart.CreateRestartFile(Restart.DefaultRestartFileName)) {
                    var selectedRowsss2 = GetCheckedRows(TableDirect);
                    foreach (var file in selectedRowsss2) {
                        Restart.InsertRecord(file, "MsiRow");
                    }

                    var selectedRows = GetCheckedRows(TableInstallCapture);
                    foreach (var file in selectedRows) {
                        Restart.InsertRecord(file, "NonMsiRow");
                    }
                    Restart.Save();
                } else {
                    ThemedMessageBox dialog = new ThemedMessageBox(Properties.Resources.ImportForm_btnFindMSIWrappers_Click_Error,
                        "Save Import",
                       "File Path invalid : " + frm.Filepath);

                    dialog.ShowDialog();
                }
            }
        }
    }
}
