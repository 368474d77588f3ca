/*
 * Runs an embedded SQL query for conflict rows between applications, groups those rows by
 * application into report cells, and hands the resulting application-to-conflicting-applications
 * map to InteropCommon.ProcessConflicts. ProcessApplications drives the work:
 * MyView.RetrieveConflicts runs the query with the caller's application IDs spliced into its text,
 * ObjectFactory turns each row into a MyView, and the loop writes one cell per application through
 * caller.Report.SetCell. A second embedded query, built by GetSQL from one application ID and a
 * comma list of conflicting IDs, feeds the expanded-detail reports, which both
 * GetRuleReportExpandedDetails methods build from GetHeaders and that SQL.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.Objects;
using System.Xml;
using Reports = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.InteroperabilityModule.REGISTRY
{
    class CC_060_NSNP : Common.RuleModules.RulePropertiesImplementation
    {
        /// <summary>
        /// Only passes the rule group to the base; Parent and Identifier, used when writing cells,
        /// are inherited from there.
        /// </summary>
        public CC_060_NSNP(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Writes one report cell per application that has conflict rows, then passes the collected
        /// map to ProcessConflicts even when it is empty; only a null result from RetrieveConflicts
        /// skips that call.
        /// </summary>
        public override void ProcessApplications(Transaction tran, BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            MyView[] conflicts = MyView.RetrieveConflicts(tran, caller);
            if (conflicts == null)
                return;

            // get all applications that are conflicting 
            Dictionary<int, List<int>> apps_in_conflict = new Dictionary<int, List<int>>();
            // if the rule gives us conflicting rows
            if (conflicts.Length > 0)
            {
                // The outer cell's field list stays empty; each row's data goes into a microcell
                // laid out by format2.
                Reports.CellFields format = new Reports.CellFields();
                Reports.Cell xcell = null;

                Reports.CellFields format2 = new Reports.CellFields();
                format2.Add("conflicting_application_id");
                format2.Add("count");
                format2.Add("product_name");
                format2.Add("version");
                format2.Add("version_number", Reports.ValueTypeEnum.INTEGER);
                format2.Add("manufacturer");
                format2.Add("source");

                // One microcell instance serves every row, its fields overwritten before each
                // xcell.Add.
                Reports.Microcell xmicrocell = new Reports.Microcell(format2);

                // int.MaxValue means no application yet, so the first row that passes the filter
                // opens a new cell.
                int current_app_id = int.MaxValue;
                // Set once any row passes the filter; if every row is filtered out, no cell is
                // written after the loop.
                bool needSetCell = false;
                foreach (MyView cr in conflicts)
                {
                    // Casting the nullable ID throws InvalidOperationException if the query
                    // returned NULL for the application.
                    int app_id = (int)cr._application_id;
                    // Rows of applications missing from the caller's AppId2App are skipped; the
                    // cast requires AppId2App to really be a SortedDictionary.
                    if (!((SortedDictionary<int, asm_application>)caller.AppId2App).ContainsKey(app_id))
                        continue;

                    //expanded details
                    if (current_app_id != app_id)
                    {
                        apps_in_conflict.Add(app_id, new List<int>());
                        needSetCell = true;
                        // The first application has no finished cell, so one is created; later,
                        // the filled cell is written under current_app_id, which still holds the
                        // previous ID here.
                        if (xcell != null)
                            caller.Report.SetCell(tran, current_app_id, ((Identity)Parent).Identifier, Identifier, xcell, caller);
                        else
                            xcell = new Reports.Cell(format);
                        // The same Cell object is recycled for each new application, after SetCell
                        // received the previous contents.
                        xcell.Recycle();
                        xcell.RAG = rag;
                        current_app_id = app_id;
                    }
                    // A null ID or count becomes an empty string; version_number stays an Int64?
                    // to match its INTEGER field in format2.
                    xmicrocell["conflicting_application_id"] = cr._conflicting_application_id.ToString();
                    xmicrocell["count"] = Convert.ToString(cr._count);
                    xmicrocell["product_name"] = cr._product_name;
                    xmicrocell["version"] = cr._version;
                    xmicrocell["version_number"] = cr._version_number;
                    xmicrocell["manufacturer"] = cr._manufacturer;
                    xmicrocell["source"] = cr._source;
                    xcell.Add(xmicrocell);
                    // Casting a NULL conflicting ID throws here.
                    apps_in_conflict[app_id].Add((int)cr._conflicting_application_id);
                }

                //need one last SetCell for the last app
                if (needSetCell)
                    caller.Report.SetCell(tran, current_app_id, ((Identity)Parent).Identifier, Identifier, xcell, caller);

            }

            InteropCommon.ProcessConflicts(tran, caller, apps_in_conflict, "CC_060_NSNP");
        }

        /// <summary>
        /// Eleven column titles for the expanded-detail report, passed to the base builders
        /// together with the SQL from GetSQL.
        /// </summary>
        public string[] GetHeaders()
        {
            string[] headers = { "Current Component ID", "Current Component", "Current KeyPath", "Current Value",
            "Shared Expanded Target Path", "Conflicting Value", "Conflicting Product Name", "Conflicting Component ID", "Conflicting Component", "Conflicting KeyPath",
            "conflicting_application_id"};

            return headers;
        }

        /// <summary>
        /// Example: application 12 with conflicting IDs [7, 30] puts "12" in place of
        /// {APPLICATION_ID} and "7,30" in place of {CONFLICTING_APP_IDS}; an empty list leaves an
        /// empty string there.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.REGISTRY.CC_060_NSNP.expanded.sql");
            string strAppid = Convert.ToString(appliction_id);
            string csv_conflictingAppids = "";

            foreach (int conflicting_appid in conflicting_app_ids)
            {
                string entry = Convert.ToString(conflicting_appid);
                // The first ID starts the list without a comma; each later ID is appended after
                // one.
                if (!csv_conflictingAppids.Equals(""))
                    csv_conflictingAppids = csv_conflictingAppids + "," + entry;
                else
                    csv_conflictingAppids = entry;
            }

            sql = sql.Replace("{APPLICATION_ID}", strAppid);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", csv_conflictingAppids);

            return sql;
        }

        /// <summary>
        /// Both expanded-detail methods share headers and SQL; they differ only in asking the base
        /// for a ReportExpandedDetails object or an XmlDocument.
        /// </summary>
        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails _report = GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return _report;
        }

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument _report = GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return _report;
        }

        #region Nested type: MyView

        /// <summary>
        /// Row type for the conflict query; its fields are filled only by ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            public String _product_name;
            public String _version;
            public Nullable<int> _application_id = null;
            public Nullable<int> _conflicting_application_id = null;
            public String _manufacturer;
            public Nullable<int> _count = null;
            public Nullable<Int64> _version_number = null;
            public String _source;

            public MyView()
            { }

            /// <summary>
            /// Reads columns by position: 0 application ID, 1 conflicting ID, 2 count, 3 product
            /// name, 4 version, 5 version number, 6 manufacturer, 7 source. Each ++i advances
            /// before the DBNull test, and the cast in that expression reads the same index.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();
                int i = 0;
                // Unboxing needs the exact boxed type, so columns 0 to 2 must be int and column 5
                // Int64, or InvalidCastException follows.
                instance._application_id = (aValues[i] == DBNull.Value ? (Nullable<int>)null : (int)aValues[i]);
                instance._conflicting_application_id = (aValues[++i] == DBNull.Value ? (Nullable<int>)null : (int)aValues[i]);
                instance._count = (aValues[++i] == DBNull.Value ? (Nullable<int>)null : (int)aValues[i]);
                instance._product_name = (aValues[++i] == DBNull.Value ? null : (String)aValues[i]);
                instance._version = (aValues[++i] == DBNull.Value ? null : (String)aValues[i]);
                instance._version_number = (aValues[++i] == DBNull.Value ? (Nullable<Int64>)null : (Int64)aValues[i]);
                instance._manufacturer = (aValues[++i] == DBNull.Value ? null : (String)aValues[i]);
                instance._source = (aValues[++i] == DBNull.Value ? null : (String)aValues[i]);

                return instance;
            }

            /// <summary>
            /// Empty because the query's input is spliced into its text rather than bound as a
            /// parameter.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            /// <summary>
            /// Builds the conflict query on the transaction's command and runs it asynchronously,
            /// passing along the caller's polling callback and interval; a null result makes
            /// ProcessApplications return early.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.REGISTRY.CC_060_NSNP.sql");
                // caller.ApplicationIDs goes in as raw text in place of {APP_TIDS}.
                sql = sql.Replace("{APP_TIDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);

            }
        }
        #endregion

    }
}
