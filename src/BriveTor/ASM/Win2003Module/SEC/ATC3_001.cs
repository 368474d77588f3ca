/*
 * Reports, for each application, the files returned by the query as microcells of filename, target
 * path, type and content. Rows are streamed in query order and grouped as they arrive. Whenever
 * the application id changes, the cell built so far is written to caller.Report and then recycled
 * for the next application.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;


namespace BriveTor.ASM.Win2003Module.SEC
{
	internal class ATC3_001 : RulePropertiesImplementation
	{
		public ATC3_001(RuleGroup rule_group) : base(rule_group)
		{}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] files = MyView.RetrieveFiles(tran, caller);
			if (files == null)
				return;

			if(files.Length > 0)
			{
				#region declare mircellfields

				CellFields cell_fields = new CellFields();

				Cell last_cell = null;

				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("filename");
				microcell_fields.Add("target_path");
				microcell_fields.Add("type");
				microcell_fields.Add("content");
				Microcell microcell = new Microcell(microcell_fields);
				
				int last_app_id = Int32.MaxValue;

				#endregion

				int this_app_id;
                foreach (MyView r in files)
				{
					// Casting the nullable id throws InvalidOperationException if a row has no
					// application id.
					this_app_id = (int)r._application_id;

					// Grouping relies on the query returning each application's rows together,
					// since nothing is sorted here. For ids 7, 7, 9, the cell for 7 gets two
					// microcells and is written when 9 arrives.
					if(last_app_id != this_app_id)
					{
						if(last_cell != null)
						{
							// Written without checking its count, because every application that
							// opened a cell added at least one microcell to it.
							caller.Report.SetCell(tran, last_app_id, Parent.Identifier, this.Identifier, last_cell, caller);
						}
						else
						{
							last_cell = new Cell(cell_fields);
						}

						last_cell.Recycle();

						last_cell.RAG = this.rag;

						last_app_id = this_app_id;
					}

					microcell["filename"] = r._filename;
					microcell["target_path"] = r._path;
					microcell["type"] = r._type;
					microcell["content"] = r._content;

					last_cell.Add(microcell);
				}

				// The final application never meets an id change, so its cell is written here.
				if (last_cell != null && last_cell.MicrocellCount > 0)
					caller.Report.SetCell(tran, last_app_id, Parent.Identifier, this.Identifier, last_cell, caller);
			}
		}

		private class MyView : View<MyView>
		{
			public String _filename;
			public String _path;
			public String _content;
			public String _type;


			public int? _application_id = null;

			public MyView()
			{}

			protected static MyView ObjectFactory(Object[] aValues)
			{
				MyView my_view = new MyView();

				int i = 0;

				// Column order is application id, filename, path, content, type; content comes
				// before type here, although the microcell lists type first.
				my_view._application_id = (aValues[i] != DBNull.Value) ? (int?)aValues[i] : null;

				my_view._filename = (aValues[++i] == DBNull.Value)? null : (String)aValues[i];
				my_view._path = (aValues[++i] == DBNull.Value)? null : (String)aValues[i];				
				my_view._content = (aValues[++i] == DBNull.Value)? null : (String)aValues[i];
				my_view._type = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];

				return my_view;
			}

			protected static void BindParams(Transaction aTran)
			{}

			protected override void Marshal(Transaction aTran)
			{}

			protected override void Unmarshal(Transaction aTran)
			{}

			public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Common.Resource.GetStringResource("BriveTor.ASM.Win2003Module.SEC.ATC_001.sql");
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;

				MyView[] ret = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
				return ret;
			}
		}
	}
}
