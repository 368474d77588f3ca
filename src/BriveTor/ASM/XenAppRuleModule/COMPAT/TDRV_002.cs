/*
 * Flags applications whose INF files declare USB-class drivers and lists the files those INFs
 * install. For each binary record from TDRV_001.BinaryView, the INF text is parsed by InfManager.
 * When InfManager reports USB drivers, a cell holding one row for the INF and its catalog file is
 * set for that application. The file names from the INF's source-disk and copy-file sections are
 * then turned into a quoted SQL list. MyView.RetrieveEntries looks these names up in the MSI file
 * table for the same application, and the matching rows are added to the cell, which is set again.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;


namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    class TDRV_002 : RulePropertiesImplementation
    {
        public TDRV_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            TDRV_001.BinaryView[] entries = TDRV_001.BinaryView.RetrieveBinaryView(tran, caller);
            // A null array ends the rule with nothing written.
            if (entries == null)
                return;


            // cell_fields gets no fields, and cell is created lazily on first use and then shared
            // by every later view.
            CellFields cell_fields = new CellFields();
            Cell cell = null;

            // Both the INF header row and the file rows use this five-field layout; only
            // version_number is given a type, LongType.
            CellFields inf_microcell_fields = new CellFields();
            inf_microcell_fields.Add("inf_file");
            inf_microcell_fields.Add("filename");
            inf_microcell_fields.Add("target_path");
            inf_microcell_fields.Add("version");
            inf_microcell_fields.Add("version_number", ValueTypeEnum.LongType);

            foreach (TDRV_001.BinaryView view in entries)
            {
                // Reset for every view, so each INF that reports USB drivers gets its own header
                // row.
                bool has_drivers = false;

                // sb collects this view's SQL IN list, and bFirst decides whether a comma precedes
                // the next entry.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(entries.Length + 1);
                bool bFirst = true;
                int app_id = (int)view._application_id;

                if (view._binary != null)
                {                   
                    // The INF is stored as bytes and decoded as ASCII; with Encoding.ASCII any
                    // byte above 127 becomes '?'.
                    string data = System.Text.Encoding.ASCII.GetString(view._binary);
                    BriveTor.ASM.Common.RuleModules.InfManager mgr = new BriveTor.ASM.Common.RuleModules.InfManager(data);
                    mgr.BuildInf();

                    // if the inf has the GetClass usb drivers list, then proceed to find the files that are associated with the flagged inf file. 
                    if (mgr.ClassUSBDrivers())
                    {
                        if (!has_drivers)
                        {
                            has_drivers = true;
                            Microcell inf_microcell = new Microcell(inf_microcell_fields);
                            if (cell == null)
                            {
                                cell = new Cell(cell_fields);
                            }

                        
                            // The cell object is shared across views, so it is recycled and given
                            // the rule's rag before this view's header row is added.
                            cell.Recycle();

                            cell.RAG = rag;

                            {
                                // The header row names the INF and its catalog file; target_path
                                // and version are blank and version_number is 0 because the row
                                // describes no installed file.
                                inf_microcell["inf_file"] = view._filename;
                                inf_microcell["filename"] = mgr.GetCatalogFile();
                                inf_microcell["target_path"] = "";
                                inf_microcell["version"] = "";
                                inf_microcell["version_number"] = 0;

                                cell.Add(inf_microcell);
                            }

                            // Sets the cell with just the header row; if matching files are found
                            // below, the cell is set again for the same app_id.
                            caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell, caller);
                        }


                        List<string> file_list = new List<string>();

                        // Files are collected only when the INF has a DestinationDirs section;
                        // otherwise file_list, and therefore sb, stay empty and no lookup query
                        // runs.
                        if (mgr.SectionExists("DestinationDirs"))
                        {
                            //CopyFiles section of inf document
                            //that identifies the files that are copied
                            mgr.GetSourceDisksFiles(ref file_list);
                            mgr.GetCopyFiles(ref file_list);
                        }

                        foreach (string item in file_list)
                        {
                            // Empty names are skipped and single quotes are doubled, e.g.
                            // file_list ["a.sys", "", "o'b.dll"] yields 'a.sys','o''b.dll'.
                            if (item.Length != 0)
                            {
                                if (!bFirst)
                                {
                                    sb.Append(",'" + item.Replace("'", "''") + "'");
                                }
                                else
                                {
                                    sb.Append("'" + item.Replace("'", "''") + "'");
                                    bFirst = false;
                                }
                            }

                        }
                    }

                    // sb is filled only inside the USB-driver branch, so reaching the lookup also
                    // means a header row was already written for this view.
                    if (sb.ToString().Length != 0)
                    {
                        //using a file filter, use SQL to only get the records that are actually from the inf's claimed files
                        TDRV_002.MyView[] items = TDRV_002.MyView.RetrieveEntries(tran, caller, view._filename, app_id.ToString(), sb.ToString());

                        if (items != null)
                        {
                            if ((items != null) && (items.Length > 0))
                            {

                                // A single Microcell instance is refilled for each result row and
                                // passed to cell.Add.
                                Microcell microcell = new Microcell(inf_microcell_fields);

                                int application_id = int.MaxValue;

                                foreach (TDRV_002.MyView item in items)
                                {
                                    if (cell == null)
                                    {
                                        cell = new Cell(cell_fields);
                                    }


                                    cell.RAG = rag;


                                    // Every iteration assigns app_id, so after a non-empty loop
                                    // application_id equals app_id and the SetCell below targets
                                    // the same application as the header row.
                                    application_id = app_id;

                                    microcell["inf_file"] = item._inf_file;
                                    microcell["filename"] = item._file;
                                    microcell["target_path"] = item._target_path;
                                    microcell["version"] = item._version;
                                    microcell["version_number"] = item._version_number;

                                    // Unlike the header branch, this path does not recycle the
                                    // cell, so these rows are added to a cell that already holds
                                    // the header row.
                                    cell.Add(microcell);

                                }

                                caller.Report.SetCell(tran, application_id, Parent.Identifier, Identifier, cell, caller);

                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Holds one row of the MSI file lookup made by RetrieveEntries.
        /// </summary>
        internal class MyView : View<MyView>
        {
            // Attributes

            public int? _application_id = null;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _file;
            public string _inf_file;
            


            public MyView()
            {
            }

            /// <summary>
            /// Reads a row by position: 0 application_id, 1 the INF name constant, 2 long_filename,
            /// 3 target_path, 4 version, 5 version_number, matching the SELECT order. DBNull
            /// becomes null, and any other value must be boxed as exactly int or long, because
            /// unboxing to int? or long? throws InvalidCastException otherwise.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                view._application_id    = (aValues[0] != System.DBNull.Value) ? (int?)aValues[0] : null;
                view._inf_file          = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._file              = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._target_path       = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._version           = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                view._version_number    = (aValues[++i] != System.DBNull.Value) ? (long?)aValues[i] : null;

                return view;
            }

            /// <summary>
            /// Nothing is bound here, because RetrieveEntries writes every value directly into the
            /// command text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            /*
             * Retrieves information about the source file, with the inf_file from the model.  
             * SQL syntax provided - inf_file, application_id, file filter are inserted to match
             * Returns an array of the resultset views.
             */
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string inf, string app_filter, string file_filter)
            {
                tran.CreateCommand();
                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);

                // The INF name is selected as a constant column with its quotes doubled, so every
                // row carries it as its inf_file; a null name becomes an empty string.
                sb.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", (inf ?? "").Replace("'", "''"));
                sb.Append("from [dbo].[msi_file] mf ");
                // The inner join keeps only MSI files whose file_hash matches an asm_fileinfo
                // record.
                sb.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                // app_filter and file_filter are inserted as given; file_filter must be a
                // non-empty, already-quoted list such as 'a.sys','b.dll', because an empty IN ()
                // is invalid SQL.
                sb.AppendFormat(" WHERE application_id = {0} ", app_filter);
                sb.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);

                tran.Cmd.CommandText = sb.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs the command with the caller's progress callback and poll interval, and
                // returns the rows ordered by application_id.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

        }
    }
}
