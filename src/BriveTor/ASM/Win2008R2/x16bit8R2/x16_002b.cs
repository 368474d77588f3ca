/*
 * Builds this rule's report cells from a SQL query. ProcessApplications calls
 * MyView.Retrieve16BitEntries, which loads a SQL text resource, inserts the caller's application
 * IDs and runs it, with ObjectFactory turning each result row into a MyView. The rows are walked
 * in order and grouped by application id. Each run of rows sharing an id goes to
 * caller.Report.SetCell as one Cell holding filename and location microcells, and a single Cell
 * and Microcell are reused for every group and row.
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
    class W2K8R2_x16bit_x16_002b : RulePropertiesImplementation 
	{
		public W2K8R2_x16bit_x16_002b(RuleGroup rule_group) : base(rule_group) { }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) 
		{
			///////////////////////////////////////////////////////////////////////
			// Get the data.
			///////////////////////////////////////////////////////////////////////
			MyView[] views = MyView.Retrieve16BitEntries(tran, caller);

			// A null array ends the rule without reporting; an empty array also reports nothing,
			// through the length check below.
			if (views == null) return;
			///////////////////////////////////////////////////////////////////////
			// Populate the Report data.
			///////////////////////////////////////////////////////////////////////
			if (views.Length > 0)
			{
				CellFields cell_fields_temp  = new CellFields();
				Cell cell = null;
				CellFields cell_fields = new CellFields();
				cell_fields.Add("filename");
				cell_fields.Add("location");
				Microcell mc = new Microcell(cell_fields);
				// Sentinel so the first row opens a group; e.g. ids 5, 5, 7 give a cell for 5 with
				// two rows, flushed when 7 arrives, and a cell for 7, flushed after the loop.
				int cell_num = int.MaxValue;
				foreach (MyView view in views) 
				{
				    // Every row must carry an application id, because casting a null int? to int
				    // throws InvalidOperationException.
				    int application_id = (int)view._application_id;
				    if (cell_num != application_id) 
				    {
				        // For the first group there is nothing to flush, so the Cell is created;
				        // for later groups the finished cell is sent under its application id
				        // before the same object is recycled.
				        if (cell != null) caller.Report.SetCell(tran, cell_num, Parent.Identifier, Identifier, cell, caller);
				        else cell = new Cell(cell_fields_temp);
				        cell.Recycle();
				        cell.RAG = rag;
				        cell_num = application_id;
				    }
				    mc["filename"] = view._filename;
				    mc["location"] = view._targetpath;
				    cell.Add(mc);
				}
				// Flushes the last group, which the loop itself never sends; cell is set here
				// because the array is non-empty.
				caller.Report.SetCell(tran, cell_num, Parent.Identifier, Identifier, cell, caller);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		//  Data Access Layer
		///////////////////////////////////////////////////////////////////////////
        internal class MyView : View<MyView>
        {
			public string _targetpath;
			public string _filename;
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
				// Columns are read by position, so the query must return application id, target
				// path and file name in that order; ++i moves to the next index before both reads
				// on each line, and DBNull becomes null.
				e._application_id = aValues[i]  == DBNull.Value ? null : (int?)(aValues[i]);
				e._targetpath = aValues[++i]  == DBNull.Value ? null : (string)(aValues[i]);
				e._filename = aValues[++i]  == DBNull.Value ? null : (string)(aValues[i]);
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
			public static MyView[] Retrieve16BitEntries(Transaction tran, ReportDataGenerator caller)
			{
			    tran.CreateCommand();
			    string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.x16bit.x16_002b.sql");
			    // The application IDs replace the {APP_IDS} token as plain text rather than as a
			    // bound parameter, which is why BindParams has nothing to do.
			    sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
			    tran.Cmd.CommandText = sql;
			    tran.Cmd.CommandType = System.Data.CommandType.Text;
				// Runs the command through the base class, passing on the caller's execution
				// callback and poll interval.
				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
        }
	}
}
