/*
 * Flags applications whose INF packages are both kernel service drivers and printer drivers,
 * listing the catalog file and the matching installed files. ProcessApplications reads
 * W2K8R2_DRV_001.BinaryView, so the package binaries come from the cached query that rule also
 * uses. Each package's bytes are decoded and parsed with InfManager. A passing package gets one
 * catalog row written at once, and its file names then become a SQL IN-list that MyView queries
 * for rows under the same application id. There is no unsigned-only check here, so every non-empty
 * file name of a passing package is queried.
 */
using System;
using System.Text;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    // Driver Will not be installed in Windows Server 2008 R2 x64
    // This rule flags such drivers
    internal class W2K8R2_DRV_007 : RulePropertiesImplementation
    {
        public W2K8R2_DRV_007(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {         
            // find applicatins(msi files) with kernel services and printer drivers     
            W2K8R2_DRV_001.BinaryView[] info = W2K8R2_DRV_001.BinaryView.RetrieveBinaryView(tran, caller); // capture all reported msi tables relevant for particular diagnostic run 
            // Only null ends the method early; an empty array just skips the loop and writes no
            // cells.
            if (info == null)
                return;

            CellFields cell_fields = new CellFields();
            Cell cell_cache = null;

            // Same five-column layout as W2K8R2_DRV_001, so both rules report rows of the same
            // shape.
            CellFields myfields = new CellFields();
            myfields.Add("inf_file");
            myfields.Add("filename");
            myfields.Add("target_path");
            myfields.Add("version");
            myfields.Add("version_number", ValueTypeEnum.Int64);

            foreach (W2K8R2_DRV_001.BinaryView pkg in info)
            {
                bool found = false;
                // Per-package IN-list; the capacity argument, the package count plus one, is only
                // a starting size.
                StringBuilder filters = new StringBuilder(info.Length + 1);
                bool first_filter_instance = true;
                // A package row with a null application id throws InvalidOperationException here.
                int app_id = pkg._application_id.Value;
                if (pkg._binary != null)
                {
                    // ASCII decoding with byte order mark detection: a leading UTF-8 or UTF-16
                    // mark overrides ASCII.
                    String val = new System.IO.StreamReader(new System.IO.MemoryStream(pkg._binary), Encoding.ASCII, true).ReadToEnd();

                    InfManager inf = new InfManager(val);
                    inf.BuildInf();
                    // install as service kernel driver AND printer driver
                    if (inf.ServiceKernelDriver() && inf.ClassPrinterDrivers())
                    {
                        // found is reset for each package, so the catalog row is written at most
                        // once per passing package, before its files are known; a package with no
                        // listed files still gets this row.
                        if (found == false)
                        {
                            found = true;
                            Microcell mc = new Microcell(myfields);
                            if (cell_cache == null)
                                cell_cache = new Cell(cell_fields);
                            // Recycle runs before the add, and SetCell writes the single catalog
                            // row under app_id.
                            cell_cache.Recycle();
                            cell_cache.RAG = rag;
                            mc["inf_file"] = pkg._filename;
                            mc["filename"] = inf.GetCatalogFile();
                            mc["target_path"] = "";
                            mc["version"] = "";
                            mc["version_number"] = 0;
                            cell_cache.Add(mc);
                            caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell_cache, caller);
                        }
                        // collect files under DestinationDirs and SourceDisksFiles sections
                        List<String> file_names = new List<String>();
                        // Without a DestinationDirs section, file_names and filters stay empty,
                        // and the file query below is skipped.
                        if (inf.SectionExists("DestinationDirs"))
                        {
                            inf.GetSourceDisksFiles(ref file_names);
                            inf.GetCopyFiles(ref file_names);
                        }
                        //  add filters
                        foreach (String file_name in file_names)
                        {
                            // Empty names are skipped; the rest are quoted with single quotes
                            // doubled and joined by commas, so x.sys and p'r.dll give
                            // 'x.sys','p''r.dll'.
                            if (file_name.Length != 0)
                            {
                                if (first_filter_instance == false)
                                {
                                    filters.Append(",'" + file_name.Replace("'", "''") + "'");
                                }
                                else
                                {
                                    filters.Append("'" + file_name.Replace("'", "''") + "'");
                                    first_filter_instance = false;
                                }
                            }
                        }
                    }
                    //  Add driver file, if any, limiting number of applications
                    if (filters.ToString().Length != 0)
                    {
                        // Reached only for packages that passed the driver test and listed at
                        // least one file; app_id as text limits the query to this application.
                        MyView[] myviews = MyView.RetrieveEntries(tran, caller, pkg._filename, app_id.ToString(), filters.ToString());
                        if (myviews != null && myviews != null && myviews.Length > 0)
                        {
                            // A single Microcell is refilled for each row and added each time; the
                            // cell is not recycled first, so the rows go into what it holds after
                            // the catalog step.
                            Microcell mc = new Microcell(myfields);
                            // Becomes app_id on the first row, so the SetCell below receives
                            // app_id whenever myviews is non-empty.
                            int current_app_to_check_unique_driver = Int32.MaxValue;
                            foreach (MyView view in myviews)
                            {
                                if (cell_cache == null)
                                    cell_cache = new Cell(cell_fields);
                                cell_cache.RAG = rag;
                                current_app_to_check_unique_driver = app_id;
                                mc["inf_file"] = view._inf_file;
                                mc["filename"] = view._file;
                                mc["target_path"] = view._target_path;
                                mc["version"] = view._version;
                                mc["version_number"] = view._version_number;
                                cell_cache.Add(mc);
                            }
                            caller.Report.SetCell(tran, current_app_to_check_unique_driver, Parent.Identifier, Identifier, cell_cache, caller);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same shape and SQL as W2K8R2_DRV_001.MyView; position 1 is the quoted INF name literal,
        /// and the reads are positional, so the SELECT order must match.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public String _target_path;
            public String _version;
            public String _file;
            public String _inf_file;
            public long? _version_number = null;

            public MyView()
                : base()
            { }

            #region ISchemaBinding Members
            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView view_instance = new MyView();

                view_instance._application_id = (aValues[0] == DBNull.Value) ? (int?)null : (Int32)aValues[0];
                view_instance._inf_file = (aValues[1] == DBNull.Value) ? (String)null : (String)aValues[1];
                view_instance._file = (aValues[2] == DBNull.Value) ? (String)null : (String)aValues[2];
                view_instance._target_path = (aValues[3] == DBNull.Value) ? (String)null : (String)aValues[3];
                view_instance._version = (aValues[4] == DBNull.Value) ? (String)null : (String)aValues[4];
                view_instance._version_number = (long?)((aValues[5] == DBNull.Value) ? (long?)null : (long?)((long)aValues[5]));



                return view_instance;
            }

            protected static void BindParams(Transaction aTran)
            {
                // nothing to bind
            }

            protected override void Marshal(Transaction aTran)
            {
                // Nothing to marshal
            }

            protected override void Unmarshal(Transaction aTran)
            {
                // Nothing to unmarshal
            }
            #endregion

            #region Retrieval Functions
            /// <summary>
            /// inf becomes a quoted literal (a null renders as empty), app_filter is inserted
            /// unquoted, and file_filter must already be a quoted, comma-separated list. Only rows
            /// whose hash is in asm_fileinfo and whose lowercased name is in the list come back,
            /// ordered by application_id.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, String inf, String app_filter, String file_filter)
            {
                tran.CreateCommand();
                StringBuilder str = new StringBuilder(100);
                str.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? inf : inf.Replace("'", "''"));
                str.Append("from [dbo].[msi_file] mf ");
                str.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                str.AppendFormat(" WHERE application_id = {0} ", app_filter);
                str.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);
                tran.Cmd.CommandText = str.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
    }
}
