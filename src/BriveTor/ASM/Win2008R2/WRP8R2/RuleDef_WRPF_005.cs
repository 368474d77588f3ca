/*
 * Reports files found for the selected applications on the current image's OS, producing one
 * report cell per application. ProcessApplications loads rows through the nested view. The view's
 * SQL text comes from the resource named by SqlResource, with the application ID list and OS id
 * spliced in. The rows are then walked, with each file written into a microcell. A cell is flushed
 * to the report whenever the application id changes, and once more after the last row. Subclasses
 * can override SqlResource and WithFixes to reuse the same walk with another query or without
 * file-removal fixes.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using BriveTor.MSI;

namespace BriveTor.ASM.Win2008R2.WRP8R2
{
    class W2K8R2_WRPF_005 : RulePropertiesImplementation, IImageRule
    {
        /// <summary>
        /// Constructor simple sets the parent while establishing the correct GUID - always the same way
        /// </summary>
        public W2K8R2_WRPF_005(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        // the query of the files (the modules that take this rule for their Windows read their own)
        protected virtual string SqlResource
        {
            get { return "BriveTor.ASM.Win2008R2.WRP.WRPF_005.sql"; }
        }

        // whether the microcells carry the fixes (a module that reports the files without them says so)
        protected virtual bool WithFixes
        {
            get { return true; }
        }

        #region Dynamically invoked from (RuleModuleBase)

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] results = MyView.RetrieveCplFiles(tran, caller, SqlResource);
            // A null result ends processing, and an empty array passes the length check, so
            // neither case writes any cell to the report.
            if (results == null) return;
            if (results.Length > 0)
            {
                //cell level fields
                CellFields cell_level_fields = new CellFields();
                Cell current_cell = null;

                //microcell level fields
                CellFields fields = new CellFields();
                fields.Add("filename");
                fields.Add("path");
                fields.Add("version");
                fields.Add("version_number", ValueTypeEnum.Int64);
                fields.Add("filesize", ValueTypeEnum.Int32);
                // The fix fields must be added before the Microcell is built from this field set,
                // because StoreFixes later writes into them.
                if (WithFixes)
                    base.PrepareMicroCellFieldsForFixes(fields);
                Microcell micro_cell = new Microcell(fields);


                // This start value makes the first row look like a new application, so a cell is
                // created, as long as no application id equals Int32.MaxValue.
                int current_id = Int32.MaxValue;
                int _application_id;
                foreach (MyView r in results)
                {
                    // Value throws InvalidOperationException if the query returned a null
                    // application id.
                    _application_id = r._application_id.Value;
                    // Grouping relies on all rows of one application coming together; if they are
                    // interleaved, SetCell is called several times for the same application id.
                    if (current_id != _application_id)
                    {
                        if (current_cell != null)
                        {
                            // Flushes the finished cell under the previous application's id before
                            // the same Cell object is recycled for the next one. Example: ids 5,
                            // 5, 9 write one cell for 5 when 9 arrives, and the cell for 9 is
                            // written after the loop.
                            caller.Report.SetCell(tran, current_id, this.Parent.Identifier, base.Identifier, current_cell, caller);
                        }
                        else
                        {
                            current_cell = new Cell(cell_level_fields);
                        }
                        // Recycle runs on both paths, so a new cell and a reused cell start each
                        // application from the same state, with the rule's RAG reapplied.
                        current_cell.Recycle();
                        current_cell.RAG = base.rag;
                        current_id = _application_id;
                    }

                    micro_cell["filename"] = r._long_filename;
                    micro_cell["path"] = r._path;
                    micro_cell["version"] = r._version;
                    micro_cell["version_number"] = r._version_number;
                    micro_cell["filesize"] = r._filesize;

                    if (WithFixes)
                        base.StoreFixes(micro_cell, W2K8R2_WRP_Common.generate_fileremove_fixes(r._file, r._component));

                    current_cell.Add(micro_cell);
                }
                //insert last rule implementation
                caller.Report.SetCell(tran, current_id, this.Parent.Identifier, base.Identifier, current_cell, caller);
            }
        }
        #endregion


        public string OSFamily
        {
            get
            {
                return "Windows Server 2008 R2";
            }
        }

        private class MyView : View<MyView>
        {

            public string _file;
            public string _component;
            public string _long_filename;
            public string _version;
            public string _path;
            public Nullable<Int32> _application_id = null;
            public Nullable<Int64> _version_number = null;
            public Nullable<Int32> _filesize = null;

            public MyView() { }

            /// <summary>
            /// Columns are read by position in this fixed order: application id, file, component,
            /// long filename, version, version number, path, file size. The SQL must return exactly
            /// these types (int, string, string, string, string, bigint, string, int), or the casts
            /// throw.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView s = new MyView();
                int viewIndex = 0;
                s._application_id = aValues[viewIndex] == DBNull.Value ? default(Nullable<int>) : (int)aValues[viewIndex];
                s._file = aValues[++viewIndex] == DBNull.Value ? null : (string)aValues[viewIndex];
                s._component = aValues[++viewIndex] == DBNull.Value ? null : (string)aValues[viewIndex];
                s._long_filename = aValues[++viewIndex] == DBNull.Value ? null : (string)aValues[viewIndex];
                s._version = aValues[++viewIndex] == DBNull.Value ? null : (string)aValues[viewIndex];
                s._version_number = aValues[++viewIndex] == DBNull.Value ? default(Nullable<long>) : (long)aValues[viewIndex];
                s._path = aValues[++viewIndex] == DBNull.Value ? null : (string)aValues[viewIndex];
                s._filesize = aValues[++viewIndex] == DBNull.Value ? default(Nullable<int>) : (int)aValues[viewIndex];
                return s;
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

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller, string sql_resource)
            {
                // The command has to be created first, because the lines below configure it
                // through tran.Cmd.
                tran.CreateCommand();
                String sql_cmd = Resource.GetStringResource(sql_resource);
                // The placeholders are replaced as plain text, so the ID list string is inserted
                // into the SQL exactly as the caller supplies it.
                sql_cmd = sql_cmd.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql_cmd = sql_cmd.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = sql_cmd;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

        }

    }
}
