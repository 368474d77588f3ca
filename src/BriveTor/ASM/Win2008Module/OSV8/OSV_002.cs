using System;
using System.Collections.Generic;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.MSI;

namespace BriveTor.ASM.Win2008Module.OSV8
{
    /*
    ------------------------Table Define---------------------
    CREATE TABLE OSV{
        application_id  int    NOT NULL, 
        table           char  (80)  NOT NULL, 
        condition       varchar  (0)  NOT NULL, 
        action          char  (50)  NULL, 
        keypath         char  (255)  NULL 
    }
    PRIMARY KEY(application_id, table = n, condition,action_or_component,keypath)
    --------------------------Columns-------------------------
    {application_id , 
    table, 
    condition, 
    action, 
    keypath} -> *
    ----------------------------------------------------------    
    */
    internal class OSV8_002 : RulePropertiesImplementation
	{
        /// <summary>
        /// Passes the rule group to the base, which holds the rule's parent group.
        /// </summary>
        public OSV8_002(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Reports, per application, the rows whose condition evaluates false for the fixed
        /// property values below. Nothing is reported if either query returns null.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] cmp_rows = MyView.RetrieveCmpRows(tran, caller);
            if (cmp_rows == null) return;

            MyView[] other_rows = MyView.RetrieveOtherRows(tran, caller);
            if (other_rows == null) return;

            // Conditions are evaluated against these fixed values only, not against the image
            // being analysed.
            Dictionary<string, string> property_values = new Dictionary<string, string>();
            property_values.Add("Version9X", "0");
            property_values.Add("VersionNT", "600");
            property_values.Add("VersionNT64", "0");
            property_values.Add("TerminalServer", "0");

            // Component rows are filtered first and the other rows appended after, so the sort
            // must come last. The cell loop below needs all rows of one application to be
            // adjacent. List.Sort is unstable, so the order within one application is not kept.
            List<MyView> ordered_rows = process_cmp_rows(cmp_rows, property_values);
            ordered_rows.AddRange(other_rows);
            ordered_rows.Sort(new MyViewComparer());
  
            if (ordered_rows != null && ordered_rows.Count > 0)
            {
                // stacker holds no fields. It is only the field set the shared cell is built from;
                // the row fields belong to the microcell.
                CellFields stacker = new CellFields();
                Cell cell = null;
                CellFields fields = new CellFields();
                fields.Add("table");
                fields.Add("condition");
                fields.Add("action_or_component");
                fields.Add("keypath");
                // One microcell is refilled for every reported row.
                Microcell microcell = new Microcell(fields);
                asm_application app = null;  
                // int.MaxValue means no application yet, so the first row always starts a cell.
                int last_app_id = int.MaxValue;
                bool add_cell = false;

                foreach (MyView view in ordered_rows)
                {
                    // Every row must carry an application id, because .Value throws
                    // InvalidOperationException on null.
                    int this_app_id = view.application_id.Value;
                    // Must run before the row is added. It creates the cell on the first row and
                    // stores the previous application's cell when the id changes.
                    checked_store_cell(tran, (Win2008RuleModule)this.rule_module, stacker, ref cell, ref app, 
                                       ref last_app_id, ref add_cell, this_app_id, caller);

                    // Component rows were already reduced by process_cmp_rows and are reported as
                    // they are. Any other row is reported only when its condition evaluates false.
                    // The table match is case-sensitive.
                    if (view.table == "Component" ||
                       MsiConditionEvaluator.assert_condition(view.condition, property_values) == false)
                    {
                        microcell["table"] =  view.table;
                        microcell["condition"] =  view.condition;
                        microcell["action_or_component"] =  view.action;
                        microcell["keypath"] =  view.keypath;
                        
                        cell.Add(microcell);
                        add_cell = true;
                    }
                }

                // The last application never sees an id change, so its cell is stored here, and
                // only if a row was added.
                if (add_cell)
                {
                    caller.Report.SetCell(tran,
                                          last_app_id,
                                          this.Parent.Identifier,
                                          this.Identifier,
                                          cell,
                                          caller);
                }
            }
        }

        /// <summary>
        /// Keeps the rows of each run sharing an application id and keypath only while none of
        /// their conditions holds; keypaths are compared ignoring case. For example, conditions
        /// false, false, true for one keypath report nothing, while false, false reports both rows.
        /// Rows must arrive grouped by application id and keypath, or one keypath splits into
        /// several runs.
        /// </summary>
        private List<MyView> process_cmp_rows(MyView[] cmp_rows, Dictionary<string, string> property_values)
        {
            List<MyView> rows_to_report = new List<MyView>();
            // int.MaxValue makes the first row start a new run; a null id also differs from it.
            int? last_app_id = int.MaxValue;
            string last_keypath = "";
            bool found_component = false;

            foreach (MyView view in cmp_rows)
            {
                if (last_app_id == view.application_id)
                { // Section for first component
                    if (String.Compare(view.keypath, last_keypath, true) == 0)
                    {
                        if (found_component == false)
                        {
                            // Rows after the first true condition in a run are skipped, because
                            // found_component stays true.
                            if (MsiConditionEvaluator.assert_condition(view.condition, property_values) == false)
                            {
                                rows_to_report.Add(view);    // Add the first row
                            }
                            else  // remove the earlier rows
                            {
                                // Only the tail of the list can belong to the current run, because
                                // rows are appended in input order.
                                while (rows_to_report.Count > 0 &&
                                       rows_to_report[rows_to_report.Count - 1].application_id == view.application_id &&
                                       String.Compare(rows_to_report[rows_to_report.Count - 1].keypath, view.keypath, true) == 0)
                                    rows_to_report.RemoveAt(rows_to_report.Count - 1);
                                found_component = true;
                            }
                        }                        
                    }
                    else
                    {
                        found_component = MsiConditionEvaluator.assert_condition(view.condition, property_values);
                        if (found_component == false) rows_to_report.Add(view);                            
                    }
                }
                else
                {
                    found_component = MsiConditionEvaluator.assert_condition(view.condition, property_values);
                    if (found_component == false) rows_to_report.Add(view);
                }
                // Updated on every path so the next row is compared with this one.
                last_keypath = view.keypath;
                last_app_id = view.application_id;
            }
            return rows_to_report;
        }

