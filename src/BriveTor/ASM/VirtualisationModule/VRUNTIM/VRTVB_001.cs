/*
 * Executes an embedded SQL query for the caller's applications and groups its rows into report
 * cells, one per application, each row adding a microcell of file name, target path, version,
 * numeric version and server DLL. ProcessApplications fetches rows through the nested
 * MyView.RetrieveCplFiles, and MyView.ObjectFactory turns one row of column values into a MyView.
 * The same Cell and Microcell objects are reused throughout; a cell is handed to
 * caller.Report.SetCell whenever the application id changes and once after the loop, so the query
 * has to return rows grouped by application id.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.VirtualisationModule.VRUNTIM
{
	[AppVVersion(BriveTor.ASM.Common.AppVVersion.V5_Full)]
	class VRTVB_001 : RulePropertiesImplementation
	{
		public VRTVB_001(RuleGroup rule_group) : base(rule_group) { }

		public override void  ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// On a null result the method returns before any cell is written; zero rows are
			// skipped by the length check.
			MyView[] rows = MyView.RetrieveCplFiles(tran, caller);
			if (rows == null)
				return;

			//-----------------------------------------------------
			//Any data?
			//-----------------------------------------------------
			if (rows.Length > 0)
			{
				CellFields cell_fields = new CellFields();
				Cell cell = null;

				//-----------------------------------------------------
				//Declare a microcell store.
				//-----------------------------------------------------

				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int64ValueType);
                microcell_fields.Add("server_dll");

				// A single Microcell serves every row; all five values are overwritten each time
				// before cell.Add.
				Microcell microcell = new Microcell(microcell_fields);

				// The int.MaxValue start guarantees the first row opens a cell. With ids 3, 5, 5:
				// row one creates the cell for 3, row two writes 3 and recycles the cell for 5,
				// row three adds to 5, and the closing SetCell writes 5.
				int last_application = int.MaxValue;

				//-----------------------------------------------------
				//Process all the data - and bin it the cells
				//-----------------------------------------------------

                foreach (MyView row in rows)
                {
                    // A null application id throws InvalidOperationException here.
                    int application_id = row._application_id.Value;

                    //-----------------------------------------------------
                    //Is this a new application?
                    //-----------------------------------------------------
                    if (last_application != application_id)
                    {
                        // Only the first application finds cell null and creates it; every later
                        // change first writes the finished cell under last_application, still the
                        // old id.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, last_application,Parent.Identifier,Identifier,cell,caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }

                        //-----------------------------------------------------
                        //Create a new cell in the report. Recycle it so that
                        //the cell header fields remain but the microcells are destroyed
                        //and re-rag it from the rule definition.
                        //-----------------------------------------------------
                        cell.Recycle();
                        cell.RAG = rag;

                        last_application = application_id;
                    }

                    microcell["filename"] = row._long_filename;
                    microcell["target_path"] = row._target_path;
                    microcell["version"] = row._version;
                    microcell["version_number"] = row._version_number;
                    microcell["server_dll"] = row._import_dll;
                                        
                    cell.Add(microcell);
                }

                //-----------------------------------------------------
                //Set the last cell
                //-----------------------------------------------------
                caller.Report.SetCell(tran, last_application, Parent.Identifier, Identifier, cell, caller);
			}
		}

		/// <summary>
		/// This is an internal class that represents each row of the set returned from the database
		/// </summary>
		private class MyView: View<MyView>
		{
			public int?    _application_id = null;
			public string  _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _import_dll;
			
			public MyView() : base() { }

			protected static MyView ObjectFactory(System.Object[] aValues)
			{
				MyView row = new MyView();

				// c indexes columns by position: 0 is the application id and each ++c moves to the
				// next, up to 5, so the query's six columns must keep this order and their int,
				// string and long types, or a cast throws; DBNull maps to null.
				int c = 0;
                row._application_id = (aValues[c] != DBNull.Value ?
                   (Nullable<int>)(int)aValues[c] : null);

                row._long_filename = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                row._target_path = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                row._version = aValues[++c] == DBNull.Value ? null : (string)aValues[c];
                row._version_number = (aValues[++c] != DBNull.Value ?
                    (Nullable<long>)(long)aValues[c] : null);
                row._import_dll = aValues[++c] == DBNull.Value ? null : (string)aValues[c];

				return row;
			}

			/// <summary>
			/// Empty since the query has no parameters; ids are written into the SQL text.
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{}

			protected override void Marshal(Transaction aTran)
			{}

			protected override void Unmarshal(Transaction aTran)
			{}

			public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VRUNTIM.VRTVB_001.sql");
                // {APP_IDS} in the resource is swapped for caller.ApplicationIDs by straight text
                // replacement.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}
	}
}
