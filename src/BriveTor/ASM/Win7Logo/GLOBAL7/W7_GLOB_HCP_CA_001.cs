/*
 * Reports, for each application, CACLS entries whose target contains any string from the
 * "Directory" lookup. The nested MyView turns those strings into a PATINDEX condition, puts the
 * condition and the caller's application ids into the SQL resource, runs the text on the
 * transaction's command and builds one MyView per result row. ProcessApplications walks those rows
 * in order. It gathers consecutive rows of one application into a cell of action, target and
 * source microcells and passes each finished cell to the report.
 */
using System;
using System.Text;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win7Logo.GLOBAL7
{
    //=================================================================
    // RULE_ID: "W7_GLOB_HCP_CA_001"
    // TITLE  : "Hardcoded file access paths using CACLS"
    // GROUP  : "GLOBAL"
    //
    // DESCR  : "This rule detects hardcoded CACLS by parameters"
    // SQL    : W7_GLOB_HCP_CA_001.sql
    //=================================================================
    class W7_GLOB_HCP_CA_001 : RulePropertiesImplementation
    {
        /// <summary>
        /// Typed holder for one result row, filled column by column in ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int?      _application_id = null;
            public string    _action;
            public string    _target;
            public string    _source;

            /// <summary>
            /// Columns are read by position, so the SQL must select application id, action, target
            /// and source in that order. DBNull becomes null, and because the casts unbox, the id
            /// must arrive as an int and the rest as strings, or the cast throws.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView row = new MyView();
                int i = 0;
                row._application_id = aValues[i] == System.DBNull.Value ? (int?)null : (int)aValues[i];
                row._action = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                row._target = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                row._source = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                return row;
            }

            /// <summary>
            /// No parameters are bound or marshalled: the ids and patterns travel inside the
            /// command text itself.
            /// </summary>
            protected static void BindParams(Transaction aTran){}
            protected override void Marshal(Transaction aTran){}
            protected override void Unmarshal(Transaction aTran){}

            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                // Locking on the MyView type serializes calls, so the command setup and the
                // execution of one call do not interleave with another's.
                lock (typeof(MyView))
                {
                    StringBuilder sb = new StringBuilder();
                    DataTable dir = BriveTor.ASM.DataLayer.EntityLayer.asm_globalisation_lookup.GetStringsByType(tran, "Directory");
                    foreach (DataRow dr in dir.Rows)
                        sb.Append(string.Format(" {0} PATINDEX('%[^\\[]{1}%', ca.target) > 0 ", sb.Length == 0 ? "" : " OR ", dr["value"].ToString().Replace("'", "''")));

                    string cmd_text = Resource.GetStringResource("BriveTor.ASM.Win7.GLOBAL.W7_GLOB_HCP_CA_001.sql");

                    // prepare search list
                    cmd_text = cmd_text.Replace("{APP_IDS}", caller.ApplicationIDs);
                    cmd_text = cmd_text.Replace("{LIKE_DIRECTORY_LIST}", sb.ToString());

                    // The text and command type must be set on tran.Cmd before the execute call
                    // below, which receives only the transaction.
                    tran.Cmd.CommandText = cmd_text;
                    tran.Cmd.CommandType = CommandType.Text;

                    // The caller's SQL-executing callback and poll interval are passed through for
                    // the duration of the query.
                    return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }
        }

        public W7_GLOB_HCP_CA_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] rows = MyView.RetrieveMyView(tran, caller);
            // A null result ends processing with nothing reported, and an empty array also skips
            // the block below.
            if (rows == null)
                return;
            if (rows != null && rows.Length > 0)
            {
                CellFields    cell_fields = new CellFields();
                Cell         cell = null; 
                CellFields    micro_cell_fields = new CellFields();
                Microcell     mc = new Microcell(micro_cell_fields);
                // Int32.MaxValue acts as a sentinel so that the first row starts a new group.
                int          prev_app_id = Int32.MaxValue;
                string       rule_group_id = this.Parent.Identifier;
                string       rule_id = this.Identifier;

                // These names are the keys written into mc for each row below, so the two lists
                // must agree.
                micro_cell_fields.Add("action");
                micro_cell_fields.Add("target");
                micro_cell_fields.Add("source");
 
                foreach(MyView r in rows)
                {
                    int app_id = r._application_id.Value;
                    // Only consecutive rows are merged, so rows of one application must be
                    // adjacent. For example, ids 5, 5, 7 build one cell for 5, reported when 7
                    // appears, and one cell for 7, reported after the loop.
                    if (prev_app_id != app_id)
                    {
                        // The first group creates the cell. Every later group first reports the
                        // previous group's cell and then reuses the same Cell object after
                        // Recycle.
                        if (cell != null)
                            caller.Report.SetCell(tran, prev_app_id, rule_group_id, rule_id, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = base.rag;
                        prev_app_id = app_id;
                    }
                    mc["action"] = r._action;    
                    mc["target"] = r._target;
                    mc["source"] = r._source;  
                    cell.Add(mc);
                }

                // Reports the last group, which no change of id flushed inside the loop.
                caller.Report.SetCell(tran, prev_app_id, rule_group_id, rule_id, cell, caller);
            }
        }
    }
}
