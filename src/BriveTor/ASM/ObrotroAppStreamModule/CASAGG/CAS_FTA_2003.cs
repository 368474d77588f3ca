using System;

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
    /// Summary description for CASFTA_2003.
    /// </summary>
    public sealed class CASFTA_2003 : RulePropertiesImplementation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rule_group">RuleGroup parent</param>
        public CASFTA_2003(RuleGroup rule_group) : base(rule_group) { }
		#region RulePropertiesImplementation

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
        /// Rule code: CAS_FTA_2003
		/// </param>
		/// <rule_or_supplement>
		/// 	<rule>
		/// 		<description>File Type ftf files </description>
		/// 		<long_description>Identification of Obrotro File Type Association registered filetypes that need to be registered in Appstream.</long_description>
		/// 		<hide_user_notes/>
        /// 		<group_code>AppStream</group_code>
        /// 		<rule_code>CAS_FTA_2003</rule_code>
		/// 		<pseudo_code>
        /// Simple:
		/// select file_path, requires_product, manufacturer, version from cas_fileextension 
        /// where application_id in ({APP_IDS})
        /// and file_status = 1;
		/// 		</pseudo_code>
		/// 	</rule>
		/// </rule_or_supplement>		
        public override void ProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            // Get list of all applications with information how many ftf files from filetypes.
            fta_2003_view[] ftf_files = fta_2003_view.RetrieveCplFiles(tran, caller);
            // Both a null result and zero rows mean nothing is added to the report.
            if (ftf_files == null) return;

            if (ftf_files.Length > 0)
            {
                CellFields new_cell_fields = new CellFields();
                Cell cell = null;
                CellFields microcell_fields = new CellFields();

                // Each name here is a key the loop assigns; the two lists must stay in step.
                microcell_fields.Add("file_path");
                microcell_fields.Add("requires_product");
                microcell_fields.Add("manufacturer");
                microcell_fields.Add("version");
                microcell_fields.Add("path");
                microcell_fields.Add("fileextension");

                Microcell microcell = new Microcell(microcell_fields);
                // int.MaxValue stands for "no application yet", so the first row opens the cell.
                // Application ids must never be int.MaxValue.
                int prev_app_id = int.MaxValue;

                foreach (fta_2003_view ftf_file in ftf_files)
                {
                    // The grouping assumes rows sorted or clustered by application id; a repeat
                    // group is written again. Value throws on a null id.
                    int current_id = ftf_file._application_id.Value;
                    if (prev_app_id != current_id)
                    {
                        // New cell for each section
                        if (cell != null)
                        {
                            // On each id change after the first, this writes the rows gathered for
                            // the previous application.
                            caller.Report.SetCell(tran, prev_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(new_cell_fields);
                        }

                        // The cell is reused for every application, so it is recycled and given
                        // the rule's RAG before it takes new rows.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_app_id = current_id;
                    }

                    microcell["file_path"] = ftf_file._file_path;
                    microcell["requires_product"] = ftf_file._requires_product;
                    microcell["manufacturer"] = ftf_file._manufacturer;
                    microcell["version"] = ftf_file._version;
                    microcell["path"] = ftf_file._path;
                    microcell["fileextension"] = ftf_file._fileextension;
                    cell.Add(microcell);
                }

                // Update cell
                if ((cell != null) && (prev_app_id != int.MaxValue))
                {
                    // No id change follows the last application, so its cell is written here.
                    caller.Report.SetCell(tran, prev_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }
		#endregion
	}
}
