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
    /// <summary>
    /// Flags applications whose driver infs copy only unsigned 32 bit driver files; a second pass
    /// then lists those files per application.
    /// </summary>
    internal class DRVx64_002 : RulePropertiesImplementation
    {
        public DRVx64_002(RuleGroup rule_group) : base(rule_group) { }
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            UnsignedDriverPackage[] inf_dump = null;
           
            // If either query comes back null or empty, the rule ends with no cells.
            inf_dump = UnsignedDriverPackage.RetrieveUnsignedDriverPackages(tran, caller);
            if (inf_dump == null || inf_dump.Length == 0)
                return;

            UnsignedDriverFile[] dll_dump = UnsignedDriverFile.RetrieveUnsignedDriverFiles(tran, caller, UnsignedDriverFile.DRIVER_TYPE._32_BIT);
            if (dll_dump == null || dll_dump.Length == 0)
                return;


            CellFields cellFields = new CellFields();
            
            BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Cell cell = null;
            
            //Fields to use in the microcell.
            CellFields microcellFields = new CellFields();
            microcellFields.Add("inf_filename");
            microcellFields.Add("target_path");

            // One Microcell is refilled before every Add.
            Microcell microcell = new Microcell(microcellFields);

            StringBuilder sb = new StringBuilder((inf_dump.Length + 1) * 13);
            InfManager inf;
            List<string> list_src_files;
            // Driver file names per application id, gathered across all of its packages;
            // duplicates are kept.
            Dictionary<int,List<string>> map_app_id_to_drvfile = new Dictionary<int, List<string>>();
            //iterate through list of binaries and check for any driver references
            foreach (UnsignedDriverPackage inf_entry in inf_dump)
            {

                //Get the application_id of the binary
                int application_id = inf_entry._application_id.Value;
                // Reset for each package, so each qualifying package writes one cell.
                bool blCELL_WRITTEN = false;

                //Get a string representation of the inf file
                if (inf_entry._binary != null)
                {
                    // Decoded as ASCII unless a byte order mark names another encoding.
                    String s_inf = new System.IO.StreamReader(new System.IO.MemoryStream(inf_entry._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
                    //Instantiate for each inf file we need to check
                    inf = new InfManager(s_inf);
                    inf.BuildInf();
                    //Now we have the inf terminal interface where we can do a few checks
                    if (inf.IsDriver() == true)
                    {
                        //Get a list of src files
                        list_src_files = new List<string>();
                        if (inf.SectionExists("DestinationDirs"))
                        {
                            inf.GetSourceDisksFiles(ref list_src_files);
                            inf.GetCopyFiles(ref list_src_files);
                        }

                        List<string> file_with_drv = new List<string>();
                        foreach (var file in list_src_files)
                        {
                            var file_lower = file.ToLower();
                            // The extension is matched anywhere in the lower-cased name, so
                            // "X.SYS" and "x.sys.bak" both count.
                            if (file_lower.Contains(".drv") || file_lower.Contains(".sys") || file_lower.Contains(".vxd"))
                            {
                                file_with_drv.Add(file);
                            }
                        }

                        // A package counts only when it lists driver files and
                        // IsPackageWithOnlyUnsignedDrivers holds for the 32 bit driver type.
                        if (list_src_files.Count != 0 && file_with_drv.Count != 0 && UnsignedDriverFile.IsPackageWithOnlyUnsignedDrivers(tran, caller, application_id, file_with_drv, UnsignedDriverFile.DRIVER_TYPE._32_BIT))
                        {
                            foreach (var file in file_with_drv)
                            {
                                if (!map_app_id_to_drvfile.ContainsKey(application_id))
                                {
                                    map_app_id_to_drvfile.Add(application_id, new List<string>());
                                }
                                map_app_id_to_drvfile[application_id].Add(file);

                                // The first driver file writes the package's cell with the inf
                                // name and the fixed target " Driver Config File ".
                                if (!blCELL_WRITTEN)
                                {
                                    blCELL_WRITTEN = true;

                                    if (cell == null)
                                        cell = new Cell(cellFields);

                                    cell.Recycle();

                                    cell.RAG = rag;

                                    microcell["inf_filename"] = inf_entry._filename;
                                    microcell["target_path"] = " Driver Config File ";
                                    cell.Add(microcell);
                                    caller.Report.SetCell(tran, application_id, this.Parent.Identifier, this.Identifier, cell, caller);
                                }
                            }
                        }
                    }  //End of the IsDriver If
                } //Inf != null 
            }  //End of for each driver inf foreach
            // No package qualified, so there is nothing to list.
            if (map_app_id_to_drvfile.Count  == 0)
                return;

            {
                int tranId = Int32.MaxValue;
                cell = null;
                // Each key is distinct, so every application starts a new cell; its microcells
                // carry an empty inf name and one driver file each.
                foreach (var id in map_app_id_to_drvfile.Keys)
                {
                    
                    if (map_app_id_to_drvfile[id].Count > 0)
                    {

                        int currentId = id;
                        if (tranId != currentId)
                        {
                            if (cell != null)
                            {
                                //Close and write the cell for the previous changed
                                //application id.
                                caller.Report.SetCell(tran, tranId, this.Parent.Identifier, this.Identifier, cell, caller);
                            }
                            else
                                cell = new Cell(cellFields);

                            cell.Recycle();

                            cell.RAG = rag;
                            tranId = currentId;
                        }

                        foreach (var drvFile in map_app_id_to_drvfile[id])
                        {
                            microcell["inf_filename"] = "";
                            microcell["target_path"] = drvFile;
                            cell.Add(microcell);
                        }
                        caller.Report.SetCell(tran, tranId, this.Parent.Identifier, this.Identifier, cell, caller);
                    }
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
            /// number. DBNull becomes null.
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

                // {FILE_FILTER} receives app_filter as text, next to the caller's application ids.
                string sql = Resource.GetStringResource("BriveTor.ASM.ASM_64Bit.DRV.DRVx64_002.sql");

                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{FILE_FILTER}", app_filter.ToString());

                tran.Cmd.CommandText = sql;

                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);


            }

        }

    }

}
