/*
 * Reports, per application, Windows driver packages whose listed files all fall in the
 * unsigned-driver set, along with the matching installed file rows. ProcessApplications first
 * checks that unsigned packages and unsigned driver files exist. It then decodes each package's
 * INF bytes to text, parses them with InfManager, and gathers file names from the copy and
 * source-disk sections. When every gathered name passes the unsigned-only check, it writes one row
 * for the catalog file, then queries MyView for the package's file rows and writes them through
 * the same shared cell. BinaryView is a cached read of package binaries that W2K8R2_DRV_007 also
 * uses.
 */
using System;
using System.Text;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.drv;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    // Application Installs Windows Driver Package.  Installation success not verified during automated mass analysis.
    // We can only assume this specific driver will get installed on target
    internal class W2K8R2_DRV_001 : RulePropertiesImplementation
    {
        public W2K8R2_DRV_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Each package is handled on its own: its filter list and found flag are reset on every
        /// iteration, while cell_cache is created once and reused across all packages and both
        /// report steps.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {         
            UnsignedDriverPackage[] pkgs = UnsignedDriverPackage.RetrieveUnsignedDriverPackages(tran, caller);
            // With no unsigned packages there is nothing to check, so the rule writes no cells.
            if (pkgs == null || pkgs.Length == 0)
                return;

            // The file list only acts as a gate here: with no unsigned driver files of type
            // DRIVERS, the method stops before any package is parsed.
            UnsignedDriverFile[] files = UnsignedDriverFile.RetrieveUnsignedDriverFiles(tran, caller, UnsignedDriverFile.DRIVER_TYPE.DRIVERS);
            if (files == null || files.Length == 0)
                return;

            CellFields cell_fields = new CellFields();
            Cell cell_cache = null;

            // Column layout shared by the catalog row and the file rows; version_number is the
            // only column given a type (Int64), and it holds both the literal 0 and the long
            // values from MyView.
            CellFields myfields = new CellFields();
            myfields.Add("inf_file");
            myfields.Add("filename");
            myfields.Add("target_path");
            myfields.Add("version");
            myfields.Add("version_number", ValueTypeEnum.Int64);

            foreach (UnsignedDriverPackage pkg in pkgs)
            {
                bool found = false;
                // Holds the SQL IN-list for this package; the length argument is only an initial
                // capacity, and the builder grows as names are appended.
                StringBuilder filters = new StringBuilder(pkgs.Length + 1);
                bool first_filter_instance = true;
                // Value on a null nullable throws InvalidOperationException, so a package row
                // without an application id stops the rule here.
                int app_id = pkg._application_id.Value;
                if (pkg._binary != null)
                {
                    // The bytes are read as ASCII, but detectEncodingFromByteOrderMarks is true,
                    // so a UTF-8 or UTF-16 byte order mark at the start switches the decoding; in
                    // plain ASCII mode, bytes above 127 become '?'.
                    String val = new System.IO.StreamReader(new System.IO.MemoryStream(pkg._binary), Encoding.ASCII, true).ReadToEnd();

                    InfManager inf = new InfManager(val);
                    inf.BuildInf();
                    // install as service kernel driver
                    if (inf.IsDriver())
                    {
                        // collect files under DestinationDirs and SourceDisksFiles sections
                        List<String> file_names = new List<String>();
                        // Both name lists are gathered only when a DestinationDirs section exists;
                        // otherwise file_names stays empty, the check below fails, filters stays
                        // empty and the package yields no rows.
                        if (inf.SectionExists("DestinationDirs"))
                        {
                            inf.GetSourceDisksFiles(ref file_names);
                            inf.GetCopyFiles(ref file_names);
                        }
                        // Empty names are dropped so they never become '' entries in the IN-list
                        // or reach the unsigned-only check.
                        List<String> final_file_names = new List<string>();
                        foreach (String file_name in file_names)
                        {
                            if (file_name.Length != 0)
                                final_file_names.Add(file_name);
                        }
                        // ensure in fact that all files are unsigned (only one package with file will validate this statement
                        if (file_names.Count != 0 && final_file_names.Count != 0 && UnsignedDriverFile.IsPackageWithOnlyUnsignedDrivers(tran, caller, app_id, final_file_names, UnsignedDriverFile.DRIVER_TYPE.DRIVERS))
                        {
                            //  add filters only if it got all files only in unsigned group
                            foreach (String file_name in final_file_names)
                            {
                                // Builds a quoted, comma-separated list with single quotes
                                // doubled; for example, a.sys and o'k.cat give 'a.sys','o''k.cat'.
                                // first_filter_instance leaves out the comma before the first
                                // entry.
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
                            //  add only once referenced inf file 
                            if (found == false)
                            {
                                // found starts false for every package, so this block runs once
                                // for each package that passes the check. The row takes the
                                // package's file name as inf_file and the INF's catalog file as
                                // filename, with an empty path and version and a version_number of
                                // 0.
                                found = true;
                                Microcell mc = new Microcell(myfields);
                                if (cell_cache == null)
                                    cell_cache = new Cell(cell_fields);
                                // The cell is recycled before the catalog row is added, and the
                                // SetCell below writes it under this package's application id
                                // before the file rows are looked up.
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
                        }                                   
                    }
                    //  Add driver file, if any, limiting number of applications
                    if (filters.ToString().Length != 0)
                    {
                        // Reached only when the unsigned-only check passed, since filters stays
                        // empty otherwise. The package file name becomes the inf column value, and
                        // app_id is passed as text, so the query covers this one application.
                        MyView[] myviews = MyView.RetrieveEntries(tran, caller, pkg._filename, app_id.ToString(), filters.ToString());
                        if (myviews != null && myviews != null && myviews.Length > 0)
                        {
                            // One Microcell is refilled for every returned row and added to the
                            // cell after each fill.
                            Microcell mc = new Microcell(myfields);
                            // Starts at Int32.MaxValue and becomes app_id on the first row;
                            // because the array is non-empty here, the SetCell below receives
                            // app_id.
                            int current_app_to_check_unique_driver = Int32.MaxValue;
                            foreach (MyView view in myviews)
                            {
                                if (cell_cache == null)
                                    cell_cache = new Cell(cell_fields);
                                // No Recycle call comes before these adds, so the file rows are
                                // added to whatever the cell holds after the catalog step.
                                cell_cache.RAG = rag;
                                current_app_to_check_unique_driver = app_id;
                                mc["inf_file"] = view._inf_file;
                                mc["filename"] = view._file;
                                mc["target_path"] = view._target_path;
                                mc["version"] = view._version;
                                mc["version_number"] = view._version_number;
                                cell_cache.Add(mc);
                            }
                            // Writes once per package, after all its rows are added, under the
                            // same application id as the catalog row.
                            caller.Report.SetCell(tran, current_app_to_check_unique_driver, Parent.Identifier, Identifier, cell_cache, caller);
                        }                            
                    }
                }               
            }
        }
            
        /// <summary>
        /// Row type for the package-binary query; the SQL resource must return six columns in the
        /// order ObjectFactory reads them.
        /// </summary>
        internal class BinaryView : View<BinaryView>
        {
            public int? _application_id = null;
            public int? _fileinfo_id = null;
            public String _filename;
            public byte[] _binary;
            public int? _filedata_id;
            public String _target_path;

            public BinaryView()
                : base()
            { }

            #region ISchemaBinding Members
            /// <summary>
            /// Reads columns by position, with y advancing once per field, so adding a column means
            /// shifting every later read; DBNull becomes null for each field, and a non-null value
            /// of another type makes the cast throw.
            /// </summary>
            protected static BinaryView ObjectFactory(Object[] aValues)
            {
                BinaryView view_instance = new BinaryView();

                Int32 y = 0;

                view_instance._application_id = (aValues[y] == DBNull.Value) ? (int?)null : (Int32)aValues[y]; y++;
                view_instance._fileinfo_id = (aValues[y] == DBNull.Value) ? (int?)null : (Int32)aValues[y]; y++;
                view_instance._filename = (aValues[y] == DBNull.Value) ? (String)null : (String)aValues[y]; y++;
                view_instance._binary = (aValues[y] == DBNull.Value) ? (byte[])null : (byte[])aValues[y]; y++;
                view_instance._filedata_id = (int?)((aValues[y] == DBNull.Value) ? (int?)null : (int?)((Int32)aValues[y])); y++;
                view_instance._target_path = (aValues[y] == DBNull.Value) ? (String)null : (String)aValues[y]; y++;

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
            /// The lock on the type lets only one caller at a time check and fill the cache. The
            /// key is the array type's full name, so later calls for which caller finds that key,
            /// including those from W2K8R2_DRV_007, return the stored array without querying.
            /// </summary>
            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                BinaryView[] view;
                lock (typeof(BinaryView))
                {
                    // See if its is already in the cache
                    String key = typeof(BinaryView[]).FullName;
                    if (caller.TryGetCachedData(key, out view))
                        return view;

                    // Not in the cache so retrieve from the DB
                    tran.CreateCommand();
                    String sub_sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.BIN_VIEW.sql");
                    // {APP_IDS} is replaced as plain text with caller.ApplicationIDs, so the query
                    // covers the applications of the current run.
                    tran.Cmd.CommandText = sub_sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    view = BinaryView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);

                    // Add to cache so avaiable for future calls at the same or higher level of aggregation
                    caller.CacheData(key, view);
                
                    // Return return result set
                    return view;
                }
            }
            #endregion
       }

        /// <summary>
        /// Row type for the per-package file query in RetrieveEntries; position 1 holds the quoted
        /// INF name literal from the SELECT, not a table column.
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
            /// <summary>
            /// Positions 0 to 5 follow the SELECT list in RetrieveEntries; version_number must
            /// arrive as a 64-bit value, or the long cast throws.
            /// </summary>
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
            /// Builds the SQL text directly: inf becomes a quoted literal with single quotes
            /// doubled, app_filter is placed unquoted after application_id =, and file_filter must
            /// already be a quoted, comma-separated list such as 'a.sys','b.cat'.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, String inf, String app_filter, String file_filter)
            {
                tran.CreateCommand();
                StringBuilder str = new StringBuilder(100);
                // A null inf is passed on as null, which AppendFormat renders as an empty string,
                // giving the literal ''.
                str.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? inf : inf.Replace("'", "''"));
                str.Append("from [dbo].[msi_file] mf ");
                // The inner join on file hash keeps only msi_file rows whose hash also appears in
                // asm_fileinfo.
                str.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                str.AppendFormat(" WHERE application_id = {0} ", app_filter);
                // Rows are matched on the lowercased long_filename and returned ordered by
                // application_id.
                str.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);
                tran.Cmd.CommandText = str.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
    }   
}
