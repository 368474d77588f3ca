/*
 * Reads, lists failed, acknowledges and cancels processing tasks for a token holder, each inside
 * one short transaction. Unlike the sibling admin classes, these methods call BeginTran and
 * CommitTran on svc.Transaction directly rather than on the helper.
 */
using System.Collections.Generic;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.Service;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class ProcessingTaskAdmin
    {
        public static List<Objects.ProcessingTask> Read(string token, List<int> ids)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {

                svc.Transaction.BeginTran(TransactionLengthEnum.Short);
                // Reading by id goes through ProcessingTaskEx, while the other methods use
                // ProcessingTask.
                List<Objects.ProcessingTask> lsttasks = ProcessingTaskEx.ReadTasks(svc.Transaction, ids);
                svc.Transaction.CommitTran();

                return lsttasks;
            }
        }

        public static List<Objects.ProcessingTask> GetFailedTasks(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {

                svc.Transaction.BeginTran(TransactionLengthEnum.Short);
                List<Objects.ProcessingTask> lsttasks = ProcessingTask.GetFailedTasks(svc.Transaction);
                svc.Transaction.CommitTran();

                return lsttasks;
            }
        }

        public static void SetAcknowledged(string token, int[] taskids)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.Transaction.BeginTran(TransactionLengthEnum.Short);

                // The whole id array is passed in a single call.
                ProcessingTask.SetAcknowledged(svc.Transaction, taskids);

                svc.Transaction.CommitTran();
            }
        }

        public static void Cancel(string token, List<int> ids)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.Transaction.BeginTran(TransactionLengthEnum.Short);

                // Each id loads its own ProcessingTask and cancels it in turn, all under one
                // transaction. An exception on any id stops the loop and skips the commit.
                foreach (int id in ids)
                {
                    new ProcessingTask(svc.Transaction, id).Cancel();
                }

                svc.Transaction.CommitTran();
            }
        }
    }
}
