/*
 * Reports, per application, the files that an embedded SQL query returns for the current OS,
 * showing name, path and version. Each row also gets fixes built from its file and component
 * values. ProcessApplications calls MyView.RetrieveCplFiles, which fills in the application ids
 * and OS id, runs the query asynchronously and maps each row through ObjectFactory. Consecutive
 * rows with the same application id are gathered into one Cell of microcells, and each finished
 * Cell is written with caller.Report.SetCell.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VistaModule.WRP
{
    class WRPF_004 : RulePropertiesImplementation, IImageRule
    {
        public WRPF_004(RuleGroup rule_group)
            : base(rule_group)
        { }

        #region IImageRule Members

        /// <summary>
        /// Returns without writing any cell when the query yields null or no rows.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] matches = MyView.RetrieveCplFiles(tran, caller);
            if (matches == null) return;

            // if any matches found then create new cell
            if (matches.Length > 0)
            {
                // The cell definition is empty; each file's data is carried only by a microcell.
                CellFields cell_def = new CellFields();

                Cell cell = null;

                CellFields microcell_def = new CellFields();
                microcell_def.Add("filename");
                microcell_def.Add("path");
                microcell_def.Add("version");
                // version_number is declared as an integer field and is filled from the nullable
                // Int64 column.
                microcell_def.Add("version_number", ValueTypeEnum.ValueInteger);
                this.PrepareMicroCellFieldsForFixes(microcell_def);

                // One Microcell instance is refilled for every row before being added to the cell.
                Microcell microcell = new Microcell(microcell_def);

                // int.MaxValue means no application yet, so the first row creates the cell. With
                // ids 3, 3, 7 the cell for 3 is written when 7 appears and the cell for 7 after
                // the loop; non-adjacent ids such as 3, 7, 3 would write application 3 twice.
                int application_id = int.MaxValue;
                foreach (MyView match in matches)
                {
                    // .Value throws InvalidOperationException if the application id column was
                    // null.
                    int input_application_id = match._application_id.Value;

                    // if application id is different then save this cell and create new one
                    if (application_id != input_application_id)
                    {
                        // The first change creates the cell. Later changes save the finished cell
                        // under the previous id and then recycle the same object for the next
                        // application.
                        if (cell != null)
                            caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_def);

                        cell.Recycle();
                        cell.RAG = this.rag;

                        application_id = input_application_id;
                    }

                    // The displayed filename comes from the long filename column, while _file and
                    // _component are used only to build the fixes.
                    microcell["filename"] = match._long_filename;
                    microcell["path"] = match._path;
                    microcell["version"] = match._version;
                    microcell["version_number"] = match._version_number;

                    StoreFixes(microcell, WRP_Common.generate_fileremove_fixes(match._file, match._component));

                    cell.Add(microcell);

                }

                // now store the last
                caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        public string OSFamily
        {
            get { return "Windows Vista"; }
        }

        #endregion

        private class MyView : View<MyView>
        {
            public string _file;
            public string _component;
            public string _long_filename;
            public string _version;
            public int? _application_id = null;
            public Int64? _version_number = null;
            public string _path;


            public MyView()
            { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                // Columns by position: 0 application id, 1 file, 2 component, 3 long filename, 4
                // version, 5 version number, 6 path. Each ++i runs before the aValues[i] on its
                // line; DBNull becomes null.
                view._application_id = (aValues[i] != DBNull.Value) ? new Nullable<int>((int)aValues[i]) : new Nullable<int>();
                view._file = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._component = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._long_filename = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                // Unboxing with (Int64) needs the column to arrive as a 64-bit integer; a boxed
                // 32-bit value would throw InvalidCastException.
                view._version_number = (aValues[++i] != DBNull.Value) ? new Nullable<Int64>((Int64)aValues[i]) : new Nullable<Int64>();
                view._path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                return view;
            }

            protected static void BindParams(Transaction aTran)
            { }

            #region View methods that must always be overridden

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                // CreateCommand must run before tran.Cmd is used below.
                tran.CreateCommand();

                // get the SQL
                string sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.WRP.WRPF_004.sql");

                // Placeholders are replaced as plain text, so the application id list and the OS
                // id go into the SQL exactly as given.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the query through the caller's polling callback and builds one MyView per
                // row.
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

            #endregion
        }
    }
}
