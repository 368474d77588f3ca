/*
 * Collects, per application, the rows a stored SQL query returns, each holding a file's long name,
 * target path, version text, numeric version and the name of the file where usage was found.
 * MyView.RetrieveCplFiles runs the query, and ObjectFactory turns each result row into a MyView.
 * ProcessApplications walks these rows in order, gathering runs that share an application id into
 * one Cell and reporting each Cell through SetCell. Because grouping only looks at the previous
 * row's id, the query must return an application's rows together.
 */
namespace BriveTor.ASM.Win2008R2.ENVIRO8R2
{
    using System;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

    /// <summary>
    /// <para>Name: COM registration for Visual Studio 6.0 versions of ProgressBar control</para>
    /// <para>Category: SxS / Assembly Registration</para>
    /// <para>Description: The 'vdepnx30.dll' and 'vdkepp30.dll' are Visual Studio 6.0 versions of the ProgressBar control and are not supported on the Windows Server 2008 R2 </para>
    /// <para>platform.  Additional details:  http://msdn.microsoft.com/en-us/library/aa967418.aspx. Visual Studio 6.0 is not a supported development platform on Windows Server 2008 R2. </para>
    /// <para>Source: </para>
    /// <para>Platform: win2008R2</para>
    /// <para>Test: </para>
    /// <para>Remediation : Remove the COM registration keys or update the application and recompile with newer versions of Visual Studio.</para>
    /// <para>Remediation Impact :</para>
    /// <para>Rule_id: W2K8R2_VDEPNX_001</para>
    /// <para>Rule_groups: ENVIRO_PLATFORM_COMPAT</para>
    /// </summary>
    internal class W2K8R2_VDEPNX_001 : RulePropertiesImplementation
    {
        public W2K8R2_VDEPNX_001(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Builds one Cell per run of equal application ids and reports it when the next id appears
        /// or the loop ends. Example: ids 2, 2, 2, 6 report 2 with three microcells and then 6 with
        /// one.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] apps_dll_files = MyView.RetrieveCplFiles(tran, caller);
            // A null result or, below, an empty array leaves the report untouched.
            if (apps_dll_files == null) return;

            if (apps_dll_files.Length > 0) 
            {
                // Given to the Cell constructor with no fields added.
                CellFields col = new CellFields();
                Cell cell = null;
                CellFields microcell_cols = new CellFields();
                microcell_cols.Add("filename");
                microcell_cols.Add("target_path");
                microcell_cols.Add("version");
                // Declared Int64 to hold _version_number, which may be null.
                microcell_cols.Add("version_number", ValueTypeEnum.Int64);
                microcell_cols.Add("atl_filename");

                // The one Microcell is overwritten for each row and then added to the Cell.
                Microcell microcell = new Microcell(microcell_cols);
                // The id starts at int.MaxValue so the first row's id differs from it and a group
                // is opened.
                int id = int.MaxValue;  
                int appId = 0;
                foreach (MyView entry in apps_dll_files) 
                {
                    // Value throws when the row's application id is null.
                    appId = entry._application_id.Value;
                    if (id != appId)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, id, ((Identity)this.Parent).Identifier, base.Identifier, cell, caller);
                        }
                        else
                        {
                            // Only reached for the first group; every later group reuses this
                            // Cell.
                            cell = new Cell(col);
                        }
                        // Recycled before each new application's microcells are added, and stamped
                        // with the rule's rag.
                        cell.Recycle();
                        cell.RAG = base.rag;
                        id = appId;
                    }
                    microcell["filename"] = entry._long_filename;
                    microcell["target_path"] = entry._target_path;
                    microcell["version"] = entry._version;
                    microcell["version_number"] = entry._version_number;
                    // atl_filename is filled from _fname.
                    microcell["atl_filename"] = entry._fname;
                    cell.Add(microcell);
                }

                // Reports the final group. cell cannot be null here, since the array has at least
                // one row.
                caller.Report.SetCell(tran, id, ((Identity)this.Parent).Identifier, base.Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _version;
            public string _fname;                       // file where usage has been detected
            public int? _application_id = null;
            public long? _version_number = null;

            public MyView() : base() { }

            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView obj = new MyView();

                int col = 0;
                // Columns are taken by position: application id, long filename, target path,
                // version, version number, usage file. The casts require int, string and long
                // values exactly, or InvalidCastException is thrown.
                obj._application_id = aValues[col] == DBNull.Value ? (int?)null : (int)aValues[col];
                obj._long_filename = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._target_path = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._version = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                obj._version_number = aValues[++col] == DBNull.Value ? (long?)null : (long)aValues[col];
                obj._fname = aValues[++col] == DBNull.Value ? null : (string)aValues[col];
                return obj;
            }

            protected static new void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sqlStatement = Resource.GetStringResource("BriveTor.ASM.Win2008R2.ENVIRO.VDEPNX_001.sql");
                // The caller's application id list replaces each {APP_IDS} placeholder as plain
                // text.
                sqlStatement = sqlStatement.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sqlStatement;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // Executes through the base helper with the caller's SQL callback and poll
                // interval and returns the array it builds.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
