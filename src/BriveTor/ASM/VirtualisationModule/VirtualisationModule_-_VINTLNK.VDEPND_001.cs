/*
 * Reports, per application, rows from the query kept as resource VDEPND_001.sql, each with
 * details, product name, manufacturer, version and source. RetrieveFiles substitutes the
 * application ids and runs the query. ProcessApplications then walks the rows, collecting
 * consecutive rows with the same application id into one cell that is written when the id changes
 * and again after the loop. The version number column is read into MyView but is not placed in any
 * microcell.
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
	namespace VirtualisationModule.VINTLNK
	{
		/// <summary>
		/// Create a View in the database of All application files that depend on other files as defined in ExtendedSuiteDependency table and in which the destination file is not part of the application
		/// </summary>
		internal class VDEPND_001: RulePropertiesImplementation
		{
			#region Constructor


			/// <summary>
			/// Constructor common to all Rule Implementations
			/// </summary>
			public VDEPND_001(RuleGroup rule_group) : base( rule_group) { }

			#endregion

			/// <summary>
			/// Process applications, reading data and adding to VR.
			/// </summary>
			/// <param name="tran"></param>
			/// <param name="caller"></param>
			public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
			{
				MyView[] my_view_entries = MyView.RetrieveFiles( tran, caller );

				// Null ends the rule with nothing written; an empty array then skips all grouping.
				if ( my_view_entries == null ) return;

				if ( my_view_entries.Length > 0 )
				{
					CellFields cfs = new CellFields();
						// No fields defined, so microcells make no sense.
					Cell cell = null;


					CellFields file_cfs = new CellFields();
					file_cfs.Add( "details" );
					file_cfs.Add( "product_name" );
					file_cfs.Add( "manufacturer" );
					file_cfs.Add( "version" );
					file_cfs.Add( "source" );
					// The same microcell object is refilled for every row and passed to cell.Add;
					// its five fields are the ones set below.
					Microcell file = new Microcell( file_cfs );

					// int.MaxValue means no group has begun; on the first row cell is null, so
					// nothing is written under it.
					int current_app_id = int.MaxValue;

					foreach ( MyView row in my_view_entries )
					{
						int app_id = row._application_id.Value;

						if ( current_app_id != app_id )
						{
							// A change of id writes the finished group, or on the first row
							// creates the one shared cell.
							if ( cell != null )
								caller.Report.SetCell( tran, current_app_id, Parent.Identifier, Identifier, cell, caller );

							else
								cell = new Cell( cfs );

							// Clearing the cell keeps one application's rows out of the next.
							cell.Recycle();
							cell.RAG = rag;

							current_app_id = app_id;
						}

						file[ "product_name" ] = row._product_name;
						file[ "manufacturer" ] = row._manufacturer;
						file[ "version" ] = row._version;
						file[ "source" ] = row._source;
						file[ "details" ] = row._details;

						cell.Add( file );
					}

					// Writes the last group after the loop; the count check skips the write if no
					// microcell was added.
					if ( cell != null  &&  cell.MicrocellCount > 0 )
						caller.Report.SetCell( tran, current_app_id, Parent.Identifier, Identifier, cell, caller );
				}
			}


			/// <summary>
			/// Holds one query row; ObjectFactory fills it by position.
			/// </summary>
			private class MyView : View<MyView>
			{
				public int? _application_id = null;
				public string _details;
				public string _product_name;
				public string _version;
				public long? _version_number = null;
				public string _manufacturer;
				public string _source;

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
					// Expects the query's columns in this order: application id, details, product
					// name, manufacturer, version, version number, source. DBNull becomes null;
					// otherwise each value must already have the cast type, so version number must
					// be a 64-bit integer.
					oRetVal._application_id = (aValues[ idx ] == System.DBNull.Value  ?  ( int? )null  :  (int)aValues[ idx ]);
					oRetVal._details = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._product_name = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._manufacturer = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._version = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._version_number = (aValues[ ++idx ] == System.DBNull.Value  ?  ( long? )null  :  (long)aValues[ idx ]);
					oRetVal._source = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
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
				public static MyView[] RetrieveFiles(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
				{
				 tran.CreateCommand();

				 string s = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VINTLNK.VDEPND_001.sql");
				 // The {APP_IDS} placeholder is replaced textually with caller.ApplicationIDs.
				 // Rows must come back ordered by application id for the grouping in
				 // ProcessApplications to give one cell per application.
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
