/*
 * Builds one report cell per application from rows returned by an embedded SQL query.
 * ProcessApplications calls MyView.Retrieve, which loads the query text, puts the caller's
 * application IDs into it and runs it through the base view. ObjectFactory turns each result row
 * into a MyView by column position. The loop walks the rows, starts a cell whenever the
 * application ID changes, adds a five-field microcell per row, and hands each finished cell to
 * caller.Report.SetCell under this rule's and its parent's identifiers.
 */
namespace BriveTor.ASM.XenAppRuleModule.RUNTIME
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.Common;

    internal class TREG_2008_002 : RulePropertiesImplementation
    {
        public TREG_2008_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends processing with no cell written; an empty array passes the next
            // test and also writes nothing.
            TREG_2008_002.MyView[] rows = TREG_2008_002.MyView.Retrieve(tran, caller);

            if (rows == null) {
                return;
            }
            
            if (rows.Length > 0) {
                CellFields common_cell_fields = new CellFields();
				
				Cell cell = null;
				CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("calling_module");
                micro_cell_fields.Add("function");
                micro_cell_fields.Add("path");
                micro_cell_fields.Add("access");
                micro_cell_fields.Add("return");
				
                Microcell mc = new Microcell(micro_cell_fields);
				
                // The sentinel differs from every real ID except int.MaxValue, so the first row
                // starts a cell. Rows for one application must arrive together: with IDs 4, 4, 9
                // the cell for 4 gets two microcells and is sent when 9 appears, and the cell for
                // 9 is sent after the loop; with 4, 9, 4, SetCell is called twice for 4.
                int old_application_id = int.MaxValue;

                foreach (TREG_2008_002.MyView row in rows) {
                    
					int application_id = (int) row._application_id;
                    if (old_application_id != application_id) {

                        if (cell != null) {
                            // This code is repeated outside the loop
                            caller.Report.SetCell(tran, old_application_id, Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else {
                            cell = new Cell(common_cell_fields);
                        }
                        // One Cell object serves every application: it is created on the first
                        // change, then recycled and given this rule's RAG value at each change.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        old_application_id = application_id;
                    }

                    // The same Microcell instance is refilled for every row before Add; fields are
                    // set by name, so their order here need not follow the declared order.
                    mc["calling_module"] = row._from_filepath;
                    mc["function"] = row._function;
                    mc["path"] = row._path;
                    mc["return"] = row._return;
                    mc["access"] = row._access;
					
                    cell.Add(mc);
                }
                // Sends the last application's cell, which the loop never sends; cell is non-null
                // here because the array had at least one row.
                caller.Report.SetCell(tran, old_application_id, Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        internal class MyView : View<MyView>
        {
            public string _from_filepath;
            public string _function;
            public string _path;
            public string _return;
            public string _access;
            public int? _application_id = null;
            public int? _pid = null;
            
            public MyView()
                : base()
            {
            }

            /// <summary>
            /// Columns are read strictly by position: application ID, pid, then the five text
            /// fields, so the query's column order must match. DBNull becomes null in every field.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView row = new MyView();
                int index = 0;
                row._application_id = (aValues[index] != System.DBNull.Value) ? (int)aValues[index] : (int?)null;
                row._pid = (aValues[++index] != System.DBNull.Value) ? (int)aValues[index] : (int?)null;
                row._from_filepath = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._function = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._path = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._return = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._access = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                return row;
            }

            /// <summary>
            /// No parameters are bound; Retrieve writes the application IDs straight into the SQL
            /// text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                // The command must exist on the transaction before tran.Cmd is set below.
                tran.CreateCommand();

                string select = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2008_002.sql");
                // Every {APP_IDS} placeholder in the resource text is replaced with
                // caller.ApplicationIDs as raw text.
                select = select.Replace("{APP_IDS}", caller.ApplicationIDs);
                
                tran.Cmd.CommandText = select;
                tran.Cmd.CommandType = System.Data.CommandType.Text;         // N.B. if you miss this off, you get: System.Data.OleDb.OleDbException (0x80040E14): Syntax error in FROM clause.

                // Runs the query through the base view with the caller's progress callback and
                // poll interval, then casts the result to a MyView array.
                return (MyView[]) AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

    }
}
