/*
 * Turns the import_001_view rows from RetrieveCplFiles into report cells, one per application,
 * each row adding a ten-column microcell entry with file, used import, target and middleware
 * details. Consecutive rows with the same application id share one reused cell, which goes to
 * SetCell when the id changes and, for the last id, after the loop.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Shared;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VDSC {
	[AppVVersion( AppVVersion.Version7 )]
	public sealed class VIMPORT_001 : RulePropertiesImplementation {
		public VIMPORT_001(RuleGroup rule_group) : base(rule_group) {
		}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
			import_001_view[] rows = import_001_view.RetrieveCplFiles(tran, caller);
			// Null and empty results both write nothing.
			if (rows == null) return; 
			if (rows.Length > 0) {
				CellFields cell_fields = new CellFields();
				Cell cell = null;

				CellFields mcell_fields = new CellFields();
				mcell_fields.Add("file_name");
				mcell_fields.Add("file_path");
				mcell_fields.Add("file_version");
				mcell_fields.Add("uses_import");
				mcell_fields.Add("target_path");
				mcell_fields.Add("target_version");
				mcell_fields.Add("middleware_group");
				mcell_fields.Add("middleware_product");
				mcell_fields.Add("middleware_manufacturer");
				mcell_fields.Add("middleware_version");
				Microcell mcell = new Microcell(mcell_fields);

				// Marks that no application is open; ids 2,2,6 yield SetCell for 2 with two
				// entries when 6 is read, then SetCell for 6 after the loop.
				int current_app = int.MaxValue;
				int new_id;
				foreach (import_001_view row in rows) {
					new_id = row._applicationId.Value;
					if (current_app != new_id) {
						if (cell != null) {
							caller.Report.SetCell(tran, current_app, Parent.Identifier, this.Identifier, cell, caller);
						} else
							cell = new Cell(cell_fields);
						cell.Recycle();
						cell.RAG = rag;
						current_app = new_id;
					}

					// Column names differ from the row fields: file_name comes from
					// _applicationfilename, uses_import from _usingfilename, and the middleware
					// columns from _groupname, _productname, _manufacturer and _productversion.
					mcell["file_name"] = row._applicationfilename;
					mcell["file_path"] = row._filepath;
					mcell["file_version"] = row._fileversion;
					mcell["uses_import"] = row._usingfilename;
					mcell["target_path"] = row._targetpath;
					mcell["target_version"] = row._targetversion;
					mcell["middleware_group"] = row._groupname;
					mcell["middleware_product"] = row._productname;
					mcell["middleware_manufacturer"] = row._manufacturer;
					mcell["middleware_version"] = row._productversion;
					
					cell.Add(mcell);
				}
				// Flushes the last application's cell.
				caller.Report.SetCell(tran, current_app, Parent.Identifier, this.Identifier, cell, caller);
			}
		}
	}
}
