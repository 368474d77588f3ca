/*
 * Exposes application-group administration to callers holding a session token, and forwards each
 * request to the business-logic ApplicationGroup class. Every method follows the same order: open
 * a PermissionsServiceHelper from the token, begin a transaction (ReadApplicationGroups uses
 * BeginShortTran), pass sh.Transaction to the business call, commit, then return. Because the
 * using block disposes the helper, no transaction or helper state outlives a single call. Methods
 * that act on several items collect per-item ASMExceptions in a BatchExceptions and call
 * ThrowOnExceptions before CommitTran, so a throw there skips the commit for the whole batch.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class ApplicationGroupAdmin
    {

        #region Create
        public static List<Objects.ApplicationGroup> Create(string token, List<Objects.ApplicationGroup> groups)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // Inside this namespace the unqualified ApplicationGroup resolves to the
                // business-logic class, not Objects.ApplicationGroup, because enclosing namespaces
                // are searched before the using directives; Objects.ApplicationGroup is only the
                // data type passed in and returned.
                ApplicationGroup agb = new ApplicationGroup(sh.Transaction);
                BatchExceptions x = new BatchExceptions("Failed to create some applications");
                List<Objects.ApplicationGroup> createdGroups = new List<Objects.ApplicationGroup>();
                // Every group is attempted even after one fails; only ASMException is caught, so
                // any other exception type stops the loop at once and leaves the commit unreached.
                foreach (Objects.ApplicationGroup c in groups)
                {
                    try
                    {
                        createdGroups.Add(agb.Create(c));
                    }
                    catch (ASMException e)
                    {
                        x.AddException(e);
                    }
                }
                // Placed before CommitTran so that, when it throws, nothing is committed; for
                // example, with three groups where the second fails, the first and third are still
                // attempted but the method exits here without committing or returning
                // createdGroups.
                x.ThrowOnExceptions();
                sh.CommitTran();
                return createdGroups;
            }
        }
        #endregion
        #region Read
        public static Objects.ApplicationGroup ReadSingleGroup(string token, int group_id)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                Objects.ApplicationGroup agb = ApplicationGroup.ReadSingleGroup(sh.Transaction, group_id);
                sh.CommitTran();
                return agb;
            }
        }
        public static List<Objects.ApplicationGroup> ReadChildGroups(string token, Objects.ApplicationGroup.ApplicationGroupType grouptype, int? parentid, bool readall)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // parentid and readall are passed through unchanged, so a null parentid is
                // interpreted by the business method.
                List<Objects.ApplicationGroup> agb = ApplicationGroup.ReadChildGroups(sh.Transaction, grouptype, parentid, readall);
                sh.CommitTran();
                return agb;
            }
        }
        public static List<Objects.ApplicationGroup> Read(string token, Objects.ApplicationGroup.ApplicationGroupType grouptype, List<int> ids)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                List<Objects.ApplicationGroup> agb = ApplicationGroup.Read(sh.Transaction, grouptype, ids);
                sh.CommitTran();
                return agb;
            }
        }
        #endregion
        #region Update
        public static void Update(string token, List<Objects.ApplicationGroup> groups)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                ApplicationGroup agb = new ApplicationGroup(sh.Transaction);
                agb.Update(groups);
                sh.CommitTran();
            }
        }

        #endregion

        #region ReadApplications
        public static List<Objects.Application> ReadApplications(string token, int application_group_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                List<Objects.Application> return_list = new List<Objects.Application>();
                // Fully qualified to the same business-logic ApplicationGroup; this constructor
                // also takes the group id, so the instance is bound to that one group.
                global::BriveTor.ASM.BusinessLogic.ApplicationGroup agb = new global::BriveTor.ASM.BusinessLogic.ApplicationGroup(sh.Transaction, application_group_id);
                List<global::BriveTor.ASM.BusinessLogic.Application> apps = agb.ReadApplications();
                foreach (global::BriveTor.ASM.BusinessLogic.Application app in apps)
                {
                    // Each business-logic Application is added to a list of Objects.Application,
                    // which compiles only because it is assignable to that type.
                    return_list.Add(app);
                }
                sh.CommitTran();
                return return_list;
            }
        }
        #endregion

        #region AddApplications
        public static void AddApplications(string token, int application_group_id, List<int> application_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                ApplicationGroup agb = new ApplicationGroup(sh.Transaction, application_group_id);
                BatchExceptions x = new BatchExceptions("Failed to add some applications");
                foreach (int app_id in application_ids)
                {
                    try
                    {
                        // The caller's int is cast to StickyApplicationId and then wrapped in an
                        // ApplicationId, so callers supply sticky ids rather than internal ones.
                        agb.AddApplication(new ApplicationId((StickyApplicationId)app_id));
                    }
                    catch (ASMException e)
                    {
                        x.AddException(e);
                    }
                }
                x.ThrowOnExceptions();
                sh.CommitTran();
            }
        }
        #endregion


        #region AddApplicationsToMultipleGroups
        public static int AddApplicationsToMultipleGroups_FromQueue(string token, int queue_item_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // The token is passed on as well as the transaction, so the business method
                // receives both.
                int count = ApplicationGroup.AddApplicationsToMultipleGroups_FromQueue(sh.Transaction, token, queue_item_id);
                sh.CommitTran();
                return count;
            }
        }

        public static int AddApplicationsToMultipleGroups(string token, List<int> application_group_id_list, List<string> guid_identifiers)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                int count = 0;
                // The setting is read inside the same transaction; count comes from whichever
                // branch runs and is returned without change, so its meaning depends on whether
                // the work was queued or inserted directly.
                if (ProcessingQueue.IsQueueEnabled(sh.Transaction))
                {
                    count = ApplicationGroup.Queue_AddApplicationsToMultipleGroups(sh.Transaction, token, application_group_id_list, guid_identifiers);
                }
                else
                {
                    // insert straight away
                    count = ApplicationGroup.AddApplicationsToMultipleGroupsEx(sh.Transaction, token, application_group_id_list, guid_identifiers);
                }
                sh.CommitTran();
                return count;
            }
        }
        #endregion


        #region RemoveApplications
        public static void RemoveApplications(string token, int application_group_id, List<int> application_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                BriveTor.ASM.BusinessLogic.ApplicationGroup agb = new BriveTor.ASM.BusinessLogic.ApplicationGroup(sh.Transaction, application_group_id);
                // Unlike AddApplications, the whole id list is converted in one call with the
                // transaction, and removal is one call, so there is no per-item error collection
                // here.
                List<ApplicationId> ids = ApplicationId.BuildListFromSticky(sh.Transaction, application_ids);
                agb.RemoveApplications(ids);
                sh.CommitTran();
            }
        }
        #endregion

        #region UpdateApplicationGroups
        public static bool UpdateApplicationGroups(string token, int application_group_id, List<int> application_ids, int new_application_group_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // Counts only the moves for which MoveToGroup returned true.
                int i = 0;
                ApplicationGroup agb = new ApplicationGroup(sh.Transaction, application_group_id);
                BatchExceptions x = new BatchExceptions("Failed to update some roles");
                foreach (int app_id in application_ids)
                {
                    try
                    {
                        // A move that returns false is neither an error nor counted, so it does
                        // not stop the commit.
                        if (agb.MoveToGroup(new ApplicationId((StickyApplicationId)app_id), new_application_group_id)) i++;
                    }
                    catch (ASMException e)
                    {
                        x.AddException(e);
                    }
                }
                x.ThrowOnExceptions();
                sh.CommitTran();
                // True only when every id moved: with three ids where one MoveToGroup returns
                // false, i is 2, the changes are still committed and false is returned. An empty
                // list gives 0 == 0, so true.
                if (i == application_ids.Count) return true;
                return false;
            }
        }
        #endregion


        #region Update
        public static void UpdateGroupParent(string token, int group_id, int? new_parent_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                ApplicationGroup agb = new ApplicationGroup(sh.Transaction, group_id);
                // A single operation is routed through BatchExceptions, so its failure surfaces
                // through ThrowOnExceptions in the same way as in the batch methods, and the
                // commit is skipped.
                BatchExceptions x = new BatchExceptions("Failed to update the parent.");
                try
                {
                    // new_parent_id may be null; it is forwarded as is, and group_id is passed
                    // again even though agb was already constructed with it.
                    agb.UpdateGroupParent(group_id, new_parent_id);
                }
                catch (ASMException e)
                {
                    x.AddException(e);
                }
                x.ThrowOnExceptions();
                sh.CommitTran();
            }
        }



        #region Delete

        public static void Delete(string token, List<int> ids)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // All ids go to one static call; a failure is not collected per id but propagates
                // straight out, leaving CommitTran unreached.
                ApplicationGroup.Delete(sh.Transaction, ids);
                sh.CommitTran();
            }
        }

        #endregion

        #endregion

        #region Read Filtered
        public static List<Objects.ApplicationGroup> Read( string token,
                                                    Objects.ApplicationGroup.ApplicationGroupType type,
                                                    ApplicationGroupFilterBy filterBy,
                                                    object filter_value,
                                                    ApplicationGroupFilterBy orderBy,
                                                    int count,
                                                    int offset)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // Filter, ordering, count and offset are forwarded unchanged; filter_value is an
                // untyped object, so its expected type depends on filterBy inside the business
                // method.
                List<Objects.ApplicationGroup> r = BriveTor.ASM.BusinessLogic.ApplicationGroup.Read(sh.Transaction, type, filterBy, filter_value, orderBy, count, offset);
                sh.CommitTran();
                return r;
            }
        }
        #endregion

        public static List<Objects.ApplicationGroup> ReadApplicationGroups( string token, int sticky_application_id, Objects.ApplicationGroup.ApplicationGroupType filter)
        {
            using(PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // This is the only method here that uses BeginShortTran instead of BeginTran; the
                // commit and disposal that follow are the same.
                sh.BeginShortTran();
                // The int is treated as a sticky id, as in AddApplications, and filter restricts
                // the returned groups to one ApplicationGroupType.
                List<Objects.ApplicationGroup> lst = ApplicationGroup.ReadApplicationGroups(sh.Transaction, new ApplicationId((StickyApplicationId)sticky_application_id), filter);
                sh.CommitTran(); 
                return lst;
            }
        }

    }
}
