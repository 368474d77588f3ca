/*
 * Reports, per application, unsigned driver packages whose INF is a driver INF and whose listed
 * files include non-driver files accepted by UnsignedDriverFile.IsPackageWithOnlyUnsignedDrivers.
 * The rule stops early when there are no unsigned packages or no unsigned x64 driver files. It
 * then makes two passes over one shared Cell. The first pass decodes and parses each package's
 * INF, writes a " Driver Config File " row for each qualifying package and records its non-driver
 * file names under the application id. The second pass writes one cell per application listing
 * those names. MyView.RetrieveEntries wraps an embedded SQL query with application and file
 * placeholders.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.IO;
using System.Data;
using BriveTor.MSI;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.drv;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    /// <summary>
    /// Invalid driver.inf file (v 1.0)
    ///     Added to assist with migration from Windws 2003 to Windows 2008
    ///     Rule to find any files with a valid format in the Binary table
    /// </summary>
    #region class W2K8R2_DEP_x64_002
    internal class W2K8R2_DRVx64_002a : RulePropertiesImplementation
    {
        #region constructors
        public W2K8R2_DRVx64_002a(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        #endregion

        #region overridden methods
        /// <summary>
        /// Called once for each application to determine whether the rule is applicable, calling the
        /// appropriate methods in the report where it is.
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="caller"></param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            //check unsigned packages
            UnsignedDriverPackage[] unsigned_driver_packages = UnsignedDriverPackage.RetrieveUnsignedDriverPackages(tran, caller);

            // Null or empty both end the rule.
            if ((unsigned_driver_packages == null) || (unsigned_driver_packages.Length == 0))
            {//no unsigned driver packages found
                return;
            }

            // Only checked for presence; the per-package test below queries again.
            UnsignedDriverFile[] unsigned_driver_files64 = UnsignedDriverFile.RetrieveUnsignedDriverFiles(tran, caller, UnsignedDriverFile.DRIVER_TYPE.x64);

            //if colleciton is empty set
            if ((unsigned_driver_files64 == null) || (unsigned_driver_files64.Length == 0))
            {//no unsigned files found
                return;
            }

            CellFields fields = new CellFields();
            Cell cell = null;

            CellFields micro_fields = new CellFields();
            micro_fields.Add("inf_filename");
            micro_fields.Add("target_path");
            Microcell mc = new Microcell(micro_fields);

            StringBuilder files = new StringBuilder((unsigned_driver_packages.Length + 1) * 13);
            // Maps an application id to the non-driver names from all of its qualifying packages.
            // Names are appended per package, so one name can appear more than once.
            Dictionary<int, List<String>> driver_dictionary = new Dictionary<int, List<String>>();
            foreach (UnsignedDriverPackage package in unsigned_driver_packages)
            {
                int application_id = package._application_id.Value;

                // Reset per package, so each qualifying package writes one header row.
                bool package_found = false;

                if (package._binary == null)
                {
                    continue;
                }

                //map the bin to a file structure
                string binary = new StreamReader(new MemoryStream(package._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
                BriveTor.ASM.Common.RuleModules.InfManager inf_file = new InfManager(binary);
                // BuildInf must run before IsDriver and the section calls.
                inf_file.BuildInf();

                //check the inf file is a driver inf file
                if (inf_file.IsDriver())
                {
                    //find the source file sachild
                    List<string> catalog_files = new List<string>();

                    //collect all files from source disks and copy file section
                    if (inf_file.SectionExists("DestinationDirs"))
                    {
                        inf_file.GetSourceDisksFiles(ref catalog_files);
                        inf_file.GetCopyFiles(ref catalog_files);
                    }

                    //remove driver files
                    List<string> sectionsToRemove = new List<string>();

                    foreach (string s in catalog_files)
                    {
                        // The match is a substring test on the lower-case name: a name counts as a
                        // driver file if it contains .drv, .sys or .vxd anywhere. Example: a.sys,
                        // b.dll and c.inf leave b.dll and c.inf in sectionsToRemove.
                        string l = s.ToLower();
                        if (!l.Contains(".drv") && !l.Contains(".sys") && !l.Contains(".vxd"))
                        {
                            sectionsToRemove.Add(s);
                        }
                    }

                    // && stops at the first false, so the query in the third test runs only when
                    // both lists are non-empty.
                    if ((catalog_files.Count != 0) &&
                        (sectionsToRemove.Count != 0) &&
                        (UnsignedDriverFile.IsPackageWithOnlyUnsignedDrivers(tran, caller, application_id, sectionsToRemove,
                                                                             UnsignedDriverFile.DRIVER_TYPE.x64)))
                    {
                        foreach (string item in sectionsToRemove)
                        {
                            // The list is created the first time an application qualifies and
                            // reused for its later packages.
                            if (!driver_dictionary.ContainsKey(application_id))
                            {
                                driver_dictionary.Add(application_id, new List<String>());
                            }

                            driver_dictionary[application_id].Add(item);
                        }

                        if (!package_found)
                        {
                            package_found = true;

                            //get or create a suitable row parent
                            if (cell == null)
                            {
                                cell = new Cell(fields);
                            }
                            // Recycle readies the shared cell, so the header row starts this
                            // package's output.
                            cell.Recycle();

                            cell.RAG = rag;
                            mc["inf_filename"] = package._filename;
                            mc["target_path"] = " Driver Config File ";
                            cell.Add(mc);
                            // The header is sent at once for this application; the second pass
                            // adds the file rows.
                            caller.Report.SetCell(tran, application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                    }
                }
            }

            // No recorded names means nothing for the second pass to write.
            if (driver_dictionary.Count == 0)
            {// wont be any driver files so stop
                return;
            }

            // Sentinel that keeps the first key from sending the cell left by the first pass.
            int prevappid = Int32.MaxValue;
            foreach (int appid in driver_dictionary.Keys)
            {
                if (driver_dictionary[appid].Count > 0)
                {
                    int value = appid;

                    //get or create a suitable row handle
                    if (prevappid != value)
                    {//new row required, so assign old var
                        // On the first key prevappid is still the sentinel, so a new Cell replaces
                        // whatever the first pass left. On later keys the previous application's
                        // cell is sent again before it is recycled.
                        if (cell != null && prevappid != Int32.MaxValue)
                        {
                            caller.Report.SetCell(tran, prevappid, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(fields);
                        }
                        cell.Recycle();

                        cell.RAG = rag;
                        prevappid = value;
                    }
                    foreach (String target in driver_dictionary[appid])
                    {
                        // inf_filename is blanked because the same Microcell still holds the last
                        // package header's INF name.
                        mc["inf_filename"] = "";
                        mc["target_path"] = target;
                        cell.Add(mc);
                    }
                    // Each application's cell is sent at the end of its own pass, because
                    // dictionary keys never repeat and no later change of id would send it.
                    caller.Report.SetCell(tran, prevappid, ((Identity)Parent).Identifier, Identifier, cell, caller);
                }
            }
        }
        #endregion
        #region private classes

        /// <summary>
        /// Provides access to the information needed to generate a report based on the rule.
        /// </summary>
        internal class MyView : View<MyView>
        {
            #region fields
            public int? _application_id = null;
            public string _inf_filename;
            public string _target_path;
            public string _version;
            public string _fname;
            public Int64? _version_number = null;
            #endregion

            #region constructors
            #endregion

            #region methods
            /// <summary>
            /// Column order: 0 application id, 1 INF name, 2 target path, 3 version, 4 version
            /// number. ++i moves to each next column before it is read.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();

                int i = 0;
                instance._application_id = (int?)(aValues[0] == DBNull.Value ? null : aValues[0]);
                instance._inf_filename = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._target_path = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._version = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._version_number = (Int64?)(aValues[++i] == DBNull.Value ? null : aValues[i]);

                return instance;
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
                tran.CreateCommand(); //creates tran.Cmd
                // The {APP_IDS} placeholder is replaced with caller.ApplicationIDs and
                // {FILE_FILTER} with app_filter, both as plain SQL text.
                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.x64_002.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                query = query.Replace("{FILE_FILTER}", app_filter.ToString());
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
