/*
 * A static service layer that turns a caller's token and report parameters into report data,
 * mostly by delegating to BusinessLogic.ReportExtractor, Report, ForwardPath and
 * ActionModuleSummary. Most methods follow one pattern: open a PermissionsServiceHelper for the
 * token, begin a Long or Short transaction, make one business-layer call, commit, and return the
 * result from inside the using block. Report-building methods resolve the RuleModule through the
 * RuleModuleManagers singleton, keyed by the transaction's database configuration identifier, and
 * pass a fixed en-us culture. Retrieve and RetrieveXml commit a preference write in a first
 * transaction and then build the report in a second one. Several methods change their inputs in
 * place: CommonReportData gains a URL entry or a populated selection, and DataSets gain columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;


namespace BriveTor.ASM.BusinessLogic.Service
{
    using ApplicationCompatibility = BriveTor.ASM.BusinessLogic.Objects.ApplicationCompatibility;
    using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

    /// <summary>Provides services for extracting report data</summary>
    public static class ReportExtractor
    {
        /// <summary>
        /// Marker text looked for in the request URL values. RetrieveEstateDataSet treats the
        /// request as the pivot action view when any value contains it, matched through ContainsCI.
        /// </summary>
        private const string PIVOT_ACTION_REPORT_NAME = "pivot_action_view";

        /// <summary>Allows the user to serialise a report</summary>
        /// <param name="crd">Report data</param>
        /// <returns>Serialised report</returns>
        public static string Retrieve(CommonReportData crd)
        {
            Logger.Timestamp("enter ReportExtractor.Retrieve");

            // Runs before any transaction is opened and adds an "External_Data" entry to crd.URL,
            // so the crd passed to the business-layer Retrieve already carries the compatibility
            // XML.
            GetExternal(crd);

            using (var sh = new PermissionsServiceHelper(crd.FormToken))
            {
                // The Long transaction covers only the user lookup and the preference write. It is
                // committed before the report is built, so the saved preference stays even if the
                // later retrieval throws.
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                User user = new AuthenticatedUser().GetUser(sh.Transaction);

                // Expects MergedModuleIdentifiers to be non-null here; GetExternal has already
                // enumerated it with Any().
                if (crd.MergedModuleIdentifiers.Count > 0)
                {
                    // Stores the merged identifiers as one comma-joined string, so ["ModA","ModB"]
                    // becomes "ModA,ModB" under the remediation checked-reports preference key.
                    user.SetSetting("BriveTor.ASM.Profiles.UserPreferences.Remediation.Checked.Reports", String.Join(",", crd.MergedModuleIdentifiers.ToArray()));
                }

                sh.Transaction.CommitTran();

                // Report building gets its own Short transaction on the same helper, started only
                // after the preference commit.
                sh.Transaction.BeginTran(TransactionLengthEnum.Short);

                var retVal = BusinessLogic.ReportExtractor.Retrieve(sh.Transaction, crd);

                sh.Transaction.CommitTran();

                return retVal;
            }
        }

        /// <summary>
        /// Builds the compatibility data for the report's modules and the single selected
        /// application, serialises it to XML and stores it in crd.URL under "External_Data".
        /// </summary>
        private static void GetExternal(CommonReportData crd)
        {
            // Reads the rule module list, passing an empty id list, so the identifiers in crd can
            // be matched against it.
            List<Objects.RuleModule> modules = RuleModuleAdmin.Read(crd.FormToken, new List<int>());
            // With no merged identifiers, the focus report identifier stands in as a one-element
            // list.
            List<string> merged_identifiers = crd.MergedModuleIdentifiers.Any() ? crd.MergedModuleIdentifiers : new List<string> { crd.FocusReportIdentifier };
            // Maps identifiers to module ids with case-insensitive matching and removes
            // duplicates. For example, "abc" and "ABC" both match a module "Abc" with id 7 and
            // give [7]. Identifiers that match no module add nothing.
            List<Int32> moduleIds = merged_identifiers.SelectMany(mir => modules.Where(m => m.Identifier.Equals(mir, StringComparison.InvariantCultureIgnoreCase)).Select(m => m.Id)).Distinct().ToList();

            // Single() requires exactly one application SID in crd.AppSIDs; zero or several throw
            // InvalidOperationException.
            List<List<ApplicationCompatibility>> compatabilityOutput = CompatibilityManagementAdmin.Read(crd.FormToken, moduleIds, crd.AppSIDs.Single());

            // The serializer is built for the runtime type, a list of lists of
            // ApplicationCompatibility, and writes UTF-8 into an in-memory stream.
            XmlSerializer serializer = new XmlSerializer(compatabilityOutput.GetType());
            MemoryStream mem = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(mem, Encoding.UTF8);
            serializer.Serialize(writer, compatabilityOutput);

            // BaseStream is the same MemoryStream the writer was created over, so this cast only
            // reassigns the same instance.
            mem = (MemoryStream)writer.BaseStream;
            UTF8Encoding encoding = new UTF8Encoding();
            // Decodes the whole buffer, including any preamble the writer emitted, before the
            // declaration is trimmed off.
            string returnString = encoding.GetString(mem.ToArray());

            // Keeps only the text after the first "?>", which drops the XML declaration and
            // anything in front of it. If "?>" were absent, IndexOf gives -1 and Substring(1)
            // would remove only the first character.
            returnString = returnString.Substring(returnString.IndexOf("?>", StringComparison.Ordinal) + 2);

            crd.URL.Add("External_Data", returnString);
        }

        /// <summary>Allows the user to serialise a report with the dates preserved</summary>
        /// <param name="crd">Report data</param>
        /// <returns>Serialised report</returns>
        public static string RetrieveXml(CommonReportData crd)
        {
            Logger.Timestamp("enter ReportExtractor.Retrieve");

            using (var sh = new PermissionsServiceHelper(crd.FormToken))
            {
                // Same two-transaction sequence as Retrieve, but without the GetExternal step.
                // Unlike Retrieve, this path also accepts a null MergedModuleIdentifiers.
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                User user = new AuthenticatedUser().GetUser(sh.Transaction);

                if (crd.MergedModuleIdentifiers != null && crd.MergedModuleIdentifiers.Any())
                {
                    user.SetSetting("BriveTor.ASM.Profiles.UserPreferences.Remediation.Checked.Reports", String.Join(",", crd.MergedModuleIdentifiers.ToArray()));
                }

                sh.Transaction.CommitTran();

                sh.Transaction.BeginTran(TransactionLengthEnum.Short);

                // Delegates to the XML variant, which the summary describes as keeping dates
                // intact. GetIssueDistributionData and GetActionEffortData parse its output.
                var retVal = BusinessLogic.ReportExtractor.RetrieveXml(sh.Transaction, crd);

                sh.Transaction.CommitTran();


                return retVal;
            }
        }

        /// <summary>
        /// Produces the XML through RetrieveXml, with its own helper and transactions, then hands
        /// the text to the business-layer parser. tMax and tPortfolio are passed by ref to that
        /// parser.
        /// </summary>
        public static DataTable GetIssueDistributionData(CommonReportData crd, ref int tMax, ref int tPortfolio)
        {
            string xml = RetrieveXml(crd);

            return BusinessLogic.ReportExtractor.GetIssueDistributionData(xml, ref tMax, ref tPortfolio);
        }


        public static ActionEffortData GetActionEffortData(CommonReportData crd, string moduleid)
        {
            // Opens an outer helper and Short transaction. RetrieveXml, called inside it, opens a
            // second helper with the same token, so only the parsing step runs on this outer
            // transaction.
            using (var sh = new PermissionsServiceHelper(crd.FormToken))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Short);
                var xml = RetrieveXml(crd);
                var actionEffortData = BusinessLogic.ReportExtractor.GetActionEffortData(xml,moduleid,sh.Transaction);
                sh.Transaction.CommitTran();

                return actionEffortData;
            }
        }

        /// <summary>Returns a dataset which contains expanded details to specific tables within a report.</summary>
        /// <param name="rule_identifiers">List of specified rule identifier</param>
        /// <param name="conflicting_app_ids">List of conflicting application ids</param>
        public static ReportExpandedDetails RetrieveReportExpandedDetails(string token, string module_id, List<string> rule_identifiers, int appliction_id, List<int> conflicting_app_ids)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                // Thin wrapper: the whole expanded-details query runs in one Long transaction
                // committed before return.
                var retVal = BusinessLogic.ReportExtractor.RetrieveReportExpandedDetails(sh.Transaction, module_id, rule_identifiers, appliction_id, conflicting_app_ids);
                sh.Transaction.CommitTran();
                return retVal;
            }
        }

        /// <summary>Returns CSV text which contains expanded details to specific tables within a report.</summary>
        /// <param name="rule_identifiers">List of specified rule identifier</param>
        /// <param name="conflicting_transient_app_ids">List of conflicting application ids</param>
        public static string RetrieveReportExpandedDetailsCsv(string token, string module_id, List<string> rule_identifiers, int sticky_app_id, List<int> conflicting_transient_app_ids, CultureInfo culture, out string application_name)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                // application_name is an out value that the business-layer call assigns and passes
                // straight back to the caller.
                var retVal = BusinessLogic.ReportExtractor.RetrieveReportExpandedDetailsCsv(sh.Transaction, module_id, rule_identifiers, sticky_app_id, conflicting_transient_app_ids, culture, out application_name);
                sh.Transaction.CommitTran();
                return retVal;
            }
        }

        public static byte[] RetrievePdf(CommonReportData crd, int? report_customisation_id, NameValueCollection request_url, string resourcesPhysicalPath)
        {
            using (var sh = new PermissionsServiceHelper(crd.FormToken))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                var user = new AuthenticatedUser().GetUser(sh.Transaction);
                
                // Fills the selected applications on crd for the authenticated user's id before
                // rendering, so the caller's crd is changed in place.
                crd.PopulateSelectedApps(sh.Transaction, user.DELEntity.user_id);

                var retVal = BusinessLogic.ReportExtractor.RetrievePdf(sh.Transaction, crd, report_customisation_id, request_url, resourcesPhysicalPath);

                sh.Transaction.CommitTran();

                return retVal;
            }
        }

        /// <summary>Returns a dataset which contains id's which shouldn't be shown</summary>
        public static DataSet HiddenRecordsDataSet(string token, DataSet input_ds, RuleModule _rule_module)
        {

            // Filled in its own short-lived helper, which is committed and disposed before the
            // DataSet is changed, so the row loop below runs with no transaction open. Keys are
            // sticky application ids.
            Dictionary<int, Use> _used_sticky_dict;
            using (PermissionsServiceHelper _sh = new PermissionsServiceHelper(token))
            {
                _sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                _used_sticky_dict = Synchronisation.GetUses(_sh.Transaction, _rule_module.ProductIdentifier);
                _sh.CommitTran();
            }

            // Only tables 0 and 3 are processed, so input_ds needs at least four tables. Each one
            // needs sticky_application_id, remediation_use, Standard Risk and Customised Risk
            // columns.
            foreach (System.Data.DataTable _dt in new System.Data.DataTable[] { input_ds.Tables[0], input_ds.Tables[3] })
            {
                //setup additional column in output data set
                DataColumn _assessment_use = new DataColumn("assessment_use", typeof(string));
                // DataColumnCollection.Add throws DuplicateNameException if the column already
                // exists, so a DataSet can only pass through this method once.
                _dt.Columns.Add(_assessment_use);

                //Updates assessment_use and remediation_use columns based on stickys being used by assessment report and auto blacklist based on sticky usage
                foreach (DataRow _row in _dt.Rows)
                {
                    // The cast needs sticky_application_id to hold a boxed int; DBNull would throw
                    // InvalidCastException. For example, id 42 present in the uses dictionary
                    // gives "1", and an absent id gives "0".
                    _row["assessment_use"] = _used_sticky_dict.ContainsKey((int)_row["sticky_application_id"]) ? "1" : "0";
                    // remediation_use is overwritten to mirror assessment_use for every row.
                    _row["remediation_use"] = _row["assessment_use"];

                    //Adding hidden risk header
                    if (_row["assessment_use"].ToString() == "0")
                    {
                        // Rows for applications without a recorded use get a risk of 99 in both
                        // risk columns. Under the ascending sort below, they come after any row
                        // with a lower risk.
                        _row["Standard Risk"] = 99;
                        _row["Customised Risk"] = 99;
                    }
                }
            }

            // Sets only the default view of table 0; the underlying rows are not reordered, and
            // table 3 is not sorted. The same DataSet instance is returned, changed in place.
            input_ds.Tables[0].DefaultView.Sort = "[Standard Risk] ASC, [Application] ASC, [Version] ASC";
            return input_ds;
        }

        public static DataSet RetrieveApplicationDetailDataSet(string token, List<int> sticky_ids, List<int> sel_ids, string[] merged_report_identifiers, string module_identifier, int? image_id, int? pre_image_id)
        {
            DataSet ret;
            // Culture is fixed to en-us here rather than taken from the caller.
            CultureInfo culture = new CultureInfo("en-us");

            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                // Duplicate selected ids are removed before they are converted to ApplicationId
                // values.
                List<ApplicationId> selected_app_ids = ApplicationId.BuildListFromInts(sel_ids.Distinct().ToList(), false);

                // The module manager is chosen by the identifier of the database configuration
                // behind this transaction, so modules resolve against the caller's database.
                var manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                RuleModule module = manager.GetRuleModule(module_identifier);
                Report report = new Report(module);

                List<ApplicationId> sticky_app_ids = ApplicationId.BuildListFromInts(sticky_ids.Distinct().ToList(), false);
                // With no merged identifiers, the report is merged over just its own module
                // identifier.
                if (merged_report_identifiers == null || merged_report_identifiers.Length <= 0)
                    merged_report_identifiers = new string[] { module.Identifier };

                var user = new AuthenticatedUser().GetUser(sh.Transaction);
                var user_id = user.DELEntity.key_id;

                // The user key id comes from the authenticated user inside this transaction; the
                // image and pre-image ids are passed through unchanged.
                ret = report.GetApplicationDetailDataSet(sh.Transaction, sticky_app_ids, selected_app_ids, culture, module, null, user_id, image_id, pre_image_id, merged_report_identifiers);
                sh.Transaction.CommitTran();

            }
            return ret;
        }

        public static DataSet RetrieveActionDetailDataSet(string token, List<int> sticky_ids, string base_url, NameValueCollection url, int user_id, int? image_id, int? pre_image_id, string[] merged_report_identifiers)
        {
            DataSet ret;
            // The module identifier comes from the FRMKEY_MODULE_ID URL key; NameValueCollection
            // returns null if that key is missing.
            string mi = url["FRMKEY_MODULE_ID"];
            CultureInfo culture = new CultureInfo("en-us");

            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                var manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                RuleModule module = manager.GetRuleModule(mi);
                Report report = new Report(module);
                // Only the first sticky id is used; an empty list throws
                // ArgumentOutOfRangeException.
                ApplicationId sticky_id = new ApplicationId((StickyApplicationId)sticky_ids[0]);
                if (merged_report_identifiers == null || merged_report_identifiers.Length <= 0)
                    merged_report_identifiers = new string[] { module.Identifier };

                // user_id is the caller-supplied value, not looked up from the authenticated user,
                // and the token is passed through to the report as well.
                ret = report.GetActionDetailData(sh.Transaction, sticky_id, culture, module, user_id, image_id, pre_image_id, merged_report_identifiers, token);
                sh.Transaction.CommitTran();
            }
            return ret;
        }

        public static DataSet RetrieveEstateDataSet(string token, List<int> sticky_ids, string base_url, NameValueCollection url, string userID, bool is_estateview)
        {
            var output_ds = new DataSet();

            string report_id = url["FRMKEY_MODULE_ID"];
            CultureInfo culture = new CultureInfo("en-us");
            using (var sh = new PermissionsServiceHelper(token))
            {
                //If this is the estate view we don't know what apps have been passed in - so we have to get all sticky ids
                if (is_estateview)
                {
                    sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                    var app_array = asm_sticky_application.RetrieveAll(sh.Transaction);
                    sh.Transaction.CommitTran();
                    sticky_ids = asm_sticky_application.BuildAppIDList(app_array);
                }

                // The same sticky id list serves as both the application list and the selected
                // list.
                var report_data = new CommonReportData(token, sticky_ids, null, base_url, url, sticky_ids, null, null);

                // With no application SIDs, no transaction is opened and the empty DataSet created
                // at the top is returned.
                if (report_data.AppSIDs.Count > 0)
                {
                    sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                    var manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                    RuleModule module = manager.GetRuleModule(report_id);
                    Report report = new Report(module);
                    // True when any URL value contains the pivot action view marker, whatever its
                    // key.
                    bool is_pivot_action_view = url.AllKeys.Any(v => url[v].ContainsCI(PIVOT_ACTION_REPORT_NAME));

                    // The two false flags are passed as fixed values, alongside the pivot and
                    // estate-view flags worked out above.
                    output_ds = report.GetEstateViewDataTable(sh.Transaction, sticky_ids, culture, module, false, false, is_pivot_action_view, is_estateview);
                    sh.Transaction.CommitTran();
                }
            }
            return output_ds;
        }

        /// <summary>Gets the data for the Sitemap report.</summary>
        public static DataSet RetrieveSiteMapDataSet(string token, int sticky_id, string base_url, NameValueCollection url, string userID)
        {
            DataSet ret;
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                var manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                // The sitemap always uses the "IEModule" rule module, whatever the request
                // contains.
                RuleModule module = manager.GetRuleModule("IEModule");
                Report report = new Report(module);
                ret = report.GetSiteMapDataSet(sh.Transaction, sticky_id);
                sh.Transaction.CommitTran();
            }
            return ret;
        }

        /// <summary>Gets the data for the application risk (THIS IS NOW JUST INVENTORY SUMMARY) report</summary>
        public static DataSet RetrieveDataSet(string token, List<int> sticky_ids,
                                            Dictionary<string, string> url, string userID)
        {
            // url is a Dictionary here, so a missing FRMKEY_MODULE_ID key throws
            // KeyNotFoundException rather than giving null.
            string report_id = url["FRMKEY_MODULE_ID"];
            CultureInfo culture = new CultureInfo("en-us");
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                var manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);

                RuleModule module = manager.GetRuleModule(report_id);

                Report report = new Report(module);
                // Convert.ToInt32 turns a null userID into 0 and throws FormatException for
                // non-numeric text.
                DataSet output_ds = report.GetAppGroupSummaryDataSet(sh.Transaction, "", "", culture, module, Convert.ToInt32(userID)); //Type2/3 we do not filter on date at all.
                sh.Transaction.CommitTran();

                // Runs after the commit but still inside this helper, and opens its own helper for
                // the same token. It changes output_ds in place, which is why its return value is
                // not used.
                HiddenRecordsDataSet(token, output_ds, module);
                return output_ds;
            }
        }

        public static DataSet RetrieveActionViewDataSet(string token, List<int> sticky_ids,
                                            NameValueCollection url, string base_url, string userID)
        {
            var output_ds = new DataSet();

            // An empty module list and two empty type strings are passed through to
            // GetActionSummaryData unchanged.
            var mods = new List<Objects.RuleModule>();
            string[] types = { "", "" };

            string report_id = url["FRMKEY_MODULE_ID"];
            CultureInfo culture = new CultureInfo("en-us");
            using (var sh = new PermissionsServiceHelper(token))
            {
                var report_data = new CommonReportData(token, sticky_ids, null, base_url, url, sticky_ids, null, null);

                // With no application SIDs, no transaction is started and an empty DataSet is
                // returned.
                if (report_data.AppSIDs.Count > 0)
                {
                    sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                    var manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);

                    RuleModule module = manager.GetRuleModule(report_id);

                    Report report = new Report(module);
                    // The axes are synchronised and then loaded on the same transaction before the
                    // action summary is built from this report.
                    report.SyncAxisOne(sh.Transaction);
                    report.GetAxes(sh.Transaction, culture);
                    List<ApplicationId> selected_app_ids = ApplicationId.BuildListFromInts(sticky_ids, false);

                    output_ds = report.GetActionSummaryData(sh.Transaction, culture, selected_app_ids, module, mods, types, false);
                    sh.Transaction.CommitTran();
                }
            }
            return output_ds;
        }

        public static DataSet RetrieveActionModuleSummaryDataSet(string token, List<int> sticky_ids)
        {
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(token))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Long);

                var summary = new ActionModuleSummary();
                // The whole summary is read in one Long transaction and returned after commit.
                DataSet ret = summary.GetDataSet(nsh.Transaction, sticky_ids);

                nsh.Transaction.CommitTran();
                return ret;
            }
        }

        /// <summary>
        /// Function returns details for a list of application containing data needed for constructing forward path
        /// </summary>
        public static Dictionary<int, List<ForwardPathGenericObject>> ConstructForwardPathApplicationDetails(string token, List<Objects.Application> apps)
        {
            Dictionary<int, List<ForwardPathGenericObject>> appDetails;
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(token))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Long);

                var fp = new ForwardPath();

                // Each application's Id is treated as a sticky application id.
                var app_ids = apps.Select(app => new ApplicationId((StickyApplicationId)app.Id)).ToList();
                // Completes the ids on the list in place, inside the transaction, before
                // Application objects are built from them.
                ApplicationId.MakeComplete(nsh.Transaction, app_ids);

                var completers = app_ids.ToList();
                // Each Application is constructed from a completed id within the same open
                // transaction.
                var applications = completers.Select(id => new Application(nsh.Transaction, id)).ToList();

                appDetails = fp.ConstructForwardPathApplicationDetailsEx(nsh.Transaction, applications);

                nsh.Transaction.CommitTran();
            }
            return appDetails;
        }

        /// <summary>
        /// Building forward path assemblies
        /// </summary>
        public static void BuildForwardPathSharedAssembly(List<ForwardPathGenericObject> singleapplicationdetails, string token)
        {
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(token))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Long);

                var fp = new ForwardPath();
                // Builds the shared assembly from the given details while the Long transaction is
                // open; the flag is passed as true.
                fp.BuildSharedAssembly(singleapplicationdetails, true);

                nsh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Calls the forward path object to construct a dictionary of application information
        /// </summary>
        public static List<ForwardPathGenericObject>[] ObtainForwardPathApplicationDetails(string token, int? selectionId)
        {
            List<ForwardPathGenericObject>[] appDetails;
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(token))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Short);

                // Loads the applications the user has selected; selectionId may be null and is
                // passed through as given.
                List<Application> apps = Application.GetAllUserSelectedApplications(nsh.Transaction, selectionId);

                var fp = new ForwardPath();
                var appList = fp.ConstructForwardPathApplicationDetailsEx(nsh.Transaction, apps);

                // Copies the dictionary values into an array in the dictionary's enumeration
                // order; the integer keys are not kept.
                appDetails = new List<ForwardPathGenericObject>[appList.Values.Count];
                appList.Values.CopyTo(appDetails, 0);

                nsh.CommitTran();
            }

            return appDetails;
        }

        /// <summary>Gets the data needed by the report server to produce the overview page</summary>
        public static DataSet RetrieveOverViewDataSet(string token, List<int> sticky_ids, string userID)
        {
            DataSet ret;
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(token))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Long);
                // The sticky ints are turned into ApplicationId values through the open
                // transaction, so that conversion is covered by the same commit.
                ret = BusinessLogic.ReportExtractor.RetrieveOverViewDataSet(
                    nsh.Transaction,
                    ApplicationId.BuildListFromSticky(nsh.Transaction, sticky_ids),
                    userID);
                nsh.Transaction.CommitTran();
            }
            return ret;
        }

        /// <summary>
        /// Get the default home page overview for the repository
        /// </summary>
        public static DataSet RetrieveDefaultRepositoryOverview(string token)
        {
            DataSet result;
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                // A static ForwardPath call with no per-user inputs beyond the token's
                // permissions.
                result = ForwardPath.GetRepositoryDefaultOverview(sh.Transaction);
                sh.Transaction.CommitTran();
            }
            return result;
        }

        /// <summary>
        /// Gets the data needed by the report server to produce the search and browse results
        /// </summary>
        public static string RetrieveSearchandBrowse(string token, CommonReportData crd, string searchfor, string binaries)
        {
            // Uses the separate token argument for permissions rather than crd.FormToken;
            // RetrieveSearchandBrowseSearch below uses crd.FormToken for the same business call.
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(token))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Long);
                string retVal = BusinessLogic.ReportExtractor.RetrieveSearchandBrowse(nsh.Transaction, crd, searchfor, binaries);
                nsh.Transaction.CommitTran();
                return retVal;
            }
        }

        public static string RetrieveSearchandBrowseSearch(CommonReportData crd, string searchfor, string binaries)
        {
            using (PermissionsServiceHelper nsh = new PermissionsServiceHelper(crd.FormToken))
            {
                nsh.Transaction.BeginTran(TransactionLengthEnum.Long);
                string retVal = BusinessLogic.ReportExtractor.RetrieveSearchandBrowse(nsh.Transaction,crd, searchfor, binaries);
                nsh.Transaction.CommitTran();
                return retVal;
            }
        }

        public static string RetrieveCsv(CommonReportData crd, int? report_customisation_id, NameValueCollection request_url)
        {
            string retVal;
            using (var sh = new PermissionsServiceHelper(crd.FormToken))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Long);
                // Resolves the authenticated user inside the transaction before the CSV is built;
                // the returned user is not stored.
                new AuthenticatedUser().GetUser(sh.Transaction);

                retVal = BusinessLogic.ReportExtractor.RetrieveCsv(sh.Transaction, crd, report_customisation_id, request_url);

                sh.Transaction.CommitTran();
            }

            return retVal;
        }


        public static Pair<List<int>, List<int>> GetModuleRAGforApps(string token, int rule_module_id, List<int> sticky_ids, out bool customised)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {

                // Begins and commits through the helper itself rather than its Transaction
                // property.
                sh.BeginTran(TransactionLengthEnum.Long);

                new AuthenticatedUser().GetUser(sh.Transaction);

                // customised is an out flag assigned by the business-layer call and returned as
                // is.
                var result = BusinessLogic.ReportExtractor.GetModuleRAGforApps(sh.Transaction, rule_module_id, sticky_ids, out customised);

                sh.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Where there is a copy to the usage table (i.e. last client assessment/remediation report/merge) call this method:-
        /// The method analyses and persists all the rags for every module in the rule catalog [in fingerprint_application_rag_by_product table]
        /// It also persists arrays against the rule_module and the application in the usage table [take into account any existing arrays - these need to be preserved]
        ///     ecr_block_results, ecr_block_rags, fp_adoption_blockers [fp_adoption_count comes from here], fp_adoption_eligibility, fp_adoption_rags_by_block
        ///     fp_adoption_results, fp_adoption_results_details, fp_application_rags, fp_unviable_reasons
        /// </summary>
        public static ApplicationReportRAGS GetAllRAGforApps(string token, int moduleId, List<int> sticky_ids, out bool customised)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {

                sh.BeginTran(TransactionLengthEnum.Long);

                new AuthenticatedUser().GetUser(sh.Transaction);

                // Wraps the single module id in a one-element list so the all-modules RAG routine
                // handles just this module.
                var result = BusinessLogic.ReportExtractor.GetRAGforAllModules(sh.Transaction, sticky_ids, new List<int> { moduleId }, out customised);

                sh.CommitTran();
                return result;
            }
        }

        public static List<ApplicationRags> GetModuleRAGforAppsFromRepository(string token, int rule_module_id, List<int> sticky_application_ids)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Long);
                var result = BusinessLogic.ReportExtractor.GetModuleRAGforAppsFromRepository(sh.Transaction, rule_module_id, sticky_application_ids);
                sh.CommitTran();
                return result;
            }
        }

        public static List<ApplicationRagsPerModule> GetApplicationRagsPerModuleFromRepository(string token, int rule_module_id, List<int> sticky_application_ids, int? image_id, int? pre_image_id)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                // Duplicate sticky ids are removed before the query, so each application appears
                // at most once in the request.
                sticky_application_ids = sticky_application_ids.Distinct().ToList();
                sh.BeginTran(TransactionLengthEnum.Long);
                var result = BusinessLogic.ReportExtractor.GetApplicationRagsPerModuleFromRepository(sh.Transaction, rule_module_id, sticky_application_ids, image_id, pre_image_id);
                sh.CommitTran();
                return result;
            }
        }

        public static ActionEffortData GetActionEffortData(string token,
                                                           List<int> app_sids,
                                                           int? customisation_sid,
                                                           NameValueCollection request_url,
                                                           List<int> selected_app_sids,
                                                           string moduleid)
        {
            // A missing customisation id defaults to 1.
            if (!customisation_sid.HasValue)
                customisation_sid = 1;

            // The reports base URL comes from the ServerConfiguration singleton rather than the
            // caller.
            var crd = new CommonReportData(token, app_sids, customisation_sid, Singleton<ServerConfiguration>.Instance.ReportsBaseUrl, request_url, selected_app_sids, null, null);

            // Delegates to the CommonReportData overload, which opens its own helper and
            // transaction.
            return ReportExtractor.GetActionEffortData(crd, moduleid);
        }
        /// <summary>
        /// Obtains collections of applications and their associated ragging and some other key data items for a single named module
        /// </summary>
        /// <param name="token">Logged in token with permission to access applications</param>
        /// <param name="appSids">List of sticky appids to check for</param>
        /// <param name="moduleid">Identifier of module in question</param>
        /// <param name="preImageId">If applicable the database table id of baseline image for comparison|null to ignore</param>
        /// <param name="imageId">Secondary database table id of baseline image for comparison|null to ignore</param>
        /// <returns>Summary outputs per app</returns>
        public static List<ApplicationAnalyseResults> GetApplicationAnalyseResults(string token, List<int> appSids, string moduleid, int? preImageId, int? imageId)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Long);

                // The business call takes imageId before preImageId, the opposite order to this
                // method's parameters.
                var analysis = BusinessLogic.ReportExtractor.GetApplicationAnalyseResults(sh.Transaction, appSids, moduleid, imageId, preImageId);

                sh.CommitTran();
                return analysis;
            }
        }
        /// <summary>
        /// Obtains the total rags for a single named module
        /// </summary>
        /// <param name="token">Logged in token with permission to access applications</param>
        /// <param name="moduleid">Identifier of module in question</param>
        /// <param name="preImageId">If applicable the database table id of baseline image for comparison|null to ignore</param>
        /// <param name="imageId">Secondary database table id of baseline image for comparison|null to ignore</param>
        /// <returns>Total rags</returns>
        public static Rags TotalRags(string token, string moduleid, int? preImageId, int? imageId)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Long);

                // Same argument order as above: imageId comes before preImageId in the business
                // call.
                var analysis = BusinessLogic.ReportExtractor.TotalRags(sh.Transaction, moduleid, imageId, preImageId);
                
                sh.CommitTran();
                return analysis;
            }
        }
        /// <summary>
        /// Obtains collections of applications and their associated complexity score ragging and risk type for a single named module
        /// </summary>
        /// <param name="token">Logged in token with permission to access applications</param>
        /// <param name="appSids">List of sticky appids to check for</param>
        /// <param name="moduleid">Identifier of module in question</param>
        /// <param name="preImageId">If applicable the database table id of baseline image for comparison|null to ignore</param>
        /// <param name="imageId">Secondary database table id of baseline image for comparison|null to ignore</param>
        /// <returns>Summary outputs per app</returns>
        public static List<ApplicationAction> GetActionForApps(string token, List<int> appSids, string moduleid, int? preImageId, int? imageId)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Long);

                // Image ids are again passed as imageId, then preImageId.
                var result = BusinessLogic.ReportExtractor.GetActionForApps(sh.Transaction, appSids, moduleid, imageId, preImageId);
                sh.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Obtains cost value which is result of running transient remediation action on given sticky application identifier in the context
        /// of image/preimage using given action family
        /// </summary>
        /// <returns>less than 0 for error, greater than 0 total cost value (note exact cost depends upon customisation.MakeCostWrapper) or 0 for
        /// no work needed|not applicable</returns>
        public static int SimpleApplicationCost(string token, string identifier, List<string> mergedIdentifiers, int applicationId, int? preImageId, int? imageId)
        {
            using (var psh = new PermissionsServiceHelper(token))
            {
                psh.BeginTran(TransactionLengthEnum.Long);

                // The authenticated user is passed into the cost calculation along with the merged
                // identifiers.
                var user = new AuthenticatedUser().GetUser(psh.Transaction);
                
                // The cost arguments end with imageId and then preImageId, reversing this method's
                // parameter order.
                var result = BusinessLogic.ReportExtractor.SimpleApplicationCost(
                    psh.Transaction,
                    user,
                    identifier,
                    mergedIdentifiers,
                    applicationId,
                    imageId,
                    preImageId);

                psh.CommitTran();

                return result;
            }
        }

        /// <summary>
        /// Obtains cost value which is result of running transient remediation action on given sticky application identifier in the context
        /// of image/preimage using given action family
        /// </summary>
        /// <returns>less than 0 for error, greater than 0 total cost value (note exact cost depends upon customisation.MakeCostWrapper) or 0 for
        /// no work needed|not applicable</returns>
        public static double FullApplicationCost(string token, string identifier, List<string> mergedIdentifiers, int applicationId, int? preImageId, int? imageId)
        {
            using (var psh = new PermissionsServiceHelper(token))
            {
                psh.BeginTran(TransactionLengthEnum.Long);

                var user = new AuthenticatedUser().GetUser(psh.Transaction);
                
                // Same call shape as SimpleApplicationCost, but the business-layer result is a
                // double rather than an int.
                var result = BusinessLogic.ReportExtractor.FullApplicationCost(
                    psh.Transaction,
                    user,
                    identifier,
                    mergedIdentifiers,
                    applicationId,
                    imageId,
                    preImageId);

                psh.CommitTran();

                return result;
            }
        }
    }
}
