/*
 * Builds one report cell per application listing file entries with their target path, file name,
 * version and OS version. ProcessApplications gets rows from the nested MyView, which runs an
 * embedded SQL query for the caller's application ids. It then walks the rows, groups consecutive
 * rows that share an application id into a single Cell, and writes each finished cell to the
 * caller's report through SetCell. One Cell and one Microcell are created and reused across
 * applications and rows.
 */
namespace BriveTor.ASM.VirtualisationModule.VCMN
{
    using System;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;

    internal class VCMN_002 : RulePropertiesImplementation
    {
        public VCMN_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null or empty result writes no cell for any application.
            MyView[] views = MyView.RetrieveFiles(tran, caller);

            if (views == null)
            {
                return;
            }

            if (views.Length <= 0)
            {
                return;
            }

            CellFields CommonFields = new CellFields();
            Cell cell = null;
            CellFields MicroFields = new CellFields();

            MicroFields.Add("target_path");
            MicroFields.Add("long_filename");
            MicroFields.Add("version");
            MicroFields.Add("os_version");
            Microcell microcell = new Microcell(MicroFields);

            // int.MaxValue is a start sentinel, so the first row counts as a change of
            // application. Each row is compared only with the one before, so one application's
            // rows must be adjacent to share a cell. E.g. ids 7, 7, 9: row one creates the cell,
            // row two adds to it, row three writes cell 7 and starts on 9.
            int old_id = int.MaxValue;
            foreach (MyView v in views)
            {
                // Value throws InvalidOperationException if a row has a null application id.
                int new_id = v._application_id.Value;
                if (old_id != new_id)
                {
                    // The previous application's cell is written before Recycle and the RAG reset
                    // prepare it for the next id; on the first change there is nothing to write
                    // yet, so the cell is created instead.
                    if (cell != null)
                    {
                        caller.Report.SetCell(
                            tran,
                            old_id,
                            Parent.Identifier,
                            this.Identifier,
                            cell,
                            caller);
                    }
                    else
                    {
                        cell = new Cell(CommonFields);
                    }

                    cell.Recycle();
                    cell.RAG = rag;
                    old_id = new_id;
                }

                microcell["target_path"] = v._target_path;
                microcell["long_filename"] = v._longfilename;
                microcell["version"] = v._version;
                microcell["os_version"] = v._os_version;

                cell.Add(microcell);
            }

            // Yet to write out last cell
            if ((cell != null) && (cell.MicrocellCount > 0))
            {
                // The loop writes a cell only when the id changes, so the last application's cell
                // is still pending at this point.
                caller.Report.SetCell(
                    tran,
                    old_id,
                    Parent.Identifier,
                    this.Identifier,
                    cell,
                    caller);
            }
        }

        /// <summary>
        /// Data structure that mirrors view from SQL query
        /// </summary>
        private class MyView : View<MyView>
        {
            // Place for results to be written
            public int? _application_id = null;
            public string _target_path;
            public string _longfilename;
            public string _version;
            public long? _version_number = null;
            public string _os_version;
            public long? _os_version_number = null;

            /// <summary>
            /// Data structure that mirrors view from SQL query
            /// </summary>
            public MyView()
            {
            }

            /// <summary>
            /// Reads columns by position with a pre-incremented index, so the SQL select list must
            /// be in this order: id, target path, file name, version, version number, OS version,
            /// OS version number. DBNull becomes null; any other value must be boxed as the exact
            /// cast type, or the cast throws InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView newObject = new MyView();
                int i = 0;

                newObject._application_id = (aValues[i] == DBNull.Value) ? null : ((int?)aValues[i]);
                newObject._target_path = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._longfilename = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._version = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._version_number = (aValues[++i] == DBNull.Value) ? null : ((long?)aValues[i]);
                newObject._os_version = (aValues[++i] == DBNull.Value) ? null : ((string)aValues[i]);
                newObject._os_version_number = (aValues[++i] == DBNull.Value) ? null : ((long?)aValues[i]);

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
            /// CreateCommand must run before Cmd is used. The {APP_IDS} token in the embedded SQL
            /// is replaced with the caller's ApplicationIDs text before the query runs with the
            /// caller's callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VCMN.VCMN_002.sql");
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
