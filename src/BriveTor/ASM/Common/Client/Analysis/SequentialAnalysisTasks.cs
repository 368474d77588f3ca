using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.Client.Analysis
{
    /// <summary>
    /// Runs analysis tasks one after another (the next starts when the one before completes)
    /// and reports them as one analysis.
    /// </summary>
    public class SequentialAnalysisTasks
    {
        private readonly List<AnalysisTask> tasks;
        private readonly bool forceReanalysis;
        /// <summary>
        /// This is -1 until Start, then the index of the running task, and tasks.Count once all
        /// tasks have run.
        /// </summary>
        private int currentIndex = -1;
        private bool cancelled;

        public SequentialAnalysisTasks(List<AnalysisTask> tasks, bool forceReanalysis)
        {
            this.tasks = tasks ?? new List<AnalysisTask>();
            this.forceReanalysis = forceReanalysis;
            StartedTaskIds = new List<int>();
        }

        public event EventHandler<AnalysisChangedEventArgs> StatusUpdate;

        public event EventHandler<AnalysisFinishedEventArgs> Finished;

        public event UnhandledExceptionEventHandler Failed;

        /// <summary>
        /// Ids of the server tasks started so far.
        /// </summary>
        public List<int> StartedTaskIds { get; private set; }

        /// <summary>
        /// Progress of all the tasks together, 0 to 100.
        /// </summary>
        public int TotalProgress
        {
            get
            {
                if (tasks.Count == 0 || currentIndex < 0)
                {
                    return 0;
                }

                // Each task before the current one counts as 100. Example: with 4 tasks and the
                // second at 60, the result is (100 + 60) / 4 = 40.
                int done = Math.Min(currentIndex, tasks.Count) * 100;
                ProcessingTask current = currentIndex < tasks.Count ? tasks[currentIndex].GetUnderlyingProcessingTask() : null;
                if (current != null && current.Progress.HasValue)
                {
                    // Clamping to 0..100 stops one task from counting for more than its share.
                    done += Math.Max(0, Math.Min(current.Progress.Value, 100));
                }

                return Math.Min(done / tasks.Count, 100);
            }
        }

        #region Public

        public void Start()
        {
            StartNext();
        }

        public void Cancel()
        {
            cancelled = true;
            if (currentIndex >= 0 && currentIndex < tasks.Count)
            {
                tasks[currentIndex].Cancel();
            }
        }

        #endregion

        #region Private

        private void StartNext()
        {
            currentIndex++;
            // Cancel is checked only between tasks. A task that completes after Cancel ends the
            // run as CANCELLED instead of starting the next one.
            if (cancelled)
            {
                Finished.Raise(this, new AnalysisFinishedEventArgs(StatusEnum.CANCELLED));
                return;
            }
            // An empty list finishes as COMPLETED at once.
            if (currentIndex >= tasks.Count)
            {
                Finished.Raise(this, new AnalysisFinishedEventArgs(StatusEnum.COMPLETED));
                return;
            }

            AnalysisTask task = tasks[currentIndex];
            task.StatusUpdate += OnTaskStatusUpdate;
            task.Finished += OnTaskFinished;
            task.Failed += OnTaskFailed;
            try
            {
                task.Start(forceReanalysis);
                // The id is recorded before monitoring starts, so it is kept even if MonitorStatus
                // throws.
                StartedTaskIds.Add(task.TaskId);
                task.MonitorStatus();
            }
            catch (Exception ex)
            {
                // A task that fails to start raises Failed and then Finished with FAILED, and the
                // tasks after it are not run.
                Detach(task);
                OnTaskFailed(task, new UnhandledExceptionEventArgs(ex, false));
                Finished.Raise(this, new AnalysisFinishedEventArgs(StatusEnum.FAILED));
            }
        }

        private void OnTaskStatusUpdate(object sender, AnalysisChangedEventArgs e)
        {
            StatusUpdate.Raise(this, e);
        }

        private void OnTaskFinished(object sender, AnalysisFinishedEventArgs e)
        {
            // Any status other than COMPLETED, such as CANCELLED or FAILED, stops the sequence and
            // is passed on.
            Detach((AnalysisTask)sender);
            if (e.Status == StatusEnum.COMPLETED)
            {
                StartNext();
            }
            else
            {
                Finished.Raise(this, e);
            }
        }

        private void OnTaskFailed(object sender, UnhandledExceptionEventArgs e)
        {
            if (Failed != null)
            {
                Failed(this, e);
            }
        }

        private void Detach(AnalysisTask task)
        {
            task.StatusUpdate -= OnTaskStatusUpdate;
            task.Finished -= OnTaskFinished;
            task.Failed -= OnTaskFailed;
        }

        #endregion
    }
}
