/*
 * For each binary returned by DRV_001.BinaryView.RetrieveBinaryView, the bytes are read as INF
 * text and parsed by InfManager. When the INF is both a kernel-driver service and in the
 * printer-driver class, a first microcell naming the INF and its catalog file is written to that
 * application's report cell. The INF's listed files are then joined into a quoted list, and
 * MyView.RetrieveEntries uses it to fetch matching msi_file rows for the same application. Each
 * match is added as a further microcell, and the cell is written again.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.VistaModule.DRV;


namespace BriveTor.ASM.VistaModule.DRV
{
    class DRV_007 : RulePropertiesImplementation
    {
        public DRV_007(RuleGroup rule_group) : base(rule_group) {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result means there is nothing to examine, so no cells are written at all.
            DRV_001.BinaryView[] bv = DRV_001.BinaryView.RetrieveBinaryView(tran, caller);
            if (bv == null) return;

            // The cell itself is built with no columns of its own; every reported value goes into
            // microcells laid out by microcols.
            CellFields cols = new CellFields();
            Cell cell = null;

            CellFields microcols = new CellFields();
            microcols.Add("inf_file");
            microcols.Add("filename");
            microcols.Add("target_path");
            microcols.Add("version");
            // Typed as Int64 so it can hold the long? version number read into MyView.
            microcols.Add("version_number", ValueTypeEnum.Int64);

            InfManager inf;

            foreach (DRV_001.BinaryView b in bv)
            {
                bool filesfound = false;

                // Collects the comma-separated, single-quoted file names for the SQL IN list. It
                // is rebuilt for every binary row, so names never leak between INFs.
                StringBuilder files = new StringBuilder(bv.Length + 1);
                bool firstmatch = true;

                int application_id = b._application_id.Value;

                if (b._binary != null)
                {
                    // With detectEncodingFromByteOrderMarks set to true, a byte order mark at the
                    // start of the binary overrides the ASCII default.
                    string infContent = new System.IO.StreamReader(new System.IO.MemoryStream(b._binary), Encoding.ASCII, true).ReadToEnd();
                    inf = new InfManager(infContent);
                    inf.BuildInf();

                    // Both tests must pass. Otherwise files stays empty and the msi lookup below
                    // is skipped for this row.
                    if ((inf.ServiceKernelDriver() == true) &&
                        (inf.ClassPrinterDrivers() == true))
                    {
                        // filesfound is reset to false for each row, so this branch runs exactly
                        // once per matching INF.
                        if (filesfound == false)
                        {
                            filesfound = true;
                            Microcell mc = new Microcell(microcols);
                            if (cell == null)
                                cell = new Cell(cols);

                            // A single Cell instance is shared across all rows, so Recycle is
                            // called on it before the INF entry is added.
                            cell.Recycle();
                            cell.RAG = this.rag;
                            mc["inf_file"] = b._filename;
                            mc["filename"] = inf.GetCatalogFile(); 
                            // Blank target path and version, together with version number 0, mark
                            // this entry as coming from the INF itself rather than from msi_file.
                            mc["target_path"] = "";
                            mc["version"] = "";
                            mc["version_number"] = 0;
                            cell.Add(mc);
                            caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        List<string> filelist = new List<string>();
                        // File names are gathered only when the INF has a DestinationDirs section;
                        // without it filelist stays empty and no query is run.
                        if (inf.SectionExists("DestinationDirs") == true)
                        {
                            inf.GetSourceDisksFiles(ref filelist);
                            inf.GetCopyFiles(ref filelist);
                        }
                        foreach (string e in filelist)
                        {
                            // Empty names are skipped so that no empty '' entry enters the IN
                            // list.
                            if (e.Length == 0) continue;
                            if (firstmatch == false)
                            {
                                // Embedded quotes are doubled for the SQL literal. For example,
                                // a.sys followed by o'k.dll builds 'a.sys','o''k.dll'.
                                files.Append(",'" + e.Replace("'", "''") + "'");
                            }
                            else
                            {
                                files.Append("'" + e.Replace("'", "''") + "'");
                                firstmatch = false;
                            }
                        }
                    }
                    // iterate msi files.
                    if (files.ToString().Length > 0)
                    {
                        // The INF filename is echoed back in every returned row, and the query is
                        // limited to this one application id.
                        MyView[] mv = DRV_007.MyView.RetrieveEntries(tran, caller, b._filename, application_id.ToString(), files.ToString());
                        if ((mv != null) && (mv != null) && (mv.Length > 0))
                        {
                            Microcell mc = new Microcell(microcols);
                            // Inside the loop this is overwritten with the current application_id,
                            // so SetCell below reports under this row's application.
                            int previous_application_ID = int.MaxValue;

                            foreach (MyView exe in mv)
                            {
                                if (cell == null)
                                    cell = new Cell(cols);

                                cell.RAG = this.rag;
                                previous_application_ID = application_id;
                                // The same Microcell is reused for every match; its values are
                                // overwritten before each Add.
                                mc["inf_file"] = exe._inf_file;
                                mc["filename"] = exe._file;
                                mc["target_path"] = exe._target_path;
                                mc["version"] = exe._version;
                                mc["version_number"] = exe._version_number;
                                cell.Add(mc);
                            }
                            caller.Report.SetCell(tran, previous_application_ID, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One row of the msi_file and asm_fileinfo join. Fields are filled by ObjectFactory in the
        /// column order of the SELECT built in RetrieveEntries.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _target_path;
            public long? _version_number = default(long?);
            public string _version;
            public string _file;
            public string _inf_file;

            public MyView() { }

            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView mv = new MyView();
                int index = 0;

                // Index 0 is application_id, and each ++index steps to the next column: INF name,
                // long filename, target path, version, version number. DBNull becomes null in
                // every field.
                mv._application_id = aValues[index] == DBNull.Value ? null : new int?((Int32)aValues[0]);
                mv._inf_file = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._file = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._target_path = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._version = aValues[++index] == DBNull.Value ? null : (System.String)aValues[index];
                mv._version_number = aValues[++index] == DBNull.Value ? null : new long?((Int64)aValues[index]);

                return mv;
            }

            /// <summary>
            /// The query text carries its values inline, so there are no parameters to bind.
            /// </summary>
            protected static new void BindParams(Transaction aTran)
            {
            }

            /// <summary>
            /// Rows are only read, so there is nothing to write back.
            /// </summary>
            protected override void Marshal(Transaction aTran)
            {}

            protected override void Unmarshal(Transaction aTran)
            {}

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string inf, string app_filter, string file_filter)
            {
                tran.CreateCommand();

                StringBuilder sql = new StringBuilder(100);

                // The INF name is placed in the SELECT as a quoted literal column, with quotes
                // doubled, so each result row carries it into _inf_file.
                sql.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? null : inf.Replace("'", "''"));
                sql.Append("from [dbo].[msi_file] mf ");
                // The inner join keeps only msi files whose hash also has an asm_fileinfo record.
                sql.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                sql.AppendFormat(" WHERE application_id = {0} ", app_filter);
                sql.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);

                tran.Cmd.CommandText = sql.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Hands the caller's SQL-executing callback and poll interval to the View helper,
                // which returns the rows as a MyView array.
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
