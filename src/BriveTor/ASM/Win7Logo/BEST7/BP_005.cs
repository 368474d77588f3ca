/*
 * Reports signed-file rows per application. A nested view runs an embedded SQL query for the
 * caller's application ids and maps each row to a filename, target path, version and numeric
 * version. The rule groups consecutive rows sharing an application id into one reused cell of
 * microcells and reports each cell when the id changes, then once more after the loop. No row is
 * skipped, so every row ends up in some cell.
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
	/// W7_BP_005
	/// </summary>
	internal class W7_BP_005 : RulePropertiesImplementation
	{	
	
		public W7_BP_005( RuleGroup rule_group ) : base( rule_group ) { }

		public override void ProcessApplications ( Transaction tran, ReportDataGenerator caller )
		{			
			MyView[] hits = MyView.RetrieveSignedFiles( tran, caller );
			// A null result ends the rule; an empty array reports nothing.
			if ( hits == null ) return;
			if ( hits.Length > 0 ) 
			{				
				CellFields cell_fields_def = new CellFields();
				Cell cell = null;
						
				CellFields microcell_fields_def = new CellFields();
				microcell_fields_def.Add( "filename");	
				microcell_fields_def.Add( "target_path");				
				microcell_fields_def.Add( "version");
                microcell_fields_def.Add("version_number", ValueTypeEnum.Microsoft);				
				Microcell microcell = new Microcell ( microcell_fields_def );

				// int.MaxValue marks that no application has been seen; the first row with another
				// id creates the single Cell that is reused afterwards.
				int previous_app_id = int.MaxValue;
								
				foreach ( MyView hit in hits )
				{	
					int app_id = hit._application_id.Value;
						
					// If the app changed, report the previous cell and initialize a new one
					if ( previous_app_id != app_id ) {

						if ( cell != null ) {							
							caller.Report.SetCell(
								tran,
								previous_app_id,
								((Identity)Parent).Identifier,
								Identifier,
								cell,
								caller);
						}
						else cell = new Cell(cell_fields_def);

						// Recycle runs after SetCell, so the previous application's cell is
						// reported before the reused object is prepared for the next one.
						cell.Recycle();
						cell.RAG = this.rag;

						previous_app_id = app_id;
					}
						
					microcell[ "filename"] = hit._filename;
					microcell[ "target_path"] = hit._targetpath;
					microcell[ "version"] = hit._version;
					microcell[ "version_number"] = hit._version_number;
					cell.Add (microcell);
				}

				// Left unguarded because hits is non-empty and no row is skipped, so
				// previous_app_id already names the last application.
				caller.Report.SetCell(
					tran,
					previous_app_id,
					((Identity)Parent).Identifier,
					Identifier,
					cell,
					caller);
			}				
		}

		private class MyView : View<MyView>
		{
			public MyView() {;}

			protected static MyView ObjectFactory ( object[] aValues ) {
				MyView v = new MyView();
				int n = 0;
				// Positions 0 to 4 must be application id, filename, target path, version and
				// version number. The last must arrive as a boxed long, since (long) on a boxed
				// int throws InvalidCastException.
				v._application_id = aValues[n] == DBNull.Value ? default(int?) : (int) aValues[n];
				v._filename = aValues[++n] == DBNull.Value ? default(string) : (string) aValues[n];
				v._targetpath = aValues[++n] == DBNull.Value ? default(string) : (string) aValues[n];
				v._version = aValues[++n] == DBNull.Value ? default(string) : (string) aValues[n];
				v._version_number = aValues[++n] == DBNull.Value ? default(long?) : (long) aValues[n];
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

		    public static MyView[] RetrieveSignedFiles(Transaction tran, ReportDataGenerator caller)
        	{
				tran.CreateCommand();

				tran.Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win7.BEST.BP_005.sql").Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandType = CommandType.Text;

                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}
			
			public string _filename;
			public string _targetpath;
			public string _version;
			public int? _application_id;
			public long? _version_number;
		}
	}
}
