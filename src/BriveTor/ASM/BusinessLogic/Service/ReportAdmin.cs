/*
 * Gives session-token entry points for forward path scripts, the reporting repository and report
 * generation. Nearly every method follows one pattern: it opens a PermissionsServiceHelper from
 * the token and begins a transaction. It then passes helper.Transaction to a ForwardPath,
 * ReportingRepository, ReportingRepositoryAdmin or ProcessAplications call, commits, and returns
 * the result. CommitTran is reached only when the work before it returns without throwing. The two
 * report-producing methods first go through GetActiveScriptSafe, which makes sure an active script
 * exists, then compile that script's source before running it. GetActiveScriptSafe does not open
 * or commit anything itself; it relies on the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriveTor.ASM.DataLayer;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using ForwardPathSharedOutput;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class ReportAdmin
    {
        /// <summary>
        /// Runs TestForwardPathCompile for the given selection inside one transaction; the
        /// ForwardPathReportOutput created below is only a placeholder that the call's return value
        /// replaces.
        /// </summary>
        public static ForwardPathReportOutput TestForwardPath(string token, int? selectionId)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                ForwardPathReportOutput result = new ForwardPathReportOutput();

                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();

                
                // The session token goes to the compile call as well as to the helper, so the test
                // runs with the same token that opened the session.
                result = fwObject.TestForwardPathCompile(helper.Transaction,token,selectionId);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// This regenerates the reporting repository, after you've upgraded or changed the underlying schema
        /// </summary>
        /// <param name="token">Session token reference</param>
        /// <returns>Diagnostic about the regeneration process</returns>
        public static string RegenerateReportingRepository(string token)
        {
            // Unlike the other methods, this one begins and commits no transaction; the helper
            // itself goes to ReportExtractor, so any transaction handling is left to that call.
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                return BusinessLogic.ReportExtractor.RegenerateReportingRepository(helper);
            }
        }

        /// <summary>
        /// This regenerates the reporting repository, after you've upgraded or changed the underlying schema
        /// </summary>
        /// <param name="token">Session token reference</param>
        /// <returns>Diagnostic about the regeneration process</returns>
        public static string RegenerateReportingRepository(string token, int[] moduleIds)
        {
            // Same as the overload above, but the moduleIds array is passed through to
            // ReportExtractor with the helper.
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                return BusinessLogic.ReportExtractor.RegenerateReportingRepository(helper, moduleIds);
            }
        }

        /// <summary>
        /// Checks the definition supplied in fwitem rather than a stored script, and returns the
        /// compile result from VerifyForwardPathLogicDefinition.
        /// </summary>
        public static ForwardPathCompileResult VerifyForwardPathLogic(string token, ForwardPathItem fwitem)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                ForwardPathCompileResult result = null;
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                result = fwObject.VerifyForwardPathLogicDefinition(helper.Transaction, fwitem);
                helper.CommitTran();
                return result;
            }
        }

        public static List<ForwardPathSampleApplication> GenerateSampleForwardPath(string token, int? selectionId)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                List<ForwardPathSampleApplication> result = null;
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                result = fwObject.GenerateSampleForwardPath(helper.Transaction, selectionId);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Validates the repository and returns nothing, so the only signal of failure is an
        /// exception from ValidateRepository.
        /// </summary>
        public static void ValidateReportingRepository(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                // Asks for the Long transaction length, which this class also uses for the
                // repository refresh below.
                helper.BeginTran(Transaction.TransactionLengthEnum.Long);

                ReportingRepository repos = new ReportingRepository();
                repos.ValidateRepository(helper.Transaction, false);
                helper.CommitTran();
            }
        }

        /// <summary>
        /// Returns the active forward path script using the caller's open transaction. If none is
        /// active, it makes the first stored script active. For example, with no active script and
        /// stored items [A, B], A is set active and then returned. With no stored items it throws
        /// ApplicationException, so the caller's CommitTran is never reached.
        /// </summary>
        public static ForwardPathItem GetActiveScriptSafe(Transaction transaction)
        {
            ForwardPath fwObject = new ForwardPath();
            ForwardPathItem activeScript = fwObject.GetActiveScript(transaction);
            if (activeScript == null)
            {
                // first time someone has run a report - set the first script in the
                // list as active by default
                List<ForwardPathItem> all = fwObject.RetrieveAllForwardPathItems(transaction);
                if (all.Any())
                {
                    fwObject.SetActiveScript(transaction, all.First());
                }
                else 
                {
                    throw new ApplicationException("Can not set active script");
                }
                // The active script is read again from storage rather than returning all.First(),
                // so the caller gets whatever GetActiveScript reports after SetActiveScript has
                // run.
                activeScript = fwObject.GetActiveScript(transaction);
            }
            return activeScript;
        }

        /// <summary>
        /// Builds a report for a single application's details using the active script. The script
        /// source is compiled on each call, and the cached image and pre-image tables are passed
        /// through unchanged.
        /// </summary>
        public static ForwardPathReportOutput GetForwardPathResult(string token, List<ForwardPathGenericObject> applicationdetails, ForwardPathScriptProperties scriptproperties, System.Data.DataTable cachedImagedata, System.Data.DataTable cachedPreimagedata, int? selectionId)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                ForwardPathReportOutput result = null;

                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                
                // Throws before any report work starts when no script is stored at all.
                var activeScript = GetActiveScriptSafe(helper.Transaction);

                // The compiled logic is passed into the report call together with activeScript, so
                // both come from the same script.
                ForwardPathLogic compiled = fwObject.ObtainCompiledLogicInstance(activeScript.Sourcecode);
                result = fwObject.GetForwardPathReport(helper.Transaction, compiled, activeScript, applicationdetails, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Same flow as GetForwardPathResult, but for a list of applications, each given as its own
        /// list of ForwardPathGenericObject; the whole batch runs under one transaction and one
        /// compiled script.
        /// </summary>
        public static ForwardPathResult GetForwardPathResultForApplicationList(string token, List<List<ForwardPathGenericObject>> applications, ForwardPathScriptProperties scriptproperties, System.Data.DataTable cachedImagedata, System.Data.DataTable cachedPreimagedata, int? selectionId)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();

                var activeScript = GetActiveScriptSafe(helper.Transaction);

                ForwardPathLogic compiled = fwObject.ObtainCompiledLogicInstance(activeScript.Sourcecode);
                ForwardPathResult result = fwObject.GetForwardPathReportForApplicationList(helper.Transaction, compiled, activeScript, applications, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
                
                helper.CommitTran();
                return result;
            }

        }

        public static ForwardPathScriptProperties GetForwardPathActiveScriptProperties(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                ForwardPathScriptProperties result = null;
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                result = fwObject.GetForwardPathActiveScriptProperties(helper.Transaction);
                helper.CommitTran();
                return result;
            }
        }

        public static List<ForwardPathNodeCollection> GetForwardPathObjectProperties(string token, int? selectionId)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                
                ForwardPath fwObject = new ForwardPath();
                List <ForwardPathNodeCollection> all = fwObject.GetForwardPathObjectProperties(helper.Transaction, selectionId);

                helper.CommitTran();
                return all;
            }
        }

        /// <summary>
        /// Returns the image data table from ForwardPath.CacheImageData with null as the second
        /// argument. The result can be sent back later as cachedImagedata in GetForwardPathResult.
        /// </summary>
        public static System.Data.DataTable CacheImageData(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                // This empty table is always replaced by the call's return value below.
                System.Data.DataTable result = new System.Data.DataTable();
                ForwardPath fwObject = new ForwardPath();
                result = fwObject.CacheImageData(helper.Transaction, null);

                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Pre-image counterpart of CacheImageData, called with the same null second argument; its
        /// result fits the cachedPreimagedata parameter.
        /// </summary>
        public static System.Data.DataTable CachePreImageData(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                System.Data.DataTable result = new System.Data.DataTable();
                ForwardPath fwObject = new ForwardPath();
                result = fwObject.CachePreImageData(helper.Transaction, null);

                helper.CommitTran();
                return result;
            }
        }

        public static void CreateForwardPathLogicDefinition(string token, ForwardPathItem forwardpathitem)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                fwObject.CreateForwardPathLogicDefinition(helper.Transaction, forwardpathitem);

                helper.CommitTran();
            }
        }

        public static List<ForwardPathItem> RetrieveForwardPathItems(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                List<ForwardPathItem> result = new List<ForwardPathItem>();

                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                result = fwObject.RetrieveAllForwardPathItems(helper.Transaction);
                helper.CommitTran();
                return result;
            }
        }

        public static void UpdateSingleForwardPathDefinition(string token, ForwardPathItem updateditem)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                fwObject.UpdateSingleForwardPathDefinition(helper.Transaction, updateditem);

                helper.CommitTran();
            }
        }

        public static void DeleteSingleForwardPathDefinition(string token, ForwardPathItem itemtodelete)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                fwObject.DeleteSingleForwardPathDefinition(helper.Transaction, itemtodelete);

                helper.CommitTran();
            }
        }

        /// <summary>
        /// Makes the given item the active script. That active script is what GetActiveScriptSafe
        /// and both report methods then compile and run.
        /// </summary>
        public static void SetActiveScript(string token, ForwardPathItem itemtoactivate)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                fwObject.SetActiveScript(helper.Transaction, itemtoactivate);

                helper.CommitTran();
            }
        }

        /// <summary>
        /// Unlike GetActiveScriptSafe, this one never picks a default, so it returns whatever
        /// GetActiveScript gives, which may be null when no script is active.
        /// </summary>
        public static ForwardPathItem GetActiveScript(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                ForwardPathItem result = new ForwardPathItem();
                helper.BeginTran();

                ForwardPath fwObject = new ForwardPath();
                result = fwObject.GetActiveScript(helper.Transaction);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Returns the count or id produced by whichever processing call runs, starting from 0.
        /// When the queue is enabled, load_into_queue chooses between queuing the applications and
        /// processing the item queued_item_id names. When the queue is off, addTaskOnly chooses
        /// between only adding tasks and processing straight away. forceReanalysis reaches only the
        /// last of these paths.
        /// </summary>
        public static int GenerateReport(string token, List<int> rule_module_ids, List<int> sticky_ids, bool load_into_queue, int? queued_item_id, bool useguids, List<string> guid_identifiers, bool addTaskOnly=false, bool forceReanalysis = false)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                int result;
                helper.BeginTran();

                result = 0;
                if (ProcessingQueue.IsQueueEnabled(helper.Transaction))
                {
                    if (load_into_queue == true)
                    {
                        // The sticky ids are turned into application ids inside the same
                        // transaction; the flags true, false are fixed here, so forceReanalysis is
                        // ignored on this path.
                        result = ProcessAplications.ProcessApplications(helper.Transaction, rule_module_ids, ApplicationId.BuildListFromSticky(helper.Transaction, sticky_ids), useguids, guid_identifiers,true,false);
                    }
                    else
                    {
                        // queued_item_id must have a value on this path, because .Value on a null
                        // int? throws InvalidOperationException.
                        result = ProcessAplications.ProcessApplicationsFromQueue(helper.Transaction, token, queued_item_id.Value);
                    }
                }
                else
                {
                    if (addTaskOnly)
                    {
                        // Only tasks are added here; the applications are not processed in this
                        // call.
                        result = ProcessAplications.AddProcessApplications(helper.Transaction, rule_module_ids, ApplicationId.BuildListFromSticky(helper.Transaction, sticky_ids), useguids, guid_identifiers);
                    }
                    else
                    {
                        result = ProcessAplications.ProcessApplications(helper.Transaction, rule_module_ids, ApplicationId.BuildListFromSticky(helper.Transaction, sticky_ids), useguids, guid_identifiers, false, forceReanalysis);
                    }
                }
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Processes the given task ids under one transaction, passing forceReanalysis through to
        /// ProcessApplicationsForAddedTasks.
        /// </summary>
        public static void GenerateReportsForTasks(string token, List<int> taskIds, bool forceReanalysis)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                ProcessAplications.ProcessApplicationsForAddedTasks(helper.Transaction, taskIds, forceReanalysis);
                helper.CommitTran();
            }
        }

        /// <summary>
        /// Refreshes all report queries for the changed applications, acting as the authenticated
        /// user and using a Long transaction.
        /// </summary>
        public static void RefreshReportingRepositoryDueToApplicationChange(string token, int[] app_sids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran(Transaction.TransactionLengthEnum.Long);
                User user = new AuthenticatedUser().GetUser(helper.Transaction);
                ReportingRepositoryAdmin repos = new ReportingRepositoryAdmin(helper.Transaction, user);
                // Copies the array into a list; a null app_sids makes this constructor throw
                // ArgumentNullException before any refresh starts.
                List<int> app_ids = new List<int>(app_sids);
                // ReportQueries.AllReports chooses every report query, and the third argument is
                // passed as null.
                repos.RefreshDueToApplicationChange(app_ids, ReportingRepositoryAdmin.ReportQueries.AllReports, null);
                helper.CommitTran();
            }
        }

    }



}
