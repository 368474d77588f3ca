/*
 * Builds one report cell per application from target path and value rows returned by an embedded
 * SQL query, with the path used exactly as the query returns it. RetrieveFiles puts the
 * application id list into the query and runs it through the caller's polling callback, and
 * ObjectFactory maps each row. Consecutive rows with one application id become microcells of a
 * single cell. That cell is written to caller.Report when the id changes, and after the loop.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.ObrotroAppStreamModule.CASPLGN
{
    class CASPLGNIE_003 : RulePropertiesImplementation
    {
        public CASPLGNIE_003(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {

        }
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // retrieve the matching entries
            MyView[] ary = MyView.RetrieveFiles(tran, caller);
            if (ary == null) return; // user cancelled or kill flag
            if (ary.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("target_path");
                microcell_fields.Add("value");

                Microcell target_path_value = new Microcell(microcell_fields);

                // Starting at int.MaxValue makes the first row's id differ, so the cell is created
                // there. Rows must be grouped by application id for each application to get one
                // cell.
                int prev_app_id = int.MaxValue;
                int curr_app_id;
                foreach (MyView view in ary)
                {
                    curr_app_id = view._application_id.Value;
                    if (prev_app_id != curr_app_id)
                    {

                        // When the id changes, the completed group is written under the old id. On
                        // the first change no cell exists yet, so one is created instead.
                        if (null != cell) caller.Report.SetCell(tran, prev_app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
                        else cell = new Cell(cell_fields);
                        // Recycle runs before RAG is set, so each new group is stamped with the
                        // rule's rag value.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_app_id = curr_app_id;
                    }

                    // compile the microcell
                    target_path_value["target_path"] = view._target_path;
                    target_path_value["value"] = view._value;
                    cell.Add(target_path_value);
                }
                // The group still open when the loop ends is written here.
                if (null != cell && cell.MicrocellCount > 0) caller.Report.SetCell(tran, prev_app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _target_path;
            public string _value;
            public MyView() { }

            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView ctx = new MyView();
                int i = 0;
                // Values are read by position (id, target path, value) to match the query's select
                // order. DBNull becomes null.
                ctx._application_id = aValues[i] != DBNull.Value ? (int?)((int)aValues[i]) : null;
                ctx._target_path = aValues[++i] == DBNull.Value ? null : (String)aValues[i];
                ctx._value = aValues[++i] == DBNull.Value ? null : (String)aValues[i];

                return ctx;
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
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                String sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASPLGN.CASPLGNIE_003.sql");
                // caller.ApplicationIDs is substituted as raw text into {APP_IDS}.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
