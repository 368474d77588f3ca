/*
 * Reports x64 driver packages that IsPackageWithOnlyUnsignedDrivers accepts, and lists their
 * driver files per application. UnsignedDriverPackage and UnsignedDriverFile supply the candidate
 * packages and files. Each package binary is decoded as INF text, and its listed files are
 * filtered down to driver extensions. A package that passes gets a summary cell at once, and its
 * driver files are collected in a dictionary keyed by application id. A second pass then sets one
 * cell per application listing every collected driver file.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.drv;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    internal class W2K8R2_DRVx64_002 : RulePropertiesImplementation
    {
        public W2K8R2_DRVx64_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            UnsignedDriverPackage[] unsignedPackages = UnsignedDriverPackage.RetrieveUnsignedDriverPackages(tran, caller);
            if (unsignedPackages == null || unsignedPackages.Length == 0)
                return;
            // The unsigned x64 file list is only tested for emptiness here; if it is empty, no
            // package is examined.
            UnsignedDriverFile[] unsignedFiles = UnsignedDriverFile.RetrieveUnsignedDriverFiles(tran, caller, UnsignedDriverFile.DRIVER_TYPE.x64);
            if (unsignedFiles == null || unsignedFiles.Length == 0)
                return;

            //We need to declare the cell fields first
            CellFields cell_fields = new CellFields(); //Columns of the report
            Cell cell = null;
            //We need to declare the microcell fields
            CellFields microcell_fields = new CellFields();
            microcell_fields.Add("inf_filename");
            microcell_fields.Add("target_path");
            Microcell microcell = new Microcell(microcell_fields);

            // Maps an application id to the driver file names of each of its qualifying packages,
            // in the order found; a file named by two packages appears twice.
            Dictionary<int, List<string>> results = new Dictionary<int,List<string>>();
            int current_id;
            foreach (UnsignedDriverPackage unsignedPkg in unsignedPackages)
            {
                current_id = unsignedPkg._application_id.Value;


                bool first_time_driver_package = false;
                // A package without a stored binary, or whose INF is not a driver according to
                // IsDriver, is skipped without any cell.
                if (unsignedPkg._binary == null)
                {
                    continue;
                }
                // The binary is read as ASCII unless a byte-order mark names another encoding.
                string str = new StreamReader(new MemoryStream(unsignedPkg._binary), Encoding.ASCII, true).ReadToEnd();
                InfManager inf = new InfManager(str);
                inf.BuildInf();

                if (inf.IsDriver() == false)
                {
                    continue;
                }

                List<string> filenames_in_inf = new List<string>();
                // Without a DestinationDirs section the file list stays empty, so the check
                // further down skips the package.
                if (inf.SectionExists("DestinationDirs"))
                {
                    inf.GetSourceDisksFiles(ref filenames_in_inf);
                    inf.GetCopyFiles(ref filenames_in_inf);
                }

                List<string> driver_files = new List<string>();

                foreach (string s in filenames_in_inf)
                {
                    // Extensions match case-insensitively and as substrings anywhere in the name:
                    // DRIVER.SYS and mouse.vxd count, and so does old.sys.bak. The original
                    // spelling s is what gets stored.
                    string driver_file = s.ToLower();

                    if (driver_file.Contains(".drv") || driver_file.Contains(".sys")
                        || driver_file.Contains(".vxd"))
                    {
                        driver_files.Add(s);
                    }
                }

                // A package is reported only if it lists files, at least one of them is a driver
                // file, and IsPackageWithOnlyUnsignedDrivers returns true for this application id
                // and driver list. Short-circuiting means that database check runs only when there
                // are driver files to pass.
                if (filenames_in_inf.Count==0 
                    || driver_files.Count==0
                    || !UnsignedDriverFile.IsPackageWithOnlyUnsignedDrivers(tran, caller, current_id, driver_files, UnsignedDriverFile.DRIVER_TYPE.x64))
                {
                    continue;
                }

                foreach (string s in driver_files)
                {
                    if(!results.ContainsKey(current_id))
                    {
                        results.Add(current_id, new List<string> ());
                    }
                    results[current_id].Add(s);
                }

                // The summary entry names the package INF and uses the fixed label " Driver Config
                // File ", spaces included, as its target path. It is set right away, before any
                // file entries exist.
                if (!first_time_driver_package)
                {
                    first_time_driver_package = true;
                    if (cell == null)
                    {
                        cell = new Cell(cell_fields);
                    }
                    cell.Recycle();
                    cell.RAG = rag;

                    microcell["inf_filename"] = unsignedPkg._filename;
                    microcell["target_path"] = " Driver Config File ";
                    cell.Add(microcell);

                    caller.Report.SetCell(tran, current_id,
                        ((Identity)Parent).Identifier, Identifier, cell, caller);
                }
            }

            if (results.Count == 0)
                return;
            int id = Int32.MaxValue;
            // Dictionary keys are unique, so each application is visited once; a Dictionary's
            // enumeration order is not defined, so cells may be set in any application order.
            foreach (int app_id in results.Keys)
            {
                if(results[app_id].Count>0)
                {
                    current_id = app_id;
                    if (id != current_id)
                    {
                        if (cell == null)
                        {
                            cell = new Cell(cell_fields);
                        }
                        cell.Recycle();
                        cell.RAG = rag;
                        id = current_id;
                    }
                    

                        // Each collected file becomes one entry with an empty INF name and the
                        // file as target path; a.sys and b.sys for id 12 give one cell with two
                        // entries, set for id 12.
                        foreach (string s in results[app_id])
                        {
                            microcell["inf_filename"] = "";
                            microcell["target_path"] = s;
                            cell.Add(microcell);
                        }

                    
                    // This SetCell for an id comes after any summary cell already set for the same
                    // id in the first loop.
                    caller.Report.SetCell(tran, id,
                            ((Identity)Parent).Identifier, Identifier, cell, caller);
                }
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
                // The columns have the same positions as the other rules' views: 0 application id,
                // 1 INF file name, 2 target path, 3 version, 4 version number, with DBNull mapped
                // to null.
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
                    Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.DRVx64_002.sql");
                stored_proc_text = stored_proc_text.Replace("{APP_IDS}", caller.ApplicationIDs);
                // {FILE_FILTER} takes app_filter verbatim, so the caller must pass text that is
                // already valid inside the query; {APP_IDS} gets caller.ApplicationIDs.
                stored_proc_text = stored_proc_text.Replace("{FILE_FILTER}",  app_filter.ToString()); 
                tran.Cmd.CommandText = stored_proc_text;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran,
                    caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
