/*
 * Event data wrapping a ProcessingTask snapshot, with a running flag derived from its status.
 */
using System;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.Client.Tasks
{
    public class TaskChangedEventArgs : EventArgs
    {
        private ProcessingTask _task;

        public bool TaskIsRunning
        {
            get
            {
                // Running means a task exists and its status is none of PAUSED, CANCELLED,
                // COMPLETED or FAILED, so a paused task counts as stopped.
                return Task != null &&
                    Task.Status != StatusEnum.PAUSED &&
                    Task.Status != StatusEnum.CANCELLED &&
                    Task.Status != StatusEnum.COMPLETED &&
                    Task.Status != StatusEnum.FAILED;
            }
        }

        public ProcessingTask Task
        {
            get { return _task; }
            set { _task = value; }
        }

        public TaskChangedEventArgs()
            : base()
        {
        }

        public TaskChangedEventArgs(ProcessingTask task)
            : base()
        {
            Task = task;
        }
    }
}
