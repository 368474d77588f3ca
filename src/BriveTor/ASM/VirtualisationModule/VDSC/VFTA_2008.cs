/*
 * Writes the fta_2008_view rows into the report, one cell per application id, with each row adding
 * a microcell entry of six file columns. A cell is completed through SetCell when a new id
 * appears, and for the last id after the loop.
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
	public sealed class VFTA_2008 : RulePropertiesImplementation {
		public VFTA_2008(RuleGroup rule_group) : base(rule_group) {
		}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
			fta_2008_view[] rows = fta_2008_view.RetrieveCplFiles(tran, caller);
			// Returns without touching the report when the view yields null; an empty array is
			// skipped by the next check.
			if (rows == null) return; 
			if (rows.Length > 0) {
				CellFields cell_fields = new CellFields();
				Cell cell = null;

				CellFields mcell_fields = new CellFields();
				mcell_fields.Add("file_path");
				mcell_fields.Add("requires_product");
				mcell_fields.Add("manufacturer");
				mcell_fields.Add("version");
				mcell_fields.Add("path");
				mcell_fields.Add("fileextension");
				Microcell mcell = new Microcell(mcell_fields);

				// Marks that no application is open, so a first row with any other id creates the
				// shared cell.
				int current_app = int.MaxValue;
				int new_id;
				foreach (fta_2008_view row in rows) {
					new_id = row._application_id.Value;
					if (current_app != new_id) {
						if (cell != null) {
							caller.Report.SetCell(tran, current_app, Parent.Identifier, this.Identifier, cell, caller);
						} else
							cell = new Cell(cell_fields);
						// Recycle runs on the freshly created cell and after each SetCell, and rag
						// is set again, before every application's entries are added.
						cell.Recycle();
						cell.RAG = rag;
						current_app = new_id;
					}

					mcell["file_path"] = row._file_path;
					mcell["requires_product"] = row._requires_product;
					mcell["manufacturer"] = row._manufacturer;
					mcell["version"] = row._version;
					mcell["path"] = row._path;
					mcell["fileextension"] = row._fileextension;
					
					cell.Add(mcell);
				}
				caller.Report.SetCell(tran, current_app, Parent.Identifier, this.Identifier, cell, caller);
			}
		}
	}
}
