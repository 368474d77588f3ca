/*
 * Reports, for each application, rows of root, key and resolved value taken from an embedded SQL
 * query, one report cell per application. MyView.RetrieveFiles puts the caller's application id
 * list into the query text and runs it asynchronously, giving back an array of MyView rows, or
 * null when cancelled. ProcessApplications walks that array and gathers consecutive rows with the
 * same application id into one Cell of microcells. It calls caller.Report.SetCell each time the id
 * changes, and once more after the last row.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using RuleModules = BriveTor.ASM.Common.RuleModules;


namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASBTM_001 : RuleModules.RulePropertiesImplementation
    {
        // Types

        private class MyView : View<MyView>
        {
            // Fields

            public int? _application_id = null;
            public int? _root = null;
            public string _key;
            public string _value_resolved;

            // Methods

            public MyView() : base() { }

            /// <summary>
            /// Fills a MyView from one row's values by position: application id, root, key,
            /// resolved value. DBNull becomes null, and any other id or root value must be a boxed
            /// Int32, or the unboxing cast throws InvalidCastException.
            /// </summary>
            static protected MyView ObjectFactory(Object[] aValues)
            {
                MyView iao_MyView = new MyView();

                Int32 i = 0;

                iao_MyView._application_id = aValues[i] == DBNull.Value ? (Int32?)null : (Int32)aValues[i]; i++;

                iao_MyView._root = aValues[i] == DBNull.Value ? (Int32?)null : (Int32)aValues[i]; i++;

                iao_MyView._key = aValues[i] == DBNull.Value ? null : (String)aValues[i]; i++;

                iao_MyView._value_resolved = aValues[i] == DBNull.Value ? null : (String)aValues[i]; i++;

                return iao_MyView;
            }

            /// <summary>
            /// No parameters are bound or read back, because the only input, the application id
            /// list, goes straight into the SQL text.
            /// </summary>
            static protected void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            { return; }

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                // Must run first, so that the command text and type below land on the command that
                // is then executed.
                tran.CreateCommand();

                String s_sql;

                s_sql = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASBTM_001.sql");

                s_sql = s_sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = s_sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Executes through the View base helper, which is given the caller's callback and
                // the interval at which to poll it while the query runs.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

        public CASBTM_001(RuleGroup rule_group)
        : base(rule_group)
        { }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            CASBTM_001.MyView[] appsref;

            appsref = CASBTM_001.MyView.RetrieveFiles(tran, caller);

            //note that appsref might be null in the event of a cancelled operation
            if (appsref == null) return;

            if (appsref.Length > 0)
            {

                CellFields cell_fields_def;
                Cell current_cell;

                //define the report structure
                cell_fields_def = new CellFields();

                //define microcell structure
                Microcell mc;
                CellFields mc_cf;
                mc_cf = new CellFields();
                mc_cf.Add("root");
                mc_cf.Add("key");
                mc_cf.Add("value_resolved");

                mc = new Microcell(mc_cf);

                //store application id out of loop
                Int32 cur_app_id;
                Int32 tmp_id;
                // Sentinel that the first row's id differs from, so the first row opens a group.
                // Rows of one application must be adjacent, or SetCell runs more than once for
                // that id.
                cur_app_id = System.Int32.MaxValue;

                current_cell = null;

                foreach (MyView file_rec in appsref)
                {
                    // flush results when dealing with a new application
                    tmp_id = (Int32)file_rec._application_id;
                    // A changed id closes the previous application's cell. For ids 7, 7, 9: the
                    // first row creates the cell, the second adds to it, the third writes both
                    // rows for 7, and 9's single row waits for the final write.
                    if (cur_app_id != tmp_id)
                    {
                        // Is this the first row?

                        if (current_cell != null)
                        {
                            caller.Report.SetCell(
                                tran,
                                cur_app_id,
                                this.Parent.Identifier,
                                this.Identifier,
                                current_cell,
                                caller
                            );
                        }
                        else
                        {
                            // cell_fields_def has no fields added, so every value this rule
                            // reports is held in microcells.
                            current_cell = new Cell(cell_fields_def);
                        }

                        // Runs for a fresh cell as well as after a write, so the one Cell object
                        // is ready for the next application before RAG is set from the inherited
                        // rag value.
                        current_cell.Recycle();
                        current_cell.RAG = rag;
                        cur_app_id = tmp_id;
                    }

                    // The single Microcell is refilled for every row before Add. Convert.ToString
                    // turns a null root into an empty string.
                    mc["root"] = Convert.ToString(file_rec._root);
                    mc["key"] = file_rec._key;
                    mc["value_resolved"] = file_rec._value_resolved;
                    current_cell.Add(mc);
                }

                // Writes the last application's cell, which no id change inside the loop ever
                // flushes.
                if ((current_cell != null) && (current_cell.MicrocellCount > 0))
                {
                    caller.Report.SetCell(
                        tran,
                        cur_app_id,
                        this.Parent.Identifier,
                        this.Identifier,
                        current_cell,
                        caller
                    );
                }
            }
        }
    }
}
