/*
 * Provides service entry points for import queueing, deployed packages, groups, users, computers
 * and per-user selections, each a thin wrapper over BusinessLogic.Moe. Every method builds a
 * PermissionsServiceHelper from the token, begins a transaction, and passes the helper's
 * transaction (and, in most calls, the token as well) to the matching business-logic method. It
 * then commits and returns that method's result. Each call stands alone in its own transaction, so
 * the class keeps no state between calls and needs no call order. If the inner call throws, the
 * commit line is not reached, except in GetSCCMStateData, where the commit sits in a finally
 * block.
 */
using System;using System.Collections;using System.Collections.Generic;using BriveTor.ASM.BusinessLogic.Objects;
using System.Linq;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class Moe
    {
        public static int QueueImport(string token, string description, byte[] hash)
        {


            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // The int comes straight from the business-logic layer; the token is passed down
                // alongside the transaction, together with the description and the hash bytes.
                int x = BusinessLogic.Moe.QueueImport(h.Transaction, token, description, hash);
                h.CommitTran();
                return x;
            }
        }

        public static void ImportFromQueue(string token, int task_id)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );
                // This method is void, so a failed import reaches the caller only as an exception,
                // in which case the commit is skipped.
                BusinessLogic.Moe.ImportFromQueue(h.Transaction, token, task_id);
                h.CommitTran();
            }
        }

        public static DateTime GetLatestImport(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // Only the transaction is passed here, not the token; the DateTime from the
                // business layer is returned after the commit.
                DateTime x = BusinessLogic.Moe.GetLatestImport(h.Transaction);
                h.CommitTran();
                return x;
            }
        }

        public static DeployedPackage[] GetDeployedPackages(string token, ICollection<int> sticky_ids)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // Unlike the by-group variant below, this lookup takes the sticky id collection
                // without the token.
                DeployedPackage[] x = BusinessLogic.Moe.GetDeployedPackages(h.Transaction, sticky_ids);
                h.CommitTran();
                return x;
            }
        }

        public static DeployedPackage[] GetDeployedPackagesByGroup(string token, long[] group_ids)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // Group ids are longs and, unlike GetDeployedPackages, the token is forwarded so
                // the business layer receives it together with the ids.
                DeployedPackage[] x = BusinessLogic.Moe.GetDeployedPackagesByGroup(h.Transaction, token, group_ids);
                h.CommitTran();
                return x;
            }
        }

        public static string PrepareExportToolDownload(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // Takes only the transaction; the returned string is handed back after the commit.
                string x = BusinessLogic.Moe.PrepareExportToolDownload(h.Transaction);
                h.CommitTran();
                return x;
            }
        }

        public static Objects.ProcessingTask[] GetImportTasks(string token, bool in_progress_only)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // in_progress_only is forwarded unchanged, together with the token.
                Objects.ProcessingTask[] x = BusinessLogic.Moe.GetImportTasks(h.Transaction, token, in_progress_only);
                h.CommitTran();
                return x;
            }
        }

        public static void LinkInstallationsToApplications(string token, long[] installids, int?[] appids)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // installids and appids go down as two separate arrays with no length check at
                // this level; the elements of appids are nullable ints.
                BusinessLogic.Moe.LinkInstallationsToApplications(h.Transaction, token, installids, appids);
                h.CommitTran();
            }
        }

        public static MoeGroup[] GetGroups(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                MoeGroup[] x = BusinessLogic.Moe.GetGroups(h.Transaction, token);
                h.CommitTran();
                return x;
            }
        }

		public static MoeGroup2[] GetGroups2(string token, string type)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                // The type string is forwarded as given; GetGroups above has no such parameter.
                MoeGroup2 [] x = BusinessLogic.Moe.GetGroups2(h.Transaction, token, type);
                h.CommitTran();
                return x;
            }
        }

        public static MoeUser[] GetUsers(string token, string group_name, string group_type)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                MoeUser[] x = BusinessLogic.Moe.GetUsers(h.Transaction, token, group_name, group_type);
                h.CommitTran();
                return x;
            }
        }

		public static int GetUsersCount(string token, string group_name, string group_type)
		{
			using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
			{
				h.BeginTran();

				// Count and page requests take the same group name and type, but each runs in its
				// own transaction. A count and a later page can therefore observe different data
				// if it changes between the calls.
				int x = BusinessLogic.Moe.GetUsersCount(h.Transaction, token, group_name, group_type);
				h.CommitTran();
				return x;
			}
		}

		public static MoeUser[] GetUsersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber)
		{
			using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
			{
				h.BeginTran();

				// pageSize and pageNumber pass through untouched; no bounds check is made here.
				MoeUser[] x = BusinessLogic.Moe.GetUsersPaged(h.Transaction, token, group_name, group_type, pageSize, pageNumber);
				h.CommitTran();
				return x;
			}
		}

        public static MoeComputer[] GetComputers(string token, string group_name, string group_type)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran( );

                MoeComputer[] x = BusinessLogic.Moe.GetComputers(h.Transaction, token, group_name, group_type);
                h.CommitTran();
                return x;
            }
        }

		public static int GetComputersCount(string token, string group_name, string group_type)
		{
			using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
			{
				h.BeginTran();

				// Uses the same filters as GetComputers; as with the user count, it is a separate
				// call and transaction from the paged read.
				int x = BusinessLogic.Moe.GetComputersCount(h.Transaction, token, group_name, group_type);
				h.CommitTran();
				return x;
			}
		}

		public static MoeComputer[] GetComputersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber)
		{
			using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
			{
				h.BeginTran();

				MoeComputer[] x = BusinessLogic.Moe.GetComputersPaged(h.Transaction, token, group_name, group_type, pageSize, pageNumber);
				h.CommitTran();
				return x;
			}
		}

        /// <summary>
        /// Applies changes on inventory discovery manifest to the moe_deployed_package table
        /// </summary>
        /// <param name="token">A login token</param>
        /// <param name="changed_deployed_packages">New deployed packages from inventory discovery manifest</param>
        /// <param name="changed_discovered_packages">New discovered packages that appear to be instances of revisions of known deployed packages from inventory discovery manifest</param>
        public static List<DeployedPackage> UpdateDiscoveredApplications(string token, List<DeployedPackage> changed_deployed_packages, List<DeployedPackage> changed_discovered_packages)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();

                // The returned list is whatever the business layer produced, handed back after the
                // commit.
                List<DeployedPackage> added_update = BusinessLogic.Moe.UpdateDiscoveredApplications(h.Transaction, changed_deployed_packages, changed_discovered_packages);
                h.CommitTran();
                return added_update;
            }
        }

        public static List<string> GetSelectedItems(string token, string item_type)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();
                // The user id comes from the token's authenticated user, not from a parameter, so
                // callers can only read the selections stored under their own id.
                User u = new AuthenticatedUser().GetUser(h.Transaction);

                List<string> x = BusinessLogic.Moe.GetSelectedItems(h.Transaction, u.DELEntity.user_id, item_type);
                h.CommitTran();
                return x;
            }
        }

        public static void SetSelectedItems(string token, string item_type, IEnumerable<string> names)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();
                User u = new AuthenticatedUser().GetUser(h.Transaction);

                // Writes under the same token-derived user id that GetSelectedItems reads, keyed
                // further by item_type.
                BusinessLogic.Moe.SetSelectedItems(h.Transaction, u.DELEntity.user_id, item_type, names);
                h.CommitTran();
            }
        }

        public static string GetSCCMStateData(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();

                try
                {
                    // The inner DBL_Transaction is passed rather than the wrapper. The return
                    // value is computed first and the finally block then commits; the finally
                    // block also runs if this call throws.
                    return BusinessLogic.Moe.GetSCCMStateData(h.Transaction.DBL_Transaction);
                }
                finally
                {
                    h.CommitTran();
                }
            }
        }
    }
}
