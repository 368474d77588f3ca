/*
 * Tracks server-side processing tasks for loaded files and handles how files get into the two
 * import grids and how the user works with them there. A background poller reads task ids from the
 * shared `_fileloadresultlist` under a lock and queries the server for them. It writes running,
 * completed or failed state onto the matching grid `ProcessingFile` objects, and drops entries
 * whose tasks have all ended. Dropped installers, folders or CSV import lists are turned into grid
 * rows, synchronously or through background workers that drive progress dialogs. Tab switching
 * carries the group selection across through shared temp fields, and the toolbar handlers act on
 * `currentGrid`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WebServices.Security;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Facades;
using Infragistics.Win.UltraWinGrid;
using System.Linq;
using System.ComponentModel;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using TaskManager.Tasks;
using MSILoaderAttributes = TaskManager.Tasks.BriveTorLoadConfiguration.MSILoaderAttributes;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Import.Controls;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM.Import
{
    partial class ImportForm : BaseForm, ISelection, ISelfProvImport, IAnalysisContext, ICheckable
    {
        /// <summary>
        /// Polling loop run on a background worker. Each pass snapshots task ids under the lock,
        /// then queries the server outside the lock. Under the lock again it matches the results to
        /// entries and grid files, updates their status and removes entries that have finished. The
        /// loop only exits after a successful query leaves the list empty. Otherwise it sleeps 3
        /// seconds and reports progress, so that `serverTaskpoller_ProgressChanged` redraws the
        /// grid.
        /// </summary>
        private void serverTaskpoller_DoWork(object sender, DoWorkEventArgs e)
        {
            List<int> taskIds;
            BriveTor.ASM.Common.WebServices.ProcessingTask[] processTaskList;
            bool taskRetrievalSucceeds;
            List<MSILoaderAttributes> _loadResultFinished;
            List<BriveTor.ASM.Common.WebServices.ProcessingTask> processTaskListLoad;
            while (true)
            {
                // Get TaskIDs
                taskIds = new List<int>();
                // Uses the same lock as the update pass below, so the id snapshot is consistent
                // with any other code that locks this list.
                lock (_fileloadresultlist)
                {
                    foreach (var item in _fileloadresultlist)
                    {
                        // The analysis-load and load ids are always queried. The attach id is
                        // added only once its task was created, and the group id only when one is
                        // set.
                        taskIds.Add(item.analyisload_taskid);
                        taskIds.Add(item.load_taskid);
                        if (item.attach_taskcreated)
                        {
                            taskIds.Add(item.attach_taskid);
                        }
                        if (item.group_taskid.HasValue)
                        {
                            taskIds.Add(item.group_taskid.Value);
                        }
                    }
                }

                // Query web service
                processTaskList = null;
                // Any exception from the service counts as a failed retrieval. Nothing is updated
                // on that pass, and the loop retries after the sleep.
                try
                {
                    processTaskList = ProcessingTasksFacade.GetProcessingTasks(taskIds.ToArray());
                    taskRetrievalSucceeds = true;
                }
                catch (Exception)
                {
                    taskRetrievalSucceeds = false;
                }

                // Update ViewModel based on ProcessResult
                if ((taskRetrievalSucceeds) && (processTaskList != null))
                {
                    // Fetched before taking the lock, because it may block on a synchronous Invoke
                    // to the UI thread. The lock is therefore not held during that call.
                    var gridFiles = GridProcessingFiles();
                    lock (_fileloadresultlist)
                    {
                        _loadResultFinished = new List<MSILoaderAttributes>();
                        foreach (var item in _fileloadresultlist)
                        {
                            processTaskListLoad = new List<BriveTor.ASM.Common.WebServices.ProcessingTask>();
                            // Each lookup returns null when the server's reply holds no task with
                            // that id.
                            var analysisLoadTask = LookupProcessingTask(processTaskList, item.analyisload_taskid);
                            var loadTask = LookupProcessingTask(processTaskList, item.load_taskid);
                            var groupTask = (item.group_taskid.HasValue) ? LookupProcessingTask(processTaskList, item.group_taskid.Value) : null;
                            BriveTor.ASM.Common.WebServices.ProcessingTask attachTask = null;

                            if (analysisLoadTask != null) { processTaskListLoad.Add(analysisLoadTask); }
                            // Added even when null. `UpdateCompletedTaskStatus` treats a null
                            // entry as not completed, and `UpdateFailedTaskStatus` skips nulls. A
                            // load task missing from the reply therefore blocks the success
                            // display but never shows a failure.
                            processTaskListLoad.Add(loadTask); //Always load this one;
                            if (groupTask != null) { processTaskListLoad.Add(groupTask); }

                            if (item.attach_taskcreated)
                            {
                                attachTask = LookupProcessingTask(processTaskList, item.attach_taskid);
                                if (attachTask != null)
                                {
                                    processTaskListLoad.Add(attachTask);
                                }
                            }
                            // Find and update Linked Import Processing File From the local Grids 
                            var processingFile = LookupProcessingFile(gridFiles, item.file) ?? LookupProcessingFileByGUID(gridFiles, item.application_id);
                            // The entry is matched to a grid file by path first, then by
                            // application GUID. With no match, the status updates are skipped, but
                            // the entry can still be removed below once its tasks are finished.
                            if (processingFile != null)
                            {
                                // Each running task overwrites `PartStatus` in turn: analysis,
                                // load, attach, group. The last running one wins. For example, if
                                // both the load and group tasks are RUNNING, the group task's
                                // action is what shows.
                                UpdateRunningTaskStatus(analysisLoadTask, processingFile);
                                UpdateRunningTaskStatus(loadTask, processingFile);
                                if (item.attach_taskcreated)
                                {
                                    UpdateRunningTaskStatus(attachTask, processingFile);
                                }
                                if (groupTask != null)
                                {
                                    UpdateRunningTaskStatus(groupTask, processingFile);
                                }

                                // These two are mutually exclusive. Completed requires every task
                                // to be COMPLETED, and failed needs at least one FAILED or
                                // CANCELLED task, so at most one applies per pass.
                                UpdateCompletedTaskStatus(processTaskListLoad.ToArray(), processingFile);
                                UpdateFailedTaskStatus(processTaskListLoad.ToArray(), processingFile);
                            }
                            // See if processtask has completed removed the result
                            if (FileLoadTasksFinished(loadTask, analysisLoadTask, groupTask, attachTask))
                            {
                                // A null task counts as finished. An entry whose tasks the server
                                // did not return is therefore removed as soon as the returned ones
                                // have ended.
                                _loadResultFinished.Add(item);
                            }
                        }

                        // Removal is deferred until after the foreach, because removing from a
                        // `List` while enumerating it throws `InvalidOperationException`.
                        _loadResultFinished.ForEach((ft) => _fileloadresultlist.Remove(ft));
                        // Leaves the polling loop when nothing is left to track. The lock is
                        // released on the way out of the `lock` block.
                        if (!_fileloadresultlist.Any()) { break; }
                    }
                }

                // Cant cancel when sleeping, so check periodically.
                System.Threading.Thread.Sleep(3000);

                // Show Progress on worker
                (sender as BackgroundWorker).ReportProgress(100);
            }
            
        }

        /// <summary>
        /// True only when all four tasks are in a terminal state, with absent (null) tasks ignored.
        /// </summary>
        private bool FileLoadTasksFinished(ProcessingTask loadTask, ProcessingTask analysisLoadTask, ProcessingTask groupTask, ProcessingTask attachTask)
        {
            return ProcessingTaskFinished(loadTask)
                    && ProcessingTaskFinished(analysisLoadTask)
                    && ProcessingTaskFinished(groupTask)
                    && ProcessingTaskFinished(attachTask);
        }

        /// <summary>
        /// Terminal states are CANCELLED, FAILED and COMPLETED. Null is treated as finished so that
        /// optional tasks (attach, group) and ids the server did not return never hold an entry
        /// open.
        /// </summary>
        private bool ProcessingTaskFinished(ProcessingTask task)
        {
            if (task == null)
                return true;

            var taskStatus = task.Status;
            return taskStatus == StatusEnum.CANCELLED
                || taskStatus == StatusEnum.FAILED
                || taskStatus == StatusEnum.COMPLETED;
        }

        /// <summary>
        /// Skips null slots in the server's array. If the same id appears twice, the first one is
        /// used.
        /// </summary>
        private static ProcessingTask LookupProcessingTask(IEnumerable<ProcessingTask> tasks, int taskId)
        {
            return tasks.FirstOrDefault(t => t != null && t.Id == taskId);
        }

        /// <summary>
        /// The file of the import grids with the given path (null when none has it)
        /// </summary>
        private ProcessingFile LookupProcessingFile(List<ProcessingFile> gridFiles, string fileFullName)
        {
            // Case-insensitive, so `C:\Apps\Setup.MSI` matches `c:\apps\setup.msi`.
            return gridFiles.FirstOrDefault(f => string.Equals(f.FileFullName, fileFullName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The file of the import grids that the application with the given GUID was loaded from (null when none was)
        /// </summary>
        private ProcessingFile LookupProcessingFileByGUID(List<ProcessingFile> gridFiles, string guidIdentifier)
        {
            // Exact, case-sensitive string equality, unlike the path lookup.
            return gridFiles.FirstOrDefault(f => f.GuidIdentifier == guidIdentifier);
        }

        /// <summary>
        /// When called from the poller thread, it re-calls itself on the UI thread through a
        /// synchronous Invoke and returns that result. The list is new, but its items are the
        /// grid's own `ProcessingFile` objects, so the poller's status writes change what the grid
        /// shows on its next refresh. Direct-import rows come first, then install-capture rows.
        /// Rows without a `ProcessingFile` are dropped.
        /// </summary>
        private List<ProcessingFile> GridProcessingFiles()
        {
            if (InvokeRequired)
                return (List<ProcessingFile>)Invoke(new Func<List<ProcessingFile>>(GridProcessingFiles));
            return TableDirect.Rows.Cast<System.Data.DataRow>().Concat(TableInstallCapture.Rows.Cast<System.Data.DataRow>())
                .Select(r => r[processingfileToken] as ProcessingFile).Where(f => f != null).ToList();
        }

        /// <summary>
        /// Shows on the file what the server task running for it is doing
        /// </summary>
        private void UpdateRunningTaskStatus(ProcessingTask task, ProcessingFile file)
        {
            // Only RUNNING tasks are shown here. Terminal states are left to the completed and
            // failed handlers.
            if (task == null || task.Status != StatusEnum.RUNNING)
                return;

            // Prefers the task's current action and falls back to its description when the action
            // is null or empty.
            file.ProgressInfo.PartStatus = string.IsNullOrEmpty(task.CurrentAction) ? task.Description : task.CurrentAction;
            RunningFileGui(file);
        }

        /// <summary>
        /// Shows the file as loaded once every server task of it has completed
        /// </summary>
        private void UpdateCompletedTaskStatus(ProcessingTask[] tasks, ProcessingFile file)
        {
            // The array always holds the load entry, so it is never empty here. A single null or
            // non-completed task keeps the file from showing as done.
            if (tasks.Any(t => t == null || t.Status != StatusEnum.COMPLETED))
                return;

            // A file already in Warning colour keeps its warning colour and image. It still gets
            // the completed text and the Complete mode.
            if (file.ProgressInfo.ColourMode != ProgressColourModes.Warning)
            {
                file.StatusImage = Images.check2;
                file.ProgressInfo.ColourMode = ProgressColourModes.Success;
            }
            file.ProgressInfo.PartStatus = Resources.Loading_Completed_Successfully;
            file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
            file.ProgressInfo.PartBeingDone = false;
        }

        /// <summary>
        /// Shows the file as failed when a server task of it has failed or was cancelled, and logs the server's result
        /// </summary>
        private void UpdateFailedTaskStatus(ProcessingTask[] tasks, ProcessingFile file)
        {
            // Picks the first failed or cancelled task in list order: analysis, load, group,
            // attach.
            var failedTask = tasks.FirstOrDefault(t => t != null && (t.Status == StatusEnum.FAILED || t.Status == StatusEnum.CANCELLED));
            if (failedTask == null)
                return;

            // Appends a block of the form newline, "Description: Result", newline to the file's
            // log.
            AppendProcessingFileLog(file, string.Format("{0}{1}: {2}{0}", Environment.NewLine, failedTask.Description, failedTask.Result));
            file.StatusImage = Images.extraction_failed_16x16_32;
            file.ProgressInfo.ColourMode = ProgressColourModes.Error;
            file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
            file.ProgressInfo.PartStatus = Resources.ImportFormTaksLoadingFailed;
            file.ProgressInfo.PartBeingDone = false;
        }

        /// <summary>
        /// `ProgressChanged` is raised on the thread that started the worker. When that is the UI
        /// thread, the grid refresh happens there.
        /// </summary>
        private void serverTaskpoller_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            RefreshGrid();
        }

       

        /// <summary>
        /// Matches ".csv" anywhere in a path, case-insensitively, not only as the extension. A
        /// single match among the dropped paths makes the whole drop count as an import list.
        /// </summary>
        private bool IsImportList(IEnumerable<string> filePaths)
        {
            bool containsImportList = false;

            foreach (string s in filePaths)
            {
                if (s.ToLower().Contains(".csv"))
                {
                    containsImportList = true;
                    break;
                }
            }

            return containsImportList;
        }

        private void gridDirectImport_DragEnter(object sender, DragEventArgs e)
        {
            // Offers Copy only for file drops, so other drag data is refused.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void gridDirectImport_DragDrop(object sender, DragEventArgs e)
        {
            LoadCurrentImportGrid(e);
        }

        private void gridInstallCapture_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void gridInstallCapture_DragDrop(object sender, DragEventArgs e)
        {
            // Same load path as the direct-import grid. The autoclick option is refreshed
            // afterwards because the install-capture rows have changed.
            LoadCurrentImportGrid(e);
            //After Loading Installcapture grid, select the correct UseAutoclick setting.
            RefreshAutoClickOption();
        }

        /// <summary>
        /// Only file drops are handled. Any exception while loading, including a dropped path that
        /// no longer exists, ends in a single error message box.
        /// </summary>
        private void LoadCurrentImportGrid(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                try
                {
                    string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);

                    if (IsImportList(filePaths))
                    {
                        // The loop always breaks after its first iteration. Only the first dropped
                        // path is initialised as the import list, whichever of the paths held
                        // ".csv".
                        foreach (var filePath in filePaths)
                        {
                            var importList = new ImportApplicationList(ImportApplicationList.IMPORT_TYPE.PACKAGE);
                            importList.Initialise(filePath);
                            // A list that failed to initialise stops the load without any message.
                            if (importList.Status != ImportApplicationList.IMPORT_LIST_STATUS.SUCCESS) { break; }
                            LoadImportGridsWithImportList(importList);
                            break;
                        }
                    }
                    else //else it is a list of installers
                    {
                        LoadImportGridsWithFiles(filePaths);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(Resources.ImportForm_LoadCurrentImportGrid_Drag_event_failed);
                }
            }
        }

        /// <summary>
        /// Splits the drop into folders and loose files. When any folder is present, the grid is
        /// filled only from the folder traversal results, and the loose `files` list is not used.
        /// With no folders, each file is wrapped directly and imported.
        /// </summary>
        private void LoadImportGridsWithFiles(string[] paths)
        {
            List<FileInfoEx> totalFiles = new List<FileInfoEx>();

            List<string> files = new List<string>();
            List<string> folders = new List<string>();

            // `IsFolder` reads file attributes, so a missing path throws here. That exception is
            // caught in `LoadCurrentImportGrid`.
            Array.ForEach(paths, p => { if (IsFolder(p)) { folders.Add(p); } else { files.Add(p); } });

            ImportProgressDialog progressPopup = new ImportProgressDialog() { ShowInTaskbar = true };

            if (folders.Any())
            {
                FolderImportDialog folderPopup = new FolderImportDialog() { ShowInTaskbar = true };

                BackgroundWorker importWorker = CreateImportBackgroundWorker(totalFiles, progressPopup);
                BackgroundWorker folderWorker = CreateFoldersBackgroundWorker(totalFiles, folders, progressPopup, folderPopup);

                // Closing either dialog only requests cancellation. Each worker stops at its next
                // check of `CancellationPending`.
                progressPopup.OnUserClosingForm += (o, e) => { importWorker.CancelAsync(); };
                folderPopup.OnUserClosingForm += (o, e) => { folderWorker.CancelAsync(); };

                // The folder search starts before its modal dialog is shown. The import worker and
                // progress dialog run only if that dialog returns OK.
                folderWorker.RunWorkerAsync();
                if (folderPopup.ShowDialog() == DialogResult.OK)
                {
                    importWorker.RunWorkerAsync();
                    progressPopup.ShowDialog();
                }
            }
            else
            {
                totalFiles = files.Select(f => new FileInfoEx(new FileInfo(f))).ToList();
                BackgroundWorker importWorker = CreateImportBackgroundWorker(totalFiles, progressPopup);
                importWorker.RunWorkerAsync();
                progressPopup.ShowDialog();
            }
        }

        /// <summary>
        /// Builds, without starting, the worker that adds one grid row per file on the UI thread.
        /// It skips paths already present and reports an `ImportProgress` every 50 files. When the
        /// import finishes or fails, the progress dialog is closed.
        /// </summary>
        private BackgroundWorker CreateImportBackgroundWorker(List<FileInfoEx> totalFiles, ImportProgressDialog progressPopup)
        {
            BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

            worker.ProgressChanged += (o, e) => { UIHelper.SafeInvoke(progressPopup, () => { progressPopup.Progress = (ImportProgress)e.UserState; }); };

            worker.RunWorkerCompleted += (o, e) => { UIHelper.SafeInvoke(progressPopup, progressPopup.Close); };

            worker.DoWork += (o, e) =>
            {
                DateTime? timeOfPrevFirst100 = null;
                TimeSpan? timeForPrev100 = null;

                // The time estimate is only produced for more than 100 files.
                if (totalFiles.Count > 100)
                {
                    timeOfPrevFirst100 = DateTime.Now;
                }

                // Layout on both grids is suspended on the UI thread before the many row
                // additions.
                UIHelper.SafeInvoke(this, () =>
                {
                    gridInstallCapture.SuspendLayout();
                    gridDirectImport.SuspendLayout();
                });

                for (int i = 0; i < totalFiles.Count; i++)
                {
                    if (worker.CancellationPending) break;
                    // Paths already in the grids are skipped, so dropping the same file twice
                    // yields one row.
                    if (IsFileAdded(totalFiles[i].File.FullName)) { continue; }

                    // The lambda captures a per-iteration copy, so it always reads this file even
                    // if it runs after `i` has moved on.
                    int j = i;
                    UIHelper.SafeInvoke(this, () => { AddFileRow(totalFiles[j].File.Name, totalFiles[j].File.FullName, UserProfile.Instance.ImportGroupIds, totalFiles[j].ExecutionProfile, true, null, false); });

                    // At every hundredth index, the time since the previous mark is multiplied by
                    // the hundreds left. For example, with 350 files and 20 s elapsed at `i` =
                    // 100, `num100sLeft` = 3 - 1 = 2, giving an estimate of 40 s.
                    if (timeOfPrevFirst100.HasValue && (i % 100) == 0)
                    {
                        DateTime time2Ago = DateTime.Now;
                        TimeSpan? timeOfLast100 = time2Ago - timeOfPrevFirst100;
                        int num100sLeft = (totalFiles.Count / 100) - (i / 100);

                        timeForPrev100 = TimeSpan.FromMilliseconds(num100sLeft * timeOfLast100.Value.TotalMilliseconds);
                        timeOfPrevFirst100 = DateTime.Now;
                    }

                    // Reports at `i` = 0, 50, 100 and so on. `CurrentApps` is the zero-based
                    // index, so for 120 files the reports show 0, 50 and 100 of 120.
                    if ((i % 50) == 0)
                    {
                        ImportProgress progress = new ImportProgress()
                        {
                            CurrentAppName = totalFiles[i].File.Name,
                            CurrentApps = i,
                            TotalApps = totalFiles.Count
                        };

                        // `TimeLeft` stays unset until the first estimate exists.
                        if (timeOfPrevFirst100.HasValue && (timeForPrev100.HasValue))
                        {
                            progress.TimeLeft = timeForPrev100.Value;
                        }

                        worker.ReportProgress(0, progress);
                    }
                }
                
                // Runs whether the loop finished or was cancelled, so rows added before a cancel
                // still get the grid update.
                UIHelper.SafeInvoke(this, () => { UpdateGrids(); });
            };

            return worker;
        }

        /// <summary>
        /// Builds the worker that walks the dropped folders synchronously inside `DoWork`. It
        /// reports a `BrowseProgress` per directory and logs traversal errors to the folder dialog.
        /// At the end it appends the found files to the shared `totalFiles` list that the import
        /// worker later reads.
        /// </summary>
        private BackgroundWorker CreateFoldersBackgroundWorker(List<FileInfoEx> totalFiles, IEnumerable<string> folders, ImportProgressDialog progressPopup, FolderImportDialog folderPopup)
        {
            BackgroundWorker folderWorker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            folderWorker.ProgressChanged += (o, e) => { UIHelper.SafeInvoke(progressPopup, () => { folderPopup.Progress = (BrowseProgress)e.UserState; }); };

            FileTraverser traverser = new FileTraverser(folders);

            traverser.OnDirectoryTraversed += (object sender, FileTracerseEventArgs travArgs) =>
            {
                folderWorker.ReportProgress(0, new BrowseProgress() { CurrenDirectory = travArgs.CurrenDir, DirsCount = travArgs.TotalDirsTraversed, FilesCount = travArgs.FoundFiles.Count });
                // Cancellation reaches the traverser by setting `Cancel` after each directory,
                // from the worker's pending flag.
                travArgs.Cancel = folderWorker.CancellationPending;
            };

            traverser.OnErrorOccured += (o, e) => UIHelper.SafeInvoke(folderPopup, () => { folderPopup.AddLogEntries(new List<ErrorEntry>() { e }); });

            folderWorker.DoWork += (o, e) =>
            {
                traverser.Start();
                totalFiles.AddRange(traverser.FoundFiles);
                // `SearchDone` tells the folder dialog that traversal has ended, whether by
                // completion or by cancel.
                folderWorker.ReportProgress(0, new BrowseProgress() { SearchDone = true });
            };

            return folderWorker;
        }

        private bool HavePermissionsToUseInstallCapture()
        {
            // Access to install capture is granted by the Applications_Import privilege.
            if (RoleFacade.CheckRolePermission(UIPrivileges.Applications_Import)) { return true; }

            return false;
        }

        private void LoadImportGridsWithImportList(ImportApplicationList importList)
        {
            // Resolves the list's entries to files and loads them synchronously on the calling
            // thread, unlike the worker path used for dropped installers.
            List<FileInfoEx> totalFiles = importList.GetImportListFiles(null);

            LoadImportGrids(totalFiles);
        }


        private void LoadImportGrids(IEnumerable<FileInfoEx> files)
        {
            // A null file collection loads nothing.
            if (files != null)
            {
                gridDirectImport.SuspendLayout();
                gridInstallCapture.SuspendLayout();

                foreach (FileInfoEx f in files)
                {
                    // Existing paths are skipped, as in the worker import.
                    if (IsFileAdded(f.File.FullName)) { continue; }
                    AddFileRow(f.File.Name, f.File.FullName, UserProfile.Instance.ImportGroupIds, f.ExecutionProfile, true, null, true);
                }

                UpdateGrids();
            }
        }

        private static bool IsFolder(string path)
        {
            // Throws for a path that does not exist.
            return File.GetAttributes(path).HasFlag(FileAttributes.Directory);
        }

        /// <summary>
        /// `tabImport_Selecting` runs before this handler and saves the old tab's group selection.
        /// Restoring it onto the newly selected tab's control makes the group choice carry across
        /// tabs.
        /// </summary>
        private void tabImport_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabImport.SelectedTab == tpInstallCapture)
            {
                currentGrid = gridInstallCapture;
                RestoreGroupSelectionState(installCaptureGroupSelection);
            }
            else if (tabImport.SelectedTab == tpDirectImport)
            {
                currentGrid = gridDirectImport;
                RestoreGroupSelectionState(directImportGroupSelection);              
            }
            //Toggle remove and properties buttons based on tab selected 
            SetImportRemoveButtonsVisibility(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both tabs share the one pair of temp fields. Only the last saved state is kept.
        /// </summary>
        private void SaveGroupSelectionControlState(ToolStripGroupSelectionControl toSave)
        {
            tempSelectedIds = toSave.SelectedGroupIds;
            tempSelectedText = toSave.SelectedGroupText;
        }

        void RestoreGroupSelectionState(ToolStripGroupSelectionControl toRestore)
        {
            toRestore.SelectedGroupIds = tempSelectedIds;
            toRestore.SelectedGroupText = tempSelectedText;
        }
        
        private void tabImport_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (currentGrid == gridDirectImport) { SaveGroupSelectionControlState(directImportGroupSelection); }
            if (currentGrid == gridInstallCapture) { SaveGroupSelectionControlState(installCaptureGroupSelection); }
        }

        /// <summary>
        /// `SettingsSaved` runs only when the settings dialog reports true and this form is not the
        /// current view.
        /// </summary>
        private void btnDirectImportConfiguration_Click(object sender, EventArgs e)
        {
            if (ASMParent.ShowSettings(SettingsContext.ImportAnalyse) && ASMParent.CurrentView != this)
            {
                SettingsSaved();
            }
        }

        private void btnInstallCaptureConfiguration_Click(object sender, EventArgs e)
        {
            if (ASMParent.ShowSettings(SettingsContext.InstallCapture) && ASMParent.CurrentView != this)
            {
                SettingsSaved();
            }
        }

        /// <summary>
        /// Toggles only when the panel's shown state differs from the request. For example,
        /// `visible` = true with the panel collapsed flips it to shown, while `visible` = true with
        /// the panel already shown does nothing.
        /// </summary>
        private void ChangeProgressPanelVisibility(bool visible)
        {
            if (splitContainer1.Panel1Collapsed == visible)
            {
                ChangeProgressPanelVisibility();
            }
        }

        private void ChangeProgressPanelVisibility()
        {
            // The label is picked using whether the panel is shown before the flip, then the
            // collapsed state is inverted.
            btnShowProgress.Text = progressPanelText[!splitContainer1.Panel1Collapsed];
            splitContainer1.Panel1Collapsed = !splitContainer1.Panel1Collapsed;
        }

        private void ShowProgressBtnClick(object sender, EventArgs e)
        {
            ChangeProgressPanelVisibility();
        }

        private void bDirectProperties_Click(object sender, EventArgs e)
        {
            OpenProperties();
        }

        private void bCaptureProperties_Click(object sender, EventArgs e)
        {
            OpenProperties();
        }

        private void dDelete_Click(object sender, EventArgs e)
        {
            RemoveApplications();
        }

        /// <summary>
        /// Works on rows whose selected checkbox cell is ticked, not on the grid's highlighted
        /// rows. One row opens the dialog with that file's attributes, groups, name and path.
        /// Several rows open it with placeholder applications of unknown maker and version. On OK,
        /// the same attributes and groups are written to every ticked row.
        /// </summary>
        private void OpenProperties()
        {
            List<UltraGridRow> selected = new List<UltraGridRow>();

            foreach (UltraGridRow row in currentGrid.Rows)
            {
                if ((bool)row.Cells[selectedToken].Value)
                {
                    selected.Add(row);
                }
            }

            // With nothing ticked, no dialog is shown.
            if (selected.Count == 0)
            {
                return;
            }

            if (selected.Count == 1)
            {
                var path = (string)selected[0].Cells["Path"].Value;

                var dr = selected[0].ListObject as System.Data.DataRowView;
                var pf = dr.Row[processingfileToken] as ProcessingFile;
                TopParent.ApplicationPropertiesForm.Load(pf.Attributes, pf.SelectedGroupIds, (string)selected[0].Cells["Filename"].Value, path);
            }
            else
            {
                TopParent.ApplicationPropertiesForm.Load(selected.Select(row => new BriveTor.ASM.Common.WebServices.Application()
                {
                    ProductName = (string)row.Cells["Filename"].Value,
                    Manufacturer = "Unknown",
                    VersionString = "Unknown"
                }).ToList());
            }

            if (TopParent.ApplicationPropertiesForm.ShowDialog() == DialogResult.OK)
            {
                foreach (UltraGridRow row in currentGrid.Rows)
                {
                    if ((bool)row.Cells[selectedToken].Value)
                    {
                        ((ProcessingFile)((System.Data.DataRowView)row.ListObject)[processingfileToken]).Attributes = TopParent.ApplicationPropertiesForm.AttributeValues;
                        ((ProcessingFile)((System.Data.DataRowView)row.ListObject)[processingfileToken]).SelectedGroupIds = TopParent.ApplicationPropertiesForm.GroupIds;
                    }
                }

                // The dialog's values are cleared only after OK. After a cancel it keeps whatever
                // it held.
                TopParent.ApplicationPropertiesForm.ClearValues();
            }
        }

        /// <summary>
        /// These three buttons set the checkbox cell of the grid's highlighted rows. That checkbox
        /// is what properties and removal act on.
        /// </summary>
        private void bSelect_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in currentGrid.Selected.Rows)
            {
                row.Cells[BriveTor.ASM.Applications.Controls.UltraApplicationList.selectedCellToken].Value = true;
            }
        }

        private void bDeselect_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in currentGrid.Selected.Rows)
            {
                row.Cells[BriveTor.ASM.Applications.Controls.UltraApplicationList.selectedCellToken].Value = false;
            }
        }

        private void bInvert_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in currentGrid.Selected.Rows)
            {
                row.Cells[BriveTor.ASM.Applications.Controls.UltraApplicationList.selectedCellToken].Value = !(bool)row.Cells[BriveTor.ASM.Applications.Controls.UltraApplicationList.selectedCellToken].Value;
            }
        }

        private void gridDirectImport_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // Rows are removed without the grid's built-in confirmation prompt.
            e.DisplayPromptMsg = false;
        }

        /// <summary>
        /// Turns the ticked checkboxes into the grid's row selection, then deletes the selected
        /// rows without a prompt. For the install-capture grid, the autoclick counts are updated
        /// for each deleted row before the delete.
        /// </summary>
        private void RemoveApplications()
        {
            foreach (var row in currentGrid.Rows)
            {
                // Sets `Selected` on every row, so a row that was highlighted but not ticked is
                // deselected and survives the delete.
                row.Selected = (bool)row.Cells[selectedToken].Value;
                if (currentGrid.DataMember == "InstallCapture" && row.Selected)
                {
                    UpdateUseAutoClickStatsOnDelete((row.Cells[processingfileToken].Value as ProcessingFile).ExecutionProfile,true);
                }
            }
            currentGrid.DeleteSelectedRows(false);

            //After removing applications, the autoclick option needs to be updated.
            RefreshAutoClickOption();
        }

        private void gridDirectImport_AfterRowsDeleted(object sender, EventArgs e)
        {
            // Commits the deletions in the `DataTable`, so the table holds no rows pending
            // deletion before listeners of the selection change run.
            TableDirect.AcceptChanges();
            FireSelectionChanged();
        }

        private void gridInstallCapture_AfterRowsDeleted(object sender, EventArgs e)
        {
            TableInstallCapture.AcceptChanges();
            FireSelectionChanged();
        }

        private void cbExpandMSTs_Click(object sender, EventArgs e)
        {
            // The choice is stored in the user profile, and every top-level row is expanded or
            // collapsed to match it.
            UserProfile.Instance.ExpandAllMSTsOnLoadingMSIs = cbExpandMSTs.MyCheckBox.Checked;
            foreach (UltraGridRow row in gridDirectImport.Rows)
            {
                if (cbExpandMSTs.MyCheckBox.Checked)
                    row.ExpandAll();
                else
                    row.CollapseAll();
            }
        }

        private void cbSelectMSTs_Click(object sender, EventArgs e)
        {
            // Stores the choice in the user profile, then applies it to every child row of the
            // first child band. It sets each child's selected flag and the `second` flag of all
            // transforms of its file.
            UserProfile.Instance.SelectAllMSTsOnLoadingMSIs = cbSelectMSTs.MyCheckBox.Checked;
            foreach (UltraGridRow row in gridDirectImport.Rows)
            {
                // Rows without child bands are skipped.
                if (row.ChildBands == null) continue;

                foreach (UltraGridRow rowchild in row.ChildBands[0].Rows)
                {
                    DirectImportChild dic = rowchild.Cells["Temp2"].Value as DirectImportChild;
                    dic.Selected = cbSelectMSTs.MyCheckBox.Checked;
                    // Redraws the child row so the changed selected flag shows at once.
                    rowchild.Refresh();
                    foreach (var item in dic.ProcessingFile.Transforms)
                    {
                        item.second = cbSelectMSTs.MyCheckBox.Checked;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base form release the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
