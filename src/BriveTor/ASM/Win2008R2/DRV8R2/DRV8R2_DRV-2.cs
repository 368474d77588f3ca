/*
 * Reports, for each driver package whose INF lists only signed files, its catalog file and the
 * matching installed files. ProcessApplications loads signed driver packages and signed driver
 * files, and stops if either set is empty. It then parses each package's stored INF text with
 * InfManager, and for a driver INF it gathers the non-empty file names and asks SignedDriverFile
 * whether the package holds only signed drivers. If it does, a cell with a catalog row is reported
 * and a quoted name list is built. MyView.RetrieveEntries turns that list into a query over
 * msi_file joined to asm_fileinfo, and the matching rows are appended to the same cell and
 * reported again for the package.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.drv;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;


namespace BriveTor.ASM.Win2008R2.DRV8R2
{
	class W2K8R2_DRV_002 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
	{
		public W2K8R2_DRV_002(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
		{
		}

		public override void ProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, 
                                                 BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            SignedDriverPackage[] sigdriverpackage_data = SignedDriverPackage.RetrieveSignedDriverPackages(tran, caller);
            if ((sigdriverpackage_data == null) || (sigdriverpackage_data.Length == 0))
            {
                return;
            }

            // Signed driver files are only checked for presence here; with none, no package can be
            // reported, so the rule ends without output.
            SignedDriverFile[] sigdriverpackage_catdata = SignedDriverFile.RetrieveSignedDriverFiles(tran, caller);
            if ((sigdriverpackage_catdata == null) || (sigdriverpackage_catdata.Length == 0))
            {
                return;
            }

			// The cell has no fields of its own; all reported data goes into microcells with these
			// five columns, with version_number typed as Int64.
			CellFields cell_fields = new CellFields();//none
			Cell cell = null;

			CellFields microcell_fields = new CellFields();
			microcell_fields.Add("inf_file");
			microcell_fields.Add("filename");
			microcell_fields.Add("target_path");
			microcell_fields.Add("version");
			microcell_fields.Add("version_number", ValueTypeEnum.Int64);

            InfManager InfMgr = null;
            bool isPkgSrcFileSigned;
            System.Text.StringBuilder piped_filelist;
            bool first_time = true;
            foreach (SignedDriverPackage entry in sigdriverpackage_data)                             
            {                                                                           
                isPkgSrcFileSigned = false;
                // The name list and both flags are reset for each package, so names from one
                // package never reach the next package's query.
                piped_filelist = new StringBuilder((sigdriverpackage_data.Length) + 1);
                first_time = true;                 
                int db_package_id = (int)entry._application_id;

                if (entry._binary != null)
                {
                    // StreamReader reads the bytes as ASCII unless a byte-order mark names UTF-8,
                    // UTF-16 or UTF-32, and the INF text is parsed before any query is made on it.
                    string textbin = new System.IO.StreamReader(new System.IO.MemoryStream(entry._binary), Encoding.ASCII, true).ReadToEnd();
                    InfMgr = new InfManager(textbin);
                    InfMgr.BuildInf();
                    
                    if ((InfMgr.IsDriver()) )
                    {
                        List<string> packagedriverinffilelist = new List<string>();
                        // Names are collected only when the INF has a DestinationDirs section;
                        // otherwise the list stays empty and the package is skipped below.
                        if (InfMgr.SectionExists("DestinationDirs"))
                        {
                            InfMgr.GetSourceDisksFiles(ref packagedriverinffilelist);
                            InfMgr.GetCopyFiles(ref packagedriverinffilelist);
                        }

                        List<string> modifiedpackagedriverinffilelist = new List<string>();
                        foreach (string entry2 in packagedriverinffilelist)
                        {
                            if (entry2.Length != 0)
                            {
                                modifiedpackagedriverinffilelist.Add(entry2);
                            }
                        }

                        // Packages with no names, or only empty names, produce no cell; for
                        // example, a list of two empty strings leaves the filtered list empty and
                        // moves on to the next package.
                        if (packagedriverinffilelist.Count == 0 || modifiedpackagedriverinffilelist.Count == 0)
                        {
                            continue;
                        }

                        // Only packages for which the check passes on the filtered names and the
                        // package id go on; any other package is skipped with nothing reported.
                        if (!(SignedDriverFile.IsPackageWithOnlySignedDrivers(tran, caller, db_package_id, modifiedpackagedriverinffilelist)))
                        {
                            continue;
                        }
                        else
                        {
                            // Builds the IN list for the query: each name is wrapped in single
                            // quotes with inner quotes doubled, and every name after the first
                            // gets a leading comma, so a.sys and o'x.dll give 'a.sys','o''x.dll'.
                            foreach (string element in modifiedpackagedriverinffilelist)
                            {
                                if (!first_time)
                                {
                                    piped_filelist.Append(",'" + element.Replace("'", "''") + "'");
                                }
                                else
                                {
                                    piped_filelist.Append("'" + element.Replace("'", "''") + "'");
                                    first_time = false;
                                }
                            }
                        }

                        // The flag was reset to false for this package, so this block runs once
                        // per qualifying package and writes the catalog row before any file rows.
                        if (!isPkgSrcFileSigned)
                        {
                            isPkgSrcFileSigned = true;
                            Microcell microcell = new Microcell(microcell_fields);

                            if (cell == null)
                            {
                                cell = new Cell(cell_fields);
                            }

                            // Recycle empties the cell reused from earlier packages; the catalog
                            // row leaves target_path, version and version_number blank because it
                            // has no installed-file data.
                            cell.Recycle();
                            cell.RAG = this.rag;
                            microcell["inf_file"] = entry._filename;
                            microcell["filename"] = InfMgr.GetCatalogFile();
                            microcell["target_path"] = "";
                            microcell["version"] = "";
                            microcell["version_number"] = 0; 
                            cell.Add(microcell);
                            caller.Report.SetCell(tran, db_package_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                    }

                    // The list is only non-empty when the signed-driver check passed, so file rows
                    // are looked up only for qualifying packages.
                    if (piped_filelist.ToString().Length != 0)
                    {
                        // The INF file name becomes a constant column in each returned row, and
                        // the package id is the only application filter.
                        MyView[] data = MyView.RetrieveEntries(tran, caller, entry._filename, Convert.ToString(db_package_id), piped_filelist.ToString());
                        if ((data == null) || (data.Length == 0))
                        {                         
                            continue;
                        }

                        {
                            // One microcell instance is refilled for each returned row before
                            // being added.
                            Microcell microcell = new Microcell(microcell_fields);
                            // Since data is non-empty here, this is overwritten with the package
                            // id on the first row and the int.MaxValue start value is never
                            // reported.
                            int db_last_app_id = int.MaxValue;

                            foreach (MyView data_entry in data)
                            {
                                if (cell == null)
                                {
                                    cell = new Cell(cell_fields);
                                }

                                // There is no Recycle here, so the cell still holds the catalog
                                // row written above; the file rows are appended after it and the
                                // SetCell below reports both for the same package.
                                cell.RAG = this.rag;
                                db_last_app_id = db_package_id;
                                microcell["inf_file"] = data_entry._inf_file;
                                microcell["filename"] = data_entry._file;
                                microcell["target_path"] = data_entry._target_path;
                                microcell["version"] = data_entry._version;
                                microcell["version_number"] = data_entry._version_number;
                                cell.Add(microcell);
                            }
                            caller.Report.SetCell(tran, db_last_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Row type for RetrieveEntries, filled by position from the query result.
        /// </summary>
        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _target_path = null;
            public string _version = null;
            public Int64? _version_number = null;
            public string _file;
            public string _inf_file;

            #region View Infrastructure
            public MyView()
            {
            }

            /// <summary>
            /// Reads values in SELECT order: application_id, the literal INF name, long_filename,
            /// target_path, version and version_number; a DBNull in any position becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView v = new MyView();

                int i = 0;
                v._application_id = (aValues[0] != System.DBNull.Value) ? (int?)aValues[0] : null;
                v._inf_file = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v._file = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v._target_path = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v._version = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v._version_number = (aValues[++i] != System.DBNull.Value) ? (Int64?)aValues[i] : null;
                return v;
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

            /// <summary>
            /// Builds the query text directly: inf has its quotes doubled, app_filter is inserted
            /// as written, and file_filter must already be a comma-separated list of quoted
            /// literals, as ProcessApplications builds it.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller, string inf, string app_filter, string file_filter)
            {
                tran.CreateCommand();

                StringBuilder sb = new StringBuilder(100);

                sb.AppendFormat("SELECT mf.[application_id], '{0}', mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ", (inf ?? string.Empty).Replace("'", "''"));
                sb.Append("from [dbo].[msi_file] mf ");
                sb.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
                sb.AppendFormat(" WHERE application_id = {0} ", app_filter);
                // Names are matched against the lower-cased long_filename, and rows come back
                // ordered by application_id.
                sb.AppendFormat(" AND lower(mf.long_filename) IN ({0}) order by [application_id]", file_filter);
                tran.Cmd.CommandText = sb.ToString();
                
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
	}
	
}
