/*
 * Reports custom-action rows per application. A nested view runs an embedded SQL query limited to
 * the caller's application ids and maps each result row to an object. The rule then folds
 * consecutive rows with the same application id into one cell, holding one microcell per row. One
 * Cell and one Microcell object are reused throughout, so each cell goes to caller.Report.SetCell
 * before it is recycled for the next application.
 */
using System;
using System.Data;
using Microsoft.Win32;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win7Logo.BEST7
{
	/// <summary>
	/// W7_BP_004
	/// </summary>
	internal class W7_BP_004 : RulePropertiesImplementation
	{		
		public W7_BP_004( RuleGroup rule_group ) : base( rule_group ) { }

		public override void ProcessApplications ( Transaction tran, ReportDataGenerator caller )
		{

			MyView[] misc_hits = MyView.RetrieveCustomActions( tran, caller );
			// A null array ends the rule without reporting anything, and so does an empty one.
			if ( misc_hits == null ) return;
			if ( misc_hits.Length > 0 ) 
			{			
				CellFields cell_fields_def = new CellFields();
				Cell cell = null;
						
				CellFields microcell_fields_def = new CellFields();
				microcell_fields_def.Add( "action");	
				microcell_fields_def.Add( "type");				
				microcell_fields_def.Add( "source");				
				microcell_fields_def.Add( "target");				
				Microcell microcell = new Microcell ( microcell_fields_def );
				
				// int.MaxValue marks that no application has been seen yet; the final SetCell also
				// uses it to tell whether any row survived the filter.
				int previous_app_id = int.MaxValue;
								
				// Cells follow runs of equal ids, so rows must arrive grouped by application. For
				// example, ids 7, 7, 9 give a cell for 7 with two microcells, reported when 9
				// appears, and a cell for 9, reported after the loop.
				foreach ( MyView misc_hit in misc_hits )
				{
					int app_id = misc_hit._application_id.Value;
					// Rows whose application id maps to null in caller.AppId2App are dropped and
					// leave previous_app_id untouched.
					if (caller.AppId2App[app_id] == null)
					{
						continue;
					}
						
					// If the app changed, report the previous cell and initialize a new one
					if ( previous_app_id != app_id ) {

						if ( cell != null ) caller.Report.SetCell(
							tran,							previous_app_id,
							((Identity)Parent).Identifier,
							Identifier,
							cell,
							caller);
                        else cell = new Cell(cell_fields_def);

						cell.Recycle();
						cell.RAG = this.rag;

						previous_app_id = app_id;
					}
						
					microcell[ "action"] = misc_hit._action;
					microcell[ "type"] = misc_hit._type.ToString();
					microcell[ "source"] = misc_hit._source;
					microcell[ "target"] = misc_hit._target;
					cell.Add (microcell);
				}

                // Skipped when every row was filtered out, so no empty cell is reported.
                if (previous_app_id != int.MaxValue)
                {
                    caller.Report.SetCell(
				tran,
				previous_app_id,
				((Identity)Parent).Identifier,
				Identifier,
				cell,
				caller);
                }
			}				
		}

		private class MyView : View<MyView>
		{
			public MyView() {;}

			protected static MyView ObjectFactory ( object[] aValues ) {
				MyView v = new MyView();
				int n = 0;
				// Columns are read by position: 0 application id, 1 action, 2 type, 3 source, 4
				// target. DBNull becomes null, and each cast needs the exact boxed type, so for
				// example a boxed long in column 0 throws InvalidCastException.
				v._application_id = aValues[n] == DBNull.Value ? default(int?) : (int) aValues[n];
				v._action = aValues[++n] == DBNull.Value ? default(string) : (string) aValues[n];
				v._type = aValues[++n] == DBNull.Value ? default(int?) : (int) aValues[n];
				v._source = aValues[++n] == DBNull.Value ? default(string) : (string) aValues[n];
				v._target = aValues[++n] == DBNull.Value ? default(string) : (string) aValues[n];
				return v;
			}

		    /// <summary>
		    /// No parameters are bound; the application ids reach the query only through the
		    /// {APP_IDS} text replacement.
		    /// </summary>
		    protected static void BindParams(Transaction aTran)
        	{
        	}

        	protected override void Marshal(Transaction aTran)
        	{
        	}

			protected override void Unmarshal(Transaction aTran)
        	{
            }

		    public static MyView[] RetrieveCustomActions(Transaction tran, ReportDataGenerator caller)
        	{
                tran.CreateCommand();

                string sql_resource = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win7.BEST.BP_004.sql");
				sql_resource = sql_resource.Replace("{APP_IDS}", caller.ApplicationIDs); 
                
                tran.Cmd.CommandText = sql_resource;                
                tran.Cmd.CommandType = CommandType.Text;

                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}
			
			public string _action;
			public string _source;
			public string _target;
			public int? _application_id;
			public int? _type;
		}
	}
}
