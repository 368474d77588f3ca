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
    CREATE TABLE ConditionsToRemove{
        condition   varchar  (0)  NOT NULL, 
        description varchar  (0)  NOT NULL 
    }
    PRIMARY KEY(condition)    --------------------------Columns-------------------------
    {condition , 
    description} -> *
    ----------------------------------------------------------   
    */
    // This rule searches MSI properties used in Conditions inside 
    // of MSI tables
    internal class OSV8_001 : RulePropertiesImplementation
	{ 
        public OSV8_001(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Builds one cell per application, holding every condition that evaluates false, and
        /// reports only applications with at least one such condition.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] microviews = MyView.Retrieve(tran, caller);
            // A null result or an empty array reports nothing.
            if (microviews == null) return;

            if (microviews.Length > 0)
            {
                CellFields stacker = new CellFields();
                Cell cell = null;
                CellFields fields = new CellFields();
                fields.Add("description");
                fields.Add("condition");
                PrepareMicroCellFieldsForFixes(fields); // this varies by OS

                Microcell mc = new Microcell(fields);

                // Conditions are evaluated against these fixed values only.
                Dictionary<string, string> property_values = new Dictionary<string, string>();
                property_values.Add("Version9X", "0");
                property_values.Add("VersionNT", "600");
                property_values.Add("VersionNT64", "0");
                property_values.Add("TerminalServer", "0");

                // No real application id is expected to equal int.MaxValue, so the first row
                // always starts a new cell.
                int last_app_id = int.MaxValue;
                bool store_cell = false;

                // Rows for one application must arrive together, or that application gets reported
                // once per run of rows.
                foreach (MyView view in microviews)
                {
                    // Throws if a row has a null application_id.
                    int this_app_id = view.application_id.Value;
                    if (last_app_id != this_app_id)
                    {
                        if (cell != null)    // check for null because this is executed for each AND EVERY row in the fileindex,
                        {                    // and we need to skip resolving on the FIRST time through for obvious reasons.
                            if (store_cell)          // that is, the cell at certain point is reported, whereas in others is discarded.
                            {                      // store the current cell
                                caller.Report.SetCell(tran, last_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                            }
                            store_cell = false;
                        }
                        else  // only create a cell once above to minimize garbage
                        {
                            // The one cell is reused for every application, so it is recycled and
                            // its RAG reset on each change of application.
                            cell = new Cell(stacker);
                        }

                        cell.Recycle();
                        cell.RAG = this.rag; 
                        last_app_id = this_app_id;
                    }

                    // Only conditions that evaluate false are reported.
                    if (MsiConditionEvaluator.assert_condition(view.condition, property_values) == false)
                    {
                        // here we are filling in a reusable, preallocated microcell (to minimize garbage)
                        // that is then going to be copied and stored in the cell
                        mc["description"] = view.description;
                        mc["condition"] = view.condition;
                        // Fills the fix fields prepared for this OS on the same microcell.
                        StoreFixes(mc, OSV_Common.generate_conditionremove_fixes(view.condition));
                        cell.Add(mc);
                        store_cell = true;
                    }
                }

                // don't forget the last cell for the last application.
                if (store_cell)
                {
                    // The loop only reports on a change of application, so the final application
                    // is reported here.
                    caller.Report.SetCell(tran, last_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }

        class MyView : View<MyView>
        {
             public int? application_id = null;
             public string description;
             public string condition;
             
             protected static MyView ObjectFactory(object[] aValues)
             {
                  MyView view = new MyView();
                  int i = 0;
                  // Column order must match the query: application_id, description, condition.
                  view.application_id = (aValues[i] == (System.DBNull.Value) ? (int?)null : (int)aValues[i]);
                  view.description = (aValues[++i] == (System.DBNull.Value) ? (string)null : (string)aValues[i]);
                  view.condition = (aValues[++i] == (System.DBNull.Value) ? (string)null : (string)aValues[i]);
                  return view;
             }
  
             /// <summary>
             /// No parameters are bound; the application ids go into the SQL text instead.
             /// </summary>
             protected static void BindParams(Transaction aTran) { }
  
             protected override void Marshal(Transaction aTran) { }
  
             protected override void Unmarshal(Transaction aTran) { }

             // retrieves rows whose Condition contain any of the
             // strings present in the conditions tables
             public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
             {
                 tran.CreateCommand();
                 // The resource name must match the embedded SQL file exactly.
                 string s = Resource.GetStringResource("BriveTor.ASM.Win2008Module.OSV.OSV_001.sql");
                 // A plain text replace, so ApplicationIDs must already be in the form the SQL
                 // expects at {APP_IDS}.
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
