/*
 * Flags applications that act as RPC servers, for a Windows 2003 report. ProcessApplications first
 * calls RetrieveApplications, which uses PreView to find registry rows mentioning PORT and joins
 * their application ids into a comma-separated list; with no such application it stops. MyView
 * then runs an embedded SQL resource with that list and with each server RPC function name in
 * plain, W and A forms, returning one row per file and function. The rows are folded into one
 * report cell per application, sent to caller.Report.SetCell whenever the application id changes
 * and once more after the last row.
 */
using System;
using System.Data;
using System.Text;



using BriveTor.MSI;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.Win2003Module.SEC
{
	/// <summary>
	/// Green light for win2003  (convert) ; disable Remote Procedure Call (RPC)
	/// </summary>
	internal class RPC3_002 : RulePropertiesImplementation
	{
		public RPC3_002(RuleGroup rule_group) : base(rule_group) { }

		// the RPC functions the files are searched for (RPC3_001 searches for the clients')
		protected virtual string[] RpcFunctions
		{
			get
			{
				// Each name becomes three SQL literals in RetrieveRPCFiles, so these five names
				// give fifteen.
				return new string[] {"RpcServerListen",
								   "RpcServerRegisterIfEx",
								   "RpcServerRegisterIf",
								   "RpcServerRegisterIf2",
								   "RpcServerInqBindings" };
			}
		}

		// the applications whose files are searched, null for none (RPC3_001 searches all)
		protected virtual string RetrieveApplications(Transaction tran, ReportDataGenerator caller)
		{
			// get process info from registry
			PreView[] prev_array = PreView.RetrieveInitRPC(tran, caller);
			// A null result is passed on as null, so ProcessApplications reports nothing.
			if (prev_array == null)
				return null;

			//  build app_id list (Report won't know about)
			StringBuilder app_buffer = new StringBuilder( (prev_array.Length + 1) * 13 );
			// first suppresses the separator before the first id, so ids 4, 9 and 9 give "4, 9,
			// 9"; an application with several matching registry rows repeats, which an SQL IN list
			// accepts, and an empty array gives the empty string.
			bool first = true;
			foreach (PreView prec in prev_array)
			{
				if (!first)
					app_buffer.Append(", ");

				app_buffer.Append(prec._application_id.Value.ToString());

				first = false;
			}

			return app_buffer.ToString();
		}


		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			string apps_filter = RetrieveApplications(tran, caller);
			// Null and empty both mean no application matched, so no file query runs and no cell
			// is reported.
			if (apps_filter == null || apps_filter.Length == 0)
				return;
			
			// get exe source
			MyView[] view_array = MyView.RetrieveRPCFiles(tran, apps_filter, RpcFunctions, caller);
			// A null result from the query layer is handled like an empty one.
			if (view_array == null)
				return;

			// create report entries
			if (view_array.Length > 0)
			{
				CellFields cell_fields  = new CellFields();
				Cell cell = null;

				CellFields dll_field_datatypes = new CellFields();

				dll_field_datatypes.Add("filename");
				dll_field_datatypes.Add("target_path");
				dll_field_datatypes.Add("version");
				dll_field_datatypes.Add("version_number", BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.ValueTypeEnum.Int64);
				dll_field_datatypes.Add("function_name");

				Microcell microcell_type = new Microcell(dll_field_datatypes);
		
				// The first row opens a scope and creates the cell, unless its id is int.MaxValue.
				int last_app = int.MaxValue;
				foreach (MyView mv in view_array)
				{
					int this_app = mv._application_id.Value;

					// check whether to end an application scope
					if (last_app != this_app)
					{
						// The cell is created once and reused: on each later change of id, the
						// finished cell goes to the previous application before Recycle prepares
						// it for the next. Rows must therefore arrive grouped by application id.
						if (cell != null)
							caller.Report.SetCell(tran, last_app, Parent.Identifier, this.Identifier, cell, caller);
						else
							cell = new Cell(cell_fields);

						cell.Recycle();
						cell.RAG = rag;
						last_app = this_app;
					}

					// The same Microcell instance is refilled for every row and then added to the
					// current application's cell.
					microcell_type["filename"] = mv._long_filename;
					microcell_type["target_path"] = mv._target_path;
					microcell_type["version"] = mv._version;
					microcell_type["version_number"] = mv._version_number;
					microcell_type["function_name"] = mv._fname;

					cell.Add(microcell_type);
				}

				// send last app cell for reporting
				caller.Report.SetCell(tran, last_app, Parent.Identifier, this.Identifier, cell, caller);
			}
		}	// prechecks


		/// <summary>
		/// preliminary view
		/// </summary>
		private class PreView : View<PreView>
		{
			// PRIVATE ...............................................................

			// PROTECTED .............................................................

			protected static PreView ObjectFactory(object[] aValues)
			{
				PreView prv_result = new PreView();
				// Column 0 must hold a boxed Int32, since the unboxing cast throws for any other
				// type; DBNull becomes null.
				prv_result._application_id = (aValues[0] == DBNull.Value)? null: (System.Int32?)((Int32)aValues[0]);

				return prv_result;
			}	// PreView


			/// <summary>
			/// No parameters are bound, because both queries carry their values in the command
			/// text.
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{
				return;
			}	// BindParams


			protected override void Marshal(Transaction aTran)
			{
				return;
			}	// Marshal


			protected override void Unmarshal(Transaction aTran)
			{
				return;
			}	// Unmarshal


			// PUBLIC ................................................................

			public System.Nullable<System.Int32> _application_id = null;


			// Preliminary view.
			//
			public PreView() : base() { }


			public static PreView[] RetrieveInitRPC(Transaction tran, ReportDataGenerator caller)
			{
				// CreateCommand must come first, since the lines below set tran.Cmd.
				tran.CreateCommand();

				StringBuilder sbuilder = new StringBuilder(100);

				sbuilder.Append( "SELECT r.[application_id]" +
									"  FROM [dbo].[msi_registry] AS r"
								 );

				// The key match forces a case-insensitive collation, while the value match uses
				// the column's own collation.
				sbuilder.Append( " WHERE ((r.[key] LIKE '%PORT%' COLLATE Latin1_General_CI_AS) OR (r.[value] LIKE '%PORT%'))" );

				// caller.ApplicationIDs is pasted in as text, so it must already be a valid
				// comma-separated list for IN.
				sbuilder.AppendFormat( " AND application_id IN ({0})", caller.ApplicationIDs );

				tran.Cmd.CommandText = sbuilder.ToString();
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				return View<PreView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}	// RetrieveInitRPC
		}	// class PreView


		private class MyView : View<MyView>
		{
			// PRIVATE ...............................................................

			// PROTECTED .............................................................

			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView nv_result = new MyView();

				int i = 0;

				// Columns are read by position: application id, long filename, target path,
				// version, version number (a boxed Int64) and function name, so the SQL resource's
				// select list must keep this order.
				nv_result._application_id = (aValues[i] == DBNull.Value)? null: (System.Int32?)((Int32)aValues[i]);
				nv_result._long_filename = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];
				nv_result._target_path = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];
				nv_result._version = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];
				nv_result._version_number = (aValues[++i] == DBNull.Value)? null: (System.Int64?)((System.Int64)aValues[i]);
				nv_result._fname = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];

				return nv_result;
			}	// ObjectFactory


			protected static void BindParams(Transaction aTran)
			{
				return;
			}	// BindParams


			protected override void Marshal(Transaction aTran)
			{
				return;
			}	// Marshal


			protected override void Unmarshal(Transaction aTran)
			{
				return;
			}	// Unmarshal


			// PUBLIC ................................................................

			public System.Nullable<System.Int32> _application_id = null;
			public string _long_filename = null;
			public string _target_path = null;
			public string _version = null;
			public System.Nullable<System.Int64> _version_number = null;
			public string _fname = null;


			public MyView() : base() { }


			public static MyView[] RetrieveRPCFiles(Transaction tran, string apps_filter, string[] fnames, ReportDataGenerator caller)
			{
				// An empty filter returns an empty array without touching the database.
				if (apps_filter.Length == 0)
					return new MyView[0];

				tran.CreateCommand();

				StringBuilder sbuilder = new StringBuilder(100);

				// construct set with each API std and variations (wide, endA)
				//
				for (int i = 0; i < fnames.Length; ++i)
				{
					// For names X and Y the loop writes 'X','XW','XA','Y','YW','YA'. Only the
					// final A form lacks the trailing comma, and an empty name array leaves the
					// list empty.
					sbuilder.Append("'" + fnames[i] + "',");
					sbuilder.Append("'" + fnames[i] + "W',");

					if (i == (fnames.Length - 1))
						sbuilder.Append("'" + fnames[i] + "A'");
					else
						sbuilder.Append("'" + fnames[i] + "A',");
				}


				// The resource must contain {APP_IDS} and {API_CALLS}; Replace leaves the text
				// unchanged where a placeholder is absent.
				string sql_str = Resource.GetStringResource("BriveTor.ASM.Win2003Module.SEC.RPC_00X.sql");
				sql_str = sql_str.Replace("{APP_IDS}", apps_filter);
				sql_str = sql_str.Replace("{API_CALLS}", sbuilder.ToString());

				tran.Cmd.CommandText = sql_str;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}	// RetrieveRPCFiles
		}	// class MyView
	}
}
