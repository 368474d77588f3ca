/*
 * Lists, per application of the current image, the file rows returned by an embedded SQL query run
 * for that image's OS, each with file-removal fixes. RetrieveCplFiles fills in the query's
 * placeholders and executes it asynchronously, and ObjectFactory builds a MyView from every
 * returned row. ProcessApplications then collects consecutive rows with the same application id
 * into one report Cell and passes it to caller.Report.SetCell at each id change and after the last
 * row. In the cell, the row's path is stored under target_path.
 */
namespace BriveTor.ASM.Win2008R2.WRP8R2
{
    using System;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Win2008R2;
    using System.Data;
    using RuleModuleArchitecture = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

    internal class W2K8R2_WRPF_003 : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_WRPF_003(RuleGroup rule_group)
          : base(rule_group)
        { 
        }

        /// <summary>
        /// When the query returns null or nothing, the method ends without writing. Because a group
        /// ends at the first different id, the rows of an application have to arrive together, or
        /// SetCell sees that application once per run.
        /// </summary>
        public override void ProcessApplications(Transaction tran, RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            MyView[] myViewArray = MyView.RetrieveCplFiles(tran, caller);
            if (myViewArray == null)
            {
                return;
            }
            if (myViewArray.Length > 0)
            {
                CellFields _r_id_map = new CellFields();
                RuleModuleArchitecture.Reports.Cell cell = null;
                CellFields p_type = new CellFields();
                p_type.Add("filename");
                p_type.Add("target_path");
                p_type.Add("version");
                p_type.Add("version_number", ValueTypeEnum.Int64);
                p_type.Add("os_version");
                p_type.Add("os_version_number", ValueTypeEnum.Int64);
                // Applied to p_type before the Microcell is created from it, so the fix fields it
                // adds belong to the row layout used by StoreFixes.
                PrepareMicroCellFieldsForFixes(p_type);
                Microcell parameters = new Microcell(p_type);
                // int.MaxValue marks that no group is open yet. For example, ids 8, 9, 9 write the
                // 8 group when the first 9 arrives and the 9 group after the loop.
                int rule_or_fix_ident = int.MaxValue;
                foreach (MyView view in myViewArray)
                {
                    // A null application id makes .Value throw InvalidOperationException, so the
                    // query must supply one on every row.
                    int _application_id = view._application_id.Value;
                    if (rule_or_fix_ident != _application_id)
                    {
                        // The cell is made once, on the first row. Later id changes write the
                        // completed group under the previous id, and then Recycle and the rag
                        // value prepare the same cell for the next application.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, rule_or_fix_ident, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new RuleModuleArchitecture.Reports.Cell(_r_id_map);
                        }
                        cell.Recycle();
                        cell.RAG = rag;
                        rule_or_fix_ident = _application_id;
                    }
                    parameters["filename"] = view._long_filename;
                    // The path column is reported under the name target_path; the Microcell is
                    // reused, and each assignment replaces the previous row's value.
                    parameters["target_path"] = view._path;
                    parameters["version"] = view._version;
                    parameters["version_number"] = view._version_number;
                    parameters["os_version"] = view._os_version;
                    // Fixes are derived from the row's file and component, not from the long
                    // filename in the cell.
                    StoreFixes(parameters, W2K8R2_WRP_Common.generate_fileremove_fixes(view._file, view._component));
                    cell.Add(parameters);
                }
                // Writes the last group, which no id change inside the loop reaches.
                caller.Report.SetCell(tran, rule_or_fix_ident, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        public string OSFamily {
            get
            {
                return "Windows Server 2008 R2";
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = new int?();
            public string _file;
            public string _component;
            public string _long_filename;
            public string _version;
            public long? _version_number = new long?();
            public string _path;
            public string _os_version;

            public MyView()
            {
            }

            /// <summary>
            /// Reads the row positionally: application id, file, component, long filename, version,
            /// version number, path and OS version. The query must select these eight columns
            /// first, in this order. DBNull maps to null; everything else is cast directly, and a
            /// different column type throws InvalidCastException.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myView = new MyView();
                int index = 0;
                myView._application_id = aValues[index] == DBNull.Value ? new int?() : new int?((int)aValues[index]);
                index++;
                myView._file = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._component = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._long_filename = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._version = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._version_number = aValues[index] == DBNull.Value ? new long?() : new long?((long)aValues[index]);
                index++;
                myView._path = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                index++;
                myView._os_version = aValues[index] == DBNull.Value ? null : (string)aValues[index];
                return myView;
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
            /// Loads the query from an embedded resource and substitutes caller.ApplicationIDs for
            /// {APP_IDS} and the image's OS id, as text, for {OS_ID}. It then executes the text
            /// command asynchronously with the caller's callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.WRP.WRPF_003.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                string osId = caller.CurrentImage.OSid.ToString();
                sql = sql.Replace("{OS_ID}", osId);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
