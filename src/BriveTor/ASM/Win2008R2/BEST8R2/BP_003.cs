/*
 * Reports application lock objects returned by a stored SQL query, with one report cell per
 * application. ProcessApplications calls RetrieveLockObjects, which fills the query's {APP_IDS}
 * placeholder with the caller's application ids and turns each result row into a MyView through
 * ObjectFactory. It then walks the rows and adds a table/user/object microcell, with lock-removal
 * fixes, for each row. It hands the finished cell to caller.Report.SetCell whenever the
 * application id changes and once more after the last row.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

using MSI = BriveTor.MSI;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Win2008R2.BEST8R2
{
    /// <summary>
    /// Reports the lock objects of the applications, with the table and user they apply to,
    /// and suggests fixes that remove the locks.
    /// </summary>
    class W2K8R2_BP_003 : RulePropertiesImplementation
    {
        public W2K8R2_BP_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] applocks = MyView.RetrieveLockObjects(tran, caller);
            // A null result from the query ends the rule without reporting anything, and an empty
            // array is passed over by the length check below.
            if (applocks == null)
                return;

            if (applocks.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("table");
                micro_cell_fields.Add("user");
                micro_cell_fields.Add("object");
                // This must run before the Microcell is built from this field list, so that any
                // fields it adds are part of the microcell that StoreFixes later fills.
                this.PrepareMicroCellFieldsForFixes(micro_cell_fields);
                Microcell microcell = new Microcell(micro_cell_fields);
                // int.MaxValue stands for "no application yet", so the first row always counts as
                // a change. For rows with application ids 5, 5, 7: row one creates the cell and
                // sets the current id to 5, row two is added to it, row three flushes cell 5 and
                // switches to 7, and cell 7 is flushed after the loop. Rows of one application
                // form a single cell only if they arrive next to each other.
                int cellApplication = int.MaxValue;
                foreach (MyView applock in applocks)
                {
                    // A row whose application id is null makes Value throw
                    // InvalidOperationException.
                    int aid = applock._application_id.Value;
                    if (cellApplication != aid)
                    {
                        // change in application
                        if (cell != null)
                            caller.Report.SetCell(
                                tran,
                                cellApplication,
                                ((Identity)this.Parent).Identifier,
                                this.Identifier,
                                cell,
                                caller);
                        else
                            cell = new Cell(cell_fields);
                        // The same Cell object is reused for every application, so it is cleared
                        // and given the rule's RAG again after each flush, as well as when it is
                        // first created.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        cellApplication = aid;
                    }
                    // One microcell instance is overwritten for every row and then passed to
                    // cell.Add.
                    microcell["table"] = applock._table;
                    microcell["user"] = applock._user;
                    microcell["object"] = applock._path;
                    this.StoreFixes(microcell, BEST_Common.generate_lockremove_fixes(applock._lockobject));
                    cell.Add(microcell);
                }
                // No guard is needed here, because the length check guarantees at least one row
                // and therefore a created cell.
                caller.Report.SetCell(
                    tran,
                    cellApplication,
                    ((Identity)this.Parent).Identifier,
                    this.Identifier,
                    cell,
                    caller);
            }
        }

        /// <summary>
        /// Lock objects of the report applications
        /// </summary>
        private class MyView : View<MyView>
        {
            public string _lockobject;
            public string _table;
            public string _user;
            public string _path;
            public int? _application_id = default(int?);

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                // Columns are read by position: application id, lock object, table, user, path.
                // The int? cast unboxes, so the id column must come back as a 32-bit integer.
                view._application_id = (aValues[i] == DBNull.Value ? (int?)null : (int?)(aValues[0]));
                view._lockobject = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[1]));
                view._table = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[2]));
                view._user = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[3]));
                view._path = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[4]));
                return (view);
            }

            /// <summary>
            /// No parameters are bound, because RetrieveLockObjects writes all values into the SQL
            /// text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                return;
            }

            public static MyView[] RetrieveLockObjects(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.Win2008R2.BEST.BP_003.sql");
                // The application id list is put into the query as plain text in place of
                // {APP_IDS}.
                tran.Cmd.CommandText = tran.Cmd.CommandText.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return (AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null));
            }
        }
    }
}
