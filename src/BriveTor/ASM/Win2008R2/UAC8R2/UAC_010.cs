using System;
using System.Xml;

using System.IO;
using System.Data;
using System.Text.RegularExpressions;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

using BriveTor.MSI;


namespace BriveTor.ASM.Win2008R2.UAC8R2
{
	/// <summary>
	/// Lists any file or XML manifest that contains the keywords setup, install, update or patch that 
	/// might prevent the application from running on Windows Server 2008R2.
	/// </summary>
	/// <remarks></remarks>
	internal class W2K8R2_UAC_010:  RulePropertiesImplementation
	{
		public W2K8R2_UAC_010(RuleGroup rule_group): base(rule_group)
		{}

		/// <summary>
		/// This is called by the RuleGroup owning this rule.
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="caller"></param>
		/// <remarks>
		/// This method hands the query off to our custom View class via its RetrieveUACFiles() method and reports the matching rows per application.
		/// </remarks>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// Singleline lets .* span line breaks, so the requestedExecutionLevel element may be
			// split across lines. The level value matches with double, single or no quotes.
			Regex req_admin_rgx = new Regex(".*requestedExecutionLevel\\s*.*\\s+level\\s*=\\s*[\"']?requireAdministrator[\"']?\\s*.*/>", RegexOptions.Singleline);
			Match req_admin_match;
			// A keyword anywhere before a .exe ending matches: "MySetup.exe" and "patch_1.EXE"
			// match, "setup.dll" does not.
			Regex file_name_match = new Regex("(patch|update|install|setup).*\\.exe$", RegexOptions.IgnoreCase);
			// Product and original names only need to contain a keyword anywhere; no extension is
			// required.
			Regex product_name_match = new Regex("(update|install|setup)", RegexOptions.IgnoreCase);
			Match f_name_match, desc_match, int_match, prod_match, orig_match;
			MyView[] views;

			views = MyView.RetrieveUACFiles(tran, caller);
			if (views == null)
			{
				return;
			}
			if (views.Length > 0)
			{
				CellFields microcell_fields;
				Cell cell = null;
				CellFields fields;
				Microcell mc;
				int app_id;
				int app_id_next = Int32.MaxValue;
				string xml;
				byte[] ext_data;
				XmlDocument doc;

				// configure the microcell..
				microcell_fields = new CellFields();
				microcell_fields.Add("type");
				microcell_fields.Add("filename");
				microcell_fields.Add("target_path");
				microcell_fields.Add("version");
				microcell_fields.Add("version_number", ValueTypeEnum.Int64);
				microcell_fields.Add("path");
				// ..as well as the cell.
				fields = new CellFields();

				mc = new Microcell(microcell_fields);

				foreach (MyView view in views)
				{
					// This stays an empty string when no manifest can be loaded, so the elevation
					// regex then simply fails.
					xml = "";
					if (view._internal_manifest != null)
					{
						xml = view._internal_manifest;
					}
					else
					{
						// The regular binary column wins; the large binary column is used only
						// when the regular one is null.
						ext_data = view._external_manifest_binary;
						if (ext_data == null)
						{
							ext_data = view._external_manifest_large_binary;
						}
						if(ext_data != null)
						{
							doc = new XmlDocument();
							// With no resolver, external DTDs and entities are not fetched while
							// parsing.
							doc.XmlResolver = null;
							try
							{
								// A manifest that fails to parse is ignored and leaves xml empty,
								// so only the name checks can report the file.
								doc.Load(new MemoryStream(ext_data));
								xml = doc.OuterXml;
							}
							catch{}
						}
					}
					req_admin_match = req_admin_rgx.Match(xml);
					// The long filename is not null-guarded like the other fields, so the query
					// must always return it.
					f_name_match = file_name_match.Match(view._long_filename);
					desc_match = file_name_match.Match(view._description == null ? "" : view._description);
					int_match = file_name_match.Match(view._internal == null ? "" : view._internal);
					prod_match = product_name_match.Match(view._product_name == null ? "" : view._product_name);
					orig_match = product_name_match.Match(view._original_name == null ? "" : view._original_name);
					// Any single match reports the row. The non-short-circuit | changes nothing,
					// since all matches are already computed.
					if (req_admin_match.Success | f_name_match.Success | desc_match.Success | int_match.Success | prod_match.Success | orig_match.Success)
					{
						app_id = view._application_id.Value;
						// Rows of one application must arrive together. A change of id flushes the
						// previous cell, and the first matching row creates it.
						if (app_id_next != app_id)
						{
							if (cell != null)
							{
								caller.Report.SetCell(tran, app_id_next, Parent.Identifier, this.Identifier, cell, caller);
							}
							else
							{
								cell = new Cell(fields);
							}
							cell.Recycle();
							cell.RAG = rag;
							app_id_next = app_id;
						}
						mc["type"] = view._type;
						mc["filename"] = view._long_filename;
						mc["target_path"] = view._target_path;
						mc["version"] = view._version;
						mc["version_number"] = view._version_number;
						// Doubled backslashes are collapsed: C:\\App\\a.exe becomes C:\App\a.exe.
						mc["path"] = view._path != null ? view._path.Replace("\\\\", "\\") : null;

						cell.Add(mc);
					}
				}
				// last one.
				if(cell != null && cell.MicrocellCount > 0)
					caller.Report.SetCell(tran, app_id_next, Parent.Identifier, this.Identifier, cell, caller);
			}
		}

