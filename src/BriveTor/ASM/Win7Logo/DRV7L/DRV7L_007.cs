/*
 * Checks driver INF files for each application. Each stored binary is parsed as INF text, and only
 * INFs that pass both the kernel-driver service check and the printer class check are reported.
 * For such an INF, a row naming its catalog file is written first. Then the files the INF copies
 * are looked up among the application's installed files and appended as more rows.
 * W7_DRV_001.BinaryView supplies the bytes, InfManager parses them and lists the files, and MyView
 * runs the lookup. One Cell is shared across the loop and is sent to the report twice: once with
 * the catalog row, and again with any matched file rows added.
 */
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System;

namespace BriveTor.ASM.Win7Logo.DRV7L
{
    class W7_DRV_007 : RulePropertiesImplementation
    {
        public W7_DRV_007(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the rule with nothing reported; an empty array just skips the
            // loop.
            W7_DRV_001.BinaryView[] binary_files = W7_DRV_001.BinaryView.RetrieveBinaryView (tran, caller);
            if (binary_files == null) return;

            // No fields are ever added to catalog_cell_fields; catalog_cell is created on first
            // use and then reused for every binary in the loop.
            CellFields catalog_cell_fields = new CellFields();
            Cell catalog_cell = null;

            CellFields file_fields = new CellFields();
            file_fields.Add("inf_file");
            file_fields.Add("filename");
            file_fields.Add("target_path");
            file_fields.Add("version");
            file_fields.Add("version_number", ValueTypeEnum.Long);

            foreach (W7_DRV_001.BinaryView v in binary_files)
            {
                int application_id;
                bool found_cat = false;

                // str holds the quoted, comma-separated file names for one binary and is rebuilt
                // on each pass, so names from one INF never reach another application's query.
                StringBuilder str = new StringBuilder(binary_files.Length + 1);
                bool isFirst = true;
                // Value throws InvalidOperationException if the row has no application id.
                application_id = v._application_id.Value;

                // Rows without binary content yield nothing. With its last argument true, the
                // reader below lets a byte-order mark override ASCII, so an INF that starts with a
                // mark, such as UTF-16, is still decoded.
                if (v._binary != null)
                {
                    // convert bytes to text and then build the Inf class
                    string file_content = new System.IO.StreamReader(new System.IO.MemoryStream(v._binary), Encoding.ASCII, true).ReadToEnd();
                    InfManager inf = new InfManager(file_content);
                    inf.BuildInf();

                    // If either check fails, str stays empty and the lookup below is skipped, so
                    // the INF produces no rows.
                    if (inf.ServiceKernelDriver() && inf.ClassPrinterDrivers())
                    {
                        if (found_cat == false)
                        {
                            found_cat = true;
                            Microcell microcell = new Microcell(file_fields);

                            if (catalog_cell == null)
                            {
                                catalog_cell = new Cell(catalog_cell_fields); 
                            }

                            // Recycle runs before the catalog row is added, and the file-row
                            // branch below does not call it again, so the file rows follow the
                            // catalog row in the same cell.
                            catalog_cell.Recycle();
                            catalog_cell.RAG = rag;

                            microcell["inf_file"] = v._filename;
                            microcell["filename"] = inf.GetCatalogFile();
                            microcell["target_path"] = "";
                            microcell["version"] = "";
                            // The catalog row has no install location or version, so those columns
                            // are blank and version_number is 0.
                            microcell["version_number"] = 0;

                            catalog_cell.Add(microcell);

                            // The catalog row is reported before the file query runs, so it is
                            // kept even when no copied file matches.
                            caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, catalog_cell, caller);
                        }

                        List<string> file_list = new List<string>();

                        // Both calls append to one list, so a name found in both sections appears
                        // twice in the IN list, which does not change which rows match.
                        if  (inf.SectionExists("DestinationDirs"))
                        {
                            inf.GetSourceDisksFiles(ref file_list);
                            inf.GetCopyFiles (ref file_list);
                        }

                        // Example: the names a.sys, an empty name and o'b.dll give
                        // 'a.sys','o''b.dll'. Empty names are dropped and single quotes are
                        // doubled so the text can sit inside the SQL IN clause.
                        foreach (string file_name in file_list)
                        {
                            if (file_name.Length > 0)
                            {
                                if (!isFirst)
                                {
                                    str.Append(",'" + file_name.Replace("'", "''") + "'");
                                }
                                else
                                {
                                    str.Append("'" + file_name.Replace("'", "''") + "'");
                                    isFirst = false;
                                }
                            }
                        }
                    }
                    if (str.ToString().Length > 0)
                    {
                        // The INF's own file name is passed in so that each returned row carries
                        // it as its inf_file value.
                        MyView[] entries = MyView.RetrieveEntries(tran, caller, v._filename, application_id.ToString(), str.ToString());

                        if (entries != null)
                        {
                            if (entries != null && entries.Length > 0)
                            {
                                Microcell microcell = new Microcell(file_fields);
                                int prev = int.MaxValue;

                                foreach (MyView p in entries)
                                {
                                    if (catalog_cell == null)
                                    {
                                        catalog_cell = new Cell(catalog_cell_fields);    
                                    }

                                    catalog_cell.RAG = rag;
                                    // prev only carries the id to the SetCell after the loop;
                                    // every row here belongs to application_id.
                                    prev = application_id;

                                    microcell["inf_file"] = p._inf_file;
                                    microcell["filename"] = p._file;
                                    microcell["target_path"] = p._target_path;
                                    microcell["version"] = p._version;
                                    microcell["version_number"] = p._version_number;

                                    catalog_cell.Add(microcell);
                                }

                                // The same cell is reported a second time, now holding the catalog
                                // row followed by every matched file row.
                                caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, catalog_cell, caller);
                            }
                        }
                    }
                }
            }
        }

        #region Inner Class MyView

        internal class MyView : View<MyView>
        {
            #region Columns

            public int?      _application_id     = null;
            public string    _target_path;
            public string    _version;
            public string    _file;
            public string    _inf_file;
            public long?     _version_number;


            #endregion

            #region MarshalByValue Methods

            /// <summary>
            /// Reads the row by position: 0 application_id, 1 the literal INF name, 2
            /// long_filename, 3 target_path, 4 version, 5 version_number. DBNull becomes null, and
            /// the SELECT in RetrieveEntries must keep this order.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int ordinal = 0;

                view._application_id = aValues[0] != DBNull.Value ? (System.Int32?) aValues[0] : null;
                view._inf_file = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._file = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._target_path = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._version = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._version_number = aValues[++ordinal] != DBNull.Value ? (System.Int64?)aValues[ordinal] : null;
                
                return view;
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
            #endregion

            #region Generated 'Finder' Methods

            /// <summary>
            /// Builds literal SQL text. inf is escaped here by doubling quotes, while app_filter
            /// and file_filter are inserted unchanged, so file_filter must arrive already quoted
            /// and escaped, as ProcessApplications prepares it.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string inf, string app_filter, string file_filter)
            {
                tran.CreateCommand();
            
                StringBuilder sb = new StringBuilder(100);
                // A null inf formats as an empty string, so the second column becomes ''.
                sb.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? null : inf.Replace("'", "''"));
                sb.Append("from [dbo].[msi_file] mf ");
                // The inner join keeps only msi_file rows whose file_hash has a matching
                // asm_fileinfo hash.
                sb.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                sb.AppendFormat(" WHERE application_id = {0} ", app_filter);
                sb.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);
                tran.Cmd.CommandText = sb.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        }
    #endregion
    }
}
