/*
 * Serves application compatibility records per rule module and application through static calls
 * keyed by a session token. Each method opens a PermissionsServiceHelper, begins its transaction,
 * works through the business-layer ApplicationCompatibility class, and commits before the helper
 * is disposed. Reads and creates turn the business-layer records into API objects with
 * ApplicationCompatibility.Convert. Writes that record a status take the acting user from
 * AuthenticatedUser on the same transaction, and DeleteStatus also refreshes the overview report
 * for the affected application.
 */
#region

using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

#endregion

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class CompatibilityManagementAdmin
    {
        #region API

        /// <summary>
        /// Returns the converted records for one rule module. A null rule_module_id or
        /// application_id is forwarded as null to ApplicationCompatibility.Read, while a present
        /// application_id is cast to StickyApplicationId and wrapped in ApplicationId.
        /// </summary>
        public static List<BusinessLogic.Objects.ApplicationCompatibility>
            Read(
            string token,
            int? rule_module_id,
            int? application_id
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                serviceHelper.BeginTran();

                //START*************************************

                var app_compat_list = new List<BusinessLogic.Objects.ApplicationCompatibility>();

                var AppCompats = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Read(serviceHelper.Transaction, rule_module_id, application_id == null ? null : new ApplicationId((StickyApplicationId)application_id.Value));

                app_compat_list = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Convert(serviceHelper.Transaction, AppCompats);

                serviceHelper.CommitTran();

                //END*****************************************

                return app_compat_list;
            }
        }

        /// <summary>
        /// Runs the single-module read once per entry of rule_module_ids inside one shared
        /// transaction, so the outer list has one inner list per id, in the same order. For ids [4,
        /// 9] the result is [records for 4, records for 9], and an empty id list gives an empty
        /// outer list.
        /// </summary>
        public static List<List<BusinessLogic.Objects.ApplicationCompatibility>>
            Read(
            string token,
            List<int> rule_module_ids,
            int? application_id
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                serviceHelper.BeginTran();

                //START*************************************

                var app_compat_info_packs = new List<List<BusinessLogic.Objects.ApplicationCompatibility>>();

                foreach (var rule_module_id in rule_module_ids)
                {
                    var app_compat_objs_list = new List<BusinessLogic.Objects.ApplicationCompatibility>();

                    var AppCompats = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Read(serviceHelper.Transaction, rule_module_id, application_id == null ? null : new ApplicationId((StickyApplicationId)application_id.Value));

                    app_compat_objs_list = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Convert(serviceHelper.Transaction, AppCompats);

                    app_compat_info_packs.Add(app_compat_objs_list);
                }

                serviceHelper.CommitTran();

                //END*****************************************

                return app_compat_info_packs;
            }
        }

        /// <summary>
        /// Returns the string that ApplicationCompatibility.Hash produces when given this call's
        /// transaction.
        /// </summary>
        public static string
            Hash(
            string token
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                serviceHelper.BeginTran();

                //START*************************************

                var result = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Hash(serviceHelper.Transaction);

                serviceHelper.CommitTran();
                //END*****************************************
                return result;
            }
        }

        /// <summary>
        /// Creates compatibility records for the ids in rule_module_id_list against one application
        /// with the given status, attributed to the authenticated user. It returns them converted
        /// to API objects, with creation and conversion running in the same transaction before the
        /// commit.
        /// </summary>
        public static List<BusinessLogic.Objects.ApplicationCompatibility>
            Create(
            string token,
            List<int> rule_module_id_list,
            int application_id,
            BriveTor.ASM.BusinessLogic.Objects.ApplicationCompatibilityComment status
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                serviceHelper.BeginTran();

                //START*************************************

                var dbObjs = new List<global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility>();

                dbObjs = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Create(
                    serviceHelper.Transaction,
                    rule_module_id_list,
                    new ApplicationId((StickyApplicationId)application_id),
                    status,
                    new AuthenticatedUser().GetUser(serviceHelper.Transaction)
                );

                var retVal = new List<BusinessLogic.Objects.ApplicationCompatibility>();

                retVal = global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility.Convert(serviceHelper.Transaction, dbObjs);

                serviceHelper.CommitTran();

                //END*****************************************

                return retVal;
            }
        }

        /// <summary>
        /// Loads the record by app_compat_id through the ApplicationCompatibility constructor, then
        /// sets the status with the authenticated user as author, all in one transaction.
        /// </summary>
        public static void
            SetStatus(
            string token,
            int app_compat_id,
            BriveTor.ASM.BusinessLogic.Objects.ApplicationCompatibilityComment status
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                serviceHelper.BeginTran();

                //START*************************************

                var appCompats = new global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility(serviceHelper.Transaction, app_compat_id);
                appCompats.SetStatus(status, new AuthenticatedUser().GetUser(serviceHelper.Transaction));

                serviceHelper.CommitTran();
                //END*****************************************
            }
        }

        public static void
            DeleteStatus(
            string token,
            int app_compat_id,
            int status_id
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                serviceHelper.BeginTran();

                //START*************************************

                var appCompats = new global::BriveTor.ASM.BusinessLogic.ApplicationCompatibility(serviceHelper.Transaction, app_compat_id);

                // After the status is removed, the entity is retrieved again so that
                // sticky_application_id below reflects the stored row. A NoRowsAffected from
                // Retrieve is ignored, and the method carries on with the entity's current values.
                appCompats.DeleteStatus(status_id);
                try
                {
                    appCompats.DELEntity.Retrieve(serviceHelper.Transaction);
                }
                catch (NoRowsAffected)
                {
                }
                var user = new AuthenticatedUser().GetUser(serviceHelper.Transaction);
                // The reporting repository is built with the same transaction and user, so the
                // report refresh runs within the same transaction as the status deletion.
                var repo = new global::BriveTor.ASM.BusinessLogic.ReportingRepositoryAdmin(serviceHelper.Transaction,
                                                                                         user);

                var appIdsToRefresh = new List<int>();
                // A sticky_application_id of 0 means no report is refreshed. Otherwise only that
                // one application's overview report is refreshed, with null passed as the last
                // argument.
                if (appCompats.DELEntity.sticky_application_id != 0)
                {
                    appIdsToRefresh.Add(appCompats.DELEntity.sticky_application_id);

                    if (appIdsToRefresh.Count > 0)
                        repo.RefreshDueToApplicationChange(appIdsToRefresh,
                                                           global::BriveTor.ASM.BusinessLogic.ReportingRepositoryAdmin.
                                                               ReportQueries.OverviewReport, null);
                }
                serviceHelper.CommitTran();
                //END*****************************************
            }
        }

        #endregion API
    }
}
