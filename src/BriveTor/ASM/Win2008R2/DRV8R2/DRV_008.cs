/*
 * Examines each INF binary returned by W2K8R2_DRV_001.BinaryView and reports, per application, two
 * things. One is packages whose INF text mentions wpdusb.sys. The other is files named by the INF
 * that also appear in the application's installer file table joined to the file-info table. Each
 * binary is decoded to text and parsed with InfManager. A header row is written when wpdusb.sys
 * appears. The INF's source-disk and copy-file names are then built into a quoted SQL list, which
 * MyView.RetrieveEntries looks up for that single application. One Cell is shared by all packages
 * and sent to the report after each step that adds to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using BriveTor.MSI;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    /// <summary>
    /// W2k8 driver problem
    ///     Issue: Current driver within package is incorrect for Windows 2008
    ///     Fix: Update the driver
    /// </summary>
    #region class W2K8R2_DRV_008
    internal class W2K8R2_DRV_008 : RulePropertiesImplementation
    {
        #region constructors
        public W2K8R2_DRV_008(RuleGroup rule_group)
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
            // Only null stops the rule. An empty array just makes the loop run zero times.
            W2K8R2_DRV_001.BinaryView[] driver_packages = W2K8R2_DRV_001.BinaryView.RetrieveBinaryView(tran, caller);

            if (driver_packages == null)
            {
                return;
            }

            CellFields fields = new CellFields();
            Cell cell = null;

            CellFields micro_fields = new CellFields();
            micro_fields.Add("inf_file");
            micro_fields.Add("filename");
            micro_fields.Add("target_path");
            micro_fields.Add("version");
            micro_fields.Add("version_number", ValueTypeEnum.Int64);

            foreach (W2K8R2_DRV_001.BinaryView dp in driver_packages)
            {
                // Reset for each package. It tells the lookup step below whether this package has
                // already put a header row in the cell.
                bool package_found = false;

                // Sets only the starting capacity; the builder grows as names are appended.
                StringBuilder files = new StringBuilder(driver_packages.Length + 1);
                bool first_loop = true;

                int application_id = dp._application_id.Value;

                if (dp._binary == null)
                {
                    continue;
                }

                //map the bin to a file structure
                string bin = new System.IO.StreamReader(new System.IO.MemoryStream(dp._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
                // The decoding above reads the bytes as ASCII unless a byte order mark names
                // another encoding. The lower-case copy makes the wpdusb.sys search
                // case-insensitive, while InfManager gets the original text.
                string bin2 = bin.ToLower();
                BriveTor.ASM.Common.RuleModules.InfManager inf_file = new InfManager(bin);
                // BuildInf has to run before the section and file calls below.
                inf_file.BuildInf();
                // A plain substring test over the whole INF text, so the name counts wherever it
                // appears.
                if (bin2.Contains("wpdusb.sys"))
                {
                    //create initial report package
                    if (!package_found)
                    {
                        package_found = true;

                        Microcell dmc = new Microcell(micro_fields);

                        //get or create a suitable row parent
                        if (cell == null)
                        {
                            cell = new Cell(fields);
                        }
                        // Recycle readies the shared cell, so the header row starts this package's
                        // output. The catalog name comes from the INF, and the path and version
                        // columns stay blank with version number 0.
                        cell.Recycle();

                        cell.RAG = rag;
                        dmc["inf_file"] = dp._filename;
                        dmc["filename"] = inf_file.GetCatalogFile();
                        dmc["target_path"] = "";
                        dmc["version"] = "";
                        dmc["version_number"] = 0;
                        cell.Add(dmc);
                        // The header row is sent now. Any matching files found below are appended
                        // to this same cell, and the cell is sent again.
                        caller.Report.SetCell(tran, application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);                        
                    }             
                }

                //find the source file sachild
                List<String> catalog_files = new List<string>();

                //collect all files from source disks and copy file section
                if (inf_file.SectionExists("DestinationDirs"))
                {
                    // Names are collected only when a DestinationDirs section exists, and both
                    // calls append to the same list.
                    inf_file.GetSourceDisksFiles(ref catalog_files);
                    inf_file.GetCopyFiles(ref catalog_files);
                }


                 //check all files if thear are dependent
                foreach (string file in catalog_files)
                {
                    //do we have a copy/source disk file
                    if (file.Length != 0)
                    {
                        //check if we are first loop or not
                        if (!first_loop)
                        {
                            // Builds a comma list of quoted names and doubles any single quote so
                            // it stays inside the SQL literal: a.sys and o'k.dll give
                            // 'a.sys','o''k.dll'. Empty names are skipped.
                            files.Append(",'" + file.Replace("'", "''") + "'");
                        }
                        else
                        {
                            files.Append("'" + file.Replace("'", "''") + "'");
                            first_loop = false;
                        }
                    }
                }

                // Without names the query would end in "IN ()", so no lookup runs.
                if (files.ToString().Length != 0)
                {
                    //check the files against the file_info tables
                    MyView[] driver_files = MyView.RetrieveEntries(tran, caller, dp._filename, application_id.ToString(), files.ToString());
                    if ((driver_files != null) && (driver_files != null) && (driver_files.Length > 0))
                    {
                        Microcell dmc = new Microcell(micro_fields);

                        //get or create a suitable row handle
                        if (cell == null)
                        {
                            cell = new Cell(fields);
                        }
                        else if (!package_found)
                        {
                            cell.Recycle();
                        }

                        int prev_app_id = Int32.MaxValue;
                        //loop through each row and find the app id, then get or create a row.
                        foreach (MyView file in driver_files)
                        {
                            cell.RAG = rag;
                            // The query filters on this package's application, so every result
                            // belongs to application_id.
                            prev_app_id = application_id;
                            dmc["inf_file"] = file._inf_file;
                            dmc["filename"] = file._file;
                            dmc["target_path"] = file._target_path;
                            dmc["version"] = file._version;
                            dmc["version_number"] = file._version_number;
                            cell.Add(dmc);
                        }
                        caller.Report.SetCell(tran, prev_app_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
                    }
                }
            }
        }


        internal class MyView : View<MyView>
        {
            #region fields
            public int? _application_id = null;
            public string _target_path;
            public string _version;
            public string _file;
            public string _inf_file;
            public Int64? _version_number = null;
            #endregion

            #region constructors
            #endregion

            #region methods
            /// <summary>
            /// Column order: 0 application id, 1 INF name, 2 file name, 3 target path, 4 version, 5
            /// version number.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();
                int i = 0;
                instance._application_id = (int?)(aValues[0] == DBNull.Value ? null : aValues[0]);
                instance._inf_file = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._file = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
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

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller, String inf, string app_filter, string file_filter)
            {

                tran.CreateCommand();
                StringBuilder query = new StringBuilder(100);
                // Selects six columns in the order ObjectFactory reads them. The INF name is a
                // quoted constant in column 1, with its quotes doubled; a null name formats as an
                // empty string, giving ''.
                query.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", inf == null ? null : inf.Replace("'", "''"));
                query.Append("from [dbo].[msi_file] mf ");
                // Only installer files whose hash has a row in the file-info table come back.
                query.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                // Both filters are inserted as SQL text. Only the stored file name is lowercased,
                // so a list entry matches only if it is lower case.
                query.AppendFormat(" WHERE application_id = {0} ", app_filter);
                query.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);
                tran.Cmd.CommandText = query.ToString();
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran,
                                                      caller.SqlExecutingCallback,
                                                      caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
        #endregion
    }
    #endregion

    
}
