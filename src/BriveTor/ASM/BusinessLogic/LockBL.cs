/*
 * Wraps rows of the prod_lock table as Lock entities, which let a component lock an item,
 * optionally narrowed by an item id, for a limited time. Acquire first calls
 * ItemHasOutstandingLocks, which loads the item's rows and keeps those that LockIsOutstanding
 * accepts. It creates a row through AcquireNonConflicting only when none remain. A lock counts as
 * outstanding while its timeout lies ahead, its released time is unset, DateTime.MaxValue or still
 * in the future, and its component belongs to the ASM product. Read and ReadWithFilter hand locks
 * out as BusinessLogic.Objects.Lock through the implicit conversion, and Release removes the row
 * once the current user has full lock access.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using DBL = BriveTor.ASM.DataLayer.BaseLayer;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Each instance holds one prod_lock row together with the Transaction used for every further
    /// lookup, such as the component that LockIsOutstanding and ToString load.
    /// </summary>
    public class Lock : Entity<DEL.prod_lock>
    {
        /// <summary>
        /// Wraps a row already in hand without loading it again; used for rows from lookups and for
        /// the row just created.
        /// </summary>
        internal Lock(Transaction tr, DEL.prod_lock lock_)
            : base(tr, lock_)
        {
        }

        /// <summary>
        /// Passes the lock id to the base constructor; Read treats any exception from this
        /// constructor as a missing lock.
        /// </summary>
        public Lock(Transaction tr, Int32 lock_id)
            : base(tr, lock_id)
        {
        }

        /// <summary>
        /// A null released time is reported as DateTime.MaxValue, the same value
        /// AcquireNonConflicting stores for a lock that is not released, so callers see one marker
        /// for both.
        /// </summary>
        public static implicit operator BusinessLogic.Objects.Lock(Lock src)
        {
            return new BusinessLogic.Objects.Lock()
            {
                Id = src.DELEntity.lock_id,
                InstanceIdentifier = src.DELEntity.component_identifier,
                Item = src.DELEntity.item,
                ItemId = src.DELEntity.item_id,
                LockType = src.DELEntity.lock_type,
                Login = src.DELEntity.user_login,
                Released = (src.DELEntity.released == null) ? DateTime.MaxValue : src.DELEntity.released.Value,
                Timeout = src.DELEntity.timeout,
                Acquired = src.DELEntity.acquired,
            };
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("The item {0}", this.DELEntity.item);
            if (this.DELEntity.item_id.HasValue)
            {
                sb.AppendFormat(" with id {0}", this.DELEntity.item_id);
            }
            // One UTC timestamp picks the branch, so the outstanding check and the released
            // comparison below agree.
            DateTime now = DateTime.UtcNow;
            if (LockIsOutstanding(now))
            {
                sb.AppendFormat(" has been locked ({0}) by component {1} on product instance {2} at {3} until {4}.", 
                    this.DELEntity.lock_type, 
                    (new ProductComponent(this.Transaction, this.DELEntity.component_id)).DELEntity.component, 
                    this.DELEntity.component_identifier,
                    this.DELEntity.acquired,
                    this.DELEntity.timeout);
            }
            else if (now > this.DELEntity.released)
            {
                sb.AppendFormat(" was locked({0}) by component {1} on product instance {2} at {3} and released at {4}.",
                    this.DELEntity.lock_type,
                    (new ProductComponent(this.Transaction, this.DELEntity.component_id)).DELEntity.component,
                    this.DELEntity.component_identifier,
                    this.DELEntity.acquired,
                    this.DELEntity.released);
            }
            else
            {
                // Reached when the lock is neither outstanding nor released in the past; a
                // released value that is null or DateTime.MaxValue makes the comparison above
                // false, so such a lock is described as timed out.
                sb.AppendFormat(" was locked({0}) by component {1} on product instance {2} at {3} and the lock timed out at {4}.",
                    this.DELEntity.lock_type,
                    (new ProductComponent(this.Transaction, this.DELEntity.component_id)).DELEntity.component,
                    this.DELEntity.component_identifier,
                    this.DELEntity.acquired,
                    this.DELEntity.timeout);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns only outstanding locks, or an empty list when there are none; Acquire relies on
        /// that to decide whether the item is free.
        /// </summary>
        public static List<Lock> ItemHasOutstandingLocks(Transaction tr, String item, Int32? item_id)
        {
            DEL.prod_lock entity = new DEL.prod_lock();
            DEL.prod_lock[] locks = entity.Lookup(tr, item_id, item);
            // UTC is used because AcquireNonConflicting stores acquired and timeout in UTC.
            DateTime now = DateTime.Now.ToUniversalTime();
            List<Lock> lockObjects = new List<Lock>();
            foreach (DEL.prod_lock lock_ in locks)
            {
                Lock l = new Lock(tr, lock_);
                if (l.LockIsOutstanding(now))
                    lockObjects.Add(l);
            }
            return lockObjects;
        }

        bool LockIsOutstanding(DateTime now)
        {
            // A released time counts only when it is set, is not the DateTime.MaxValue marker and
            // has already passed; a future released time leaves the lock held.
            bool released = this.DELEntity.released.HasValue && (this.DELEntity.released != DateTime.MaxValue)
                            && (now > this.DELEntity.released);

            // Example: acquired at 10:00 with a five-minute span gives a timeout of 10:05; at
            // 10:03 the lock is outstanding, at 10:05 it is not because the test is strict. A lock
            // whose component has a product id other than ASM never counts as outstanding. Each
            // call loads the component row.
            if (  (new ProductComponent(this.Transaction, this.DELEntity.component_id))
                        .DELEntity.product_id == DEL.prod_product.ASM(Transaction)
                && !released 
                && now < this.DELEntity.timeout)
                return true;
            return false;
        }

        public static List<BriveTor.ASM.BusinessLogic.Objects.Lock> Read(Transaction tr, List<Int32> ids)
        {
            List<BusinessLogic.Objects.Lock> locks = new List<BusinessLogic.Objects.Lock>(ids.Count);
            // An empty id list means every lock is returned.
            if (ids.Count == 0)
            {
                DEL.prod_lock[] delLocks = DEL.prod_lock.RetrieveAll(tr);
                // The list was sized for zero ids, so its capacity is raised to the number of
                // rows.
                locks.Capacity = delLocks.Length;
                foreach (DEL.prod_lock dbo in delLocks)
                {
                    locks.Add(new Lock(tr, dbo)); // implicit conversion
                }
            }
            else
            {
                foreach (int loginId in ids)
                {
                    Lock l = null;
                    try
                    {
                        l = new Lock(tr, loginId);
                    }
                    catch (Exception)
                    {
                        // Any failure while loading an id yields a null entry, so each result
                        // stays at the same position as its id.
                        l = null;
                    }
                    // Null stays null; otherwise the implicit operator converts the Lock.
                    locks.Add((l != null) ? (BusinessLogic.Objects.Lock)l : null);
                }
            }
            return locks;
        }

        public static List<BriveTor.ASM.BusinessLogic.Objects.Lock> ReadWithFilter(
            Transaction tr,
            String item,
            int? item_id,
            String login,
            DateTime? acquired_after,
            bool? still_locked)
        {
            List<BriveTor.ASM.BusinessLogic.Objects.Lock> objects = new List<BusinessLogic.Objects.Lock>();
            DEL.prod_lock filter = new DEL.prod_lock();
            // Item, item_id and login narrow the database lookup; when none is given, every row is
            // fetched instead.
            bool useFilter = false;
            if (item != null)
            {
                filter.item = item;
                useFilter = true;
            }
            if (item_id != null)
            {
                filter.item_id = item_id;
                useFilter = true;
            }
            if (login != null)
            {
                filter.user_login = login;
                useFilter = true;
            }
            DEL.prod_lock[] locks = (useFilter) ? filter.Lookup(tr) : DEL.prod_lock.RetrieveAll(tr);

            // Filter out the extra stuff here:
            DateTime now = DateTime.UtcNow;
            foreach (DEL.prod_lock lock_ in locks)
            {
                bool add = true;
                Lock l = new Lock(tr, lock_);

                // acquired_after is inclusive: a lock acquired exactly at that time is kept.
                if (acquired_after != null)
                {
                    if (lock_.acquired < acquired_after.Value)
                    {
                        add = false;
                    }
                }
                if (still_locked != null)
                {
                    // still_locked true keeps only outstanding locks, false keeps only those that
                    // are not; null skips this test.
                    if (still_locked != l.LockIsOutstanding(now))
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    // Converted to BusinessLogic.Objects.Lock by the implicit operator.
                    objects.Add(l);
                }
            }
            return objects;
        }

        /// <summary>
        /// Throws if an outstanding lock exists.
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="cmp"></param>
        /// <param name="user"></param>
        /// <param name="item"></param>
        /// <param name="item_id"></param>
        /// <param name="lock_type"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        internal static Lock Acquire(Transaction tr, ProductComponent cmp, User user,
            String item, Int32? item_id, string lock_type, TimeSpan timeout)
        {
            List<Lock> outstandingLocks = ItemHasOutstandingLocks(tr, item, item_id);
            if (outstandingLocks.Count > 0)
            {
                // The message describes only the first outstanding lock found.
                throw new AccessDenied(
                    String.Format("Item has a lock on it: {0}", outstandingLocks[0].ToString()));
            }
            return AcquireNonConflicting(tr, cmp, user, item, item_id, lock_type, timeout);
        }

        /// <summary>
        /// Creates the row without looking for conflicting locks; Acquire is the checked entry
        /// point.
        /// </summary>
        internal static Lock AcquireNonConflicting(Transaction tr, ProductComponent cmp, User user,
            String item, Int32? item_id, string lock_type, TimeSpan timeout)
        {
            DEL.prod_lock entity = new DEL.prod_lock();
            entity.acquired = DateTime.UtcNow;
            entity.component_id = cmp.DELEntity.key_id;
            entity.component_identifier = ProductComponent.Identifier;
            entity.item = item;
            entity.item_id = item_id;
            entity.lock_type = lock_type;
            // The timeout is stored as an absolute time: a 30-minute span acquired at 10:00 UTC
            // gives 10:30 UTC.
            entity.timeout = entity.acquired + timeout;
            entity.user_login = user.DELEntity.login;
            // DateTime.MaxValue marks the lock as not released; LockIsOutstanding and ToString
            // treat it like an unset value.
            entity.released = DateTime.MaxValue;
            entity.Create(tr);
            return new Lock(tr, entity);
        }

        internal void ReleaseUnchecked()
        {
            // Calls Delete on the row instead of setting released; no permission check is made
            // here, since Release makes it.
            DELEntity.Delete(this.Transaction);
        }

        public void Release()
        {
            User user = (new AuthenticatedUser()).GetUser(Transaction);

            // check the permissions before freeing the lock
            User.AccessPermissionsEnum perm = user.GetLockAccess(this);
            // Anything below full access, as GetLockAccess returns for the current user, stops the
            // release and leaves the row in place.
            if (perm != User.AccessPermissionsEnum.Full)
            {
                throw new AccessDenied(String.Format(
                    "The user does not have permission to release the specified lock: ({0}) {1}", this.DELEntity.key_id, this.ToString()));
            }
            ReleaseUnchecked();
        }
    }
}
