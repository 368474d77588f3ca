/*
 * Reports kernel-driver INF files and the driver binaries they install. For each INF blob returned
 * by VDRV_003.BinaryView, the code decodes the text, parses it with InfManager and, when the INF
 * declares a kernel-driver service, first reports a row holding the INF's catalog file. It then
 * gathers the file names listed under SourceDisksFiles and CopyFiles and passes them to a second
 * query over msi_file joined to asm_fileinfo. The matching file rows are reported for the same
 * application. A single Cell is created lazily and shared by every item and both SetCell calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    [AppVVersion(AppVVersion.AppV_5)]
    internal class VDRV_004 : RulePropertiesImplementation
    {
        public VDRV_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Key method of the Rule. This is called once per Application (App-V 4.x) or Package (App-V 5)
        /// for each Applicable Rule.  The results are stored in the supplied results cache
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            VDRV_003.BinaryView[] data = VDRV_003.BinaryView.RetrieveBinaryView(tran, caller);

            if (data == null)
            {
                return;
            }

            CellFields headers = new CellFields();

            Cell cell = null;

            CellFields microcell_headers = new CellFields();
            microcell_headers.Add("inf_file");
            microcell_headers.Add("filename");
            microcell_headers.Add("target_path");
            microcell_headers.Add("version");
            microcell_headers.Add("version_number", ValueTypeEnum.NUMERIC);

            foreach (VDRV_003.BinaryView item in data)
            {
                // Reset for every item, so each kernel-driver INF renders its own catalog row.
                bool kernel_filter_already_rendered = false;

                // Holds the quoted, comma-separated file list for this item only; the argument is
                // just an initial capacity.
                StringBuilder sb = new StringBuilder(data.Length + 1);
                bool first_sb_value = true;

                Int32 app_id = item._application_id.Value;

                if (item._binary != null)
                {
                    // Bytes are decoded as ASCII unless a byte order mark is present, in which
                    // case StreamReader switches to the encoding the mark indicates.
                    String inf = new System.IO.StreamReader(new System.IO.MemoryStream(item._binary), System.Text.Encoding.ASCII, true).ReadToEnd();

                    InfManager _inf = new InfManager(inf);
                    // BuildInf must run before any of the section queries below.
                    _inf.BuildInf();

                    if (_inf.ServiceKernelDriver() == true)
                    {
                        if (kernel_filter_already_rendered == false)
                        {
                            kernel_filter_already_rendered = true;

                            // This is a driver so render it!
                            Microcell microcell = new Microcell(microcell_headers);

                            if (cell == null)
                            {
                                // first cell so create it
                                cell = new Cell(headers);
                            }

                            // The cell is reset only here, so the second SetCell for this item
                            // carries this catalog row followed by the file rows.
                            cell.Recycle();
                            cell.RAG = this.rag;

                            // kernel driver
                            microcell["inf_file"] = item._filename;
                            // The filename column holds the catalog file; path and version stay
                            // blank and version_number is 0 so the numeric column always has a
                            // value.
                            microcell["filename"] = _inf.GetCatalogFile();
                            microcell["target_path"] = "";
                            microcell["version"] = "";
                            microcell["version_number"] = 0;

                            cell.Add(microcell);

                            // The catalog row is reported at once, under the item's own
                            // application id.
                            caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell, caller);
                        }

                        List<string> data_items = new List<string>();
                        // Files are collected only when a DestinationDirs section exists;
                        // SourceDisksFiles names come first and CopyFiles names are appended to
                        // the same list, so a name may appear twice, which the IN list below
                        // tolerates.
                        if (_inf.SectionExists(InfDefaultInstallSection.DestinationDirs.ToString()))
                        {
                            _inf.GetSourceDisksFiles(ref data_items);
                            _inf.GetCopyFiles(ref data_items);
                        }

                        // Builds an SQL IN list while skipping empty names and doubling embedded
                        // quotes: a.sys and o'b.dll become 'a.sys','o''b.dll'. The names keep
                        // their case, while the query lowercases only the column side.
                        foreach (String file in data_items)
                        {
                            if (file.Length > 0)
                            {
                                if (first_sb_value == false)
                                {
                                    sb.Append(",'" + file.Replace("'", "''") + "'");
                                }
                                else
                                {
                                    sb.Append("'" + file.Replace("'", "''") + "'");
                                    first_sb_value = false;
                                }
                            }
                        }
                    }

                    // Queries only when at least one file name was collected, which can only
                    // happen inside the kernel-driver branch.
                    if (sb.ToString().Length > 0)
                    {
                        MyView[] driver_data = MyView.RetrieveEntries(tran, caller, item._filename, app_id.ToString(), sb.ToString());
                        if (driver_data != null && driver_data != null && driver_data.Length > 0)
                        {
                            Microcell microcell = new Microcell(microcell_headers);

                            int current_app_id = app_id;

                            foreach (MyView view in driver_data)
                            {
                                if (cell == null)
                                {
                                    // first cell in new app_id group so create it
                                    cell = new Cell(headers);
                                }

                                // The cell is not recycled here, so these rows are appended after
                                // the catalog row already in it.
                                cell.RAG = this.rag;

                                current_app_id = app_id;

                                microcell["inf_file"] = view._inf_file;
                                microcell["filename"] = view._file;
                                microcell["target_path"] = view._target_path;
                                microcell["version"] = view._version;
                                microcell["version_number"] = view._version_number;

                                cell.Add(microcell);
                            }

                            // Reports the same Cell a second time under the same application id,
                            // now holding the catalog row and all matched files.
                            caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
                        }
                    }
                }

            } // end first loop
        }

        /// <summary>
        /// Defines the View on the database driving this rule.  
        /// This class also provides the ObjectFactory() method for creating instances from
        /// DataReader rows.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public String _target_path;
            public String _version;
            public long? _version_number = null;
            public String _file;
            public String _inf_file;

            public MyView()
            {
            }

            #region Static

            /// <summary>
            /// Column order follows the SELECT in RetrieveEntries: id, the INF name literal, long
            /// filename, target path, version text, numeric version.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int i = 0;

                result._application_id = aValues[0] == DBNull.Value ? (int?)null : (int)aValues[0];
                result._inf_file = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._file = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];

                return result;
            }

            protected static void BindParams(Transaction aTran)
            {
            }

            // uitlity functions.
            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            // Custom retrieval function
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string inf, string app_filter, string file_filter)
            {
                // reset transaction
                tran.CreateCommand();

                // Doubles quotes so the name can sit inside a SQL literal. A null name is passed
                // on, and AppendFormat writes null as an empty string, giving ''.
                string safe_inf = inf != null ? inf.Replace("'", "''") : inf;

                // build sql cmd
                StringBuilder sql = new StringBuilder(100);
                // The INF name is selected as a constant column so that every returned row carries
                // it.
                sql.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", safe_inf);
                sql.Append("from [dbo].[msi_file] mf ");
                // The inner join keeps only msi_file rows whose file_hash has a matching
                // asm_fileinfo hash.
                sql.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                // app_filter is inserted unquoted, so it must be a numeric id string.
                sql.AppendFormat(" WHERE application_id = {0} ", app_filter);
                // file_filter must already be a quoted, comma-separated list such as
                // 'a.sys','b.dll'; an empty string would produce IN (), which the caller avoids by
                // checking the list length first.
                sql.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);

                tran.Cmd.CommandText = sql.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

            #endregion
        }
    }
}
