/*
 * Builds, for each application in the caller's set, a report cell listing calling module,
 * function, path, access and return values taken from rows of an embedded SQL query. Retrieve
 * loads the query text, substitutes the caller's application IDs and runs it asynchronously, with
 * ObjectFactory turning each result row into a MyView by column position. ProcessApplications then
 * walks the rows, starts a new cell whenever the application ID changes and hands each finished
 * cell to the caller's report through SetCell, tagged with this rule's and its parent group's
 * identifiers.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System;


namespace BriveTor.ASM.XenAppRuleModule.RUNTIME
{
    internal class TFILE_VIOL_001 : RulePropertiesImplementation
    {
        public TFILE_VIOL_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Groups rows by runs of equal application ID, so it relies on the query returning each
        /// application's rows next to each other; a repeated non-adjacent ID is flushed more than
        /// once. Example: IDs 5, 5, 7 create the cell at 5, add two rows, flush cell 5 when 7
        /// arrives, add one row, then flush cell 7 after the loop.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.Retrieve(tran, caller);
            // A null result writes nothing, and an empty array also writes no cell because the
            // block below is skipped.
            if (views == null) return;
            if (views.Length > 0)
            {
                CellFields ascends = new CellFields();
                Cell cell = null;
                CellFields fields = new CellFields();
                fields.Add("calling_module");
                fields.Add("function");
                fields.Add("path");
                fields.Add("access");
                fields.Add("return");
                Microcell microcell = new Microcell(fields);
                // Int32.MaxValue is the "no application yet" marker, so the first row always takes
                // the change branch.
                int i = System.Int32.MaxValue;
                int application_id;
                foreach (MyView view in views)
                {
                    // A null application ID makes this cast throw InvalidOperationException.
                    application_id = (int)view._application_id;
                    if (i != application_id)
                    {
                        // On the first change there is no cell to flush, so one is created; later
                        // changes first write the finished cell under the previous ID held in i,
                        // then recycle the same Cell object for the new application.
                        if (cell != null) caller.Report.SetCell(tran, i, this.Parent.Identifier, this.Identifier, cell, caller);
                        else cell = new Cell(ascends);
                        cell.Recycle();
                        cell.RAG = this.rag;
                        i = application_id;
                    }
                    
                    // The one Microcell instance is refilled with this row's values before every
                    // Add.
                    microcell["calling_module"] = view._from_filepath;
                    microcell["function"] = view._function;
                    microcell["path"] = view._path;
                    microcell["return"] = view._return;
                    microcell["access"] = view._access;
                    cell.Add(microcell);
                }
                // Writes the last application's cell, which the change branch never reaches.
                caller.Report.SetCell(tran, i, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        #region Views
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public int? _pid = null;
            public string _from_filepath;
            public string _function;
            public string _path;
            public string _return;
            public string _access;

            public MyView() { }

            /// <summary>
            /// Reads columns strictly by position (application ID, pid, from path, function, path,
            /// return, access), so the query's select order must match; DBNull becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int viewIndex = 0;

                view._application_id = (aValues[viewIndex] != System.DBNull.Value) ? (System.Int32?)aValues[viewIndex] : null;
                view._pid = (aValues[++viewIndex] != System.DBNull.Value) ? (System.Int32?)aValues[viewIndex] : null;
                view._from_filepath = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._function = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._path = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._return = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];
                view._access = aValues[++viewIndex] == System.DBNull.Value ? null : (System.String)aValues[viewIndex];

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

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TFILE_VIOL_001.sql");
                // The {APP_IDS} token is replaced as plain text with the caller's ApplicationIDs
                // string before the command is built.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
