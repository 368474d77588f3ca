/*
 * Reports services per application, with display name, file name and description, from resource
 * query VSVS_001.sql. RetrieveGUIServices substitutes the application ids and runs the query.
 * ProcessApplications groups consecutive rows with one application id into a cell, writing it on
 * each id change and after the loop. The file name is passed through FileName, and its LongName is
 * what the report shows.
 */
namespace BriveTor.ASM
{
	using BriveTor.ASM.Common;
	using BriveTor.ASM.BusinessLogic;
	using BriveTor.ASM.BusinessLogic.MSI;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
	using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common.RuleModules;
	namespace VirtualisationModule.VMHL
	{
		/// <summary>
		/// Virtual Services, and related filename from the msi_file table
		/// </summary>
		internal class VSVS_001: RulePropertiesImplementation
		{
			#region Constructor


			/// <summary>
			/// Constructor common to all Rule Implementations
			/// </summary>
			public VSVS_001(RuleGroup rule_group) : base( rule_group) { }

			#endregion

			/// <summary>
			/// Process applications, reading data and adding to VR.
			/// </summary>
			/// <param name="tran"></param>
			/// <param name="caller"></param>
			public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
			{
				MyView[] my_view_entries = MyView.RetrieveGUIServices( tran, caller );

				// Null stops the rule with nothing written; an empty array skips grouping.
				if ( my_view_entries == null ) return;

				if ( my_view_entries.Length > 0 )
				{
					CellFields cfs = new CellFields();
						// No fields defined, so microcells make no sense.
					Cell cell = null;


					CellFields file_cfs = new CellFields();
					file_cfs.Add( "display_name" );
					file_cfs.Add( "filename" );
					file_cfs.Add( "description" );
					// The one microcell is refilled per row and passed to cell.Add.
					Microcell file = new Microcell( file_cfs );

					// int.MaxValue marks no group yet; on the first row cell is null, so a cell is
					// created rather than written.
					int current_app_id = int.MaxValue;

					foreach ( MyView row in my_view_entries )
					{
						int app_id = row._application_id.Value;

						if ( current_app_id != app_id )
						{
							if ( cell != null )
								caller.Report.SetCell( tran, current_app_id, Parent.Identifier, Identifier, cell, caller );

							else
								cell = new Cell( cfs );

							// Recycle clears the previous application's microcells before the new
							// group starts.
							cell.Recycle();
							cell.RAG = rag;

							current_app_id = app_id;
						}

						file[ "display_name" ] = row._display_name;
						// The raw column value goes to FileName, and the LongName it exposes is
						// reported instead.
						FileName cf = new FileName(row._filename);
						file[ "filename" ] = cf.LongName;
						file[ "description" ] = row._description;

						cell.Add( file );
					}

						// Writes the final group, which always holds at least one microcell here
						// because the array was non-empty.
						caller.Report.SetCell( tran, current_app_id, Parent.Identifier, Identifier, cell, caller );
				}
			}


			private class MyView : View<MyView>
			{
				public int? _application_id = null;
				public string _display_name;
				public string _filename;
				public string _description;

				#region Constructors


				public MyView()
				{
				}


				#endregion

				#region commonroutines


				protected static new MyView ObjectFactory(  object[] aValues )
				{
					MyView oRetVal = new MyView();
					int idx = 0;
					// Columns are read by position as application id, display name, filename,
					// description; DBNull becomes null.
					oRetVal._application_id = (aValues[ idx ] == System.DBNull.Value  ?  ( int? )null  :  (int)aValues[ idx ]);
					oRetVal._display_name = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._filename = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._description = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					return oRetVal;
				
				}


				protected static new void BindParams( Transaction aTran )
				{
				}


				protected override void Marshal( Transaction aTran )
				{
				}


				protected override void Unmarshal( Transaction aTran )
				{
				}
				public static MyView[] RetrieveGUIServices(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
				{
				 tran.CreateCommand();

				 string s = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VSVS_001.sql");
				 // {APP_IDS} is replaced by caller.ApplicationIDs as plain text. The query must
				 // order rows by application id for the grouping to give one cell per application.
				 s = s.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = s;
				tran.Cmd.CommandType = System.Data.CommandType.Text;

				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,caller.SqlExecutingCallbackPollInterval);

				}
				#endregion


			}
		}
	}
}
