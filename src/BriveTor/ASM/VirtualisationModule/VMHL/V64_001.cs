/*
 * Runs one SQL script loaded from an embedded resource, restricted to the caller's application
 * ids, and reports each returned file (name, target path, version text and numeric version) as a
 * microcell row. Rows are grouped by application id, and each group becomes one Cell that is
 * handed to the caller's report through SetCell. MyView maps each result row to fields by column
 * position, and ProcessApplications walks the resulting array in order.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    [AppVVersion(AppVVersion.AppV_7)]
    internal class V64_001 : RulePropertiesImplementation
    {
        public V64_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Rows for the same application must be adjacent, because a group closes whenever the id
        /// changes. With ids 5,5,7: row one starts group 5 with a new cell, row two joins it, row
        /// three flushes cell 5 through SetCell and starts group 7, and the final SetCell after the
        /// loop sends group 7. Ids 5,7,5 would instead call SetCell twice for application 5. A null
        /// result or an empty array reports nothing.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] data = MyView.RetrieveEntries(tran, caller);

            if (data == null)
            {
                return;
            }

            if (data != null && data.Length > 0)
            {
                CellFields headers = new CellFields();

                Cell cell = null;

                CellFields microcell_headers = new CellFields();
                microcell_headers.Add("filename");
                microcell_headers.Add("target_path");
                microcell_headers.Add("version");
                microcell_headers.Add("version_number", ValueTypeEnum.NUMERIC);

                // One Microcell instance is refilled for every row and passed to cell.Add each
                // time.
                Microcell microcell = new Microcell(microcell_headers);

                // Sentinel chosen so that the first row always opens a group; this relies on no
                // real application id being Int32.MaxValue.
                int current_app_id = Int32.MaxValue;

                foreach (MyView item in data)
                {
                    // Reading .Value on a null _application_id throws InvalidOperationException,
                    // so every row must carry an id.
                    int app_id = item._application_id.Value;

                    if (current_app_id != app_id)
                    {
                        if (cell != null)
                        {
                            // normal, add this cell to the caller's report.
                            caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            // first time through record current_app_id and initialise cell
                            cell = new Cell(headers);
                        }

                        // Runs right after the previous group was handed to SetCell and before the
                        // next group's first row is added; the same Cell object is reused for
                        // every application.
                        cell.Recycle();
                        cell.RAG = this.rag;

                        current_app_id = app_id;
                    }

                    microcell["filename"] = item._long_filename;
                    microcell["target_path"] = item._target_path;
                    microcell["version"] = item._version;
                    microcell["version_number"] = item._version_number;

                    cell.Add(microcell);
                }

                // Sends the last open group. The earlier Length check means at least one row was
                // read, so cell has been created by this point.
                caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _fname;

            public MyView()
            {
            }

            #region Static

            /// <summary>
            /// Columns are read by position: 0 application id, 1 long filename, 2 target path, 3
            /// version text, 4 numeric version. DBNull becomes null, and the unboxing casts need
            /// the column types to be exactly int and long, otherwise InvalidCastException is
            /// thrown.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int i = 0;

                result._application_id = aValues[0] == DBNull.Value ? (int?)null : (int)aValues[0];

                result._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];

                return result;
            }

            protected static void BindParams(Transaction aTran)
            {
            }

            // uitlity functions.
            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            // Custom retrieval function
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                // reset transaction
                tran.CreateCommand();

                // build sql cmd
                String sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.V64_001.sql");

                // The caller's id list is inserted as text into the {APP_IDS} placeholder of the
                // resource script.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command through the View base helper, passing the caller's polling
                // callback and interval, and returns the rows as a MyView array.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

            #endregion
        }
    }
}
