/*
 * Reports file rows for each application as grouped report cells, using four fields per row.
 * ProcessApplications takes the rows from crystal_i001_view.RetrieveCplFiles and returns early on
 * null or empty results. It then walks the rows in order, copying each one into a reused Microcell
 * and adding it to a Cell. It passes that Cell to caller.Report.SetCell whenever the application
 * id changes and once at the end.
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
	[AppVVersion(AppVVersion.VDSC2010_SP1)]	
    public sealed class VCrystal_I001 : RulePropertiesImplementation
    {
		public VCrystal_I001(RuleGroup rule_group) : base(rule_group) {}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            crystal_i001_view[] list = crystal_i001_view.RetrieveCplFiles(tran, caller);
			if (list == null) return;

			if(list.Length > 0)
			{
				CellFields cell_fields = new CellFields();

				Cell cell = null;

				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("file_name");
				microcell_fields.Add("file_path");
				microcell_fields.Add("file_version");
				microcell_fields.Add("uses_import");

				Microcell microcell = new Microcell(microcell_fields);

				// int.MaxValue is a sentinel so that the first row starts a group and creates the
				// Cell.
				int current_application_id = int.MaxValue;
				foreach (crystal_i001_view i in list)
				{
					// A null application id would throw InvalidOperationException on this cast.
					int application_id = (int)i._application_id;

					// Each application's rows must be contiguous; ids arriving as 3, 4, 3 would
					// produce two SetCell calls for id 3.
					if (current_application_id != application_id)
					{
						if (cell != null)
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

					microcell["file_name"] = i._file_name;
					microcell["file_path"] = i._file_path;
					microcell["file_version"] = i._file_version;
					microcell["uses_import"] = i._uses_import;

					cell.Add(microcell);
				}

				// The last group has no following id change, so it is flushed here.
				caller.Report.SetCell(tran, current_application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
			}

		}
	}
}
