/*
 * Runs one server-side analysis job: validates its targets, asks ReportFacade to start or queue it
 * and keeps the returned id, then watches it with a TasksController. Controller status changes
 * come back out as StatusUpdate, plus Finished once the task stops running, and controller
 * exceptions as Failed. Start or Add must succeed before MonitorStatus, which throws otherwise.
 * When Guids is non-empty it takes precedence over application ids in choosing which facade call
 * is used.
 */
using BriveTor.ASM.Common.Client.Tasks;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class AnalysisTask
    {
        private int taskId;
        /// <summary>
        /// Set only after Start or Add succeeded, which MonitorStatus requires.
        /// </summary>
        private bool isCreated;
        private TasksController taskController;
        private AnalysisCompletedRuleWatcher completedRuleWatcher;
        private ProcessingTask processingTask;

        /// <summary>
        /// Module ids; at least one is required by ValidateTargetInfo.
        /// </summary>
        public List<int> Modules { get; set; }

        public List<int> Applications { get; set; }

        public List<string>  Guids { get; set; }

        public event EventHandler<AnalysisChangedEventArgs> StatusUpdate;

        public event EventHandler<AnalysisFinishedEventArgs> Finished;

        public event UnhandledExceptionEventHandler Failed;

        public int TaskId { get { return taskId; } }

        #region Public

        /// <summary>
        /// forceReanalysis is passed straight to the facade; Add has no such flag.
        /// </summary>
        public void Start( bool forceReanalysis = false)
        {
            ValidateTargetInfo();
            StartAnalysisTask(forceReanalysis);
            isCreated = true;
        }

        public void Add()
        {
            ValidateTargetInfo();
            AddAnalysisTask();
            isCreated = true;
        }

        public void MonitorStatus()
        {
            if (!isCreated)
            {
                throw new InvalidOperationException("Analysis task not created");
            }
            // The watcher is created here, and RaiseAnalysisChanged depends on it, so status
            // events need MonitorStatus to have run.
            completedRuleWatcher = new AnalysisCompletedRuleWatcher(taskId, Modules);
            StartStatusMonitoring();
        }

        public void Cancel()
        {          
            // Before monitoring starts there is no controller, so cancelling then does nothing.
            if (taskController != null)
            {
                taskController.CancelTask();
            }
        }

        public ProcessingTask GetUnderlyingProcessingTask()
        {
            return processingTask;
        }

        #endregion

        #region Private

        private void ValidateTargetInfo()
        {
            if (Modules == null || !Modules.Any())
            {
                throw new ArgumentException("No modules specified for analysis");
            }
            if (Applications == null || !Applications.Any())
            {
                // Empty applications are accepted as long as Guids supplies targets.
                if (Guids == null || !Guids.Any())
                {
                    throw new ArgumentException("No applications specified for analysis");
                }
            }
        }

        private void StartAnalysisTask(bool forceReanalysis)
        {
            int? startedTaskId;
            if (Guids != null && Guids.Any())
            {
                startedTaskId = ReportFacade.GenerateReportDataUsingGuids(Modules.ToArray(), Guids.ToArray(), forceReanalysis);
            }
            else
            {
                startedTaskId = ReportFacade.GenerateReportData(Modules.ToArray(), Applications.ToArray(), forceReanalysis);
            }
            if (!startedTaskId.HasValue)
            {
                // A null id aborts the start; taskId keeps its earlier value, which is 0 on a new
                // task.
                throw new Exception("Failed to start analysis task");
            }
            taskId = startedTaskId.Value;
        }

        private void AddAnalysisTask()
        {
            int? addedTaskId;
            if (Guids != null && Guids.Any())
            {
                addedTaskId = ReportFacade.AddGenerateReportDataTaskUsingGuids(Modules.ToArray(), Guids.ToArray());
            }
            else
            {
                addedTaskId = ReportFacade.AddGenerateReportDataTask(Modules.ToArray(), Applications.ToArray());
            }
            if (!addedTaskId.HasValue)
            {
                throw new Exception("Failed to add analysis task");
            }
            taskId = addedTaskId.Value;
        }

        private void StartStatusMonitoring()
        {
            taskController = new TasksController(taskId);
            taskController.OnStatusChanged += OnStatusChanged;
            taskController.OnException += OnTaskException;
            taskController.StartProcessingTasks();
        }

        private void OnStatusChanged(object sender, TaskChangedEventArgs e)
        {
            // Keeps the latest snapshot for GetUnderlyingProcessingTask.
            processingTask = e.Task;
            RaiseAnalysisChanged(sender, e);
            // The status update is always raised first; paused, cancelled, completed, failed or a
            // null task then also raises Finished.
            if (!e.TaskIsRunning)
            {
                RaiseAnalysisFinished(sender, e);
            }
        }

        private void OnTaskException(object sender, UnhandledExceptionEventArgs e)
        {
            // Controller exceptions are passed on unchanged as Failed, with this task as sender.
            Failed.Raise(this, e);
        }

        private void RaiseAnalysisChanged(object sender, TaskChangedEventArgs e)
        {
            var args = new AnalysisChangedEventArgs(e.Task, completedRuleWatcher.GetCurrentCompletedRuleStatus());
            StatusUpdate.Raise(this, args);
        }

        private void RaiseAnalysisFinished(object sender, TaskChangedEventArgs e)
        {
            // Unsubscribing stops later status changes from raising Finished a second time; the
            // exception handler stays attached.
            taskController.OnStatusChanged -= OnStatusChanged;
            // A missing task snapshot is reported as FAILED.
            Finished.Raise(this, new AnalysisFinishedEventArgs(e.Task != null? e.Task.Status : StatusEnum.FAILED ));
        }

        #endregion
    }
}
