/*
 * Lists, for every requested application, the files returned by the SQL kept as the embedded
 * resource VSCUT_001.sql, with filename, target path, version and version number. RetrieveEntries
 * fills in the application ids and runs the query. ProcessApplications walks the rows and groups
 * consecutive rows with the same application id into one cell. It writes each cell to the report
 * when the id changes and once more at the end. Rows of one application that are not adjacent in
 * the result go out in separate SetCell calls.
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
		/// All the sys files from the catalog&apos;s install directory and all sub-folders with a .sys, .drv or .dll extension and The FILENAME, PATH, VERSION and VERSION NUMBER
		/// </summary>
		
		[AppVVersion(AppVVersion.Version23)]
		internal class VSCUT_001: RulePropertiesImplementation
		{
			#region Constructor


			/// <summary>
			/// Constructor common to all Rule Implementations
			/// </summary>
			public VSCUT_001(RuleGroup rule_group) : base( rule_group) { }

			#endregion

			/// <summary>
			/// Process applications, reading data and adding to VR.
			/// </summary>
			/// <param name="tran"></param>
			/// <param name="caller"></param>
			public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
			{
				MyView[] my_view_entries = MyView.RetrieveEntries( tran, caller );

				// Null means nothing to report; an empty array fails the length test and writes
				// nothing.
				if ( my_view_entries == null ) return;

				if ( my_view_entries != null && my_view_entries.Length > 0 )
				{
					CellFields cfs = new CellFields();
						// No fields defined, so microcells make no sense.
					Cell cell = null;


					CellFields file_cfs = new CellFields();
					file_cfs.Add( "filename" );
					file_cfs.Add( "target_path" );
					file_cfs.Add( "version" );
					file_cfs.Add( "version_number", ValueTypeEnum.Integer );
					// One microcell is refilled for every row and passed to cell.Add.
					Microcell file = new Microcell( file_cfs );

					// int.MaxValue stands for no group yet; it is never written, since cell is
					// still null on the first row.
					int current_app_id = int.MaxValue;

					foreach ( MyView row in my_view_entries )
					{
						int app_id = row._application_id.Value;

						if ( current_app_id != app_id )
						{
							// On the first row cell is null, so a cell is made instead of written;
							// each later id change writes the finished group first.
							if ( cell != null )
								caller.Report.SetCell( tran, current_app_id, Parent.Identifier, Identifier, cell, caller );

							else
								cell = new Cell( cfs );

							// Recycle empties the cell so the new application starts without the
							// previous group's microcells.
							cell.Recycle();
							cell.RAG = rag;

							current_app_id = app_id;
						}
						
						file[ "filename" ] = row._long_filename;
						file[ "target_path" ] = row._target_path;
						file[ "version" ] = row._version;
						file[ "version_number" ] = row._version_number;

						cell.Add( file );
					}

					// Writes the last group, for which the loop never sees an id change.
					caller.Report.SetCell( tran, current_app_id, Parent.Identifier, Identifier, cell, caller );
				}
			}


			/// <summary>
			/// One result row; its fields are filled by position in ObjectFactory.
			/// </summary>
			internal class MyView : View<MyView>
			{
				public int? _application_id = null;
				public string _long_filename;
				public string _target_path;
				public string _version;
				public long? _version_number = null;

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
					// Column order must be application id, long filename, target path, version,
					// version number. DBNull gives null; version number must arrive as a 64-bit
					// value, since unboxing to long needs an exact type match.
					oRetVal._application_id = (aValues[ idx ] == System.DBNull.Value  ?  ( int? )null  :  (int)aValues[ idx ]);
					oRetVal._long_filename = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._target_path = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._version = (string)(aValues[ ++idx ] == System.DBNull.Value  ?  null  :  (string)aValues[ idx ]);
					oRetVal._version_number = (aValues[ ++idx ] == System.DBNull.Value  ?  ( long? )null  :  (long)aValues[ idx ]);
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
				public static MyView[] RetrieveEntries(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
				{
				 tran.CreateCommand();

				 // {APP_IDS} in the resource text is replaced by caller.ApplicationIDs as plain
				 // text, so that value must already be a list the SQL can use.
				 string s = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VSCUT_001.sql");
				 s = s.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = s;
				tran.Cmd.CommandType = System.Data.CommandType.Text;

				return AsynchExecuteAndConstructArray(tran,caller.SqlExecutingCallback,caller.SqlExecutingCallbackPollInterval);

				}
				#endregion


			}
		}
	}
}
