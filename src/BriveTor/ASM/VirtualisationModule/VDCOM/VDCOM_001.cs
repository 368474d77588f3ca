/*
 * Runs one SQL query for the selected applications and turns each result row into a MyView. It
 * then reports the rows, grouped by application, as report cells. ProcessApplications gets the
 * rows from MyView.RetrieveCplFiles and walks them in order, filling one Microcell per row and
 * adding it to a single Cell. That Cell goes to caller.Report.SetCell each time the application id
 * changes, and once more after the last row.
 */
using System;
using System.Data;
using System.Xml.Schema;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Shared;
using Identity = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity;

namespace BriveTor.ASM.VirtualisationModule.VDCOM
{
    class VDCOM_001 : RulePropertiesImplementation
    {
        private class MyView : View<MyView>
        {
            public System.Nullable<int> _application_id = null;
			public string _long_filename = null;
			public string _target_path = null;
			public string _version = null;
			public System.Nullable<long> _version_number = null;
            
			/// <summary>
			/// Values are read strictly by position 0 to 4, so the query must return application
			/// id, long filename, target path, version and version number in that order. DBNull
			/// becomes null, and anything else is unboxed directly. A version number that arrives
			/// as an int rather than a long therefore throws InvalidCastException.
			/// </summary>
			protected static MyView ObjectFactory( object[] aValues )
            {
                MyView atom = new MyView();
                int v = 0;

				atom._application_id = aValues[v] == DBNull.Value ? (System.Nullable<int>)null : (int)aValues[v];
				atom._long_filename = aValues[++v] == DBNull.Value ? (string)null : (string)aValues[v];
				atom._target_path = aValues[++v] == DBNull.Value ? (string)null : (string)aValues[v];
				atom._version = aValues[++v] == DBNull.Value ? (string)null : (string)aValues[v];
				atom._version_number = aValues[++v] == DBNull.Value ? (System.Nullable<long>)null : (long)aValues[v];
                
				return atom;
            }

			/// <summary>
			/// Nothing is bound here because the application ids are written straight into the SQL
			/// text in RetrieveCplFiles.
			/// </summary>
			protected static void BindParams( Transaction aTran )
            {
            }

			protected override void Marshal(Transaction aTran)
			{}

			protected override void Unmarshal(Transaction aTran)
			{}

			public static MyView [] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VDCOM.DCOM_001.sql");
				// string.Replace is textual: if the resource lacks the {APP_IDS} placeholder, the
				// query runs unchanged.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                    tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;

				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, (object) null);
			}
        }

        public VDCOM_001(RuleGroup rule_group) : base(rule_group) {}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] list = MyView.RetrieveCplFiles(tran, caller);
			if (list == null) return;

			if(list.Length > 0)
			{
				CellFields cell_fields = new CellFields();

				Cell cell = null;

				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("filename");
				microcell_fields.Add("target_path");
				microcell_fields.Add("version");
				microcell_fields.Add("version_number", ValueTypeEnum.BigInteger);

				Microcell microcell = new Microcell(microcell_fields);

				// int.MaxValue is a sentinel that makes the first row differ from the current id,
				// so that row creates the Cell.
				int current_application_id = int.MaxValue;
				foreach(MyView i in list)
				{
					// Casting a null application id throws InvalidOperationException, so every row
					// needs one.
					int application_id = (int)i._application_id;

					// Grouping works only if each application's rows arrive together; with ids 5,
					// 7, 5, SetCell would run twice for id 5.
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

					microcell["filename"] = i._long_filename;
					microcell["target_path"] = i._target_path;
					microcell["version"] = i._version;
					microcell["version_number"] = i._version_number;

					cell.Add(microcell);
				}

				// The loop sends a group only when the next one starts, so the final group is sent
				// here.
				caller.Report.SetCell(tran, current_application_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
			}

		}
	}
}
