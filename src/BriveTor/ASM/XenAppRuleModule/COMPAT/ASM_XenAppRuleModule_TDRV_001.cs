/*
 * Finds driver INF files of a printer class among each application's stored files and reports them
 * together with the installed files they list. RetrieveBinaryView loads all stored file contents
 * for the caller's applications once and caches them on the caller. ProcessApplications decodes
 * and parses each INF with InfManager. For a printer-class INF it first reports the INF and its
 * catalog file. It then collects the file names from the INF and passes them to RetrieveEntries.
 * That method matches them against msi_file rows for the same application, and any matches are
 * added to the Cell and reported again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using System.Data;

namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    class TDRV_001 : RulePropertiesImplementation
    {
        public TDRV_001(RuleGroup rule_group) : base(rule_group) {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the rule; an empty array simply skips the loop.
            BinaryView[] bv = BinaryView.RetrieveBinaryView(tran, caller);
            if (bv == null) return;

            CellFields report_fields = new CellFields();
            Cell cell = null;
            CellFields fields = new CellFields();
            fields.Add("inf_file");
            fields.Add("filename");
            fields.Add("target_path");
            fields.Add("version"); 
            fields.Add("version_number", ValueTypeEnum.LONG);

            foreach (BinaryView v in bv)
            {
                // bOutput is reset for every row, so the first-output block below runs for each
                // printer-class INF.
                Boolean bOutput = false;

                StringBuilder files = new StringBuilder(bv.Length + 1);

                Boolean bFirst = true;
                // Read before the null-content check, so a NULL application ID throws even for
                // rows with no content.
                Int32 application_id = v._application_id.Value;
                if (v._binary == null) continue;

                // ASCII is only the fallback: byte-order-mark detection is on, so a UTF-8 or
                // UTF-16 BOM selects that encoding instead.
                String content = new System.IO.StreamReader(new System.IO.MemoryStream(v._binary), ASCIIEncoding.ASCII, true).ReadToEnd();
                InfManager infparser = new InfManager(content);
                infparser.BuildInf();
                if (infparser.ClassPrinterDrivers())
                {
                    // Recycles the shared Cell and reports one entry: the INF's name and its
                    // catalog file, with an empty path and version and version number 0.
                    if (!bOutput)
                    {
                        Microcell mc = new Microcell(fields);
                        bOutput = true;
                        if (cell == null)
                        {
                            cell = new Cell(report_fields);
                        }
                        cell.Recycle();
                        cell.RAG = this.rag;

                        mc["inf_file"] = v._filename;
                        mc["filename"] = infparser.GetCatalogFile();
                        mc["target_path"] = "";
                        mc["version"] = "";
                        mc["version_number"] = 0;
                        cell.Add(mc);

                        caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, cell, caller);
                    }
                    //  copy the file names over..
                    List<String> l_files = new List<string>();
                    // File names are gathered only when a DestinationDirs section exists;
                    // otherwise the list stays empty and the row ends at the length check below.
                    if (infparser.SectionExists("DestinationDirs"))
                    {
                        infparser.GetSourceDisksFiles(ref l_files);
                        infparser.GetCopyFiles(ref l_files);
                    }
                    foreach (String s in l_files)
                    {
                        // Empty names are skipped. Each kept name has its single quotes doubled
                        // and is wrapped in quotes, giving for example 'a.dll','it''s.sys' as a
                        // comma-separated SQL list.
                        if (s.Length == 0)
                            continue;

                        if (!bFirst)
                        {

                            files.Append(",'" + s.Replace("'", "''") + "'");
                        }
                        else
                        {

                            files.Append("'" + s.Replace("'", "''") + "'");
                            bFirst = false;
                        }
                    }

                }

                // Also taken by every INF that is not of a printer class, since only that branch
                // adds names.
                if (files.Length == 0) continue;


                // The application ID becomes text here and is placed directly in the WHERE clause.
                MyView[] myviews = MyView.RetrieveEntries(tran, caller, v._filename, application_id.ToString(), files.ToString());

                if (myviews == null) continue;
                if (myviews.Length  == 0) continue;

                Microcell mc1 = new Microcell(fields);
                Int32 current_application_id = Int32.MaxValue;
                // The Cell is not recycled here, so it still holds the catalog entry added above,
                // and the file rows are appended after it. The single Microcell mc1 is refilled
                // and added once per row.
                foreach (MyView x in myviews)
                {
                    if (cell == null)
                    {
                        cell = new Cell(report_fields);
                    }
                    cell.RAG = this.rag;

                    current_application_id = application_id;
                    mc1["inf_file"] = x._inf_file;
                    mc1["filename"] = x._file;
                    mc1["target_path"] = x._target_path;
                    mc1["version"] = x._version;
                    mc1["version_number"] = x._version_number;
                    cell.Add(mc1);
                }                

                // current_application_id is always set by this point, because the loop runs at
                // least once for a non-empty result.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        internal class BinaryView : View<BinaryView>
        {
            public String _filename;
            public Byte[] _binary;
            public String _target_path;
            public Int32? _application_id = null;
            public Int32? _fileinfo_id = null;
            public Int32? _filedata_id = null;

            public BinaryView() { }

            protected static BinaryView ObjectFactory(Object[] aValues)
            {
                BinaryView v = new BinaryView();
                Int32 nField = 0;

                // Columns by position: 0 application ID, 1 file-info ID, 2 file name, 3 content
                // bytes, 4 file-data ID, 5 target path. This order must match the SELECT in
                // BIN_VIEW.sql.
                v._application_id = aValues[nField] == System.DBNull.Value ? null : (Int32?)(Int32)aValues[nField];
                v._fileinfo_id = aValues[++nField] == System.DBNull.Value ? null : (Int32?)(Int32)aValues[nField];
                v._filename = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._binary = aValues[++nField] == System.DBNull.Value ? null : (Byte[])aValues[nField];
                v._filedata_id = aValues[++nField] == System.DBNull.Value ? null : (Int32?)(Int32)aValues[nField];
                v._target_path = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                return v;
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

            public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
            {
                // The lock makes concurrent callers wait, so only the first one runs the query and
                // the others read its cached result. Because it locks on the Type object, any
                // other code locking the same Type shares it.
                lock (typeof(BinaryView))
                {
                    String key = typeof(BinaryView[]).FullName;
                    BinaryView[] ret_val;
                    // The cache key is the array type's full name, so there is one cached entry
                    // per caller no matter which rule asks first.
                    if (caller.TryGetCachedData(key, out ret_val)) return ret_val;
                    tran.CreateCommand();

                    String SQL = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.BIN_VIEW.sql");
                    tran.Cmd.CommandText = SQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandType = CommandType.Text;

                    ret_val = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);

                    // The result is cached as returned, including a null or empty array, so later
                    // rules reuse it without querying again.
                    caller.CacheData(key, ret_val);
                    return ret_val;
                }
            }
        }

        internal class MyView : View<MyView>
        {
            public String _target_path = null;
            public String _version = null;
            public String _file = null;
            public String _inf_file = null;
            public Int32? _application_id = null;
            public Int64? _version_number = null;


            public MyView() { }

            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView v = new MyView();
                Int32 nField = 0;

                // Column positions follow the SELECT in RetrieveEntries: application ID, INF name,
                // long file name, target path, version, version number.
                v._application_id = aValues[0] == System.DBNull.Value ? null : (Int32?)(Int32)aValues[0];
                v._inf_file = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._file = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._target_path = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._version = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];

                v._version_number = aValues[++nField] == System.DBNull.Value ? null : (Int64?)(Int64)aValues[nField];
                return v;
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

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, String inf, String app_filter, String file_filter)
            {
                tran.CreateCommand();

                StringBuilder SQL = new StringBuilder(100);
                // The INF name is emitted as a quoted literal column with its quotes doubled;
                // String.Format turns a null argument into an empty string.
                SQL.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? null : inf.Replace("'", "''"));
                 
                SQL.Append("from [dbo].[msi_file] mf ");
                // Joins installed MSI files to stored file info by matching file hash.
                SQL.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");

                SQL.AppendFormat(" WHERE application_id = {0} ", app_filter);
                // file_filter is already a quoted, escaped list. The lower() on long_filename
                // means the match is case-sensitive against whatever case the listed names have.
                SQL.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter );
                tran.Cmd.CommandText = SQL.ToString();
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }


    }
}
