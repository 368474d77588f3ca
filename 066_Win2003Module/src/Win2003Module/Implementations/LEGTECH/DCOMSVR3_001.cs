using System;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.dcomsvr;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.Win2003Module.LEGTECH
{
	/// <summary>
	/// Amber light for win2003 ; the DCOM servers that the application registers (AppIDs, local servers, surrogates),
	/// whose launch and access permissions Server 2003 SP1 limits machine wide
	/// </summary>
	internal class DCOMSVR3_001 : RulePropertiesImplementation
	{
		public DCOMSVR3_001(RuleGroup rule_group) : base(rule_group) { }


		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			dcomsvr_view[] view_array = dcomsvr_view.RetrieveFiles(tran, caller);
			if (view_array == null)
				return;

			// create report entries
			if (view_array.Length > 0)
			{
				CellFields cell_fields  = new CellFields();
				Cell cell = null;

				CellFields server_field_datatypes = new CellFields();

				server_field_datatypes.Add("component");
				server_field_datatypes.Add("type");
				server_field_datatypes.Add("detail");

				Microcell microcell_type = new Microcell(server_field_datatypes);
		
				int last_app = int.MaxValue;
				foreach (dcomsvr_view v in view_array)
				{
					int this_app = v._application_id.Value;

					// check whether to end an application scope
					if (last_app != this_app)
					{
						if (cell != null)
							caller.Report.SetCell(tran, last_app, Parent.Identifier, this.Identifier, cell, caller);
						else
							cell = new Cell(cell_fields);

						cell.Recycle();
						cell.RAG = rag;
						last_app = this_app;
					}

					microcell_type["component"] = v._component;
					microcell_type["type"] = v._type;
					microcell_type["detail"] = v._detail;

					cell.Add(microcell_type);
				}

				// send last app cell for reporting
				caller.Report.SetCell(tran, last_app, Parent.Identifier, this.Identifier, cell, caller);
			}
		}
	}
}
