/*
 * Wraps a prod_task row as a business entity for long-running work, and converts it to the
 * SBO.ProcessingTask object. The cancel check, the cancel request and progress writes each open
 * their own short ServiceHelper transaction from the entity's DB configuration and Token, and
 * commit it apart from the entity's Transaction. Static helpers list failed tasks, mark tasks
 * acknowledged, and fail tasks left running, queued or paused by Initialise. They also read tasks
 * by id or in bulk. Status ids are mapped to StatusEnum in both directions through
 * prod_task_status lookups made per transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using SBO = BriveTor.ASM.BusinessLogic.Objects;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using System.Data;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
    public class ProcessingTask : Common.BusinessLogic.Entity<prod_task>
    {
        public ProcessingTask(Transaction tr) : base(tr)
        {
        }

        public ProcessingTask(Transaction tr, int id) : base(tr, id)
        {
        }

        internal ProcessingTask(Transaction tr, prod_task del_entity)
            : base(tr, del_entity)
        {
        }

        /// <summary>
        /// ProcessingTaskProcessor catches the thrown TaskCancelledException and records the task
        /// as Cancelled with the exception's message as its result, so work should call this at
        /// points where it can stop.
        /// </summary>
        internal void CancelIfRequested()
        {
            if (IsCancelRequested())
            {
                throw new TaskCancelledException();
            }
        }

        internal bool IsCancelRequested()
        {
            // The flag is read in a separate short transaction committed on its own, not through
            // the entity's Transaction, so the check is not part of the caller's unit of work.
            using (ServiceHelper trans = new ServiceHelper(Transaction.DBL_Transaction.DBConfiguration, Token))
            {
                trans.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
                bool result = DELEntity.IsCancelRequested(trans.Transaction.DBL_Transaction);
                trans.Transaction.CommitTran();
                return result;
            }
        }

        internal void CancelTask()
        {
            // The cancel request is committed in its own short transaction, so it stands whatever
            // later happens to the caller's Transaction.
            using (ServiceHelper trans = new ServiceHelper(Transaction.DBL_Transaction.DBConfiguration, Token))
            {
                trans.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
                DELEntity.CancelTask(trans.Transaction.DBL_Transaction);
                trans.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// This overload leaves the stored progress value as it is and changes only the two text
        /// lines.
        /// </summary>
        internal void UpdateProgress(string major_text, string minor_text)
        {
            DELEntity.major_text = major_text;
            DELEntity.minor_text = minor_text;
            UpdateProgress();
        }

        /// <summary>
        /// Progress is a byte, so values run from 0 to 255. It is passed through unchecked.
        /// </summary>
        internal void UpdateProgress(string major_text, string minor_text, byte progress)
        {
            DELEntity.major_text = major_text;
            DELEntity.minor_text = minor_text;
            DELEntity.progress = progress;
            UpdateProgress();
        }

        internal void UpdateProgress()
        {
            using (ServiceHelper trans = new ServiceHelper(Transaction.DBL_Transaction.DBConfiguration, Token))
            {
                trans.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
                // A failure whose message contains "The operation has timed out" is swallowed with
                // no explicit rollback, so reporting progress never aborts the work. Any other
                // failure rolls back and rethrows with its original stack.
                try
                {
                    DELEntity.UpdateProgress(trans.Transaction.DBL_Transaction);
                    trans.Transaction.CommitTran();
                }
                catch(Exception ex)
                {
                    //Don't throw exceptions on timeouts trying to report progress.
                    if (!ex.Message.Contains("The operation has timed out"))
                    {
                        trans.Transaction.RollbackTran();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to returning only the failed tasks of the user authenticated on tr.
        /// </summary>
        public static List<SBO.ProcessingTask> GetFailedTasks(Transaction tr)
        {
            return GetFailedTasks(tr, true);
        }

        public static List<SBO.ProcessingTask> GetFailedTasks(Transaction tr, bool filterbylogin)
        {
            DataTable tasksTable;
            if (filterbylogin)
            {
                // The login comes from the AuthenticatedUser resolved through tr and is used to
                // filter the failed-task query.
                string login = new AuthenticatedUser().GetUser(tr).DELEntity.login;
                tasksTable = prod_task.GetFailedTasks(tr, login);
            }
            else
            {
                tasksTable = prod_task.GetFailedTasksNoLogin(tr);
            }
            List<SBO.ProcessingTask> taskList = new List<SBO.ProcessingTask>();

            // Each row becomes one SBO object with Status fixed to FAILED rather than read from
            // the row. Convert.ToString turns DBNull into an empty string, but a DBNull start or
            // end makes Convert.ToDateTime throw. Description comes from the "purpose" column
            // here, while Convert fills it from detail.
            foreach (DataRow row in tasksTable.Rows)
            {
                SBO.ProcessingTask task = new SBO.ProcessingTask();
                task.Id = System.Convert.ToInt32(row["task_id"]);
                task.Name = System.Convert.ToString(row["name"]);
                task.Status = SBO.ProcessingTask.StatusEnum.FAILED;
                task.Result = System.Convert.ToString(row["result"]);
                task.DateStarted = System.Convert.ToDateTime(row["start"]);
                task.DateEnded = System.Convert.ToDateTime(row["end"]);
                task.Login = System.Convert.ToString(row["login"]);
                task.Description = System.Convert.ToString(row["purpose"]);
                task.CurrentActionDetail = System.Convert.ToString(row["detail"]);
                taskList.Add(task);
            }
		    return taskList;
        }

        /// <summary>
        /// Looks tasks up by task_id and sets user_acknowledged on every matching row, each with
        /// its own Update through tr. An id that matches no row changes nothing and raises no
        /// error.
        /// </summary>
        private static void AcknowledgeTask(Transaction tr, int taskid)
        {
            DEL.prod_task delobj = new prod_task{task_id = taskid};
            DEL.prod_task[] tasks = delobj.Lookup(tr);
            foreach (DEL.prod_task task in tasks)
            {
                task.user_acknowledged = true;
                task.Update(tr);
            }
        }

        /// <summary>
        /// Ids are processed in order within the caller's transaction. A repeated id only sets the
        /// same flag again.
        /// </summary>
        public static void SetAcknowledged(Transaction tr, IEnumerable<Int32> taskids)
        {
            foreach (Int32 taskid in taskids)
            {
                AcknowledgeTask(tr, taskid);
            }
        }

        /// <summary>
        /// Runs the orphan check for RUNNING, QUEUED and PAUSED in that order. Each pass looks up
        /// that status id and decides per task whether to mark it Failed.
        /// </summary>
        public static void Initialise(Transaction tran)
        {
            FailOrphanedTasks(tran, SBO.ProcessingTask.StatusEnum.RUNNING);
            FailOrphanedTasks(tran, SBO.ProcessingTask.StatusEnum.QUEUED);
            FailOrphanedTasks(tran, SBO.ProcessingTask.StatusEnum.PAUSED);
        }

        private static void FailOrphanedTasks(Transaction tr, SBO.ProcessingTask.StatusEnum state)
        {
            prod_queue_item queueEntry = default;
            // The lookup filters only on status, using the DEL id mapped from state by
            // BOLOStatusToDELStatus.
            prod_task task = new prod_task { task_status_id = BOLOStatusToDELStatus(tr, state) };
            foreach (prod_task dbTask in task.Lookup(tr))
            {
                bool failTask = true;
                // A task with a queue entry is kept only when its state is RUNNING; queued and
                // paused tasks are failed even when queued. A task with no queue entry is failed
                // unless its name contains "loading os snapshots" and it started less than four
                // hours ago.
                if(prod_queue_item.GetQueuedFromTask(tr, dbTask.key_id, out queueEntry))
                {
                    failTask = false;
                    switch (state)
                    {
                        case SBO.ProcessingTask.StatusEnum.PAUSED:
                        case SBO.ProcessingTask.StatusEnum.QUEUED:
                            failTask = true; //Can fail queued and paused tasks if they're here at startup
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // This is not in the queue. That means that Probably hasn't started. We will not
                    // fail tasks are only 4 hours old
                    
                    if (dbTask.name.ToLower().Contains("loading os snapshots"))
                    {
                        // Start is compared with UtcNow, matching the UTC times this class writes
                        // to end. Started 2.5 hours ago gives 2.5 < 4, so the task is kept; 5
                        // hours ago gives 5, so it is failed.
                        TimeSpan sp = DateTime.UtcNow - dbTask.start;
                        if (sp.TotalHours < 4)
                        {
                            failTask = false;
                        }
                    }
                }
                if (failTask)
                {
                    // The progress texts are cleared and a fixed result message and UTC end time
                    // are written before the single Update through tr.
                    dbTask.task_status_id = prod_task_status.Failed(tr);
                    dbTask.major_text = "";
                    dbTask.minor_text = "";
                    dbTask.result = "This task was unexpectedly abandoned.";
                    dbTask.end = DateTime.Now.ToUniversalTime();
                    dbTask.Update(tr);
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order, each making its own prod_task_status lookup through tr.
        /// An id matching none of the six throws ASMException, which also makes Convert throw for
        /// such a task.
        /// </summary>
        private static SBO.ProcessingTask.StatusEnum DELStatusToBOLOStatus(Transaction tr, int status)
        {
            if (status == prod_task_status.Cancelled(tr))
            {
                return SBO.ProcessingTask.StatusEnum.CANCELLED;
            }
            else if (status == prod_task_status.Completed(tr))
            {
                return SBO.ProcessingTask.StatusEnum.COMPLETED;
            }
            else if (status == prod_task_status.Failed(tr))
            {
                return SBO.ProcessingTask.StatusEnum.FAILED;
            }
            else if (status == prod_task_status.Paused(tr))
            {
                return SBO.ProcessingTask.StatusEnum.PAUSED;
            }
            else if (status == prod_task_status.Queued(tr))
            {
                return SBO.ProcessingTask.StatusEnum.QUEUED;
            }
            else if (status == prod_task_status.Running(tr))
            {
                return SBO.ProcessingTask.StatusEnum.RUNNING;
            }
            throw new ASMException("Unrecognised DEL.prod_task_status id");
        }

        /// <summary>
        /// The inverse of DELStatusToBOLOStatus: each enum value maps to its prod_task_status id
        /// looked up through tr, and any other value throws ASMException.
        /// </summary>
        private static int BOLOStatusToDELStatus(Transaction tr, SBO.ProcessingTask.StatusEnum state)
        {
            switch (state)
            {
                case SBO.ProcessingTask.StatusEnum.CANCELLED:
                    return prod_task_status.Cancelled(tr);
                case SBO.ProcessingTask.StatusEnum.COMPLETED:
                    return prod_task_status.Completed(tr);
                case SBO.ProcessingTask.StatusEnum.FAILED:
                    return prod_task_status.Failed(tr);
                case SBO.ProcessingTask.StatusEnum.PAUSED:
                    return prod_task_status.Paused(tr);
                case SBO.ProcessingTask.StatusEnum.QUEUED:
                    return prod_task_status.Queued(tr);
                case SBO.ProcessingTask.StatusEnum.RUNNING:
                    return prod_task_status.Running(tr);
                default:
                    throw new ASMException("Unrecognised BOLO.ProcessingTask.StatusEnum value");
            }
        }

        /// <summary>
        /// An empty id list returns every task, converted. Otherwise the result has one entry per
        /// id in the same order, with null for an id whose load threw. A null list throws at
        /// ids.Count.
        /// </summary>
        public static List<SBO.ProcessingTask> Read(Transaction tr, List<Int32> ids)
        {
            List<SBO.ProcessingTask> tasks = new List<SBO.ProcessingTask>();
            if (ids.Count == 0)
            {
                prod_task[] del_entities = prod_task.RetrieveAll(tr);
                foreach (prod_task del_entity in del_entities)
                {
                    tasks.Add(ProcessingTask.Convert(tr, del_entity));
                }
            }
            else
            {
                foreach (Int32 id in ids)
                {
                    ProcessingTask task = null;
                    try
                    {
                        // Every exception from loading the id is swallowed and leaves task null.
                        // The implicit conversion in the Add below then returns null for it. That
                        // conversion runs outside the try, so an unrecognised status id still
                        // throws from Read.
                        task = new ProcessingTask(tr, id);
                    }
                    catch(Exception)
                    {
                    }
                    tasks.Add(task);
                }
            }
            return tasks;
        }

        /// <summary>
        /// Only records the request. The work stops where it calls CancelIfRequested, and
        /// ProcessingTaskProcessor then stores the Cancelled status.
        /// </summary>
        public void Cancel()
        {
            CancelTask();
        }

        /// <summary>
        /// Copies the entity field by field. Id comes from key_id, Description from detail and
        /// CurrentAction/CurrentActionDetail from the major and minor texts, and the status id goes
        /// through DELStatusToBOLOStatus.
        /// </summary>
        internal static SBO.ProcessingTask Convert(Transaction tr, prod_task task)
        {
            SBO.ProcessingTask result = new SBO.ProcessingTask();
            result.Status = DELStatusToBOLOStatus(tr, task.task_status_id);
            result.Name = task.name;
            result.CurrentAction = task.major_text;
            result.CurrentActionDetail = task.minor_text;
            result.Description = task.detail;
            result.Id = task.key_id;
            result.Progress = task.progress;
            result.Result = task.result;
            result.CancelRequested = task.cancel_requested;
            result.DateStarted = task.start;
            result.DateEnded = task.end;
            result.Login = task.login;
            return result;
        }

        /// <summary>
        /// A null wrapper converts to null. Otherwise the entity is converted using the wrapper's
        /// own Transaction.
        /// </summary>
        public static implicit operator SBO.ProcessingTask(ProcessingTask src)
        {
            if (src != null)
            {
                return ProcessingTask.Convert(src.Transaction, src.DELEntity);
            }
            return null;
        }

        /// <summary>
        /// Its fixed message becomes the task's stored result when ProcessingTaskProcessor records
        /// the cancellation.
        /// </summary>
        internal class TaskCancelledException : Exception
        {
            public TaskCancelledException() : base("The task was cancelled during processing")
            {
            }
        }
    }
}
