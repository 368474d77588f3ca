/*
 * Exposes user-related service operations as static methods. Each method takes a token and runs
 * its work inside one PermissionsServiceHelper transaction: BeginTran or BeginShortTran, then the
 * data calls, then CommitTran. The work sits in a using block, so the helper is disposed even when
 * an exception skips the commit. Most methods act for the authenticated user, obtained through
 * AuthenticatedUser.GetUser on the same transaction, while the application-group methods build a
 * User for a given user_id. Batch methods keep going after an ASMException on one item, collect it
 * in BatchExceptions and call ThrowOnExceptions before committing, so if that call throws,
 * CommitTran is never reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using Objects = BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class UserAdmin
    {
        /// <summary>
        /// Creates each user through one User object bound to the transaction. A failure on one
        /// user is caught and recorded, so later users are still attempted in the same transaction.
        /// Only ASMException is caught; any other exception leaves the method at once without
        /// committing.
        /// </summary>
        public static List<Objects.User> Create(string token, List<Objects.User> users)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                User user_obj = new User(helper.Transaction);
                BatchExceptions exceptions = new BatchExceptions("Failed to create some roles");
                List<Objects.User> users_created = new List<Objects.User>();
                foreach (Objects.User user in users)
                {
                    try
                    {
                        // The list collects the values user_obj.Create returns, in input order,
                        // and skips users whose Create call threw.
                        users_created.Add(user_obj.Create(user));
                    }
                    catch (ASMException e)
                    {
                        exceptions.AddException(e);
                    }
                }
                // This must come before CommitTran: if it throws on the collected errors, nothing
                // from the batch is committed here, including the users that succeeded.
                exceptions.ThrowOnExceptions();
                helper.CommitTran();
                return users_created;
            }
        }

        /// <summary>
        /// Returns whatever User.Hash computes from the transaction alone; the token is used only
        /// to open the helper.
        /// </summary>
        public static string Hash(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                string hash = User.Hash(helper.Transaction);
                helper.CommitTran();
                return hash;
            }
        }

        /// <summary>
        /// The ids go straight to User.Read as one call with no per-id error handling, so one
        /// failure aborts the whole read and skips the commit.
        /// </summary>
        public static List<Objects.User> Read(string token, List<int> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                List<Objects.User> result = new User(helper.Transaction).Read(ids);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Returns the authenticated user for the token, converted to Objects.User by an explicit
        /// cast.
        /// </summary>
        public static Objects.User GetUser(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                Objects.User result = (Objects.User)new AuthenticatedUser().GetUser(helper.Transaction);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// The updates are applied through the authenticated caller's User object, which receives
        /// the whole list at once; unlike Create, there is no per-item error collection.
        /// </summary>
        public static void Update(string token, List<Objects.User> users)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                AuthenticatedUser user_obj = new AuthenticatedUser();
                User user = user_obj.GetUser(helper.Transaction);
                user.Update(users);
                helper.CommitTran();
            }
        }

        /// <summary>
        /// Like Update, the delete runs through the authenticated caller's User object with the
        /// full id list in one call.
        /// </summary>
        public static void Delete(string token, List<int> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                AuthenticatedUser user_obj = new AuthenticatedUser();
                User user = user_obj.GetUser(helper.Transaction);
                user.Delete(ids);
                helper.CommitTran();
            }
        }

        /// <summary>
        /// Returns the selected application groups of the user given by user_id, converting each
        /// ApplicationGroup to Objects.ApplicationGroup with an explicit cast. selectionId defaults
        /// to null and is passed through unchanged.
        /// </summary>
        public static List<Objects.ApplicationGroup> ReadSelectedApplicationGroups(string token, int user_id, int? selectionId=null)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                User user_obj = new User(helper.Transaction, user_id);
                List<ApplicationGroup> selectedGroups = user_obj.GetSelectedApplicationGroups(selectionId);
                List<Objects.ApplicationGroup> ret = new List<Objects.ApplicationGroup>();
                // The conversion loop finishes before CommitTran, so every cast runs while the
                // transaction is still open.
                foreach (ApplicationGroup apg in selectedGroups) 
                {
                    ret.Add((Objects.ApplicationGroup)apg);
                }
                helper.CommitTran();
                return ret;
            }
        }

        /// <summary>
        /// Removes the association of each listed application group from user_id, continuing past
        /// an ASMException on any single id.
        /// </summary>
        public static void UnassignApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                BatchExceptions exceptions = new BatchExceptions("Failed to unassign some application groups.");
                User user_obj = new User(helper.Transaction, user_id);
                foreach (int org_id in application_group_ids)
                {
                    try
                    {
                        user_obj.DisassociateApplicationGroup(org_id);
                    }
                    catch (ASMException e)
                    {
                        exceptions.AddException(e);
                    }
                }
                exceptions.ThrowOnExceptions();
                helper.CommitTran();
            }
        }

        public static void UpdateSelectedApplicationGroups(string token, int user_id, List<int> application_group_ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                BatchExceptions exceptions = new BatchExceptions("Failed to assign some application groups");
                User user_obj = new User(helper.Transaction, user_id);
                // Runs once before the loop, so the ids are added after this deletion in the same
                // transaction. With an empty list only the deletion happens, and if
                // ThrowOnExceptions throws afterwards, the deletion is not committed either.
                user_obj.DeleteSelectedApplicationGroup();
                foreach (int org_id in application_group_ids)
                {
                    try
                    {
                        user_obj.AddSelectedApplicationGroup(org_id);
                    }
                    catch (ASMException e)
                    {
                        exceptions.AddException(e);
                    }
                }
                exceptions.ThrowOnExceptions();
                helper.CommitTran();
            }
        }
        
        /// <summary>
        /// Associates each listed group with user_id, following the same collect-then-throw pattern
        /// as UnassignApplicationGroups but calling AssociateApplicationGroup.
        /// </summary>
        public static void AssignApplicationGroup(string token, int user_id, List<int> application_group_ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                BatchExceptions exceptions = new BatchExceptions("Failed to assign some application groups");
                User user_obj = new User(helper.Transaction, user_id);
                foreach (int org_id in application_group_ids)
                {
                    try
                    {
                        user_obj.AssociateApplicationGroup(org_id);
                    }
                    catch (ASMException e)
                    {
                        exceptions.AddException(e);
                    }
                }
                exceptions.ThrowOnExceptions();
                helper.CommitTran();
            }
        }

        /// <summary>
        /// Writes each setting for the authenticated user, one SetSetting call per key with its
        /// value. A failing key is recorded and the remaining keys are still attempted.
        /// </summary>
        public static void SetSettings(string token, Dictionary<string, string> settings)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                BatchExceptions exceptions = new BatchExceptions("Failed to set some user settings");
                AuthenticatedUser user_obj = new AuthenticatedUser();
                User user = user_obj.GetUser(helper.Transaction);
                foreach (string name in settings.Keys)
                {
                    try
                    {
                        user.SetSetting(name, settings[name]);
                    }
                    catch (ASMException e)
                    {
                        exceptions.AddException(e);
                    }
                }
                exceptions.ThrowOnExceptions();
                helper.CommitTran();
            }
        }

        /// <summary>
        /// Looks up the named selection for the authenticated user's DELEntity.user_id and maps
        /// each returned entry to an int through GetSticky.
        /// </summary>
        public static List<int> GetSelection(string token, string selectionName)
        {
            using (PermissionsServiceHelper dbHelper = new PermissionsServiceHelper(token))
            {
                List<int> result = new List<int>();
                dbHelper.BeginShortTran();
                AuthenticatedUser user = new AuthenticatedUser();
                User u = user.GetUser(dbHelper.Transaction);
                var ids = UserSelectedApplicationsHelper.GetSelection(
                    dbHelper.Transaction, u.DELEntity.user_id, selectionName);
                // ToList forces the GetSticky calls to run now. LINQ Select is deferred, so
                // without it the mapping would run after CommitTran and after dbHelper is
                // disposed.
                result = ids.Select(a => (int)a.GetSticky(dbHelper.Transaction)).ToList();
                dbHelper.CommitTran();
                return result;
            }
        }
        /// <summary>
        /// Same steps as the name-based overload, but the selection is identified by a
        /// Common.BusinessLogic.Selection value.
        /// </summary>
        public static List<int> GetSelection(string token, Common.BusinessLogic.Selection selection)
        {
            using (PermissionsServiceHelper dbHelper = new PermissionsServiceHelper(token))
            {
                List<int> result = new List<int>();
                dbHelper.BeginShortTran();
                AuthenticatedUser user = new AuthenticatedUser();
                User u = user.GetUser(dbHelper.Transaction);
                var ids = UserSelectedApplicationsHelper.GetSelection(
                    dbHelper.Transaction, u.DELEntity.user_id, selection);
                result = ids.Select(a => (int)a.GetSticky(dbHelper.Transaction)).ToList();
                dbHelper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Returns the bool from UserSelectedApplicationsHelper.DeleteSelection for the
        /// authenticated user's named selection; the initial false is always replaced by that
        /// result.
        /// </summary>
        public static bool DeleteSelection(string token, string selectionName)
        {
            using (PermissionsServiceHelper dbHelper = new PermissionsServiceHelper(token))
            {
                bool result = false;
                dbHelper.BeginShortTran();
                AuthenticatedUser user = new AuthenticatedUser();
                User u = user.GetUser(dbHelper.Transaction);
                result =
                    UserSelectedApplicationsHelper.DeleteSelection(
                        dbHelper.Transaction, u.DELEntity.user_id, selectionName);
                dbHelper.CommitTran();
                return result;
            }
        }
        /// <summary>
        /// Selection-object overload of DeleteSelection, with the same user lookup and returned
        /// bool.
        /// </summary>
        public static bool DeleteSelection(string token, Common.BusinessLogic.Selection selection)
        {
            using (PermissionsServiceHelper dbHelper = new PermissionsServiceHelper(token))
            {
                bool result = false;
                dbHelper.BeginShortTran();
                AuthenticatedUser user = new AuthenticatedUser();
                User u = user.GetUser(dbHelper.Transaction);
                result =
                    UserSelectedApplicationsHelper.DeleteSelection(
                        dbHelper.Transaction, u.DELEntity.user_id, selection);
                dbHelper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// applicationIds are not passed as given: BuildListFromSticky converts them inside the
        /// transaction before UserSelectedApplicationsHelper.SetSelection stores them under
        /// selectionName. The helper's int result is returned unchanged.
        /// </summary>
        public static int SetSelection(string token, List<int> applicationIds, string selectionName)
        {
            using (PermissionsServiceHelper dbHelper = new PermissionsServiceHelper(token))
            {
                dbHelper.BeginShortTran();
                AuthenticatedUser user = new AuthenticatedUser();
                User u = user.GetUser(dbHelper.Transaction);
                int result =
                    UserSelectedApplicationsHelper.SetSelection(
                        dbHelper.Transaction, u.DELEntity.user_id, selectionName,
                            Common.BusinessLogic.ApplicationId.BuildListFromSticky(dbHelper.Transaction, applicationIds));
                dbHelper.CommitTran();
                return result;
            }
        }
        /// <summary>
        /// Selection-object overload of SetSelection, with the same id conversion through
        /// BuildListFromSticky.
        /// </summary>
        public static int SetSelection(string token, List<int> applicationIds, Common.BusinessLogic.Selection selection)
        {
            using (PermissionsServiceHelper dbHelper = new PermissionsServiceHelper(token))
            {
                dbHelper.BeginShortTran();
                AuthenticatedUser user = new AuthenticatedUser();
                User u = user.GetUser(dbHelper.Transaction);
                int result =
                    UserSelectedApplicationsHelper.SetSelection(
                        dbHelper.Transaction, u.DELEntity.user_id, selection,
                            Common.BusinessLogic.ApplicationId.BuildListFromSticky(dbHelper.Transaction, applicationIds));
                dbHelper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Reads the named settings of the authenticated user. ret starts empty but is replaced by
        /// the dictionary user.GetSettings returns, and the return happens after the helper is
        /// disposed.
        /// </summary>
        public static Dictionary<string, string> GetSettings(string token, List<string> names)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                AuthenticatedUser user_obj = new AuthenticatedUser();
                User user = user_obj.GetUser(helper.Transaction);
                ret = user.GetSettings(names);
                helper.CommitTran();
            }
            return ret;
        }

        /// <summary>
        /// Returns the Countries list of a CountryList built on the transaction; the token is
        /// needed only to open the helper.
        /// </summary>
        public static List<Objects.Country> ReadCountries(string token)
        {
            List<Objects.Country> ret = new List<Objects.Country>();
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                ret = new CountryList(helper.Transaction).Countries;
                helper.CommitTran();
            }
            return ret;
        }
    }
}
