/*
 * Builds report cells for one conflict rule. A stored query returns rows that pair an application
 * with a conflicting application. ProcessApplications groups those rows by application, writes one
 * cell per application into caller.Report, and passes the collected map of application to
 * conflicting ids to InteropCommon.ProcessConflicts. GetHeaders and GetSQL serve the
 * expanded-details calls: a second stored query is filled in with one application id and its
 * conflicting ids, then run through the base-class helpers. The nested MyView turns each result
 * row, by column position, into typed fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;


namespace BriveTor.ASM.InteroperabilityModule.ODBCDRIVERS
{
    /// <summary>
    /// Rule implementation tagged "CC_103" when its conflicts are handed to ProcessConflicts;
    /// Identifier, Parent and rag used below are inherited, not declared here.
    /// </summary>
    class CC_103 : RulePropertiesImplementation
    {
        public CC_103(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Rows of one application must be adjacent, because a new cell starts whenever the id
        /// changes. A second, separate run of the same id would make Dictionary.Add throw, since
        /// that key already exists.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveConflicts(tran, caller);
            // A null result returns before ProcessConflicts is reached, while an empty array still
            // reaches it with an empty map.
            if (views == null) return;

            Dictionary<int, List<int>> appId2ConflictingApps = new Dictionary<int, List<int>>();
            // saves the app ids and the ids of their conflicting ones

            if (views.Length > 0)
            {
                CellFields header = new CellFields();
                Cell cell = null;

                CellFields cellFields = new CellFields();
                cellFields.Add("conflicting_application_id");
                cellFields.Add("count");
                cellFields.Add("product_name");
                cellFields.Add("version");
                cellFields.Add("version_number", ValueTypeEnum.NumericType);
                cellFields.Add("manufacturer");
                cellFields.Add("source");

                Microcell micro = new Microcell(cellFields);

                // int.MaxValue serves as "no application yet", so the first matching row always
                // counts as a change of application.
                int current_application_id = int.MaxValue;
                bool hit = false;
                foreach (MyView row in views)
                {
                    int actual_app_id = row._application_id.Value;
                    if (caller.AppId2App.ContainsKey(actual_app_id)) // we need to filter only the apps we're analyzing here
                    {
                        // Example: ids 4, 4, 7 open a group at the first 4 and at 7; the second 4
                        // only adds a row to the open group.
                        if (current_application_id != actual_app_id)
                        {
                            // declaring a new conflicting app id entry
                            appId2ConflictingApps.Add(actual_app_id, new List<int>());

                            hit = true;
                            // The cell still holds the previous application's rows, so it is
                            // written under that id before reuse; on the first group there is
                            // nothing to write, so the cell is created instead.
                            if (cell != null)
                                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                            else
                                cell = new Cell(header);
                            // Clearing has to follow the SetCell above, or the new application
                            // would inherit the previous one's rows.
                            cell.Recycle();
                            cell.RAG = rag;
                            current_application_id = actual_app_id;
                        }

                        // An empty int? gives an empty string from ToString, and Convert.ToString
                        // of a null boxed value gives an empty string too, so missing ids or
                        // counts do not throw here.
                        micro["conflicting_application_id"] = row._conflicting_application_id.ToString();
                        micro["count"] = Convert.ToString(row._count);
                        micro["product_name"] = row._product_name;
                        micro["version"] = row._version;
                        micro["version_number"] = row._version_number;
                        micro["manufacturer"] = row._manufacturer;
                        micro["source"] = row._source;

                        cell.Add(micro);

                        // saving app id and conflicting app ids pair
                        appId2ConflictingApps[actual_app_id].Add(row._conflicting_application_id.Value);
                    }
                }
                // A group is only flushed when the next one starts, so the last application's cell
                // is written here; hit stays false when no row matched an analysed application,
                // and nothing is written.
                if (hit)
                {
                    caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                }
            }

            // linking conflicts to their specific rule for future use
            InteropCommon.ProcessConflicts(tran, caller, appId2ConflictingApps, "CC_103");
        }

        /// <summary>
        /// Nine captions; the last is the raw column name conflicting_application_id rather than a
        /// display label.
        /// </summary>
        public string[] GetHeaders()
        {
            string[] headers = new string[] { "Current Component ID", "Current Component", "Current KeyPath", "Shared Driver", 
                "Conflicting Product Name", "Conflicting Component ID", "Conflicting Component", "Conflicting KeyPath", "conflicting_application_id" };

            return headers;
        }

        /// <summary>
        /// Loads the expanded query and fills its text tokens. Example: appliction_id 12 with
        /// conflicting ids [5, 9] puts "12" in {APPLICATION_ID} and "5,9" in {CONFLICTING_APP_IDS};
        /// an empty list puts an empty string.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.ODBCDRIVERS.CC_103.expanded.sql");
            string s_appliction_id = Convert.ToString(appliction_id);
            string s_conflicting_app_ids = "";
            foreach (int app_id in conflicting_app_ids)
            {
                string b = Convert.ToString(app_id);
                // The first id is taken alone and every later id gets a comma in front, so the
                // list has no leading or trailing separator.
                if (!s_conflicting_app_ids.Equals(""))
                {
                    s_conflicting_app_ids += "," + b;

                }
                else
                {
                    s_conflicting_app_ids = b;
                }
            }

            sql = sql.Replace("{APPLICATION_ID}", s_appliction_id);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", s_conflicting_app_ids);

            return sql;
        }


        /// <summary>
        /// Uses the same GetHeaders and GetSQL as the XML variant below, so both describe the same
        /// columns and query for the same inputs.
        /// </summary>
        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails red = GetReportExpandedDetailsObj(tran, sql, headers, Identifier);

            return red;
        }

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            // getting the headers
            string[] headers = GetHeaders();
            // parting the sql
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            // executing the observation
            XmlDocument doc = GetReportExpandedDetailsXml(tran, sql, headers, Identifier);

            return doc;
        }
        #region View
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

            public MyView()
                : base()
            {
            }

            /// <summary>
            /// Columns are read by position, so the select list must return, in this order:
            /// application id, conflicting application id, count, product name, version, version
            /// number, manufacturer, source. DBNull becomes null; any other value is unboxed, which
            /// throws InvalidCastException unless its type is exactly int, string or long as cast.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView mv = new MyView();
                int i = 0;

                // Load the data from the database
                mv._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i];
                mv._conflicting_application_id = aValues[++i] == DBNull.Value ? (int?)null : (int)aValues[i];
                mv._count = aValues[++i] == DBNull.Value ? (int?)null : (int)aValues[i];
                mv._product_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                mv._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                mv._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];
                mv._manufacturer = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                mv._source = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

                return mv;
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
            /// Opens a fresh command on the transaction and runs the stored query text unchanged,
            /// passing through the caller's callback and poll interval; rows are narrowed to
            /// analysed applications afterwards by the AppId2App check.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.ODBCDRIVERS.CC_103.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
