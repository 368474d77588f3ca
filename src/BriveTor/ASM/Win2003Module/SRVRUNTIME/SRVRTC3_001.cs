/*
 * Reports, per application, the files found by an embedded SQL query, each with the DLL it imports
 * shown as server_dll, for a Windows 2003 runtime check. ProcessApplications takes the resource
 * name from the virtual SqlResource property, so a subclass can supply its own query while reusing
 * the row mapping and reporting. MyView.RetrieveCplFiles loads that resource, substitutes the
 * caller's application ids and maps each row. The rows are grouped into one report cell per
 * application, sent to caller.Report.SetCell on every change of application id and once after the
 * last row.
 */
using System;
using System.Data;



using BriveTor.MSI;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.Win2003Module.SRVRUNTIME
{
	/// <summary>
	/// Red light for win2003  (convert) ; found CPL dependency on non-runtime target OS
	/// </summary>
	internal class SRVRTC3_001 : RulePropertiesImplementation
	{
		public SRVRTC3_001(RuleGroup rule_group) : base(rule_group) { }

		// the query of the files (SRVRTVB3_001 reads its own)
		protected virtual string SqlResource
		{
			// An override must return a query whose columns follow the order read by
			// MyView.ObjectFactory.
			get { return "BriveTor.ASM.Win2003Module.SRVRUNTIME.SRVRTC3_001.sql"; }
		}


		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// get exe source
			MyView[] view_array = MyView.RetrieveCplFiles(tran, caller, SqlResource);
			// A null result and an empty array both end without reporting anything.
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
				dll_field_datatypes.Add("server_dll");

				Microcell microcell_type = new Microcell(dll_field_datatypes);
		
				// The first row opens a scope and creates the cell, unless its id is int.MaxValue.
				int last_app = int.MaxValue;
				foreach (MyView mv in view_array)
				{
					int this_app = mv._application_id.Value;

					// check whether to end an application scope
					if (last_app != this_app)
					{
						// One cell is created and reused: each change of id sends the previous
						// application's cell before Recycle prepares it for the next. Rows must
						// arrive grouped by application id.
						if (cell != null)
							caller.Report.SetCell(tran, last_app, Parent.Identifier, this.Identifier, cell, caller);
						else
							cell = new Cell(cell_fields);

						cell.Recycle();
						cell.RAG = rag;
						last_app = this_app;
					}

					microcell_type["filename"] = mv._long_filename;
					microcell_type["target_path"] = mv._target_path;
					microcell_type["version"] = mv._version;
					microcell_type["version_number"] = mv._version_number;
					// The same Microcell is refilled for each row; server_dll is filled from
					// _import_dll.
					microcell_type["server_dll"] = mv._import_dll;

					cell.Add(microcell_type);
				}

				// send last app cell for reporting
				caller.Report.SetCell(tran, last_app, Parent.Identifier, this.Identifier, cell, caller);
			}
		}	// prechecks


		private class MyView : View<MyView>
		{
			// PRIVATE ...............................................................

			// PROTECTED .............................................................

			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView nv_result = new MyView();

				int i = 0;

				// Columns are read by position: application id, long filename, target path,
				// version, version number (a boxed Int64) and import DLL. A differently typed
				// number column makes the unboxing cast throw, and DBNull becomes null.
				nv_result._application_id = (aValues[i] == DBNull.Value)? null: (System.Int32?)((Int32)aValues[i]);
				nv_result._long_filename = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];
				nv_result._target_path = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];
				nv_result._version = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];
				nv_result._version_number = (aValues[++i] == DBNull.Value)? null: (System.Int64?)((System.Int64)aValues[i]);
				nv_result._import_dll = (aValues[++i] == DBNull.Value)? null: (string)aValues[i];

				return nv_result;
			}	// ObjectFactory


			/// <summary>
			/// No parameters are bound, because the application ids are written into the command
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
			public string _long_filename = null;
			public string _target_path = null;
			public string _version = null;
			public System.Nullable<System.Int64> _version_number = null;
			public string _import_dll = null;


			public MyView() : base() { }


			public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller, string sql_resource)
			{
				// CreateCommand must come first, since tran.Cmd is set below.
				tran.CreateCommand();

				string sql_str = Resource.GetStringResource(sql_resource);
				// Only {APP_IDS} is substituted, so the resource must contain no other
				// placeholders.
				sql_str = sql_str.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = sql_str;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}	// RetrieveCplFiles
		}	// class MyView
	}
}
