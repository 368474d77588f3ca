/*
 * Reports, per application, the file rows returned by a SQL query stored as a resource, with one
 * cell per application. MyView.Retrieve loads the query text, replaces {APP_IDS} with the caller's
 * application ids and runs it. ProcessApplications then walks the rows, reporting the current cell
 * and starting over whenever the application id changes, and reports the last cell after the loop.
 * Because grouping works on runs of equal ids, each application's rows must arrive together.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;


namespace BriveTor.ASM.Win2008R2.DRV8R2
{
	class W2K8R2_DRV_003 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
	{
		#region View class
		private class MyView : View<MyView>
		{
			public int? application_id = null;
			public string filename;
			public string version;
			public Int64? version_number = null;
			public string target_path;
			public string file_hash;
			public string exported_fn_name;
			public string match_file_hash;

			#region View Infrastructure
			public MyView()
			{
			}

			/// <summary>
			/// Maps columns by position: application_id, filename, version, version_number,
			/// target_path, file_hash, exported_fn_name and match_file_hash; the resource query
			/// must return them in this order, and DBNull becomes null.
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView v = new MyView();

				int i = 0;
				v.application_id = (aValues[i] != System.DBNull.Value) ? (int?)aValues[i] : null;
				v.filename = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
				v.version = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
				v.version_number = (aValues[++i] != System.DBNull.Value) ? (Int64?)aValues[i] : null;
                v.target_path = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v.file_hash = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v.exported_fn_name = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                v.match_file_hash = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
				return v;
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

			public static MyView[] Retrieve(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
			{
				tran.CreateCommand();
				string sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.DRV_003.sql");
                // {APP_IDS} is replaced by caller.ApplicationIDs as plain text, so the resource
                // query decides how the ids are used.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}
			#endregion
		#endregion
		}
		public W2K8R2_DRV_003(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
		{
		}

		public override void ProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, 
                                                 BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
			MyView[] data = MyView.Retrieve(tran, caller);

			if (data == null)
			{
				return;
			}

			// An empty result, like a null one, reports nothing.
			if (data.Length > 0)
			{
				CellFields cell_fields = new CellFields();//none
				Cell cell = null;
				CellFields microcell_fields = new CellFields();

                microcell_fields.Add("filename");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int64);
                microcell_fields.Add("target_path");
                microcell_fields.Add("file_hash");
                microcell_fields.Add("exported_fn_name");
                microcell_fields.Add("match_file_hash");
                Microcell microcell = new Microcell(microcell_fields);
				// int.MaxValue stands for no application seen yet, so the first row always creates
				// and prepares the cell.
				int db_last_app_id = int.MaxValue;
				foreach (MyView entry in data)
				{
					// .Value throws InvalidOperationException if a row has a null application_id.
					int db_app_id = entry.application_id.Value;
					// For ids 5, 5, 7: the first 5 creates the cell, the second 5 is added to it,
					// and 7 reports the cell for 5, recycles it and starts collecting rows for 7.
					if (db_last_app_id != db_app_id)
					{
						if (cell != null)
						{///close off the cell
							caller.Report.SetCell(tran, db_last_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
						}
						else
						{
							cell = new Cell(cell_fields);
						}
						cell.Recycle();
						cell.RAG = this.rag;
						db_last_app_id = db_app_id;
					}

                    // The single microcell is refilled with this row's values before it is added.
                    microcell["filename"] = entry.filename;
                    microcell["version"] = entry.version;
                    microcell["version_number"] = entry.version_number;
                    microcell["target_path"] = entry.target_path;
                    microcell["file_hash"] = entry.file_hash;
                    microcell["exported_fn_name"] = entry.exported_fn_name;
                    microcell["match_file_hash"] = entry.match_file_hash;
					cell.Add(microcell);
				}

				// Reports the cell for the final application, which the change check inside the
				// loop never reaches.
				caller.Report.SetCell(tran, db_last_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
			}
		}
	}
}
