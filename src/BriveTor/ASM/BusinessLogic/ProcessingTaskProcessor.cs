/*
 * Runs a work delegate for a prod_task on a thread-pool Task, under the Windows identity and
 * culture of the thread that called Start. Start captures both and launches function_wrapper. It
 * then blocks until the worker signals it is about to run the delegate, or 30 seconds pass, and
 * returns a snapshot of the task. The delegate is still running at that point, and Wait joins it.
 * When the delegate throws, the worker writes Failed or Cancelled with the error text in a
 * separate short transaction. A delegate that returns normally leaves the stored status to the
 * delegate itself.
 */
using System;
using System.Text;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Security.Permissions;

namespace BriveTor.ASM.BusinessLogic
{
    class ProcessingTaskProcessor
    {
        /// <summary>
        /// Receives the task_id of the started prod_task, the processor's Transaction and the state
        /// array given to the constructor or set through State.
        /// </summary>
        public delegate void Function(int task_id, Transaction transaction, Object[] state);

        private Transaction _transaction;
        private Function _function;
        private WindowsIdentity _identity;
        private EventWaitHandle _init_event;
        private DEL.prod_task _task;
        private Task _taskThread;
        private Object[] _state;
        private string _token;
        private System.Globalization.CultureInfo _culture;

        public ProcessingTaskProcessor(Function function, Transaction transaction, params Object[] state)
        {
            _state = state;
            _function = function;
            _transaction = transaction;
            // The token is captured here. The worker reads it through the Token property when it
            // opens the transaction that records a failure, so a later set of Token changes which
            // token is used.
            _token = transaction.Token;
        }

        public Transaction Transaction
        {
            get { return _transaction; }
        }

        public Objects.ProcessingTask Start(DEL.prod_task task)
        {
            _task = task;
            Objects.ProcessingTask returnvalue = new Objects.ProcessingTask();
            // An auto-reset event: one Set from the worker releases this single WaitOne.
            _init_event = new EventWaitHandle(false, EventResetMode.AutoReset);
            _identity = WindowsIdentity.GetCurrent();
            _culture = Thread.CurrentThread.CurrentCulture;
            _taskThread = System.Threading.Tasks.Task.Factory.StartNew(function_wrapper, this);
            // The WaitOne result is ignored, so after 30 seconds Start carries on even if the
            // worker has not signalled.
            _init_event.WaitOne(30000);
            // The snapshot is taken while the worker may already be running the delegate or
            // setting fields on the same entity.
            lock (_task)
            {
                returnvalue = ProcessingTask.Convert(_transaction, _task);
            }
            return returnvalue;

        }

        /// <summary>
        /// Returns at once if Start was never called. Otherwise it blocks until function_wrapper
        /// ends, which catches its own exceptions.
        /// </summary>
        public void Wait()
        {
            if(_taskThread != null)
            {
                _taskThread.Wait();
            }
        }

        public DEL.prod_task Task
        {
            get { return _task; }
        }

        public Object[] State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        //We have to wrap up the task with a wrapper function that turns into an async task so that we can get windows
        //authentication going inline.
        private void function_wrapper(Object state)
        {
            // The state object is this processor, passed in by StartNew in Start.
            ProcessingTaskProcessor task = (ProcessingTaskProcessor)state;
            System.Globalization.CultureInfo initialCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // The delegate runs under the identity captured in Start. The inner finally undoes
                // the impersonation even when the delegate or the status write throws.
                WindowsImpersonationContext context = task._identity.Impersonate();
                Thread.CurrentThread.CurrentCulture = task._culture;
                try
                {
                    // Signalled before the delegate runs, so Start returns as soon as
                    // impersonation and culture are in place, not when the work ends.
                    task._init_event.Set();
                    string error_result = null;
                    bool error_failure = false;
                    bool task_cancelled = false;
                    try
                    {
                        task._function(task.Task.task_id, task.Transaction, task.State);
                    }
                    catch (ProcessingTask.TaskCancelledException ex)
                    {
                        // The cancelled flag should already be set
                        task_cancelled = true;
                        error_result = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        error_failure = true;
                        // A failure result holds the message followed by the full exception text,
                        // including the stack trace.
                        error_result = ex.Message + System.Environment.NewLine + ex.ToString();
                    }

                    // Record the final status
                    if (error_failure || task_cancelled)
                    {
                        ServiceHelper trans = new ServiceHelper(Transaction.DBL_Transaction.DBConfiguration, Token);
                        using (trans)
                        {
                            trans.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
                            try
                            {
                                // The task is re-read through the new transaction before its
                                // status, UTC end time and result are overwritten and saved
                                // through UpdateProgress.
                                task.Task.Retrieve(trans.Transaction.DBL_Transaction);
                                if (task_cancelled)
                                {
                                    task.Task.task_status_id = DEL.prod_task_status.Cancelled(trans.Transaction.DBL_Transaction);
                                }
                                else
                                {
                                    task.Task.task_status_id = DEL.prod_task_status.Failed(trans.Transaction.DBL_Transaction);
                                }
                                task.Task.end = DateTime.UtcNow;
                                task.Task.result = error_result;
                                task.Task.UpdateProgress(trans.Transaction.DBL_Transaction);
                                trans.Transaction.CommitTran();
                            }
                            catch (Exception)
                            {
                                // A failure while recording the final status is rolled back and
                                // swallowed, so the worker still undoes impersonation and restores
                                // the culture.
                                trans.Transaction.RollbackTran();
                            }
                        }
                    }
                }
                finally
                {
                    context.Undo();
                }
            }
            catch (Exception ex)
            {
                // Reached when impersonation, setting the culture or Undo throws. Failed and the
                // message are set only on the in-memory entity, and the event is set so Start need
                // not wait the full 30 seconds.
                try
                {
                    task.Task.task_status_id = DEL.prod_task_status.Failed(task.Transaction);
                    task.Task.result = ex.Message;
                    task._init_event.Set();
                }
                catch(Exception)
                {
                }
            }
            finally
            {
                try
                {
                    // Pool threads are reused, so the culture they had before this run is put
                    // back.
                    Thread.CurrentThread.CurrentCulture = initialCulture;
                }
                catch { }
            }
        }
    }
}
