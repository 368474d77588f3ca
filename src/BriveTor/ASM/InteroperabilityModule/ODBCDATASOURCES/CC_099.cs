/*
 * Runs one rule's embedded conflict query and groups its rows by current application into report
 * cells, one microcell per conflicting row. It then passes the application-to-conflicting-ids map
 * to InteropCommon.ProcessConflicts under the tag "CC_099". ProcessApplications depends on the
 * nested MyView class, which executes the query asynchronously through the caller and maps each
 * row by column position. For drill-down, GetHeaders and GetSQL produce nine captions and an
 * expanded query filled with one application id and a comma list of conflicting ids, which the two
 * overrides return as an object or an XmlDocument through base helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.RuleModules;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

namespace BriveTor.ASM.InteroperabilityModule.ODBCDATASOURCES
{
    class CC_099 : RulePropertiesImplementation
    {
        public CC_099(RuleGroup rule_group) : base(rule_group)
        {
        }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            #region Explanation
            /*
             * Assuming the following table entries ---
             *
             * app_id_src	audit_id_src  ext_flag
             * n	            a	       	Foo (MSDERL32.dll)
             * o	            b	       	Bar (msado15.dll)
             * p	            c	       	Baz (msador15.dll)
             * q    	           d	       	High (msod100.dll)
             * q    	           e	       	Low (msod100.dll)	
             * ----
             * (1)	x	         	Foo (MSDERL32.dll)	
             * (2)	y	         	Foo (MSDERL32.dll)	
             * (3)	z	         	Foo (MSDERL32.dll)
             * (4)	w	         	Bar (msado15.dll)	
             * (5)	1	         	Foo (MSDERL32.dll)
             * (6)	2	         	Bar (msado15.dll)
             * (7)	3	         	Baz (msador15.dll)
             * (8)	4	         	High (msod100.dll)
             * (9)	5	         	Low (msod100.dll)
             * ----
             *
             * All except (4) will conflict with each other
             * (4) will conflict with (6) only
             */
            #endregion
            MyView[] conflicts = MyView.RetrieveConflicts(tran, caller);
            // A null array skips everything, including ProcessConflicts. An empty array skips only
            // the cell building.
            if (conflicts == null) return;

            //Key = CA, val = List<CFApp_id>
            Dictionary<int, List<int>> ca2cflist = new Dictionary<int, List<int>>();

            if (conflicts.Length > 0)
            {
                CellFields cell_fields_for_cells = new CellFields();
                Cell cell = null;
                CellFields cell_fields_for_microcells = new CellFields();
                cell_fields_for_microcells.Add("conflicting_application_id");
                cell_fields_for_microcells.Add("count");
                cell_fields_for_microcells.Add("product_name");
                cell_fields_for_microcells.Add("version");
                cell_fields_for_microcells.Add("version_number", ValueTypeEnum.Long_Type);
                cell_fields_for_microcells.Add("manufacturer");
                cell_fields_for_microcells.Add("source");
                Microcell microcell = new Microcell(cell_fields_for_microcells);
                // Sentinel for "no group open yet"; the first kept row differs from it unless its
                // application id is int.MaxValue.
                int prev_cid = int.MaxValue;
                // Prevents the closing SetCell when all rows were filtered out and the cell is
                // still null.
                bool cell_created = false;
                foreach (MyView mv in conflicts)
                {
                    int cid = mv._application_id.Value; //Current ApplicationID
                    // Rows whose application is missing from AppId2App are dropped without
                    // touching prev_cid, so rows on either side of them stay in the same group.
                    if (!caller.AppId2App.ContainsKey(cid)) continue;

                    // A change of id closes the previous group and opens a new one. This needs the
                    // query to return each application's rows together; a repeated, non-adjacent
                    // id makes ca2cflist.Add throw.
                    if (prev_cid != cid)
                    {
                        ca2cflist.Add(cid, new List<int>());
                        cell_created = true;
                        // On the first group no cell exists yet, so one is created with no fields
                        // of its own. Later groups first store the filled cell under the previous
                        // id and then reuse the same instance.
                        if (cell != null) caller.Report.SetCell(tran, prev_cid, Parent.Identifier, Identifier, cell, caller);
                        else cell = new Cell(cell_fields_for_cells);
                        cell.Recycle();
                        cell.RAG = this.rag;

                        prev_cid = cid;
                    }
                    microcell["conflicting_application_id"] = mv._conflicting_application_id.ToString();
                    microcell["count"] = Convert.ToString(mv._count);
                    microcell["product_name"] = mv._product_name;
                    microcell["version"] = mv._version;
                    microcell["version_number"] = mv._version_number;
                    microcell["manufacturer"] = mv._manufacturer;
                    microcell["source"] = mv._source;
                    cell.Add(microcell);
                    // .Value throws for a null conflicting id. Duplicate ids are kept, one list
                    // entry per kept row.
                    ca2cflist[cid].Add(mv._conflicting_application_id.Value); 
                }
                if (cell_created) caller.Report.SetCell(tran, prev_cid, Parent.Identifier, Identifier, cell, caller);
            }

            #region Produce Regular Audits
            // Receives the map even when it is empty.
            InteropCommon.ProcessConflicts(tran, caller, ca2cflist, "CC_099");
            #endregion
        }


        public string[] GetHeaders()
        {
            string[] headers = { "Current Component ID",
                                 "Current Component",
                                 "Current KeyPath",			                 
                                 "Shared Data Source",  		
                                 "Conflicting Product Name", 		
                                 "Conflicting Component ID",
                                 "Conflicting Component",
                                 "Conflicting KeyPath", 
                                 "conflicting_application_id"
                               };
            return headers;
        }

        /// <summary>
        /// Loads the expanded query template and replaces every {APPLICATION_ID} and
        /// {CONFLICTING_APP_IDS} with plain integer text. For example, application 4 with [3, 7]
        /// gives "4" and "3,7", and an empty list substitutes an empty string.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.ODBCDATASOURCES.CC_099.expanded.sql");
            string sql_aid = Convert.ToString(appliction_id);

            string sql_cids = "";
            foreach (int cid in conflicting_app_ids)
            {
                string cids = Convert.ToString(cid);
                if (!sql_cids.Equals(""))
                    sql_cids += ("," + cids);
                else
                    sql_cids = cids;
            }

            sql = sql.Replace("{APPLICATION_ID}", sql_aid);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", sql_cids);

            return sql;
        }


        /// <summary>
        /// Combines this rule's headers and SQL with its Identifier and returns the base helper's
        /// object result.
        /// </summary>
        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            String[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);

            ReportExpandedDetails repDetailObj = GetReportExpandedDetailsObj(tran, sql, headers, this.Identifier);

            return repDetailObj;
        }

        /// <summary>
        /// Same inputs as the object variant, returned as XML.
        /// </summary>
        public override System.Xml.XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            String[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);

            XmlDocument xmlDoc = GetReportExpandedDetailsXml(tran, sql, headers, this.Identifier);

            return xmlDoc;
        } 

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

            /// <summary>
            /// Column order must be: application id, conflicting id, count, product name, version,
            /// version number, manufacturer, source. DBNull becomes null. Otherwise the value is
            /// unboxed or cast directly, which throws InvalidCastException if the database type
            /// differs, for example a long where an int is read.
            /// </summary>
            protected static new MyView ObjectFactory(Object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                view._application_id = (aValues[i] != DBNull.Value) ? (int?)aValues[i] : null; 
                view._conflicting_application_id = (aValues[++i] != DBNull.Value) ? (int?)aValues[i] : null;
                view._count = (aValues[++i] != DBNull.Value) ? (int?)aValues[i] : null;
                view._product_name = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._version_number = (aValues[++i] != DBNull.Value) ? (long?)aValues[i] : null;
                view._manufacturer = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._source = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                return view;
            }

            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            /// <summary>
            /// Builds a text command from the embedded conflict query and executes it with the
            /// caller's callback and poll interval; ProcessApplications treats a null return as
            /// nothing to report.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource(
                  "BriveTor.ASM.InteroperabilityModule.ODBCDATASOURCES.CC_099.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, 
                                                                   caller.SqlExecutingCallback,
                                                                   caller.SqlExecutingCallbackPollInterval,
                                                                   null); 
            } 
        }
    }
}
