/*
 * Reports INI entries per application, one cell per application, with a row for each file,
 * directory, section, key and value. ProcessApplications calls MyView.RetrieveFiles, which loads
 * an embedded SQL resource, substitutes the caller's application IDs and executes it
 * asynchronously using the caller's polling settings. ObjectFactory converts each positional row
 * into a MyView. The results are grouped by consecutive application id, and each group's cell goes
 * to Report.SetCell.
 */
using System;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
	[AppVVersion(AppVVersion.AppV5_X)]
	public class VINI_001 : RulePropertiesImplementation
	{
		public VINI_001(RuleGroup rule_group) : base(rule_group)
		{
		}

		private class MyView : View<MyView>
		{
			public string _filename;
			public string _directory;
			public string _section;
			public string _key;
			public string _value;
			public System.Nullable<System.Int32> _application_id = null;

			public MyView()
			{
			}

			protected static MyView ObjectFactory(System.Object[] aValues)
			{
				MyView res = new MyView();
				int i = 0;
				// Column order is fixed: application id, filename, directory, section, key, value;
				// a reordered query would put values in the wrong fields or fail a cast. DBNull
				// maps to null.
				res._application_id = (aValues[i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[i]; 
				res._filename = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._directory = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._section = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._key = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
				res._value = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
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

			public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();
				string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VOS.VINI_001.sql");
				// ApplicationIDs is inserted as text in place of {APP_IDS}, then the result is run
				// as a plain text command.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
				return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}


		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] all_files = MyView.RetrieveFiles(tran, caller);
			// Null stops early; an empty array skips all cell work, so no SetCell call happens.
			if (all_files == null)
				return;
			if (all_files.Length > 0)
			{
				CellFields fields = new CellFields();
				Cell cell = null;
				CellFields ini_fields = new CellFields();
				ini_fields.Add("filename");
				ini_fields.Add("directory");
				ini_fields.Add("section");
				ini_fields.Add("key");
				ini_fields.Add("value");
				Microcell ini_mc = new Microcell(ini_fields);
				// The sentinel makes the first row start a group: for rows of apps 3, 3, 4 the
				// cell opens at 3, holds two entries, is written when 4 appears, and app 4 is
				// written after the loop.
				int app_id = Int32.MaxValue;
				foreach (MyView file in all_files)
				{
					// A row with a null application id throws InvalidOperationException on this
					// cast.
					int new_file_app_id = (int)file._application_id;
					if (app_id != new_file_app_id)
					{
						// The single cell is written for the finished application and then
						// recycled for the next, so rows need to arrive grouped by application id.
						if (cell != null)
							caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
						else
							cell = new Cell(fields);
						cell.Recycle();
						cell.RAG = rag;
						app_id = new_file_app_id;
					}
					ini_mc["filename"] = file._filename;
					ini_mc["directory"] = file._directory;
					ini_mc["section"] = file._section;
					ini_mc["key"] = file._key;
					ini_mc["value"] = file._value;
					// The same Microcell is refilled for every row before being added.
					cell.Add(ini_mc);
				}
				// Flushes the final application's cell, which the loop leaves unwritten.
				caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
			}
		}
	}
}
