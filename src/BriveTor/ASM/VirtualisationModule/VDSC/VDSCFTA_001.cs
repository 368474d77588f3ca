/*
 * Groups file rows by application and writes one report cell per application, each row
 * contributing six fields. The rows come from fta_001_view.RetrieveCplFiles; a null or empty
 * result ends the method with nothing reported. For each row, the shared Microcell is refilled and
 * added to the current Cell. That Cell is passed to caller.Report.SetCell when the next
 * application begins and again after the last row.
 */
using System.Xml.Schema;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Shared;
using Identity = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity;

namespace BriveTor.ASM.VirtualisationModule.VDSC
{
    public sealed class VDSCFTA_001 : RulePropertiesImplementation
    {
		public VDSCFTA_001(RuleGroup rule_group) : base(rule_group) {}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            fta_001_view[] list = fta_001_view.RetrieveCplFiles(tran, caller);
			if (list == null) return;

			if(list.Length > 0)
			{
				CellFields cell_fields = new CellFields();

				Cell cell = null;

				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("file_path");
				microcell_fields.Add("requires_product");
				microcell_fields.Add("manufacturer");
				microcell_fields.Add("version");
				microcell_fields.Add("path");
				microcell_fields.Add("fileextension");

				Microcell microcell = new Microcell(microcell_fields);

				// Starting at int.MaxValue ensures the first row is treated as a new application
				// and creates the Cell.
				int current_application_id = int.MaxValue;
				foreach(fta_001_view i in list)
				{
					// This unchecked cast requires a non-null application id on every row, or
					// InvalidOperationException is thrown.
					int application_id = (int)i._application_id;

					// The grouping depends on rows of the same application being adjacent;
					// interleaved ids make SetCell run more than once per id.
					if(current_application_id != application_id)
					{
						if(cell != null)
						{
							caller.Report.SetCell(tran, current_application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
						}
						else
						{
							cell = new Cell(cell_fields);
						}
						cell.Recycle();

						cell.RAG = this.rag;

						current_application_id = application_id;
					}

					// The six names assigned here must match those registered on microcell_fields
					// above.
					microcell["file_path"] = i._file_path;
					microcell["requires_product"] = i._requires_product;
					microcell["manufacturer"] = i._manufacturer;
					microcell["version"] = i._version;
					microcell["path"] = i._path;
					microcell["fileextension"] = i._fileextension;

					cell.Add(microcell);
				}

				// The loop never flushes its final group itself, so it is sent here.
				caller.Report.SetCell(tran, current_application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
			}
		}
	}
}
