/*
 * Carries the per-status task counts for one processed file and derives an overall outcome from
 * them. The caller fills in the counts after construction, while the total task count is fixed
 * through the only public constructor.
 */
using System;

namespace BriveTor.ASM.Import
{
    internal class ProcessingFileEventArgs : EventArgs
    {
        public enum FileResult
        {
            AllTasksSucceeded,
            SomeTasksFailed,
            SomeTasksCancelled,
            Unspecified
        }

        private int _succeededCount;
        private int _failedCount;
        private int _cancelledCount;
        private int _warningsCount;
        private int _tasksCount;

        public int TasksCount
        {
            get { return _tasksCount; }
            set { _tasksCount = value; }
        }

        public FileResult Result
        {
            get
            {
                // All-succeeded needs at least one success and no failures or cancellations.
                // Otherwise any cancellation wins over failures, so 2 failed and 1 cancelled gives
                // SomeTasksCancelled. All counts at zero gives Unspecified.
                if ((SucceededCount > 0) && (FailedCount == 0) && (CancelledCount == 0))
                {
                    return FileResult.AllTasksSucceeded;
                }
                else if (CancelledCount > 0)
                {
                    return FileResult.SomeTasksCancelled;
                }
                else if (FailedCount > 0)
                {
                    return FileResult.SomeTasksFailed;
                }
                else
                {
                    return FileResult.Unspecified;
                }
            }
        }
        public int SucceededCount
        {
            get { return _succeededCount; }
            set { _succeededCount = value; }
        }
        public int FailedCount
        {
            get { return _failedCount; }
            set { _failedCount = value; }
        }
        public int CancelledCount
        {
            get { return _cancelledCount; }
            set { _cancelledCount = value; }
        }

        public int WarningsCount
        {
            get { return _warningsCount; }
            set { _warningsCount = value; }
        }

        public bool Succeeded
        {
            // Stricter than AllTasksSucceeded: with 3 tasks, 2 complete and 1 in some other
            // status, Result is AllTasksSucceeded but this is false.
            get { return (SucceededCount == TasksCount); }
        }
        public bool Failed
        {
            get { return (FailedCount > 0); }
        }
        public bool Cancelled
        {
            get { return (CancelledCount > 0); }
        }
        public bool Warnings
        {
            // Warnings are suppressed whenever any task failed.
            get { return ((WarningsCount > 0) && (!Failed)); }
        }

        /// <summary>
        /// Kept private so that every instance is created with a task count.
        /// </summary>
        private ProcessingFileEventArgs()
        { }

        public ProcessingFileEventArgs(int tasksCount)
        {
            TasksCount = tasksCount;
        }
    }
}
