/*
 * Runs an embedded conflict query and, per application id, packs its rows into report cells and a
 * list of conflicting application ids. ProcessApplications obtains the rows from
 * MyView.RetrieveConflicts, which executes the SQL through the caller's asynchronous executor and
 * builds every MyView with ObjectFactory. Consecutive rows with one application id fill one main
 * cell of microcells. The cell is written to the report when the id changes and once after the
 * loop, and the collected ids then go to InteropCommon.ProcessConflicts. GetSQL and GetHeaders
 * feed the two drill-down methods, which return the same expanded query as an object or as XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.Objects;

using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

namespace BriveTor.ASM.InteroperabilityModule.KEYPATHS
{
    #region Views
    #endregion

    #region MyType
    internal class CC_051_SPSP : RulePropertiesImplementation
    {
        #region MyViews
        private class MyView : View<MyView>
        {
            public MyView() { }
            /// <summary>
            /// Column order is fixed: application id, conflicting id, count, product name, version,
            /// version number, manufacturer, source. DBNull maps to null; any other value is
            /// unboxed as is, so the integer columns must hold 32-bit ints and the version number a
            /// 64-bit long, or InvalidCastException is thrown.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myView = new MyView();
                int i = 0;
                myView._application_id = aValues[i] == DBNull.Value ? null : (int?)aValues[i]; i++;
                myView._conflicting_application_id = aValues[i] == DBNull.Value ? null : (int?)aValues[i]; i++;
                myView._count = aValues[i] == DBNull.Value ? null : (int?)aValues[i]; i++;
                myView._product_name = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                myView._version = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                myView._version_number = aValues[i] == DBNull.Value ? null : (long?)aValues[i]; i++;
                myView._manufacturer = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                myView._source = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                return myView;
            }
            /// <summary>
            /// Empty because the query has no parameters to bind.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;
            public string _product_name;
            public string _version;
            public long? _version_number = null;
            public string _manufacturer;
            public string _source;
            protected override void Marshal(Transaction aTran)
            {
            }
            protected override void Unmarshal(Transaction aTran)
            {
            }
            /// <summary>
            /// Puts the embedded SQL on a newly created command of the transaction and runs it
            /// asynchronously, using the caller's callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_SPSP.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
        #endregion

        public CC_051_SPSP(RuleGroup rule_group) : base(rule_group)
        {

        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            MyView[] myViewArray = MyView.RetrieveConflicts(tran, caller);

            // A null result skips ProcessConflicts entirely; an empty array still calls it with an
            // empty map.
            if (myViewArray == null)
                return;

            Dictionary<int, List<int>> conflicts = new Dictionary<int, List<int>>();

            if (myViewArray.Length > 0)
            {
                // Result column metadata
                CellFields cellFields = new CellFields();

                // The main cell (per application/identifier cell) that holds the microcells
                Cell mainCell = null;

                // Microcell column metadata
                CellFields microcellFields = new CellFields();
                microcellFields.Add("conflicting_application_id");
                microcellFields.Add("count");
                microcellFields.Add("product_name");
                microcellFields.Add("version");
                microcellFields.Add("version_number", ValueTypeEnum.LONG);
                microcellFields.Add("manufacturer");
                microcellFields.Add("source");

                // Microcell
                Microcell microcell = new Microcell(microcellFields);

                // Keep track of the current application
                int current_row_id = Int32.MaxValue;
                // True once a row passes the scan filter, so the closing SetCell writes only an
                // opened group.
                bool isRowCreated = false;

                foreach (MyView myView in myViewArray)
                {
                    // Value throws InvalidOperationException when the application id is null, so
                    // the query must always provide it.
                    int rowId = myView._application_id.Value;

                    /* Only consider Application IDs which were uploaded in the current scan
                     */
                    if (!caller.AppId2App.ContainsKey(rowId))
                        continue;

                    // Detect new application
                    if (current_row_id != rowId)
                    {
                        // Rows must be grouped by application id; a repeat of an id after another
                        // id throws ArgumentException here on the duplicate key.
                        conflicts.Add(rowId, new List<int>());

                        isRowCreated = true;

                        // Put our application's cell
                        if (mainCell != null)
                            caller.Report.SetCell(tran, current_row_id, Parent.Identifier, Identifier, mainCell, caller);
                        else
                            mainCell = new Cell(cellFields);

                        // Prepare a new cell
                        mainCell.Recycle();
                        mainCell.RAG = this.rag;
                        // The old group was written under the previous id above, which is why the
                        // id changes only now; Recycle resets the cell for the new group.
                        current_row_id = rowId;

                    }

                    // Null conflicting ids and counts turn into empty strings, since Nullable
                    // ToString and Convert.ToString of null return String.Empty.
                    microcell["conflicting_application_id"] = myView._conflicting_application_id.ToString();
                    microcell["count"] = Convert.ToString(myView._count);
                    microcell["product_name"] = myView._product_name;
                    microcell["version"] = myView._version;
                    microcell["version_number"] = myView._version_number;
                    microcell["manufacturer"] = myView._manufacturer;
                    microcell["source"] = myView._source;

                    mainCell.Add(microcell);

                    // Rows (2,30), (2,31), (5,30) produce {2:[30,31], 5:[30]}; cell 2 is written
                    // when 5 starts, and cell 5 after the loop. Duplicates are kept, and a null
                    // conflicting id makes this cast throw.
                    conflicts[rowId].Add((int)myView._conflicting_application_id);
                }

                // Writes the last group, which no later id change would flush.
                if (isRowCreated)
                {
                    caller.Report.SetCell(tran, current_row_id, Parent.Identifier, Identifier, mainCell, caller);
                }
            }

            // Reached even with an empty map; the string is this class's name.
            InteropCommon.ProcessConflicts(tran, caller, conflicts, "CC_051_SPSP");
        }



        /// <summary>
        /// Seven drill-down captions, passed with the expanded SQL to the base-class report
        /// methods; the last is a raw column name.
        /// </summary>
        public string[] GetHeaders()
        {
            string[] headers = { "Current Component ID",
                                    "Current Component",
                                    "Shared KeyPath",
                                    "Conflicting Product Name" ,
                                    "Conflicting Component ID",
                                    "Conflicting Component",
                                    "conflicting_application_id"
                                };
            return headers;
        }


        /// <summary>
        /// Fills the template textually: application 5 and ids [3, 8, 21] set {APPLICATION_ID} to
        /// "5" and {CONFLICTING_APP_IDS} to "3,8,21", replacing every occurrence.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            // Get the report SQL
            string sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_SPSP.expanded.sql");

            string appId = Convert.ToString(appliction_id);

            string conflictingAppsIds = "";
            foreach (int conflicting_app_id in conflicting_app_ids)
            {
                string current = Convert.ToString(conflicting_app_id);
                // An empty string signals the first id, as a converted int is never empty; an
                // empty list puts an empty string in place of the placeholder.
                if (!conflictingAppsIds.Equals(""))
                {
                    conflictingAppsIds = conflictingAppsIds + "," + current;
                }
                else
                {
                    conflictingAppsIds = current;
                }

            }

            // Replace appID and conflicting app IDs parameters
            sql = sql.Replace("{APPLICATION_ID}", appId);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflictingAppsIds);

            return sql;
        }


        /// <summary>
        /// Same headers and SQL as the XML method below; only the base-class call and the result
        /// form differ.
        /// </summary>
        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);

            // Execute the report
            ReportExpandedDetails details = GetReportExpandedDetailsObj(tran, sql, headers, Identifier);

            return details;
        }



        public override System.Xml.XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);

            // Execute the report
            XmlDocument xdocDetails = GetReportExpandedDetailsXml(tran, sql, headers, Identifier);

            return xdocDetails;
        }


    }
    #endregion
}
