/*
 * Reports, per application, the files returned by a resource SQL query that takes only the
 * caller's application id text. RetrieveCplFiles writes the ids into the query and runs it,
 * ObjectFactory maps each six-column row to a MyView, and ProcessApplications gathers each run of
 * rows with one application id into a Cell. The fifth microcell field here is framework, and the
 * row reads version before target path.
 */
using System;
using System.Data;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2 {
	internal class W2K8R2_DOTNET_001 : RulePropertiesImplementation {
		public W2K8R2_DOTNET_001(RuleGroup rule_group) : base(rule_group) {
		}

		#region Overridden members of RuleProperties

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
			MyView[] array_results = MyView.RetrieveCplFiles(tran, caller);
			// A null result writes nothing; an empty array skips the block below.
			if (array_results == null) return;

			if (array_results.Length > 0) {
				CellFields cell_fields = new CellFields();

				Cell cell = null;
				CellFields cmc_fields = new CellFields();
				cmc_fields.Add("filename");
				cmc_fields.Add("target_path");
				cmc_fields.Add("version");
				cmc_fields.Add("version_number", ValueTypeEnum.Int64);
				cmc_fields.Add("framework");
				Microcell cmc = new Microcell(cmc_fields);
				// int.MaxValue differs from the first row's id, so the first row opens a group.
				int current_app_id = int.MaxValue;
				int actual_app_id;
				foreach (MyView view in array_results) {
					// The id must not be NULL, and rows with the same id must be adjacent for each
					// application to get a single cell.
					actual_app_id = view._application_id.Value;
					if (current_app_id != actual_app_id) {
						// The finished group is written before recycling; the first time round the
						// cell is created instead.
						if (cell != null)
							caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
						else
							cell = new Cell(cell_fields);
						cell.Recycle();
						cell.RAG = this.rag;
						current_app_id = actual_app_id;
					}
					cmc["filename"] = view._long_filename;
					cmc["target_path"] = view._target_path;
					cmc["version"] = view._version;
					cmc["version_number"] = view._version_number;
					// _fname carries the sixth column, stored under the framework field.
					cmc["framework"] = view._fname;
					cell.Add(cmc);
				}
				// The last group is written here, because no id change follows it.
				caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
			}
		}

		#endregion

		#region Nested type: MyView

		private class MyView : View<MyView> {
			public int? _application_id = null;
			public string _long_filename;
			public string _version;
			public string _target_path;
			public long? _version_number = null;
			public string _fname;	//framework

			public MyView() {
			}

			protected static MyView ObjectFactory(object[] aValues) {
				MyView aMyView = new MyView();
				int var_index = 0;

				// Read order is id, long filename, version, version number, target path,
				// framework, which differs from the field declaration order; the casts unbox and
				// throw on any other stored type.
				aMyView._application_id = (aValues[var_index] == DBNull.Value) ? null : (int?) aValues[var_index];
				aMyView._long_filename = (aValues[++var_index] == DBNull.Value) ? null : (string) aValues[var_index];
				aMyView._version = (aValues[++var_index] == DBNull.Value) ? null : (string) aValues[var_index];
				aMyView._version_number = (aValues[++var_index] == DBNull.Value) ? null : (long?) aValues[var_index];
				aMyView._target_path = (aValues[++var_index] == DBNull.Value) ? null : (string) aValues[var_index];
				aMyView._fname = (aValues[++var_index] == DBNull.Value) ? null : (string) aValues[var_index];

				return aMyView;
			}

			protected static void BindParams(Transaction aTran) {
			}

			protected override void Marshal(Transaction aTran) {
			}

			protected override void Unmarshal(Transaction aTran) {
			}

			public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller) {
				tran.CreateCommand();
				string s = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.DOTNET_001.sql");
				// The caller's id text replaces {APP_IDS}; no parameters are bound.
				s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = s;
				tran.Cmd.CommandType = CommandType.Text;
				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}

		#endregion
	}
}
