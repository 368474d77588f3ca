using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Shared;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// Summary description for CASCrystal_I001.
    /// </summary>
    public sealed class CASCrystal_I001 : RulePropertiesImplementation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rule_group">RuleGroup parent</param>
        public CASCrystal_I001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        ///	Define rule behaviour.
        ///	This function is invoked once only and is not expected to update the transaction object!
        ///	The function builds up the <see cref="BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report"/> by analysing 
        ///	the application data and business layer objects passed in on <see cref="ReportDataGenerator"/>.
        ///	Intermediate data for processing can be stored in 'data' - this will be passed into subsequent calls on the rule.
        /// </summary>
        /// <param name="tran">
        /// </param>
        /// <param name="caller">
        /// 
        /// Rule group code: AppStream
        /// Rule code: CAS_CRYSTAL_I001
        /// </param>
        /// <rule_or_supplement>
        /// 	<rule>
        /// 		<description>Identify Crystal from level 2 report studio</description>
        /// 		<long_description>Identification of Crystal as ODBC driver from CPL files. Red - reports that on import auto-generate a connection string and possibly username/password will only work on one driver type. Update connection strings. 
        /// 		Amber - Crystal reports using import, as connections will be created on first run. Blue - Crystal reports using native or oss driver connections, no action needed on Crystal connection configuration. <![CDATA[<JIRA Ticket #34528, Rule 63, Level 2 AppStream>]]> 		</long_description>
        /// 		<hide_user_notes/>
        /// 		<group_code>AppStream</group_code>
        /// 		<rule_code>CAS_CRYSTAL_I001</rule_code>
        /// 		<pseudo_code>
        /// Simple:
        /// 	select file_name, file_path, file_version, uses_import 
        /// 	from cas_dep_files_cpl 
        /// 	where application_id in ({APP_IDS})
        /// 	and status = 1;
        /// 		</pseudo_code>
        /// 	</rule>
        /// </rule_or_supplement>		
        public override void ProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            // Get list of all applications with information how cpl files from filetypes.
            crystal_i001_view[] cpl_files = crystal_i001_view.RetrieveCplFiles(tran, caller);
            // Null and empty results both end with nothing written to the report.
            if (cpl_files == null) return;

            if (cpl_files.Length > 0)
            {
                // The cell has no fields of its own; each row goes in as a microcell.
                CellFields new_cell_fields = new CellFields();
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("file_name");
                microcell_fields.Add("file_path");
                microcell_fields.Add("file_version");
                microcell_fields.Add("uses_import");
                Microcell microcell = new Microcell(microcell_fields);

                // int.MaxValue means no application has been seen yet, so the first row always
                // opens a cell. This assumes no application id is int.MaxValue.
                int prev_app_id = int.MaxValue;

                foreach (crystal_i001_view cpl_file in cpl_files)
                {
                    // The rows must be grouped by application id, or one application's files are
                    // written in several SetCell calls. Value throws on a null id.
                    int current_id = cpl_file._application_id.Value;
                    if (prev_app_id != current_id)
                    {
                        // New cell for each section
                        if (cell != null)
                        {
                            // This runs only on an id change after the first, writing the previous
                            // application's files before the cell is reused.
                            caller.Report.SetCell(tran, prev_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(new_cell_fields);
                        }

                        // One Cell serves every application, so it is recycled and given the
                        // rule's RAG before the next application's files go in.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_app_id = current_id;
                    }

                    // The same microcell is refilled for each file and added again.
                    microcell["file_name"] = cpl_file._file_name;
                    microcell["file_path"] = cpl_file._file_path;
                    microcell["file_version"] = cpl_file._file_version;
                    microcell["uses_import"] = cpl_file._uses_import;
                    cell.Add(microcell);
                }

                // Update cell
                if ((cell != null) && (prev_app_id != int.MaxValue))
                {
                    // The last application has no following id change, so it is written here. With
                    // at least one row, the cell exists and prev_app_id holds a real id.
                    caller.Report.SetCell(tran, prev_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }
    }
}
