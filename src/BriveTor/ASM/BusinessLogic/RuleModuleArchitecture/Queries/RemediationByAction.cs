/*
 * Builds the remediation-by-action report for one application, either as an XML document or as a
 * DataSet. A SQL template read from an embedded resource has its placeholders filled in by
 * Execute. When several modules are merged, it gains one triggered-cells block per module. The
 * inherited query runner executes the SQL and leaves the results in data_set. GetReport then names
 * the result tables by their leading columns and walks the action rows in order to build a
 * product/module/action/subaction/rule/trigger tree. It adds application attributes and, for
 * non-stacked modules, a grouped list of module names. The static helpers decide which modules
 * apply to web or non-web applications, and mark as disabled any module whose repository table has
 * no analysed rows for the application.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Reporting;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.EntityLayer;
using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

    /// <summary>
    /// Report query for one application and report. A caller sets the merged report identifiers,
    /// and optionally the actions-only flag, through GetReport or GetReportDataSet; those methods
    /// then call Execute and read data_set.
    /// </summary>
    class RemediationByAction : ReportQuery
    {
        private readonly ApplicationId _app_sid;
        /// <summary>
        /// Holds int.MaxValue until Execute resolves the transient id from _app_sid; GetReport
        /// writes it into the app element, so it is only meaningful after Execute.
        /// </summary>
        private TransientApplicationId _app_tid = (TransientApplicationId)int.MaxValue;
        private readonly Report _report;
        /// <summary>
        /// Set by GetReport or GetReportDataSet before Execute runs. Execute uses it both for the
        /// MODULE_IDENTIFIERS list and to pick the single-module or per-module SQL path.
        /// </summary>
        private string[] _merged_report_identifiers;
        /// <summary>
        /// When true, Execute turns the ACTIONS_ONLY markers into SQL comment delimiters, which
        /// comments out the template section between them.
        /// </summary>
        private bool _actionsOnly;

        /// <summary>
        /// Column ordinals shared by every instance, with int.MaxValue meaning not yet resolved.
        /// GetReport fills them from the first Actions/Cells tables it sees and reuses them
        /// afterwards. Later result sets must therefore keep the same column order.
        /// </summary>
        static int product_name_col = int.MaxValue,
             module_id_col = int.MaxValue, module_name_col = int.MaxValue,
             group_id_col = int.MaxValue, group_name_col = int.MaxValue,
             group_desc_col = int.MaxValue,
             rule_id_col = int.MaxValue, std_rule_rag_col = int.MaxValue, cst_rule_rag_col = int.MaxValue,
             action_id_col = int.MaxValue, action_name_col = int.MaxValue, action_rag_col = int.MaxValue, action_description_col = int.MaxValue, action_complexity_col = int.MaxValue,
             subaction_id_col = int.MaxValue, subaction_name_col = int.MaxValue, subaction_desc_col = int.MaxValue, subaction_cost_col = int.MaxValue,
             cell_id_col = int.MaxValue,
             microcell_id_col = int.MaxValue, place_col = int.MaxValue, value_col = int.MaxValue, datum_col = int.MaxValue;

        internal RemediationByAction(Report report, ApplicationId app_sid)
        {
            _report = report;
            _app_sid = app_sid;
        }
        
        /// <summary>
        /// Fills the SQL template's placeholders and runs it through the base Execute. It registers
        /// a temporary user selection for the application and removes it again afterwards.
        /// app_id_filter must be a comma-separated list of integers, because any other entry makes
        /// int.Parse throw.
        /// </summary>
        protected int Execute(Transaction cbol_tran, int user_id, int? image_id, int? pre_image_id, string app_id_filter)
        {
            BriveTor.ASM.DataLayer.BaseLayer.Transaction tran = cbol_tran.DBL_Transaction;
            // Resolved here so that the APP_TID placeholder and the later XML app_tid attribute
            // both use the same transient id.
            _app_tid = _app_sid.GetTransient(cbol_tran);
            tran.Cmd = tran.CreateCommand();

            // The template is an embedded resource. Each {NAME} token below is a literal text
            // placeholder, and string.Replace substitutes every occurrence of it at once.
            string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.RemediationByAction.sql");

            var app_ids = new List<int>();
            foreach (string app_id in app_id_filter.Split(new[] { ',' }))
                 app_ids.Add(int.Parse(app_id));

            sql = sql.Replace("{APP_TID}", _app_tid.ToString());


            // Builds a quoted list such as "N'a', N'b', " with single quotes doubled. The last two
            // characters (", ") are cut off when it is substituted for MODULE_IDENTIFIERS.
            var module_list = new StringBuilder();
            if (_merged_report_identifiers != null)
                foreach (var module_identifier in _merged_report_identifiers)
                    module_list.AppendFormat("N'{0}', ", module_identifier.Replace("'", "''"));

            // The selection name gets the current second appended, so it varies between runs, e.g.
            // second 7 gives the suffix "7". The same string is needed later to delete the
            // selection.
            string selection_id_string = Selection.ActionRemediationID + DateTime.Now.Second.ToString();
            // Registers only this report's application under that name. The resulting id is
            // substituted for SELECTION_ID at the end, so every triggered-cells block uses the
            // same selection.
            int? selection_id = UserSelectedApplicationsHelper.SetSelection(cbol_tran, user_id, selection_id_string, new List<ApplicationId> { _app_sid });

            sql = sql.Replace("{ACTIONS_ONLY_START}", _actionsOnly ? "/*" : "").Replace("{ACTIONS_ONLY_END}", _actionsOnly ? "*/" : "");
            // Call the table-valued function once, or once per module if multiple modules selected
            if (_merged_report_identifiers != null && _merged_report_identifiers.Count() == 1)
            {
                // The inserted block ends with a fresh TRIGGERED_CELLS token, so the template
                // stays extendable. That token is removed at the end.
                sql = sql.Replace("{TRIGGERED_CELLS}", @"
                    --Get the triggered cells
                    SELECT *
                    INTO #triggered_cells
                    FROM dbo.fn_triggered_rep_cells({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), {USER_ID}, '{MODULE}', {SELECTION_ID})
                    CREATE INDEX temp_triggered_cells_cell_idx ON #triggered_cells(cell_id);

                    {TRIGGERED_CELLS}
                    ");

                // These replacements bind the block's placeholders to the caller's image ids and
                // user id. The same values also fill any other matching placeholders in the
                // template.
                sql = sql.Replace("{APP_ID_FILTER}", app_id_filter);
                sql = sql.Replace("{PRE_IMAGE_ID}", (pre_image_id.HasValue ? pre_image_id.ToString() : "NULL"));
                sql = sql.Replace("{IMAGE_ID}", (image_id.HasValue ? image_id.ToString() : "NULL"));
                sql = sql.Replace("{USER_ID}", user_id.ToString());

                // The single identifier has its quotes doubled before it is embedded in the quoted
                // literal inside the block.
                sql = sql.Replace("{MODULE}", string.Format("{0}", _merged_report_identifiers.Single().Replace("'", "''")));
            }
            else
            {
                // The first module creates #triggered_cells with SELECT INTO and later modules
                // INSERT INTO it. Reversing this would insert into a table that does not exist yet
                // or create it twice.
                bool firstTime = true;
                foreach (var module_identifier in _merged_report_identifiers)
                {
                    // Each module's image ids come from the first row of its "default" profile, so
                    // caller-supplied image ids are overwritten in this path.
                    DataTable module_profile = prod_image_profile.FetchProfileForUserModule(cbol_tran.DBL_Transaction, "default", module_identifier);
                    if (module_profile.Rows.Count > 0)
                    {
                        // A DBNull cell converts to an empty string, so the empty-string test maps
                        // missing ids to null and therefore to the SQL literal NULL below.
                        image_id = (module_profile.Rows[0]["post_image_id"] == null ||
                                        module_profile.Rows[0]["post_image_id"].ToString() == ""
                                        ? (int?)null
                                        : (int?)module_profile.Rows[0]["post_image_id"]);
                        pre_image_id = (module_profile.Rows[0]["pre_image_id"] == null ||
                                            module_profile.Rows[0]["pre_image_id"].ToString() == ""
                                            ? (int?)null
                                            : (int?)module_profile.Rows[0]["pre_image_id"]);
                    }
                    else
                    {
                        // Without a profile row, the module's block is run with NULL for both
                        // images.
                        image_id = null;
                        pre_image_id = null;
                    }
                    if (firstTime)
                    {
                        sql = sql.Replace("{TRIGGERED_CELLS}", @"
                    --Get the triggered cells
                    SELECT *
                    INTO #triggered_cells
                    FROM dbo.fn_triggered_rep_cells({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), {USER_ID}, '{MODULE}', {SELECTION_ID})
                    CREATE INDEX temp_triggered_cells_cell_idx ON #triggered_cells(cell_id);

                    {TRIGGERED_CELLS}
                    ");
                        firstTime = false;
                    }
                    else
                    {
                        // Each appended block again ends with the TRIGGERED_CELLS token, so the
                        // next module's block is inserted after it, keeping the modules in loop
                        // order.
                        sql = sql.Replace("{TRIGGERED_CELLS}", @"
                    --Get the triggered cells
                    INSERT INTO #triggered_cells
                    SELECT *
                    FROM dbo.fn_triggered_rep_cells({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), {USER_ID}, '{MODULE}', {SELECTION_ID})
                    {TRIGGERED_CELLS}
                    ");
                    }

                    // Placeholders are replaced straight after each block is inserted. This binds
                    // that block's tokens to this module's image ids before the next module's
                    // block, with its own tokens, is added.
                    sql = sql.Replace("{APP_ID_FILTER}", app_id_filter);
                    sql = sql.Replace("{PRE_IMAGE_ID}", (pre_image_id.HasValue ? pre_image_id.ToString() : "NULL"));
                    sql = sql.Replace("{IMAGE_ID}", (image_id.HasValue ? image_id.ToString() : "NULL"));
                    sql = sql.Replace("{USER_ID}", user_id.ToString());

                    // Example: with modules A then B, A's block gets A's profile ids and
                    // identifier before B's block is appended, and B's block then gets B's values.
                    sql = sql.Replace("{MODULE}", string.Format("{0}", module_identifier.Replace("'", "''")));
                }
            }
            // Whatever placeholders remain are filled with the last values of image_id and
            // pre_image_id, i.e. the last module's profile in the multi-module path.
            sql = sql.Replace("{MODULE_IDENTIFIERS}", module_list.ToString(0, module_list.Length - 2));
            sql = sql.Replace("{PRE_IMAGE_ID}", (pre_image_id.HasValue ? pre_image_id.ToString() : "NULL"));
            sql = sql.Replace("{IMAGE_ID}", (image_id.HasValue ? image_id.ToString() : "NULL"));
            sql = sql.Replace("{USER_ID}", user_id.ToString());
            // Removes the trailing token left by the last inserted block.
            sql = sql.Replace("{TRIGGERED_CELLS}", "");
            sql = sql.Replace("{SELECTION_ID}", selection_id.Value.ToString());

            // The base Execute runs the final SQL. The result tables are read from data_set by the
            // callers afterwards.
            int cmd_result = Execute(cbol_tran, sql);

            // The temporary selection is deleted only after the query has used it.
            UserSelectedApplicationsHelper.DeleteSelection(cbol_tran, user_id, selection_id_string);

            return cmd_result;
        }

        /// <summary>
        /// Returns a copy of the query results plus extra empty tables built from the third result
        /// table. The copy leaves data_set itself unchanged.
        /// </summary>
        public DataSet GetReportDataSet(Transaction tran, ApplicationId app_id, CultureInfo culture,
            RuleModule rule_module, int user_id, int? image_id, int? pre_image_id, string[] merged_report_identifiers, string Token)
        {
            _merged_report_identifiers = merged_report_identifiers;
            Execute(tran, user_id, image_id, pre_image_id, app_id.ToString());
            var newDS = data_set.Copy();
            // MakeDataTables can return the same table object several times. The name check adds
            // each one once and also skips names that already exist in the copy, such as a result
            // table already called Table0.
            foreach (var table in MakeDataTables(newDS.Tables[2]))
            {
                if (!newDS.Tables.Contains(table.TableName))
                    newDS.Tables.Add(table);
            }
            return newDS;
        }

        /// <summary>
        /// Turns rows of the third result table into empty tables that only have column
        /// definitions. Consecutive rows with place "0" add a column named after their value; any
        /// other row starts a new table.
        /// </summary>
        private IEnumerable<DataTable> MakeDataTables(DataTable intable)
        {
            int tableNumber = 0;
            List<DataTable> returnList = new List<DataTable>();
            // The current table is reused for every qualifying row and is replaced only when a row
            // does not qualify.
            DataTable newTable = new DataTable();

            foreach (DataRow dr in intable.Rows)
            {
                // The name tracks the running count of breaks. Example: rows place 0 "Name", place
                // 0 "Path", place 1 give Table0 with columns cell_id, #, micro_cell_id, Name,
                // Path, and then move on to a fresh Table1.
                newTable.TableName = string.Format("Table{0}", tableNumber);
                // A repeated value in the same run also counts as a break. This prevents
                // DataColumnCollection.Add from throwing on a duplicate name.
                if ((dr["place"].ToString() == "0") && !newTable.Columns.Contains(dr["value"].ToString() ))
                {
                 // The three key columns are added only once per table, ahead of its first value
                 // column.
                 if (!newTable.Columns.Contains("cell_id"))
                 {
                     DataColumn c1 = new DataColumn()
                     {
                         DataType = System.Type.GetType("System.Int64"),
                         ColumnName = "cell_id",
                     };
                     newTable.Columns.Add(c1);
                     DataColumn c2 = new DataColumn()
                     {
                         DataType = System.Type.GetType("System.Int32"),
                         ColumnName = "#"
                     };
                     newTable.Columns.Add(c2);
                    DataColumn c3 = new DataColumn()
                    {
                        DataType = System.Type.GetType("System.Int64"),
                        ColumnName = "micro_cell_id"
                    };
                    newTable.Columns.Add(c3);
                 }
                 newTable.Columns.Add(dr["value"].ToString());
                 // Added once per qualifying row, so a table with n value columns appears n times
                 // in the list.
                 returnList.Add(newTable);
                }
                else
                {
                    // A break without any following place-0 rows leaves the new table out of the
                    // list.
                    newTable = new DataTable();
                    tableNumber++;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Builds the report XML for the given applications. Processing errors other than the
        /// licensing message are turned into an error element instead of being thrown. The timing
        /// attribute covers the whole method, including the query.
        /// </summary>
        public string GetReport(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture,
            RuleModule rule_module, List<Objects.RuleModule> modules, int user_id, int? image_id, int? pre_image_id, string[] mergedReportIdentifiers, bool actionsOnly)
        {
            var start_time = DateTime.Now.ToUniversalTime();

            var app_id_string = ApplicationId.BuildAppIDString(tran, app_ids, false);

            // Both fields must be set before Execute, which reads them while filling the template.
            _actionsOnly = actionsOnly;

            _merged_report_identifiers = mergedReportIdentifiers;
           
            Execute(tran, user_id, image_id, pre_image_id, app_id_string);

        
            // set the Table Names
            foreach (DataTable table in data_set.Tables)
            {
                // The result tables come back unnamed, so each is identified by its leading column
                // names. Later code looks tables up by these names, and a table that matches none
                // of them is left unnamed and ignored.
                if (table.Columns[0].ColumnName == "product_name" && table.Columns[1].ColumnName == "manufacturer")
                    table.TableName = "Application";
                else if (table.Columns[0].ColumnName == "product_name" && table.Columns[1].ColumnName == "Module_identifier")
                    table.TableName = "Actions";
                else if (table.Columns[0].ColumnName == "cell_id")
                    table.TableName = "Cells";
                else if (table.Columns[0].ColumnName == "sticky_application_id" && table.Columns.Contains("unique_identifier"))
                    table.TableName = "Attributes";
            }
            

            XmlDocument xml_report = Report.CreateReportDocument();

            // The report element is appended to the document only at the end of the try block. If
            // an exception occurs earlier, the error element becomes the document root instead.
            XmlElement xml_report_element = _report.GetReportElement(tran, xml_report, RuleModuleManager.Resolution.action_detail, DateTime.Now, "", "", culture);

            try
            {
                var ruleModuleManager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);
                var rule_modules = ruleModuleManager.GetRuleModules();

                xml_report_element.Attributes.Append(xml_report.CreateAttribute("module-group")).Value = _report.RuleModule.ProductName;
                xml_report_element.Attributes.Append(xml_report.CreateAttribute("module_id")).Value = _report.RuleModule.Id.ToString();
                // More than one merged identifier labels the report "Merged"; otherwise the report
                // module's localized name is used.
                xml_report_element.Attributes.Append(xml_report.CreateAttribute("module_name")).Value = (mergedReportIdentifiers.Count() > 1) ? "Merged" : _report.RuleModule.Name(culture);
                XmlElement xml_attributes = xml_report.CreateElement("attributes");

                // Collects the module ids passed to GetAppAttributes below: the current module
                // plus every loaded module whose identifier is in the merged list, compared
                // case-insensitively.
                var module_ids = new List<int> {rule_module.Id};
                XmlElement mergedModuleNames = xml_report.CreateElement("merged_report_modules_icon");
                foreach (var module in rule_modules.Where(r => mergedReportIdentifiers.Contains(r.Identifier, StringComparer.InvariantCultureIgnoreCase)))
                {
                    module_ids.Add(module.Id);

                    XmlElement mergedModuleName = xml_report.CreateElement("module_identifier");
                    XmlAttribute mergedModuleTitle = xml_report.CreateAttribute("title");
                    // Open-query modules are all shown under the fixed text "customreports" rather
                    // than their own identifier.
                    mergedModuleName.InnerText = module.OpenQuery ? "customreports" : module.Identifier.ToLower();

                    mergedModuleTitle.Value = module.Name(culture);
                    mergedModuleName.Attributes.Append(mergedModuleTitle);
                    mergedModuleNames.AppendChild(mergedModuleName);
                }
                xml_report_element.AppendChild(mergedModuleNames);

                XmlElement xml_app = xml_report.CreateElement("app");

                DataTable dt_app = null;
                // Only the first Application row is used. If that table has no rows, neither the
                // app element nor the application attributes are written.
                if (data_set.Tables.Count > 0)
                {
                    dt_app = data_set.Tables["Application"];
                    if (dt_app.Rows.Count > 0)
                    {
                        var app_row = dt_app.Rows[0];

                        // The report date uses local time formatted by the current culture, while
                        // the report_date attribute set later is based on UTC.
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Report date", DateTime.Now.ToString(), AttributeDataType.DATE, "brivetor_report_date"));
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Application", (string)app_row["product_name"],
                            AttributeDataType.STRING, "brivetor_product_name"));
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Manufacturer", (string)app_row["manufacturer"],
                            AttributeDataType.STRING, "brivetor_manufacturer"));
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Version", (string)app_row["version_string"],
                            AttributeDataType.STRING, "brivetor_version"));
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Path", (string)app_row["original_src_file"],
                            AttributeDataType.STRING, "brivetor_original_src_file"));
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Package Type", (string)app_row["source_category"],
                            AttributeDataType.STRING, "brivetor_source_category"));

                        xml_app.Attributes.Append(xml_report.CreateAttribute("app_sid")).Value = _app_sid.GetSticky(null).ToString();
                        xml_app.Attributes.Append(xml_report.CreateAttribute("app_tid")).Value = _app_tid.ToString();
                        // The image is chosen from the package type and the original source path
                        // of the application row.
                        xml_app.Attributes.Append(xml_report.CreateAttribute("source_image")).Value = StickyApplication.WebImage((string)app_row["source_category"], (string)app_row["original_src_file"]);
                        xml_app.Attributes.Append(xml_report.CreateAttribute("std_mod_rag")).Value = app_row["std_mod_rag"].ToString();
                        xml_app.Attributes.Append(xml_report.CreateAttribute("cst_mod_rag")).Value = app_row["cst_mod_rag"].ToString();
                        xml_app.Attributes.Append(xml_report.CreateAttribute("action_rag")).Value = app_row["app_action_rag"].ToString();

                        xml_app.Attributes.Append(xml_report.CreateAttribute("complexity_rag")).Value = app_row["app_comp_rag"].ToString();
                        xml_app.Attributes.Append(xml_report.CreateAttribute("ext_trust")).Value = app_row["ext_trust"].ToString();
                        xml_app.Attributes.Append(xml_report.CreateAttribute("ext_rag")).Value = app_row["ext_rag"].ToString();
                        // Site completion is added only when the report's own module is a web
                        // report, and the row must then provide the site_completion,
                        // successfulpages and uniquepages columns.
                        if (ReportHelper.IsReportWeb(rule_module.Identifier))
                        {                           
                            xml_app.Attributes.Append(xml_report.CreateAttribute("site_completion")).Value = ComposeSiteCompletness(app_row);
                        }

                        xml_report_element.AppendChild(xml_app);

                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Files", app_row["file_count"].ToString(), AttributeDataType.FLOAT, "file_count"));
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, "Registry entries", app_row["reg_count"].ToString(), AttributeDataType.FLOAT, "reg_count"));
                    }
                }

                // generate the actions, rule groups etc.
                if (data_set.Tables.Contains("Cells"))
                {
                    var dt_action_rows = data_set.Tables["Actions"];
                    var dt_cells = data_set.Tables["Cells"];

                    #region Find the column ordinals of the expected columns
                    // datum_col is assigned last, so it serves as the marker that all the static
                    // ordinals have been resolved.
                    if (datum_col == int.MaxValue)
                    {
                        product_name_col = dt_action_rows.Columns["product_name"].Ordinal;
                        module_id_col = dt_action_rows.Columns["module_identifier"].Ordinal;
                        module_name_col = dt_action_rows.Columns["module_name"].Ordinal;
                        group_id_col = dt_action_rows.Columns["group_identifier"].Ordinal;
                        group_name_col = dt_action_rows.Columns["group_name"].Ordinal;
                        group_desc_col = dt_action_rows.Columns["group_desc"].Ordinal;
                        rule_id_col = dt_action_rows.Columns["rule_identifier"].Ordinal;
                        std_rule_rag_col = dt_action_rows.Columns["std_rule_rag"].Ordinal;
                        cst_rule_rag_col = dt_action_rows.Columns["cst_rule_rag"].Ordinal;
                        action_id_col = dt_action_rows.Columns["action_identifier"].Ordinal;
                        action_name_col = dt_action_rows.Columns["action_name"].Ordinal;
                        action_rag_col = dt_action_rows.Columns["action_rag"].Ordinal;
                        action_description_col = dt_action_rows.Columns["action_description"].Ordinal;
                        action_complexity_col = dt_action_rows.Columns["action_complexity"].Ordinal;
                        subaction_id_col = dt_action_rows.Columns["subaction_identifier"].Ordinal;
                        subaction_name_col = dt_action_rows.Columns["subaction_name"].Ordinal;
                        subaction_desc_col = dt_action_rows.Columns["subaction_desc"].Ordinal;
                        subaction_cost_col = dt_action_rows.Columns["subaction_cost"].Ordinal;
                        cell_id_col = dt_action_rows.Columns["cell_id"].Ordinal;

                        microcell_id_col = dt_cells.Columns["micro_cell_id"].Ordinal;
                        place_col = dt_cells.Columns["place"].Ordinal;
                        value_col = dt_cells.Columns["value"].Ordinal;
                        datum_col = dt_cells.Columns["datum"].Ordinal;
                    }
                    #endregion

                    // first we have to load all the rule modules
                    var module_rule_map = new Dictionary<string, RuleModule>();
                    foreach (RuleModule rm in rule_modules)
                        module_rule_map.Add(rm.Identifier, rm);

                    // These hold the current element at each level of the tree. A level is reused
                    // while the row's id equals the previous row's, so rows must arrive grouped by
                    // product, module, action and subaction for each one to appear once.
                    XmlElement xml_product = null, xml_module = null, xml_action = null, xml_subaction = null;
                    XmlAttribute xml_max_cst_rule_rag = null;
                    // The running maximum rag for the current subaction. It is reset to -1
                    // whenever a new subaction element starts.
                    int max_cst_rag = -1;
                    foreach (DataRow dr_action_row in dt_action_rows.Rows)
                    {
                        // get the obvious column values
                        string product_id = (string)dr_action_row[product_name_col];
                        if (xml_product == null || string.Compare(xml_product.Attributes["id"].Value, product_id, StringComparison.Ordinal) != 0)
                        {
                            xml_product = xml_report.CreateElement("product");
                            xml_product.Attributes.Append(xml_report.CreateAttribute("id")).Value = product_id;
                            xml_report_element.AppendChild(xml_product);
                            // Clearing the child cursor forces a new module element under the new
                            // product, even if the module id repeats.
                            xml_module = null;
                        }
                        string module_id = (string)dr_action_row[module_id_col];
                        string group_id = (string)dr_action_row[group_id_col];
                        string rule_id = (string)dr_action_row[rule_id_col];

                        if (xml_module == null || string.Compare(xml_module.Attributes["id"].Value, module_id, StringComparison.Ordinal) != 0)
                        {
                            xml_module = xml_report.CreateElement("module");
                            xml_module.Attributes.Append(xml_report.CreateAttribute("id")).Value = module_id;
                            xml_module.Attributes.Append(xml_report.CreateAttribute("name")).Value = (string)dr_action_row[module_name_col];
                            xml_product.AppendChild(xml_module);
                            xml_action = null;
                        }
                        string action_id = (string)dr_action_row[action_id_col];
                        if (xml_action == null || string.Compare(xml_action.Attributes["id"].Value, action_id, StringComparison.Ordinal) != 0)
                        {
                            xml_action = xml_report.CreateElement("action");
                            xml_action.Attributes.Append(xml_report.CreateAttribute("id")).Value = action_id;
                            xml_action.Attributes.Append(xml_report.CreateAttribute("name")).Value = (string)dr_action_row[action_name_col];
                            xml_action.Attributes.Append(xml_report.CreateAttribute("rag")).Value = ((int)dr_action_row[action_rag_col]).ToString();
                            xml_action.Attributes.Append(xml_report.CreateAttribute("description")).Value = (string)dr_action_row[action_description_col];
                            xml_action.Attributes.Append(xml_report.CreateAttribute("complexity")).Value = (string)dr_action_row[action_complexity_col];
                            xml_module.AppendChild(xml_action);
                            xml_subaction = null;
                        }

                        // Rule name, manifestation and remediation text come from the loaded rule
                        // definitions rather than from the row.
                        var action_rule_module = module_rule_map[module_id];
                        RuleGroup rule_group = action_rule_module.GetRuleGroup(group_id);
                        Rule rule = rule_group.GetRule(rule_id);

                        string subaction_id = (string)dr_action_row[subaction_id_col];
                        if (xml_subaction == null || string.Compare(xml_subaction.Attributes["id"].Value, subaction_id, StringComparison.Ordinal) != 0)
                        {
                            xml_subaction = xml_report.CreateElement("subaction");
                            xml_subaction.Attributes.Append(xml_report.CreateAttribute("id")).Value = subaction_id;
                            xml_subaction.Attributes.Append(xml_report.CreateAttribute("name")).Value = (string)dr_action_row[subaction_name_col];
                            xml_subaction.Attributes.Append(xml_report.CreateAttribute("description")).Value = (string)dr_action_row[subaction_desc_col];
                            xml_subaction.Attributes.Append(xml_report.CreateAttribute("cost")).Value = dr_action_row[subaction_cost_col].ToString();
                            // The attribute is kept so each later rule row of this subaction can
                            // overwrite it with the updated maximum.
                            xml_max_cst_rule_rag = xml_subaction.Attributes.Append(xml_report.CreateAttribute("max_cst_rule_rag"));
                            xml_action.AppendChild(xml_subaction);
                            max_cst_rag = -1;
                        }

                        // create a rule
                        var xml_rule = xml_report.CreateElement("rule");
                        xml_subaction.AppendChild(xml_rule);
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("id")).Value = rule_id;
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("name")).Value = rule.Name(culture);
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("manifestation")).Value = rule.Manifestation(culture);
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("remediation")).Value = rule.Remediation(culture);
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("action_rag")).Value = ((int)dr_action_row[action_rag_col]).ToString();
                        int std_rule_rag = (int)dr_action_row[std_rule_rag_col];
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("std_rule_rag")).Value = std_rule_rag.ToString();
                        object cst_rule_rag = dr_action_row[cst_rule_rag_col];
                        // A rule without a custom rag contributes its standard rag to the maximum.
                        // Example: rules with custom 2, no custom (standard 3) and custom 1 set
                        // max_cst_rule_rag to 2, then 3, then 3.
                        if (cst_rule_rag != DBNull.Value)
                        {
                            max_cst_rag = Math.Max((int)cst_rule_rag, max_cst_rag);
                            xml_rule.Attributes.Append(xml_report.CreateAttribute("cst_rule_rag")).Value = ((int)cst_rule_rag).ToString();
                        }
                        else
                            max_cst_rag = Math.Max(std_rule_rag, max_cst_rag);
                        xml_max_cst_rule_rag.Value = max_cst_rag.ToString();
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("group_id")).Value = group_id;
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("group_name")).Value = (string)dr_action_row[group_name_col];
                        object group_desc = dr_action_row[group_desc_col];
                        // A null group description is written as an empty string.
                        xml_rule.Attributes.Append(xml_report.CreateAttribute("group_desc")).Value = (group_desc == DBNull.Value) ? "" : (string)group_desc;

                        long cell_id = (long)dr_action_row[cell_id_col];

                        var xml_detail = xml_report.CreateElement("detail");
                        xml_rule.AppendChild(xml_detail);

                        // Sorting by micro cell and then place groups each micro cell's values
                        // together in column order.
                        var matched_cells = dt_cells.Select(string.Format("cell_id = {0}", cell_id), "micro_cell_id asc, place asc");
                        int last_place = int.MinValue;
                        long last_microcell_id = long.MaxValue;
                        XmlElement xml_trigger = null;
                        foreach (var cell in matched_cells)
                        {
                            // Each distinct micro cell id gets its own trigger element under the
                            // rule's detail.
                            if (xml_trigger == null || last_microcell_id != (long)cell[microcell_id_col])
                            {
                                last_microcell_id = (long)cell[microcell_id_col];
                                xml_trigger = xml_report.CreateElement("trigger");
                                xml_detail.AppendChild(xml_trigger);
                            }

                            // The place column is read as a byte, which matches a tinyint column,
                            // and widened to int for the comparison below.
                            int place = (byte)cell[place_col];
                            // Column headings go onto the detail element once per place, taken
                            // from the first micro cell that reaches that place. Example: micro
                            // cells 10 and 11 each with places 0 and 1 give detail col0 and col1
                            // from cell 10, and two triggers each with col0 and col1.
                            if (place > last_place)
                            {
                                last_place = place;
                                string value = (string)cell[value_col];
                                // if it is a value we will need the column name
                                xml_detail.Attributes.Append(xml_report.CreateAttribute(string.Format("col{0}", last_place))).Value = value;
                            }
                            string datum = (string)cell[datum_col];
                            // Each trigger carries the datum for every place of its micro cell,
                            // under the same colN name as the heading.
                            xml_trigger.Attributes.Append(xml_report.CreateAttribute(string.Format("col{0}", place))).Value = datum;
                        }
                    }
                }

                // For non-stacked modules, the list of applicable modules is added, marked with
                // whether this application has been analysed by each one.
                if (!rule_module.Stack)
                {
                    var modulesByType = FilterRuleModules(tran, dt_app, modules, _app_sid.GetSticky(tran), false);
                    AppendRuleModuleNames(tran, modulesByType, _app_sid, xml_report_element);
                }

                if (data_set.Tables.Contains("Attributes"))
                {
                    var dt_attributes = data_set.Tables["Attributes"];

                    // Each pair holds an attribute definition and its string value, and is written
                    // as an attribute node that carries its module id.
                    foreach (var pair in Remediation.GetAppAttributes(dt_attributes, module_ids))
                    {
                        var attribute_value = pair.Item1;
                        var str_value = pair.Item2;
                        xml_attributes.AppendChild(AppDetail.AddAttributeNode(xml_report, attribute_value.Name, str_value,
                            attribute_value.DataType, attribute_value.UniqueIdentifier, attribute_value.ModuleID));
                    }
                }
                xml_report_element.AppendChild(xml_attributes);

                // Elapsed time is formatted to two decimals, e.g. 1.234 seconds gives "1.23".
                xml_report_element.Attributes.Append(xml_report.CreateAttribute("seconds")).Value = string.Format("{0:0.00}", (DateTime.Now.ToUniversalTime().Subtract(start_time)).TotalSeconds);
                xml_report_element.Attributes.Append(xml_report.CreateAttribute("report_date")).Value = start_time.ToUniversalTime().ToShortDateString();

                xml_report.AppendChild(xml_report_element);
            }
            catch (Exception ex)
            {
                // This licensing message is rethrown to the caller. Every other exception is
                // recorded as an error element whose reason is the exception message.
                if (ex.Message == "The selected application does not appear have been unlocked or licensed to the required level.")
                {
                    throw;
                }
                else
                {
                    XmlElement xml_error = xml_report.CreateElement("error");
                    xml_error.SetAttribute("reason", ex.Message);
                    xml_report.AppendChild(xml_error);
                }
            }

            return xml_report.OuterXml;
        }

        /// <summary>
        /// Returns an empty map unless the application table has exactly one row. Otherwise it maps
        /// each module suited to the application type to true when that module is to be shown as
        /// disabled.
        /// </summary>
        public static Dictionary<Objects.RuleModule, bool> FilterRuleModules(Transaction tran, DataTable app_info, List<Objects.RuleModule> modules,
                                                                     StickyApplicationId appSid, bool isAssesment)
        {
            var modulesByType = new Dictionary<Objects.RuleModule, bool>();
            if (app_info != null && app_info.Rows.Count == 1)
            {
                //Select the modules by application type.
                var app_row = app_info.Rows[0];
                // Only the exact text "WebApplication" counts as web, and any other source
                // category is treated as non-web.
                bool isWebApplication = (string)app_row["source_category"] == "WebApplication";
                modulesByType = ExtractRulesModulesByType(tran, modules, isWebApplication, appSid, isAssesment);
            }
            return modulesByType;
        }

        /// <summary>
        /// Example: site_completion 75, successfulpages 12 and uniquepages 16 give "75% (12 pages
        /// visited of 16 unique pages)".
        /// </summary>
        private static string ComposeSiteCompletness(DataRow row)
        {
            string returnValue = row["site_completion"] + "% (" + (row["successfulpages"] ?? 0) + " pages visited of " +
                       (row["uniquepages"] ?? 0) + " unique pages)";
            return returnValue;
        }


        /// <summary>
        /// Web applications keep web report modules and open-query modules, while non-web
        /// applications keep only modules that are not web reports. Each kept module maps to true
        /// when the application has no qualifying analysis rows for it.
        /// </summary>
        private static Dictionary<Objects.RuleModule, bool> ExtractRulesModulesByType(Transaction tran, IEnumerable<Objects.RuleModule> modules, bool isWebRequired, StickyApplicationId appSid, bool isAssesment)
        {
            var result = new Dictionary<Objects.RuleModule, bool>();
            foreach (var module in modules)
            {
                // Working the condition through: with isWebRequired true the first clause holds
                // and the second needs a web or open-query module. With it false the second holds
                // and the first needs a non-web module.
                if ((isWebRequired || !ReportHelper.IsReportWeb(module.Identifier)) && (!isWebRequired || ReportHelper.IsReportWeb(module.Identifier) || module.OpenQuery))
                {
                    bool disable = !IsAppAnalysed(appSid, module, tran, isAssesment);
                    if (disable)
                        result.Add(module, true);
                    else
                        result.Add(module, false);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the module's per-module repository table, the application table for assessments
        /// or the action table otherwise. Any row for the application whose chosen field is not 150
        /// counts as analysed.
        /// </summary>
        private static bool IsAppAnalysed(StickyApplicationId appSid, Objects.RuleModule module, Transaction bol_tran, bool isAssessment )
        {
            // The table name is formed from the module identifier, so a table with that name must
            // exist for every module checked.
            var tblName = string.Format(isAssessment ? "repository_assessment_application_{0}" : "repository_assessment_action_{0}", module.Identifier);
            string fieldName = isAssessment ? "standard_risk_static" : "before_action_static";
            string sql = string.Format("select * from {0} where {1} = {2} AND {3} != 150", tblName,
                                       "sticky_application_id_static", (int) appSid, fieldName);


            BriveTor.ASM.DataLayer.BaseLayer.Transaction tran = bol_tran.DBL_Transaction;

            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            tran.Cmd = tran.CreateCommand();
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            da.SelectCommand = tran.Cmd;

            DataSet beforeDataSet = new DataSet();
            da.Fill(beforeDataSet);
            // Only whether any row exists matters, and the rows themselves are discarded.
            return beforeDataSet.Tables[0].Rows.Count > 0;
        }

        /// <summary>
        /// Adds a module_names element whose module_group children gather the active, licensed,
        /// non-stacked and non-open-query modules by product name, with disabled modules flagged.
        /// </summary>
        internal static void AppendRuleModuleNames(Transaction tran, Dictionary<Objects.RuleModule,bool> modules, ApplicationId app_sid, XmlElement xml_report)
        {
            var doc = xml_report.OwnerDocument;

            SortedDictionary<string, Objects.RuleModule> sorted_modules = new SortedDictionary<string, Objects.RuleModule>();
            foreach (var module in modules.Keys)
            {
                // Open-query modules are recognized by their identifier containing OPENQUERYMODULE
                // in any letter case.
                if (module.Active && module.Licensed && !module.Identifier.ToUpper().Contains("OPENQUERYMODULE") && !module.Stack)
                {
                    // Sorting on product name followed by module name keeps each product's modules
                    // next to each other. When two modules share a key, only the first one seen is
                    // kept.
                    string sortKey = module.ProductName + module.Name;
                    if(!sorted_modules.ContainsKey(sortKey))
                        sorted_modules.Add(sortKey, module);
                }
            }

            XmlElement xml_module_names = doc.CreateElement("module_names");
            Objects.RuleModule rm;
            XmlElement xml_name;
            // If no module passes the filter, this initial group without a groupname is still
            // appended at the end as an empty element.
            XmlElement xml_module_group = doc.CreateElement("module_group");
            string currentGroup = "";

            bool isFirstElement = true;
            foreach(string key in sorted_modules.Keys)
            {
                rm = sorted_modules[key];
                xml_name = doc.CreateElement("module_name");
                if(isFirstElement)
                {
                    xml_module_group = doc.CreateElement("module_group");
                    xml_module_group.Attributes.Append(doc.CreateAttribute("groupname")).Value = rm.ProductName;
                    isFirstElement = false;
                }
                // A group is flushed only when the product changes after the first module, so each
                // product's modules end up in one group in sorted order.
                if (!rm.ProductName.Equals(currentGroup) && !currentGroup.Equals(""))
                {
                    xml_module_names.AppendChild(xml_module_group);
                    xml_module_group = doc.CreateElement("module_group");
                    xml_module_group.Attributes.Append(doc.CreateAttribute("groupname")).Value = rm.ProductName;                    
                }
                xml_name.Attributes.Append(doc.CreateAttribute("name")).Value = rm.Name;
                xml_name.Attributes.Append(doc.CreateAttribute("identifier")).Value = rm.Identifier.ToLower();
                xml_name.Attributes.Append(doc.CreateAttribute("openquery")).Value = rm.OpenQuery.ToString().ToLower();
                xml_name.Attributes.Append(doc.CreateAttribute("id")).Value = rm.Id.ToString();
                
                // The map value is true for modules that IsAppAnalysed found no qualifying rows
                // for.
                if(modules[rm])
                    xml_name.Attributes.Append(doc.CreateAttribute("disabled")).Value = "disabled";
                
                xml_module_group.AppendChild(xml_name);

                currentGroup = rm.ProductName;
            }

            // The loop flushes a group only on a product change, so the last group is appended
            // here.
            xml_module_names.AppendChild(xml_module_group);
            xml_report.AppendChild(xml_module_names);
        }
    }
}
