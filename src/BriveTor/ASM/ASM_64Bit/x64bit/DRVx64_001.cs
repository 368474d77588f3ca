using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.drv;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ASM_64Bit.x64bit
{
    using RuleView = DRV_001.BinaryView;
    /// <summary>
    /// Reports each application that has an inf for which InfManager.ServiceKernelDriver() is true.
    /// It then lists the files those infs copy, as returned by the DRVx64_001 query.
    /// </summary>
    internal class DRVx64_001 : RulePropertiesImplementation
    {
        public DRVx64_001(RuleGroup rule_group) : base(rule_group) { }
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            RuleView[] inf_dump = null;
           
            // A null result ends the rule. An empty array skips the loop, so the filter stays
            // empty and the query is not run.
            inf_dump = RuleView.RetrieveBinaryView(tran, caller);
            if (inf_dump == null)
                return;

            CellFields cellFields = new CellFields();
            
            BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Cell cell = null;
            
            //Fields to use in the microcell.
            CellFields microcellFields = new CellFields();
            microcellFields.Add("inf_filename");
            microcellFields.Add("target_path");
          
            microcellFields.Add("version");

            // The version columns are filled only by the second query; microcells from the first
            // pass carry "" and 0.
            microcellFields.Add("version_number", ValueTypeEnum.Int64);

            // This is the initial capacity only, and the builder grows as needed; for 3 infs it
            // starts at (3 + 1) * 13 = 52 characters.
            StringBuilder sb = new StringBuilder((inf_dump.Length + 1) * 13);
            InfManager inf;
            List<string> list_src_files;
            // Shared across all infs, so the filter is one comma-separated list for every
            // application rather than one list per inf.
            bool first_item = true;

            //iterate through list of binaries and check for any driver references
            foreach (RuleView inf_entry in inf_dump)
            {
                // Reset for each inf, so each kernel-driver inf writes one cell for its
                // application.
                bool blCELL_WRITTEN = false;

                //Get the application_id of the binary
                int application_id = inf_entry._application_id.Value;

                //Get a string representation of the inf file
                if (inf_entry._binary != null)
                {
                    // Decoded as ASCII unless a byte order mark names another encoding; without a
                    // mark, bytes above 0x7F come out as '?'.
                    String s_inf = new System.IO.StreamReader(new System.IO.MemoryStream(inf_entry._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
                    //Instantiate for each inf file we need to check
                    inf = new InfManager(s_inf);
                    inf.BuildInf();
                    //Now we have the inf terminal interface where we can do a few checks
                    if (inf.ServiceKernelDriver() == true)
                    {
                        if (!blCELL_WRITTEN)
                        {
                            blCELL_WRITTEN = true;
                            //Create the micro cell
                            Microcell micro = new Microcell(microcellFields);

                            if (cell == null)
                                cell = new Cell(cellFields);

                            // The same Cell is reused for every write, so it is recycled before
                            // being filled again.
                            cell.Recycle();

                            cell.RAG = rag;

                            micro["inf_filename"] = inf_entry._filename;
                            micro["target_path"] = inf.GetCatalogFile();
                            micro["version"] = "";
                            micro["version_number"] = 0;
                            cell.Add(micro);
                            // Written once per inf, keyed by application id, group identifier and
                            // rule identifier.
                            caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }

                        //Get a list of src files
                        list_src_files = new List<string>();
                        // Only infs with a DestinationDirs section contribute file names;
                        // source-disk files are listed before copy files.
                        if (inf.SectionExists("DestinationDirs"))
                        {
                            inf.GetSourceDisksFiles(ref list_src_files);
                            inf.GetCopyFiles(ref list_src_files);
                        }

                        foreach (string str in list_src_files)
                        {

                            // Each name becomes a single-quoted literal with its quotes doubled,
                            // e.g. a'b.sys and c.sys give 'a''b.sys','c.sys'.
                            if (!first_item)
                                sb.Append(",'" + str.Replace("'", "''") + "'");
                            else
                            {
                                sb.Append("'" + str.Replace("'", "''") + "'");
                                first_item = false;
                            }
                        }
                    }  //End of the ServiceKernelDriver If
                } //Inf != null 
            }
            // No kernel-driver inf named any file, so the file query is not run.
            if (sb.Length == 0)
                return;

            // Cleared so the first query row creates a new cell. Otherwise it would write the last
            // inf cell under previous_id, which is still int.MaxValue.
            cell = null;
           
            {
                MyView[] application_dump = MyView.RetrieveEntries(tran, caller, sb.ToString());
                if (application_dump == null)
                    return;

                if (application_dump != null && application_dump.Length > 0)
                {
                    Microcell microcell = new Microcell(microcellFields);
                    // int.MaxValue marks that no group is open yet, so the first row opens a cell.
                    int previous_id = int.MaxValue;

                    foreach (MyView entry in application_dump)
                    {
                        int this_id = entry._application_id.Value;

                       

                        // Rows are grouped by consecutive application id. Rows for one application
                        // must arrive together, or that application is written more than once.
                        if (previous_id != this_id)
                        {
                            if (cell != null)
                            {
                                //Close and write the cell for the previous changed
                                //application id.
                                caller.Report.SetCell(tran, previous_id, this.Parent.Identifier, this.Identifier, cell, caller);
                            }
                            else
                                cell = new Cell(cellFields);

                            cell.Recycle();

                            cell.RAG = rag;

                            previous_id = this_id;
                        }

                        microcell["inf_filename"] = entry._inf_filename;
                        microcell["target_path"] = entry._target_path;
                        microcell["version"] = entry._version;
                        microcell["version_number"] = entry._version_number;
                        cell.Add(microcell);

                    }

                    // Writes the last group, which the loop never closes.
                    caller.Report.SetCell(tran, previous_id, this.Parent.Identifier, this.Identifier, cell, caller);
                }

            }

            
        }

        //Data class representing the results of the database query
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _inf_filename;
            public string _target_path;
            public string _version;
            public string _fname;
            public long? _version_number = null;
            
            /// <summary>
            /// Column order is fixed: application id, inf file name, target path, version, version
            /// number. DBNull becomes null. Each ++index in a test advances first, so the cast then
            /// reads that same slot.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView var = new MyView();

                int index = 0;
                var._application_id = (aValues[0] != System.DBNull.Value) ? (int?)aValues[0] : (int?)null;
                var._inf_filename = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                var._target_path = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                var._version = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                var._version_number = (aValues[++index] != System.DBNull.Value) ? (long?)aValues[index] : (long?)null;
               
                return var;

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

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, string app_filter)
            {
                tran.CreateCommand();

                // {APP_IDS} receives the caller's application id list as text. {FILENAMES}
                // receives the quoted list built in ProcessApplications.
                string sql = Resource.GetStringResource("BriveTor.ASM.ASM_64Bit.DRV.DRVx64_001.sql");

                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{FILENAMES}", app_filter.ToString());

                tran.Cmd.CommandText = sql;

                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);


            }

        }

    }

}
