/*
 * Maps rows from a set of report queries into typed objects. Each class pairs a positional
 * ObjectFactory, which turns one value array into public fields, with a static RetrieveCplFiles
 * that builds and runs its query. RetrieveCplFiles first creates a command on the caller's
 * transaction. It then loads an embedded SQL template, substitutes the caller's application IDs
 * and, for most classes, an OS snapshot function name. Finally it hands the command to
 * View<T>.AsynchExecuteAndConstructArray along with the caller's progress callback and poll
 * interval. The three import views share one template and an eleven-column read. Five of the six
 * fta views share a second template and a seven-column read; fta_001 has its own template.
 */
using BriveTor.ASM.BusinessLogic;
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules.Shared
{
	/// <summary>
	/// This is a derived View class relating To entities in the V_MW.import_VISTA_view class.
	/// </summary>
	public class import_vista_view : View<import_vista_view>
	{
		/// <summary>
		/// One result row is held in public fields that ObjectFactory sets directly. A string
		/// column that arrives as DBNull stays null, and _applicationId then holds a
		/// Nullable&lt;int&gt; with no value.
		/// </summary>
		public string _applicationfilename = default( string );
		public string _filepath = default( string );
		public string _fileversion = default( string );
		public string _usingfilename = default( string );
		public string _targetpath = default( string );
		public string _targetversion = default( string );
		public string _groupname = default( string );
		public string _productname = default( string );
		public string _manufacturer = default( string );
		public string _productversion = default( string );
		public Nullable<int> _applicationId = default( Nullable<int> );

		public import_vista_view() : base()
		{
		}

		/// <summary>
		/// Declared static new, so it hides the base class's static member of the same name instead
		/// of overriding it. Which one runs depends on the type a call is made through.
		/// </summary>
		protected static new import_vista_view ObjectFactory( object[] aValues )
		{
			import_vista_view lView = new import_vista_view();
			// lField walks the row by position. It starts at 0 for the application id, and each
			// ++lField moves to the next index before reading. The values must therefore arrive in
			// this order: id, application file name, file path, file version, using file name,
			// target path, target version, group name, product name, manufacturer, product
			// version.
			int lField = 0;
			// The inner cast unboxes, so position 0 must hold a boxed int; a boxed long, short or
			// decimal throws InvalidCastException instead of converting. Example: a row starting
			// with 42 gives _applicationId 42, while DBNull.Value gives an empty Nullable<int>.
			lView._applicationId = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			// Each string column maps DBNull.Value to null, and any other non-string value makes
			// the cast throw. Example: values {42, "x.cpl", DBNull.Value, ...} give
			// _applicationfilename "x.cpl" and _filepath null.
			lView._applicationfilename = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._filepath = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._usingfilename = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._targetpath = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._targetversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._groupname = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._productname = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			// The read ends at index 10. Extra values in the array are ignored, while an array
			// shorter than eleven throws IndexOutOfRangeException partway through.
			lView._productversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
		}

		/// <summary>
		/// Binds nothing: the only inputs to this query reach it through text replacement in
		/// RetrieveCplFiles.
		/// </summary>
		protected static new void BindParams( Transaction aTran )
		{
		}

		/// <summary>
		/// Marshal and Unmarshal are overridden with empty bodies, so this view moves no data
		/// through the transaction by these hooks.
		/// </summary>
		protected override void Marshal( Transaction aTran )
		{
		}

		protected override void Unmarshal( Transaction aTran )
		{
		}

		/// <summary>
		/// Runs the shared import template for the Vista target and returns the rows built as
		/// import_vista_view objects.
		/// </summary>
		public static import_vista_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			// The command is created first, and the lines below then set the text and type on
			// tran.Cmd.
			tran.CreateCommand();
			// The same template is read by import_win7_view and import_xp_view. Those differ from
			// this method only in the OS function name substituted below.
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.import_common.sql" );
			// String.Replace swaps every occurrence of the placeholder and leaves the text
			// unchanged if it is absent. caller.ApplicationIDs is spliced into the SQL verbatim,
			// with no quoting or escaping here.
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
			// Example: each {OS_FUNC} in the template becomes snap_os_windows_vista, which is the
			// only thing that ties this method's SQL to the Vista target.
			sqlCmdText = sqlCmdText.Replace( "{OS_FUNC}", "snap_os_windows_vista" );
			tran.Cmd.CommandText = sqlCmdText;
			// CommandType.Text makes the provider treat the string as SQL text rather than as a
			// stored-procedure name.
			tran.Cmd.CommandType = CommandType.Text;
			// Execution goes through the base View class, passing the caller's
			// SqlExecutingCallback and poll interval on unchanged; the last argument is passed as
			// null.
			import_vista_view[] myView = View<import_vista_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// This is a derived View class relating To entities in the V_MW.import_WIN7_view class.
	/// </summary>
	public class import_win7_view : View<import_win7_view>
	{
		/// <summary>
		/// Same eleven fields as import_vista_view, so rows from any OS target given to the
		/// four-argument RetrieveCplFiles fit this type.
		/// </summary>
		public string _applicationfilename = default( string );
		public string _filepath = default( string );
		public string _fileversion = default( string );
		public string _usingfilename = default( string );
		public string _targetpath = default( string );
		public string _targetversion = default( string );
		public string _groupname = default( string );
		public string _productname = default( string );
		public string _manufacturer = default( string );
		public string _productversion = default( string );
		public Nullable<int> _applicationId = default( Nullable<int> );

		public import_win7_view() : base()
		{
		}

		/// <summary>
		/// Same positional read as import_vista_view.ObjectFactory: index 0 is the int application
		/// id, indexes 1 to 10 are strings, and DBNull becomes null.
		/// </summary>
		protected static new import_win7_view ObjectFactory( object[] aValues )
		{
			import_win7_view lView = new import_win7_view();
			int lField = 0;
			// Position 0 must be a boxed int or DBNull; any other type throws InvalidCastException
			// during the unboxing cast.
			lView._applicationId = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._applicationfilename = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._filepath = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._usingfilename = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._targetpath = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._targetversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._groupname = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._productname = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._productversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		/// <summary>
		/// Fixes the Windows 7 function and the shared import template, then defers to the
		/// four-argument overload so the command is built in one place.
		/// </summary>
		public static import_win7_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			return RetrieveCplFiles( tran, caller, "BriveTor.ASM.Common.RuleModules.v_mw.import_common.sql", "snap_os_windows_7" );
		}

		/// <summary>
		/// The same rows from another v_mw import query (sql_resource) for another target OS (os_func, the function that gives
		/// the os_id of its snapshot): the XenApp Streamed module's CASIMPORT rules of the other OSes read theirs so.
		/// </summary>
		public static import_win7_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller, string sql_resource, string os_func )
		{
			tran.CreateCommand();
			// sql_resource is looked up exactly as given. The template it names must return
			// columns in this type's eleven-position order, or ObjectFactory will mismatch or
			// throw.
			string sqlCmdText = Resource.GetStringResource( sql_resource );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
			// os_func is inserted as raw text in every {OS_FUNC} position. Example: the
			// two-argument overload passes "snap_os_windows_7".
			sqlCmdText = sqlCmdText.Replace( "{OS_FUNC}", os_func );
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			// Rows come back typed as import_win7_view whichever OS function was used, so the
			// element type does not record the target that produced them.
			import_win7_view[] myView = View<import_win7_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// This is a derived View class relating To entities in the V_MW.import_XP_view class.
	/// </summary>
	public class import_xp_view : View<import_xp_view>
	{
		/// <summary>
		/// Same eleven-field row shape as the other two import views.
		/// </summary>
		public string _applicationfilename = default( string );
		public string _filepath = default( string );
		public string _fileversion = default( string );
		public string _usingfilename = default( string );
		public string _targetpath = default( string );
		public string _targetversion = default( string );
		public string _groupname = default( string );
		public string _productname = default( string );
		public string _manufacturer = default( string );
		public string _productversion = default( string );
		public Nullable<int> _applicationId = default( Nullable<int> );

		public import_xp_view() : base()
		{
		}

		protected static new import_xp_view ObjectFactory( object[] aValues )
		{
			import_xp_view lView = new import_xp_view();
			int lField = 0;
			// Same eleven-column positional read as the other import views, with the same unboxing
			// rule for position 0.
			lView._applicationId = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._applicationfilename = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._filepath = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._usingfilename = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._targetpath = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._targetversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._groupname = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._productname = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._productversion = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		/// <summary>
		/// Differs from the Vista method only in substituting snap_os_windows_xp for {OS_FUNC}.
		/// </summary>
		public static import_xp_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			tran.CreateCommand();
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.import_common.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
			sqlCmdText = sqlCmdText.Replace( "{OS_FUNC}", "snap_os_windows_xp" );
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			import_xp_view[] myView = View<import_xp_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// Row type for the fta_001 query. Its columns differ from the import views, and its template
	/// takes no OS function.
	/// </summary>
	public class fta_001_view : View<fta_001_view>
	{
		public string _file_name = default( string );
		public string _file_path = default( string );
		public string _file_version = default( string );
		public string _requires_product = default( string );
		public string _manufacturer = default( string );
		public string _version = default( string );
		public string _path = default( string );
		public string _fileextension = default( string );
		public Nullable<int> _application_id = default( Nullable<int> );

		public fta_001_view() : base()
		{
		}

		protected static new fta_001_view ObjectFactory( object[] aValues )
		{
			fta_001_view lView = new fta_001_view();
			// Reads seven positions: 0 is the application id, then file path, requires product,
			// manufacturer, version, path and file extension. The query's select list must follow
			// this order.
			int lField = 0;
			// Unboxes position 0 as int, as in the import views; DBNull gives an empty
			// Nullable<int>.
			lView._application_id = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._file_path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._requires_product = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._version = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			// Indexing ends at 6, so an array shorter than seven throws IndexOutOfRangeException
			// and extra values are ignored.
			lView._fileextension = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
		}

		/// <summary>
		/// No parameters are bound; only {APP_IDS} is substituted into the text.
		/// </summary>
		protected static new void BindParams( Transaction aTran )
		{
		}

		protected override void Marshal( Transaction aTran )
		{
		}

		protected override void Unmarshal( Transaction aTran )
		{
		}

		/// <summary>
		/// Loads the fta_001 template, and this method substitutes only the application IDs into
		/// it.
		/// </summary>
		public static fta_001_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			tran.CreateCommand();
			// Within this file this template is read only here; the other fta views read
			// fta_common.sql.
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.fta_001.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			// Runs with the caller's callback and poll interval, like every other view here.
			fta_001_view[] myView = View<fta_001_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// Same seven-column row shape as fta_001_view, filled from the shared fta template for the
	/// Windows Server 2000 target.
	/// </summary>
	public class fta_2000_view : View<fta_2000_view>
	{
		public string _file_name = default( string );
		public string _file_path = default( string );
		public string _file_version = default( string );
		public string _requires_product = default( string );
		public string _manufacturer = default( string );
		public string _version = default( string );
		public string _path = default( string );
		public string _fileextension = default( string );
		public Nullable<int> _application_id = default( Nullable<int> );

		public fta_2000_view() : base()
		{
		}

		/// <summary>
		/// Same seven-position read as fta_001_view.ObjectFactory.
		/// </summary>
		protected static new fta_2000_view ObjectFactory( object[] aValues )
		{
			fta_2000_view lView = new fta_2000_view();
			int lField = 0;
			lView._application_id = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._file_path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._requires_product = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._version = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileextension = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		public static fta_2000_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			tran.CreateCommand();
			// fta_common.sql is shared with the 2003, 2008, 2008 R2 and Vista views; each differs
			// only in the OS function substituted next.
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
            // Example: {OS_FUNC} becomes snap_os_windows_server_2000.
            sqlCmdText = sqlCmdText.Replace("{OS_FUNC}", "snap_os_windows_server_2000");
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			// The same template with another OS function yields rows of the same shape, so only
			// the substituted name separates these results from the other fta views'.
			fta_2000_view[] myView = View<fta_2000_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// Same shape as fta_2000_view, for the Windows Server 2003 target.
	/// </summary>
	public class fta_2003_view : View<fta_2003_view>
	{
		public string _file_name = default( string );
		public string _file_path = default( string );
		public string _file_version = default( string );
		public string _requires_product = default( string );
		public string _manufacturer = default( string );
		public string _version = default( string );
		public string _path = default( string );
		public string _fileextension = default( string );
		public Nullable<int> _application_id = default( Nullable<int> );

		public fta_2003_view() : base()
		{
		}

		protected static new fta_2003_view ObjectFactory( object[] aValues )
		{
			fta_2003_view lView = new fta_2003_view();
			int lField = 0;
			// Same seven-position read; position 0 must be a boxed int or DBNull.
			lView._application_id = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._file_path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._requires_product = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._version = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileextension = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		/// <summary>
		/// Same steps as fta_2000_view.RetrieveCplFiles, with snap_os_windows_server_2003 as the OS
		/// function.
		/// </summary>
		public static fta_2003_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			tran.CreateCommand();
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
            sqlCmdText = sqlCmdText.Replace("{OS_FUNC}", "snap_os_windows_server_2003");
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			fta_2003_view[] myView = View<fta_2003_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// Same shape again; this class also exposes an overload that accepts any OS function.
	/// </summary>
	public class fta_2008_view : View<fta_2008_view>
	{
		public string _file_name = default( string );
		public string _file_path = default( string );
		public string _file_version = default( string );
		public string _requires_product = default( string );
		public string _manufacturer = default( string );
		public string _version = default( string );
		public string _path = default( string );
		public string _fileextension = default( string );
		public Nullable<int> _application_id = default( Nullable<int> );

		public fta_2008_view() : base()
		{
		}

		protected static new fta_2008_view ObjectFactory( object[] aValues )
		{
			fta_2008_view lView = new fta_2008_view();
			int lField = 0;
			// Same seven-position read as the other fta views.
			lView._application_id = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._file_path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._requires_product = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._version = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileextension = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		public static fta_2008_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			// Delegates to the three-argument overload with the 2008 function name, keeping one
			// copy of the command-building steps.
			return RetrieveCplFiles( tran, caller, "snap_os_windows_server_2008" );
		}

		/// <summary>
		/// The same query for another target OS (os_func, the function that gives the os_id of its snapshot): the XenApp
		/// Streamed module's CASFTA rules of the other OSes read theirs so.
		/// </summary>
		public static fta_2008_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller, string os_func )
		{
			tran.CreateCommand();
			// The template is fixed to fta_common.sql here and only the OS function varies, so
			// rows for other targets come back typed as fta_2008_view.
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
            // os_func replaces every {OS_FUNC} verbatim, without quoting.
            sqlCmdText = sqlCmdText.Replace("{OS_FUNC}", os_func);
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			fta_2008_view[] myView = View<fta_2008_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	public class fta_2008r2_view : View<fta_2008r2_view>
	{
		public string _file_name = default( string );
		public string _file_path = default( string );
		public string _file_version = default( string );
		public string _requires_product = default( string );
		public string _manufacturer = default( string );
		public string _version = default( string );
		public string _path = default( string );
		public string _fileextension = default( string );
		public Nullable<int> _application_id = default( Nullable<int> );

		public fta_2008r2_view() : base()
		{
		}

		protected static new fta_2008r2_view ObjectFactory( object[] aValues )
		{
			fta_2008r2_view lView = new fta_2008r2_view();
			int lField = 0;
			// Same seven-position read as the other fta views.
			lView._application_id = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._file_path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._requires_product = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._version = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileextension = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		public static fta_2008r2_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			tran.CreateCommand();
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
            // Substitutes snap_os_windows_server_2008R2, passing the capital R in the function
            // name exactly as written.
            sqlCmdText = sqlCmdText.Replace("{OS_FUNC}", "snap_os_windows_server_2008R2");
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			fta_2008r2_view[] myView = View<fta_2008r2_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			return myView;
		}
	}

	/// <summary>
	/// Vista counterpart of the server fta views, sharing fta_common.sql and the seven-column read
	/// with them.
	/// </summary>
	public class fta_vista_view : View<fta_vista_view>
	{
		public string _file_name = default( string );
		public string _file_path = default( string );
		public string _file_version = default( string );
		public string _requires_product = default( string );
		public string _manufacturer = default( string );
		public string _version = default( string );
		public string _path = default( string );
		public string _fileextension = default( string );
		public Nullable<int> _application_id = default( Nullable<int> );

		public fta_vista_view() : base()
		{
		}

		protected static new fta_vista_view ObjectFactory( object[] aValues )
		{
			fta_vista_view lView = new fta_vista_view();
			int lField = 0;
			// Position 0 must be a boxed int or DBNull, as in every view here.
			lView._application_id = aValues[ lField ] == DBNull.Value ? default( Nullable<int> ) : ( Nullable<int> )( int )aValues[ lField ];
			lView._file_path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._requires_product = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._manufacturer = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._version = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._path = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			lView._fileextension = aValues[ ++lField ] == DBNull.Value ? null : ( string )aValues[ lField ];
			return lView;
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

		public static fta_vista_view[] RetrieveCplFiles( Transaction tran, ReportDataGenerator caller )
		{
			tran.CreateCommand();
			string sqlCmdText = Resource.GetStringResource( "BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql" );
			sqlCmdText = sqlCmdText.Replace( "{APP_IDS}", caller.ApplicationIDs );
			// Example: {OS_FUNC} becomes snap_os_windows_vista, the same name import_vista_view
			// substitutes into the import template.
			sqlCmdText = sqlCmdText.Replace("{OS_FUNC}", "snap_os_windows_vista");
			tran.Cmd.CommandText = sqlCmdText;
			tran.Cmd.CommandType = CommandType.Text;
			fta_vista_view[] myView = View<fta_vista_view>.AsynchExecuteAndConstructArray( tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null );
			// The array from the base class is returned as is, with no filtering or sorting in
			// this method.
			return myView;
		}
	}
}
