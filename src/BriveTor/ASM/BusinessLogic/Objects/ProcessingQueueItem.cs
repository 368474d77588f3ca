/*
 * Describes one queue entry: its id, which queue holds it, its status, the operation it asks for,
 * the requesting user, an optional task id and three timestamps. It only stores values. Nothing
 * here moves an item between statuses or checks that the timestamps follow one another.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ProcessingQueueItem
    {
        public enum Queues
        {
            ImportQueue,
            ProcessingQueue
        }

        /// <summary>
        /// The members are numbered from 0 in declaration order, so a new item's status defaults to
        /// Processing, not New or Queued. Inserting a member renumbers every member after it.
        /// </summary>
        public enum QueueStatus
        {
            Processing,
            Queued,
            Completed,
            All,
            Failed,
            New,
            Deferred,
            ReadyForProcessing,
            Discarded,
            Pending,
            Collected
        }

        /// <summary>
        /// In the same way, a new item's Operation defaults to Import and its Queue to ImportQueue,
        /// the 0 members.
        /// </summary>
        public enum ProductOperation
        {
            Import,
            Analysis,
            ApplicationLoad,
            AttachExtraData,
            LoadRunTimeAnalysis,
            LoadSecurityData,
            AssignApplicationGroups,
            LoadManagedEnvironmentData,
            PlatformMaintenance,
            LoadFileAnalysis
        }

        private Int32 queue_item_id;
        private Queues queue;
        private QueueStatus queue_status;
        private ProductOperation product_operation;

        private String username;
        /// <summary>
        /// The timestamps are non-nullable, so unset times read DateTime.MinValue.
        /// </summary>
        private DateTime timequeued;
        private DateTime timeprocessing;
        /// <summary>
        /// Nullable, so an item with no task reads null rather than 0.
        /// </summary>
        private int? taskid;
        private DateTime timeprocessed;

        public Int32 QueueItemID
        {
            get { return queue_item_id; }
            set { queue_item_id = value; }
        }

        public Queues Queue
        {
            get { return queue; }
            set { queue = value; }
        }

        public QueueStatus Queue_Status
        {
            get { return queue_status; }
            set { queue_status = value; }
        }

        public ProductOperation Operation
        {
            get { return product_operation; }
            set { product_operation = value; }
        }

        public String Username
        {
            get { return username; }
            set { username = value; }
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

        public int? TaskID
        {
            get { return taskid; }
            set { taskid = value; }
        }

        public DateTime TimeProcessed
        {
            get { return timeprocessed; }
            set { timeprocessed = value; }
        }
    }
}
