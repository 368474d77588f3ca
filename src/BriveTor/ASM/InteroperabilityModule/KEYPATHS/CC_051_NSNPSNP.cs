/*
 * Gathers, per application in the current report run, the applications it conflicts with according
 * to this rule's embedded query. It writes each application's rows into one report cell and hands
 * the collected id pairs to InteropCommon.ProcessConflicts. ProcessApplications walks the view's
 * rows, starting a new cell group whenever the application id changes. GetSQL prepares the
 * expanded-details query that both detail methods execute with the shared headers.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BaseLayer = BriveTor.ASM.DataLayer.BaseLayer;
using EntityLayer = BriveTor.ASM.DataLayer.EntityLayer;
using EF = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
#endregion

namespace BriveTor.ASM.InteroperabilityModule.KEYPATHS
{
    internal class CC_051_NSNPSNP : RulePropertiesImplementation
    {
        public CC_051_NSNPSNP(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Rows must arrive grouped by application id, because a repeated, non-adjacent id makes
        /// pair_sorted.Add throw on the duplicate key.
        /// </summary>
        public override void ProcessApplications(BaseLayer.Transaction tran, ReportDataGenerator caller)
        {
            MyView[] results = MyView.RetrieveConflicts(tran, caller);
            // On a null result nothing reaches ProcessConflicts, whereas an empty array still
            // passes it an empty map.
            if (results == null) return;
            // Keyed by application id, each list holds that application's conflicting ids in row
            // order, repeats included.
            Dictionary<int, List<int>> pair_sorted = new Dictionary<int, List<int>>();

            if (results.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell new_cell = null;

                CellFields field_order = new CellFields();
                field_order.Add("conflicting_application_id");
                field_order.Add("count");
                field_order.Add("product_name");
                field_order.Add("version");
                field_order.Add("version_number", ValueTypeEnum.Int64);
                field_order.Add("manufacturer");
                field_order.Add("source");

                // A single Microcell serves every row, and its seven fields are overwritten before
                // each Add.
                Microcell logic_string = new Microcell(field_order);

                // Means no group has started yet, which assumes no real application id equals
                // int.MaxValue.
                int last_done_child = int.MaxValue;
                // Remains false if all rows are filtered out, so no cell is written after the
                // loop.
                bool add_last_value = false;

                foreach (MyView row in results)
                {
                    // Throws InvalidOperationException if the query yields a null application id.
                    int child_id = row._application_id.Value;
                    // Rows for applications not in caller.AppId2App are skipped entirely, so they
                    // are neither reported nor paired.
                    if (!caller.AppId2App.ContainsKey(child_id)) continue;
                    if (last_done_child != child_id)
                    {
                        add_last_value = true;
                        pair_sorted.Add(child_id, new List<int>());
                        // Flushes the previous application's cell. On the very first group the
                        // Cell is created instead, and that one object is reused, after Recycle,
                        // for each later group.
                        if (new_cell != null)
                            caller.Report.SetCell(tran, last_done_child, Parent.Identifier, Identifier, new_cell, caller);
                        else
                            new_cell = new Cell(cell_fields);
                        new_cell.Recycle();
                        new_cell.RAG = rag;
                        last_done_child = child_id;
                    }
                    // A null conflicting id or count is written as an empty string, but the .Value
                    // call below throws for a null conflicting id.
                    logic_string["conflicting_application_id"] = row._conflicting_application_id.ToString();
                    logic_string["count"] = System.Convert.ToString(row._count);
                    logic_string["product_name"] = row._product_name;
                    logic_string["version"] = row._version;
                    logic_string["version_number"] = row._version_number;
                    logic_string["manufacturer"] = row._manufacturer;
                    logic_string["source"] = row._source;
                    new_cell.Add(logic_string);
                    // Example: kept rows (3,4), (3,6), (10,4) build {3: [4, 6], 10: [4]}.
                    pair_sorted[child_id].Add(row._conflicting_application_id.Value);
                }
                // A cell is written inside the loop only when the next id appears, so the last
                // group is written here.
                if (add_last_value)
                    caller.Report.SetCell(tran, last_done_child, Parent.Identifier, Identifier, new_cell, caller);
            }
            // Identifies this rule to the shared conflict handler.
            InteropCommon.ProcessConflicts(tran, caller, pair_sorted, "CC_051_NSNPSNP");
        }
 public string[] GetHeaders()
        {
            return new string[] { "Current Component ID", "Current Component", "Shared KeyPath", "Conflicting Product Name", "Conflicting Component ID", "Conflicting Component", "conflicting_application_id" };
        }
 /// <summary>
 /// Example: id 17 with [2, 5] yields "17" for {APPLICATION_ID} and "2,5" for
 /// {CONFLICTING_APP_IDS}; an empty list yields an empty string there.
 /// </summary>
 public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_NSNPSNP.expanded.sql");
            String target_proc_release_id = System.Convert.ToString(appliction_id);
            String conflicting_app_ids_str = "";
            String buffer;
            // Converting an int never gives an empty string, so the accumulated text is empty only
            // before the first id and commas land only between ids.
            foreach (int id in conflicting_app_ids) {
                buffer = System.Convert.ToString(id);
                if (!conflicting_app_ids_str.Equals(""))
                {
                    conflicting_app_ids_str = conflicting_app_ids_str + "," + buffer;
                }
                else {
                    conflicting_app_ids_str = buffer;
                }
            }
            sql = sql.Replace("{APPLICATION_ID}", target_proc_release_id);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflicting_app_ids_str);
            return sql;
        }
 /// <summary>
 /// Shares SQL, headers and Identifier with the Xml variant below; the two differ only in the base
 /// helper they call.
 /// </summary>
 public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(BaseLayer.Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            String[] headers = GetHeaders();
            String sql = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails result = GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return result;
        }
 public override XmlDocument GetRuleReportExpandedDetailsXml(BaseLayer.Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            String[] headers = GetHeaders();
            String sql = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument result = GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return result;
        }
        private class MyView : BaseLayer.View<MyView>
        {
            public string _product_name;
            public string _version;
            public string _manufacturer;
            public string _source;
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;
            public long? _version_number = null;
            /// <summary>
            /// Columns are read by position, 0 to 7: application id, conflicting id, count, product
            /// name, version, version number, manufacturer, source, so the query's select list must
            /// follow this order. The nullable casts unbox, so any other numeric column type throws
            /// InvalidCastException.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView newObject = new MyView();
                int idx = 0;
                newObject._application_id = aValues[idx] != System.DBNull.Value ? (int?)aValues[idx] : null;
                newObject._conflicting_application_id = aValues[++idx] != System.DBNull.Value ? (int?)aValues[idx] : null;
                newObject._count = aValues[++idx] != System.DBNull.Value ? (int?)aValues[idx] : null;
                newObject._product_name = aValues[++idx] == System.DBNull.Value ? null : (string)aValues[idx];
                newObject._version = aValues[++idx] == System.DBNull.Value ? null : (string)aValues[idx];
                newObject._version_number = aValues[++idx] != System.DBNull.Value ? (long?)aValues[idx] : null;
                newObject._manufacturer = aValues[++idx] == System.DBNull.Value ? null : (string)aValues[idx];
                newObject._source = aValues[++idx] == System.DBNull.Value ? null : (string)aValues[idx];
                return newObject;
            }
            /// <summary>
            /// No parameters are bound for retrieval, and the marshalling hooks are empty.
            /// </summary>
            protected static new void BindParams(BaseLayer.Transaction aTran) { }
            protected override void Marshal(BaseLayer.Transaction aTran) { }
            protected override void Unmarshal(BaseLayer.Transaction aTran) { }
            /// <summary>
            /// Creates the command on the supplied transaction and executes it through the caller's
            /// callback, polling at the caller's interval.
            /// </summary>
            public static MyView[] RetrieveConflicts(BaseLayer.Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string result = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_NSNPSNP.sql");
                tran.Cmd.CommandText = result;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
