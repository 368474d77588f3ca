/*
 * Loads candidate files into the import form's direct-import and install-capture tables, then runs
 * the checked rows through the task manager and reflects its progress on each row.
 * FilterValidFiles screens files and calls AddFileRow, which picks a table from the execution
 * profile, the current tab and the file type. BeginTask fills m_filemap and l_files from the
 * checked rows and starts m_tm. Each status callback reaches TaskUpdate, which finds the file
 * through m_filemap, updates its task list and progress, and may start server queue polling. When
 * no tasks remain running, the _gui_reset_after_completion flag lets the completion handling and
 * result merging run once per batch.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Dialogs;
using Infragistics.Win.UltraWinGrid;
using TaskManager;
using TaskManager.Tasks;
using static TaskManager.Tasks.ASMFileSystemToMSITask.Config;

using Resources = BriveTor.ASM.Properties.Resources;
using Logger = BriveTor.ASM.Common.Logger;

#endregion

namespace BriveTor.ASM.Import
{
  internal partial class ImportForm : BaseForm, ISelection, Controls.ISelfProvImport, IAnalysisContext, ICheckable
  {
    #region Other Methods

    /// <summary>
    /// Null input does nothing, and the self-provision tab passes files straight to _self_prov.
    /// Otherwise each file not already listed, by case-insensitive path, is screened and added, and
    /// the grids are rebound once at the end. The finally block closes the popup and restores the
    /// cursor on every exit path, including the early self-provision return.
    /// </summary>
    private void FilterValidFiles(ICollection<FileInfoEx> files, List<int> groupIds, bool includeMSTFiles)
    {
      if (files == null)
      {
        return;
      }

      firstRunInformation.Visible = false;
      var realcursor = Cursor;
      Cursor = Cursors.WaitCursor;

      var popup = new TimedMessagePopup("Loading files.", 
        "The files are being loaded to the Import Screen, please wait...", 0);
      try
      {
        var addedGrids = new List<GridType>();
        if (tabImport.SelectedTab == tpSelfProvision)
        {
          _self_prov.AddFiles(files, includeMSTFiles);
          return;
        }
  
        // Layout stays suspended while rows are added; UpdateGrids resumes both grids after
        // rebinding.
        gridDirectImport.SuspendLayout();
        gridInstallCapture.SuspendLayout();
        // Add files not already added.
        foreach (var file in files.Where(f => !IsFileAdded(f.File.FullName)))
        {
          // Ensure the file exists.
          if (!File.Exists(file.File.FullName))
          {
            continue;
          }

          // Attributes of -1 are treated like a directory: the file is logged and skipped.
          if (file.File.Attributes == (FileAttributes) (-1) || file.File.Attributes.Contains(FileAttributes.Directory))
          {
            Logger.Info("ImportForm.cs, file not suitable for import", file.File.FullName);
            continue;
          }

          if (!m_tm.FileIsSuitable(file.File))
          {
            Logger.Info("ImportForm.cs, file not suitable for import", file.File.FullName);
            continue;
          }

          // Add the file row and have the grid sync
          ProductInfo productInfoMapped = null;
          // The mapping pattern may supply named groups Product, Manufacturer and Version, and
          // only non-empty captures overwrite the ProductInfo fields. For example, a match whose
          // Version group is empty leaves ProductVersion unset. An invalid pattern throws, and the
          // catch leaves the file without mapped info.
          if (!string.IsNullOrEmpty(file.ProductPathMappingRegex))
          {
            try
            {
              var pathMapRegex = new Regex(file.ProductPathMappingRegex);
              var matchResults = pathMapRegex.Match(file.File.FullName);
              if (matchResults.Success)
              {
                productInfoMapped = new ProductInfo();
                var pname = matchResults.Groups["Product"].Value;
                if(!string.IsNullOrEmpty(pname))
                {
                  productInfoMapped.ProductName = pname;
                }
                var cname = matchResults.Groups["Manufacturer"].Value;
                if(!string.IsNullOrEmpty(cname))
                {
                  productInfoMapped.CompanyName = cname;
                }
                var version = matchResults.Groups["Version"].Value;
                if(!string.IsNullOrEmpty(version))
                {
                  productInfoMapped.ProductVersion = version;
                }
              }
            }
            catch
            {
             productInfoMapped = null;
             // move on
            }
          }

          // The grid type of each added file is recorded so the tab can be switched afterwards.
          // Unknown means the file was not added.
          addedGrids.Add(AddFileRow(file.File.Name, file.File.FullName, groupIds, file.ExecutionProfile, includeMSTFiles, productInfoMapped, true));
        }
        TableDirect.AcceptChanges();
        RefreshAutoClickOption();
        UpdateGrids();

        //if there are any install captures but no imports switch to install capture tab
        if(addedGrids.Any(t => t == GridType.InstallCapture))
        {
          // Switch to the install-capture tab only when at least one file went there and none went
          // to direct import.
          if(addedGrids.All(t => t != GridType.DirectImport))
          {
            tabImport.SelectTab(tpInstallCapture);
          }
        }
      }
      finally
      {
        popup.Closer();                
        Cursor = realcursor;
      }
    }

    /// <summary>
    /// Rebinds both grids to their tables, marks lone MST children, and re-fires InitializeRow on
    /// the group-by rows of band 1 so their display is rebuilt. It also resumes the layouts
    /// suspended in FilterValidFiles and raises the selection-changed event.
    /// </summary>
    private void UpdateGrids()
    {
        gridDirectImport.SetDataBinding(importDataSet, "Direct");
        gridInstallCapture.SetDataBinding(importDataSet, "InstallCapture");

        SetDirectImportSingleChildStatus();

        gridDirectImport.Refresh();
        foreach (UltraGridRow row in gridDirectImport.DisplayLayout.Bands[1].GetRowEnumerator(GridRowType.GroupByRow))
            row.Refresh(RefreshRow.FireInitializeRow);
        gridInstallCapture.Refresh();
        foreach (UltraGridRow row in gridInstallCapture.DisplayLayout.Bands[1].GetRowEnumerator(GridRowType.GroupByRow))
            row.Refresh(RefreshRow.FireInitializeRow);

        // Show the groupby control.
        currentGrid.DisplayLayout.GroupByBox.Hidden = false;

        gridDirectImport.ResumeLayout();
        gridInstallCapture.ResumeLayout();
        FireSelectionChanged();
    }

    /// <summary>
    /// Sets IsSingle on the child object of each direct-import row that has exactly one row through
    /// the Direct_MST relation. Rows with zero or several children are left untouched.
    /// </summary>
    private void SetDirectImportSingleChildStatus()
    {
      foreach(DataRow row in TableDirect.Rows)
      {
        var mstRows = row.GetChildRows("Direct_MST");

        foreach(var mstRow in mstRows)
        {
          if(mstRows.Length == 1)
          {
            ((DirectImportChild) mstRow[0]).IsSingle = true;
            break;
          }
        }
      }
    }

    /// <summary>
    ///   Checks if a file has already been added to the Import grid.
    /// </summary>
    /// <param name = "fullName">The file to check.</param>
    /// <returns>
    ///   <c>true</c> if the file has already been added, otherwise <c>false</c>.
    /// </returns>
    private bool IsFileAdded(string fullName)
    {
      // Both tables are searched, so a path already present in either grid is not added a second
      // time.
      return
        TableInstallCapture.Rows.OfType<DataRow>().Concat(
          TableDirect.Rows.OfType<DataRow>()).Any(
            r => ((string) r["Path"]).Equals(fullName, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Builds a ProcessingFile and adds it to a table, returning which grid received it. Routing is
    /// checked in order: a profile name longer than one character sends the file to install
    /// capture, then the install-capture tab does the same. On the direct-import tab, MSI, SFT and
    /// App-V files and folders go to direct import, and other non-MST files go to install capture.
    /// MST files, and files added while another grid is current, return Unknown without a row.
    /// </summary>
    private GridType AddFileRow(string fileName, string filePath, List<int> groupIds, 
                                 string executionprofile, bool includemstfiles, 
                                 ProductInfo productInfo, bool completeStatus = true)
    {
      if(completeStatus)
      {
        SetWizardCompleteStatus();
      }
      var file = new ProcessingFile(TasksCount, fileName);
      file.ProgressInfo.ColourMode = ProgressColourModes.None;

      // With no groups, only the display text is set to the "none selected" resource, and
      // SelectedGroupIds is left as it was.
      if (groupIds.Any())
      {
        file.SelectedGroupIds = groupIds;
        file.SelectedGroupText = ApplicationFacade.GetGroupsStringRepresentation(groupIds);
      }
      else
      {
        file.SelectedGroupText = Resources.ImportForm_btnFindMSIWrappers_Click_None_Selected;
      }

      file.FileFullName = filePath;
      file.ProductInfo = productInfo;
      file.Selected = true;
      file.OnTasksProcessed += file_OnTasksProcessed;

      //use selected execution profile or first
      var executionProfiles = UserProfile.Instance.PersistentData.ExecutionProfiles;
      // The profile is cloned, so the auto-customisation and the "*" suffix affect only this file
      // and not the stored user profiles. A named profile that is not found leaves
      // ExecutionProfile as it was. An empty name takes the first stored profile.
      if(executionProfiles.Count > 0)
      {
        if(!string.IsNullOrEmpty(executionprofile))
        {
          foreach (var prof in executionProfiles)
          {
            if (prof.Name == executionprofile)
            {
              file.ExecutionProfile = (VMExecutionProfile)prof.Clone();
              break;
            }
          }
        }
        else
        {
          file.ExecutionProfile = (VMExecutionProfile)executionProfiles[0].Clone();
        }

        // perform automatic customisations
        if (file.PerformProfileAutoCustomisation())
        {
          file.ExecutionProfile.Name += "*";
        }
      }

      if (includemstfiles)
      {
        InitializeTransforms(file);
      }

      //install capture
      if(executionprofile != null && executionprofile.Length > 1)
      {
        file.IsInstallCapture = true;
        file.SelectedExecutionProfileName = executionprofile;
        if(!file.FileFullName.StartsWith(@"\\"))
        {
            pnlWarning.Show();
        }
        AddInstallCaptureRow(file, STATUS.STATUS_NOTSTARTED);
        return GridType.InstallCapture;
      }

      //really its adding to the selected tab
      if (currentGrid == gridInstallCapture)
      {
        file.IsInstallCapture = true;
        file.SelectedExecutionProfileName = executionprofile;
        if(!file.FileFullName.StartsWith(@"\\"))
        {
            pnlWarning.Show();
        }
        AddInstallCaptureRow(file, STATUS.STATUS_NOTSTARTED);
        return GridType.InstallCapture;
      } 

      if (currentGrid == gridDirectImport)
      {
        if(file.IsMSI || file.IsSFT || file.IsAppv || Directory.Exists(file.FileFullName))
        {
          // An App-V package with missing files is rejected after a dialog lists them, and no row
          // is added.
          if(file.IsAppv)
          {
            List<string> missingFiles;
            bool appvFilesValid = AppVPackage.AppVPackageVerifier.VerifyPackage(file.FileFullName, out missingFiles);
            if(!appvFilesValid)
            {
              var stringOfMissingFiles = missingFiles.IEnumerableToString(Environment.NewLine);
              var tm = new ThemedMessageBox(Resources.ImportForm_btnFindMSIWrappers_Click_Error, 
                "The following App-V package files are missing:", stringOfMissingFiles);
              tm.ShowDialog();
              return GridType.Unknown;
            }
          }
          file.IsInstallCapture = false;
          AddDirectImportRow(file, STATUS.STATUS_NOTSTARTED);
          return GridType.DirectImport;
        }
        else
        {
          if(!file.IsMST)
          {
            if(!file.FileFullName.StartsWith(@"\\"))
            {
                pnlWarning.Show();
            }
            file.IsInstallCapture = true;
            AddInstallCaptureRow(file, STATUS.STATUS_NOTSTARTED);
            return GridType.InstallCapture;
          }
        }
      }

      return GridType.Unknown;
    }

    /// <summary>
    /// Transforms are cleared for every file, but only MSI files are then given every .mst file in
    /// their own folder, each initially unselected (false). Any exception, such as an unreadable
    /// folder, is swallowed and leaves the list empty.
    /// </summary>
    private void InitializeTransforms(ProcessingFile file_data)
    {
      try 
      {
        file_data.Transforms.Clear();
        var dir = Path.GetDirectoryName(file_data.FileFullName);
        if(dir != null)
        {
          var mstfilepaths = System.IO.Directory.GetFiles(dir, "*.mst");
          if(file_data.IsMSI)
          {
            foreach (var mstfile in mstfilepaths)
            {
              file_data.Transforms.Add(new Pair<string, bool>(mstfile, false));
            }
          }
        }
      }
      catch(Exception) 
      {
      }
    }
    #endregion

    #region Select and UnSelect methods

    /// <summary>
    ///   Checks all rows in the current grid whose progress colour is one of the given colours.
    /// </summary>
    private void CheckSelected(List<ProgressColourModes> select)
    {
      // A row is checked when its ProcessingFile's colour mode is in the list. For example,
      // passing Error and Warning checks the failed and warned rows only. Rows are never unchecked
      // here.
      if (currentGrid == gridDirectImport ||
        currentGrid == gridInstallCapture)
      {
        foreach (var row in currentGrid.Rows)
        {
          if (select.Contains(((ProcessingFile) row.Cells[processingfileToken].Value).ProgressInfo.ColourMode))
          {
            row.Selected = true;
            row.Cells[selectedToken].Value = true;
          }
        }
      }
      currentGrid.Invalidate();
    }
    #endregion



    #region Remove Methods

    /// <summary>
    /// Acts only on the self-provision tab; the other tabs are not handled by this method.
    /// </summary>
    private void RemoveSelectedFiles(bool bAll)
    {
      if (tabImport.SelectedTab == tpSelfProvision)
      {
        _self_prov.Remove(bAll);
      }
    }

    /// <summary>
    /// Remove the rows of the given files from a table
    /// </summary>
    /// <param name="files">The files to be removed</param>
    /// <param name="masterTableName">The master table in which they exist</param>
    /// <param name="childTableName">The child table in which they exist</param>
    /// <param name="relationName">The relationship between parent and child</param>
    private void RemoveFilesFromTable(IEnumerable<ProcessingFile> files, string masterTableName, string childTableName,
                                      string relationName)
    {
      var masterTable = importDataSet.Tables[masterTableName];
      // Rows are matched by FileFullName and collected into a list before removal, so the table's
      // rows are not enumerated while they change.
      var rowstoremove =
        masterTable.Rows.Cast<DataRow>().Where(
          row => files.Any(file => ((ProcessingFile)row[processingfileToken]).FileFullName == file.FileFullName))
          .ToList();
      RemoveRowsFromTable(rowstoremove,masterTableName,childTableName,relationName);
    }

    /// <summary>
    /// For each parent row, the auto-click statistics are adjusted for its profile, its child rows
    /// through relationName are deleted, and the parent is removed. IDs are then renumbered, and
    /// both tables accept changes so the deletions are committed.
    /// </summary>
    private void RemoveRowsFromTable(IEnumerable<DataRow> lstRows, string masterTableName, string childTableName, string relationName)
    {
      var masterTable = importDataSet.Tables[masterTableName];
      var childTable = importDataSet.Tables[childTableName];

      foreach (DataRow masterTableRow in lstRows)
      {
        var profile = ((ProcessingFile)masterTableRow[processingfileToken]).ExecutionProfile;
        UpdateUseAutoClickStatsOnDelete(profile,masterTableName == "InstallCapture");

        DataRow[] childrows = masterTableRow.GetChildRows(relationName);

        //Remove any child rows if the parent is deleted. as
        //no parent, no one to claim child.
        foreach (DataRow childrow in childrows)
        {
          childrow.Delete();
        }

        masterTable.Rows.Remove(masterTableRow);
      }

      UpdateIDs(masterTableName);

      masterTable.AcceptChanges();
      childTable.AcceptChanges();
      RefreshAutoClickOption();
    }

    /// <summary>
    ///   Update the file record ID's starting from 1.
    /// </summary>
    /// <param name = "masterTableName">The master table to update</param>
    private void UpdateIDs(string masterTableName)
    {
      // Renumbers rows by position. For example, after removing the second of three rows, the
      // remaining two become 1 and 2.
      var table = importDataSet.Tables[masterTableName];
      for (int i = 0; i < table.Rows.Count; ++i)
      {
        table.Rows[i]["ID"] = i + 1;
      }
    }

    #endregion

    #region Import Task Processing

    /// <summary>
    /// For example, lines "Loading" and "Step 2" give "Loading : Step 2". An empty second line
    /// returns the first line alone.
    /// </summary>
    private static string GetStringStatus(GuiTaskBroker.TaskStatus status) 
    {
      //combine both status lines when the second one is set
      if (!String.IsNullOrEmpty(status.StatusLineTwo))
      {
        return string.Format("{0} : {1}", status.StatusLineOne, status.StatusLineTwo);
      }
      return status.StatusLineOne;

    }

    /// <summary>
    /// Handles one status callback from the task broker. The file is looked up in m_filemap, which
    /// BeginTask filled, so a status for a file outside the current batch has no entry to find. The
    /// task list, summary and row appearance are updated, then server queue polling and batch
    /// completion are checked.
    /// </summary>
    private void TaskUpdate(GuiTaskBroker.TaskStatus status)
    {
      var file = m_filemap[status.File.FileName];
      var descriptor = GetStringStatus(status);

      file.ProgressInfo.PartStatus = descriptor;

      // A journal record is written only when the log path changes, not on every update.
      if (file.LogFileFullName != status.LogFile)
      {
        file.LogFileFullName = status.LogFile;
        // Update file tasked export log file path.
        Restart.WriteJournalRecord(file, "Full_log", status.LogFile);
      }

      //update
      UpdateProcessingFileTasks(file, status.Name, status.Status, descriptor, status.HasWarnings, status.TaskGui);

      //update summary
      SummaryCtrl.UpdateImportSummary(file.FileName, GetStringStatus(status));

      switch (status.Status)
      {
        case TaskStatus.CANCELLED:
          CancelledFileGui(file);
          break;

        case TaskStatus.COMPLETE:
          SuccessfulFileGui(file,false);
          break;

        case TaskStatus.FAILED:
          FailedFileGui(file);
          break;

        case TaskStatus.NEED_INPUT:
          var rowIndexInstallCapture = IsFileInTable(file, "InstallCapture");
          if (rowIndexInstallCapture != -1)
          {
            RequiringInputGui(rowIndexInstallCapture);
          }
          break;

        case TaskStatus.RUNNING:
          RunningFileGui(file);
          break;
      }

      // Runs after the switch, so a warning overrides the success colour and image set for
      // COMPLETE. FAILED keeps its error styling.
      if (status.HasWarnings && status.Status != TaskStatus.FAILED)
      {
        file.StatusImage = Images.warning;
        file.ProgressInfo.ColourMode = ProgressColourModes.Warning;
        file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
        file.ProgressInfo.PartStatus = descriptor;
      }

      // Only the log currently displayed is rebuilt.
      if (CurrentLogRow != null && file.FileName == CurrentLogRow.FileName)
      {
        // This will force a reconstruction of the log string, so that the new stuff that's come in
        // is added and its correctly coloured.
        RefreshLogContent(CurrentLogRow);
      }

      //fix for output panel
      if (file.IsInstallCapture && status.TaskGui != null && status.TaskGui.Control != null)
      {
        DisplayTaskGui(file);
      }

      CheckServerQueuePolling(status);
      CheckForBatchCompletion();
    }

    /// <summary>
    /// Queues the file's load result for the server poller only once the file has stopped running,
    /// queueing is enabled and a completed result exists. The background worker is started only if
    /// it is not already busy.
    /// </summary>
    private void CheckServerQueuePolling(GuiTaskBroker.TaskStatus status)
    {
      var @file = status.File;
      if (@file.Running)
        return;

      if (! IsQueueingEnabled())
        return;

      var fileLoadResultAdded = AddCurrentFileToFileLoadResultList(@file);
      if(! fileLoadResultAdded)
        return;
        
      if (! serverTaskpoller.IsBusy)
      {
        serverTaskpoller.RunWorkerAsync();
      }
    }

    /// <summary>
    /// Parses the broker's XML for this one file and reads the first File node under TaskResults. A
    /// null load result means the file has not completed, so the method returns false. Results are
    /// deduplicated by application_id under the lock, and a duplicate still returns true.
    /// </summary>
    private bool AddCurrentFileToFileLoadResultList(GuiTaskBroker.FileTasks @file)
    {
      if (_fileloadresultlist == null)
      {
        _fileloadresultlist = new List<BriveTorLoadConfiguration.MSILoaderAttributes>();
      }

      lock (_fileloadresultlist)
      {
        // Get the results from the task being updated and fetch details and store in private list //
        string singleFileResultStr = TaskManager.GuiTaskBroker.GetTaskResultsForFiles(new List<GuiTaskBroker.FileTasks> { @file });
        XmlDocument singleFileResultDoc = new XmlDocument();
        singleFileResultDoc.LoadXml(singleFileResultStr); // Active Task //
        XmlNode node = singleFileResultDoc.SelectNodes("TaskResults").Item(0).SelectNodes("File").Item(0);

        var currentFileLoadResult = BriveTorLoadConfiguration.GetFileLoadResultFromFileXmlNode(node);

        //not completed
        if(currentFileLoadResult == null)
        {
          return false;
        }

        //only add when not already added
        if (_fileloadresultlist.All(fr => fr.application_id != currentFileLoadResult.application_id))
        {
          _fileloadresultlist.Add(currentFileLoadResult);
        }
      }
      return true;
    }

    /// <summary>
    /// The flag makes completion run once per batch, even though every later status update also
    /// reaches here. Results are read in HandleLoadTasksCompletion before PerformCleanup is called
    /// on the task manager.
    /// </summary>
    private void CheckForBatchCompletion()
    {
      // Check things are complete.
      if (!_gui_reset_after_completion && !m_tm.TasksRunning())
      {
        _gui_reset_after_completion = true;

        // Handle the completion
        HandleLoadTasksCompletion();
        m_tm.PerformCleanup();

        // Close the VMRC window.
        if (_vmrc != null && _vmrc.Visible)
        {
          _vmrc.Close();
          _vmrc = null;
        }
      }
    }

    #endregion

    #region Begin Task
    /// <summary>
    /// Direct-import rows are queued before install-capture rows, and each file path keys both its
    /// FileTasks entry and its m_filemap entry. With nothing checked, the method returns after
    /// clearing the maps. The completion flag is reset before Start so CheckForBatchCompletion can
    /// fire for this batch. Any exception restores the can-import state and shows the message.
    /// </summary>
    private void BeginTask()
    {
        try
        {
          SetWizardStatus();
          m_filemap.Clear();
          l_files.Clear();
          var checkedDirect = GetCheckedRows(TableDirect);
          var checkedInstalls = GetCheckedRows(TableInstallCapture);

          if (checkedDirect.Count == 0 && checkedInstalls.Count == 0)
          {
            return;
          }

          IList<Pair<string, ProcessingFile>> otherFiles = new List<Pair<string, ProcessingFile>>();
          checkedDirect.ForEach(file => otherFiles.Add(new Pair<string, ProcessingFile>(file.FileFullName, file)));
          checkedInstalls.ForEach(file => otherFiles.Add(new Pair<string, ProcessingFile>(file.FileFullName, file)));

          foreach (var pair in otherFiles)
          {
            l_files.Add(new GuiTaskBroker.FileTasks(pair.first));
            m_filemap[pair.first] = pair.second;
          }

          SetImportingStatus();
          _gui_reset_after_completion = false;

          // START THE TASK BROKER!
          m_tm.Start(l_files);
        }
        catch (Exception e)
        {
          SetCanImportStatus();
          MessageBox.Show(Framework.ImportFormRevamp_BeginTask_Failed_to_start_the_import_due_to_error__ +
                          e.Message);
        }
    }

    private void HandleLoadTasksCompletion()
    {
      // at completion...
      // fetch all results and store in ImportForm
      SetCanImportStatus();
      UpdateTaskCompletionResult();
      SummaryCtrl.StopTimer();

      // An empty setting skips auto-analysis; otherwise the setting must parse as a bool.
      if (UserProfile.Instance.GetUserSetting("ImportAutoAnalyse") != "" &&
          bool.Parse(UserProfile.Instance.GetUserSetting("ImportAutoAnalyse")))
      {
          Analyse(true);
      }     
    }

    /// <summary>
    /// The first call stores the broker's full result document. Later calls merge into it: each new
    /// File node with an ASMMsiLoaderTask replaces the existing node with the same file attribute,
    /// or is appended if there is none. Nodes without a loader task are skipped. ImportNode is
    /// needed because the nodes belong to a different XmlDocument.
    /// </summary>
    private void UpdateTaskCompletionResult()
    {
      if (TaskCompletionResult == null)
      {
        TaskCompletionResult = new XmlDocument();
        TaskCompletionResult.LoadXml(m_tm.GetTaskResults());
      }
      else
      {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(m_tm.GetTaskResults());
        
        XmlNodeList taskResults = TaskCompletionResult.SelectNodes("TaskResults");
        if (taskResults != null) // This shouldn't happen but just in case
        {
          XmlNode taskResultsNode = taskResults.Item(0);
          XmlNode taskResultsNodeNew = doc.SelectNodes("TaskResults").Item(0);

          foreach (XmlNode fileNode in taskResultsNodeNew.SelectNodes("File"))
          {
            string filePath = GetMsiPathFromFileNode(fileNode);
            if (filePath != null)
            {
              XmlNode fileNodeImported = TaskCompletionResult.ImportNode(fileNode, true);
              XmlNode fileNodePre = taskResultsNode.SelectSingleNode(string.Format("File[ASMMsiLoaderTask/@file = \"{0}\"]", GetMsiPathFromFileNode(fileNode)));
              if (fileNodePre == null)
              {
                taskResultsNode.AppendChild(fileNodeImported);
              }
              else
              {
                taskResultsNode.ReplaceChild(fileNodeImported, fileNodePre);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null when the File node has no ASMMsiLoaderTask child; otherwise returns its file
    /// attribute.
    /// </summary>
    private string GetMsiPathFromFileNode(XmlNode fileNode)
    {
      XmlNode taskNode = fileNode.SelectSingleNode("ASMMsiLoaderTask");
      if (taskNode == null)
        return null;

      return taskNode.Attributes["file"].Value;
    }

    #endregion

    #region Task Completion Updates

    /// <summary>
    /// A cancelled file is recorded with status FAILED and error colouring, and the processed event
    /// is raised.
    /// </summary>
    private void CancelledFileGui(ProcessingFile file)
    {

      file.StatusImage = Images.stop;
      file.ProgressInfo.ColourMode = ProgressColourModes.Error;
      file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
      file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
      file.ProgressInfo.PartBeingDone = false;
      file.ProgressInfo.PartStatus = Resources.ImportFormTaskLoadingCancelled;
      
      file.Status = TaskStatus.FAILED;
      file.RaiseOnTasksProcessed();
    }

    /// <summary>
    /// TaskUpdate always passes false for warnings; it applies warning styling itself after this
    /// call. When server queueing is enabled, the status text becomes "Queued on server..." and a
    /// timestamped line is added to the file's log.
    /// </summary>
    private void SuccessfulFileGui(ProcessingFile file, bool warnings)
    {
      string partstatus;

      if (warnings)
      {
          file.StatusImage = Images.warning;
          file.ProgressInfo.ColourMode = ProgressColourModes.Warning;
          partstatus = "Completed loading.";
      }
      else
      {
          file.StatusImage = Images.check2;
          file.ProgressInfo.ColourMode = ProgressColourModes.Success;
          partstatus = Resources.Loading_Completed_Successfully;
      }

      if (ProcessingQueueFacade.GetQueueEnabled())
      {
        partstatus = "Queued on server...";

        var sb = new StringBuilder();
        sb.AppendLine();
        sb.AppendLine(string.Format("Oueued on server at {0}", DateTime.Now));

        AppendProcessingFileLog(file, sb.ToString());

      }
      file.ProgressInfo.PartStatus = partstatus;

      file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
      file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
      file.ProgressInfo.PartBeingDone = false;
      file.Status = TaskStatus.COMPLETE;
    }

    private void FailedFileGui(ProcessingFile file)
    {
      file.ProgressInfo.ColourMode = ProgressColourModes.Error;
      file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
      file.ProgressInfo.PartStatus = Resources.ImportFormTaksLoadingFailed;
      file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
      file.ProgressInfo.PartBeingDone = false;
      file.StatusImage = Images.extraction_failed_16x16_32;
      file.Status = TaskStatus.FAILED;
      // Set the batch status.
       file.RaiseOnTasksProcessed();
    }

    private void RunningFileGui(ProcessingFile file)
    {
      file.StatusImage = Images.importing_16x16_32;
      file.ProgressInfo.PartBeingDone = true;
      file.ProgressInfo.StatusMode = ProgressStatusModes.Increment;
    }

    /// <summary>
    /// Sets the VM column of the install-capture row at that index; -1, meaning the file is not
    /// found, does nothing.
    /// </summary>
    private void RequiringInputGui(int rowIndexInstallCapture)
    {
      if (rowIndexInstallCapture != -1)
      {
        var installCaptureRowCollection = TableInstallCapture.Rows;
        installCaptureRowCollection[rowIndexInstallCapture]["VM"] = true;
        gridInstallCapture.Refresh();
      }
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Rows are matched by reference to the same ProcessingFile object. Any grid other than the two
    /// import grids returns false.
    /// </summary>
    private bool GridContainsFile(UltraGrid grid, ProcessingFile file)
    {
      DataTable table = null;
      if (grid == gridDirectImport)
      {
        table = TableDirect;
      }
      else if (grid == gridInstallCapture)
      {
        table = TableInstallCapture;
      }

      return table != null && table.Rows.Cast<DataRow>().Any(row => (ProcessingFile) row[processingfileToken] == file);
    }

    private static List<ProcessingFile> GetCheckedRows(DataTable table)
    {
      // Assumes every row has a non-null bool in the selected column, because the cast fails
      // otherwise.
      return table.Rows.OfType<DataRow>().Where((r) => (bool)r[selectedToken]).Select((r) => (ProcessingFile)r[processingfileToken]).ToList();
    }

    #endregion

    #region DataSource Methods

    /// <summary>
    /// Resets all counters and sets the total. For example, 3 MSI and 2 non-MSI files give
    /// TotalFiles 5, and the summary starts with zero processed.
    /// </summary>
    private void InitImportSummary(int selectedMsi, int selectedNonMsi)
    {
      MsiFailedFiles = 0;
      NonMsiFailedFiles = 0;
      MsiSuccessfullFiles = 0;
      NonMsiSuccessfullFiles = 0;
      SucceededFiles = 0;
      MsiProcessedFiles = 0;
      NonMsiProcessedFiles = 0;
      FilesWithWarnings = 0;
      TotalFiles = selectedMsi + selectedNonMsi;

      SummaryCtrl.InitImportSummary(selectedMsi, selectedNonMsi);
      SummaryCtrl.UpdateImportSummary(MsiProcessedFiles, NonMsiProcessedFiles, 0, 0, 0, 0, 0, 0, string.Empty, string.Empty);
    }

    #endregion

    /// <summary>
    /// Adds a task the first time its status is seen, using FileTask's equality, and wires the
    /// file's cancel and change handlers plus the form's change handler. Later updates for the same
    /// task copy the new values into the existing object, so the handlers are attached only once. A
    /// file with no task list is ignored.
    /// </summary>
    private void UpdateProcessingFileTasks(ProcessingFile file, string taskName, TaskStatus taskStatus, 
                                            string taskDescription, bool hasWarning, ISupportTaskGui taskGui)
    {

      if (file.Tasks == null) return;
      
      var newtask = new FileTask(taskName)
                      {
                        Description = taskDescription, HasWarning = hasWarning, Status = taskStatus, TaskGui = taskGui
                      };

      if(!file.Tasks.Contains(newtask))
      {
        newtask.OnTaskCancelled += file.task_OnTaskCancelled;
        newtask.OnTaskChanged += file.task_OnTaskChanged;
        newtask.OnTaskChanged += currentTask_OnTaskChanged;
        file.Tasks.Add(newtask);
        return;
      }

      foreach (var task in file.Tasks)
      {
        if (task.Equals(newtask))
        {
          task.CopyFrom(newtask);
          break;
        }
      }
    }

    private void GridRefreshTimer_Tick(Object sender, EventArgs args)
    {
      RefreshGrid();
    }


    /// <summary>
    /// Throttles grid refreshes. A call arriving sooner than _min_grid_refresh_interval after the
    /// last refresh starts the timer, and its tick retries the refresh. The Tick handler is
    /// attached only while the timer is enabled and detached once a refresh happens, so it is never
    /// subscribed twice.
    /// </summary>
    private void RefreshGrid()
    {
      var elapsedTime = (DateTime.Now - _previousGridRefresh);

      //if we are refreshing too often, stop and set a timer
      //so that we can do it later
      if (elapsedTime.TotalMilliseconds < _min_grid_refresh_interval)
      {
        if (!_gridRefreshTimer.Enabled)
        {
          _gridRefreshTimer.Interval = _min_grid_refresh_interval;
          _gridRefreshTimer.Tick += GridRefreshTimer_Tick;
          _gridRefreshTimer.Start();
        }

        return;
      }

      _gridRefreshTimer.Stop();
      _gridRefreshTimer.Tick -= GridRefreshTimer_Tick;

      _previousGridRefresh = DateTime.Now;
      currentGrid.Refresh();
      currentGrid.Update();

      elapsedTime = DateTime.Now - _previousGridRefresh;

      //the moving average of the time it takes to refresh the grid
      _min_grid_refresh_interval *= 3;
      _min_grid_refresh_interval += (int)elapsedTime.TotalMilliseconds*5;
      _min_grid_refresh_interval /= 4;

      if (_min_grid_refresh_interval > GRID_REFRESH_INTERVAL_MAX)
      {
        _min_grid_refresh_interval = GRID_REFRESH_INTERVAL_MAX;
      }
    }
  }
}
