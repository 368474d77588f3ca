/*
 * Reports extension and provider pairs per application. A nested view reads rows from an embedded
 * query limited to the caller's application ids. ProcessApplications turns each row into one
 * microcell. Consecutive rows with the same application id share one Cell, which is written with
 * SetCell when the id changes and once more after the last row.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    [AppVVersion(Common.AppVVersion.Sequencer4_7p6 | Common.AppVVersion.Sequencer4_7p7)]
    class VFTA_002 : RulePropertiesImplementation
    {
        #region Types

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _registration;
            public string _value;

            public MyView()
            {
            }

            /// <summary>
            /// Reads by position: application id, registration, value. The query's SELECT order
            /// must match, and any DBNull becomes null.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int i = 0;

                result._application_id = aValues[i] == DBNull.Value ? null : (System.Nullable<int>)aValues[i];
                result._registration = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._value = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                
                return result;
            }

            protected static new void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            /// <summary>
            /// Inserts the caller's application id list into the query text at {APP_IDS} and runs
            /// it with the caller's callback and poll interval. The result may be null.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VOS.VFTA_002.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion

        #region Constructors
        public VFTA_002(RuleGroup rule_group) :
            base(rule_group)
        {
        }
        #endregion

        #region Implementation
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] views = MyView.RetrieveFiles(tran, caller);
            if (views == null) return;

            // Without this check, the final SetCell would run with a null cell and the
            // int.MaxValue sentinel.
            if (views.Length > 0)
            {
                // Here's a cell structure
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                // And here's the microcell structure
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("extension");
                microcell_fields.Add("provider");

                Microcell microcell = new Microcell(microcell_fields);

                // int.MaxValue means "no application yet", so the first row always opens the cell,
                // provided no real id equals it. Example: ids 3, 3, 5 add two microcells, write
                // the cell for 3 when 5 arrives, and write it for 5 after the loop.
                int current_application_id = int.MaxValue;
                foreach (MyView view in views)
                {
                    // .Value throws if the application id column was DBNull.
                    int application_id = view._application_id.Value;

                    // The row's value goes to the extension field and its registration to
                    // provider.
                    microcell["extension"] = (view._value);
                    microcell["provider"] = (view._registration);

                    // On a new application the previous cell is written, then the shared Cell is
                    // recycled and tagged with rag. The Cell is created only on the first row.
                    // Rows of one application must be adjacent in the query output, or it is
                    // written more than once.
                    if (current_application_id != application_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }

                        cell.Recycle();
                        cell.RAG = rag;
                        current_application_id = application_id;
                    }

                    // The same Microcell object is refilled for every row and passed to cell.Add.
                    cell.Add(microcell);
                }

                // Writes the last application's cell, which the loop never flushes.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
        #endregion
    }
}
