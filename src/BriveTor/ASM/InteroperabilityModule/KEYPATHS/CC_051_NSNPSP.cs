using System;
using System.Collections.Generic;
using System.Xml;

using System.Data;

using BriveTor.ASM.DataLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

namespace BriveTor.ASM.InteroperabilityModule.KEYPATHS
{
    /// <summary>
    /// This class implements the logic needed to generate the report for all the
    /// applications that have components which share keypaths with components
    /// in other applications. 
    /// </summary>
    internal class CC_051_NSNPSP : RulePropertiesImplementation
    { 
	    public CC_051_NSNPSP(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Rows are grouped by application id as they arrive, so all rows of one application must
        /// be next to each other. If an id comes back after another one, Dictionary.Add throws on
        /// the existing key.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] view_array = MyView.RetrieveConflicts(tran, caller);

            // If the MyView.RetrieveConflicts was cancelled then the returned response will be null.
            // Stop execution now.
            if (view_array == null)
                return;

            // Create a dictionary for the relevent application ids & the conflicting application ids
            Dictionary<int, List<int>> app_conflict_app_id_lists_dic = new Dictionary<int, List<int>>();

	        // With no rows, nothing is reported, but ProcessConflicts still runs with the empty
	        // dictionary.
	        if (view_array.Length > 0)
	        {	
                CellFields cell_fields = new CellFields();
		        Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("conflicting_application_id");
                microcell_fields.Add("count");
                microcell_fields.Add("product_name");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.INTEGER);
                microcell_fields.Add("manufacturer");
                microcell_fields.Add("source");
                Microcell microcell = new Microcell(microcell_fields);

                // int.MaxValue means no application has been started, so the first accepted row
                // always begins a new cell.
                int current_id = int.MaxValue;
                bool added_stat_cell = false;
                int app_id;

                foreach(MyView view in view_array)
		        {
                    // Value throws InvalidOperationException if the row carries a null application
                    // id.
                    app_id = view._application_id.Value;
                    // Rows for applications outside the caller's set are ignored and leave no
                    // dictionary entry.
                    if (caller.AppId2App.ContainsKey(app_id))
                    {
                        if (current_id != app_id)
                        {
                            added_stat_cell = true;

                            // Add a sparse list for this application id
                            app_conflict_app_id_lists_dic.Add(app_id, new List<int>());

                            // Set the previous cell
                            if (cell != null)
                                caller.Report.SetCell(tran, current_id, Parent.Identifier, Identifier, cell, caller);
                            else
                                cell = new Cell(cell_fields);
                            // Recycle is called on the same cell that was just passed to SetCell,
                            // so that call has to come first.
                            cell.Recycle();
                            cell.RAG = this.rag;

                            current_id = app_id;
                        }

                        // One microcell instance is refilled for each row and added to the current
                        // cell.
                        microcell["conflicting_application_id"] = view._conflicting_application_id.ToString();
                        microcell["count"] = Convert.ToString(view._count);
                        microcell["product_name"] = view._product_name;
                        microcell["version"] = view._version;
                        microcell["version_number"] = view._version_number;
                        microcell["manufacturer"] = view._manufacturer;
                        microcell["source"] = view._source;
                        cell.Add(microcell);

                        // One id is added per row, so a conflicting application repeated across
                        // rows is listed more than once. A null conflicting id throws on Value.
                        app_conflict_app_id_lists_dic[app_id].Add(view._conflicting_application_id.Value);
                    }
		        }

                // Set the last count cell
                if (added_stat_cell)
                    caller.Report.SetCell(tran, current_id, Parent.Identifier, Identifier, cell, caller);
            }

            InteropCommon.ProcessConflicts(tran, caller, app_conflict_app_id_lists_dic, "CC_051_NSNPSP");
        }
        #region Microcell Helper Methods

        public string[] GetHeaders()
        {
            string[] headers = { "Current Component ID", "Current Component", "Shared KeyPath", "Conflicting Product Name", "Conflicting Component ID", "Conflicting Component", "conflicting_application_id" };
            return headers;
        }

        /// <summary>
        /// Example: application 12 with conflicts [3, 7] turns {APPLICATION_ID} into "12" and
        /// {CONFLICTING_APP_IDS} into "3,7".
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string execSQL = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_NSNPSP.expanded.sql");

