/*
 * Reports, per application, the target files found by the embedded CASCMN_001 SQL, which runs with
 * the caller's application ids written into its text. RetrieveFiles builds and runs that query,
 * ObjectFactory maps each result row into a MyView by column position, and ProcessApplications
 * groups runs of rows with the same application id into one cell. Each cell holds one microcell
 * per row with target path, long file name, version and OS version. The last cell is written only
 * if it holds microcells.
 */
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASCMN
{
    internal class CASCMN_001 : RulePropertiesImplementation
    {
        #region Constructors
        public CASCMN_001(RuleGroup rule_group) : base(rule_group)
        {
        }
        #endregion

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] files = MyView.RetrieveFiles(tran, caller);

            // A null array or no rows returns without touching the report.
            if (null == files)
                return;

            if (files.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("target_path");
                microcell_fields.Add("long_filename");
                microcell_fields.Add("version");
                microcell_fields.Add("os_version");
                Microcell microcell = new Microcell(microcell_fields);

                int last_id = int.MaxValue;

                foreach (MyView file in files)
                {
                    // A null application id makes Nullable.Value throw InvalidOperationException.
                    int app_id = file._application_id.Value;
                    // The Cell is created on the first group and recycled for each later one; a
                    // change of id first sends the finished cell with SetCell.
                    if (last_id != app_id)
                    {
                        if (null != cell)
                            caller.Report.SetCell(tran, last_id, Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        cell.Recycle();
                        cell.RAG = rag;
                        last_id = app_id;
                    }
                    microcell["target_path"] = file._target_path;
                    microcell["long_filename"] = file._longfilename;
                    microcell["version"] = file._version;
                    microcell["os_version"] = file._os_version;
                    cell.Add(microcell);
                }

                // Only the final cell is checked for microcells before it is sent; earlier cells
                // are sent on every change of id.
                if (null != cell && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, last_id, Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        /// <summary>
        /// Row type for the query, used only for reading: the Marshal, Unmarshal and BindParams
        /// overrides are empty.
        /// </summary>
        private class MyView : View<MyView>
        {
            /// <summary>
            /// Fields in the same order as the query's columns, which ObjectFactory reads by
            /// position.
            /// </summary>
            public int? _application_id = null;
            public string _target_path;
            public string _longfilename;
            public string _version;
            public long? _version_number = null;
            public string _os_version;
            public long? _os_version_number = null;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                // Each ++i moves to the next column before both the DBNull test and the read, so
                // seven columns are consumed in order. DBNull becomes null, and the unboxing casts
                // need each column to arrive exactly as int or long.
                view._application_id = aValues[i] != System.DBNull.Value ? (int)aValues[i] : (int?)null;
                view._target_path = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                view._longfilename = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                view._version = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                view._version_number = aValues[++i] != System.DBNull.Value ? (long)aValues[i] : (long?)null;
                view._os_version = aValues[++i] == System.DBNull.Value ? null : (string)aValues[i];
                view._os_version_number = aValues[++i] != System.DBNull.Value ? (long)aValues[i] : (long?)null;
                return view;
            }

            /// <summary>
            /// No parameters are bound; the application ids go into the SQL text instead.
            /// </summary>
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

                // The SQL comes from an embedded resource and contains a {APP_IDS} placeholder.
                string sql_text = Common.Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASCMN.CASCMN_001.sql");
                // Plain text substitution of caller.ApplicationIDs into the query.
                sql_text = sql_text.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql_text;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command through the View base class, handing it the caller's executing
                // callback and its poll interval.
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