        private void checked_store_cell(
            Transaction tran,                              // the transaction the cells are stored with
            Win2008RuleModule rule_module,
            CellFields cell_fields,                        // initialized object used for constructing new cells
            ref Cell cell,                                 // the current cell we are stashing a row in (was preallocated by the caller)
            ref asm_application app,                       // the application associated with the current cell
            ref int last_app_id,                           // the application id for the current cell
            ref bool add_cell,                             // whether to add the cell by the caller
            int this_app_id,                               // the application id for the CURRENT row
            ReportDataGenerator caller)                    // information about the analysis state
        {
            // if we have changed applications, resolve the CURRENT cell with the last's 
            // row count and flag and prepare the CURRENT cell to be populated with rows
            // about the new CURRENT application
            if (last_app_id != this_app_id)
            {
                if (cell != null)    // check for null because this is executed for each AND EVERY row in the fileindex,
                {                    // and we need to skip resolving on the FIRST time through for obvious reasons.
                    if (add_cell)          // that is, the cell at certain point is reported, whereas in others is discarded.
                    {                      // store the current cell
                        caller.Report.SetCell(tran, last_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                    }
                    // Reset so the new application is stored only if one of its rows is added.
                    add_cell = false;
                }
                else  // only create a cell once above to minimize garbage
                {
                    // The cell is created once here and reused for every application.
                    cell = new Cell(cell_fields);
                }

                app = caller.AppId2App[this_app_id];

                // Recycle runs after the SetCell above, so the previous application's rows are
                // stored before the cell is reused.
                cell.Recycle();
                cell.RAG = this.rag;
                last_app_id = this_app_id;
            }
        }

        // The different tables for component keyFiles have out of order application ids
        class MyViewComparer: Comparer<MyView>
        {
            /// <summary>
            /// Orders by application id only, which is all the cell grouping needs.
            /// </summary>
            public override int Compare(MyView l, MyView r)
            {
                if (l.application_id.HasValue)
                    return l.application_id.Value.CompareTo(r.application_id.Value);
                if (r.application_id.HasValue)
                    return -1;

                return 0;
            }
        }

        class MyView : View<MyView>
        {
             public int? application_id = null;
             public string table;
             public string condition;
             public string action;
             public string keypath;
             
             /// <summary>
             /// Column order must match the select list of both SQL resources: application id,
             /// table, condition, action, keypath. DBNull becomes null.
             /// </summary>
             protected static MyView ObjectFactory(object[] aValues)
             {
                  MyView view = new MyView();
                  int i = 0;
                  // The unbox to int needs an int column; any other type throws
                  // InvalidCastException.
                  view.application_id = (aValues[i] == (System.DBNull.Value) ? (int?)null : (int)aValues[i]);
                  view.table = (aValues[++i] == (System.DBNull.Value) ? (string)null : (string)aValues[i]);
                  view.condition = (aValues[++i] == (System.DBNull.Value) ? (string)null : (string)aValues[i]);
                  view.action = (aValues[++i] == (System.DBNull.Value) ? (string)null : (string)aValues[i]);
                  view.keypath = (aValues[++i] == (System.DBNull.Value) ? (string)null : (string)aValues[i]);
                  return view;
             }
  
             protected static void BindParams(Transaction aTran) { }
  
             protected override void Marshal(Transaction aTran) { }
  
             protected override void Unmarshal(Transaction aTran) { }
  
             /// <summary>
             /// Other rows come from the .1.sql resource, with the selected application ids
             /// substituted as text for {APP_IDS}.
             /// </summary>
             public static MyView[] RetrieveOtherRows(Transaction tran, ReportDataGenerator caller)
             {
                 tran.CreateCommand();
                 string s = Resource.GetStringResource("BriveTor.ASM.Win2008Module.OSV.OSV_002.1.sql");
                 s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
                 tran.Cmd.CommandText = s;
                 tran.Cmd.CommandType = CommandType.Text;

                 return AsynchExecuteAndConstructArray(
                    tran,
                    caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval);
             }

             /// <summary>
             /// process_cmp_rows depends on this query returning each application id and keypath as
             /// one contiguous group.
             /// </summary>
             public static MyView[] RetrieveCmpRows(Transaction tran, ReportDataGenerator caller)
             {
                 tran.CreateCommand();
                 string s = Resource.GetStringResource("BriveTor.ASM.Win2008Module.OSV.OSV_002.2.sql");
                 s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
                 tran.Cmd.CommandText = s;
                 tran.Cmd.CommandType = CommandType.Text;

                 return AsynchExecuteAndConstructArray(
                    tran,
                    caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval);
             }
        }
	}
}
