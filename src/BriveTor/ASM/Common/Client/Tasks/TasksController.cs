/*
 * Polls a processing task by id on a BackgroundWorker and raises OnStatusChanged after each
 * successful fetch, until the task reaches COMPLETED, CANCELLED or FAILED. Status events are
 * raised on the worker thread. A cancellation request first asks the server to cancel the task
 * unless poll-only mode is set, then keeps polling every three seconds until the task reaches a
 * final status. Errors thrown during polling reach OnException through RunWorkerCompleted.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using System.Threading;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Common.Client.Tasks
{
    public class TasksController
    {
        /// <summary>
        /// POLLINTERVAL paces retries and polling after cancellation; the other three intervals
        /// form the normal backoff.
        /// </summary>
        private const int POLLINTERVAL = 3000;
        private const int POLLINTERVAL1 = 1000;
        private const int POLLINTERVAL2 = 5000;
        private const int POLLINTERVAL3 = 10000;

        public delegate void StatusChanged(object sender, TaskChangedEventArgs e);

        public event StatusChanged OnStatusChanged;
        public System.EventHandler<System.UnhandledExceptionEventArgs> OnException;
        int _taskId;
        private BackgroundWorker _worker;
        private ProcessingTask _currentTask;
        bool _pollonlymode;

        private ProcessingTask CurrentTask
        {
            get { return _currentTask; }
            set { _currentTask = value; }
        }

        public int TaskId
        {
            get { return _taskId; }
            set { _taskId = value; }
        }

        private BackgroundWorker TaskWorker
        {
            get { return _worker; }
            set{_worker = value;}
        }

        public bool PollOnlyMode
        {
            get { return _pollonlymode; }
            set { _pollonlymode = value; }
        }

        public TasksController(int taskId)
        {
            InitTaskProcessingWorker();
            this.TaskId = taskId;
        }

        private void InitTaskProcessingWorker()
        {
            this.TaskWorker = new BackgroundWorker();
            this.TaskWorker.WorkerSupportsCancellation = true;
            this.TaskWorker.DoWork += new DoWorkEventHandler(TaskWorker_DoWork);
            this.TaskWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskWorker_RunWorkerCompleted);
        }

        void TaskWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // e.Error carries any exception from DoWork, such as a task that could not be
                // fetched.
                if (e.Error != null && OnException != null)
                    OnException(this, new UnhandledExceptionEventArgs(e.Error, false));
            }
            catch
            {
                //if there is an error during the background worker
                //handling an error, there is no point handling it, since
                //we are already in the last stage of the background worker
                //lifetime
            }
        }

        void TaskWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // sender is the same worker created in InitTaskProcessingWorker.
            this.TaskWorker = sender as System.ComponentModel.BackgroundWorker;

            int polls = 0;
            while ((!this.TaskWorker.CancellationPending) && PollProcessingTasks(false))
            {
                // Polls 1 to 29 wait 1 s, polls 30 to 299 wait 5 s, and polls from 300 on wait 10
                // s.
                if (++polls < 30)
                    Thread.Sleep(POLLINTERVAL1);
                else if (polls < 300)
                    Thread.Sleep(POLLINTERVAL2);
                else
                    Thread.Sleep(POLLINTERVAL3);
            }

            if (this.TaskWorker.CancellationPending)
            {
                //cancel the task from another (local) worker 
                if (_pollonlymode == false && CurrentTask != null)
                    ProcessingTasksFacade.CancelTask(CurrentTask.Id);

                // Passing true stops PollProcessingTasks from returning early on the still-pending
                // cancellation flag.
                while(PollProcessingTasks(true))
                    Thread.Sleep(POLLINTERVAL);
            }

            // Final status change to put us back in the ready.
            RaiseStatusChangedEvent(CurrentTask);
            
        }
        private bool MatchingCurrentTaskId(ProcessingTask task)
        {
            return (CurrentTask != null && CurrentTask.Id == task.Id);
        }

        private void RaiseStatusChangedEvent(ProcessingTask currentTask)
        {
            if (OnStatusChanged != null)
            {
                OnStatusChanged(this, new TaskChangedEventArgs(currentTask));
            }
        }
        /// <summary>
        /// Returns false when the task has a final status and true when polling should continue. A
        /// missing task is fetched up to ten times, with nine 3 s waits between, before the method
        /// throws.
        /// </summary>
        private bool PollProcessingTasks(bool already_cancelled)
        {
            CurrentTask = ProcessingTasksFacade.GetProcessingTask(TaskId);
            for (int polls = 10; polls > 0; )
            {
                if (CurrentTask != null)
                {
                    RaiseStatusChangedEvent(CurrentTask);

                    if (CurrentTask.Status == StatusEnum.COMPLETED || CurrentTask.Status == StatusEnum.CANCELLED || CurrentTask.Status == StatusEnum.FAILED)
                        return false;
                    // A found but unfinished task ends the loop, and the method returns true.
                    polls = 0;
                    continue;
                }

                // Lets a pending cancellation exit without waiting for the task to appear.
                if (!already_cancelled && this.TaskWorker.CancellationPending)
                    return true;

                // The exception leaves DoWork and arrives in RunWorkerCompleted as e.Error.
                if (--polls == 0)
                    throw new ApplicationException("Failed to retrieve the specified task's details");
                
                Thread.Sleep(POLLINTERVAL);
                CurrentTask = ProcessingTasksFacade.GetProcessingTask(TaskId);
            }
            return true;
        }
        public void StartProcessingTasks()
        {
            // A start request is ignored while the worker is already running.
            if (!this.TaskWorker.IsBusy)
                this.TaskWorker.RunWorkerAsync();
        }

        public void StopProcessingTasks()
        {
            this.TaskWorker.CancelAsync();
        }
        
        public void CancelTask()
        {
            // Unlike StopProcessingTasks, cancellation is requested only while the worker is
            // running.
            if (_worker.IsBusy)
                _worker.CancelAsync();
        }
    } 
}
