/*
 * Provides admin wrappers over ProcessingQueue for enabling the queue, initialising it, reading
 * its items, tasks and processor events, and cancelling, cleaning up or re-statusing items. Each
 * method builds a PermissionsServiceHelper from the token and brackets one ProcessingQueue call
 * with BeginTran and CommitTran. These are called on h.Transaction itself rather than on the
 * helper. No state is kept between calls; if the inner call throws, the commit is skipped and only
 * the helper's disposal runs.
 */
using System;using System.Collections;using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class ProcessingQueueAdmin
    {
        public static  bool GetQueueEnabled(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                bool ret_val = ProcessingQueue.IsQueueEnabled(h.Transaction);
                h.Transaction.CommitTran();

                return ret_val;
            }
        }

        public static bool InitialiseProcessingQueue(string token, out string queue_information)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // queue_information is an out parameter filled by ProcessingQueue and returned to
                // the caller alongside the bool.
                bool ret_val = ProcessingQueue.InitialiseProcessingQueue(h.Transaction, out queue_information);
                h.Transaction.CommitTran();

                return ret_val;
            }
        }

        public static void SetQueueEnabled(string token, bool bEnabled)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // The flag is forwarded unchanged to ProcessingQueue.
                ProcessingQueue.SetQueueEnabled(h.Transaction, bEnabled);
                h.Transaction.CommitTran();

            }
        }

        public static List<EventLogItem> GetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                List<EventLogItem> events = new List<EventLogItem>();

                h.Transaction.BeginTran();
                // The history window is given as three separate parts (days, hours and minutes),
                // forwarded as given; the list assigned here replaces the empty one created above.
                events = ProcessingQueue.GetQueueProcessorEvents(historydays, historyhours, historymins);
                h.Transaction.CommitTran();

                return events;
            }
        }

        public static void CancelQueueItem(string token, int queue_item_id)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // Cancels one item by its id; CancelAllQueuedItems below needs no id.
                ProcessingQueue.CancelQueueItem(h.Transaction, queue_item_id);
                h.Transaction.CommitTran();

            }
        }

        public static void CancelAllQueuedItems(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                ProcessingQueue.CancelAllQueuedItems(h.Transaction);
                h.Transaction.CommitTran();

            }
        }

        public static List<ProcessingQueueTask> RetrieveAllQueueTasks(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // Returns the list from ProcessingQueue as is, after the commit.
                List<ProcessingQueueTask> results = ProcessingQueue.RetrieveAllQueuedTasks(h.Transaction);
                h.Transaction.CommitTran();

                return results;

            }
        }

        public static List<ProcessingQueueItem> RetrieveProcessingQueue(string token, ProcessingQueueItem.Queues queue, ProcessingQueueItem.QueueStatus status)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // The queue and status enum values are forwarded together with the transaction.
                List<ProcessingQueueItem> results = ProcessingQueue.RetrieveProcessingQueue(h.Transaction, queue, status);
                h.Transaction.CommitTran();
                return results;
            }
        }

        public static void CleanupProcessingQueue(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // CleanupProcessingQueue and OrphanAbandonedItems take no arguments beyond the
                // transaction, so which items they touch is fixed by ProcessingQueue, not by the
                // caller.
                ProcessingQueue.CleanupProcessingQueue(h.Transaction);
                h.Transaction.CommitTran();
            }
        }

        public static void OrphanAbandonedItems(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                ProcessingQueue.OrphanAbandonedItems(h.Transaction);
                h.Transaction.CommitTran();
            }
        }

        public static void UpdateProcessingQueueItem(string token, int queue_item_id, ProcessingQueueItem.Queues queue, ProcessingQueueItem.QueueStatus status)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.Transaction.BeginTran();
                // Calls UpdateQueueItemStatus, passing the item id plus both a queue value and a
                // status value.
                ProcessingQueue.UpdateQueueItemStatus(h.Transaction, queue_item_id, queue, status);
                h.Transaction.CommitTran();
            }
        }
    }
}
