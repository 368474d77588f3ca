/*
 * Writes one report cell per application, listing the name, value and expanded target path of each
 * row that an embedded SQL query returns. ProcessApplications gets the rows from
 * MyView.RetrieveEntries. It groups each run of consecutive rows that share an application ID into
 * one Cell of Microcells and passes each finished cell to caller.Report.SetCell. A null result
 * ends the rule with no output, and an empty array writes no cells.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASDRV_008 : RulePropertiesImplementation
    {
        public CASDRV_008(RuleGroup rule_group)
            : base(rule_group)
        { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] cplfiles;

            cplfiles = MyView.RetrieveEntries(tran, caller);

            if (cplfiles == null)
                // Rule was cancelled
                return;

            if (cplfiles.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("name");
                microcell_fields.Add("value");
                microcell_fields.Add("expanded_target_path");

                Microcell microcell = new Microcell(microcell_fields);

                // int.MaxValue marks "no application yet", so a first row with any smaller ID
                // enters the branch below and creates the cell.
                int application_id_last = int.MaxValue;

                foreach (MyView obj in cplfiles)
                {
                    // Casting the int? throws InvalidOperationException when a row's application
                    // ID is null, so every row must carry one.
                    int application_id = (int)obj._application_id;
                    if (application_id_last != application_id)
                    {
                        // On an ID change the previous application's cell is written. Only the
                        // first row has nothing to write, so the single Cell object is created
                        // there and reused for later applications.
                        if (cell != null)
                            caller.Report.SetCell(tran, application_id_last, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        // Example: IDs 1, 6, 6 write the cell for 1 when the first 6 arrives.
                        // Recycle is then called and RAG is reset from the inherited rag before
                        // 6's rows are added.
                        cell.Recycle();
                        cell.RAG = rag;
                        application_id_last = application_id;
                    }

                    // The one Microcell object is refilled with each row's three values before it
                    // is passed to cell.Add.
                    microcell["name"] = obj._name;
                    microcell["value"] = obj._value;
                    microcell["expanded_target_path"] = obj._expanded_target_path;

                    cell.Add(microcell);
                }

                // Inside the loop a cell is written only on an ID change, so this call writes the
                // last application's cell.
                caller.Report.SetCell(tran, application_id_last, Parent.Identifier, Identifier, cell, caller);
            }
        }

        #region Local Classes - Implementation Use Only

        internal class MyView : View<MyView>
        {
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int i = 0;

                // Columns are read by position: application ID, name, value, expanded target path.
                // DBNull becomes null, and the unboxing cast needs the ID column to arrive as a
                // boxed int.
                result._application_id = (aValues[i] == DBNull.Value ? (int?)null : (int?)(aValues[i]));
                result._name = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                result._value = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                result._expanded_target_path = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                return result;
            }

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string query = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASDRV_008.sql");
                // {APP_IDS} is replaced with caller.ApplicationIDs as plain text, and BindParams
                // is empty, so no parameters are bound.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;

                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }
            protected static void BindParams(Transaction aTran)
            {
            }

            public int? _application_id = null;
            public string _name;
            public string _value;
            public string _expanded_target_path;

            public MyView() { }
        }

        #endregion
    }
}
