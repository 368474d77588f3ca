using System;
using System.Linq;
using System.Threading;

using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Polls the status of server task.
    /// </summary>
    public class ServerTaskPoller
    {
        #region Properties

        /// <summary>
        /// Id of the polled task.
        /// </summary>
        public int TaskId { get; private set; }

        /// <summary>
        /// Polling interval in ms.
        /// </summary>
        public int PollingIntervalMs { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Subscribe to this event to get notified about polling result.
        /// Arguments: sender. Task status. 
        /// </summary>
        public event Action<object, StatusEnum> StatusPolled;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs type instance.
        /// </summary>
        public ServerTaskPoller(int taskId, int pollingIntervalMs = 3000)
        {
            TaskId = taskId;
            PollingIntervalMs = pollingIntervalMs;
        }

        #endregion

        #region Polling

        /// <summary>
        /// Error of the server call that ended the polling.
        /// </summary>
        private Exception pollingError;

        /// <summary>
        /// Calling this method starts polling in a separate thread.
        /// Throws the error of the server call that ended the polling.
        /// </summary>
        public void Start()
        {
            //Polling should be in separate thread to not block user interface.
            //However consumer of this class might use this feature to lock
            //current thread and clean up things (e.g. remove event handlers) after
            //polling is finished, so API of this class should block current thread
            //while polling is running.

            Thread t = new Thread(Poll);

            t.Start();
            t.Join();

            if (pollingError != null)
            {
                throw pollingError;
            }
        }

        /// <summary>
        /// Polls task status from server.
        /// </summary>
        private void Poll()
        {
            while (true)
            {
                ProcessingTask task = null;
                try
                {
                    task = ProcessingTasksFacade.GetProcessingTasks(new int[] { TaskId })
                                                .FirstOrDefault();
                    if (task == null)
                    {
                        break;
                    }
                }
                catch (Exception e)//server connection error
                {
                    pollingError = e;
                    break;
                }

                if (task != null)
                {
                    StatusPolled.Raise(this, task.Status);

                    if (TaskHasFinishedStatus(task.Status))
                    {
                        break;
                    }
                }

                Thread.Sleep(PollingIntervalMs);
            }
        }

        /// <summary>
        /// Checks if given status indicates finished task.
        /// </summary>
        private bool TaskHasFinishedStatus(StatusEnum status)
        {
            return status == StatusEnum.COMPLETED ||
                   status == StatusEnum.FAILED  ||
                   status == StatusEnum.CANCELLED;
        }

        #endregion
    }
}
