using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Service layer for the sticky lock manager
    /// </summary>
    public class LockAdmin
    {
        /// <summary>
        /// Read the locks for the specificed ids
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="ids">The ids to get the locks for</param>
        /// <returns>A list of locks</returns>
        public static List<Objects.Lock> Read(string token, List<int> ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // Locks are read within one short transaction and returned after the commit.
                List<Objects.Lock> locks = Lock.Read(sh.Transaction, ids);
                sh.CommitTran();

                return locks;
            }
        }

        /// <summary>
        /// Read the locks for the specified filters
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="item">The item the lock is on</param>
        /// <param name="item_id">The item id the lock is on</param>
        /// <param name="login">The person who locked it</param>
        /// <param name="acquired_after">Acquired after this date time</param>
        /// <param name="still_locked">Is it still locked</param>
        /// <returns>A list of locks</returns>
        public static List<Objects.Lock> ReadWithFilter(string token, string item, 
                                                                    int? item_id, 
                                                                    string login, 
                                                                    DateTime? acquired_after, 
                                                                    bool? still_locked)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // Nullable filters are passed through unchanged. How a null is treated is decided
                // by Lock.ReadWithFilter.
                List<Objects.Lock> locks = Lock.ReadWithFilter(sh.Transaction, item, item_id, login, acquired_after, still_locked);
                sh.CommitTran();

                return locks;
            }
        }

        /// <summary>
        /// Release the specified locks
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="ids">The locks to release</param>
        public static void Release(string token, List<int> ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);

                // Failures are collected per lock instead of stopping at the first, so every id is
                // attempted.
                BatchExceptions exceptions = new BatchExceptions("Failed to release the specified locks");
                foreach (int lock_id in ids)
                {
                    try
                    {
                        // Loading and releasing are both inside the try, so a lock that cannot be
                        // loaded is recorded the same way as a failed release.
                        BusinessLogic.Lock toReleaseLock = new BusinessLogic.Lock(sh.Transaction, lock_id);
                        toReleaseLock.Release();
                    }
                    catch (Exception e)
                    {
                        exceptions.AddException(e);
                    }
                }

                // If any release failed, this throws before CommitTran, so the releases that did
                // succeed are not committed either. An empty ids list records nothing and commits.
                exceptions.ThrowOnExceptions();
                sh.CommitTran();
            }
        }
    }
}
