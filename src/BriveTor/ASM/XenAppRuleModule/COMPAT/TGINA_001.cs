/*
 * Loads an embedded SQL query for the caller's applications and writes the returned name, value
 * and expanded target path rows into report cells, one cell per application. RetrieveEntries
 * substitutes the application IDs and executes the query, and ObjectFactory turns each result row
 * into a MyView. ProcessApplications walks the rows in the order returned, opening a new group
 * whenever application_id changes and setting the finished cell for the previous application.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    /*
     * Testing for registry entries associated with GINA compatibility issues
     */
    class TGINA_001 : RulePropertiesImplementation
    {
        public TGINA_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] entries = MyView.RetrieveEntries(tran, caller);

            // A null array or an empty one both write no cell.
            if (entries == null)
                return;

            if (entries.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("name");
                microcell_fields.Add("value");
                microcell_fields.Add("expanded_target_path");

                Microcell microcell = new Microcell(microcell_fields);

                // int.MaxValue is a sentinel that makes the first row start a group, unless that
                // row's ID is itself int.MaxValue.
                int application_id = int.MaxValue;

                foreach (MyView view in entries)
                {
                    // Casting the nullable ID throws InvalidOperationException if a row's
                    // application_id is NULL.
                    int app_id = (int)view._application_id;

                    // Grouping assumes each application's rows arrive together. For example, IDs
                    // 5,5,9 create the cell on the first 5, add two rows, call SetCell for 5 when
                    // 9 appears, and then recycle the cell for 9. Rows split across non-adjacent
                    // runs would trigger separate SetCell calls for the same application.
                    if (application_id != app_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }

                        cell.Recycle();

                        cell.RAG = rag;

                        application_id = app_id;
                    }

                    microcell["name"] = view._name;
                    microcell["value"] = view._value;
                    microcell["expanded_target_path"] = view._expanded_target_path;

                    // The same microcell instance is refilled and added for every row.
                    cell.Add(microcell);
                }

                // Writes the last group, which the loop itself never sets.
                caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        internal class MyView : View<MyView>
        {
            // Attributes

            public int? _application_id = null;
            public string _name;
            public string _value;
            public string _expanded_target_path;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                // Positions 0 to 3 map to application_id, name, value and expanded_target_path,
                // and DBNull becomes null.
                view._application_id       = (aValues[i] != System.DBNull.Value) ? (int?)aValues[i] : null;
                           view._name      = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                          view._value      = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._expanded_target_path = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];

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

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.TGINA_001.sql");
                // {APP_IDS} is replaced as plain text; no command parameters are used.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
