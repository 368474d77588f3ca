/*
 * Builds one report cell per application from page-file usage rows returned by an embedded SQL
 * query. Retrieve runs the query, and ObjectFactory maps the rows to MyView objects.
 * ProcessApplications groups consecutive rows with the same application id into one reused Cell,
 * writing it through caller.Report.SetCell at each id change and after the last row.
 */
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.XenAppRuleModule.PERF
{

	/// <summary>
	/// <para>MEM_PAGEPERC_001: Percent of page file in use</para>
	/// </summary>
	internal class MEM_PAGEPERC_001 : RulePropertiesImplementation
	{
		public MEM_PAGEPERC_001(RuleGroup rule_group):base(rule_group)
		{
		}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MEM_PAGEPERC_001.MyView[] vws = MyView.Retrieve(tran, caller);
			// Returns without writing any cell when the query gives no rows.
			if (vws == null)
			    return;
			if (vws.Length == 0)
				return;

			CellFields default_cell_fields = new CellFields();
			Cell cell = null;

			CellFields micro_cell_fields = new CellFields();
			micro_cell_fields.Add("from");
			micro_cell_fields.Add("to");
			micro_cell_fields.Add("paging_file_usage");
			micro_cell_fields.Add("measure");
			micro_cell_fields.Add("performance_rag");
			micro_cell_fields.Add("amber_threshold");
			micro_cell_fields.Add("red_threshold");
			Microcell micro_cell = new Microcell(micro_cell_fields);

			// Ids are compared only with the previous row, with int.MaxValue meaning none seen
			// yet. Each application's rows therefore need to be adjacent.
			int cur_app_id = int.MaxValue;
			foreach (MEM_PAGEPERC_001.MyView vw in vws)
			{
				// If the id column was DBNull, .Value throws InvalidOperationException here.
				int app_id = vw._application_id.Value;
				if (cur_app_id != app_id)
				{ // new app found, write out the last cell
				    if (cell != null)
				        caller.Report.SetCell(tran, cur_app_id, Parent.Identifier, this.Identifier, cell, caller);
				    else
				        cell = new Cell(default_cell_fields);
				    // The previous application's cell is written before Recycle and the Green
				    // reset, because the same Cell instance is refilled for the next application.
				    cell.Recycle();

				    cell.RAG = RAG.Green;
					cur_app_id = app_id;
				}
				micro_cell["from"] = vw._from.ToString("u");
				micro_cell["to"] = vw._to.ToString("u");
				// The backslash makes % a literal sign, so the value is not scaled. For example,
				// 75 gives "75%", and 0 gives just "%".
				micro_cell["paging_file_usage"] = vw._value.ToString("##\\%");
				micro_cell["measure"] = vw._measure;
				micro_cell["performance_rag"] = vw._rag;
				micro_cell["amber_threshold"] = vw._amber.ToString();
				micro_cell["red_threshold"] = vw._red.ToString();
				cell.Add(micro_cell);
			}
			// Writes the cell of the final application, since no further id change triggers it.
			caller.Report.SetCell(tran, cur_app_id, Parent.Identifier, this.Identifier, cell, caller);
		}
		internal class MyView: View<MEM_PAGEPERC_001.MyView>
		{
			public int? _application_id = null;
			public System.DateTime _from   = System.DateTime.MinValue;
			public System.DateTime _to     = System.DateTime.MinValue;
			public int    _value;
			public string _measure;
			public string _rag    = "";
			public int    _amber;
			public int    _red;

			public MyView(){}
			protected static MyView ObjectFactory(object[] aValues)
			{
		        MyView vw = new MyView();
		        int inc = 0;
				// Positional reads tie this code to the query's column order. DBNull yields null,
				// DateTime.MinValue or 0.
				vw._application_id               = aValues[inc] == System.DBNull.Value ? (int?)null : (int?)((int)aValues[inc]); inc++;
				vw._from                         = aValues[inc] == System.DBNull.Value ? System.DateTime.MinValue : (System.DateTime)aValues[inc]; inc++;
				vw._to                           = aValues[inc] == System.DBNull.Value ? System.DateTime.MinValue : (System.DateTime)aValues[inc]; inc++;
				// The value column must be boxed as long before being narrowed to int. The amber
				// and red columns below must already be int.
				vw._value                        = aValues[inc] == System.DBNull.Value ? 0 : (int)(long)aValues[inc]; inc++;
				vw._measure                      = aValues[inc] == System.DBNull.Value ? (string)null : (string)aValues[inc]; inc++;
				vw._rag                          = aValues[inc] == System.DBNull.Value ? (string)null : (string)aValues[inc]; inc++;
				vw._amber                         = aValues[inc] == System.DBNull.Value ? 0 : (int)aValues[inc]; inc++;
				vw._red                           = aValues[inc] == System.DBNull.Value ? 0 : (int)aValues[inc]; inc++;
			    return vw;
			}
			protected static void BindParams(Transaction aTran)
			{
			}
			protected override void Marshal(Transaction aTran)
			{
			}
			protected override void Unmarshal(Transaction aTran)
			{
			}

			public static MEM_PAGEPERC_001.MyView[] Retrieve(Transaction tran, ReportDataGenerator caller) 
			{
				tran.CreateCommand();

				string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.PERF.MEM_PAGEPERC_001.sql");
				// Each {APP_IDS} token in the resource SQL is replaced with caller.ApplicationIDs
				// as plain text.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;

				tran.Cmd.CommandType = CommandType.Text;
				return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}
	}
}
