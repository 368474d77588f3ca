/*
 * Runs three conflict-report rules that share one flow: each runs an embedded SQL query whose rows
 * describe an application and another application it conflicts with. It turns runs of rows with
 * the same application id into one report cell per application, adding one sub-entry per
 * conflicting row. Each cell is written through caller.Report.SetCell, and a map from application
 * id to conflicting ids is built and passed to InteropCommon.ProcessConflicts. For the expanded
 * details, each rule loads a second embedded query, fills in the application and conflicting ids,
 * and hands it with fixed column titles to base-class helpers. CC_077 and CC_077_NSNP differ only
 * in resource names and the string passed on, while CC_054_NSNP also uses different column titles.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using System.IO;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Xml;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.Objects;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

namespace BriveTor.ASM.InteroperabilityModule.CLASSES
{
    /// <summary>
    /// Rule whose main query is the resource CC_077.sql and whose expanded-details query is
    /// CC_077.expanded.sql.
    /// </summary>
    class CC_077 : RulePropertiesImplementation, IRule
    {
        public CC_077(RuleGroup rule_group) : base (rule_group) { }

        /// <summary>
        /// Order matters: the query runs first, then the grouped cells are written, and only then
        /// is ProcessConflicts called with the map built along the way.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the method at once, so ProcessConflicts is skipped entirely for
            // that run.
            MyView[] myviews = MyView.RetrieveConflicts(tran, caller);

            if (myviews == null)
                return;

            // Maps each reported application id to the conflicting ids seen in its rows, in row
            // order and with duplicates kept.
            Dictionary<int, List<int>> apps_with_conflicts = new Dictionary<int, List<int>>();

            // An empty array skips all cell writing but still reaches ProcessConflicts, with an
            // empty map.
            if (myviews.Length > 0)
            {
                Cell cell = null;
                CellFields cell_fields = new CellFields();
                CellFields microcell_fields = new CellFields();

                // The keys added here are the same keys assigned on the microcell for each row
                // below, and they must match.
                microcell_fields.Add("conflicting_application_id");
                microcell_fields.Add("count");
                microcell_fields.Add("product_name");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.FloatingPoint);
                microcell_fields.Add("manufacturer");
                microcell_fields.Add("source");

                // One Microcell instance is refilled from each row and then added to the current
                // cell.
                Microcell microcell = new Microcell(microcell_fields);

                // write the report back
                int last_id = int.MaxValue;
                // Becomes true only once a row passes the AppId2App filter, so the final SetCell
                // never runs with a null cell. last_id starts at int.MaxValue as a sentinel so
                // that the first kept row opens a new group.
                bool some_processing = false;


                foreach (MyView view in myviews)
                {
                    // Casting a null int? throws InvalidOperationException, so the query must
                    // never return a null application id.
                    int current_id = (int)view._application_id;

                    // Rows for applications that the caller is not reporting on are dropped before
                    // any grouping happens.
                    if (!caller.AppId2App.ContainsKey(current_id))
                        continue;

                    // A group starts whenever the id changes, so rows for one application must be
                    // contiguous. If an id reappears after a different one, Dictionary.Add below
                    // throws on the duplicate key.
                    if (last_id != current_id)
                    {
                        apps_with_conflicts.Add(current_id, new List<int>());
                        some_processing = true;
                        // Flushes the previous application's cell under last_id before last_id is
                        // moved on. On the first group there is nothing to flush, so the shared
                        // cell is created instead.
                        if (cell != null)
                            caller.Report.SetCell(tran, last_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        // The same Cell object serves every application. It is recycled only after
                        // its previous contents have been written by SetCell.
                        cell.Recycle();

                        // rag is inherited from the base class and gives every cell this rule
                        // writes the same RAG value.
                        cell.RAG = rag;

                        last_id = current_id;
                    }


                    // A null int? converts to an empty string here, and Convert.ToString on a null
                    // count also yields an empty string.
                    microcell["conflicting_application_id"] = view._conflicting_application_id.ToString();
                    microcell["count"] = Convert.ToString(view._count);
                    microcell["product_name"] = view._product_name;
                    microcell["version"] = view._version;
                    // Stores the raw long? in a field declared as FloatingPoint, with no
                    // conversion done here.
                    microcell["version_number"] = view._version_number;
                    microcell["manufacturer"] = view._manufacturer;
                    microcell["source"] = view._source;

                    cell.Add(microcell);

                    // add this to the table
                    apps_with_conflicts[current_id].Add((int)view._conflicting_application_id);

                } // foreach()

                // The loop only writes a cell when the next group starts, so the last
                // application's cell has to be written here.
                if (some_processing)
                    caller.Report.SetCell(tran, last_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
            } // if ()

            // create expanded details for the items that we identified as conflicting
            InteropCommon.ProcessConflicts(tran, caller, apps_with_conflicts, "CC_077");

        } // ProcessApplications()

        //  Expanded Details
        public string[] GetHeaders()
        {
            // Nine column titles for the expanded details. The last one is a raw field name rather
            // than a display title.
            string[] headers = { 
                                   "Current Component ID", 
                                   "Current Component", 
                                   "Current KeyPath", 
                                   "Shared Class ID", 
                                   "Conflicting Product Name",
                                   "Conflicting Component ID",
                                   "Conflicting Component",
                                   "Conflicting KeyPath",
                                   "conflicting_application_id"
                               };
            return headers;
        } // GetHeaders()

        /// <summary>
        /// Joins the ids with commas and substitutes them into the template. For example, 12 with
        /// [5, 9, 5] gives {APPLICATION_ID} → "12" and {CONFLICTING_APP_IDS} → "5,9,5". An empty
        /// list substitutes an empty string.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.CLASSES.CC_077.expanded.sql");
            string app_id = Convert.ToString(appliction_id);
            string conflicting_ids_str = "";

            foreach (int id in conflicting_app_ids)
            {
                string s = Convert.ToString(id);
                if (!conflicting_ids_str.Equals(""))
                    conflicting_ids_str = conflicting_ids_str + "," + s;
                else
                    conflicting_ids_str = s;
            }

            // Only integers are spliced into the SQL text, so the inserted text holds only digits,
            // commas and minus signs.
            sql = sql.Replace("{APPLICATION_ID}", app_id);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflicting_ids_str);
            return sql;
        } // GetSQL()

        /// <summary>
        /// Pairs this rule's headers and SQL with the base helper that builds an expanded-details
        /// object.
        /// </summary>
        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails rule_report_expanded_details_obj = base.GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return rule_report_expanded_details_obj;
        } // GetRuleReportExpandedDetailsObj()

        /// <summary>
        /// Same inputs as the object variant, but the base helper returns the details as an
        /// XmlDocument.
        /// </summary>
        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument rule_report_expanded_details_xml = base.GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return rule_report_expanded_details_xml;
        } // GetRuleReportExpandedDetailsXml()

        /// <summary>
        /// Row type for the main query, built from each result row by ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;
            public string _product_name;
            public string _version;
            public long? _version_number = null;
            public string _manufacturer;
            public string _source;

            public MyView() : base() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView avalue = new MyView();

                int next_avalue = 0;
                // Columns are read by position, so the query must select, in order: application
                // id, conflicting id, count, product name, version, version number, manufacturer,
                // source. DBNull becomes null, and each non-null value must already be the exact
                // boxed type named in its cast.
                avalue._application_id = (aValues[next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null; 
                avalue._conflicting_application_id = (aValues[++next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null; 
                avalue._count = (aValues[++next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null; 
                avalue._product_name = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._version = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._version_number = (aValues[++next_avalue] != DBNull.Value) ? (long?)aValues[next_avalue] : null; 
                avalue._manufacturer = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._source = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                return avalue;
            } // ObjectFactory()

            /// <summary>
            /// RetrieveConflicts sets no command parameters, and this hook binds none either.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            } // BindParams()

            protected override void Marshal(Transaction aTran)
            {
            } // Marshal()

            protected override void Unmarshal(Transaction aTran)
            {
            } // Unmarshal()

            /// <summary>
            /// Creates the command on the transaction before setting its text, then executes it
            /// through the caller's progress callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.CLASSES.CC_077.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // The array comes back from the base View helper. A null result is what makes
                // ProcessApplications return early.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            } // RetrieveConflicts()
        } // private class MyView

    } // class CC_077
} // namespace

namespace BriveTor.ASM.InteroperabilityModule.CLASSES
{
    /// <summary>
    /// Same logic as CC_077, but it uses the CC_077_NSNP resources and passes "CC_077_NSNP" to
    /// ProcessConflicts.
    /// </summary>
    class CC_077_NSNP : RulePropertiesImplementation, IRule
    {
        public CC_077_NSNP(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result returns before ProcessConflicts, as in CC_077.
            MyView[] myviews = MyView.RetrieveConflicts(tran, caller);

            if (myviews == null)
                return;

            Dictionary<int, List<int>> apps_with_conflicts = new Dictionary<int, List<int>>();

            if (myviews.Length > 0)
            {
                Cell cell = null;
                CellFields cell_fields = new CellFields();
                CellFields microcell_fields = new CellFields();

                microcell_fields.Add("conflicting_application_id");
                microcell_fields.Add("count");
                microcell_fields.Add("product_name");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.FloatingPoint);
                microcell_fields.Add("manufacturer");
                microcell_fields.Add("source");

                Microcell microcell = new Microcell(microcell_fields);

                // write the report back
                int last_id = int.MaxValue;
                bool some_processing = false;


                foreach (MyView view in myviews)
                {
                    // Throws if the query yields a null application id, as in CC_077.
                    int current_id = (int)view._application_id;

                    if (!caller.AppId2App.ContainsKey(current_id))
                        continue;

                    // Needs rows grouped by application id, because a repeated id after a
                    // different one makes Dictionary.Add throw.
                    if (last_id != current_id)
                    {
                        apps_with_conflicts.Add(current_id, new List<int>());
                        some_processing = true;
                        if (cell != null)
                            caller.Report.SetCell(tran, last_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        // Recycling happens after the previous group's cell has been written by
                        // SetCell, so none of that content is lost.
                        cell.Recycle();

                        cell.RAG = rag;

                        last_id = current_id;
                    }


                    microcell["conflicting_application_id"] = view._conflicting_application_id.ToString();
                    microcell["count"] = Convert.ToString(view._count);
                    microcell["product_name"] = view._product_name;
                    microcell["version"] = view._version;
                    microcell["version_number"] = view._version_number;
                    microcell["manufacturer"] = view._manufacturer;
                    microcell["source"] = view._source;

                    cell.Add(microcell);

                    // add this to the table
                    apps_with_conflicts[current_id].Add((int)view._conflicting_application_id);

                } // foreach()

                // Writes the last open group, which the loop itself never flushes.
                if (some_processing)
                    caller.Report.SetCell(tran, last_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
            } // if ()

            // create expanded details for the items that we identified as conflicting
            InteropCommon.ProcessConflicts(tran, caller, apps_with_conflicts, "CC_077_NSNP");

        } // ProcessApplications()

        //  Expanded Details
        public string[] GetHeaders()
        {
            string[] headers = { 
                                   "Current Component ID", 
                                   "Current Component", 
                                   "Current KeyPath", 
                                   "Shared Class ID", 
                                   "Conflicting Product Name",
                                   "Conflicting Component ID",
                                   "Conflicting Component",
                                   "Conflicting KeyPath",
                                   "conflicting_application_id"
                               };
            return headers;
        } // GetHeaders()

        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            // Loads the NSNP expanded-details template; the joining and substitution work exactly
            // as in CC_077.
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.CLASSES.CC_077_NSNP.expanded.sql");
            string app_id = Convert.ToString(appliction_id);
            string conflicting_ids_str = "";

            foreach (int id in conflicting_app_ids)
            {
                string s = Convert.ToString(id);
                if (!conflicting_ids_str.Equals(""))
                    conflicting_ids_str = conflicting_ids_str + "," + s;
                else
                    conflicting_ids_str = s;
            }

            // Replaces every occurrence of each placeholder in the template, not just the first.
            sql = sql.Replace("{APPLICATION_ID}", app_id);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflicting_ids_str);
            return sql;
        } // GetSQL()

        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails rule_report_expanded_details_obj = base.GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return rule_report_expanded_details_obj;
        } // GetRuleReportExpandedDetailsObj()

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument rule_report_expanded_details_xml = base.GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return rule_report_expanded_details_xml;
        } // GetRuleReportExpandedDetailsXml()

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;
            public string _product_name;
            public string _version;
            public long? _version_number = null;
            public string _manufacturer;
            public string _source;

            public MyView() : base() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView avalue = new MyView();

                int next_avalue = 0;
                // Same positional column order and exact-type casts as the CC_077 row type.
                avalue._application_id = (aValues[next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null;
                avalue._conflicting_application_id = (aValues[++next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null;
                avalue._count = (aValues[++next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null;
                avalue._product_name = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._version = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._version_number = (aValues[++next_avalue] != DBNull.Value) ? (long?)aValues[next_avalue] : null;
                avalue._manufacturer = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._source = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                
                return avalue;
            } // ObjectFactory()

            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            } // Marshal()

            protected override void Unmarshal(Transaction aTran)
            {
            } // Unmarshal()

            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // Runs the CC_077_NSNP.sql resource with no parameters bound.
                string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.CLASSES.CC_077_NSNP.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            } // RetrieveConflicts()
        } // private class MyView

    } // class CC_077_NSNP
} // namespace

namespace BriveTor.ASM.InteroperabilityModule.FILES
{
    /// <summary>
    /// Same grouping flow as the other two rules, but in the FILES namespace, with its own
    /// resources and its own expanded-details titles.
    /// </summary>
    class CC_054_NSNP : RulePropertiesImplementation, IRule
    {
        public CC_054_NSNP(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result skips both cell writing and ProcessConflicts.
            MyView[] myviews = MyView.RetrieveConflicts(tran, caller);

            if (myviews == null)
                return;

            Dictionary<int, List<int>> apps_with_conflicts = new Dictionary<int, List<int>>();

            if (myviews.Length > 0)
            {
                Cell cell = null;
                CellFields cell_fields = new CellFields();
                CellFields microcell_fields = new CellFields();

                microcell_fields.Add("conflicting_application_id");
                microcell_fields.Add("count");
                microcell_fields.Add("product_name");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.FloatingPoint);
                microcell_fields.Add("manufacturer");
                microcell_fields.Add("source");

                Microcell microcell = new Microcell(microcell_fields);

                // write the report back
                int last_id = int.MaxValue;
                bool some_processing = false;


                foreach (MyView view in myviews)
                {
                    // Throws InvalidOperationException for a null application id.
                    int current_id = (int)view._application_id;

                    if (!caller.AppId2App.ContainsKey(current_id))
                        continue;

                    // Setting some_processing before Dictionary.Add changes nothing, since both
                    // run whenever a new group starts. Rows still have to be contiguous per
                    // application id.
                    if (last_id != current_id)
                    {
                        some_processing = true;
                        apps_with_conflicts.Add(current_id, new List<int>());
                        if (cell != null)
                            caller.Report.SetCell(tran, last_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        cell.Recycle();

                        cell.RAG = rag;

                        last_id = current_id;
                    }


                    microcell["conflicting_application_id"] = view._conflicting_application_id.ToString();
                    microcell["count"] = Convert.ToString(view._count);
                    microcell["product_name"] = view._product_name;
                    microcell["version"] = view._version;
                    microcell["version_number"] = view._version_number;
                    microcell["manufacturer"] = view._manufacturer;
                    microcell["source"] = view._source;

                    cell.Add(microcell);

                    // add this to the table
                    apps_with_conflicts[current_id].Add((int)view._conflicting_application_id);

                } // foreach()

                // Writes the cell for the last application seen, since the loop leaves it
                // unwritten.
                if (some_processing)
                    caller.Report.SetCell(tran, last_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
            } // if ()

            // create expanded details for the items that we identified as conflicting
            InteropCommon.ProcessConflicts(tran, caller, apps_with_conflicts, "CC_054_NSNP");

        } // ProcessApplications()

        //  Expanded Details
        public string[] GetHeaders()
        {
            // Nine titles describing file components, versions and a shared target path. The last
            // entry is again a raw field name.
            string[] headers = { 
                                   "Current Component ID", 
                                   "Current Component", 
                                   "Current Version", 
                                   "Shared Target Path", 
                                   "Conflicting Version",
                                   "Conflicting Product Name",
                                   "Conflicting Component ID",
                                   "Conflicting Component",
                                   "conflicting_application_id"
                               };
            return headers;
        } // GetHeaders()

        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            // Loads FILES.CC_054_NSNP.expanded.sql, then fills in the same two placeholders with a
            // comma-joined id list.
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.FILES.CC_054_NSNP.expanded.sql");
            string app_id = Convert.ToString(appliction_id);
            string conflicting_ids_str = "";

            foreach (int id in conflicting_app_ids)
            {
                string s = Convert.ToString(id);
                if (!conflicting_ids_str.Equals(""))
                    conflicting_ids_str = conflicting_ids_str + "," + s;
                else
                    conflicting_ids_str = s;
            }

            // An empty conflict list makes {CONFLICTING_APP_IDS} an empty string in the SQL text.
            sql = sql.Replace("{APPLICATION_ID}", app_id);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflicting_ids_str);
            return sql;
        } // GetSQL()

        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails rule_report_expanded_details_obj = base.GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return rule_report_expanded_details_obj;
        } // GetRuleReportExpandedDetailsObj()

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument rule_report_expanded_details_xml = base.GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return rule_report_expanded_details_xml;
        } // GetRuleReportExpandedDetailsXml()

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;
            public string _product_name;
            public string _version;
            public long? _version_number = null;
            public string _manufacturer;
            public string _source;

            public MyView() : base() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView avalue = new MyView();

                int next_avalue = 0;
                // Columns are read by position in the same eight-column order as the other row
                // types.
                avalue._application_id = (aValues[next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null;
                avalue._conflicting_application_id = (aValues[++next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null;
                avalue._count = (aValues[++next_avalue] != DBNull.Value) ? (int?)aValues[next_avalue] : null;
                avalue._product_name = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._version = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._version_number = (aValues[++next_avalue] != DBNull.Value) ? (long?)aValues[next_avalue] : null;
                avalue._manufacturer = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];
                avalue._source = (aValues[++next_avalue] == DBNull.Value) ? null : (string)aValues[next_avalue];

                return avalue;
            } // ObjectFactory()

            protected static void BindParams(Transaction aTran)
            {
            } // BindParams()

            protected override void Marshal(Transaction aTran)
            {
            } // Marshal()

            protected override void Unmarshal(Transaction aTran)
            {
            } // Unmarshal()

            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // Reads the FILES.CC_054_NSNP.sql resource into the command text.
                string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.FILES.CC_054_NSNP.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            } // RetrieveConflicts()
        } // private class MyView

    } // class CC_054_NSNP
} // namespace
