/*
 * Queues and runs imports of uploaded, gzip-compressed data files as tracked tasks. QueueImport
 * checks that the upload found by a hash has finished uploading and has not been processed. It
 * then creates a queued task and either hands it to the processing queue or starts it at once
 * through ProcessingTaskProcessor. ImportFromQueue is the later entry point for a collected queue
 * item: it recovers the task and upload id and starts the same private Import routine. Import
 * checks the upload again inside its own long transaction, streams the decompressed content
 * through a Reader into the supplied GenericDataProcessor, marks the upload processed, deletes its
 * stored data and completes the task.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.GenericData;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic
{
    public static class GenericData
    {
        public static int QueueImport(Transaction transaction, string token, string description, byte[] hash, ProcessingQueueItem.ProductOperation operation, GenericDataProcessor processor)
        {
            // The user is resolved first because its login is stamped on the task created below.
            User user = new AuthenticatedUser().GetUser(transaction);

            // The lock name is built from the base64 form of the hash, so concurrent callers
            // queuing the same upload are serialised on the same lock name; a two-minute timeout
            // is passed.
            AppLock.Acquire(transaction, "FileUpload:" + Convert.ToBase64String(hash), AppLock.LockMode.Exclusive, new TimeSpan(0, 2, 0));

            // The lookup is seeded with the hash and a null process_end, so the query is meant to
            // return only this upload while it is unprocessed; exactly one match is required,
            // otherwise a not-unique or not-found exception stops the queuing.
            gen_upload file_upload = new gen_upload { hash = hash, process_end = null };
            gen_upload[] file_uploads = file_upload.Lookup(transaction);
            if (file_uploads.Length > 1)
                throw new FileUploadNotUnique(Convert.ToBase64String(hash));
            else if (file_uploads.Length == 0)
                throw new FileUploadNotFound(Convert.ToBase64String(hash));
            else
                file_upload = file_uploads[0];

            // An upload still being written (no upload_end) or already processed cannot be queued;
            // Import repeats this check because time passes between queuing and running.
            if (file_upload.upload_end == null)
                throw new FileUploadNotEnded(String.Format("{0} [{1}]", file_upload.description, file_upload.upload_id));
            else if (file_upload.process_end != null)
                throw new FileUploadProcessed(String.Format("{0} [{1}]", file_upload.description, file_upload.upload_id));

            //Create Task
            prod_task task = new prod_task();
            task.product_id = Configuration.ASM_PRODUCT_ID;
            // The task starts in the Queued status; Import moves it to Running and then Completed.
            task.task_status_id = prod_task_status.Queued(transaction);
            task.name = description;
            task.purpose = String.Format("Loads {0} into LanroNia", description);
            task.detail = String.Format("Loads {0} into LanroNia using a queued task", description);
            task.major_text = "Import pending";
            task.minor_text = "";
            task.result = "";
            task.end = null;
            task.login = user.DELEntity.login;
            task.Create(transaction);

            // Only the upload id travels with the queue item; the processor is not serialised and
            // must be supplied again to ImportFromQueue.
            GenericDataImportParams param = new GenericDataImportParams();
            param.upload_id = file_upload.upload_id;

            // When the queue is enabled, the task waits for a queue consumer to call
            // ImportFromQueue; otherwise it is started immediately in this call.
            if (ProcessingQueue.IsQueueEnabled(transaction))
                ProcessingQueue.AddQueueItem(transaction, task.key_id, param, operation);
            else
            {
                // The two trailing arguments reach Import as parameters[0] and parameters[1], so
                // their order must match the casts there.
                ProcessingTaskProcessor itp = new ProcessingTaskProcessor(Import, transaction, param.upload_id, processor);
                itp.Start(task);
            }

            // The caller gets the task key so it can follow progress whichever path was taken.
            return task.key_id;
        }

        public static DateTime GetLatestImport(Transaction transaction, string description)
        {
            return gen_upload.GetLatestImport(transaction, description);
        }

        /// <summary>
        /// Runs as the task body: upload_id and processor arrive positionally from
        /// ProcessingTaskProcessor, and all work happens in a new long transaction that is
        /// committed only if every step succeeds.
        /// </summary>
        private static void Import(int task_id, Transaction task_tr, params object[] parameters)
        {
            // An unboxing cast, so the boxed value must be exactly a long.
            long upload_id = (long)parameters[0];
            GenericDataProcessor processor = (GenericDataProcessor)parameters[1];

            using (ServiceHelper service = new ServiceHelper(task_tr.DBL_Transaction.DBConfiguration, task_tr.Token))
            {
                service.Transaction.BeginTran(Transaction.TransactionLengthEnum.Long);
                // A single fixed lock name serialises every generic import regardless of upload; a
                // two-hour timeout is passed.
                AppLock.Acquire(service.Transaction, "GenericDataImport", AppLock.LockMode.Exclusive, new TimeSpan(2, 0, 0));

                //Run task
                ProcessingTask task = new ProcessingTask(service.Transaction, task_id);
                // A cancellation requested while the task sat in the queue is honoured before any
                // data is touched.
                task.CancelIfRequested();
                task.DELEntity.task_status_id = prod_task_status.Running(service.Transaction);
                task.UpdateProgress("Importing", "", 0);

                //Load upload
                gen_upload file_upload = new gen_upload { upload_id = upload_id };
                // Here the upload is found by id alone; duplicates or absence raise different
                // exceptions than in QueueImport.
                gen_upload[] file_uploads = file_upload.Lookup(service.Transaction);
                if (file_uploads.Length > 1)
                    throw new ASMDuplicateEntry(String.Format("Multiple uploads exist for upload id: {0}", file_upload.upload_id));
                else if (file_uploads.Length == 0)
                    throw new EntityNotFound(String.Format("No upload exists for upload id: {0}", file_upload.upload_id));
                else
                    file_upload = file_uploads[0];

                if (file_upload.upload_end == null)
                    throw new FileUploadNotEnded(String.Format("{0} [{1}]", file_upload.description, file_upload.upload_id));
                else if (file_upload.process_end != null)
                    throw new FileUploadProcessed(String.Format("{0} [{1}]", file_upload.description, file_upload.upload_id));

                // Recorded in UTC in memory only; it is persisted by the Update after the read
                // succeeds.
                file_upload.process_start = DateTime.Now.ToUniversalTime();

                //Import data
                FileUploadStream file = null;
                SegmentedGZipStream gzip = null;
                try
                {
                    // The stored upload bytes are read as a stream and decompressed by the
                    // segmented gzip wrapper; the Reader consumes the decompressed stream.
                    file = new FileUploadStream(service.Transaction, file_upload.upload_id);
                    gzip = new SegmentedGZipStream(file, CompressionMode.Decompress);

                    // The processor is configured with the task, stream and transaction before
                    // reading so its callbacks can report progress and write within this
                    // transaction.
                    processor.Task = task;
                    processor.Stream = file;
                    processor.Transaction = service.Transaction;

                    Reader reader = new Reader(gzip, processor);
                    reader.Read();

                    // Marking process_end, updating and then deleting the upload's data rows all
                    // happen inside the uncommitted transaction, so a later failure leaves them
                    // uncommitted.
                    file_upload.process_end = DateTime.Now.ToUniversalTime();
                    file_upload.Update(service.Transaction);
                    gen_upload_data.DeleteFromUpload(service.Transaction, file_upload.upload_id);

                    task.DELEntity.task_status_id = prod_task_status.Completed(service.Transaction);
                    task.DELEntity.result = "Completed";
                    task.DELEntity.end = DateTime.Now.ToUniversalTime();
                    task.UpdateProgress("Import complete", "", 100);
                }
                finally
                {
                    // Both streams are disposed even when reading throws; the exception still
                    // propagates and CommitTran is skipped.
                    if (file != null)
                        file.Dispose();
                    if (gzip != null)
                        gzip.Dispose();
                }

                service.Transaction.CommitTran();
            }            
        }

        /// <summary>
        /// Consumer side of the queue: expects the item in Collected status and always leaves it
        /// either Pending (task started) or Failed.
        /// </summary>
        public static void ImportFromQueue(Transaction transaction, string token, int queue_item_id, GenericDataProcessor processor)
        {
            bool success = false;

            try
            {
                // The item is fetched from the processing queue with the Collected status passed
                // as a filter.
                ProcessingQueueItem queue_item = ProcessingQueue.GetSingleQueueItem(transaction,
                    queue_item_id,
                    ProcessingQueueItem.Queues.ProcessingQueue,
                    ProcessingQueueItem.QueueStatus.Collected);

                if (queue_item.TaskID != null)
                {
                    prod_task[] tasks = null;

                    prod_task task = new prod_task();
                    task.task_id = queue_item.TaskID.Value;
                    tasks = task.Lookup(transaction);

                    // A missing task returns early with success still false, so the finally block
                    // marks the item Failed.
                    if (tasks.Length == 0) return;

                    task = tasks[0];

                    // A null payload, like a null TaskID, skips starting the task and also ends in
                    // Failed.
                    byte[] data = ProcessingQueue.GetQueueItemData(transaction, queue_item_id);

                    if (data != null)
                    {
                        // The payload is the GenericDataImportParams serialised by QueueImport,
                        // giving back the upload id.
                        GenericDataImportParams param = ProcessingQueueData.ByteArrayToObject<GenericDataImportParams>(data);

                        ProcessingTaskProcessor itp = new ProcessingTaskProcessor(Import, transaction, param.upload_id, processor);
                        {
                            // The item is moved to Pending before the task starts; success is set
                            // only after Start returns normally.
                            ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id,
                        ProcessingQueueItem.Queues.ProcessingQueue,
                        ProcessingQueueItem.QueueStatus.Pending);

                            itp.Start(task);
                            success = true;
                        }
                    }
                }                
            }
            finally
            {
                // Any exception, early return or missing data leaves success false, so the item is
                // marked Failed; exceptions still propagate after this.
                if (!success)
                {
                    ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id,
                        ProcessingQueueItem.Queues.ProcessingQueue,
                        ProcessingQueueItem.QueueStatus.Failed);
                }
            }
        }
    }
}
