/*
 * Builds the error-summary report for a rule module as an XML string, along with helpers that run
 * embedded SQL templates for related data sets. GetErrSummaryRulesTable walks every group and rule
 * of the report's module through visitor callbacks and writes one row per active rule with zero
 * counts. Those callbacks share the _culture and _group fields, so the table has to be built
 * through that method. GetErrSummary then fills the count and percent of those rows from the
 * per-rule application rows returned by GetErrSummaryRuleAppTable, and turns the filtered, sorted
 * rule rows into group, rule and app elements. Each query method uploads assessment mappings
 * through AxisMappings, substitutes placeholders into its SQL resource and fills the result
 * through a data adapter from the transaction's provider factory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Xml;
using System.Globalization;
using BriveTor.ASM.DataLayer.EntityLayer;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

    /// <summary>
    /// The visitors pass the current group and culture through instance fields, so a table build on
    /// one instance must finish before another build on the same instance starts.
    /// </summary>
    public class AppByError : ReportQuery
    {
        /// <summary>
        /// Containts the field for the data table that can be filled for resulting information.
        /// </summary>
        public enum err_summary_rules_columns
        {
            /// <summary>
            /// The ordinal of each member is used as the column index in the summary table, so this
            /// order must match the order of Columns.Add in GetErrSummaryRulesTable; action_rag is
            /// the last member and no column is added for it.
            /// </summary>
            group_identifier = 0,
            group_name,
            group_desc,
            rule_identifier,
            rule_name,
            rule_desc,
            mani,
            reme,
            fixable,
            test,
            rag,
            count,
            percent,
            action_rag
        }

        #region Members
        /// <summary>
        /// The report enumeration to execute.
        /// </summary>
        private Report _report;

        /// <summary>
        /// Culture the rule visitor uses for every localized name and text; GetErrSummaryRulesTable
        /// sets it just before enumeration.
        /// </summary>
        private CultureInfo _culture;
        /// <summary>
        /// Group currently being enumerated; it is set only while
        /// GetErrSummaryRulesDataTableGroupVisitor runs that group's rules, and cleared afterwards.
        /// </summary>
        private RuleGroup _group;
        #endregion

        #region Constructor
        internal AppByError(Report report) : base()
        {
            _report = report;
        }
        #endregion

        #region GetErrSummaryDataTable
        /// <summary>
        /// Builds an empty table whose columns follow the enum order, then lets the module's group
        /// enumeration fill it; count and percent start at zero and are filled in later by
        /// GetErrSummary.
        /// </summary>
        internal DataTable GetErrSummaryRulesTable(Transaction tran, string filter, CultureInfo culture)
        {
            DataTable errSummaryDataTable = new DataTable();

            errSummaryDataTable.Columns.Add(err_summary_rules_columns.group_identifier.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.group_name.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.group_desc.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.rule_identifier.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.rule_name.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.rule_desc.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.mani.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.reme.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.fixable.ToString(), typeof(bool));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.test.ToString(), typeof(string));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.rag.ToString(), typeof(int));

            // Percent is a string column, so any numeric value written to it is stored as text.
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.count.ToString(), typeof(int));
            errSummaryDataTable.Columns.Add(err_summary_rules_columns.percent.ToString(), typeof(string));

            // Must be assigned before EnumerateGroups, because the rule visitor reads it for each
            // localized value.
            _culture = culture;
            // The table itself is passed as the visitor state, and that is how each rule row
            // reaches it.
            _report.RuleModule.EnumerateGroups(new RuleGroupVisitor(GetErrSummaryRulesDataTableGroupVisitor), errSummaryDataTable);

            return errSummaryDataTable;
        }

        /// <summary>
        /// Goes through each rule group one at a time that is returned from the collection on the RuleModuleManager.  It then
        /// goes through and finds each of the rules that match that group.
        /// </summary>
        private void GetErrSummaryRulesDataTableGroupVisitor(RuleGroup rule_group, object state)
        {
            // The rule visitor reads group details from this field rather than from its own group
            // parameter; clearing it afterwards keeps it non-null only during a group's
            // enumeration.
            _group = rule_group;
            rule_group.EnumerateRules(new RuleVisitor(GetErrSummaryRulesDataTableRuleVisitor), state);
            _group = null;
        }

        /// <summary>
        /// Only puts a rule into the data table that is currently active.
        /// </summary>
        private void GetErrSummaryRulesDataTableRuleVisitor(RuleGroup rule_group, Rule rule, object state)
        {
            DataTable errorsSummaryRulesDataTable = (DataTable)state;

            // Inactive rules produce no row, so they never get a count and never appear in the
            // report.
            if (rule.Active== true)
            {
                DataRow errSummaryRulesRow = errorsSummaryRulesDataTable.NewRow();

                // Columns are addressed by enum ordinal; for example, rule_identifier is 3 because
                // it is the fourth member.
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.group_identifier)] = _group.Identifier;
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.group_name)] = _group.Name(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.group_desc)] = _group.Description(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.rule_identifier)] = rule.Identifier;
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.rule_name)] = rule.Name(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.rule_desc)] = rule.Description(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.mani)] = rule.Manifestation(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.reme)] = rule.Remediation(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.fixable)] = rule.is_fixable;
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.test)] = rule.TestPlan(_culture);
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.rag)] = rule.rag;

                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.count)] = 0;
                // The double 0.00 is converted to text by the string column.
                errSummaryRulesRow[Convert.ToInt32(err_summary_rules_columns.percent)] = 0.00;

                errorsSummaryRulesDataTable.Rows.Add(errSummaryRulesRow);
            }
        }
        #endregion

        #region GetSummaryRuleUniqueAppsInGroupTable
        /// <summary>
        /// Fills one table from the UniqueAppsInGroup SQL resource for the given module, limited to
        /// the given applications or, when app_sids is null, to the fallback subquery below.
        /// </summary>
        internal DataTable GetSummaryRuleUniqueAppsInGroupTable(Transaction tran, List<ApplicationId> app_sids, RuleModule rule_module)
        {
            DataTable dtUniqueAppsInGroup = null;

            using (AxisMappings axisMappings = new AxisMappings(tran))
            {
                // Mappings are uploaded inside the AxisMappings scope before the query runs.
                axisMappings.UploadAssessmentMappings(new System.Guid().ToString());

                using (DbDataAdapter uniqueAppsInGroupDA = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter())
                {
                    uniqueAppsInGroupDA.SelectCommand = tran.CreateCommand();

                    string app_sids_string = "";

                    // A null list leaves the string empty, which selects the fallback subquery
                    // below.
                    if (app_sids != null)
                        app_sids_string = ApplicationId.BuildAppIDString(tran, app_sids, true);

                    string parameterisedUniqueAppsInGroupSQL = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.UniqueAppsInGroup.sql");
                    // Placeholders are filled by plain text replacement, so the module identifier
                    // and the application id string become part of the SQL text.
                    parameterisedUniqueAppsInGroupSQL = parameterisedUniqueAppsInGroupSQL.Replace("{MODULE_NAME}", Convert.ToString(rule_module.Identifier));

                    // With no ids, the query is restricted to applications that have a row in
                    // asm_sticky_application, through the right join in the substituted subquery.
                    if (app_sids_string != "")
                        parameterisedUniqueAppsInGroupSQL = parameterisedUniqueAppsInGroupSQL.Replace("{APP_TIDS}", app_sids_string);
                    else
                        parameterisedUniqueAppsInGroupSQL = parameterisedUniqueAppsInGroupSQL.Replace("{APP_TIDS}", "select aa.application_id from asm_application aa right join asm_sticky_application asa on aa.application_id = asa.sticky_application_id");

                    uniqueAppsInGroupDA.SelectCommand.CommandText = parameterisedUniqueAppsInGroupSQL;

                    dtUniqueAppsInGroup = new DataTable();

                    uniqueAppsInGroupDA.Fill(dtUniqueAppsInGroup);
                }
            }
            return dtUniqueAppsInGroup;
        }
        #endregion

        /// <summary>
        /// Follows the same steps as GetSummaryRuleUniqueAppsInGroupTable, but uses the
        /// UniqueAppsByAction resource, an {APP_SIDS} placeholder and a DataSet, so each result set
        /// becomes its own table; app_sids goes to BuildAppIDString with no null check.
        /// </summary>
        public DataSet GetSummaryRuleUniqueAppsInActionSet(Transaction tran, List<ApplicationId> app_sids, RuleModule rule_module)
        {
            DataSet dsUniqueAppsInGroup;

            using (AxisMappings axisMappings = new AxisMappings(tran))
            {
                axisMappings.UploadAssessmentMappings(new System.Guid().ToString());

                dsUniqueAppsInGroup = new DataSet();

                using (DbDataAdapter uniqueAppsInGroupDA = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter())
                {
                    uniqueAppsInGroupDA.SelectCommand = tran.CreateCommand();

                    string app_sids_string = ApplicationId.BuildAppIDString(tran, app_sids, true);

                    string parameterisedUniqueAppsInGroupSQL = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.UniqueAppsByAction.sql");
                    parameterisedUniqueAppsInGroupSQL = parameterisedUniqueAppsInGroupSQL.Replace("{MODULE_NAME}", Convert.ToString(rule_module.Identifier));
                    parameterisedUniqueAppsInGroupSQL = parameterisedUniqueAppsInGroupSQL.Replace("{APP_SIDS}", app_sids_string);


                    uniqueAppsInGroupDA.SelectCommand.CommandText = parameterisedUniqueAppsInGroupSQL;

                    uniqueAppsInGroupDA.Fill(dsUniqueAppsInGroup);
                }
            }
            return dsUniqueAppsInGroup;
        }

        /// <summary>
        /// Returns the data set that GetErrSummary reads: table 0 holds per-rule application rows
        /// and table 1 the attribute values used for action details.
        /// </summary>
        internal DataSet GetErrSummaryRuleAppTable(Transaction cbol_tran, List<ApplicationId> app_sids, RuleModule rule_module, bool is_estateview)
        {
            string app_sids_string = "";

            // When no list is given, a subquery selecting every sticky application id is
            // substituted instead.
            if (app_sids != null)
                app_sids_string = ApplicationId.BuildAppIDString(cbol_tran, app_sids, true);
            else
                app_sids_string = "select sticky_application_id from asm_sticky_application";

            using (AxisMappings axisMappings = new AxisMappings(cbol_tran))
            {
                Guid rule_module_product_identifier = new System.Guid();
                string assessment_mapping_identifier = rule_module_product_identifier.ToString();

                axisMappings.UploadAssessmentMappings(assessment_mapping_identifier);

                // Only for a non-estate view are the axis mappings for this identifier deleted and
                // created again, after the upload.
                if (is_estateview == false)
                {
                    axisMappings.DeleteAxisMappings(assessment_mapping_identifier);
                    axisMappings.CreateAxisMappings();
                }

                DataSet dsAppsErrSummary = null;

                using (DbDataAdapter getAppsErrSummaryDA = cbol_tran.DBL_Transaction.ProviderFactory.CreateDataAdapter())
                {
                    getAppsErrSummaryDA.SelectCommand = cbol_tran.CreateCommand();

                    string getAppsErrSummarySQL = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppByError.sql");

                    getAppsErrSummarySQL = getAppsErrSummarySQL.Replace("{MODULE_NAME}", Convert.ToString(rule_module.Identifier));
                    getAppsErrSummarySQL = getAppsErrSummarySQL.Replace("{APP_SIDS}", app_sids_string);

                    getAppsErrSummaryDA.SelectCommand.CommandText = getAppsErrSummarySQL;

                    dsAppsErrSummary = new DataSet();

                    getAppsErrSummaryDA.Fill(dsAppsErrSummary);
                }

                // Returning inside the using block still disposes the AxisMappings instance.
                return dsAppsErrSummary;
            }
        }
        #region GetErrSummary()                     //Note old method was GetErrSummaryXDoc()
        /// <summary>
        /// Produces the report XML: it builds the rule rows with their counts, a
        /// selected_applications list, report attributes, and one group element per run of
        /// same-group rows with rule and app children. sort and filter are DataTable.Select
        /// expressions on the rules table columns.
        /// </summary>
        internal string GetErrSummary(Transaction tran, List<ApplicationId> app_sids, string sort, string filter, CultureInfo culture, List<ApplicationId> selected_app_sids,
                                    RuleModule rule_module, bool is_estateview)
        {
            // Keys are sticky application ids; an id missing here marks that application as hidden
            // in the output.
            Dictionary<int, Use> sticky_uses = Synchronisation.GetUses(tran, rule_module.ProductIdentifier);

            XmlDocument xml_document = Report.CreateReportDocument();

            // Start time for the seconds attribute, which therefore covers all the data loading
            // below.
            System.DateTime start_time = DateTime.Now.ToUniversalTime();
            XmlElement report_element = Report.GetReportElement(tran, _report, xml_document, RuleModuleManager.Resolution.err_summary, start_time, "", "", culture);

            DataTable errSummaryRulesTable = GetErrSummaryRulesTable(tran, filter, culture);

            //Update Count/Percent columns.  This is done in hidden app_asset_id order.

            DataSet errSummaryRuleAppDataSet = GetErrSummaryRuleAppTable(tran, app_sids, rule_module, is_estateview);

            // The set returned by the AppByError SQL must contain both tables 0 and 1.
            DataTable errSummaryRuleAppTable = errSummaryRuleAppDataSet.Tables[0];
            DataTable attrValuesTable = errSummaryRuleAppDataSet.Tables[1];

            // Supplies the name, manufacturer and version for each app element, and its row count
            // is the denominator of every percent. app_sids is dereferenced here and below, so
            // this method needs a non-null list.
            DataTable dtApplications = DataLayer.BaseLayer.Entity<asm_application>.SelectTable(tran, ApplicationId.ApplicationIdsToIntList(tran,app_sids,true));

            // True when any application row carries a custom rule RAG; only then is cst_rule_rag
            // written onto rule elements.
            bool CustomRuleRagIsBeingUsed = errSummaryRuleAppTable.Select("cst_rule_rag IS NOT NULL").Length > 0;

            string exStickId = null;
            // If any of the three tables is empty, the key stays empty, and the final lookup after
            // the counting loop then searches for a rule identifier equal to an empty string.
            if (dtApplications.Rows.Count == 0 || errSummaryRuleAppTable.Rows.Count == 0 || errSummaryRulesTable.Rows.Count == 0)
            {
                exStickId = "";
            }
            else
            {
                exStickId = errSummaryRuleAppTable.Rows[0][0].ToString();
            }

            #region 1.1.   <selected_applications>
            XmlElement selected_applications = null;
            XmlElement selected_application = null;
            selected_applications = xml_document.CreateElement("selected_applications");

            foreach (ApplicationId app_sid in selected_app_sids)
            {
                selected_application = xml_document.CreateElement("selected_application");
                selected_application.Attributes.Append(xml_document.CreateAttribute("app-sid")).Value = app_sid.GetSticky(tran).ToString();

                // An application whose sticky id has no use entry gets an empty hidden attribute.
                if (sticky_uses.ContainsKey((int)app_sid.GetSticky(tran)) == false)
                    selected_application.Attributes.Append(xml_document.CreateAttribute("hidden"));

                selected_applications.AppendChild(selected_application);
            }

            report_element.AppendChild(selected_applications);
            #endregion 

            //Attributes. 
            report_element.Attributes.Append(xml_document.CreateAttribute("seconds")).Value = string.Format("{0:0.00}", System.DateTime.Now.ToUniversalTime().Subtract(start_time).TotalSeconds);
            report_element.Attributes.Append(xml_document.CreateAttribute("selected-analysed-apps-count")).Value = app_sids.Count.ToString();
            report_element.Attributes.Append(xml_document.CreateAttribute("analysed-apps-count")).Value = asm_sticky_application.RetrieveTotalAnalysed(tran).ToString();
            report_element.Attributes.Append(xml_document.CreateAttribute("module-group")).Value = _report.RuleModule.ProductName;
            report_element.Attributes.Append(xml_document.CreateAttribute("module_name")).Value = rule_module.Name(culture);

            // The loop below is a run-length count. i counts consecutive rows that share the same
            // key in column 1; when the key changes, the finished run is written to the rules row
            // whose rule_identifier equals the previous key, and a new run starts at 1. For
            // example, a starting key A and column-1 values A, A, A, B over 4 applications give A
            // a count of 3 and 75 percent, and B gets 1 and 25 percent from the lookup after the
            // loop.
            int i = 0;

            foreach (DataRow errSummaryRuleAppRow in errSummaryRuleAppTable.Rows)
            {
                string asset_stick_id = errSummaryRuleAppRow[1].ToString();

                if (asset_stick_id == exStickId)
                {
                    i++;
                }
                else
                {
                    // Only the first matching rules row is updated, and a key with no matching row
                    // is dropped; a key that occurs in separate runs keeps its last run.
                    DataRow[] updateErrorSummaryDataRows = errSummaryRulesTable.Select(string.Format("{0}='{1}'", AppByError.err_summary_rules_columns.rule_identifier, exStickId));

                    if (updateErrorSummaryDataRows != null && updateErrorSummaryDataRows.Length > 0)
                    {
                        updateErrorSummaryDataRows[0][(int)err_summary_rules_columns.count] = i;
                        updateErrorSummaryDataRows[0][(int)err_summary_rules_columns.percent] = ((double)i / (double)dtApplications.Rows.Count) * (double)100;
                    }

                    i = 1;
                    exStickId = asset_stick_id;
                }
            }

            //Added odd 'if' check.  If error table is empty, this code was updating a row which didn't exist.
            DataRow[] updateRuleErrorSummaryDataRows = errSummaryRulesTable.Select(string.Format("{0}='{1}'", AppByError.err_summary_rules_columns.rule_identifier, exStickId));

            // Writes the last run, which the loop never writes because it only writes when the key
            // changes.
            if (updateRuleErrorSummaryDataRows != null && updateRuleErrorSummaryDataRows.Length > 0)
            {
                updateRuleErrorSummaryDataRows[0][(int)err_summary_rules_columns.count] = i;
                updateRuleErrorSummaryDataRows[0][(int)err_summary_rules_columns.percent] = ((double)i / (double)dtApplications.Rows.Count) * (double)100;
            }
            #region 1.2.   Groups (rules)
            // Rows come back in sort order, and the grouping below depends on that order: a new
            // group element starts whenever the group identifier differs from the previous row's,
            // so a group whose rows are not adjacent appears as several elements.
            DataRow[] thisErrorSummaryDataRows = errSummaryRulesTable.Select(filter, sort);

            XmlElement xml_group = null;
            XmlElement xml_rule = null;
            XmlElement xml_app = null;
            string current_group_id = "";

            foreach (DataRow row in thisErrorSummaryDataRows)
            {
                string rule_identifier = (string)row[(int)AppByError.err_summary_rules_columns.rule_identifier];
                string group_identifier = (string)row[(int)AppByError.err_summary_rules_columns.group_identifier];

                // The same filter selects this rule's application rows from table 0 and its
                // attribute rows from table 1; both identifiers are inserted as quoted text.
                string finalAttrValueFilter = string.Format("[rule_identifier] = '{0}' AND [rule_group_identifier] = '{1}'", rule_identifier, group_identifier);
                DataRow[] appsForRuleErrorSummaryDataRows = errSummaryRuleAppTable.Select(finalAttrValueFilter);
                DataRow[] attrValueDataRows = attrValuesTable.Select(finalAttrValueFilter);

                RAG attr_value_rag = RAG.None;
                // Only the first attribute row is used; its column 5 holds the RAG, and columns 3
                // and 4 hold the action and sub-action names.
                if (attrValueDataRows.Length > 0)
                    attr_value_rag = (RAG)attrValueDataRows[0][5];

                RuleGroup ruleGroup = _report.RuleModule.GetRuleGroup(group_identifier);

                // Rules in an inactive group get no element even though their row exists; the
                // group is looked up from the module again for every row.
                if (ruleGroup.Active == true)
                {
                    if (current_group_id != group_identifier)
                    {
                        xml_group = xml_document.CreateElement("group");
                        current_group_id = group_identifier;
                        report_element.AppendChild(xml_group);
                        xml_group.Attributes.Append(xml_document.CreateAttribute("id")).Value = group_identifier;
                        xml_group.Attributes.Append(xml_document.CreateAttribute("name")).Value = (string)row[(int)AppByError.err_summary_rules_columns.group_name];
                        xml_group.Attributes.Append(xml_document.CreateAttribute("desc")).Value = (string)row[(int)AppByError.err_summary_rules_columns.group_desc];
                    }

                    xml_rule = xml_document.CreateElement("rule");
                    xml_group.AppendChild(xml_rule);
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("id")).Value = rule_identifier;
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("name")).Value = (string)row[(int)AppByError.err_summary_rules_columns.rule_name];
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("desc")).Value = (string)row[(int)AppByError.err_summary_rules_columns.rule_desc];
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("mani")).Value = (string)row[(int)AppByError.err_summary_rules_columns.mani];
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("reme")).Value = (string)row[(int)AppByError.err_summary_rules_columns.reme];
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("fixable")).Value = ((bool)row[(int)err_summary_rules_columns.fixable]).ToString();
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("test")).Value = (string)row[(int)AppByError.err_summary_rules_columns.test];
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("rag")).Value = row[(int)AppByError.err_summary_rules_columns.rag].ToString();
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("count")).Value = row[(int)AppByError.err_summary_rules_columns.count].ToString();
                    // Formatted with at least two integer digits and one decimal, so 75 becomes
                    // 75.0 and 5 becomes 05.0.
                    xml_rule.Attributes.Append(xml_document.CreateAttribute("percent")).Value = Convert.ToDouble(row[(int)AppByError.err_summary_rules_columns.percent]).ToString("00.0");
                    if (attrValueDataRows.Length > 0)
                    {
                        xml_rule.Attributes.Append(xml_document.CreateAttribute("action_rag")).Value = ((int)attr_value_rag).ToString();
                        xml_rule.Attributes.Append(xml_document.CreateAttribute("action_name")).Value = (string)attrValueDataRows[0][3];
                        xml_rule.Attributes.Append(xml_document.CreateAttribute("sub_action_name")).Value = (string)attrValueDataRows[0][4];
                    }
                    else
                    {
                        // A -1 and the fixed text mark a rule that has no attribute row.
                        xml_rule.Attributes.Append(xml_document.CreateAttribute("action_rag")).Value = "-1";
                        xml_rule.Attributes.Append(xml_document.CreateAttribute("action_name")).Value = "No Action Defined";
                        xml_rule.Attributes.Append(xml_document.CreateAttribute("sub_action_name")).Value = "";
                    }

                    if (appsForRuleErrorSummaryDataRows.Length > 0)
                    {
                        // Only the first application row's custom RAG is shown for the rule.
                        object cst_rule_rag = appsForRuleErrorSummaryDataRows[0]["cst_rule_rag"];

                        if (CustomRuleRagIsBeingUsed && cst_rule_rag!= System.DBNull.Value)
                            xml_rule.Attributes.Append(xml_document.CreateAttribute("cst_rule_rag")).Value = cst_rule_rag.ToString();
                    }

                    int hiddenAppsCount = 0;

                    foreach (DataRow sticky_app_row in appsForRuleErrorSummaryDataRows)
                    {
                        // Column 3 is the sticky application id checked against sticky_uses, and
                        // column 2 is the application id looked up in dtApplications.
                        int sticky_app_id = (int)sticky_app_row[3];

                        if (sticky_uses.ContainsKey(sticky_app_id) == true)
                        {
                            xml_app = xml_document.CreateElement("app");
                            xml_app.Attributes.Append(xml_document.CreateAttribute("sid")).Value = sticky_app_id.ToString();

                            DataRow[] attrValDataRow = dtApplications.Select(string.Format("application_id={0}", (int)sticky_app_row[2]));
                            // Name, manufacturer and version are added only when exactly one
                            // application row matches; otherwise the app element carries only its
                            // sid.
                            if (attrValDataRow.Length == 1)
                            {
                                xml_app.Attributes.Append(xml_document.CreateAttribute("name")).Value = (string)attrValDataRow[0][1];
                                xml_app.Attributes.Append(xml_document.CreateAttribute("manu")).Value = (string)attrValDataRow[0][2];
                                xml_app.Attributes.Append(xml_document.CreateAttribute("version")).Value = (string)attrValDataRow[0][3];
                            }

                            xml_rule.AppendChild(xml_app);
                        }
                        else hiddenAppsCount++;
                    }

                    // Applications with no entry in sticky_uses are not listed; only their number
                    // appears, in one hidden element per rule.
                    if (hiddenAppsCount > 0)
                    {
                        XmlElement hiddenAppsElem = xml_document.CreateElement("hidden");
                        hiddenAppsElem.Attributes.Append(xml_document.CreateAttribute("count")).Value = hiddenAppsCount.ToString();

                        xml_rule.AppendChild(hiddenAppsElem);
                    }
                }
            }
            #endregion

            // The report element is attached to the document only after all its children are
            // built.
            xml_document.AppendChild(report_element);

            return xml_document.OuterXml;
		}
		#endregion
	}
}
