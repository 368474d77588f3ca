/*
 * Two Windows Server 2008 image rules each load rows from an embedded SQL query and turn them into
 * report cells, one cell per application. WRPR8_002 reports components with registry entries under
 * protected roots and attaches registry-removal fixes; WRPF8_004 reports control panel files and
 * attaches file-removal fixes. In each rule, a nested view class builds the SQL by substituting
 * the application ID list and OS id, runs it through the asynchronous executor, and maps each
 * result row to an object by column position. ProcessApplications then walks the rows, gathers
 * runs of equal application ids into one reused Cell, and passes each finished cell to the
 * report's SetCell.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Resources;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Win2008Module;

using BriveTor.MSI;

namespace BriveTor.ASM.Win2008Module.WRP8
{
	/// <summary>
	/// Rule that lists the registry items found by its query for each application, with removal
	/// fixes for each, and declares the Windows Server 2008 family through OSFamily.
	/// </summary>
	internal class WRPR8_002: BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation, IImageRule
	{
		public WRPR8_002(RuleGroup rule_group) : base(rule_group) {}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] views = MyView.Retrieve(tran, caller);

			// Nothing is written to the report when the query returns null or no rows, so the
			// final SetCell below always has a cell to send.
			if (views == null) return;

			if (views.Length == 0) return;

			CellFields com_cf = new CellFields();
			Cell com_cell = null;

			CellFields ms_cf = new CellFields();

			ms_cf.Add("component");
			ms_cf.Add("protected_root");
			ms_cf.Add("type");
			ms_cf.Add("key");
			ms_cf.Add("name");

			// Fix fields are added to the field list before the Microcell is built from it, so the
			// microcell can hold the fixes stored in the loop.
			base.PrepareMicroCellFieldsForFixes(ms_cf);

			Microcell com_mc = new Microcell(ms_cf);

			// int.MaxValue marks "no application yet", so the first row opens a group; rows are
			// grouped only while equal ids arrive one after another, e.g. ids 5,5,7 give one
			// SetCell for 5 and one for 7.
			int current_app_id = int.MaxValue;
			
			foreach (MyView vw in views)
			{
				// Value throws InvalidOperationException if the query returned a null application
				// id.
				int view_app_id = vw._application_id.Value;

				if (current_app_id != view_app_id)
				{
					// The previous application's cell is handed to SetCell before Recycle readies
					// the same Cell for the next one; on the first row there is nothing to flush,
					// so the cell is created instead.
					if (com_cell != null)
					{
						caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, com_cell, caller);
					}
					else
					{
						com_cell = new Cell(com_cf);
					}

					com_cell.Recycle();
					com_cell.RAG = this.rag;
					current_app_id = view_app_id;
				}

				// The single microcell is refilled with this row's values and fixes before being
				// added to the current cell.
				com_mc["component"] = vw._component;
				com_mc["protected_root"] = vw._root;
				com_mc["type"] = vw._type;
				com_mc["key"] = vw._key;
				com_mc["name"] = vw._name;

				base.StoreFixes(com_mc, WRP_Common.generate_regremove_fixes(vw._registry, vw._component, true));

				com_cell.Add(com_mc);
			}

			// Flushes the last application's group, for which the loop never sees a change of id.
			caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, com_cell, caller);
		}

		private class MyView: View<MyView>
		{
			public string _registry;
			public string _component;
			public string _root;
			public string _type;
			public string _key;
			public string _name;
			public int? _application_id;

			public MyView() {	}

			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView view = new MyView();

				int col_num = 0;

				// Columns are read by position: application id, registry, component, root, type,
				// key, name; the pre-increment in each test moves col_num so the cast reads the
				// same column, and DBNull becomes null.
				view._application_id = aValues[col_num] == DBNull.Value ? new int?() : (int)aValues[col_num];
				view._registry = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._component = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._root = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._type = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._key = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._name = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];

				return view;
			}

			protected static void BindParams(Transaction aTran)
			{
				// No concrete implementation specified.
			}

			protected override void Marshal(Transaction aTran)
			{
				// No concrete implementation specified.
			}

			protected override void Unmarshal(Transaction aTran)
			{
				// No concrete implementation specified.
			}

			/// <summary>
			/// Loads the SQL text from an embedded resource, replaces the {APP_IDS} and {OS_ID}
			/// placeholders by plain text substitution, and runs it on the transaction's command
			/// with the caller's polling callback.
			/// </summary>
			public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();
				
				// Get the sql from the resource
				string sql = Resource.GetStringResource("BriveTor.ASM.Win2008Module.WRP.WRPR_002.sql");
				
				// Amend it to fit the current view
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
				tran.Cmd.CommandText = sql;

				// Set the command type
				tran.Cmd.CommandType = CommandType.Text;

				// Query the database to get the Components and registry table values that are protected dir
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}

		public string OSFamily
		{
			get
			{
				return "Windows Server 2008";
			}
		}
	}

	
	/// <summary>
	/// Same grouping by application as WRPR8_002, but over the control panel files query, with
	/// file-removal fixes built from each row's file and component.
	/// </summary>
	internal class WRPF8_004: BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation, IImageRule
	{
		public WRPF8_004(RuleGroup rule_group) : base(rule_group) {}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] views = MyView.RetrieveCplFiles(tran, caller);

			if (views == null) return;

			if (views.Length == 0) return;

			CellFields file_cf = new CellFields();
			Cell file_cell = null;

			CellFields ms_cf = new CellFields();

			ms_cf.Add("filename");
			ms_cf.Add("path");
			ms_cf.Add("version");
			// Typed Int64 to match the long read into _version_number.
			ms_cf.Add("version_number", BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.ValueTypeEnum.Int64);

			base.PrepareMicroCellFieldsForFixes(ms_cf);

			Microcell file_mc = new Microcell(ms_cf);

			int current_app_id = int.MaxValue;
			
			foreach (MyView vw in views)
			{
				int view_app_id = vw._application_id.Value;

				if (current_app_id != view_app_id)
				{
					if (file_cell != null)
					{
						caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, file_cell, caller);
					}
					else
					{
						file_cell = new Cell(file_cf);
					}

					file_cell.Recycle();
					file_cell.RAG = this.rag;
					current_app_id = view_app_id;
				}

				// The filename column shows the long file name, while the fix is built from the
				// _file column.
				file_mc["filename"] = vw._long_filename;
				file_mc["path"] = vw._path;
				file_mc["version"] = vw._version;
				file_mc["version_number"] = vw._version_number;

				base.StoreFixes(file_mc, WRP_Common.generate_fileremove_fixes(vw._file, vw._component));

				file_cell.Add(file_mc);
			}

			// Flushes the final application's cell.
			caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, file_cell, caller);
		}

		private class MyView: View<MyView>
		{
			public string _file;
			public string _component;
			public string _long_filename;
			public string _version;
			public string _path;
			public int? _application_id;
			public long? _version_number;

			public MyView() {	}

			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView view = new MyView();

				int col_num = 0;

				// Column order is application id, file, component, long filename, version, version
				// number, path, and must match the select list of the WRPF_004 query.
				view._application_id = aValues[col_num] == DBNull.Value ? new int?() : (int)aValues[col_num];
				view._file = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._component = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._long_filename = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._version = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];
				view._version_number = aValues[++col_num] == DBNull.Value ? new long?() : (long)aValues[col_num];
				view._path = aValues[++col_num] == DBNull.Value ? null : (string)aValues[col_num];

				return view;
			}

			protected static void BindParams(Transaction aTran)
			{
				// No concrete implementation specified.
			}

			protected override void Marshal(Transaction aTran)
			{
				// No concrete implementation specified.
			}

			protected override void Unmarshal(Transaction aTran)
			{
				// No concrete implementation specified.
			}

			/// <summary>
			/// Builds and runs the control panel files query the same way as WRPR8_002's Retrieve,
			/// with a different resource.
			/// </summary>
			public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();
				
				// Get the sql from the resource
				string sql = Resource.GetStringResource("BriveTor.ASM.Win2008Module.WRP.WRPF_004.sql");
				
				// Amend it to fit the current view
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
				tran.Cmd.CommandText = sql;

				// Set the command type
				tran.Cmd.CommandType = CommandType.Text;

				// Query the database to get the control panel files
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}

		public string OSFamily
		{
			get
			{
				return "Windows Server 2008";
			}
		}
	}

}
