/*
 * Builds one report cell per application for rule IS_001 using two queries on the same
 * transaction. The first query (resource IS_001.1.sql) returns application ids with hash values.
 * The hashes are joined into a quoted SQL list with single quotes escaped, and that list fills the
 * {HASH_FILTER} marker of a second query (IS_001.2.sql), whose rows carry file details.
 * Consecutive rows with the same application id are gathered into one reused Cell, one Microcell
 * per row. Each finished cell goes to caller.Report.SetCell with the parent and rule identifiers.
 */
using System;
using System.Data;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using Common = BriveTor.ASM.XenAppRuleModule.Common;

namespace BriveTor.ASM.XenAppRuleModule.
	COMPAT
{
	internal class IS_001: RulePropertiesImplementation
	{
		// constructor
		public IS_001( RuleGroup rule_group ) : base( rule_group )
		{
		}

        public override void
        ProcessApplications(
            Transaction tran,
			ReportDataGenerator caller
			)
		{
			PreView[] pvs =
				PreView.RetrieveFiles(tran,caller);
			// A null result from the first query ends the rule with no report output.
			if( pvs == null ) { return; }

			// The capacity guess is 13 characters per hash plus one. The builder grows if hashes
			// are longer, so the guess only affects allocation.
			StringBuilder sb =
				new StringBuilder    // estimate capacity
				(
				(pvs.Length + 1) * 13
				);

			bool first = true;
			sb.Append( "'" );
			foreach( PreView pv in pvs)
			{
				// The result looks like 'h1', 'h2', 'h3'. The outer quotes are added around the
				// loop, and the separator closes one value and opens the next.
				if( ! first ) { sb.Append( "', '" ); }
				first = false;
				// Each single quote inside a hash is doubled, so a'b becomes a''b and stays inside
				// its SQL literal. A null hash appends nothing and leaves an empty literal.
				sb.Append( pv._hash == null ? null : pv._hash.Replace( "'", "''" ) );}
			sb.Append( "'" );

			// A length of 2 means the text is just two quote characters. That happens when no rows
			// came back, or when a single row had an empty or null hash, so the second query is
			// skipped.
			if( sb.Length == 2 ) { return; }

			MyView[] mvs =
				MyView.RetrieveFiles
					(
						tran,
						caller,
						sb.ToString()
					);
			if( mvs == null ) { return; }
			if( mvs.Length>0 )
			{
				// No fields are added to cf_outer; each cell's content comes from the microcells
				// added to it.
				CellFields cf_outer = new CellFields();
				Cell cell = null;

				// inner report fields are the same for each cell in the outer report.
				// Define the microcell fields and their types.

				CellFields cf_inner = new CellFields();

				cf_inner.Add( "filename" );
				cf_inner.Add( "target_path" );
				cf_inner.Add( "version" );
				cf_inner.Add( "version_number", ValueTypeEnum.NUMBER );
				cf_inner.Add( "import" );
				cf_inner.Add( "file_name" );

				// A single Microcell is filled and passed to cell.Add for every row, with its six
				// values overwritten each time.
				Microcell tool = new Microcell( cf_inner );

				// Int32.MaxValue marks that no application has been seen yet, so the first row
				// opens a group. Only neighbouring rows are compared, so rows for one application
				// must arrive consecutively to end up in a single cell.
				int previous_app_id = Int32.MaxValue;
				int this_app_id;
				foreach( MyView mv in mvs )
				{
					// Casting the nullable id throws InvalidOperationException if the query
					// returned a null application id.
					this_app_id = (int)mv._application_id;

					if( previous_app_id != this_app_id )
					{
						// When the id changes, the finished cell of the previous application is
						// stored first. Only the first change has no cell to store, so it creates
						// the cell instead.
						if( cell != null )
						{
							caller.Report.SetCell(
								tran,
								previous_app_id,
								((Identity)Parent).Identifier,
								Identifier,
								cell,
								caller
								);
						}
						else
						{
							cell = new Cell( cf_outer );
						}

						// The same Cell object is recycled for every application and takes its RAG
						// from the rule's rag member.
						cell.Recycle(  );
						cell.RAG = rag;

						previous_app_id = this_app_id;
					}

					tool["filename"] = mv._long_filename;
					tool["target_path"] = mv._target_path;
					tool["version"] = mv._version;
					tool["version_number"] = mv._version_number;
					tool["import"] = mv._import;
					tool["file_name"] = mv._fname;

					// A row is skipped only when its file name is exactly empty. A null _fname
					// (from DBNull) is unequal to "" and is still added.
					if( mv._fname != "" )
					{
						cell.Add( tool );
					}

				}

				// This stores the last application's cell, which the loop itself never flushes.
				// Because mvs.Length > 0, cell exists here.
				caller.Report.SetCell(
					tran,
					previous_app_id,
					((Identity)Parent).Identifier,
					Identifier,
					cell,
					caller
					);
			}


		} // End-Method: ProcessApplications


		private class PreView : View<PreView>
		{
			public int? _application_id = null;
			public string _hash;

			/// <summary>
			/// Maps one result row by position: column 0 is the application id and column 1 the
			/// hash. DBNull becomes null, so the query's column order must match.
			/// </summary>
			static
				protected
				PreView
				ObjectFactory(
				object[] aValues
				)
			{
				int idx = 0;
				PreView item = new PreView();

				item._application_id =
					aValues[idx] == DBNull.Value ?
					(int?)null : (int)aValues[idx]
					;
				item._hash = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

				return
					item;
			} // End-Method: ObjectFactory

			/// <summary>
			/// BindParams, Marshal and Unmarshal have empty bodies, and the command gets no bound
			/// parameters. Every value is placed into the SQL text by string replacement.
			/// </summary>
			static
				protected
				void
				BindParams(
				Transaction aTran
				)
			{
			} // End-Method: BindParams

			protected
				override
				void
				Marshal(
				Transaction aTran
				)
			{
			} // End-Method: Marshal

			protected
				override
				void
				Unmarshal(
				Transaction aTran
				)
			{
			} // End-Method: Unmarshal


			// START-PREVIEW-RETRIEVE
			public
				static
				PreView[]
				RetrieveFiles(
				Transaction tran,
				ReportDataGenerator caller
				)
			{
				tran.CreateCommand();

				// Each name is listed plain and with W and A suffixes, so 3 names give 9 quoted
				// items, such as 'IoCreateDevice','IoCreateDeviceW','IoCreateDeviceA', with no
				// comma after the last one.
				string[] api_calls = new string[] { "RegisterServiceCtrlHandlerEx", "RegisterServiceCtrlHandler", "IoCreateDevice" };
				StringBuilder sb = new StringBuilder( 100 );

				for( int i=0; i<api_calls.Length; i++ )
				{
					sb.Append("'" + api_calls[i] + "',");
					sb.Append("'" + api_calls[i] + "W',");
					if( i == api_calls.Length - 1)
					{
						sb.Append("'" + api_calls[i] + "A'");
					}
					else
					{
						sb.Append("'" + api_calls[i] + "A',");
					}
				}

				// The query text is an embedded resource whose {APP_IDS}, {API_CALLS} and
				// {TS_API_CALLS} markers are replaced in turn. caller.ApplicationIDs and
				// Common.TSAwareAPICalls() are inserted as given.
				string
					cmdstr =
					Resource.GetStringResource
					(
						"BriveTor.ASM.XenAppRuleModule.COMPAT.IS_001.1.sql"
					);

				// BUILD THE SQL STATEMENT
				cmdstr =
					cmdstr.Replace
					(
						"{APP_IDS}",
						caller.ApplicationIDs
					);

				// API CALLS
				cmdstr =
					cmdstr.Replace
					(
						"{API_CALLS}",
						sb.ToString()
					);

				// TS_API_CALLS
				cmdstr =
					cmdstr.Replace
					(
						"{TS_API_CALLS}",
						Common.TSAwareAPICalls()
					);

				tran.Cmd.CommandText =
					cmdstr;

				tran.Cmd.CommandType =
					CommandType.Text;

				// Runs the command with the caller's SQL progress callback and poll interval and
				// returns the rows as a PreView array.
				return
					View<PreView>.AsynchExecuteAndConstructArray
					(
						tran,
						caller.SqlExecutingCallback,
						caller.SqlExecutingCallbackPollInterval
					);
			} // End-Method: RetrieveFiles
			// END-PREVIEW-RETRIEVE
		} // End-Class: PreView



		// FILE
		private class MyView : View<MyView>
		{
			public int? _application_id = null;
			public string _long_filename;
			public string _target_path;
			public string _version;
			public Int64? _version_number = null;
			public string _import;
			public string _fname;


			static
				protected
				MyView
				ObjectFactory(
				object[] aValues
				)
			{
				// Reads seven columns in order: application id, long file name, target path,
				// version, version number, import and file name. DBNull becomes null, and the
				// version number column must hold a 64-bit integer for the cast to succeed.
				int idx = 0;
				MyView item = new MyView();

				item._application_id =
					aValues[idx] == DBNull.Value ?
					(int?)null : (int)aValues[idx]
					;
				item._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._version = aValues[++idx] == DBNull.Value ?
					null : (string)aValues[idx];
				item._version_number =
					aValues[++idx] == DBNull.Value ?
					(Int64?)null : (Int64)aValues[idx]
					;
				item._import = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
				item._fname = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

				return
					item;
			} // End-Method: ObjectFactory

			static
				protected
				void
				BindParams(
				Transaction aTran
				)
			{
			} // End-Method: BindParams

			protected
				override
				void
				Marshal(
				Transaction aTran
				)
			{
			} // End-Method: Marshal

			protected
				override
				void
				Unmarshal(
				Transaction aTran
				)
			{
			} // End-Method: Unmarshal

			// START-FILE-RETRIEVE
			public
				static
				MyView[]
				RetrieveFiles(
				Transaction tran,
				ReportDataGenerator caller,
				string hash_filter
				)
			{
				// An empty filter yields null, which ProcessApplications treats the same as no
				// rows.
				if( hash_filter.Length == 0 ) { return null; }

				tran.CreateCommand();

				// Eight window and message function names expand to 24 quoted items, in the same
				// plain, W and A pattern as the first query.
				string[] api_calls = new string[] { "CreateWindow", "CreateWindowEx", "SetParent", "ShowWindow", "MessageBox", "GetMessage", "SendMessage", "PostMessage" };
				StringBuilder sb = new StringBuilder( 100 );

				for( int i=0; i<api_calls.Length; i++ )
				{
					sb.Append("'" + api_calls[i] + "',");
					sb.Append("'" + api_calls[i] + "W',");
					if( i == api_calls.Length - 1)
					{
						sb.Append("'" + api_calls[i] + "A'");
					}
					else
					{
						sb.Append("'" + api_calls[i] + "A',");
					}
				}

				// Uses the same marker replacement as the first query, plus {HASH_FILTER}, which
				// receives the quoted hash list built in ProcessApplications.
				string
					cmdstr =
					Resource.GetStringResource
					(
						"BriveTor.ASM.XenAppRuleModule.COMPAT.IS_001.2.sql"
					);

				// BUILD THE SQL STATEMENT
				cmdstr =
					cmdstr.Replace
					(
						"{APP_IDS}",
						caller.ApplicationIDs
					);

				// API CALLS
				cmdstr =
					cmdstr.Replace
					(
						"{API_CALLS}",
						sb.ToString()
					);

				// HASH FILTER
				cmdstr =
					cmdstr.Replace
					(
						"{HASH_FILTER}",
						hash_filter
					);

				// TS_API_CALLS
				cmdstr =
					cmdstr.Replace
					(
						"{TS_API_CALLS}",
						Common.TSAwareAPICalls()
					);

				tran.Cmd.CommandText =
					cmdstr;

				tran.Cmd.CommandType =
					CommandType.Text;

				return
					View<MyView>.AsynchExecuteAndConstructArray
					(
						tran,
						caller.SqlExecutingCallback,
						caller.SqlExecutingCallbackPollInterval
					);
			} // End-Method: RetrieveFiles
			// END-FILE-RETRIEVE
		} // End-Class: MyView
		// END-FILE

	} // End-Class: IS_001
} // End-Namespace: BriveTor.ASM.XenAppRuleModule.COMPAT
