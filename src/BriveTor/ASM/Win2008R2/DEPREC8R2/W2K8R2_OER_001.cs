/*
 * Lists, per application, rows from a SQL query kept as a text resource that pair an expanded
 * target path with a value and its resolved form. MyView loads the query text, inserts the
 * application id list, runs it and maps each row. ProcessApplications groups adjacent rows with
 * the same application id into one report cell and writes every cell to the report.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
    /// <summary>
    /// With no access modifier the class is internal; its view is internal rather than private.
    /// </summary>
    class W2K8R2_OER_001 : RulePropertiesImplementation
    {
        internal class MyView : View<MyView>
        {
            public int? _application_id;
            public string _expanded_target_path;
            public string _value;
            public string _value_resolved;

            public MyView() : base() { }

            /// <summary>
            /// Reads columns by position: application id, expanded target path, value, resolved
            /// value. DBNull becomes null, and each cast needs the exact boxed type.
            /// </summary>
            protected new static MyView ObjectFactory(object[] aValues)
            {
                MyView ret = new MyView();
                int i = 0;
                ret._application_id = aValues[i] == DBNull.Value ? null : (int?)aValues[i];
                ret._expanded_target_path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                ret._value = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                ret._value_resolved = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                return ret;
            }
            protected new static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran) { }

            protected override void Unmarshal(Transaction aTran) { }

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.OER_001.sql");
                // Only the application id list is substituted; unlike the OS-specific rules
                // alongside it, no OS id is inserted.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

        public W2K8R2_OER_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Nothing is reported for a null or empty result. key starts at int.MaxValue as a
        /// not-yet-seen marker. For ids 3, 3, 3, 8, the cell for 3 holds three entries and is
        /// written when 8 appears, and the cell for 8 is written after the loop.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] cell = MyView.RetrieveEntries(tran, caller);
            if (null == cell) return;
            if (cell.Length > 0)
            {
                CellFields mf = new CellFields();

                Cell c = null;

                CellFields msf = new CellFields();
                msf.Add("expanded_target_path");
                msf.Add("value");
                msf.Add("value_resolved");
                Microcell mc = new Microcell(msf);
                int key = int.MaxValue;
                int app_id;
                foreach (MyView m in cell)
                {
                    // Value throws if the query returns a null application id.
                    app_id = m._application_id.Value;
                    if (key != app_id)
                    {
                        if (null != c)
                        {
                            caller.Report.SetCell(tran, key, this.Parent.Identifier, this.Identifier, c, caller);
                        }
                        else
                        {
                            c = new Cell(mf);
                        }
                        // The same Cell is reused across groups: it is written before Recycle and
                        // the RAG reset it.
                        c.Recycle();
                        c.RAG = this.rag;
                        key = app_id;
                    }

                    mc["expanded_target_path"] = m._expanded_target_path;
                    mc["value"] = m._value;
                    mc["value_resolved"] = m._value_resolved;

                    c.Add(mc);
                }

                caller.Report.SetCell(tran, key, this.Parent.Identifier, this.Identifier, c, caller);
            }
        }

    }
}
