/*
 * Keeps an application's data in the database and serves it back. Unrecognised MSI table data goes
 * into two session temp tables by bulk copy. One SQL batch then folds those rows into the shared
 * msi_any_* tables. Bracketed property references are resolved, and package, product and summary
 * values are read from an MSI DataSet. Applications can be searched, read, converted, deleted and
 * given a state, all through the instance or passed Transaction, which owns the connection and the
 * shared command slot used by ExecuteSQLCommand.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq ;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common ;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
	public partial class Application : Entity<asm_application>
	{
		/// <summary>
		/// Expects unknown_msi_data to hold an "msi_any_column" table and an
		/// "msi_any_table_column_value" table with a "stringized_value" column, and runs everything
		/// on sh's transaction. The order is fixed: create the temp tables, prepare the values,
		/// bulk copy both tables, then run the batch that reads and drops the temp tables.
		/// </summary>
		private static void StoreUnknownTables( ProcessingTask task, asm_application app, ServiceHelper sh, DataSet unknown_msi_data )
		{
			task.UpdateProgress( "Storing unknown tables", "" ) ;

			// A "#" prefix plus a GUID in "N" format (32 hex digits) makes a session-local temp
			// table whose name cannot collide with another run. The case-sensitive collation keeps
			// names that differ only by case apart.
			string msi_any_table = "#" + System . Guid . NewGuid () . ToString ( "N" ) ;
			string ssql = string . Format
			(
				@"CREATE TABLE {0}
( table_name nvarchar( 75 ) COLLATE Latin1_General_CS_AS not null,
  name_ nvarchar( 75 ) COLLATE Latin1_General_CS_AS not null,
  index_ int not null,
  type_ nvarchar( 50 ) COLLATE Latin1_General_CS_AS not null,
  size_ int not null,
  nullable bit not null,
  localizable bit not null,
  temporary bit not null )" ,
				msi_any_table
			) ;
			Application . ExecuteSQLCommand( sh, ssql ) ;

			string msi_any_table_value = "#" + System . Guid . NewGuid () . ToString ( "N" ) ;
			ssql = string . Format
			(
				@"CREATE TABLE {0}
( table_name nvarchar( 75 ) COLLATE Latin1_General_CS_AS not null,
  row_index int not null,
  column_index int not null,
  value nvarchar( 4000 ) COLLATE Latin1_General_CS_AS null,
  huge_value ntext null )" ,
				msi_any_table_value
			) ;
			Application . ExecuteSQLCommand( sh, ssql ) ;

			DataColumn stringized_values_column = unknown_msi_data . Tables [ "msi_any_table_column_value" ] . Columns [ "stringized_value" ] ;
			// These columns are added to the caller's DataSet, so the method can run only once per
			// DataSet; adding a column with an existing name throws.
			unknown_msi_data . Tables [ "msi_any_table_column_value" ] . Columns . Add ( new DataColumn ( "value", typeof ( string ) ) ) ;
			unknown_msi_data . Tables [ "msi_any_table_column_value" ] . Columns . Add ( new DataColumn ( "huge_value", typeof ( string ) ) ) ;

			foreach ( DataRow row in unknown_msi_data . Tables [ "msi_any_table_column_value" ] . Rows)
			{
				// A null stringized_value leaves both new columns null, and KeepNulls carries that
				// null to the server.
				if ( row [ stringized_values_column ] != DBNull . Value )
				{
					string value = ( string  ) row [ stringized_values_column ] ;
					// Text over 4000 characters does not fit the nvarchar(4000) value column. The
					// full text goes to huge_value, and value gets a tagged base64 SHA-256 hash of
					// its UTF-16 bytes so it can still be matched and deduplicated. For a
					// 5000-character string, huge_value holds all 5000 characters and value holds
					// 93 (24 + 44 base64 characters + 25).
					if ( value . Length > 4000 )
					{
						using ( System . Security . Cryptography . SHA256 sha1 = new System . Security . Cryptography . SHA256Managed () )
						{
						    byte [ ] sha1_hash = sha1 . ComputeHash ( System . Text . Encoding . Unicode . GetBytes ( value ) ) ;

						    row [ "huge_value" ] = value ;
						    row [ "value" ] = "<huge_value_hash_base64>" + System . Convert . ToBase64String ( sha1_hash ) + "</huge_value_hash_base64>" ;
						}
					}
					else
					{
						row [ "value" ] = value ;
					}					    	
				}
			}

			task.UpdateProgress( "Storing unknown tables", "Bulk copying the column data" ) ;

			Logger . Debug ( "Creating BulkCopyObject for msi_any_column" ) ;
			// The bulk copy uses the transaction's own connection and SqlTransaction. That is
			// needed to see the session temp table and to roll back with the rest of the work.
			using ( SqlBulkCopy bulkCopy = new SqlBulkCopy ( ( SqlConnection ) sh . Transaction . DBL_Transaction . Cnx, SqlBulkCopyOptions . KeepNulls, sh . Transaction . DBL_Transaction . SqlTransaction ) )
			{
				try
				{
					Logger . Debug ( "Created BulkCopyObject - Processing all rows" ) ;

					bulkCopy . BulkCopyTimeout = sh . Transaction . DBL_Transaction . DBConfiguration . BulkCopyTimeout ;
					// No column mappings are set here, so columns copy by position; the column
					// order of "msi_any_column" must match the CREATE TABLE above.
					bulkCopy . DestinationTableName = msi_any_table ;

					Logger . Debug ( "Starting bulk copy for table: msi_any_column" ) ;
					bulkCopy . WriteToServer ( unknown_msi_data . Tables [ "msi_any_column" ] ) ;
					Logger . Debug ( "Completed bulk copy" ) ;
				}
				catch ( Exception ex )
				{
					SqlException sql_ex = ex as SqlException ;
	               	// Error 1205 is SQL Server's deadlock-victim error; it is passed on as a
	               	// SqlException so callers can tell it apart. Any other failure becomes an
	               	// ASMException naming the temp table.
	               	if ( sql_ex != null && sql_ex . Number == 1205 )
	               	{
	               		throw sql_ex ;
	               	}

					throw new ASMException ( "Failed to bulk copy into table: " + msi_any_table + " due to error: " + ex . Message ) ;
				}
			}

			task . UpdateProgress ( "Storing unknown tables", "Bulk copying the value data" ) ;

			Logger . Debug ( "Creating BulkCopyObject for msi_any_table_column_value" ) ;
			using ( SqlBulkCopy bulkCopy = new SqlBulkCopy ( ( SqlConnection ) sh . Transaction . DBL_Transaction . Cnx, SqlBulkCopyOptions . KeepNulls, sh . Transaction . DBL_Transaction . SqlTransaction ) )
			{
				try
				{
					Logger . Debug ( "Created BulkCopyObject - Processing all rows" ) ;

					// Mappings by name are needed because the source table has extra columns, such
					// as stringized_value, that the destination lacks.
					bulkCopy . ColumnMappings . Add ( "table_name", "table_name" ) ;
					bulkCopy . ColumnMappings . Add ( "row_index", "row_index" ) ;
					bulkCopy . ColumnMappings . Add ( "column_index", "column_index" ) ;
					bulkCopy . ColumnMappings . Add ( "value", "value" ) ;
					bulkCopy . ColumnMappings . Add ( "huge_value", "huge_value" ) ;

					bulkCopy . BulkCopyTimeout = sh . Transaction . DBL_Transaction . DBConfiguration . BulkCopyTimeout ;
					bulkCopy . DestinationTableName = msi_any_table_value ;

					Logger . Debug ( "Starting bulk copy for table: msi_any_table_column_value" ) ;
					bulkCopy . WriteToServer ( unknown_msi_data . Tables [ "msi_any_table_column_value" ] ) ;
					Logger . Debug ( "Completed bulk copy" ) ;
				}
				catch ( Exception ex )
				{
					SqlException sql_ex = ex as SqlException ;
	               	if ( sql_ex != null && sql_ex . Number == 1205 )
	               	{
	               		throw sql_ex ;
	               	}

					throw new ASMException ( "Failed to bulk copy into table: " + msi_any_table_value + " due to error: " + ex . Message ) ;
				}
			}

			task . UpdateProgress ( "Storing unknown tables", "Processing the unknown msi data in the database" ) ;

			// Order matters in this batch. It adds table names and links them to the application
			// ({2}), then data types, then columns, which need data_type_id. Table columns need
			// both column_id and table_application_id, and rows need column, table link and value
			// ids. {0} is the column temp table and {1} the value temp table. A column row is
			// reused only when name, type, size and all three flags match. Values already in
			// msi_any_value are removed from #unique_values before inserting, and the LEFT JOIN
			// gives a null value_id for null values.
			ssql = @"
-- Get unique table names first
CREATE TABLE #table_names
( table_name nvarchar( 75 ) COLLATE Latin1_General_CS_AS not null )

INSERT INTO #table_names 
	SELECT DISTINCT table_name COLLATE Latin1_General_CS_AS from [dbo].[{0}]

-- Create the any_table entries. 
INSERT INTO msi_any_table ( [name] )
	SELECT table_name FROM #table_names tn
		LEFT JOIN [dbo].[msi_any_table] mat ON tn.table_name = mat.[name] COLLATE Latin1_General_CS_AS 
		WHERE mat.table_id is null

-- Create the any_table_application entries. 
INSERT INTO [dbo].[msi_any_table_application] ( table_id, application_id )
	SELECT mat.table_id, {2} FROM [dbo].[msi_any_table] mat
		INNER JOIN #table_names ut ON mat.[name] = ut.table_name COLLATE Latin1_General_CS_AS 

DROP TABLE #table_names

-- Get unique data type names
CREATE TABLE #data_type_names
( type_name nvarchar( 75 ) COLLATE Latin1_General_CS_AS not null )

INSERT INTO #data_type_names
	SELECT DISTINCT type_ from [dbo].[{0}]

-- Create the any_data_type entries. 
INSERT INTO msi_any_data_type ( [name] )
	SELECT type_name FROM #data_type_names udtn
		LEFT JOIN [dbo].[msi_any_data_type] madt ON madt.[name] = udtn.type_name COLLATE Latin1_General_CS_AS 
		WHERE madt.data_type_id is null

DROP TABLE #data_type_names

INSERT INTO [dbo].[msi_any_column] ( [name], data_type_id, size_limit, localizable, nullable, temporary )
	SELECT DISTINCT col.name_ COLLATE Latin1_General_CS_AS , madt.data_type_id, col.size_, col.localizable, col.nullable, col.temporary
	FROM [dbo].[{0}] col 
	INNER JOIN [dbo].[msi_any_data_type] madt ON madt.[name] = col.type_ COLLATE Latin1_General_CS_AS 
	LEFT JOIN [dbo].[msi_any_column] mac ON mac.[name] = col.name_ COLLATE Latin1_General_CS_AS 
										AND madt.data_type_id = mac.data_type_id
										AND mac.[size_limit] = col.size_
										AND mac.localizable = col.localizable
										AND mac.nullable = col.nullable
										AND mac.temporary = col.temporary
	WHERE mac.column_id is NULL


INSERT INTO [dbo].[msi_any_table_column] ( [table_application_id], [column_id], [index] )
	SELECT mata.table_application_id, mac.column_id, col.index_
		FROM [dbo].[{0}] col 
		INNER JOIN [dbo].[msi_any_table] mat ON mat.[name] = col.[table_name] COLLATE Latin1_General_CS_AS 
		INNER JOIN [dbo].[msi_any_table_application] mata on mata.table_id = mat.table_id AND mata.application_id = {2}
		INNER JOIN [dbo].[msi_any_data_type] madt ON madt.[name] = col.type_ COLLATE Latin1_General_CS_AS 
		INNER JOIN [dbo].[msi_any_column] mac 
			ON madt.data_type_id = mac.data_type_id
			  AND col.name_ = mac.[name] COLLATE Latin1_General_CS_AS 
			  AND col.size_ = mac.size_limit 
			  AND col.localizable = mac.localizable
			  AND col.nullable = mac.nullable
			  AND col.temporary = mac.temporary

-- Get unique values
CREATE TABLE #unique_values
( [value] nvarchar( 4000 ) COLLATE Latin1_General_CS_AS null )

INSERT INTO #unique_values
	SELECT DISTINCT val.[value] COLLATE Latin1_General_CS_AS from [dbo].[{1}] val
		WHERE val.[value] IS NOT NULL

DELETE #unique_values FROM #unique_values uv
	LEFT JOIN [dbo].[msi_any_value] mav ON uv.[value] = mav.[value] COLLATE Latin1_General_CS_AS 
	WHERE mav.value_id is not null

-- Create the msi_any_value entries. 
INSERT INTO [dbo].[msi_any_value] ( [value] )
	SELECT uv.[value] 
		FROM #unique_values uv

UPDATE [dbo].[msi_any_value]
   SET [huge_value] = val.huge_value
		FROM [dbo].[msi_any_value] mav
			INNER JOIN [dbo].[{1}] val on val.[value] = mav.[value] COLLATE Latin1_General_CS_AS 

DROP TABLE #unique_values

-- Insert the row values
INSERT INTO [dbo].[msi_any_row] ( [table_application_id], [row], [column_id], [value_id] )
	SELECT mata.table_application_id, 
		   val.row_index, 
           matc.column_id, 
-- 		   CASE 
				-- WHEN val.[value] IS NULL AND val.[huge_value] IS NULL
					-- THEN NULL
				-- ELSE
					 data.value_id
		   -- END
	FROM [dbo].[{1}] val 
	INNER JOIN [dbo].[msi_any_table] mat on mat.[name] = val.table_name COLLATE Latin1_General_CS_AS 
	INNER JOIN [dbo].[msi_any_table_application] mata ON mata.table_id = mat.table_id AND mata.application_id = {2}
	INNER JOIN [dbo].[msi_any_table_column] matc ON matc.table_application_id = mata.table_application_id AND matc.[index] = val.column_index
	LEFT JOIN [dbo].[msi_any_value] data ON ( val.[value] IS NOT NULL AND val.[value] = data.[value] COLLATE Latin1_General_CS_AS )

DROP TABLE [dbo].[{0}]
DROP TABLE [dbo].[{1}]
"
			;

			// string.Format fills the placeholders, so the batch text must not hold any other
			// braces. The application id is written into the SQL as a number.
			ssql = string . Format ( ssql, msi_any_table, msi_any_table_value, app . application_id ) ;

			Application . ExecuteSQLCommand( sh, ssql ) ;
		}

		/// <summary>
		/// Convenience overload that runs the SQL on the helper's transaction.
		/// </summary>
		private static void ExecuteSQLCommand ( ServiceHelper sh, string sql )
		{
			ExecuteSQLCommand ( sh . Transaction, sql ) ;
		}

		/// <summary>
		/// Builds the command in the transaction's shared Cmd slot, executes it through
		/// DbReliableExecutor, then clears the slot and its connection. The next caller starts from
		/// an empty slot.
		/// </summary>
		private static void ExecuteSQLCommand ( Transaction tr, string sql )
		{
			tr . DBL_Transaction . Cmd = tr . DBL_Transaction . ProviderFactory . CreateCommand () ;
			tr . DBL_Transaction . Cmd . Connection = tr . DBL_Transaction . Cnx ;
			tr . DBL_Transaction . Cmd . CommandText = sql ;
			tr . DBL_Transaction . Cmd . CommandType = CommandType . Text ;
			DataLayer . BaseLayer . DbReliableExecutor . ExecuteNonQuery ( tr . DBL_Transaction ) ;
			tr . DBL_Transaction . Cmd . Connection = null ;
			tr . DBL_Transaction . Cmd = null ;
		}

		/// <summary>
		/// Returns null for null input. A bracketed single escaped character such as "[\[]" becomes
		/// "~~~~[~~~~" so the loop skips it, and the same pass at 288 turns it back into "[". Each
		/// pass replaces only bracket pairs with no bracket inside, so nested references resolve
		/// from the inside out. With B = "X", "[A[B]]" becomes "[AX]" and then the value of AX. The
		/// loop runs while any bracketed text without "~" remains.
		/// </summary>
		private static string  resolve_properties( string input, Dictionary<string, string>  resolved_properties )
		{
			if ( input == null )
			{
				return null ;
			}

			input = System . Text . RegularExpressions . Regex . Replace(input, @"\[\\(.)\]", "~~~~$1~~~~");

			PropertyEvaluator property_evaluator = new PropertyEvaluator( resolved_properties);

			while ( System.Text . RegularExpressions . Regex . Match ( input, @"\[([^~\[\]]+)\]" ) . Success )
			{
				input = System.Text.RegularExpressions.Regex.Replace(input, @"\[([^\[\]]+)\]", new MatchEvaluator(property_evaluator.evaluate));
			}

			input = System.Text.RegularExpressions.Regex.Replace(input, "~~~~(.)~~~~", "$1");
			return input ;
		}

		/// <summary>
		/// Returns "" unless the summary-information table exists with exactly one row, then reads
		/// that row's item at ordinal 8 as a string.
		/// </summary>
		private static string get_package_code ( DataSet msi_data )
		{
			string package_code = "" ;

			DataTable summary_info = msi_data . Tables [ "\u0005SummaryInformationStream" ];
			if ( summary_info != null && summary_info . Rows . Count == 1 )
			{
				package_code = ( string  ) summary_info . Rows [ 0 ] . ItemArray [ 8 ];
			}
 
			return package_code;
		}

		/// <summary>
		/// Takes the first row of the Property table whose Property column equals the name and
		/// returns its second column. Returns "" when the table is absent or no row matches.
		/// </summary>
		private static string get_property_value ( DataSet msi_data, string property )
		{
			string product_code = "";

			DataTable property_table = msi_data . Tables [ "Property" ];					
			if (property_table != null)
			{
				DataRow [] product_code_row = property_table . Select(string.Format("Property='{0}'", property));
				if (product_code_row . Length > 0)
				{
					product_code = (string) product_code_row [0] [1];
				}
			}
            
			return product_code;
		}

		/// <summary>
		/// This getter and the four after it each pass one fixed property name to
		/// get_property_value, so they share its "" default.
		/// </summary>
		private static string get_product_code ( DataSet msi_data )
		{
			return get_property_value ( msi_data, "ProductCode" ) ;
		}

		private static string get_product_name ( DataSet msi_data )
		{
			return get_property_value ( msi_data, "ProductName" ) ;
		}

		private static string get_upgrade_code ( DataSet msi_data )
		{
			return get_property_value ( msi_data, "UpgradeCode" ) ;
		}

		private static string get_manufacturer ( DataSet msi_data )
		{
			return get_property_value ( msi_data, "Manufacturer" ) ;
		}

		private static string get_version ( DataSet msi_data )
		{
			return get_property_value ( msi_data, "ProductVersion" ) ;
		}

		/// <summary>
		/// Same rules as get_package_code, but reads ordinal 15 of the single summary row.
		/// </summary>
		private static string get_creating_application ( DataSet msi_data )
		{		
			string creating_application = "";

			DataTable summary_info = msi_data . Tables [ "\u0005SummaryInformationStream" ];
			if ( summary_info != null && summary_info . Rows . Count == 1 )
			{
				creating_application = ( string  ) summary_info . Rows [ 0 ] . ItemArray [ 15 ];
			}
 
			return creating_application;
		}

		/// <summary>
		/// Builds one inner list per input, in input order. A package or product code selects
		/// lookup by codes; only when both are empty does it look up by source file. When nothing
		/// is found the inner list is empty.
		/// </summary>
		public List<List<BusinessLogic.Objects.Application>> Search( List<BusinessLogic.Objects.Application> application_details )
		{
			List<List<BusinessLogic.Objects.Application>> search_result = new List<List<BusinessLogic.Objects.Application>>() ;

			foreach ( BusinessLogic.Objects.Application app in application_details )
			{
				List<BusinessLogic.Objects.Application> sub_list = new List<BusinessLogic.Objects.Application>() ;
				asm_application [ ] entities ;

	 			if ( ! string . IsNullOrEmpty ( app . PackageCode ) || ! string . IsNullOrEmpty ( app . ProductCode ) )
				{
					entities = asm_application . RetrieveByCodes( Transaction, app.PackageCode, app.ProductCode ) ;
				}
				else
				{
					entities = asm_application . RetrieveBySource ( Transaction, app . SourceFile ) ;
				}

				if ( entities != null )
				{
					foreach ( asm_application ent in entities )
					{ sub_list . Add ( Convert ( Transaction , ent ) ) ; }
				}

				search_result . Add ( sub_list ) ;
			}
			return search_result ;
		}

		/// <summary>
		/// An empty id list returns every sticky application rather than nothing. Otherwise the
		/// result has one entry per id in the same order, and an id that fails to load gives null;
		/// the implicit operator lets that null through.
		/// </summary>
		public List<BusinessLogic.Objects.Application> Read ( List<ApplicationId> ids )
		{ 
			List<BusinessLogic.Objects.Application> apps = new List<BusinessLogic.Objects.Application>(ids.Count);

			if ( ids . Count == 0 )
			{
				asm_application [ ] db_apps = asm_application . RetrieveAllStickyApps ( Transaction ) ;
				apps.Capacity = db_apps.Length;
				foreach ( asm_application app in db_apps )
				{
					apps.Add ( Convert ( Transaction, app ));
				}
			}
			else
			{
				foreach (ApplicationId id in ids)
				{
					Application app;
					try
					{
						app = new Application( Transaction, id);
					}
					catch (Exception)
					{
						app = null;
					}
					apps.Add( app );
				}
			}

			return apps;
		}

		/// <summary>
		/// Unlike Read, an empty id list gives an empty dictionary. The loop relies on Read
		/// returning entries index-for-index with ids. When two ids map to the same transient id,
		/// the first one's entry is kept.
		/// </summary>
		public Dictionary<TransientApplicationId, BusinessLogic.Objects.Application> ReadAsDictionary( List<ApplicationId>  ids )
		{
			Dictionary<TransientApplicationId, BusinessLogic.Objects.Application> apps = new Dictionary<TransientApplicationId, BusinessLogic.Objects.Application>() ;

			if ( ids . Count == 0 )
			{
				return apps ;
			}

			List<BusinessLogic.Objects.Application> app_list = this . Read ( ids ) ;
			for ( int i = 0 ; i < ids . Count ; i++ )
			{
				TransientApplicationId transient_app_id = ids [ i ] . GetTransient( Transaction ) ;
				if ( ! apps . ContainsKey( transient_app_id ) )
				{
					apps.Add( transient_app_id, app_list[ i ] );
				}
			}

			return apps ;
		}
		
		/// <summary>
		/// A null source converts to null. Name and ProductName both come from product_name. Id and
		/// State each query the database through the source's Transaction, so every conversion does
		/// database work.
		/// </summary>
		public static implicit operator BusinessLogic.Objects.Application( Application src )
		{ if (( object ) src == null) return null;
 
			// inject the conversions
			return new BusinessLogic.Objects.Application (){
				   ProductName= src.DELEntity.product_name,
				   DateLoaded = src.DELEntity.date_loaded,
				   Id = (int) src.ApplicationId.GetSticky(src.Transaction),
				   Manufacturer = src.DELEntity.manufacturer,
				   Name = src.DELEntity.product_name,
				   PackageCode = src.DELEntity.package_code,
				   ProductCode = src.DELEntity.product_code,
				   SourceFile = src.DELEntity.source,
				   OriginalSourceFile = src.DELEntity.original_src_file,
				   UpgradeCode = src.DELEntity.upgrade_code,
				   LoadedBy = src.DELEntity.loaded_by,
				   VersionString = src.DELEntity.version,
				   ImportErrors = src.DELEntity.import_error,
				   VersionNumber = src.DELEntity.version_number,
				   SrcWasCachedMsi = src.DELEntity.system_cached_msi,
                   SrcFromVM = src.DELEntity.captured_by_snapshot,
				   SourceCategory = SourceCategoryEnumConverter.Convert(src.Transaction, src.DELEntity.source_category_id),
				   State = src.GetApplicationState()
			   };
		}

		public string GetApplicationState ()
		{
			return GetApplicationState ( Transaction, this ) ;
		}

		/// <summary>
		/// Takes the application_id of every sticky application as a transient id and builds
		/// ApplicationId objects from them.
		/// </summary>
		public static List<ApplicationId> GetAllApplicationsWithStickyId(Transaction tr)
		{
			IEnumerable<int> app_ids = from app in  asm_application . RetrieveAllStickyApps (tr)
			                           select app.application_id;
			return ApplicationId.BuildListFromTransient(tr, app_ids);
		}

		/// <summary>
		/// A missing selection falls back to the default selection. Applications are fetched for
		/// the current authenticated user, and their ids are then completed in one call.
		/// </summary>
		public static List<Application> GetAllUserSelectedApplications(Transaction tr, int? selectionId)
		{
			if (!selectionId.HasValue)
			{
				selectionId = UserSelectedApplicationsHelper.GetDefaultSelection(tr);
			}

			int user_id = new AuthenticatedUser().GetUser( tr ) . DELEntity . user_id;
			asm_application[] apps = asm_application.GetAllSelectedApplications (tr, user_id, selectionId.Value);

			List<Application> retval = (from app in apps select new Application(tr, app)).ToList();

			ApplicationId.MakeComplete(tr, retval.Select( app => app.ApplicationId).ToList() );
			return retval;
		}

		public static int GetImportedApplicationsCount(Transaction tr)
		{
			int appCount = asm_application . Count(tr);
			return appCount;
		}

		/// <summary>
		/// The first outstanding lock's type on this application's lock key takes priority. The key
		/// is "Application: " plus product name, together with the sticky id. With no lock, the
		/// state comes from the sticky application record.
		/// </summary>
		public static string GetApplicationState ( Transaction tran, Application app )
		{
			 StickyApplicationId sticky = app . ApplicationId . GetSticky ( tran ) ;

			 List<Lock> existing_locks = Lock . ItemHasOutstandingLocks ( tran, "Application: " + app.DELEntity.product_name, (int?) sticky) ;
			 string state = existing_locks.Count > 0 ? existing_locks [ 0 ].DELEntity.lock_type : null ;

			 if ( state == null )
			 {
				 asm_sticky_application sn_app = new asm_sticky_application(){ sticky_application_id = (int) sticky };
				 sn_app . Retrieve ( tran ) ;
				 state = asm_sticky_application_state.StateToString ( tran, sn_app.sticky_application_state_id );
			 }

        	return state ;
		}

		internal List<int> GetRuleModuleIdsWithData()
		{

			// Converts the entity's application_id to a sticky id and passes it on with
			// date_loaded.
			return GetRuleModuleIdsWithData(Transaction, new ApplicationId((TransientApplicationId)DELEntity.application_id).GetSticky(Transaction), DELEntity.date_loaded);
		}

		internal static List<int> GetRuleModuleIdsWithData( Transaction tran, StickyApplicationId sticky_app_id, DateTime date_loaded)
		{
			return asm_rule_module.GetModulesThatProcessedApp(tran.DBL_Transaction, (int) sticky_app_id, date_loaded);
		}

		/// <summary>
		/// Each id is deleted on its own under a 12-hour "Deleting" lock. A failure is collected
		/// and the loop moves on. The summary report data is refreshed even after failures, and
		/// only then are the collected exceptions thrown together.
		/// </summary>
		public static  void Delete (Transaction tr, List<ApplicationId> ids, string Token )
		{
			BatchExceptions ex = new BatchExceptions( "Failed to delete the specified applications" ) ;

			foreach (ApplicationId AppId in ids )
			{
				try
				{
					Application application = new Application(tr, AppId );
					asm_application asm_app = application.DELEntity;
					Lock app_lock = application.AcquireLock(tr, "Deleting", new TimeSpan(12, 0, 0 ), new AuthenticatedUser().GetUser( tr ));
					
					delete_application(tr, AppId, asm_app);

					// The lock is released once the delete has run.
					app_lock.ReleaseUnchecked();
				}
				catch ( Exception ex1 )
				{
					ex . AddException ( ex1 ) ;
				}
			}

			RefreshSummaryReportData(tr);

            ex . ThrowOnExceptions () ;
		}

		/// <summary>
		/// Refreshes summary report data for all applications, acting as the current authenticated
		/// user.
		/// </summary>
		private static void RefreshSummaryReportData(Transaction tr)
		{
			User user = new AuthenticatedUser().GetUser(tr) ;
			ReportingRepositoryAdmin admin = new ReportingRepositoryAdmin(tr, user);
			admin.RefreshSummaryReportDataForAllApps(tr);
		}

	}
}
