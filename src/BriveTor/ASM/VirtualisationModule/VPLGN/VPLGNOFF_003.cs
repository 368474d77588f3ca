/*
 * Reports key and value pairs per application from an embedded SQL query. RetrieveFiles runs the
 * query with the caller's application ids substituted, and ObjectFactory maps each row.
 * ProcessApplications adds one key/value microcell per row to a cell, writing the cell to
 * caller.Report each time the application id changes and once after the last row.
 */
using System;
using System.Runtime.InteropServices;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VPLGN
{
    [AppVVersion(AppVVersion.MINIMUM_VERSION)]
    class VPLGNOFF_003 : RulePropertiesImplementation
    {
        public VPLGNOFF_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Cells are formed from runs of equal consecutive ids, so the query's row order decides
        /// the grouping. Ids 4, 5, 4 would give two separate writes for application 4.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] recs = MyView.RetrieveFiles(tran, caller);
            if (recs == null)
            { return; }
            if (recs.Length > 0)
            {
                // cellFields stays empty, and the row data travels in the microcells.
                CellFields cellFields = new CellFields();
                Cell cell = null;
                CellFields microcellFields = new CellFields();
                microcellFields.Add("key");
                microcellFields.Add("value");
                Microcell micro_cell = new Microcell(microcellFields);
                int app_id = Int32.MaxValue;
                foreach (MyView rec in recs)
                {
                    int this_app_id = rec._application_id.Value;
                    if (app_id != this_app_id)
                    {
                        if (cell != null)
                        { caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell, caller); }
                        else
                        { cell = new Cell(cellFields); }
                        // Runs for a freshly built cell and after each write alike, so every group
                        // starts from the same recycled instance.
                        cell.Recycle();
                        cell.RAG = rag;
                        app_id = this_app_id;
                    }
                    // Key and value are copied unchanged, null included, with no path cleanup.
                    micro_cell["key"] = rec._key;
                    micro_cell["value"] = rec._value;
                    cell.Add(micro_cell);
                }
                if ((cell != null) && (cell.MicrocellCount > 0))
                { caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell, caller); }
            }
        }

        private class MyView : View<MyView>
        {
            public MyView() { }
            public Nullable<int> _application_id = null;
            public string _key;
            public string _value;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView ret = new MyView();
                int pos = 0;
                // Column 0 is the application id, column 1 the key and column 2 the value. pos is
                // pre-incremented before each later read, and DBNull maps to null.
                ret._application_id = (aValues[pos] == DBNull.Value) ? (Nullable<int>)null : (int)aValues[pos];
                ret._key = (aValues[++pos] == DBNull.Value) ? (string)null : (string)aValues[pos];
                ret._value = (aValues[++pos] == DBNull.Value) ? (string)null : (string)aValues[pos];
                return ret;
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

            /// <summary>
            /// Every occurrence of the {APP_IDS} placeholder is replaced textually by
            /// caller.ApplicationIDs. The query text itself comes from the resource named for this
            /// rule.
            /// </summary>
            public static new MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VPLGN.VPLGNOFF_003.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }

    }
}
