/*
 * A flat row for one task under a queue item: the item and task ids, queue status and operation,
 * task status, user, task name, purpose, result and two timestamps.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ProcessingQueueTask
    {
        /// <summary>
        /// QueueItemID ties the task to its ProcessingQueueItem by number only; nothing here holds
        /// a reference to the item.
        /// </summary>
        private Int32 queue_item_id;
        private Int32 item_task_id;
        /// <summary>
        /// Status and operation are strings here rather than the ProcessingQueueItem enums, so
        /// nothing checks a value against those enum members when it is set.
        /// </summary>
        private String queue_status;
        private String queue_operation;
        private String task_status;
        private String username;
        private String task_name;
        private String task_purpose;
        private String task_result;
        /// <summary>
        /// Both times read DateTime.MinValue until assigned. Unlike ProcessingQueueItem, there is
        /// no processed-time field.
        /// </summary>
        private DateTime timequeued;
        private DateTime timeprocessing;

        public Int32 QueueItemID
        {
            get { return queue_item_id; }
            set { queue_item_id = value; }
        }

        public Int32 ItemTaskID
        {
            get { return item_task_id; }
            set { item_task_id = value; }
        }

        public String QueueStatus
        {
            get { return queue_status; }
            set { queue_status = value; }
        }

        public String QueueOperation
        {
            get { return queue_operation; }
            set { queue_operation = value; }
        }

        public String TaskStatus
        {
            get { return task_status; }
            set { task_status = value; }
        }

        public String Username
        {
            get { return username; }
            set { username = value; }
        }

        public String TaskName
        {
            get { return task_name; }
            set { task_name = value; }
        }

        public String TaskPurpose
        {
            get { return task_purpose; }
            set { task_purpose = value; }
        }

        public String TaskResult
        {
            get { return task_result; }
            set { task_result = value; }
        }

        public DateTime TimeQueued
        {
            get { return timequeued; }
            set { timequeued = value; }
        }

        public DateTime TimeProcessing
        {
            get { return timeprocessing; }
            set { timeprocessing = value; }
        }
    }
}
