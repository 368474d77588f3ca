/*
 * Reports import rows per application, grouping consecutive rows into one report cell per
 * application, with ten fields per row. The rows come from import_2012_view.RetrieveCplFiles; a
 * null or empty result means nothing is reported. Each row fills one reused Microcell, which is
 * added to the current Cell. caller.Report.SetCell receives that Cell whenever the application id
 * changes and once after the loop.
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
	[AppVVersion(AppVVersion.VDSC2012)]
    public sealed class VIMPORT_2012 : RulePropertiesImplementation
    {
		public VIMPORT_2012(RuleGroup rule_group) : base(rule_group) {}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			import_2012_view[] list = import_2012_view.RetrieveCplFiles(tran, caller);
			if (list == null) return;

			if(list.Length > 0)
			{
				CellFields cell_fields = new CellFields();

				Cell cell = null;

				// Ten field names are registered here, and each one is assigned a value from the
				// row in the loop below under the same name.
				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("file_name");
				microcell_fields.Add("file_path");
				microcell_fields.Add("file_version");
				microcell_fields.Add("uses_import");
				microcell_fields.Add("target_path");
				microcell_fields.Add("target_version");
				microcell_fields.Add("middleware_group");
				microcell_fields.Add("middleware_product");
				microcell_fields.Add("middleware_manufacturer");
				microcell_fields.Add("middleware_version");

				Microcell microcell = new Microcell(microcell_fields);

				// int.MaxValue is a sentinel so that the first row always counts as a new group
				// and creates the Cell.
				int current_application_id = int.MaxValue;
				foreach(import_2012_view i in list)
				{
					// The id field here is _applicationId; a null value on any row makes this cast
					// throw InvalidOperationException.
					int application_id = (int)i._applicationId;

					// Groups are formed only from adjacent rows, so ids 4, 6, 4 would cause two
					// SetCell calls for id 4.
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

					// The report names differ from the view's field names. For example,
					// uses_import takes _usingfilename, and the four middleware fields take the
					// group name, product name, manufacturer and product version.
					microcell["file_name"] = i._applicationfilename;
					microcell["file_path"] = i._filepath;
					microcell["file_version"] = i._fileversion;
					microcell["uses_import"] = i._usingfilename;
					microcell["target_path"] = i._targetpath;
					microcell["target_version"] = i._targetversion;
					microcell["middleware_group"] = i._groupname;
					microcell["middleware_product"] = i._productname;
					microcell["middleware_manufacturer"] = i._manufacturer;
					microcell["middleware_version"] = i._productversion;

					cell.Add(microcell);
				}

				// The last group is flushed here because no later id change reaches it inside the
				// loop.
				caller.Report.SetCell(tran, current_application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
			}

		}
    }
}
