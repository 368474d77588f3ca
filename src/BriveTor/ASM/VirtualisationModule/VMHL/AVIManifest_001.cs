/*
 * Reads rows from an embedded SQL query and writes them into a report, one cell per application.
 * ProcessApplications calls MyView.RetrieveCplFiles, which loads the query text, fills in the
 * caller's application IDs and runs it through View<MyView>.AsynchExecuteAndConstructArray with
 * the caller's callback and poll interval. ObjectFactory turns each row's positional values into a
 * MyView. ProcessApplications then walks the rows in order, adding one microcell per row and
 * calling Report.SetCell whenever the application id changes and once more at the end.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
	internal class AVDEPNX_001 : RulePropertiesImplementation
	{
		public AVDEPNX_001(RuleGroup rule_group) : base(rule_group)
		{
		}

		private class MyView : View<MyView>
		{
			public string _long_filename;
			public string _target_path;
			public string _version;
			public string _fname;
			public System.Nullable<System.Int32> _application_id = null;
			public System.Nullable<System.Int64> _version_number = null;

			public MyView()
			{
			}

			/// <summary>
			/// Maps one row by position: index 0 is the application id, then long filename, target
			/// path, version, version number and file name, so the query must select its columns in
			/// exactly this order. Each DBNull becomes null.
			/// </summary>
			protected static MyView ObjectFactory(System.Object[] aValues)
			{
				MyView res = new MyView();
				int i = 0;
				res._application_id = (aValues[i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[i]; 
				res._long_filename = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._target_path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
				res._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._version_number = (aValues[++i] == DBNull.Value) ? null : (System.Nullable<System.Int64>)aValues[i];  
				res._fname = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];				
				return res;
			}

			protected static void BindParams(Transaction aTran)
			{
			}

			protected override void Marshal(Transaction aTran)
			{
			}

			protected override void Unmarshal(Transaction aTran)
			{
			}

			public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VDEPNX_001.sql");
				// The {APP_IDS} placeholder in the resource text is replaced by the caller's
				// ApplicationIDs string before the command is built.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				return BriveTor.ASM.DataLayer.BaseLayer.View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null); 
			}
		}


		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] all_avi_manifests = MyView.RetrieveCplFiles(tran, caller);
			// A null result ends processing, and an empty array writes nothing, because SetCell is
			// only reached inside the length check.
			if (all_avi_manifests == null)
				return;
			if (all_avi_manifests.Length > 0)
			{
				CellFields fields = new CellFields();
				Cell cell = null;
				CellFields ini_fields = new CellFields();
				ini_fields.Add("filename");
				ini_fields.Add("target_path");
				ini_fields.Add("version");
				// version_number is declared with HexType, while the other four fields use the
				// default value type.
				ini_fields.Add("version_number", ValueTypeEnum.HexType);
				ini_fields.Add("atl_filename");
				Microcell ini_mc = new Microcell(ini_fields);
				// Int32.MaxValue is a starting sentinel so the first row normally opens a group;
				// e.g. rows for apps 5, 5, 7 create the cell at 5, add two microcells, write app
				// 5's cell when 7 arrives, and the final SetCell writes app 7.
				int app_id = Int32.MaxValue;
				foreach (MyView file in all_avi_manifests)
				{
					// Casting an empty Nullable<int> throws InvalidOperationException, so the
					// application id must be present in every row.
					int new_file_app_id = (int)file._application_id;
					if (app_id != new_file_app_id)
					{
						// Only one Cell object exists: the previous application's cell is written
						// before Recycle readies it for the next one. Rows of one application must
						// be adjacent, since each change of id writes a cell.
						if (cell != null)
							caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
						else
							cell = new Cell(fields);
						cell.Recycle();
						cell.RAG = rag;
						app_id = new_file_app_id;
					}
					ini_mc["filename"] = file._long_filename;
					ini_mc["target_path"] = file._target_path;
					ini_mc["version"] = file._version;
					ini_mc["version_number"] = file._version_number;
					ini_mc["atl_filename"] = file._fname;
					cell.Add(ini_mc);
				}
				// Writes the last group, which no later change of id would flush.
				caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
			}
		}
	}
}
