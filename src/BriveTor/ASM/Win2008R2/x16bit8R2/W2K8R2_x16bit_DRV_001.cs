/*
 * Reports 16-bit driver packages whose driver files are all unsigned. ProcessApplications first
 * returns early unless unsigned driver packages and unsigned 16-bit driver files both exist. It
 * then parses each package's INF content to collect the file names the INF copies. Packages that
 * pass the unsigned-only check get a row naming the INF and its catalog file, plus one row per
 * matching installed file found through MyView. Both kinds of row go into one shared Cell that is
 * written to the report per application. BinaryView is a cached read-only view of stored file
 * content; MyView builds its own SQL from the collected file names.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.drv;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;
using System;
using System.Collections.Generic;
using System.Text;


namespace BriveTor.ASM.Win2008R2.x16bit8R2
{
    /// <summary>
    /// Rule whose report cells list, per application, the INF and files of packages that contain
    /// only unsigned 16-bit drivers.
    /// </summary>
    class W2K8R2_x16bit_DRV_001: RulePropertiesImplementation
    {
        public W2K8R2_x16bit_DRV_001(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Runs the whole check for the applications selected by caller, writing results through
        /// caller.Report.SetCell.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            UnsignedDriverPackage[] packages = UnsignedDriverPackage.RetrieveUnsignedDriverPackages(tran, caller);

            if (packages == null || packages.Length == 0)
                return;

            // The method also stops when no unsigned 16-bit driver file rows exist, even if
            // packages were found.
            UnsignedDriverFile[] files = UnsignedDriverFile.RetrieveUnsignedDriverFiles(tran, caller, UnsignedDriverFile.DRIVER_TYPE.DRIVER_16BIT);

            if (files == null || files.Length == 0)
                return;

            // inf_cell is created lazily and reused for every package, so rows are written through
            // one Cell instance.
            CellFields inf_fields = new CellFields();
            Cell inf_cell = null;
            // Five columns per row; version_number is the only non-text column.
            CellFields drv_fields = new CellFields();
            drv_fields.Add("inf_file");
            drv_fields.Add("filename");
            drv_fields.Add("target_path");
            drv_fields.Add("version");
            drv_fields.Add("version_number", ValueTypeEnum.Int64);
            foreach (UnsignedDriverPackage package in packages)
            {
                bool has_driver = false;
                // The filter is a comma-separated list of quoted SQL string literals, built only
                // from this package's files.
                StringBuilder filterBuilder = new StringBuilder(packages.Length + 1);
                bool first_entry = true;

                // Nullable.Value throws InvalidOperationException if the package row has no
                // application id.
                int app_id = package._application_id.Value;

                if (package._binary != null)
                {
                    // The stored INF bytes are decoded as ASCII unless a byte order mark selects
                    // another encoding.
                    String strInfContents = new System.IO.StreamReader(new System.IO.MemoryStream(package._binary), System.Text.Encoding.ASCII, true).ReadToEnd();

                    // BuildInf must run before any of the query calls on mgr.
                    InfManager mgr = new InfManager(strInfContents);
                    mgr.BuildInf();

                    if (mgr.IsDriver())
                    {
                        List<string> driverFiles = new List<string>();

                        // File names are collected only when a DestinationDirs section exists, so
                        // an INF without one yields an empty list and the package is skipped.
                        if (mgr.SectionExists("DestinationDirs"))
                        {
                            mgr.GetSourceDisksFiles(ref driverFiles);
                            mgr.GetCopyFiles(ref driverFiles);
                        }

                        // d2 keeps only non-empty names, so a list holding just blank entries is
                        // treated like an empty one.
                        List<string> d2 = new List<string>();
                        foreach (string f in driverFiles)
                        {
                            if (f.Length == 0)
                                continue;
                            d2.Add(f);
                        }

                        // Skips the package unless it has named files and the lookup reports that
                        // all of them are unsigned 16-bit drivers for this application.
                        if ((driverFiles.Count == 0) || ((d2.Count == 0)) || (UnsignedDriverFile.IsPackageWithOnlyUnsignedDrivers(tran, caller, app_id, d2, UnsignedDriverFile.DRIVER_TYPE.DRIVER_16BIT) == false))
                            continue;

                        // Single quotes are doubled for SQL literals, so the files a.sys and
                        // o'b.drv produce 'a.sys','o''b.drv'.
                        foreach (String inf_file in d2)
                        {
                            if (first_entry == false)
                            {
                                filterBuilder.Append(",'" + inf_file.Replace("'", "''") + "'");
                            }
                            else
                            {
                                filterBuilder.Append("'" + inf_file.Replace("'", "''") + "'");
                                first_entry = false;
                            }
                        }

                        // Adds one summary row for the package: the INF's own file name, its
                        // catalog file, blank path and version, and version number 0.
                        if (has_driver == false)
                        {
                            has_driver = true;
                            Microcell microcell = new Microcell(drv_fields);
   
                            // Recycle is called before the row is added, so the cell is reset for
                            // this package before the summary row goes in.
                            if (inf_cell == null)
                                inf_cell = new Cell(inf_fields);
                            inf_cell.Recycle();
                            inf_cell.RAG = this.rag;
                            microcell["inf_file"] = package._filename;
                            microcell["filename"] = mgr.GetCatalogFile();
                            microcell["target_path"] = "";
                            microcell["version"] = "";
                            microcell["version_number"] = 0;
                            inf_cell.Add(microcell);
                            // Writes the summary cell at once, before the installed-file rows are
                            // looked up.
                            caller.Report.SetCell(tran, app_id, ((Identity)this.Parent).Identifier, this.Identifier, inf_cell, caller);
                        }
                    }

                    // The filter is non-empty only when the package passed the checks above, so
                    // MyView is queried only for qualifying packages.
                    if (filterBuilder.ToString().Length != 0)
                    {
                        // The application id goes into the SQL text as its decimal string, and the
                        // filter becomes the IN list.
                        MyView[] entries = MyView.RetrieveEntries(tran, caller, package._filename, app_id.ToString(), filterBuilder.ToString());
                        if (entries != null)
                        {
                            if (entries != null && entries.Length > 0)
                            {
                                Microcell microcell = new Microcell(drv_fields);
                                // last_id starts at Int32.MaxValue but is set to app_id on the
                                // first row; the cell is written only when at least one entry
                                // exists.
                                int last_id = Int32.MaxValue;
                                foreach (MyView f in entries)
                                {
                                    if (inf_cell == null)
                                        inf_cell = new Cell(inf_fields);
                                    // No Recycle call here, so the entry rows are added to the
                                    // same cell that already carries the summary row.
                                    inf_cell.RAG = this.rag;
                                    last_id = app_id;
                                    microcell["inf_file"] = f._inf_file;
                                    microcell["filename"] = f._file;
                                    microcell["target_path"] = f._target_path;
                                    microcell["version"] = f._version;
                                    microcell["version_number"] = f._version_number;
                                    inf_cell.Add(microcell);
                                }
                                // Writes the cell again for the same application, now with the
                                // installed-file rows added.
                                caller.Report.SetCell(tran, last_id, ((Identity)this.Parent).Identifier, this.Identifier, inf_cell, caller);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Read-only view of stored file content; rows map columns in the order application id,
        /// file info id, file name, binary, file data id, target path.
        /// </summary>
        internal class BinaryView : View<BinaryView>
        {
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public string _filename = null;
            public byte[] _binary = null;
            public int? _filedata_id = null;
            public string _target_path = null;

            /// <summary>
            /// Naked constructor
            /// </summary>
            public BinaryView()
            {
                return;
            }

            /// <summary>
            /// Each ++idx advances before the read, so columns 0 to 5 are read in order; DBNull
            /// becomes null, and the (int) unboxing requires int column values.
            /// </summary>
            protected static BinaryView ObjectFactory(Object[] aValues)
            {
                int idx = 0;

                BinaryView vw = new BinaryView();
                vw._application_id = (aValues[idx] == System.DBNull.Value) ? (int?)null : (int)aValues[idx];
                vw._fileinfo_id = (aValues[++idx] == System.DBNull.Value) ? (int?)null : (int)aValues[idx];
                vw._filename = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];
                vw._binary = (aValues[++idx] == System.DBNull.Value) ? (Byte[])null : (Byte[])aValues[idx];
                vw._filedata_id = (int?)((aValues[++idx] == System.DBNull.Value) ? (int?)null : (int)aValues[idx]);
                vw._target_path = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];

                return vw;
            }

            /// <summary>
            /// No parameters are bound; every value is placed directly in the SQL text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                //
                // This is a read-only view
                //
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                //
                // This is a read-only view
                //
                return;
            }
            /// <summary>
            /// Returns the rows for all of caller's applications, running the query at most once
            /// per cache key held by caller.
            /// </summary>
            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                BinaryView[] arr;

                // The cache check and the query run under one lock, so concurrent callers wait for
                // the first result instead of querying again.
                lock (typeof(BinaryView))
                {
                    String strKey = typeof(BinaryView[]).FullName;
                    // Check cache
                    if (caller.TryGetCachedData(strKey, out arr))
                    {
                        return arr;
                    }

                    tran.CreateCommand();
                    string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.x16bit.BIN_VIEW.sql");
                    // The {APP_IDS} placeholder in the embedded SQL is replaced with
                    // caller.ApplicationIDs as text.
                    tran.Cmd.CommandText = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    arr = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);

                    // The array is stored under the full name of BinaryView[], so later calls for
                    // the same caller return this array.
                    caller.CacheData(strKey, arr);

                    return arr;
                }
             }
        }

        /// <summary>
        /// Read-only view of installed files; column 1 holds the INF name placed in the query as a
        /// literal.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _inf_file = null;
            public string _file = null;
            public string _target_path = null;
            public string _version = null;
            public long? _version_number = null;
            
            public MyView()
            {
                return;
            }
            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView vw = new MyView();
                int idx = 0;
                
                vw._application_id = (int?)((aValues[0] == System.DBNull.Value) ? (int?)null : (int)aValues[0]);       
                vw._inf_file = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];
                vw._file = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];   
                vw._target_path = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx]; 
                vw._version = (aValues[++idx] == System.DBNull.Value) ? (String)null : (String)aValues[idx];
                // The (long) unboxing expects the version number column to hold 64-bit values.
                vw._version_number = (long?)((aValues[++idx] == System.DBNull.Value) ? (long?)null : (long)aValues[idx]);
            
                return vw;
            }

            protected static void BindParams(Transaction aTran)
            {
                return;
            }

            protected override void Marshal(Transaction aTran)
            {
                //
                // This is a read-only view
                //
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                //
                // This is a read-only view
                //
                return;
            }

            /// <summary>
            /// Lists installed files of one application whose lowercased long filename appears in
            /// file_filter, tagging each row with the INF name.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string inf, string app_filter, string file_filter)
            {
                tran.CreateCommand();

                StringBuilder bldr = new StringBuilder(100);
                // A null inf is formatted as an empty string, so the second column is then the
                // literal ''.
                bldr.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? null : inf.Replace("'", "''"));
                bldr.Append("from [dbo].[msi_file] mf ");
                bldr.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");

                // app_filter is inserted unquoted, so it must be a numeric id string.
                bldr.AppendFormat(" WHERE application_id = {0} ", app_filter);
                // The IN list is compared with lower(long_filename), so a file name in the filter
                // matches only if it is all lowercase.
                bldr.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);

                tran.Cmd.CommandText = bldr.ToString();     
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
