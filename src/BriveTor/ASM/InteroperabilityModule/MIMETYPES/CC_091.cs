/*
 * Runs an embedded SQL query of application conflicts and writes one report cell per application,
 * built from that application's consecutive rows. It also gathers each application's conflicting
 * ids into a map that goes to InteropCommon.ProcessConflicts under this rule's identifier. MyView
 * maps each result row by position. A second, expanded query filled in by GetSQL backs the detail
 * methods, which pair it with the ten column titles from GetHeaders.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.Objects;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

namespace BriveTor.ASM.InteroperabilityModule.MIMETYPES
{
    internal class CC_091 : RulePropertiesImplementation
    {
        public CC_091(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] myViews = MyView.RetrieveConflicts(tran, caller);

            // Returning here on null means ProcessConflicts is not called. An empty array still
            // calls it, with an empty map.
            if (myViews == null)
                return;

            // Per reported application, the conflicting application ids from its rows, kept in row
            // order with duplicates.
            Dictionary<int, List<int>> app_conflicts = new Dictionary<int, List<int>>();

            if (myViews.Length > 0)
            {
                CellFields cellFields = new CellFields();
                Cell cell = null;

                CellFields columns = new CellFields();
                columns.Add("conflicting_application_id");
                columns.Add("count");
                columns.Add("product_name");
                columns.Add("version");
                columns.Add("version_number", ValueTypeEnum.AsmVersion);
                columns.Add("manufacturer");
                columns.Add("source");

                Microcell microcell = new Microcell(columns);
                // int.MaxValue is the starting value, so the first accepted row always opens a
                // group.
                int current_app_id = int.MaxValue;
                // True once any row passes the AppId2App filter, which guards the final write
                // after the loop.
                bool publish = false;
                foreach (MyView myView in myViews)
                {
                    // Value throws on a null application id. Rows for applications absent from
                    // AppId2App are ignored entirely.
                    int app_id = myView._application_id.Value;
                    if (!caller.AppId2App.ContainsKey(app_id))
                        continue;

                    // Each application's rows must be contiguous. A repeated id after a different
                    // one makes app_conflicts.Add throw ArgumentException.
                    if (current_app_id != app_id)
                    {
                        app_conflicts.Add(app_id, new List<int>());
                        publish = true;
                        // The finished cell is written under the previous id before the cell is
                        // reused. Example: rows for apps 5, 5, 7 write cell 5 on reaching the
                        // first 7 row and cell 7 after the loop.
                        if (cell != null)
                            caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cellFields);

                        // Applied at the start of every group, the first included, before that
                        // group's microcells are added.
                        cell.Recycle();
                        cell.RAG = rag;

                        current_app_id = app_id;
                    }

                    // The single Microcell instance is refilled on every row and then added to the
                    // cell.
                    microcell["conflicting_application_id"] = myView._conflicting_application_id.ToString();
                    microcell["count"] = Convert.ToString(myView._count);
                    microcell["product_name"] = myView._product_name;
                    microcell["version"] = myView._version;
                    microcell["version_number"] = myView._version_number;
                    microcell["manufacturer"] = myView._manufacturer;
                    microcell["source"] = myView._source;
                    cell.Add(microcell);

                    app_conflicts[app_id].Add(myView._conflicting_application_id.Value);
                }

                // Writes the last group, since the loop writes a cell only when the id changes.
                if (publish)
                    caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
            }

            InteropCommon.ProcessConflicts(tran, caller, app_conflicts, "CC_091");
        }

        public string[] GetHeaders()
        {
            // Ten titles for the expanded detail columns, passed with the GetSQL query to the
            // base-class builders. The last is the raw column name conflicting_application_id.
            string[] headers = {"Current Component ID",
                                "Current Component",
                                "Current KeyPath",
                                "Shared Content Type",
                                "Shared Extension",
                                "Conflicting Product Name",
                                "Conflicting Component ID",
                                "Conflicting Component",
                                "Conflicting KeyPath",
                                "conflicting_application_id"
                               };
            return headers;
        }

        /// <summary>
        /// The placeholders are replaced as plain text. Example: application 42 with conflicts [3,
        /// 8, 12] gives 42 and 3,8,12; an empty conflict list inserts an empty string.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.MIMETYPES.CC_091.expanded.sql");

            string app = Convert.ToString(appliction_id);
            string conf_apps = "";
            foreach (int id in conflicting_app_ids)
            {
                string str_id = Convert.ToString(id);
                if (!conf_apps.Equals(""))
                {
                    conf_apps = conf_apps + "," + str_id;
                }
                else
                {
                    conf_apps = str_id;
                }
            }

            sql = sql.Replace("{APPLICATION_ID}", app);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conf_apps);

            return sql;
        }

        /// <summary>
        /// Builds the same headers and query as the XML method below; only the base-class call and
        /// the result type differ.
        /// </summary>
        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);

            ReportExpandedDetails reportExp = GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return reportExp;
        }

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);

            XmlDocument reportExp = GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return reportExp;
        }

        private class MyView : View<MyView>
        {
            public Nullable<Int32> _application_id = null;
            public Nullable<Int32> _conflicting_application_id = null;
            public Nullable<Int32> _count = null;
            public string _product_name;
            public string _version;
            public Nullable<Int64> _version_number = null;
            public string _manufacturer;
            public string _source;

            public MyView()
            { }

            /// <summary>
            /// Reads values by position, so the query's columns must come in this order:
            /// application id, conflicting id, count, product name, version, version number,
            /// manufacturer, source. DBNull becomes null. Any other value must be boxed as exactly
            /// Int32, Int64 or string as cast, or an InvalidCastException is thrown.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                view._application_id = (aValues[i] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[i]; i++;
                view._conflicting_application_id = (aValues[i] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[i]; i++;
                view._count = (aValues[i] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[i]; i++;
                view._product_name = (aValues[i] == DBNull.Value) ? (string)null : (string)aValues[i]; i++;
                view._version = (aValues[i] == DBNull.Value) ? (string)null : (string)aValues[i]; i++;
                view._version_number = (aValues[i] == DBNull.Value) ? (Nullable<Int64>)null : (long)aValues[i]; i++;
                view._manufacturer = (aValues[i] == DBNull.Value) ? (string)null : (string)aValues[i]; i++;
                view._source = (aValues[i] == DBNull.Value) ? (string)null : (string)aValues[i]; i++;

                return view;
            }

            /// <summary>
            /// Nothing is bound to the command, and Marshal and Unmarshal do nothing for this view.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            /// <summary>
            /// The command is created before its text and type are set on tran.Cmd. It then runs
            /// asynchronously, reporting through the caller's SQL executing callback at the
            /// caller's poll interval.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql_cmd = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.MIMETYPES.CC_091.sql");
                tran.Cmd.CommandText = sql_cmd;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
