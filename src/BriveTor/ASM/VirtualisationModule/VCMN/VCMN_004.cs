/*
 * Builds one report cell per application listing product name, source, data source, version and
 * count from an embedded SQL query. The nested MyView runs the query for the caller's application
 * ids. ProcessApplications groups adjacent rows that share an application id into one reused Cell
 * and writes each completed cell to the report through SetCell.
 */
namespace BriveTor.ASM.VirtualisationModule.VCMN
{
    using System;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;

    internal class VCMN_004 : RulePropertiesImplementation
    {
        public VCMN_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // No cell is written when the query returns null or no rows.
            MyView[] views = MyView.RetrieveFiles(tran, caller);
            if (views == null)
                return;

            if (views.Length <= 0)
            {
                return;
            }

            CellFields CommonFields = new CellFields();
            Cell cell = null;
            CellFields MicroFields = new CellFields();

            MicroFields.Add("product_name");
            MicroFields.Add("source");
            MicroFields.Add("data_source");
            MicroFields.Add("version");
            MicroFields.Add("count");
            Microcell microcell = new Microcell(MicroFields);

            // int.MaxValue is a start sentinel, so the first row opens a new cell. E.g. ids 3, 3,
            // 5 give one cell of two microcells for 3, written when 5 arrives, and one cell for 5,
            // written after the loop.
            int old_id = int.MaxValue;
            foreach (MyView v in views)
            {
                // A row with a null application id makes Value throw InvalidOperationException.
                int new_id = v._application_id.Value;
                if (old_id != new_id)
                {
                    // The finished cell for the previous id is written before Recycle and the RAG
                    // reset; on the first change no cell exists yet, so it is created.
                    if (cell != null)
                    {
                        caller.Report.SetCell(tran, old_id, Parent.Identifier, this.Identifier, cell, caller);
                    }
                    else
                    {
                        cell = new Cell(CommonFields);
                    }

                    cell.Recycle();
                    cell.RAG = rag;
                    old_id = new_id;
                }

                microcell["product_name"] = v._product_name;
                microcell["source"] = v._source;
                microcell["data_source"] = v._data_source;
                microcell["version"] = v._version;
                // Convert.ToString gives an empty string for a null count and, e.g., "12" for 12.
                microcell["count"] = Convert.ToString(v._count);

                cell.Add(microcell);
            }
            // Yet to write out last cell
            if ((cell != null) && (cell.MicrocellCount > 0))
            {
                // Writes the last application's cell, which the id-change check in the loop never
                // reaches.
                caller.Report.SetCell(tran, old_id, Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        /// <summary>
        /// Data structure that mirrors view from SQL query
        /// </summary>
        private class MyView : View<MyView>
        {
            // Place for results to be written
            public int? _application_id = null;
            public string _product_name;
            public string _source;
            public string _data_source;
            public string _version;
            public int? _count = null;

            /// <summary>
            /// Data structure that mirrors view from SQL query
            /// </summary>
            public MyView()
            {
            }

            /// <summary>
            /// Reads columns by position, so the SQL must select id, product name, source, data
            /// source, version and count in this order. DBNull becomes null; any other value must
            /// be boxed as the cast type, or InvalidCastException is thrown.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView newObject = new MyView();
                int i = 0;

                newObject._application_id = (aValues[i] == DBNull.Value) ? null : ((int?)aValues[i]);
                newObject._product_name = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._source = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._data_source = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._version = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._count = (aValues[++i] == DBNull.Value) ? null : ((int?)aValues[i]);

                return newObject;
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
            /// Calls CreateCommand before touching Cmd and replaces {APP_IDS} in the embedded SQL
            /// with the caller's ApplicationIDs. It then runs the query with the caller's callback
            /// and poll interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VCMN.VCMN_004.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(
                                              tran,
                                              caller.SqlExecutingCallback,
                                              caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
