/*
 * Reports INF driver packages that InfManager flags as installing a kernel driver service, plus
 * entries for the files those packages list. It first reuses BinaryView rows from the 16-bit
 * driver rule and decodes each stored binary as INF text. For each flagged INF it sets a one-entry
 * cell with the INF name and its catalog file. File names listed in those INFs are gathered across
 * all applications into one quoted, comma-separated SQL list. RetrieveEntries feeds that list and
 * the application ids into a resource query, and the returned rows are grouped by runs of equal
 * application id into further cells.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    internal class W2K8R2_DRVx64_001 : RulePropertiesImplementation
    {
        public W2K8R2_DRVx64_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // The binary rows come from another rule's nested view; this method reads its
            // _application_id, _binary and _filename fields.
            BriveTor.ASM.Win2008R2.x16bit8R2.W2K8R2_x16bit_DRV_001.BinaryView[] bin_views = BriveTor.ASM.Win2008R2.x16bit8R2.W2K8R2_x16bit_DRV_001.BinaryView.RetrieveBinaryView(tran, caller);

            if (bin_views == null) return;

            //We need to declare the cell fields first
            CellFields cell_fields = new CellFields(); //Columns of the report
            Cell cell = null;

            //We need to declare the microcell fields
            CellFields microcell_fields = new CellFields();
            microcell_fields.Add("inf_filename");
            microcell_fields.Add("target_path");
            microcell_fields.Add("version");
            microcell_fields.Add("version_number", ValueTypeEnum.Int64);

            // The capacity is only a starting guess of 13 characters per binary plus one; the
            // builder grows as needed.
            StringBuilder filenames = new StringBuilder((bin_views.Length + 1) * 13);
            InfManager inf;
            // first_time spans all binaries and applications, so the comma separator is decided
            // for the whole combined list, not per application.
            bool first_time = true;
            foreach (BriveTor.ASM.Win2008R2.x16bit8R2.W2K8R2_x16bit_DRV_001.BinaryView b in bin_views)
            {
                // This flag is reset for every binary, so each qualifying INF gets its own summary
                // cell below.
                bool first_time_per_driver = false;
                int current_id = b._application_id.Value;
                if (b._binary != null)
                {
                    //We need to parse the binary as an Inf File
                    string str = new StreamReader(new MemoryStream(b._binary), Encoding.ASCII, true).ReadToEnd();

                    inf = new InfManager(str);
                    inf.BuildInf();
                    // Binaries that are null, or whose INF is not flagged as a kernel driver
                    // service, add neither a cell nor file names.
                    if (inf.ServiceKernelDriver())
                    {
                        if (!first_time_per_driver)
                        {
                            first_time_per_driver = true;
                            Microcell mc = new Microcell(microcell_fields);
                            // The entry is the INF name, with its catalog file as target path, an
                            // empty version and 0 as version number; Recycle runs on the shared
                            // Cell object before each use.
                            if (cell == null)
                            {
                                cell = new Cell(cell_fields);
                            }
                            cell.Recycle();
                            cell.RAG = rag;

                            mc["inf_filename"] = b._filename;
                            mc["target_path"] = inf.GetCatalogFile();
                            mc["version"] = "";
                            mc["version_number"] = 0;
                            cell.Add(mc);

                            caller.Report.SetCell(tran, current_id,
                                ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        List<string> filenames_in_inf = new List<string>();
                        // Names are gathered only when the INF has a DestinationDirs section;
                        // source-disk entries go into the list first, then copy-file entries.
                        if (inf.SectionExists("DestinationDirs"))
                        {
                            inf.GetSourceDisksFiles(ref filenames_in_inf);
                            inf.GetCopyFiles(ref filenames_in_inf);
                        }
                        foreach (string s in filenames_in_inf)
                        {
                            // Single quotes inside a name are doubled for SQL, so dev'x.sys
                            // becomes 'dev''x.sys'. Every name after the first overall is preceded
                            // by a comma, giving 'a.sys','b.dll'.
                            if (!first_time)
                            {
                                filenames.Append(",'" + s.Replace("'", "''") + "'");
                            }
                            else
                            {
                                filenames.Append("'" + s.Replace("'", "''") + "'");
                                first_time = false;
                            }
                        }
                    }
                }
            }
            // When no names were collected, the second query is not run and only the summary cells
            // set above remain.
            if (filenames.Length == 0)
                return;
            MyView[] views = MyView.RetrieveEntries(tran, caller, filenames.ToString());
            if (views == null) return;

            if (views != null && views.Length > 0)
            {
                //We need to declare the microcell fields
                Microcell mc = new Microcell(microcell_fields);

                int current_id = Int32.MaxValue;
                int applicationId;

                //This is what we populate, finally
                foreach (MyView v in views)
                {

                    applicationId = v._application_id.Value;

                    //Check to see if we have changed over to the next application id
                    if (current_id != applicationId)
                    {
                        // The extra current_id check matters because cell may already exist from
                        // the summary pass; without it the first row would set a cell for id
                        // Int32.MaxValue. On the first row the else branch creates a fresh Cell
                        // instead.
                        if (cell != null && current_id != Int32.MaxValue)
                        {
                            caller.Report.SetCell(tran, current_id,
                                ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }
                        cell.Recycle();
                        cell.RAG = rag;
                        current_id = applicationId;
                    }

                    //Load up the microcell with values from the db row
                    mc["inf_filename"] = v._inf_filename;
                    mc["target_path"] = v._target_path;
                    mc["version"] = v._version;
                    mc["version_number"] = v._version_number;
                    cell.Add(mc);
                }
                //This last cell wouldn't have been added, so we add it here...
                caller.Report.SetCell(tran, current_id,
                    ((Identity)Parent).Identifier, Identifier, cell, caller);
            }

        }

        #region Nested type: MyView
        internal class MyView : View<MyView>
        {
            public string _inf_filename = null;
            public string _target_path = null;
            public string _version = null;
            public String _fname;
            public int? _application_id = null;
            public long? _version_number = null;

            public MyView()
            {
            }

            // This is called for each row of a result set
            protected static MyView ObjectFactory(object[] aValues)
            {
                // The columns have the same positional layout as the 32-bit rule's view: 0
                // application id, 1 INF file name, 2 target path, 3 version, 4 version number.
                // DBNull maps to null, and ++i moves to the next column before each read.
                MyView newMyView = new MyView();
                int i = 0;
                newMyView._application_id = aValues[0] == DBNull.Value ? (int?)null : (int)aValues[0];
                newMyView._inf_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                newMyView._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                newMyView._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                newMyView._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];
                return newMyView;
            }

            // Mandatory method definition
            protected static void BindParams(Transaction aTran)
            {

            }

            // Part of marshalling the Param properties in and out of the DB.
            protected override void Marshal(Transaction aTran)
            {

            }

            // Part of marshalling the Param properties in and out of the DB.
            protected override void Unmarshal(Transaction aTran)
            {

            }

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, String app_filter)
            {
                tran.CreateCommand();
                String stored_proc_text =
                    Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.DRVx64_001.sql");
                stored_proc_text = stored_proc_text.Replace("{APP_IDS}", caller.ApplicationIDs);
                // app_filter must already be the quoted, comma-separated list built in
                // ProcessApplications, because it replaces {FILENAMES} in the query text
                // unchanged.
                stored_proc_text = stored_proc_text.Replace("{FILENAMES}", app_filter.ToString()); 
                tran.Cmd.CommandText = stored_proc_text;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran,
                    caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
