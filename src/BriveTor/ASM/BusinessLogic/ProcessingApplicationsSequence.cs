/*
 * Runs a list of stored processing tasks one after another on a background task, under the
 * caller's Windows identity and culture. For each task it loads the record, decodes its Base64
 * data, binary-deserializes it into process parameters and builds a five-element argument array.
 * It then hands the array to a processor and waits for it before moving to the next task. Once a
 * task throws or leaves an exception on the processing object, every later task is written as
 * failed with that message instead of being run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;

using BriveTor.ASM.DataLayer.EntityLayer;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.IO;

namespace BriveTor.ASM.BusinessLogic
{
    class ProcessingApplicationsSequence
    {
        List<int> taskIds;
        Transaction tr;
        bool forceAnalysis;

        WindowsIdentity mainThreadIdentity;

        System.Globalization.CultureInfo mainThreadCultureInfo;
        /// <summary>
        /// Only stores its arguments; no work starts until Start is called.
        /// </summary>
        public ProcessingApplicationsSequence(Transaction tr, List<int> taskIds, bool forceAnalysis)
        {
            this.taskIds = taskIds;
            this.tr = tr;
            this.forceAnalysis = forceAnalysis;
        }

        public void Start()
        {
            // Identity and culture are read on the calling thread because the pool thread used by
            // StartNew would otherwise run with its own.
            this.mainThreadIdentity = WindowsIdentity.GetCurrent();
            this.mainThreadCultureInfo = Thread.CurrentThread.CurrentCulture;
            // Start returns without waiting for the sequence to finish.
            Task.Factory.StartNew(RunTaskSequenceWithImpersonation);
        }


        void RunTaskSequenceWithImpersonation()
        {
            WindowsImpersonationContext context = this.mainThreadIdentity.Impersonate();
            System.Globalization.CultureInfo originalCultureInfo = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = this.mainThreadCultureInfo;
                RunTaskSequence();
            }
            finally
            {
                // Undoing impersonation and restoring the culture in finally leaves the pool
                // thread as it was found, even if the sequence throws.
                context.Undo();
                Thread.CurrentThread.CurrentCulture = originalCultureInfo;
            }
        }

        void RunTaskSequence()
        {
            Logger.In();

            // Carries a failure into later iterations; null means no task so far has failed.
            Exception prev_task_exception = null;

            foreach (int task_id in this.taskIds)
            {
                try
                {
                prod_task task = new prod_task();

                object[] data = new object[5];
                using (ServiceHelper sh = new ServiceHelper(this.tr.DBL_Transaction.DBConfiguration, tr.Token))
                {
                    sh.BeginTran();

                    task.task_id = task_id;
                    task.Retrieve(sh.Transaction);

                    // A task without data is thrown as an error, so the catch below records it and
                    // all later tasks are marked failed.
                    if (task.data == null)
                    {
                        string message = "Invalid sequenced analysis task";
                        Logger.WriteLine(message);
                        sh.CommitTran();
                        throw new ASMException(message);
                    }

                    //Ignore all the remaining tasks in the queue if one of them fails
                    if (prev_task_exception != null)
                    {
                        // The task is still retrieved first so its own record can be updated to
                        // Failed and committed.
                        SetTaskInSequenceFailed(task, prev_task_exception, sh.Transaction);
                        sh.CommitTran();
                        continue;
                    }

                    // The binder controls which types the formatter resolves while deserializing
                    // the stored parameters.
                    BinaryFormatter bf = new BinaryFormatter { Binder = new ProcessApplicationParamsBinder() };
                    MemoryStream ms = new MemoryStream(Convert.FromBase64String(task.data));
                    ProcessApplicationParams processParams = (ProcessApplicationParams)bf.Deserialize(ms);

                    data[0] = processParams.rule_module_ids;
                    data[1] = processParams.application_ids;
                    // True only for a non-null, non-empty guid list; an empty list gives false.
                    data[2] = processParams.guid_identifiers != null && processParams.guid_identifiers.Any();
                    data[3] = processParams.guid_identifiers;
                    data[4] = new AuthenticatedUser().GetUser(sh.Transaction).DELEntity.login;

                    // Committing here ends the database work before processing, which runs outside
                    // this short transaction.
                    sh.CommitTran();
                }

                ProcessAplications pa = new ProcessAplications { ForceReanalysis = this.forceAnalysis };
                ProcessingTaskProcessor pat = new ProcessingTaskProcessor(pa._process_applications, this.tr, data);

                pat.Start(task);
                // Waiting keeps the tasks strictly sequential, and whatever pa.Exception holds
                // afterwards decides whether the remaining tasks run.
                pat.Wait();
                prev_task_exception = pa.Exception;
                }
                catch (Exception ex)
                {
                    Logger.WriteLine(ex.Message);
                    prev_task_exception = ex;
                }
            }

            Logger.Out();
        }

        /// <summary>
        /// Sets status, texts and a UTC end time, then updates through the given transaction; the
        /// caller commits.
        /// </summary>
        void SetTaskInSequenceFailed(prod_task task, Exception failedTaskException, Transaction tr)
        {
            task.task_status_id = prod_task_status.Failed(tr);

            task.major_text = "Failed processing applications";
            task.minor_text = "One of tasks in task sequence failed";
            task.result = "Failed processing of the applications due to the exception in the task sequence:" + failedTaskException.Message;
            task.end = DateTime.Now.ToUniversalTime();
            task.Update(tr);
        }
    }
}