		/// <summary>
		/// Custom view class mapping to this rule's query.
		/// </summary>
		/// <remarks></remarks>
		private class MyView:  View<MyView>
		{
			/// <summary>
			/// Foreign key to the application that this file belongs to.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public int? _application_id = null;

			/// <summary>
			/// Type of file (folder or file).
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public string _type;

			/// <summary>
			/// The "long" filename for the installed file.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public string _long_filename;

			/// <summary>
			/// The "long" target path for the installed file.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public string _target_path;

			/// <summary>
			/// The file's version, if any.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public string _version;

			/// <summary>
			/// The file's version number, if any.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public long? _version_number = null;

			/// <summary>
			/// The target location for the file, relative to the file system root.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks>
			/// This is the full path where the file will live (including the filename).
			/// This path can be large, so the actual segments where it is stored may differ in length from the actual path.
			/// </remarks>
			public string _path;

			/// <summary>
			/// Foreign key to the FILEInfo datasource populating this field.
			/// </summary>
			/// <value></value>
			/// <returns></returns>
			/// <remarks></remarks>
			public int? _file_id = null;

			public int? _external_manifest_fileinfo_id = null;
			public string _internal_manifest = null;
			public byte[] _external_manifest_binary = null;
			public byte[] _external_manifest_large_binary = null;
			public string _description;
			public string _internal;
			public string _product_name;
			public string _original_name;

			public MyView()
				: base()
			{ }
			/// <summary>
			/// Constructs a MyView object from the values of one result row.
			/// </summary>
			/// <param name="aValues">The row's values, in SELECT order.</param>
			protected static new MyView ObjectFactory(object[] aValues)
			{
				MyView view;
				int i = 0;

				view = new MyView();

				// Map the SELECT fields.
				view._application_id = aValues[i] == DBNull.Value ? null : (int?)aValues[i];

				// The reads must follow the SELECT column order of UAC_010.sql; each ++i advances
				// one column.
				view._type = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._version_number = aValues[++i] == DBNull.Value ? null : (long?)aValues[i];
				view._path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._internal_manifest = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._description = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._internal = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._product_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._original_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
				view._external_manifest_fileinfo_id = aValues[++i] == DBNull.Value ? null : (int?)aValues[i];
				view._file_id = aValues[++i] == DBNull.Value ? null : (int?)aValues[i];
				view._external_manifest_binary = aValues[++i] == DBNull.Value ? null : (byte[])aValues[i];
				view._external_manifest_large_binary = aValues[++i] == DBNull.Value ? null : (byte[])aValues[i];

				return view;
			}
			/// <summary>
			/// Binds the query parameters; this query has none.
			/// </summary>
			/// <param name="aTran"></param>
			protected static new void BindParams(Transaction aTran)
			{
			}
			/// <summary>
			/// Called immediately after an object is fetched from the database, or immediately before an 
			/// object is inserted into the data source.
			/// </summary>
			/// <param name="aTran">Provides all the database connection context you should need.</param>
			/// <remarks>
			/// Derived classes may leave this empty, but they may also override it, in which case they 
			/// can execute query code to fill in some extra read-only values.
			/// </remarks>
			protected override void Marshal(Transaction aTran)
			{
			}
			/// <summary>
			/// Called immediately after constructing the view.
			/// </summary>
			/// <param name="aTran">Provides all the database connection context you should need.</param>
			/// <remarks>
			/// Derived classes may leave this empty, but they may also override it, in which case they 
			/// can execute query code to fill in some extra read-only values.
			/// </remarks>
			protected override void Unmarshal(Transaction aTran)
			{
			}
			/// <summary>
			/// This method executes this rule's SQL and returns a newly constructed array.
			/// </summary>
			/// <param name="tran"></param>
			/// <param name="caller"></param>
			/// <returns></returns>
			/// <remarks>
			/// This method also employs a callback mechanism to determine whether the execution 
			/// of the query should be cancelled, and reports progress back to the client..
			/// </remarks>
			public static MyView[] RetrieveUACFiles(Transaction tran, ReportDataGenerator caller)
			{
				string sql;

				tran.CreateCommand();

				sql = BriveTor.ASM.Common.Resource.GetStringResource(
					 "BriveTor.ASM.Win2008R2.UAC.UAC_010.sql");

				// Only the application id list is substituted, and the text is inserted as is.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;

				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,
					 caller.SqlExecutingCallbackPollInterval, null);

			}
		}
	}
}
