/*
 * Lists ODBC entries per application as report cells, one row per data source with its description
 * and driver. ProcessApplications gets rows from MyView.RetrieveFiles, which runs an embedded SQL
 * resource with the caller's application IDs spliced into the text. ObjectFactory builds one
 * MyView per row from positional values. Consecutive rows sharing an application id are gathered
 * into one cell, written through Report.SetCell when the id changes and after the last row.
 */
using System;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VOS 
{
	[AppVVersion(AppVVersion.AppV5_X)]
	internal class VODBC_002 : RulePropertiesImplementation
	{
		public VODBC_002(RuleGroup rule_group) : base(rule_group)
		{
		}

		private class MyView : View<MyView>
		{
			public System.Nullable<System.Int32> _application_id = null;
			public string _data_source;
			public string _description;
			public string _driver;

			public MyView()
			{
			}

			/// <summary>
			/// Positions are application id, data source, description, driver; the query must
			/// return them in this order. Null database values become null fields.
			/// </summary>
			protected static MyView ObjectFactory(System.Object[] aValues)
			{
				MyView res = new MyView();
				int i = 0;
				res._application_id = (aValues[i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[i]; 
				res._data_source = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._description = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._driver = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				return res;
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

			public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();
				string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VOS.ODBC_002.sql");
				// The placeholder swap happens before CommandText is set, so the command runs the
				// finished SQL.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}


		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] all_files = MyView.RetrieveFiles(tran, caller);
			// Null returns at once; an empty array leaves the report untouched.
			if (all_files == null)
				return;
			if (all_files.Length > 0)
			{
				CellFields fields = new CellFields();
				Cell cell = null;
				CellFields driver_fields = new CellFields();
				driver_fields.Add("data_source");
				driver_fields.Add("description");
				driver_fields.Add("driver");
				Microcell driver_mc = new Microcell(driver_fields);
				// Starting at Int32.MaxValue lets the first row open a group; e.g. apps 2, 9, 9
				// write app 2's single-entry cell when 9 arrives, then app 9's two entries after
				// the loop.
				int app_id = Int32.MaxValue;
				foreach (MyView file in all_files)
				{
					// The application id must be non-null here, as casting an empty Nullable<int>
					// throws.
					int new_file_app_id = (int)file._application_id;
					if (app_id != new_file_app_id)
					{
						// Writes the previous application's cell before Recycle reuses it; an id
						// seen again later would start a second cell.
						if (cell != null)
							caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
						else
							cell = new Cell(fields);
						cell.Recycle();
						cell.RAG = rag;
						app_id = new_file_app_id;
					}
					driver_mc["data_source"] = file._data_source;
					driver_mc["description"] = file._description;
					driver_mc["driver"] = file._driver;
					cell.Add(driver_mc);
				}
				// Emits the final group's cell.
				caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
			}
		}
	}
}
