/*
 * Reports, for each application, the files listed by a delta file view that compares two images
 * under the "Server2008R2OS" key. ProcessApplications groups consecutive rows with the same
 * application id into one reused Cell of Microcells. It passes the Cell to caller.Report.SetCell
 * when the id changes and after the last row. PreOSFamily and OSFamily give the pair of OS family
 * names this delta rule covers.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using dep = BriveTor.ASM.Common.RuleModules.dep;

namespace BriveTor.ASM.Win2008R2.OBS8R2
{
	/// <summary>
	/// A(n) File rule
    /// Windows Server 2008 R2 does not have overritable DLLs under system32 and syswow64.
	/// </summary>
	internal class W2K8R2_OBS_WIN2008_001 : RulePropertiesImplementation, IImageDeltaRule, IImageRule
	{
		public W2K8R2_OBS_WIN2008_001(RuleGroup rule_group) : base(rule_group)
		{ 
		}
		
		/// <summary>
		/// Called when the rule is executed.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            // caller.Images must hold at least two images. Index 0 and index 1 are passed as the
            // two image ids the view compares.
            dep.dep_delta_file_view view = new dep.dep_delta_file_view("Server2008R2OS", caller.Images[0].Imageid, caller.Images[1].Imageid);

            dep.dep_delta_file_view[] arr = view.Retrieve(tran, caller);

			// Null or empty results set no cell for any application.
			if (arr == null)
			{
				return;
			}
			
			if (arr != null && arr.Length > 0)
			{
				CellFields scf = new CellFields();
				
				Cell c = null;
				CellFields mcscf = new CellFields();
				
				mcscf.Add("file_name");
				mcscf.Add("target_path");
                mcscf.Add("version");
                // version_number is declared as an Int64 value, while the other fields use the
                // default type of CellFields.Add.
                mcscf.Add("version_number", ValueTypeEnum.Int64);
				mcscf.Add("imported_filename");
				
				Microcell mc = new Microcell(mcscf);
				// Int32.MaxValue makes the first row create the Cell. Ids 4, 4, 8 report 4 with
				// two microcells when 8 arrives, then 8 after the loop.
				int current_app_id = Int32.MaxValue;
                foreach (dep.dep_delta_file_view v in arr)
				{
					int new_app_id = (int)v._application_id;
					if (current_app_id != new_app_id)
					{
						if (c != null)
						{
							caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, c, caller); 
						}
						else
						{
							c = new Cell(scf);
						}
						
						// The one Cell is reused, so it is cleared and given rag again before each
						// application's rows.
						c.Recycle();
						c.RAG = rag;
						current_app_id = new_app_id;
					}
					
					mc["file_name"] = v._filename;
					mc["target_path"] = v._target_path;
                    mc["version"] = v._version;
                    mc["version_number"] = v._version_number;
					mc["imported_filename"] = v._imported_filename;
					
					c.Add(mc);
					
				}
				// This reports the final application's rows, which no id change flushes.
				caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, c, caller); 
			}
		}
		
		#region IImageDeltaRule Members

		public string PreOSFamily
		{
			// This is the earlier OS family of the pair compared by this delta rule.
			get { return "Windows Server 2008"; }
		}

		public string OSFamily
		{
			get { return "Windows Server 2008 R2"; }
		}
		#endregion
	}
}
