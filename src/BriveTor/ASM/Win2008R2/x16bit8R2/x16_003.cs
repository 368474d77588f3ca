/*
 * Reports resolved value paths per application for this rule. ProcessApplications gets rows from
 * MyView.RetrieveEntries, which fills the x16_003 SQL resource with the caller's application IDs,
 * runs it and builds one MyView per row through ObjectFactory. Consecutive rows with the same
 * application id are gathered into one Cell of expanded_value_path and value_resolved microcells.
 * Each finished Cell is handed to caller.Report.SetCell together with the parent and rule
 * identifiers. One Cell and one Microcell are reused across all groups.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.x16bit8R2 
{
    class W2K8R2_x16bit_x16_003 : RulePropertiesImplementation 
	{
		public W2K8R2_x16bit_x16_003(RuleGroup rule_group) : base(rule_group) { }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) 
		{
			///////////////////////////////////////////////////////////////////////
			// Get the data.
			///////////////////////////////////////////////////////////////////////
			MyView[] views = MyView.RetrieveEntries(tran, caller);

			// No result means no report data; the length test below also skips an empty array.
			if (views == null) return;
			///////////////////////////////////////////////////////////////////////
			// Populate the Report data.
			///////////////////////////////////////////////////////////////////////
			if (views != null && views.Length > 0)
			{
				CellFields cell_fields_temp  = new CellFields();
				Cell cell = null;
				CellFields cell_fields = new CellFields();
				cell_fields.Add("expanded_value_path");
				cell_fields.Add("value_resolved");
				Microcell mc = new Microcell(cell_fields);
				// int.MaxValue makes the first row always differ from cell_num, so it starts a new
				// group instead of being flushed.
				int cell_num = int.MaxValue;
				foreach (MyView view in views) 
				{
				    // A row whose application id is DBNull becomes null in ObjectFactory, and this
				    // cast then throws.
				    int application_id = (int)view._application_id;
				    if (cell_num != application_id) 
				    {
				        // A change of id closes the previous group. The Cell is created only once,
				        // on the first row, and is recycled and given the rule's rag value for
				        // each new group.
				        if (cell != null) caller.Report.SetCell(tran, cell_num, Parent.Identifier, Identifier, cell, caller);
				        else cell = new Cell(cell_fields_temp);
				        cell.Recycle();
				        cell.RAG = rag;
				        cell_num = application_id;
				    }
				    // Collapses doubled backslashes in the path; e.g. C:\\Windows\\app.exe becomes
				    // C:\Windows\app.exe, while a null path stays null.
				    mc["expanded_value_path"] = view._expanded_target_path != null ? view._expanded_target_path.Replace(@"\\", @"\") : null;
				    mc["value_resolved"] = view._value_resolved;
				    cell.Add(mc);
				}
				// The loop only sends a group when the next one starts, so the final group is sent
				// here.
				caller.Report.SetCell(tran, cell_num, Parent.Identifier, Identifier, cell, caller);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		//  Data Access Layer
		///////////////////////////////////////////////////////////////////////////
        internal class MyView : View<MyView>
        {
			public string _expanded_target_path;
			public string _value_resolved;
			public int? _application_id = null;
			
			///////////////////////////////////////////////////////////////////////
			// Constructor
			///////////////////////////////////////////////////////////////////////
			public MyView() { }
			
			///////////////////////////////////////////////////////////////////////
			// ObjectFactory
			///////////////////////////////////////////////////////////////////////
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView e = new MyView();

				int i = 0;
				// Positions 0, 1 and 2 must be application id, expanded path and resolved value,
				// in the order the query selects them. ++i advances before each read, so both uses
				// of aValues[i] on a line refer to the same column.
				e._application_id = aValues[i]  == DBNull.Value ? null : (int?)(aValues[i]);
				e._expanded_target_path = aValues[++i]  == DBNull.Value ? null : (string)(aValues[i]);
				e._value_resolved = aValues[++i]  == DBNull.Value ? null : (string)(aValues[i]);
				return e;
			}

			///////////////////////////////////////////////////////////////////////
			// BindParams
			///////////////////////////////////////////////////////////////////////
			protected static void BindParams(Transaction aTran)
			{
			}

			///////////////////////////////////////////////////////////////////////
			// SQL Marshal
			///////////////////////////////////////////////////////////////////////
			protected override void Marshal(Transaction aTran)
			{
			}

			///////////////////////////////////////////////////////////////////////
			// SQL Unmarshal
			///////////////////////////////////////////////////////////////////////
			protected override void Unmarshal(Transaction aTran)
			{
			}
			///////////////////////////////////////////////////////////////////////////
			//  Returns the results
			///////////////////////////////////////////////////////////////////////////
			public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
			{
			    tran.CreateCommand();
			    string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.x16bit.x16_003.sql");
			    // The IDs are spliced into the SQL text at {APP_IDS}, so no parameters are bound.
			    sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
			    tran.Cmd.CommandText = sql;
			    tran.Cmd.CommandType = System.Data.CommandType.Text;
				// Executes through the base class with the caller's callback and poll interval,
				// and returns the constructed array.
				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
        }
	}
}
