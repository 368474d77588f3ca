/*
 * Regenerates and reads the per-module reporting-repository tables inside one shared Transaction.
 * The RefreshDueTo* entry points use embedded SQL resources to find the applications, rule modules
 * and OS images a change touches. They then swap the selection-table rows for those applications
 * in, call SaveAnalysisResultsToReportingRepository and put the earlier rows back. The save keeps
 * only licensed, active modules, loads deprecated image mappings and uploads axis mappings under a
 * new GUID. It then runs each requested report's SQL once per module and per matching OS image or
 * pre/post image pair. The Fill* methods execute stored procedures into a DataSet, first
 * regenerating interoperability data when it is out of date, and the Get*Rags* methods map
 * repository rows into RAG objects. Most writes reuse or replace the transaction's single
 * DBL_Transaction.Cmd, so one save's command text lasts only until the next.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Reporting;
using System.Data.Common;
using System.Data;

using BriveTor.ASM.Common.Tuples.Generic;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Holds four pieces of state: the transaction every query runs in, the acting user and their
    /// id, the module-to-OS dependency list loaded once at construction, and an optional processing
    /// task that receives progress text.
    /// </summary>
    public class ReportingRepositoryAdmin
    {
        /// <summary>
        /// Each base member is a separate bit, so callers can OR them together and
        /// SaveAnalysisResultsToReportingRepository tests bits one by one. Only eight bits are
        /// tested there. The group, pie-chart and estate sub-reports run inside the methods of
        /// their parent report rather than through their own bits.
        /// </summary>
        [Flags]
        public enum ReportQueries
        {
            ApplicationSummary = 0x1,
            AssessmentByAction = 0x2,
            AssessmentByActionGroup = 0x4,
            AssessmentByApplication = 0x8,
            AssessmentByApplicationGroup = 0x10,
            EstatePieChart = 0x20,
            EstateSummaryTable = 0x40,
            EstateView = 0x80,
            OverviewChartData = 0x100,
            OverviewSummary = 0x200,
            OverviewSummaryGroup = 0x400,
            PieCharts = 0x800,
            PivotAction = 0x1000,
            PivotIssues = 0x2000,
            /// <summary>
            /// Worked value: 0x2|0x4|0x8|0x10|0x100|0x200|0x400|0x800 = 0xF1E.
            /// </summary>
            OverviewReport = AssessmentByAction | AssessmentByActionGroup | AssessmentByApplication | AssessmentByApplicationGroup | OverviewChartData |
                             OverviewSummary | OverviewSummaryGroup | PieCharts,
            /// <summary>
            /// 0x20|0x40|0x80 = 0xE0. Only the EstateView bit among these is tested when saving,
            /// and that one run also writes the pie-chart and summary-table data.
            /// </summary>
            EstateViewReport = EstatePieChart | EstateSummaryTable | EstateView,
            /// <summary>
            /// 0x1|0x1000|0x2000 = 0x3001.
            /// </summary>
            AllPivotReports = ApplicationSummary | PivotAction | PivotIssues,
            AllAssessmentReports = AssessmentByAction | AssessmentByActionGroup | AssessmentByApplication | AssessmentByApplicationGroup | PieCharts,
            /// <summary>
            /// 0xF1E|0xE0|0x3001 = 0x3FFF, every one of the fourteen single-bit members.
            /// </summary>
            AllReports = OverviewReport | EstateViewReport | AllPivotReports,
            ALL_QUERIES = AllReports // the configuration wizard's name
        }

        #region fields

        /// <summary>
        /// Compared against module identifiers throughout. A match switches on per-user SQL filters
        /// in AddRepositoryReplaceables, skips the group queries, and makes
        /// SaveApplicationToRepository return without writing.
        /// </summary>
        private const string InteroperabilityRuleModule = "InteroperabilityRuleModule";

        /// <summary>
        /// Shared by every query this instance issues, including the static helpers it passes it
        /// to.
        /// </summary>
        private readonly Transaction _tran;
        /// <summary>
        /// Copied from user.DELEntity at construction and substituted into the {USER_ID}
        /// placeholders.
        /// </summary>
        private readonly int user_id;
        private readonly User user;
        /// <summary>
        /// Loaded once by the constructors and read by both OS-dependency save loops; later changes
        /// in the database are not seen by this instance.
        /// </summary>
        private List<ModuleOSDependancyItem> moduleOSDependancies;
        private readonly ProcessingTask _processingTask;
        /// <summary>
        /// True only when the second constructor received a non-null task. It gates every progress
        /// write.
        /// </summary>
        private bool _processingTaskAvailable;

        #endregion

        #region constructors

        /// <summary>
        /// Without a processing task, progress updates are skipped. The dependency list is loaded
        /// here, so the transaction must already be usable.
        /// </summary>
        public ReportingRepositoryAdmin(Transaction _tran, User user)
        {
            this.user = user;
            this._tran = _tran;
            user_id = user.DELEntity.user_id;
            DetermineAndStoreModuleOSDependancies();
        }

        /// <summary>
        /// The dependency list is loaded before the task is stored. Availability is then derived
        /// from the task being non-null.
        /// </summary>
        public ReportingRepositoryAdmin(Transaction _tran, User user, ProcessingTask processingTask)
        {
            this.user = user;
            this._tran = _tran;
            user_id = user.DELEntity.user_id;
            DetermineAndStoreModuleOSDependancies();
            this._processingTask = processingTask;
            checkIfProcessingTaskIsAvailable(processingTask);
        }
        #endregion

        /// <summary>
        /// Only ever sets the flag. A null task leaves it at its default of false.
        /// </summary>
        private void checkIfProcessingTaskIsAvailable(ProcessingTask processingTask)
        {
            if (processingTask != null)
            {
                _processingTaskAvailable = true;
            }
        }

        /// <summary>
        /// Writes both text fields, sets the status to the Running id and the result text to
        /// "Completed", and stamps the end time as UTC now before pushing the update. Each report
        /// step calls this, so the end time moves forward with every step.
        /// </summary>
        private void updateProcessingTaskStatus(string major, string minor)
        {
            if (_processingTaskAvailable)
            {
                _processingTask.DELEntity.task_status_id = prod_task_status.Running(_tran);
                _processingTask.DELEntity.major_text = major;
                _processingTask.DELEntity.minor_text = minor;
                _processingTask.DELEntity.result = "Completed";
                _processingTask.DELEntity.end = DateTime.Now.ToUniversalTime();
                _processingTask.UpdateProgress();
            }
        }


        /// <summary>
        /// Replaces the cached list with a fresh read from the transaction.
        /// </summary>
        private void DetermineAndStoreModuleOSDependancies()
        {
            moduleOSDependancies = RuleModule.GetModuleOSFamilies(_tran);
        }

        /// <summary>
        /// Reads the dependency list again rather than using the cache. It returns true only when
        /// the module has zero post-OS items. A null list or any post-OS item gives false.
        /// </summary>
        private bool IsOSModule(RuleModule rule_module)
        {
            List<ModuleOSDependancyItem> moduleOSDependancies = RuleModule.GetModuleOSFamilies(_tran);
            List<ModuleOSDependancyItem> OSDependants = GetModulePostOSDependancy(moduleOSDependancies, rule_module);

            if (OSDependants == null || OSDependants.Count > 0) return false;

            return true;
        }

        /// <summary>
        /// Regenerates all reports for the given modules and one application. It collects the
        /// module ids and the application's sticky id, asks the database which images those modules
        /// affect for that application, swaps the selection to that single application, saves, and
        /// restores the selection.
        /// </summary>
        public void RefreshDueToJournalChange(List<RuleModule> rule_modules, ApplicationId application_id, int? selectionId = null)
        {
            List<int> ret_val_app_ids = new List<int>();
            List<int> guidelines_processed = new List<int>();
            List<int> image_id_list = new List<int>();

            foreach (RuleModule ruleModule in rule_modules)
                guidelines_processed.Add(ruleModule.DELEntity.rule_module_id);

            // The sticky id is the form the repository tables and the selection table key on.
            int sticky_app_id = (int)application_id.GetSticky(_tran);

            if (!ret_val_app_ids.Contains(sticky_app_id))
                ret_val_app_ids.Add(sticky_app_id);

            //Determine the image ids of which state has changed
            string moduleIds = string.Join(",", guidelines_processed.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
            // Invariant culture keeps the ids free of group separators. For example modules 3 and
            // 7 with sticky app 42 give "3,7" and "42" for the two placeholders below.
            string appSids = string.Join(",", ret_val_app_ids.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
            string query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.GetImagesAffectedByModulesOfApplications.sql");
            query = query.Replace("{MODULE_IDS}", moduleIds);
            query = query.Replace("{APP_SIDS}", appSids);
            DataTable impacted_images = new DataTable();
            // If the provider returns no adapter, the table stays empty. The save then still runs,
            // with no image ids.
            DbDataAdapter usqlAdapter = this._tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();

            if (usqlAdapter != null)
            {
                usqlAdapter.SelectCommand = this._tran.CreateCommand();
                usqlAdapter.SelectCommand.CommandText = query;
                usqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
                usqlAdapter.Fill(impacted_images);
            }

            // A row's PreImage is read only when its PostImage is present, and duplicates are
            // skipped. Rows (Post 12, Pre 5) and (Post 12, Pre empty) yield [12, 5].
            foreach (DataRow r in impacted_images.Rows)
            {
                var postImage = r["PostImage"].ToString();
                if (!string.IsNullOrEmpty(postImage))
                {
                    // int.Parse throws FormatException if the column text is not an integer.
                    int imageid = int.Parse(postImage);
                    if (!image_id_list.Contains(imageid))
                        image_id_list.Add(imageid);

                    var preImage = r["PreImage"].ToString();
                    if (!string.IsNullOrEmpty(preImage))
                    {
                        int preimageId = int.Parse(preImage);
                        if (!image_id_list.Contains(preimageId))
                            image_id_list.Add(preimageId);
                    }
                }
            }

            if (ret_val_app_ids.Count == 0) return;

            // The selection id is resolved once here, so the swap and the restore work on the same
            // selection.
            if (selectionId == null)
            {
                selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
            }

            // The returned rows are the selection's previous contents. They are passed back to
            // RevertApplicationSelection below.
            var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);

            // With no modules the selection is still swapped and restored, but nothing is
            // regenerated.
            if (rule_modules.Count > 0)
                SaveAnalysisResultsToReportingRepository(rule_modules.ToArray(),
                    image_id_list, ReportQueries.AllReports, null);

            // Runs only if the save returns normally. An exception from the save skips this
            // restore.
            RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);

        }

        /// <summary>
        /// Maps each application to its sticky id and joins them with commas. The ids are formatted
        /// with the current culture, unlike the invariant-culture lists elsewhere.
        /// </summary>
        private static string csvOfApps(List<Application> aListOfApplications, Transaction tran)
        {
            List<int> sticky_app_ids = new List<int>();

            foreach (Application application in aListOfApplications)
            {
                sticky_app_ids.Add((int)application.ApplicationId.GetSticky(tran));
            }

            string sarray = string.Join(",", sticky_app_ids.Select(x => x.ToString()).ToArray());

            return sarray;
        }

        /// <summary>
        /// Empties the selection first so the restored rows are not added on top of the temporary
        /// ones. Each saved row is then re-created. A null array makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        private void RevertApplicationSelection(prod_product_user_selected_application[] previouslySelectedApplications, int selectionId)
        {
            TruncateSelectedAppsTable(selectionId);
            foreach (prod_product_user_selected_application t in previouslySelectedApplications)
            {
                t.Create(_tran);
            }
        }

        /// <summary>
        /// Returns the selection's old rows and inserts one row per distinct id: [4, 4, 9] inserts
        /// two rows. A null id list changes nothing and returns null.
        /// </summary>
        private prod_product_user_selected_application[] ReplaceSelectedAppsWith(List<int> sids, int selectionId)
        {
            if (sids != null)
            {
                //store prev selection, truncating as well
                prod_product_user_selected_application[] previouslySelectedApplications =
                    TruncateSelectedAppsTable(selectionId);

                //(re-)insert selected apps
                foreach (int id in sids.Distinct())
                {
                    new prod_product_user_selected_application
                    {
                        // New rows carry this instance's user id. The truncation lookup filters
                        // only on selection_id, so rows of every user in that selection are
                        // removed, and the old ones come back on revert.
                        user_id = this.user.DELEntity.user_id,
                        application_id = id,
                        selection_id = selectionId
                    }.Create(_tran);
                }
                return previouslySelectedApplications;
            }
            return null;
        }

        /// <summary>
        /// Reads every row of the selection and copies the array before deleting each row from the
        /// database. The caller gets the copy, which RevertApplicationSelection later re-creates.
        /// </summary>
        private prod_product_user_selected_application[] TruncateSelectedAppsTable(int selectionId)
        {
            prod_product_user_selected_application newstuff = new prod_product_user_selected_application();
            prod_product_user_selected_application[] previouslySelectedApplications =
                newstuff.LookupWhere(_tran, BriveTor.ASM.DataLayer.BaseLayer.ClauseBuilder.MakeClause<prod_product_user_selected_application>(a => a.selection_id == selectionId));

            prod_product_user_selected_application[] aCopyOfpreviouslySelectedApplications =
                new prod_product_user_selected_application[previouslySelectedApplications.Length];

            previouslySelectedApplications.CopyTo(aCopyOfpreviouslySelectedApplications, 0);

            for (int i = 0; i < previouslySelectedApplications.Length; i++)
            {
                previouslySelectedApplications[i].Delete(_tran);
            }
            return aCopyOfpreviouslySelectedApplications;
        }


        /// <summary>
        /// Looks up each id through Platform.GetImage. Ids with no image are dropped, and repeats
        /// are skipped by OSImageItem's equality, so the result keeps the order of first
        /// appearance.
        /// </summary>
        public List<OSImageItem> GetImagesFromImageIDs(List<int> image_id_list)
        {
            List<OSImageItem> impacted_images = new List<OSImageItem>();
            foreach (int image_id in image_id_list)
            {
                var image = Platform.GetImage(image_id, _tran);
                if (image != null && !impacted_images.Contains(image))
                {
                    impacted_images.Add(image);
                }
            }
            return impacted_images;
        }



        /// <summary>
        /// Central writer. It resolves the selection, filters modules to licensed and active ones,
        /// and loads deprecated pre/post mappings for the images. It then uploads axis mappings and
        /// runs each requested report. ApplicationSummary runs once overall. The six per-module
        /// reports go through the OS-dependency loop, and the overview summary runs last, across
        /// all modules together.
        /// </summary>
        public void SaveAnalysisResultsToReportingRepository(RuleModule[] rule_modules, List<int> images,
                                                             ReportQueries generateWhichReports, int? selectionId = null)
        {

            if (selectionId == null)
            {
                selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
            }

            // Each flag needs its own bit. EstateViewReport (0xE0) sets only doEstateView here,
            // and AllReports (0x3FFF) sets all eight.
            bool doOverviewChart = (generateWhichReports & ReportQueries.OverviewChartData) == ReportQueries.OverviewChartData;
            bool doEstateView = (generateWhichReports & ReportQueries.EstateView) == ReportQueries.EstateView;
            bool doPivotAction = (generateWhichReports & ReportQueries.PivotAction) == ReportQueries.PivotAction;
            bool doPivotIssue = (generateWhichReports & ReportQueries.PivotIssues) == ReportQueries.PivotIssues;
            bool doAssessByApp = (generateWhichReports & ReportQueries.AssessmentByApplication) == ReportQueries.AssessmentByApplication;
            bool doAssessByAction = (generateWhichReports & ReportQueries.AssessmentByAction) == ReportQueries.AssessmentByAction;
            bool doOverviewSummary = (generateWhichReports & ReportQueries.OverviewSummary) == ReportQueries.OverviewSummary;
            bool doAppSummar = (generateWhichReports & ReportQueries.ApplicationSummary) == ReportQueries.ApplicationSummary;

            RefreshRuleInformation();

            // Only these filtered modules reach the per-module queries. A module that is
            // unlicensed or inactive produces no rows even when passed in.
            List<RuleModule> licensedRuleModules = GetLicensedRuleModules(_tran, rule_modules);
            List<DeprecatedMappingItem> deprecatedMappings = GetDeprecatedMappings(_tran, images);

            // The uploaded mappings are keyed by a new GUID whose Guid property becomes
            // {LICENSE_GUID} in the report SQL. Disposal at the end of the block follows every
            // report in it.
            using (AxisMappings axisMappings = new AxisMappings(_tran))
            {
                axisMappings.UploadAssessmentMappings(Guid.NewGuid().ToString());

                // Takes no module, image or user arguments, so it runs once regardless of how many
                // modules were passed.
                if (doAppSummar)
                {
                    SaveApplicationSummaryToReportingRepository(_tran);
                }
                if (doAssessByApp)
                {
                    // Reports run in a fixed order: by application, by action, overview chart,
                    // pivot action, pivot issues, estate view. Each one finishes all modules
                    // before the next starts.
                    SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, ReportQueries.AssessmentByApplication, axisMappings.Guid, selectionId.Value);
                }
                if (doAssessByAction)
                {
                    SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, ReportQueries.AssessmentByAction, axisMappings.Guid, selectionId.Value);
                }
                if (doOverviewChart)
                {
                    SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, ReportQueries.OverviewChartData, axisMappings.Guid, selectionId.Value);
                }
                if (doPivotAction)
                {
                    SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, ReportQueries.PivotAction, axisMappings.Guid, selectionId.Value);
                }
                if (doPivotIssue)
                {
                    SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, ReportQueries.PivotIssues, axisMappings.Guid, selectionId.Value);
                }
                if (doEstateView)
                {
                    SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, ReportQueries.EstateView, axisMappings.Guid, selectionId.Value);
                }

                // Sent whenever this point is reached, even when the overview summary bit is not
                // set.
                updateProcessingTaskStatus("Saving summary reporting data", "Saving report data");
                if (doOverviewSummary)
                {
                    // Gets the whole licensed list at once, because the summary SQL builds one
                    // IN-list of module identifiers.
                    SaveOverviewSummaryToReportingRepository(_tran, licensedRuleModules, user_id, deprecatedMappings, images, selectionId.Value);
                }
            }
        }

        /// <summary>
        /// Writes repository rows for one application through the add_application_to_repository
        /// procedure, then regenerates the overview summary. For that step the default selection is
        /// filled with every application this user can see. A null image list throws in the Select.
        /// </summary>
        public void AddApplicationToRepository(RuleModule[] rule_modules, List<OSImageItem> osimages, int applicationID)
        {
            List<int> images = osimages.Select(osimage => osimage.Imageid).ToList();

            RefreshRuleInformation();

            List<RuleModule> licensedRuleModules = GetLicensedRuleModules(_tran, rule_modules);
            List<DeprecatedMappingItem> deprecatedMappings = GetDeprecatedMappings(_tran, images);

            using (AxisMappings axisMappings = new AxisMappings(_tran))
            {
                axisMappings.UploadAssessmentMappings(Guid.NewGuid().ToString());
                // Uses the same post-OS family matching as the report loop, but calls the stored
                // procedure instead of running report SQL.
                AddApplicationToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, applicationID);
            } // using(AxisMappings a

            //Generate rows in repository_overview.
            //We're going to do this by swapping in all apps that this user can see, then call
            //SaveAnalysisResultsToReportingRepository to write the changes
            using (UserSelectedApplications userSelectedApplications = new UserSelectedApplications(GetDefaultAppSelection()))
            {
                userSelectedApplications.SwapInAllApps(_tran, user_id);
                // Receives the unfiltered module array. SaveAnalysisResultsToReportingRepository
                // applies the licence filter again, and with only OverviewSummary set it runs just
                // the progress update and the summary.
                SaveAnalysisResultsToReportingRepository(rule_modules, images, ReportQueries.OverviewSummary);
            }
        }

        /// <summary>
        /// Same per-application write as AddApplicationToRepository without the overview summary
        /// step, leaving repository_overview as it was.
        /// </summary>
        public void AddApplicationToRepositoryWithNoRepoUpdate(RuleModule[] rule_modules, List<OSImageItem> osimages, int applicationID)
        {
            List<int> images = osimages.Select(osimage => osimage.Imageid).ToList();

            RefreshRuleInformation();

            List<RuleModule> licensedRuleModules = GetLicensedRuleModules(_tran, rule_modules);
            List<DeprecatedMappingItem> deprecatedMappings = GetDeprecatedMappings(_tran, images);

            using (AxisMappings axisMappings = new AxisMappings(_tran))
            {
                axisMappings.UploadAssessmentMappings(Guid.NewGuid().ToString());
                AddApplicationToReportingRepositoryWithOSDependancyChecking(licensedRuleModules, deprecatedMappings, images, applicationID);
            } // using(AxisMappings a

        }


        /// <summary>
        /// A module with no post-OS items gets one call with both image ids null. Otherwise, for
        /// each post-OS family item, it calls once per deprecated mapping whose PostOSName equals
        /// the family and once per image of that family. For family F, images [10, 11] where only
        /// 11 is F, and mapping (5, 11, F), the calls are (5, 11) and (null, 11).
        /// </summary>
        public void AddApplicationToReportingRepositoryWithOSDependancyChecking(List<RuleModule> licensedRuleModules, List<DeprecatedMappingItem> deprecatedMappings, List<int> images, int applicationID)
        {
            foreach (RuleModule ruleModule in licensedRuleModules)
            {
                var osdependantModules = GetModulePostOSDependancy(moduleOSDependancies, ruleModule);

                if (osdependantModules == null || osdependantModules.Count == 0)
                {
                    SaveApplicationToRepository(ruleModule, _tran, null, null, applicationID);
                    continue;
                }

                foreach (ModuleOSDependancyItem dependancyItem in osdependantModules)
                {
                    foreach (DeprecatedMappingItem item in deprecatedMappings)
                    {
                        // For modules whose product equals this fixed name, the mapping loop is
                        // left at once. Those modules get no pre/post pair rows but still get the
                        // per-image rows below.
                        if (ruleModule.DELEntity.product == "WebApp Compatibility Manager") break;

                        if (dependancyItem.FamilyName == item.PostOSName)
                            SaveApplicationToRepository(ruleModule, _tran, item.PreImageId, item.PostImageId, applicationID);
                    }

                    foreach (int image in images)
                    {
                        // One database lookup per image per dependency item. A module with two
                        // post-OS items and three images makes six lookups.
                        string imageOSFamily = snap_image.GetImageOSFamily(_tran, image);
                        if (dependancyItem.FamilyName == imageOSFamily)
                            SaveApplicationToRepository(ruleModule, _tran, null, image, applicationID);
                    }
                }
            }
        }

        /// <summary>
        /// Per module, it runs the chosen report once with no images if the module has no post-OS
        /// items. Otherwise it runs the report for each matching pre/post mapping and each image
        /// whose OS family matches a post-OS item. An image matching the family of two items runs
        /// twice.
        /// </summary>
        private void SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(List<RuleModule> licensedRuleModules, List<DeprecatedMappingItem> deprecatedMappings, List<int> images, ReportQueries reportQuery, string licenseGuid, int selectionId)
        {
            foreach (RuleModule ruleModule in licensedRuleModules)
            {
                // The helper returns a list from ToList, which is empty rather than null when
                // nothing matches.
                var osdependantModules = GetModulePostOSDependancy(moduleOSDependancies, ruleModule);

                if (osdependantModules.Count == 0)
                {
                    RunReportQuery(reportQuery, ruleModule, _tran, null, null, licenseGuid, selectionId);
                    continue;
                }

                foreach (ModuleOSDependancyItem dependancyItem in osdependantModules)
                {
                    // Recomputed for every post-OS item even though it depends only on the module.
                    var listOfPreOSDependancies = GetModulePreOSDependancies(moduleOSDependancies, ruleModule);

                    foreach (ModuleOSDependancyItem preOSDependancy in listOfPreOSDependancies)
                    {
                        foreach (DeprecatedMappingItem item in deprecatedMappings)
                        {

                            // Three conditions must hold: the mapping's pre image is the pre-OS
                            // item's image, the post-OS item names this module, and its image is
                            // the mapping's post image. Pre item image 5, post item image 11 and
                            // mapping (5, 11) gives one run with (5, 11).
                            if (item.PreImageId == preOSDependancy.ImageID &&
                                dependancyItem.ModuleName == ruleModule.DELEntity.name &&
                                dependancyItem.ImageID == item.PostImageId)
                                RunReportQuery(reportQuery, ruleModule, _tran,
                                               item.PreImageId, item.PostImageId, licenseGuid, selectionId);
                        }
                    }

                    foreach (int image in images)
                    {
                        string imageOSFamily = snap_image.GetImageOSFamily(_tran, image);
                        if (dependancyItem.FamilyName == imageOSFamily)
                            RunReportQuery(reportQuery, ruleModule, _tran, null, image, licenseGuid, selectionId);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches to one report writer and posts its progress label first. Only the six values
        /// below are handled. Any other value, including composites such as AllReports, falls to
        /// default and writes nothing.
        /// </summary>
        private void RunReportQuery(ReportQueries reportQuery, RuleModule ruleModule, Transaction tran, int? pre_image_id, int? image_id, string licenseGuid, int selectionId)
        {
            switch (reportQuery)
            {
                case ReportQueries.AssessmentByAction:
                    updateProcessingTaskStatus(string.Format("Saving {0} reporting data", ReportExportNames.Constants.ActionView), "Saving report data");
                    SaveAssessmentByActionReportForModule(ruleModule, _tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
                    break;
                case ReportQueries.AssessmentByApplication:
                    updateProcessingTaskStatus(string.Format("Saving {0} reporting data", ReportExportNames.Constants.IssueView), "Saving report data");
                    SaveAssessmentByApplicationReportForModule(ruleModule, _tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
                    break;
                case ReportQueries.PivotAction:
                    updateProcessingTaskStatus(string.Format("Saving {0} reporting data", ReportExportNames.Constants.PivotActions), "Saving report data");
                    SavePivotActionReportForModule(ruleModule, _tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
                    break;
                case ReportQueries.PivotIssues:
                    updateProcessingTaskStatus(string.Format("Saving {0} reporting data", ReportExportNames.Constants.PivotIssues), "Saving report data");
                    SavePivotIssueReportForModule(ruleModule, _tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
                    break;
                case ReportQueries.EstateView:
                    updateProcessingTaskStatus(string.Format("Saving {0} reporting data", ReportExportNames.Constants.EstateView), "Saving report data");
                    SaveEstateViewReportForModule(ruleModule, _tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
                    break;
                case ReportQueries.OverviewChartData:
                    updateProcessingTaskStatus(string.Format("Saving {0} reporting data", ReportExportNames.Constants.Overview), "Saving report data");
                    SaveOverviewChartDataForModule(ruleModule, _tran, user_id, pre_image_id, image_id, selectionId);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Post-OS items are those with pre_os false that belong to this module's id.
        /// </summary>
        private static List<ModuleOSDependancyItem> GetModulePostOSDependancy(List<ModuleOSDependancyItem> moduleOSDependancies, RuleModule ruleModule)
        {
            return moduleOSDependancies.Where(o => (o.ModuleID == ruleModule.DELEntity.rule_module_id && !o.pre_os)).ToList();
        }

        /// <summary>
        /// Counterpart of the post-OS filter above, keeping the pre_os items instead.
        /// </summary>
        private static List<ModuleOSDependancyItem> GetModulePreOSDependancies(List<ModuleOSDependancyItem> moduleOSDependancies, RuleModule ruleModule)
        {
            return moduleOSDependancies.Where(o => (o.ModuleID == ruleModule.DELEntity.rule_module_id && o.pre_os)).ToList();
        }

        private void RefreshRuleInformation()
        {
        }

        /// <summary>
        /// ensure the logic in here is mirrored where necessary in get_overview_summary stored proc (IsDeprecated/IsMigrating/IsAlwaysOn override cases)
        /// </summary>
        /// <param name="tran"></param>
        private void SaveOverviewSummaryToReportingRepository(Transaction tran, List<RuleModule> licensedRuleModules, int user_id, List<DeprecatedMappingItem> deprecatedMappings, List<int> images, int selectionId)
        {
            // Each identifier is wrapped in single quotes for an SQL IN-list: identifiers A and B
            // give "'A','B'".
            string[] moduleIdentifiers = new string[licensedRuleModules.Count];
            for (int i = 0; i < licensedRuleModules.Count; i++)
            {
                moduleIdentifiers[i] = string.Format("'{0}'", licensedRuleModules[i].DELEntity.identifier);
            }
            string moduleIdentifierCsv = string.Join(",", moduleIdentifiers);
            // An empty module list would leave an empty IN-list, so the literal 'arm.identifier'
            // is substituted instead.
            moduleIdentifierCsv = (moduleIdentifierCsv.Length == 0) ? "'arm.identifier'" : moduleIdentifierCsv;
            // The image-independent summary always runs. The image-specific runs follow only when
            // images were passed.
            SaveOverviewSummaryReport(moduleIdentifierCsv, tran, user_id, null, null, selectionId);
            // With no images the deprecated mappings are skipped too. Mappings for two pairs and
            // images [11, 12] give one base run, two pair runs and two single-image runs.
            if (images.Count > 0)
            {

                foreach (DeprecatedMappingItem item in deprecatedMappings)
                {
                    SaveOverviewSummaryReport(moduleIdentifierCsv, tran, user_id, item.PreImageId, item.PostImageId, selectionId);
                }

                foreach (int imageID in images)
                {
                    SaveOverviewSummaryReport(moduleIdentifierCsv, tran, user_id, null, imageID, selectionId);
                }
            }
        }


        /// <summary>
        /// Builds one SELECT per dynamic column from the stub, joined by UNION ALL, then runs the
        /// summary SQL and the group SQL as separate commands. The group SQL receives the shared
        /// placeholders but not the union or licensed-module ones.
        /// </summary>
        private static void SaveOverviewSummaryReport(string moduleIdentifiers, Transaction tran, int userID, int? preImageID, int? imageID,
                                                      int selectionId)
        {
            StringBuilder sb = new StringBuilder();
            RepositoryOverviewDataSet.DynamicColumnDataTable dynamicColumns = repository_overview.GetDynamicColumns(tran);
            string assessmentTableUnionStub = repository_overview.AssessmentTableUnionStub();
            foreach (RepositoryOverviewDataSet.DynamicColumnRow c in dynamicColumns)
            {
                // The separator goes only between stubs. Three columns give stub, UNION ALL, stub,
                // UNION ALL, stub.
                if (sb.Length > 0)
                    sb.AppendLine("UNION ALL");
                sb.AppendLine(assessmentTableUnionStub.Replace("{MODULE_IDENTIFIER}", c.Name));
            }

            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.OverviewSummary.sql");
            query = query.Replace("{MODULE_UNION_QUERY}", sb.ToString());
            query = query.Replace("{LICENSED_MODULES}", moduleIdentifiers);
            // A null identifier takes the non-interop branch, and the licence GUID placeholder is
            // cleared.
            AddRepositoryReplaceables(ref query, null, userID, preImageID, imageID, String.Empty, selectionId);
            // A fresh command per statement, so parameters or a stored-procedure type left on Cmd
            // by earlier calls do not carry over.
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();

            query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.OverviewSummaryGroup.sql");
            AddRepositoryReplaceables(ref query, null, userID, preImageID, imageID, String.Empty, selectionId);
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Modules that ReportHelper classes as report-web get the site-map join and a
        /// site-completion column. All others have the same four placeholders removed, so no
        /// placeholder text reaches the database.
        /// </summary>
        private static void AddIEReplaceablesToQueryString(RuleModule rule_module, ref string query)
        {
            // Report Web specification, modify query for report web module/guidline
            if (ReportHelper.IsReportWeb(rule_module.DELEntity.identifier))
            {
                query = Add_IE_Replaceables(query);
            }
            else
            {
                query = Remove_IE_Replaceables(query);
            }
        }

        /// <summary>
        /// Blanks all four markers. Templates must stay valid SQL with these fragments missing.
        /// </summary>
        private static string Remove_IE_Replaceables(string query)
        {
            query = query.Replace("{IE_MODULE_COLUMNS}", "");
            query = query.Replace("{IE_MODULE_GROUP_BY}", "");
            query = query.Replace("{IE_MODULE_JOIN1}", "");
            query = query.Replace("{IE_MODULE_JOIN2}", "");
            return query;
        }
        private static string Add_IE_Replaceables(string query)
        {
            // The two joins target different aliases, s.app_tid and s.application_id, so each
            // template uses whichever marker fits its source columns.
            query = query.Replace("{IE_MODULE_JOIN1}", "LEFT JOIN  [dbo].[iemodule_sitemap] sitemap ON sitemap.app_id = s.app_tid");
            query = query.Replace("{IE_MODULE_JOIN2}", "LEFT JOIN  [dbo].[iemodule_sitemap] sitemap ON sitemap.app_id = s.application_id");
            StringBuilder sb = new StringBuilder();

            string SiteCompletion = "Site Completion";
            // Site completion is cast to text with a percent sign appended, so a stored 75 reads
            // 75%.
            string SqlSitecompletion = "cast(sitemap.site_completion as varchar(10)) + '%' ";
            sb.Append(string.Format("{0} AS '{1}'", SqlSitecompletion, SiteCompletion));
            sb.Append(",");
            // The fragment ends with a comma, so the marker must sit before another column in the
            // select list. The group-by fragment below has the same trailing comma.
            query = query.Replace("{IE_MODULE_COLUMNS}", sb.ToString());

            StringBuilder sb1 = new StringBuilder();
            sb1.Append(string.Format("{0}", SqlSitecompletion));
            sb1.Append(",");
            query = query.Replace("{IE_MODULE_GROUP_BY}", sb1.ToString());
            return query;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal: O'Neil becomes
        /// O''Neil. A null value stays null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Delegates to OSSnapshot for the pre/post image pairs and their OS names used by the
        /// matching loops.
        /// </summary>
        private static List<DeprecatedMappingItem> GetDeprecatedMappings(Transaction tran, IEnumerable<int> imageIDs)
        {
            return OSSnapshot.RetrieveDeprecatedDeltaMappings(tran, imageIDs);
        }

        /// <summary>
        /// Converts each module through the licence client and keeps the originals whose converted
        /// copy is both licensed and active. ToList runs the lazy Where before the using block
        /// disposes the client, which it needs.
        /// </summary>
        public static List<RuleModule> GetLicensedRuleModules(Transaction tr, IEnumerable<RuleModule> rule_modules)
        {
            using (BriveTor.ASM.Licensing.Client.LicenseClient lic_client = new LicenseClientFactory().GetLicenseClient(tr))
            {
                return
                    rule_modules.Where(
                        mod =>
                        {
                            BriveTor.ASM.BusinessLogic.Objects.RuleModule converted = mod.Convert(lic_client);
                            return converted.Licensed && converted.Active;
                        }).ToList();
            }
        }
        /// <summary>
        /// Runs all six per-module writers in a fixed order for one image pairing.
        /// ApplicationSummary and the overview summary are not included.
        /// </summary>
        private static void SaveModuleReportsToReportingRepository(RuleModule rule_module, Transaction tran, int user_id, int? pre_image_id,
                                                                   int? image_id, string licenseGuid, int selectionId)
        {
            SaveEstateViewReportForModule(rule_module, tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
            SavePivotActionReportForModule(rule_module, tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
            SavePivotIssueReportForModule(rule_module, tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
            SaveAssessmentByApplicationReportForModule(rule_module, tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
            SaveAssessmentByActionReportForModule(rule_module, tran, user_id, pre_image_id, image_id, licenseGuid, selectionId);
            SaveOverviewChartDataForModule(rule_module, tran, user_id, pre_image_id, image_id, selectionId);
        }

        /// <summary>
        /// Runs the action-assessment SQL and, except for the interoperability module, the
        /// action-group SQL. Both run on the existing Cmd with only text and type set, so no new
        /// command is created.
        /// </summary>
        private static void SaveAssessmentByActionReportForModule(RuleModule rule_module, Transaction tran, int user_id, int? preImage, int? image, string licenseGuid, int selectionId)
        {
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.AssessmentByAction.sql");
            AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, preImage, image, licenseGuid, selectionId);
            AddIEReplaceablesToQueryString(rule_module, ref query);
            // Only applications in use with this module's product are passed. Uses for product P
            // with AppSIDs 3 and 8 give "3,8", and no matching uses give an empty list.
            var uses = Synchronisation.GetUses(tran);
            string app_sids = string.Join(",", uses.Where(u => u.ProductIdentifier == rule_module.DELEntity.product)
                                            .Select(u => u.AppSID.ToString(CultureInfo.InvariantCulture)).ToArray());
            query = query.Replace("{LICENSED_APP_SIDS}", app_sids);
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();

            // The interoperability module has no group table, so its group query is skipped.
            if (rule_module.DELEntity.identifier != InteroperabilityRuleModule)
            {
                query = Resource.GetStringResource(
                    "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.AssessmentByActionGroup.sql");
                AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, preImage, image, licenseGuid, selectionId);
                AddIEReplaceablesToQueryString(rule_module, ref query);
                tran.DBL_Transaction.Cmd.CommandText = query;
                tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                tran.DBL_Transaction.Cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Calls add_application_to_repository with four typed input parameters. Parameters are
        /// cleared first because Cmd may still hold those of an earlier call. Null image ids are
        /// sent as DBNull.Value, and the interoperability module returns before any database work.
        /// </summary>
        private static void SaveApplicationToRepository(RuleModule rule_module, Transaction tran, int? preImage, int? image, int applicationID)
        {
            if (rule_module.DELEntity.identifier == InteroperabilityRuleModule) return;

            tran.DBL_Transaction.Cmd.Parameters.Clear();
            tran.DBL_Transaction.Cmd.CommandType = CommandType.StoredProcedure;
            tran.DBL_Transaction.Cmd.CommandText = "[dbo].[add_application_to_repository]";

            var parameter_application_id = tran.DBL_Transaction.Cmd.CreateParameter();
            parameter_application_id.Direction = ParameterDirection.Input;
            parameter_application_id.ParameterName = "@application_id";
            parameter_application_id.DbType = DbType.Int32;
            parameter_application_id.Value = applicationID;
            tran.DBL_Transaction.Cmd.Parameters.Add(parameter_application_id);

            var parameter_pre_image_id = tran.DBL_Transaction.Cmd.CreateParameter();
            parameter_pre_image_id.Direction = ParameterDirection.Input;
            parameter_pre_image_id.ParameterName = "@pre_image_id";
            parameter_pre_image_id.DbType = DbType.Int32;
            if (preImage != null)
                parameter_pre_image_id.Value = preImage.Value;
            else
                parameter_pre_image_id.Value = DBNull.Value;
            tran.DBL_Transaction.Cmd.Parameters.Add(parameter_pre_image_id);

            var parameter_image_id = tran.DBL_Transaction.Cmd.CreateParameter();
            parameter_image_id.Direction = ParameterDirection.Input;
            parameter_image_id.ParameterName = "@image_id";
            parameter_image_id.DbType = DbType.Int32;
            if (image != null)
                parameter_image_id.Value = image.Value;
            else
                parameter_image_id.Value = DBNull.Value;
            tran.DBL_Transaction.Cmd.Parameters.Add(parameter_image_id);

            var parameter_module_identifier = tran.DBL_Transaction.Cmd.CreateParameter();
            parameter_module_identifier.Direction = ParameterDirection.Input;
            parameter_module_identifier.ParameterName = "@module_identifier";
            parameter_module_identifier.DbType = DbType.String;
            parameter_module_identifier.Value = rule_module.DELEntity.identifier;
            tran.DBL_Transaction.Cmd.Parameters.Add(parameter_module_identifier);

            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Same two-step pattern as the action report: the application-assessment SQL, then the
        /// group SQL unless the module is the interoperability one. It reuses the existing Cmd.
        /// </summary>
        private static void SaveAssessmentByApplicationReportForModule(RuleModule rule_module, Transaction tran, int user_id, int? pre_image, int? image, string licenseGuid, int selectionId)
        {
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.AssessmentByApplication.sql");
            AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image, image, licenseGuid, selectionId);
            AddIEReplaceablesToQueryString(rule_module, ref query);
            // Builds the same product-filtered list of application sids as the action report.
            var uses = Synchronisation.GetUses(tran);
            string app_sids = string.Join(",", uses.Where(u => u.ProductIdentifier == rule_module.DELEntity.product)
                                             .Select(u => u.AppSID.ToString(CultureInfo.InvariantCulture)).ToArray());

            query = query.Replace("{LICENSED_APP_SIDS}", app_sids);
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
            if (rule_module.DELEntity.identifier != InteroperabilityRuleModule)

            {
                query = Resource.GetStringResource(
                    "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.AssessmentByApplicationGroup.sql");
                AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image, image, licenseGuid, selectionId);
                AddIEReplaceablesToQueryString(rule_module, ref query);
                tran.DBL_Transaction.Cmd.CommandText = query;
                tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                tran.DBL_Transaction.Cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// One statement with the shared placeholders filled in. IE markers are not replaced for
        /// the pivot templates.
        /// </summary>
        private static void SavePivotActionReportForModule(RuleModule rule_module, Transaction tran, int user_id, int? pre_image_id, int? image, string licenseGuid, int selectionId)
        {
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.PivotAction.sql");
            AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image_id, image, licenseGuid, selectionId);
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Same shape as the pivot action writer, using the pivot issue template.
        /// </summary>
        private static void SavePivotIssueReportForModule(RuleModule rule_module, Transaction tran, int user_id, int? pre_image_id, int? image, string licenseGuid, int selectionId)
        {
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.PivotIssue.sql");
            AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image_id, image, licenseGuid, selectionId);
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The template gets no placeholder replacement, so it must depend only on data already in
        /// the database.
        /// </summary>
        private static void SaveApplicationSummaryToReportingRepository(Transaction tran)
        {
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.ApplicationSummary.sql");
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the estate view SQL under the caller's selection. Inside UserSelectedApplications
        /// it then swaps in every application for this user and runs the pie-chart and
        /// summary-table SQL. It also uploads its own axis mappings under another new GUID, but the
        /// queries still receive the caller's licenseGuid.
        /// </summary>
        private static void SaveEstateViewReportForModule(RuleModule rule_module, Transaction tran, int user_id, int? pre_image_id, int? image, string licenseGuid, int selectionId)
        {
            using (var axisMappings = new AxisMappings(tran))
            {
                axisMappings.UploadAssessmentMappings(Guid.NewGuid().ToString());

                string query = Resource.GetStringResource(
                    "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.EstateView.sql");
                AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image_id, image, licenseGuid, selectionId);
                tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
                tran.DBL_Transaction.Cmd.CommandText = query;
                tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                tran.DBL_Transaction.Cmd.ExecuteNonQuery();

                // The pie chart and summary table cover all of the user's applications, not only
                // those in the temporary selection the estate view used.
                using (var uselectedApp = new UserSelectedApplications(selectionId))
                {
                    uselectedApp.SwapInAllApps(tran, user_id);

                    query = Resource.GetStringResource(
                        "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.EstatePieChart.sql");

                    AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image_id, image, licenseGuid, selectionId);
                    tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
                    tran.DBL_Transaction.Cmd.CommandText = query;
                    tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                    tran.DBL_Transaction.Cmd.ExecuteNonQuery();

                    query = Resource.GetStringResource(
                        "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.EstateSummaryTable.sql");
                    AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image_id, image, licenseGuid, selectionId);
                    tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
                    tran.DBL_Transaction.Cmd.CommandText = query;
                    tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                    tran.DBL_Transaction.Cmd.ExecuteNonQuery();
                } // using(UserApplicationSelection a

            } // using(AxisMappings a

        }

        /// <summary>
        /// The licence GUID placeholder is filled with an empty string for this report.
        /// </summary>
        private static void SaveOverviewChartDataForModule(RuleModule rule_module, Transaction tran, int user_id, int? pre_image_id, int? image, int selectionId)
        {
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.OverviewChartData.sql");
            AddRepositoryReplaceables(ref query, rule_module.DELEntity.identifier, user_id, pre_image_id, image, string.Empty, selectionId);
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            tran.DBL_Transaction.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Fills every shared placeholder in the template, with the interoperability module getting
        /// per-user filters and all others getting empty strings. Identifier M, user 7, no pre
        /// image, image 12, selection 1 gives REPORT_ID as a subquery for identifier 'M', USER_ID
        /// 7, PRE_IMAGE_ID NULL, IMAGE_ID 12 and SELECTION_ID 1.
        /// </summary>
        private static void AddRepositoryReplaceables(ref string query, string ruleModuleIdentifier, int userID, int? preImageID, int? imageID, string licenseGuid, int selectionId)
        {
            if (ruleModuleIdentifier == InteroperabilityRuleModule)
            {
                query = query.Replace("{INTEROP_REP_CELL_FILTER}",
                                      Resource.GetStringResource("BriveTor.ASM.BusinessLogic.SaveToReportingRepository.InteropRepCellFilter.sql"));
                query = query.Replace("{INTEROP_USER_CLEAR_DATA}", string.Format("CLEAR INTEROP USER DATA"));
                // The trailing comma lets the user id sit at the front of a select column list.
                // The insert filter below adds the matching column name with its comma.
                query = query.Replace("{INTEROP_USER_SELECT_FILTER}", string.Format("{0},", userID.ToString(CultureInfo.InvariantCulture)));
                query = query.Replace("{INTEROP_REPOSITORY_USER_FILTER}",
                                         string.Format("AND ra_app.user_id_static = {0} AND ra_act.user_id_static = {0}", userID.ToString(CultureInfo.InvariantCulture)));
                query = query.Replace("{INTEROP_USER_INSERT_FILTER}", "user_id_static,");
            }
            else
            {
                // Empty strings remove these markers so non-interop templates run without the
                // per-user filters.
                query = query.Replace("{INTEROP_REP_CELL_FILTER}", string.Empty);
                query = query.Replace("{INTEROP_USER_CLEAR_DATA}", string.Empty);
                query = query.Replace("{INTEROP_USER_SELECT_FILTER}", string.Empty);
                query = query.Replace("{INTEROP_USER_INSERT_FILTER}", string.Empty);
                query = query.Replace("{INTEROP_REPOSITORY_USER_FILTER}", string.Empty);
            }

            // The identifier is placed inside quotes with no escaping, so identifiers must not
            // contain single quotes.
            query = query.Replace("{REPORT_ID}", string.Format("(select report_id from rep_report where identifier = '{0}')", ruleModuleIdentifier));
            query = query.Replace("{LICENSE_GUID}", licenseGuid);
            query = query.Replace("{USER_ID}", userID.ToString(CultureInfo.InvariantCulture));
            query = query.Replace("{MODULE_IDENTIFIER}", ruleModuleIdentifier);
            // An absent id is given "NULL" as the fallback text, so the SQL compares against NULL
            // rather than a number.
            query = query.Replace("{PRE_IMAGE_ID}", preImageID.ToStringOrDefault("NULL"));
            query = query.Replace("{IMAGE_ID}", imageID.ToStringOrDefault("NULL"));
            query = query.Replace("{SELECTION_ID}", selectionId.ToString());
        }

        /// <summary>
        /// Public entry that rewrites the status column in each module's application-assessment
        /// table.
        /// </summary>
        public void RefreshApplicationState(List<int> modules_ids)
        {
            updateApplicationState(modules_ids);
        }

        /// <summary>
        /// Marks affected applications stale and regenerates all reports for the groups' modules
        /// over a temporary selection of those applications. Afterwards it marks analysed
        /// applications stale for each module. An empty group list returns before any database
        /// work.
        /// </summary>
        public void RefreshDueToRuleGroupChange(List<BriveTor.ASM.BusinessLogic.Objects.RuleGroup> rule_groups, int? selectionId = null)
        {
            if (rule_groups.Count < 1) return;
            List<int> rm_ids = new List<int>();
            List<int> affected_applciations;
            List<int> affected_images;

            foreach (BriveTor.ASM.BusinessLogic.Objects.RuleGroup rg in rule_groups)
                rm_ids.Add(rg.ModuleId);

            // The helper always returns non-null lists, empty when nothing is affected.
            GetAffectedApplicationsAndImagesForRuleModules(rm_ids, out affected_applciations, out affected_images);

            if (affected_applciations != null && affected_applciations.Count > 0)
            {
                // State is updated before regeneration, so the rewritten reports read the stale
                // state.
                SetApplicationsToStale(affected_applciations, rm_ids);
                if (selectionId == null)
                {
                    selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
                }
                var previouslySelectedApplications = ReplaceSelectedAppsWith(affected_applciations, selectionId.Value);

                List<RuleModule> gui_rule_modules = new List<RuleModule>();
                foreach (var rm in rm_ids)
                {
                    RuleModule gui_module = new RuleModule(_tran, user, rm);
                    // Contains relies on RuleModule equality. Groups sharing a module otherwise
                    // add one entry per group.
                    if (!gui_rule_modules.Contains(gui_module)) gui_rule_modules.Add(gui_module);
                }

                if (gui_rule_modules.Count > 0)
                    SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(),
                        affected_images, ReportQueries.AllReports, null);

                RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
            }
            // Runs for every module id, including when no applications were affected. Ids repeat
            // once per group that carries them.
            foreach (int rm in rm_ids)
            {
                asm_sticky_application_rule_module.SetStaleForAnalyzedApps(_tran.DBL_Transaction, rm);
            }
        }

        /// <summary>
        /// Maps sticky ids to transient ids, drops those without one, and sets the stale state on
        /// the rest. It then copies the new state into each module's repository status column.
        /// </summary>
        private void SetApplicationsToStale(List<int> affectedApplications, List<int> modules_affected)
        {
            int app_state = asm_sticky_application_state.Stale(_tran);
            // Sticky 4 and 9 with transients 40 and null give the list "40".
            int?[] transient_ids = asm_sticky_application.GetTransientFromSticky(_tran, affectedApplications);
            List<string> stale_app_sids = new List<string>();
            foreach (int? t in transient_ids)
                if (t.HasValue)
                    stale_app_sids.Add(t.ToString());
            string list = String.Join(",", stale_app_sids.ToArray());

            /* update the application state */
            asm_sticky_application.SetState(_tran.DBL_Transaction, app_state, list);
            RefreshApplicationState(modules_affected);
        }

        /// <summary>
        /// Runs the module-to-applications query and returns distinct sticky ids and image ids. A
        /// row's pre image is taken only when its post image is present. Both outputs are always
        /// non-null lists, empty when the adapter is null or no rows come back.
        /// </summary>
        private void GetAffectedApplicationsAndImagesForRuleModules(IEnumerable<int> module_ids_list, out List<int> affectedApplications, out List<int> affectedOSImages)
        {
            // For example ids 3 and 7 replace {MODULE_IDS} with "3,7". An empty input leaves the
            // list empty in the SQL.
            string module_ids = string.Join(",", module_ids_list.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
            string query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.GetApplicationsTriggeredByRuleModules.sql");
            query = query.Replace("{MODULE_IDS}", module_ids);

            DataTable impacted_app_sids_and_images = new DataTable();
            DbDataAdapter usqlAdapter = this._tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();

            if (usqlAdapter != null)
            {
                usqlAdapter.SelectCommand = this._tran.CreateCommand();
                usqlAdapter.SelectCommand.CommandText = query;
                usqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
                usqlAdapter.Fill(impacted_app_sids_and_images);
            }

            affectedApplications = new List<int>();
            affectedOSImages = new List<int>();

            // Sticky ids and images are parsed independently, so a row can add to either list
            // alone.
            foreach (DataRow r in impacted_app_sids_and_images.Rows)
            {
                var strAppSid = r["sticky_application_id"].ToString();
                if (!string.IsNullOrEmpty(strAppSid))
                {
                    int appId = int.Parse(strAppSid);
                    if (!affectedApplications.Contains(appId))
                        affectedApplications.Add(appId);
                }

                var postImage = r["PostImage"].ToString();
                if (!string.IsNullOrEmpty(postImage))
                {
                    int imageid = int.Parse(postImage);
                    if (!affectedOSImages.Contains(imageid))
                        affectedOSImages.Add(imageid);

                    var preImage = r["PreImage"].ToString();
                    if (!string.IsNullOrEmpty(preImage))
                    {
                        int preimageId = int.Parse(preImage);
                        if (!affectedOSImages.Contains(preimageId))
                            affectedOSImages.Add(preimageId);
                    }
                }
            }
        }

        /// <summary>
        /// Single indirection to the assessment-by-application status update.
        /// </summary>
        private void updateApplicationState(List<int> module_ids)
        {
            updateAssessmentByApplicationState(module_ids);
        }

        /// <summary>
        /// For each module id, builds a RuleModule and updates its table's status_static from each
        /// application's current state name. Module M updates repository_assessment_application_M.
        /// </summary>
        private void updateAssessmentByApplicationState(List<int> module_ids)
        {
            List<RuleModule> impactedGuidelines = new List<RuleModule>();
            foreach (int id in module_ids)
            {
                RuleModule ruleModule = new RuleModule(_tran, user, id);
                impactedGuidelines.Add(ruleModule);
            }

            foreach (RuleModule guideline in impactedGuidelines)
            {
                // The state id is joined to its state row and the state text is cast to
                // nvarchar(256) to fit the status column.
                string query = "UPDATE repository_assessment_application_{MODULE} SET status_static = cast( asas.sticky_application_state as nvarchar(256)) FROM repository_assessment_application_{MODULE} ro INNER JOIN asm_sticky_application asa ON asa.sticky_application_id = ro.sticky_application_id_static"
                               + "   INNER JOIN asm_sticky_application_state asas ON asas.sticky_application_state_id = asa.sticky_application_state_id";

                // The identifier becomes part of the table name unescaped, so it must be a valid
                // table-name fragment.
                query = query.Replace("{MODULE}", guideline.DELEntity.identifier);

                this._tran.CreateCommand();
                this._tran.DBL_Transaction.Cmd.CommandText = query;
                this._tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                this._tran.DBL_Transaction.Cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Splits the rules into distinct enabled and disabled ids. For enabled rules it finds
        /// their modules, marks affected applications stale and refreshes status without
        /// regenerating reports. For disabled rules it regenerates all reports for the affected
        /// applications and modules under a temporary selection. An empty rule list returns at
        /// once.
        /// </summary>
        public void RefreshDueToRuleChange(List<BriveTor.ASM.BusinessLogic.Objects.Rule> gui_rules, int? selectionId = null)
        {
            if (gui_rules.Count < 1) return;

            List<int> generic_ret_val_app_ids = new List<int>();
            List<int> generic_guidelines_processed = new List<int>();
            List<int> rule_ids_enabled = new List<int>();
            List<int> rule_ids_disabled = new List<int>();
            List<int> image_id_list = new List<int>();
            List<int> ret_val_app_ids = new List<int>();


            foreach (BriveTor.ASM.BusinessLogic.Objects.Rule rule in gui_rules)
            {
                if (!rule.Active)
                {
                    if (!rule_ids_disabled.Contains(rule.Id))
                        rule_ids_disabled.Add(rule.Id);
                }
                else
                {
                    if (!rule_ids_enabled.Contains(rule.Id))
                        rule_ids_enabled.Add(rule.Id);
                }
            }

            //refresh histories for enabled rules
            if (rule_ids_enabled.Count > 0)
            {
                // Rule ids 4 and 9 become "4,9", and the database returns the modules that own
                // those rules.
                List<int> rm_ids = new List<int>();
                List<string> string_ids = rule_ids_enabled.ConvertAll<string>(item => item.ToString());
                string rlist = string.Join(",", string_ids.ToArray());
                rm_ids = RuleModule.GetModuleIdsForRules(this._tran, rlist);

                GetAffectedApplicationsAndImagesForRuleModules(rm_ids, out generic_ret_val_app_ids, out image_id_list);

                if (generic_ret_val_app_ids != null && generic_ret_val_app_ids.Count > 0)
                {
                    //update state to stale
                    int stale = asm_sticky_application_state.Stale(_tran);
                    // Same stale-marking steps as SetApplicationsToStale, done inline.
                    int?[] transient_ids = asm_sticky_application.GetTransientFromSticky(_tran, generic_ret_val_app_ids);
                    List<string> stale_app_sids = new List<string>();
                    foreach (int? t in transient_ids)
                        if (t.HasValue)
                            stale_app_sids.Add(t.ToString());
                    string list = String.Join(",", stale_app_sids.ToArray());

                    asm_sticky_application.SetState(_tran.DBL_Transaction, stale, list);
                    RefreshApplicationState(rm_ids);
                }

                // Runs whenever any rule was enabled, even with no affected applications.
                foreach (int rm in rm_ids)
                {
                    asm_sticky_application_rule_module.SetStaleForAnalyzedApps(this._tran.DBL_Transaction, rm);
                }
            }



            //update repository for disabled rules
            if (rule_ids_disabled.Count > 0)
            {
                // Returns null lists when the query finds no rows. The checks below then leave
                // before the selection is touched.
                GetAffectedApplicationsModuleImagesForRules(out generic_guidelines_processed, rule_ids_disabled, out image_id_list, out ret_val_app_ids);

                // A return here comes after the enabled-rule work above has already been done.
                if (ret_val_app_ids == null) return;
                if (ret_val_app_ids.Count == 0) return;

                if (selectionId == null)
                {
                    selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
                }

                var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);
                List<RuleModule> gui_rule_modules = new List<RuleModule>();

                // Module ids come back distinct from the helper, so no duplicate check is needed.
                foreach (int grm in generic_guidelines_processed)
                {
                    RuleModule gui_module = new RuleModule(_tran, user, grm);
                    gui_rule_modules.Add(gui_module);
                }

                if (gui_rule_modules.Count > 0)
                    SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(), image_id_list, ReportQueries.AllReports);

                RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
            }
        }

        /// <summary>
        /// Empty input returns three empty lists without a query. A query with no rows returns
        /// three nulls. Otherwise it returns distinct sticky application ids, module ids and
        /// images, with a pre image read only alongside a post image. Callers therefore check for
        /// both null and empty.
        /// </summary>
        private void GetAffectedApplicationsModuleImagesForRules(out List<int> rule_module_id_list, List<int> rule_id_list, out List<int> image_id_list, out List<int> application_sid_ids)
        {
            if (rule_id_list.Count == 0)
            {
                rule_module_id_list = new List<int>();
                image_id_list = new List<int>();
                application_sid_ids = new List<int>();
                return;
            }

            List<int> rm_ids = new List<int>();
            List<int> app_sids = new List<int>();
            List<int> image_ids = new List<int>();

            // Rule ids 4 and 9 replace {RULE_IDS} with "4,9".
            string rule_ids = string.Join(",", rule_id_list.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
            string query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.GetAffectedApplicationsModulesImagesForRules.sql");
            query = query.Replace("{RULE_IDS}", rule_ids);

            DataTable impacted_app_sids_and_images = new DataTable();
            DbDataAdapter usqlAdapter = this._tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            usqlAdapter.SelectCommand = this._tran.CreateCommand();
            usqlAdapter.SelectCommand.CommandText = query;
            usqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            usqlAdapter.Fill(impacted_app_sids_and_images);
            if (impacted_app_sids_and_images.Rows.Count > 0)
            {
                foreach (DataRow r in impacted_app_sids_and_images.Rows)
                {
                    var strAppId = r["sticky_application_id"].ToString();
                    if (!string.IsNullOrEmpty(strAppId))
                    {
                        int appId = int.Parse(strAppId);
                        if (!app_sids.Contains(appId))
                            app_sids.Add(appId);
                    }

                    var strRuleModuleId = r["rule_module_id"].ToString();
                    if (!string.IsNullOrEmpty(strRuleModuleId))
                    {
                        int moduleId = int.Parse(strRuleModuleId);
                        if (!rm_ids.Contains(moduleId))
                            rm_ids.Add(moduleId);
                    }

                    var postImage = r["PostImage"].ToString();
                    if (!string.IsNullOrEmpty(postImage))
                    {
                        int imageid = int.Parse(postImage);
                        if (!image_ids.Contains(imageid))
                            image_ids.Add(imageid);

                        var preImage = r["PreImage"].ToString();
                        if (!string.IsNullOrEmpty(preImage))
                        {
                            int preimageId = int.Parse(preImage);
                            if (!image_ids.Contains(preimageId))
                                image_ids.Add(preimageId);
                        }
                    }
                }
                application_sid_ids = app_sids;
                image_id_list = image_ids;
                rule_module_id_list = rm_ids;
            }
            else
            {
                // Null, not empty, marks the no-rows case for the callers' null checks.
                image_id_list = null;
                application_sid_ids = null;
                rule_module_id_list = null;
            }
        }

        /// <summary>
        /// Validates the repository so customisations are present, then regenerates all reports for
        /// the one module over a temporary selection of the applications it affects. It does
        /// nothing further when no applications are affected.
        /// </summary>
        public void RefreshDueToActionChange(RuleModule rm, int? selectionId = null)
        {
            //ensure correct customisations are in the repository
            ReportingRepository rrepo = new ReportingRepository();
            // Runs before the affected-application query, so the query and the save see the
            // validated repository.
            rrepo.ValidateRepository(_tran, false);

            List<int> generic_guidelines_processed = new List<int>();
            generic_guidelines_processed.Add(rm.DELEntity.rule_module_id);

            List<int> ret_val_app_ids;
            List<int> image_id_list;
            GetAffectedApplicationsAndImagesForRuleModules(generic_guidelines_processed, out ret_val_app_ids, out image_id_list);
            if (ret_val_app_ids == null) return;
            if (ret_val_app_ids.Count == 0) return;

            if (selectionId == null)
            {
                selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
            }
            var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);

            // The list always holds the one module, so the save below always runs when
            // applications were found.
            List<RuleModule> gui_rule_modules = new List<RuleModule>();
            gui_rule_modules.Add(rm);


            if (gui_rule_modules.Count > 0)
                SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(), image_id_list, ReportQueries.AllReports);

            RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
        }

        /// <summary>
        /// Regenerates all reports for the modules owning the given rules, over a temporary
        /// selection of the applications those rules affect. Empty rule input and no matching rows
        /// both return before the selection is touched.
        /// </summary>
        public void RefreshDueToRuleCustomisations(List<int> rule_ids, int? selectionId = null)
        {
            List<int> generic_guidelines_processed;
            List<int> ret_val_app_ids;
            List<int> image_id_list;
            GetAffectedApplicationsModuleImagesForRules(out generic_guidelines_processed, rule_ids, out image_id_list, out ret_val_app_ids);

            if (ret_val_app_ids == null) return;
            if (ret_val_app_ids.Count == 0) return;

            if (selectionId == null)
            {
                selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
            }
            var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);

            List<RuleModule> gui_rule_modules = new List<RuleModule>();
            foreach (int grm in generic_guidelines_processed)
            {
                RuleModule gui_module = new RuleModule(_tran, user, grm);
                // Module ids are already distinct, so this check only guards against RuleModule
                // equality merging different ids.
                if (!gui_rule_modules.Contains(gui_module)) gui_rule_modules.Add(gui_module);
            }

            if (gui_rule_modules.Count > 0)
                SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(), image_id_list, ReportQueries.AllReports);

            RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
        }

        /// <summary>
        /// Deduplicates module ids for the affected-application query but passes the original list,
        /// repeats included, to the save. The licence filter there keeps each entry it finds
        /// licensed and active.
        /// </summary>
        public void RefreshDueToExternalDataChange(List<RuleModule> listofRuleModules, int? selectionId = null)
        {
            List<int> rule_module_ids = new List<int>();
            foreach (RuleModule rule_module in listofRuleModules)
                if (!rule_module_ids.Contains(rule_module.DELEntity.rule_module_id))
                    rule_module_ids.Add(rule_module.DELEntity.rule_module_id);

            List<int> app_sids;
            List<int> image_ids;
            GetAffectedApplicationsAndImagesForRuleModules(rule_module_ids, out app_sids, out image_ids);

            if (app_sids == null) return;
            if (app_sids.Count == 0) return;

            if (selectionId == null)
            {
                selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
            }
            var previouslySelectedApplications = ReplaceSelectedAppsWith(app_sids, selectionId.Value);

            List<RuleModule> gui_rule_modules = new List<RuleModule>();
            gui_rule_modules.AddRange(listofRuleModules);

            if (gui_rule_modules.Count > 0)
                SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(), image_ids, ReportQueries.AllReports);

            RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
        }

        /// <summary>
        /// Should be called whenever data in the application table is changed. 
        /// It does not refresh data for app data (app_sid, app_tsid)
        /// </summary>
        public void RefreshDueToApplicationChange(List<int> app_sids, ReportQueries whichReportsToRegenerate, int[] for_rule_module_ids = null)
        {
            // Regenerates only the requested reports for the given applications. The default
            // selection is filled with just those applications, and the modules used are either
            // the explicit ids or those the applications already touch. Per its summary, it does
            // not refresh the applications' own data.
            Pair<List<OSImageItem>, List<RuleModule>> affectedAppData = GetAffectedAppData(app_sids);

            using (UserSelectedApplications userSelectedApplications = new UserSelectedApplications(GetDefaultAppSelection()))
            {
                // Formatted with the current culture, unlike the invariant lists used elsewhere.
                string appsidlist = string.Join(",", app_sids.Select(s => s.ToString()).ToArray());

                // swap in the apps that are being refreshed
                userSelectedApplications.SwapInApps(_tran, user_id, appsidlist);

                // A non-null, non-empty id array wins. Null or empty falls back to the modules
                // found from the applications.
                List<RuleModule> ruleModules;
                if (for_rule_module_ids != null)
                {
                    if (for_rule_module_ids.Length > 0)
                    {
                        List<RuleModule> ruleModulesList = new List<RuleModule>();
                        // This local user comes from the authenticated session and shadows the
                        // field, so these modules are built for that user rather than the
                        // constructor's.
                        User user = (new AuthenticatedUser()).GetUser(this._tran);
                        foreach (int rule_module_id in for_rule_module_ids)
                        {
                            RuleModule ruleModule = new RuleModule(this._tran, user, rule_module_id);
                            ruleModulesList.Add(ruleModule);
                        }
                        // use the user-selected list if there is one
                        ruleModules = ruleModulesList.ToList();
                    }
                    else
                    {
                        ruleModules = affectedAppData.second;
                    }
                }
                else
                {
                    ruleModules = affectedAppData.second;
                }

                // Image ids are taken from the image objects, so ids with no image record are not
                // passed.
                List<OSImageItem> images = affectedAppData.first;
                // With no modules nothing is saved, but the selection swap inside the using block
                // still takes place.
                if (ruleModules.Count > 0)
                    SaveAnalysisResultsToReportingRepository(ruleModules.ToArray(),
                        images.Select(oSImageItem => oSImageItem.Imageid).ToList(),
                        whichReportsToRegenerate, null);
            }
        }

        /// <summary>
        /// Queries which images and modules the given applications touch, then returns loaded OS
        /// images and RuleModules built for this instance's user. Post and pre image ids are merged
        /// into one list, so their split into two lists does not affect the result.
        /// </summary>
        private Pair<List<OSImageItem>, List<RuleModule>> GetAffectedAppData(List<int> app_sids)
        {
            List<int> ret_val_app_ids = new List<int>();
            foreach (int appsid in app_sids)
            {
                ret_val_app_ids.Add(appsid);
            }

            //Determine the image ids of which state has changed
            string app_sid_csv = string.Join(",", ret_val_app_ids.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
            // For example sticky ids 4 and 9 replace {APP_SIDS} with "4,9".
            string query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.GetModulesAndOSAffectedByApplicationChange.sql");
            query = query.Replace("{APP_SIDS}", app_sid_csv);

            DataTable impacted_images_and_guidelines = new DataTable();
            DbDataAdapter usqlAdapter = this._tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();

            if (usqlAdapter != null)
            {
                usqlAdapter.SelectCommand = this._tran.CreateCommand();
                usqlAdapter.SelectCommand.CommandText = query;
                usqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
                usqlAdapter.Fill(impacted_images_and_guidelines);
            }

            List<int> image_ids = new List<int>();
            List<int> pre_image_ids = new List<int>();
            List<int> guideline_ids = new List<int>();

            foreach (DataRow r in impacted_images_and_guidelines.Rows)
            {
                // post_image_id values go into pre_image_ids and pre_image_id values into
                // image_ids. Both are merged by the Union below, so only the order of the ids
                // depends on this.
                var postimageid = r["post_image_id"].ToString();
                if (!string.IsNullOrEmpty(postimageid))
                {
                    int postimageids = int.Parse(postimageid);
                    if (!pre_image_ids.Contains(postimageids))
                        pre_image_ids.Add(postimageids);
                }

                var preimageId = r["pre_image_id"].ToString();
                if (!string.IsNullOrEmpty(preimageId))
                {
                    int preimageids = int.Parse(preimageId);
                    if (!image_ids.Contains(preimageids))
                        image_ids.Add(preimageids);
                }

                var module_id = r["rule_module_id"].ToString();
                if (!string.IsNullOrEmpty(module_id))
                {
                    int moduleId = int.Parse(module_id);
                    if (!guideline_ids.Contains(moduleId))
                        guideline_ids.Add(moduleId);
                }
            }

            //load images affected
            List<int> merged_image_ids = pre_image_ids.Union(image_ids).ToList();
            // Rows (post 11, pre 5) and (post 11, pre none) give [11] and [5], and the Union
            // yields [11, 5]. Ids with no image are dropped by GetImagesFromImageIDs.
            List<OSImageItem> images = GetImagesFromImageIDs(merged_image_ids);
            List<RuleModule> guidelines = new List<RuleModule>();
            foreach (int module_id in guideline_ids)
            {
                RuleModule ruleModule = new RuleModule(_tran, user, module_id);
                guidelines.Add(ruleModule);
            }

            return new Pair<List<OSImageItem>, List<RuleModule>>(images, guidelines);
        }

        /// <summary>
        /// Takes the exact same arguments as set_application_alias.sql, but doesn't truncate the 
        /// repository_overview table.
        /// </summary>
        public static void SetApplicationAlias(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, int sticky_application_id,
                                               string product_name, string manufacturer, string version_string)
        {
            // Each of the three strings must be non-null, non-empty and at most 512 characters.
            // Null throws ArgumentNullException, and empty or longer throws
            // ArgumentOutOfRangeException.
            if (product_name == null)
                throw new ArgumentNullException("product_name");
            if (!product_name.Any())
                throw new ArgumentOutOfRangeException("product_name");
            if (product_name.Length > 512)
                throw new ArgumentOutOfRangeException("product_name");
            if (manufacturer == null)
                throw new ArgumentNullException("manufacturer");
            if (!manufacturer.Any())
                throw new ArgumentOutOfRangeException("manufacturer");
            if (manufacturer.Length > 512)
                throw new ArgumentOutOfRangeException("manufacturer");
            if (version_string == null)
                throw new ArgumentNullException("version_string");
            if (!version_string.Any())
                throw new ArgumentOutOfRangeException("version_string");
            if (version_string.Length > 512)
                throw new ArgumentOutOfRangeException("version_string");

            // Sets up the command that tran.Cmd refers to for the statements below.
            tran.CreateCommand();

            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.ReportingRepository.set_application_alias.sql");
            // The alias SQL runs once per rule module, each time with that module's identifier in
            // {MODULE_IDENTIFIER}.
            foreach (asm_rule_module module in asm_rule_module.RetrieveAll(tran))
            {
                var queryWithReplacements = query;
                // Doubling single quotes keeps the text inside its SQL literal: a product named
                // Bob's Tool becomes Bob''s Tool.
                queryWithReplacements = queryWithReplacements.Replace("{PRODUCT_NAME}", product_name.Replace("'", "''"));
                queryWithReplacements = queryWithReplacements.Replace("{MANUFACTURER}", manufacturer.Replace("'", "''"));
                queryWithReplacements = queryWithReplacements.Replace("{VERSION_STRING}", version_string.Replace("'", "''"));
                // The parsed version's string form is inserted as-is, while the raw version string
                // above is quoted and escaped.
                queryWithReplacements = queryWithReplacements.Replace("{VERSION_NUMBER}", BriveTor.ASM.Common.Version.ParseVersion(version_string).ToString());
                queryWithReplacements = queryWithReplacements.Replace("{MODULE_IDENTIFIER}", module.identifier);
                queryWithReplacements = queryWithReplacements.Replace("{APP_SID}", sticky_application_id.ToString());
                tran.Cmd.CommandText = queryWithReplacements;
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Runs clear_application_alias once per rule module for the one sticky application, after
        /// the same command setup as SetApplicationAlias.
        /// </summary>
        public static void ClearApplicationAlias(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, int sticky_application_id)
        {

            tran.CreateCommand();

            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.ReportingRepository.clear_application_alias.sql");
            foreach (asm_rule_module module in asm_rule_module.RetrieveAll(tran))
            {
                var queryWithReplacements = query;
                queryWithReplacements = queryWithReplacements.Replace("{MODULE_IDENTIFIER}", module.identifier);
                queryWithReplacements = queryWithReplacements.Replace("{APP_SID}", sticky_application_id.ToString());
                tran.Cmd.CommandText = queryWithReplacements;
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Pages action-assessment rows into the DataSet through get_assessment_action with typed
        /// parameters. The default selection is used when none is given. For the interoperability
        /// module its data is regenerated first if out of date.
        /// </summary>
        public void FillActionReportData(DataSet dataSet, string identifier, int customReportID, int userID, int? preImageID, int? imageID, string sort, string filter, int page_number, int page_size, int? selectionId = null)
        {
            if (selectionId == null)
            {
                selectionId = GetDefaultAppSelection();
            }

            if (identifier == InteroperabilityRuleModule)
            {
                EnsureInteropInSync(userID, preImageID, imageID, selectionId.Value);
            }

            string query = "EXEC dbo.get_assessment_action @identifier, @customReportID, @userID, @preImageID, @imageID, @sort, @filter, @page_number, @page_size, @selectionId";

            // The command runs on the transaction's own SqlConnection. ADO.NET requires the
            // Transaction property to be set on such a command, which is done below.
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(query, this._tran.DBL_Transaction.SqlTransaction.Connection);
            AddAssessmentReportParameters(sqlAdapter.SelectCommand, identifier, customReportID, userID, preImageID, imageID, sort, filter, page_number, page_size, selectionId.Value);

            sqlAdapter.SelectCommand.Transaction = this._tran.DBL_Transaction.SqlTransaction;
            sqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            sqlAdapter.Fill(dataSet);

        }

        /// <summary>
        /// Same shape as FillActionReportData, calling get_assessment_application instead.
        /// </summary>
        public void FillAssessmentReportData(DataSet dataSet, string identifier, int customReportID, int userID, int? preImageID, int? imageID, string sort, string filter, int page_number, int page_size, int? selectionId = null)
        {
            if (selectionId == null)
            {
                selectionId = GetDefaultAppSelection();
            }
            if (identifier == InteroperabilityRuleModule)
            {
                EnsureInteropInSync(userID, preImageID, imageID, selectionId.Value);
            }

            string query = "EXEC dbo.get_assessment_application @identifier, @customReportID, @userID, @preImageID, @imageID, @sort, @filter, @page_number, @page_size, @selectionId";

            SqlDataAdapter sqlAdapter = new SqlDataAdapter(query, this._tran.DBL_Transaction.SqlTransaction.Connection);
            AddAssessmentReportParameters(sqlAdapter.SelectCommand, identifier, customReportID, userID, preImageID, imageID, sort, filter, page_number, page_size, selectionId.Value);
            sqlAdapter.SelectCommand.Transaction = this._tran.DBL_Transaction.SqlTransaction;
            sqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            sqlAdapter.Fill(dataSet);
        }

        /// <summary>
        /// Adds the ten procedure parameters by name. Null strings and absent ids are sent as
        /// DBNull.Value, because SqlClient treats a parameter whose Value is null as not supplied.
        /// </summary>
        private static void AddAssessmentReportParameters(SqlCommand cmd, string identifier, int customReportID, int userID, int? preImageID, int? imageID, string sort, string filter, int page_number, int page_size, int selectionId)
        {
            cmd.Parameters.AddWithValue("@identifier", (object)identifier ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@customReportID", customReportID);
            cmd.Parameters.AddWithValue("@userID", userID);
            cmd.Parameters.AddWithValue("@preImageID", preImageID.HasValue ? (object)preImageID.Value : DBNull.Value);
            cmd.Parameters.AddWithValue("@imageID", imageID.HasValue ? (object)imageID.Value : DBNull.Value);
            cmd.Parameters.AddWithValue("@sort", (object)sort ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@filter", (object)filter ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@page_number", page_number);
            cmd.Parameters.AddWithValue("@page_size", page_size);
            cmd.Parameters.AddWithValue("@selectionId", selectionId);
        }

        /// <summary>
        /// Calls get_estate_view with values formatted into the statement text, escaping string
        /// arguments for their quotes. For the interoperability module it first fills the selection
        /// with all of this user's applications and brings the interop data up to date.
        /// </summary>
        public void FillEstateViewReportData(DataSet dataSet, string identifier, int customReportID, int userID, int? preImageID, int? imageID, string sortBy, int? selectionId = null)
        {
            if (selectionId == null)
            {
                selectionId = GetDefaultAppSelection();
            }

            if (identifier == InteroperabilityRuleModule)
            {
                using (UserSelectedApplications userSelectedApplications = new UserSelectedApplications(selectionId))
                {
                    // The sync runs inside the swapped selection, so it regenerates data for all
                    // of the user's applications.
                    userSelectedApplications.SwapInAllApps(_tran, Convert.ToInt32(userID));
                    EnsureInteropInSync(userID, preImageID, imageID, selectionId.Value);
                } // using(UserApplicationSelection u
            }

            // Ids become NULL when absent. Only the two string arguments go inside quotes and are
            // escaped.
            string query = string.Format("EXEC dbo.get_estate_view '{0}', '{1}', {2}, {3}, {4}, '{5}'",
                2052,            // locale id
                EscapeSqlLiteral(identifier),
                customReportID,
                preImageID.ToStringOrDefault("NULL"),
                imageID.ToStringOrDefault("NULL"),
                EscapeSqlLiteral(sortBy)
                );

            SqlDataAdapter sqlAdapter = new SqlDataAdapter(query, this._tran.DBL_Transaction.SqlTransaction.Connection);
            sqlAdapter.SelectCommand.Transaction = this._tran.DBL_Transaction.SqlTransaction;
            sqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            sqlAdapter.Fill(dataSet);
        }

        /// <summary>
        /// Returns the group's type name via application_group_name. No matching row returns null,
        /// and a database NULL makes the string cast throw InvalidCastException.
        /// </summary>
        public string GetGroupType(Transaction transaction, int groupId)
        {

            using (SqlCommand sqlCmd = transaction.DBL_Transaction.SqlTransaction.Connection.CreateCommand())
            {
                sqlCmd.Transaction = transaction.DBL_Transaction.SqlTransaction;
                sqlCmd.Parameters.AddWithValue("@groupId", groupId);
                sqlCmd.CommandText =
                    @"SELECT application_group_name FROM asm_application_group g
                                 INNER JOIN asm_application_group_type gt ON g.application_group_type_id = gt.application_group_type_id
                                 WHERE application_group_id = @groupId";

                return (string)sqlCmd.ExecuteScalar();
            }

        }

        /// <summary>
        /// Only groups whose type is "Collection" have a leading application, read from
        /// primary_application_id. Any other type, including an unknown group, returns null.
        /// </summary>
        public int? GetLeadingAppId(Transaction transaction, int groupId)
        {

            var lGroupType = this.GetGroupType(transaction, groupId);

            if (lGroupType == "Collection")
            {
                using (SqlCommand sqlCmd = transaction.DBL_Transaction.SqlTransaction.Connection.CreateCommand())
                {

                    sqlCmd.Transaction = transaction.DBL_Transaction.SqlTransaction;
                    sqlCmd.Parameters.AddWithValue("@groupId", groupId);
                    sqlCmd.CommandText =
                        @"SELECT primary_application_id FROM asm_application_group WHERE application_group_id = @groupId";

                    // The unboxing cast throws if the query finds no row or the column is NULL.
                    return (int)sqlCmd.ExecuteScalar();
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the overview via get_overview_summary after syncing interop data for the whole
        /// selection. It names the four result tables and keys Overview on sticky application id.
        /// It then drops the columns of rule modules whose licence is not active.
        /// </summary>
        public void FillOverviewReportData(DataSet dataSet, int userID, int custumReportID, int? selectionId = null)
        {
            if (selectionId == null)
            {
                selectionId = GetDefaultAppSelection();
            }

            EnsureInteropInSync(userID, null, null, selectionId.Value);

            // All three arguments are integers, so they are formatted straight into the statement.
            string query = string.Format("EXEC get_overview_summary {0}, {1}, {2}", userID, custumReportID, selectionId.Value);

            SqlDataAdapter sqlAdapter = new SqlDataAdapter(query, this._tran.DBL_Transaction.SqlTransaction.Connection);
            sqlAdapter.SelectCommand.Transaction = this._tran.DBL_Transaction.SqlTransaction;
            sqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;

            sqlAdapter.TableMappings.Add("Table", "Band0");
            sqlAdapter.TableMappings.Add("Table1", "Band1");
            sqlAdapter.TableMappings.Add("Table2", "ModuleIdentifiers");

            sqlAdapter.Fill(dataSet);

            // Tables are renamed by position, which sets the final names whatever the mappings
            // gave. The adapter must return at least four result sets, or Tables[3] throws.
            dataSet.Tables[0].TableName = "Overview";
            dataSet.Tables[1].TableName = "Collections";
            dataSet.Tables[2].TableName = "ModuleIdentifiers";
            dataSet.Tables[3].TableName = "Attributes";

            // Setting the key requires sticky_application_id_static to be unique and non-null in
            // Overview.
            dataSet.Tables["Overview"].PrimaryKey = new DataColumn[] { dataSet.Tables["Overview"].Columns["sticky_application_id_static"] };

            // not all RuleModules should be returned, just those whose licenses are active
            RuleModule[] allModules = asm_rule_module.RetrieveAll(_tran).Select(module => new RuleModule(_tran, user, module)).ToArray();
            // Except uses RuleModule equality to find the modules not in the licensed list.
            List<RuleModule> licensedModules = GetLicensedRuleModules(_tran, allModules);
            foreach (RuleModule rm in allModules.Except(licensedModules))
            {
                // A module named M owns columns "M" and "M remediation" in both Overview and
                // Collections, and all four are removed when present.
                if (dataSet.Tables[0].Columns.Contains(rm.DELEntity.name))
                {
                    dataSet.Tables[0].Columns.Remove(rm.DELEntity.name);
                }
                // coupled with save analysis results query
                if (dataSet.Tables[0].Columns.Contains(string.Format("{0} remediation", rm.DELEntity.name)))
                {
                    dataSet.Tables[0].Columns.Remove(string.Format("{0} remediation", rm.DELEntity.name));
                }
                if (dataSet.Tables[1].Columns.Contains(rm.DELEntity.name))
                {
                    dataSet.Tables[1].Columns.Remove(rm.DELEntity.name);
                }
                // coupled with save analysis results query
                if (dataSet.Tables[1].Columns.Contains(string.Format("{0} remediation", rm.DELEntity.name)))
                {
                    dataSet.Tables[1].Columns.Remove(string.Format("{0} remediation", rm.DELEntity.name));
                }
            }


        }

        /// <summary>
        /// Calls get_pivot_action with values formatted into the text and string arguments escaped.
        /// Interop data is synced first for that module.
        /// </summary>
        public void FillPivotActionViewReportData(DataSet dataSet, string identifier, int customReportID, int userID, int? preImageID, int? imageID, string sortBy, int? selectionId = null)
        {
            if (selectionId == null)
            {
                selectionId = GetDefaultAppSelection();
            }

            if (identifier == InteroperabilityRuleModule)
            {
                EnsureInteropInSync(userID, preImageID, imageID, selectionId.Value);
            }

            string query = string.Format("EXEC dbo.get_pivot_action {0}, {1}, '{2}', {3}, '{4}', {5}",
                preImageID.ToStringOrDefault("NULL"),
                imageID.ToStringOrDefault("NULL"),
                EscapeSqlLiteral(identifier),
                userID,
                EscapeSqlLiteral(sortBy),
                selectionId.Value
                );

            SqlDataAdapter sqlAdapter = new SqlDataAdapter(query, this._tran.DBL_Transaction.SqlTransaction.Connection);
            sqlAdapter.SelectCommand.Transaction = this._tran.DBL_Transaction.SqlTransaction;
            sqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            sqlAdapter.Fill(dataSet);
        }

        /// <summary>
        /// Same as the pivot action fill but calling get_pivot_issue with the locale id. It runs on
        /// the ServiceHelper's transaction rather than this instance's.
        /// </summary>
        public void FillPivotViewReportData(ServiceHelper sh, DataSet dataSet, string identifier, int customReportID, int userID, int? preImageID, int? imageID, string sortBy, int? selectionId = null)
        {
            if (selectionId == null)
            {
                selectionId = GetDefaultAppSelection();
            }

            if (identifier == InteroperabilityRuleModule)
            {
                EnsureInteropInSync(userID, preImageID, imageID, selectionId.Value);
            }

            string query = string.Format("EXEC dbo.get_pivot_issue {0}, {1}, '{2}', {3}, '{4}', {5}, {6}",
                preImageID.ToStringOrDefault("NULL"),
                imageID.ToStringOrDefault("NULL"),
                EscapeSqlLiteral(identifier),
                userID,
                EscapeSqlLiteral(sortBy),
                selectionId.Value,
                Globalization.LocaleID
                );

            SqlDataAdapter sqlAdapter = new SqlDataAdapter(query, sh.Transaction.DBL_Transaction.SqlTransaction.Connection);
            sqlAdapter.SelectCommand.Transaction = sh.Transaction.DBL_Transaction.SqlTransaction;
            sqlAdapter.SelectCommand.CommandTimeout = sh.Transaction.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;

            sqlAdapter.Fill(dataSet);
        }

        /// <summary>
        /// Resolves the default selection id through the same helper the refresh methods use.
        /// </summary>
        private int GetDefaultAppSelection()
        {
            return UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
        }

        /// <summary>
        /// Ensures that the interoperability report data is in sync for the given images, regenerating it
        /// when the interoperability module is licensed and the stored data is out of date.
        /// </summary>
        /// <remarks>
        /// If this is to work, RefreshDueToRuleGroupChange and RefreshDueToRuleCustomisations should fill
        /// both the application RULE VERSION and JOURNAL VERSION columns.
        /// </remarks>
        private void EnsureInteropInSync(int userID, int? preImageID, int? imageID, int selectionId)
        {
            // Narrows all modules to the interoperability identifier before the licence check. No
            // licensed interop module means nothing to sync.
            IEnumerable<RuleModule> all_rm = asm_rule_module.RetrieveAll(_tran).Where(module => module.identifier == InteroperabilityRuleModule)
                .Select(module => new RuleModule(_tran, user, module));
            List<RuleModule> licensed_rule_modules = GetLicensedRuleModules(_tran, all_rm);
            if (!licensed_rule_modules.Any()) return;

            // The cheaper freshness check runs first, so regeneration happens only when it reports
            // false.
            if (InteropInSync(userID, preImageID, imageID, selectionId)) return;

            // Only the ids actually given are passed. With both null the save runs with no images
            // and writes just the image-independent rows.
            List<int> image_ids = new List<int>();
            if (preImageID != null)
                image_ids.Add(preImageID.Value);
            if (imageID != null)
                image_ids.Add(imageID.Value);

            // Regenerates every report for the interop module under the caller's selection rather
            // than the default one.
            SaveAnalysisResultsToReportingRepository(licensed_rule_modules.ToArray(), image_ids, ReportQueries.AllReports, selectionId);
        }

        private bool InteropInSync(int userID, int? preImageID, int? imageID, int selectionId)
        {
            // The freshness query gets the interop filters for this user and images. Its scalar
            // result decides whether a regeneration is needed.
            string query = Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.SaveToReportingRepository.InteropInSync.sql");
            AddRepositoryReplaceables(ref query, InteroperabilityRuleModule, userID, preImageID, imageID, String.Empty, selectionId);
            _tran.DBL_Transaction.CreateCommand();
            _tran.DBL_Transaction.Cmd.CommandText = query;
            _tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            // A null scalar converts to false and so triggers regeneration. A DBNull result throws
            // InvalidCastException.
            return Convert.ToBoolean(_tran.DBL_Transaction.Cmd.ExecuteScalar());
        }


        /// <summary>
        /// Same effect as changing the license rm settings in admin (i.e. by passing true to the ReportingRepository
        /// constructor), then refreshing all applications.
        /// </summary>
        internal void RefreshDueToApplicationComplexityThresholdChange(int? selectionId = null)
        {
            // Uses every application's affected images and modules. It runs the three assessment
            // and chart reports, the overview summary and the application summary, with no
            // selection swap.
            if (selectionId == null)
            {
                selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
            }

            List<int> newlyincluded_applications = new List<int>();
            // all apps
            newlyincluded_applications = asm_sticky_application.GetApplicationIDs(_tran, true);

            // Loading images and modules for every application can be slow: one RuleModule and one
            // image lookup per distinct id.
            Pair<List<OSImageItem>, List<RuleModule>> affected_dependancies = GetAffectedAppData(newlyincluded_applications);

            List<RuleModule> affected_non_os_dependant_modules = affected_dependancies.second;
            List<OSImageItem> affectedOSs = affected_dependancies.first;
            List<int> affectedOSids = affectedOSs.Select(osimage => osimage.Imageid).ToList();
            List<DeprecatedMappingItem> deperacatedMappings = GetDeprecatedMappings(_tran, affectedOSids);

            using (AxisMappings axisMappings = new AxisMappings(_tran))
            {
                // One upload covers all three reports below, so they share a single licence GUID.
                axisMappings.UploadAssessmentMappings(Guid.NewGuid().ToString());
                //Generate report tables.                
                SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(affected_non_os_dependant_modules, deperacatedMappings,
                                affectedOSids, ReportQueries.AssessmentByApplication, axisMappings.Guid, selectionId.Value);
                SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(affected_non_os_dependant_modules, deperacatedMappings,
                                affectedOSids, ReportQueries.AssessmentByAction, axisMappings.Guid, selectionId.Value);
                SaveSpecificReportToReportingRepositoryWithOSDependancyChecking(affected_non_os_dependant_modules, deperacatedMappings,
                                affectedOSids, ReportQueries.OverviewChartData, axisMappings.Guid, selectionId.Value);

                updateProcessingTaskStatus("Saving summary reporting data", "Saving report data");
                // The summary takes the whole module list from GetAffectedAppData, without the
                // licence filter the other save path applies.
                SaveOverviewSummaryToReportingRepository(_tran, affected_non_os_dependant_modules, user_id, deperacatedMappings,
                                                         affectedOSids, selectionId.Value);

                //Save Application Summary tables, even though they're not affected by these rules
                SaveApplicationSummaryToReportingRepository(_tran);
            }

        }

        /// <summary>
        /// Returns one <see cref="ApplicationRagsPerModule"/> object for every application in the repository assessment 
        /// table for the specified report.
        /// </summary>
        internal List<ApplicationRagsPerModule> GetApplicationRagsPerModuleFromRepository(int rule_module_id, List<int> sticky_ids, int? image_id, int? pre_image_id)
        {
            // Reads the identifier from the first entry of the Read result. An unknown module id
            // makes that index throw.
            var list = new List<int> { rule_module_id };
            string identifier =
                RuleModule.Read(_tran, list)[0].Identifier;

            string appIDs = BriveTor.ASM.DataLayer.EntityLayer.asm_application.BuildAppIDString(sticky_ids);

            string qry = BriveTor.ASM.Common.Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.GetApplicationRagsPerModuleFromRepository.sql");

            qry = qry.Replace("{APP_SIDS}", appIDs);
            qry = qry.Replace("{REPORT_IDENTIFIER}", identifier);
            // An image id of 12 yields "app.image_id_static = 12 AND act.image_id_static = 12". No
            // image matches rows whose image columns are NULL. The pre image qualifier below works
            // the same way.
            if (image_id.HasValue)
            {
                qry = qry.Replace("{IMAGE_QUALIFIER}", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "app.image_id_static = {0} AND act.image_id_static = {0}", image_id.Value.ToString()));
            }
            else
            {
                qry = qry.Replace("{IMAGE_QUALIFIER}", "app.image_id_static IS NULL AND act.image_id_static IS NULL");
            }
            if (pre_image_id.HasValue)
            {
                qry = qry.Replace("{PRE_IMAGE_QUALIFIER}",
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "app.pre_image_id_static = {0} AND act.pre_image_id_static = {0}", pre_image_id.Value.ToString()));
            }
            else
            {
                qry = qry.Replace("{PRE_IMAGE_QUALIFIER}", "app.pre_image_id_static IS NULL AND act.pre_image_id_static IS NULL");
            }

            // Each row must carry analysis_rag, custom_rag, overall_rag, max_post_action_rag and
            // app_sid as non-null integers, or the casts throw.
            DataTable repTable = new DataTable();
            DbDataAdapter usqlAdapter = this._tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            usqlAdapter.SelectCommand = this._tran.CreateCommand();
            usqlAdapter.SelectCommand.CommandText = qry;
            usqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            usqlAdapter.Fill(repTable);

            List<ApplicationRagsPerModule> data = new List<ApplicationRagsPerModule>();

            foreach (DataRow row in repTable.Rows)
            {
                var ragsPerModule = new ApplicationRagsPerModule();

                // There can be a difference between the analysis rag and customized rag in some cases when trust and
                // application are part of rag calculation.
                switch ((int)row["analysis_rag"])
                {
                    // Mapping shared by the RAG columns: 0 Green, 5 Amber, 10 Red, and -1, 99 or
                    // anything else Unanalyzed.
                    case -1:
                        ragsPerModule.analysis_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                    case 0:
                        ragsPerModule.analysis_rag = ReportedApplicationRag.Green;
                        break;
                    case 5:
                        ragsPerModule.analysis_rag = ReportedApplicationRag.Amber;
                        break;
                    case 10:
                        ragsPerModule.analysis_rag = ReportedApplicationRag.Red;
                        break;
                    case 99:
                        ragsPerModule.analysis_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                    default:
                        ragsPerModule.analysis_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                }

                // Same mapping as analysis_rag, with -100 also listed as Unanalyzed.
                switch ((int)row["custom_rag"])
                {
                    case -1:
                        ragsPerModule.customized_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                    case 0:
                        ragsPerModule.customized_rag = ReportedApplicationRag.Green;
                        break;
                    case 5:
                        ragsPerModule.customized_rag = ReportedApplicationRag.Amber;
                        break;
                    case 10:
                        ragsPerModule.customized_rag = ReportedApplicationRag.Red;
                        break;
                    case 99:
                    case -100:
                        ragsPerModule.customized_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                    default:
                        ragsPerModule.customized_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                }

                switch ((int)row["overall_rag"])
                {
                    case -1:
                        ragsPerModule.overall_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                    case 0:
                        ragsPerModule.overall_rag = ReportedApplicationRag.Green;
                        break;
                    case 5:
                        ragsPerModule.overall_rag = ReportedApplicationRag.Amber;
                        break;
                    case 10:
                        ragsPerModule.overall_rag = ReportedApplicationRag.Red;
                        break;
                    case 99:
                        ragsPerModule.overall_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                    default:
                        ragsPerModule.overall_rag = ReportedApplicationRag.Unanalyzed;
                        break;
                }

                // A NULL journal_rag leaves journal_compatibility as the new object set it. A
                // value of -100 sets it to null explicitly.
                if (row["journal_rag"] != DBNull.Value)
                {
                    // 0 Compatible, 20 MinorIssues, 30 Unknown, 40 Incompatible. Values not listed
                    // fall back to Compatible.
                    switch ((int)row["journal_rag"])
                    {
                        case -100:
                            ragsPerModule.journal_compatibility = null;
                            break;
                        case 0:
                            ragsPerModule.journal_compatibility = Compatibility.Compatible;
                            break;
                        case 20:
                            ragsPerModule.journal_compatibility = Compatibility.MinorIssues; // via fix
                            break;
                        case 30:
                            ragsPerModule.journal_compatibility = Compatibility.Unknown; // via upgrade
                            break;
                        case 40:
                            ragsPerModule.journal_compatibility = Compatibility.Incompatible;
                            break;
                        default:
                            ragsPerModule.journal_compatibility = Compatibility.Compatible;
                            break;

                    }
                }

                if (row["ext_rag"] != DBNull.Value) // potential null as it's a left join
                {
                    // Any value other than 0, 5 or 10 maps to Unanalyzed rather than being left
                    // unset.
                    switch ((int)row["ext_rag"])
                    {
                        case 0:
                            ragsPerModule.external_rag = ReportedApplicationRag.Green;
                            break;
                        case 5:
                            ragsPerModule.external_rag = ReportedApplicationRag.Amber;
                            break;
                        case 10:
                            ragsPerModule.external_rag = ReportedApplicationRag.Red;
                            break;
                        default:
                            ragsPerModule.external_rag = ReportedApplicationRag.Unanalyzed;
                            break;
                    }
                }

                // Trust is read only when an external RAG was set. A NULL ext_rag leaves
                // external_rag as the new object set it, and external_trust is skipped.
                if (ragsPerModule.external_rag != null)
                {
                    // "-100" gives null trust, the three level names map directly, and any other
                    // text gives Unknown.
                    switch ((string)row["external_trust"])
                    {
                        case "-100":
                            ragsPerModule.external_trust = null;
                            break;
                        case "Low":
                            ragsPerModule.external_trust = TrustLevel.Low;
                            break;
                        case "Medium":
                            ragsPerModule.external_trust = TrustLevel.Medium;
                            break;
                        case "High":
                            ragsPerModule.external_trust = TrustLevel.High;
                            break;
                        default:
                            ragsPerModule.external_trust = TrustLevel.Unknown;
                            break;
                    }
                }

                // An unanalysed overall result forces the action RAG to Unanalyzed without reading
                // max_post_action_rag. Otherwise that column uses the shared mapping.
                if (ragsPerModule.overall_rag == ReportedApplicationRag.Unanalyzed)
                {
                    ragsPerModule.max_action_rag = ReportedApplicationRag.Unanalyzed;
                }
                else if (ragsPerModule.overall_rag == ReportedApplicationRag.Unanalyzed)
                {
                    ragsPerModule.max_action_rag = ReportedApplicationRag.Unanalyzed;
                }
                else
                {
                    switch ((int)row["max_post_action_rag"])
                    {
                        case -1:
                            ragsPerModule.max_action_rag = ReportedApplicationRag.Unanalyzed;
                            break;
                        case 0:
                            ragsPerModule.max_action_rag = ReportedApplicationRag.Green;
                            break;
                        case 5:
                            ragsPerModule.max_action_rag = ReportedApplicationRag.Amber;
                            break;
                        case 10:
                            ragsPerModule.max_action_rag = ReportedApplicationRag.Red;
                            break;
                        case 99:
                            ragsPerModule.max_action_rag = ReportedApplicationRag.Unanalyzed;
                            break;
                        default:
                            ragsPerModule.max_action_rag = ReportedApplicationRag.Unanalyzed;
                            break;
                    }
                }
                // The application id comes from the row, so the result lists applications found in
                // the repository, not the requested ids in order.
                ragsPerModule.application_id = (int)row["app_sid"];
                data.Add(ragsPerModule);
            }
            return data;
        }

        /// <summary>
        /// Loads per-application RAGs for one module and returns one ApplicationRags for each
        /// requested sticky id found in the results, in the requested order. Ids without a row are
        /// skipped.
        /// </summary>
        internal List<ApplicationRags> GetModuleRagsForAppsFromRepository(int rule_module_id, List<int> sticky_ids)
        {
            List<int> id = new List<int>();
            id.Add(rule_module_id);
            string identifier =
                RuleModule.Read(_tran, id)[0].Identifier;

            // Formatted with the current culture and not checked for an empty list.
            string appIDs = string.Join(",", sticky_ids.Select(x => x.ToString()).ToArray());

            string qry = BriveTor.ASM.Common.Resource.GetStringResource(
                "BriveTor.ASM.BusinessLogic.GetModuleRagsForAppsFromRepository.sql");

            qry = qry.Replace("{APP_SIDS}", appIDs);
            qry = qry.Replace("{REPORT_IDENTIFIER}", identifier);

            DataTable repTable = new DataTable();
            DbDataAdapter usqlAdapter = this._tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            usqlAdapter.SelectCommand = this._tran.CreateCommand();
            usqlAdapter.SelectCommand.CommandText = qry;
            usqlAdapter.SelectCommand.CommandTimeout = this._tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
            usqlAdapter.Fill(repTable);

            List<ApplicationRags> data = new List<ApplicationRags>();

            Dictionary<int, DataRow> dicMappedAppsRags = new Dictionary<int, DataRow>();

            foreach (DataRow rows in repTable.Rows)
            {
                // Keyed on the integer at ordinal 3. Two rows with the same value make Add throw
                // ArgumentException.
                dicMappedAppsRags.Add((int)rows[3], rows);
            }

            foreach (int sticky_id in sticky_ids)
            {
                ApplicationRags appRag = null;
                DataRow resultRow;

                if (dicMappedAppsRags.TryGetValue(sticky_id, out resultRow))
                {
                    appRag = new ApplicationRags();
                    appRag.application_id = sticky_id;
                    appRag.standard_rag = (int)resultRow[1];
                    // Ordinal 1 is the standard RAG. A NULL at ordinal 2 falls back to it, so a
                    // row with 5 and NULL gets a customised RAG of 5.
                    appRag.customized_rag = resultRow[2] is DBNull ? (int)resultRow[1] : (int)resultRow[2];
                    appRag.max_action_rag = (int)resultRow[3];
                    data.Add(appRag);
                }
            }

            return data;
        }

        /// <summary>
        ///  Should be called whenever data is edited/activated in the rule module table
        /// </summary>
        internal void RefreshDueToRuleModuleChange(List<BriveTor.ASM.BusinessLogic.Objects.RuleModule> gui_rule_modules, int? selectionId = null)
        {
            // Active modules only mark data stale. Inactive ones regenerate all reports for the
            // applications they affect under a temporary selection. The comment inside notes the
            // enabled path leaves the repository alone.
            List<int> live_rules_enabled = new List<int>();
            List<int> live_rules_disabled = new List<int>();

            foreach (BriveTor.ASM.BusinessLogic.Objects.RuleModule rm in gui_rule_modules)
            {
                if (!rm.Active)
                {
                    live_rules_disabled.Add(rm.Id);
                }
                else
                {
                    live_rules_enabled.Add(rm.Id);
                }
            }

            /* handle the enabled modules first since they won't touch the repository. */
            if (live_rules_enabled.Count > 0)
            {
                // Passes null in place of an id list to set the stale state.
                asm_sticky_application.SetState(this._tran.DBL_Transaction,
                                                asm_sticky_application_state.Stale(_tran), null);

                string[] ids = asm_sticky_application.RetrieveAll(_tran).Select(s => s.sticky_application_id.ToString()).ToArray();

                // Marks analysed applications stale per enabled module, then rewrites the status
                // column of those modules' tables.
                foreach (int id in live_rules_enabled)
                {
                    asm_sticky_application_rule_module.SetStaleForAnalyzedApps(this._tran.DBL_Transaction, id);
                }

                RefreshApplicationState(live_rules_enabled);
            }

            if (live_rules_disabled.Count > 0)
            {
                List<int> image_id_list;
                List<int> ret_val_app_ids;

                // An empty result returns before the selection is touched.
                GetAffectedApplicationsAndImagesForRuleModules(live_rules_disabled, out ret_val_app_ids, out image_id_list);

                if (ret_val_app_ids == null) return;
                if (ret_val_app_ids.Count == 0) return;

                if (selectionId == null)
                {
                    selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
                }
                var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);

                // New RuleModule objects are built from the ids for the save, which applies the
                // licence filter.
                RuleModule[] guidelines_to_process = live_rules_disabled.Select(rmto => new RuleModule(_tran, user, rmto)).ToArray();
                SaveAnalysisResultsToReportingRepository(guidelines_to_process, image_id_list, ReportQueries.AllReports);

                RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
            }

        }


        /// <summary>
        /// Rebuilds estate data for every module and every image any module affects, without
        /// swapping the selection. Modules are read through the tran argument, but the queries run
        /// on this instance's transaction.
        /// </summary>
        internal void RefreshSummaryReportDataForAllApps(BriveTor.ASM.Common.BusinessLogic.Transaction tran)
        {
            List<RuleModule> gui_rule_modules = new List<RuleModule>();
            foreach (BriveTor.ASM.DataLayer.EntityLayer.asm_rule_module rm in BriveTor.ASM.DataLayer.EntityLayer.asm_rule_module.RetrieveAll(tran))
            {
                var dal_module = new RuleModule(tran, user, rm);
                gui_rule_modules.Add(dal_module);
            }

            List<int> grm_proccessed = new List<int>();
            foreach (RuleModule grm in gui_rule_modules)
            {
                grm_proccessed.Add(grm.DELEntity.rule_module_id);
            }

            List<int> ret_val_app_ids;
            List<int> image_id_list;

            GetAffectedApplicationsAndImagesForRuleModules(grm_proccessed, out ret_val_app_ids, out image_id_list);

            // The flags are 0x20|0x40|0x80|0x800 = 0x8E0. Of the bits the save tests only
            // EstateView is set, so this writes the estate view, pie-chart and summary-table data
            // per module.
            SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(), image_id_list,
                ReportQueries.EstatePieChart | ReportQueries.EstateSummaryTable | ReportQueries.EstateView | ReportQueries.PieCharts);
        }

        /// <summary>
        /// Regenerates all reports for the given modules over a temporary selection of the
        /// applications they affect. It uses this instance's user and transaction for the work.
        /// </summary>
        internal void RefreshDueToCustomReportChange(List<RuleModule> rule_modules_to_refresh,
                                         User user, BriveTor.ASM.Common.BusinessLogic.Transaction tr, int? selectionId = null)
        {
            List<int> module_ids = new List<int>();
            foreach (RuleModule rm in rule_modules_to_refresh)
            {
                module_ids.Add(rm.DELEntity.rule_module_id);
            }

            //refresh repository data
            if (module_ids.Count > 0)
            {
                List<int> image_id_list;
                List<int> ret_val_app_ids;
                GetAffectedApplicationsAndImagesForRuleModules(module_ids, out ret_val_app_ids, out image_id_list);

                // The helper never returns null here, so an empty list is the only no-work case.
                if (ret_val_app_ids.Count < 1) return;

                if (selectionId == null)
                {
                    selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
                }
                var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);

                SaveAnalysisResultsToReportingRepository(rule_modules_to_refresh.ToArray(), image_id_list,
                   ReportQueries.AllReports);

                RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
            }
        }


        /// <summary>
        /// Regenerates all reports for the given modules' ids over a temporary selection of the
        /// applications they affect, doing nothing when none are affected.
        /// </summary>
        internal void RefreshDueToOpenQueryRuleModuleDeletion(List<BriveTor.ASM.BusinessLogic.Objects.RuleModule> open_query_rule_modules, int? selectionId = null)
        {
            List<int> guid_to_process = new List<int>();
            foreach (BriveTor.ASM.BusinessLogic.Objects.RuleModule rm in open_query_rule_modules)
                guid_to_process.Add(rm.Id);


            if (guid_to_process.Count > 0)
            {
                List<int> ret_val_app_ids;
                List<int> image_id_list;

                GetAffectedApplicationsAndImagesForRuleModules(guid_to_process, out ret_val_app_ids, out image_id_list);

                if (ret_val_app_ids == null) return;
                if (ret_val_app_ids.Count == 0) return;

                if (selectionId == null)
                {
                    selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(_tran);
                }
                var previouslySelectedApplications = ReplaceSelectedAppsWith(ret_val_app_ids, selectionId.Value);

                List<RuleModule> gui_rule_modules = new List<RuleModule>();

                foreach (int grm in guid_to_process)
                {
                    RuleModule gui_module = new RuleModule(_tran, user, grm);
                    if (!gui_rule_modules.Contains(gui_module)) gui_rule_modules.Add(gui_module);
                }

                // Tested on the id list rather than the module list. Both hold at least one entry
                // whenever this point is reached.
                if (guid_to_process.Count > 0)
                    SaveAnalysisResultsToReportingRepository(gui_rule_modules.ToArray(), image_id_list, ReportQueries.AllReports);

                RevertApplicationSelection(previouslySelectedApplications, selectionId.Value);
            }

        }
    }
}