            string aString = Convert.ToString(appliction_id);
            // Generate the conflicting_app_ids string
            string conflicting_app_ids_string = "";
            string conflictingString;
            // An empty list leaves the joined string empty, and a duplicate id is written twice.
            foreach(int conflicting_app_id in conflicting_app_ids)
            {
                conflictingString = Convert.ToString(conflicting_app_id);
                if (!conflicting_app_ids_string.Equals(""))
                    conflicting_app_ids_string += "," + conflictingString;
                else
                    conflicting_app_ids_string = conflictingString;
            }

            // Replace substitutes every occurrence of the token, not just the first.
            execSQL = execSQL.Replace("{APPLICATION_ID}", aString);
            execSQL = execSQL.Replace("{CONFLICTING_APP_IDS}", conflicting_app_ids_string);

            return execSQL;
        }

        public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string execSQL = GetSQL(appliction_id, conflicting_app_ids);

            ReportExpandedDetails expanded_view_microcell = this.GetReportExpandedDetailsObj(tran, execSQL, headers, Identifier);
            return expanded_view_microcell;
        }

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            string execSQL = GetSQL(appliction_id, conflicting_app_ids);

            XmlDocument expanded_view_microcell = this.GetReportExpandedDetailsXml(tran, execSQL, headers, Identifier);
            return expanded_view_microcell;
        }

        #endregion Microcell Helper Methods


        #region Rule Specific MyView Class
        /// <summary>
        /// A private utility class used by the rule to hold it's data.
        /// </summary>
        private class MyView : View<MyView>
        {
            #region Class Members
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;

            public string _product_name;
            public string _version;
            public long? _version_number = null;
            public string _manufacturer;
            public string _source;
            #endregion CLass Members

            #region Construction
            public MyView()
            {
            }
            #endregion Construction

            #region Mapping From Record To Object

            /// <summary>
            /// Converts a base record returned by a query to this derived record type
            /// </summary>
            /// <param name="aValues">An array of objects that needs converting</param>
            /// <returns>An instance of this derived record type</returns>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int ordinal = 0;


                // Each ++ordinal moves to the next column, so these lines must follow the select
                // list of CC_051_NSNPSP.sql. The casts unbox, which only succeeds when the column
                // arrives as exactly int, long or string.
                view._application_id = (aValues[ordinal] == DBNull.Value) ? (int?)null : (int?)aValues[ordinal];
                view._conflicting_application_id = (aValues[++ordinal] == DBNull.Value) ? (int?)null : (int?)aValues[ordinal];
                view._count = (aValues[++ordinal] == DBNull.Value) ? (int?)null : (int?)aValues[ordinal];

                view._product_name = (aValues[++ordinal] == DBNull.Value) ? (string)null : (string)aValues[ordinal];
                view._version = (aValues[++ordinal] == DBNull.Value) ? (string)null : (string)aValues[ordinal];
                view._version_number = (aValues[++ordinal] == DBNull.Value) ? (int?)null : (long?)aValues[ordinal];
                view._manufacturer = (aValues[++ordinal] == DBNull.Value) ? (string)null : (string)aValues[ordinal];
                view._source = (aValues[++ordinal] == DBNull.Value) ? (string)null : (string)aValues[ordinal];

                return view;
            }

            /// <summary>
            /// This method binds any parameters used by the derived type's SQL statement
            /// </summary>
            /// <param name="aTran">The current transaction/command object</param>
            protected static void BindParams(Transaction aTran)
            {
            }

            /// <summary>
            /// This method must be overloaded by the derived type. It should
            /// marshal the given members of <code>this</code> into the given transaction's command's
            /// parameters array.
            /// </summary>
            /// <param name="aTran">The transaction holding the Parameters array</param>
            protected override void Marshal(Transaction aTran)
            {
            }

            /// <summary>
            /// This method must be overloaded by a derived type. It should unmarshal the
            /// out and return values from the given transaction's command parameters into appropriate
            /// members of <code>this</code>.
            /// </summary>
            /// <param name="aTran">The transaction holding the Parameters array</param>
            protected override void Unmarshal(Transaction aTran)
            {
            }
            #endregion

            #region Methods

            /// <summary>
            /// Retrieves the shared keypath conflicts between applications.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                // tran.Cmd is set up in the following lines, so the command is created first.
                tran.CreateCommand();

                string execSQL = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_NSNPSP.sql");
                tran.Cmd.CommandText = execSQL;
                tran.Cmd.CommandType = CommandType.Text;

                // The query has no parameters, which is why BindParams, Marshal and Unmarshal are
                // empty.
                MyView[] result_set_array = View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                return result_set_array;
            }
            #endregion Methods
        }
        #endregion Rule Specific MyView Class
    }
}
