/*
 * Reports, per application, the files returned by a resource SQL query that is filled with a list
 * of 21 function names, each in three spellings. RetrieveCplFiles writes that list and the
 * caller's application ids into the query and runs it; ObjectFactory maps each six-column row to a
 * MyView. ProcessApplications groups consecutive rows that share an application id into one Cell
 * of microcells and writes each finished Cell to the report.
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


namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
	/// <summary>
	/// The DirectX immediate-mode retained-mode API is deprecated and not available for use in Windows Vista and Windows Server 2008
	/// </summary>
	internal class W2K8R2_DC_003 : RulePropertiesImplementation
	{
		public W2K8R2_DC_003(RuleGroup rule_group)
			: base(rule_group)
		{
		}

		#region Overridden members of RuleProperties

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] array_results = MyView.RetrieveCplFiles(tran, caller);
			if (array_results == null) return;

			if (array_results != null && array_results.Length > 0)
			{
				CellFields cell_fields = new CellFields();

				Cell cell = null;
				CellFields cmc_fields = new CellFields();
				cmc_fields.Add("filename");
				cmc_fields.Add("target_path");
				cmc_fields.Add("version");
				cmc_fields.Add("version_number", ValueTypeEnum.Int64);
				cmc_fields.Add("function_name");
				Microcell cmc = new Microcell(cmc_fields);
				// The int.MaxValue start value differs from the first row's id, so the first row
				// opens a group.
				int current_app_id = int.MaxValue;
				int actual_app_id;
				foreach (MyView view in array_results)
				{
					// A NULL id throws here. Grouping relies on equal ids arriving next to each
					// other in the result.
					actual_app_id = view._application_id.Value;
					if (current_app_id != actual_app_id)
					{
						// The previous group is written before the cell is recycled for the new
						// id; the first time round the cell is created instead.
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
					cmc["function_name"] = view._fname;
					cell.Add(cmc);
				}
				// The final group has no id change after it, so it is written here.
				caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
			}
		}

		#endregion

		#region Nested type: MyView

		private class MyView : View<MyView>
		{
			public int? _application_id = null;
			public string _long_filename;
			public string _target_path;
			public string _version;
			public long? _version_number = null;
			public string _fname;

			public MyView()
			{
			}

			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView aMyView = new MyView();
				int var_index = 0;

				// Positional read: id, long filename, target path, version, version number,
				// function name; the casts unbox and throw on any other stored type.
				aMyView._application_id = (aValues[var_index]==DBNull.Value)?null:(int?)aValues[var_index];
				aMyView._long_filename = (aValues[++var_index]==DBNull.Value)?null:(string)aValues[var_index];
				aMyView._target_path = (aValues[++var_index]==DBNull.Value)?null:(string)aValues[var_index];
				aMyView._version = (aValues[++var_index]==DBNull.Value)?null:(string)aValues[var_index];
				aMyView._version_number = (aValues[++var_index]==DBNull.Value)?null:(long?)aValues[var_index];
				aMyView._fname = (aValues[++var_index]==DBNull.Value)?null:(string)aValues[var_index];

				return aMyView;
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
				// There are 21 slots, one per name below; the loop runs to Length, so adding a
				// name also means growing the array.
				string[] synonyms = new string[21];
				synonyms[0]="D3DRMColorGetAlpha";
				synonyms[1]="D3DRMColorGetBlue";
				synonyms[2]="D3DRMColorGetGreen";
				synonyms[3]="D3DRMColorGetRed";
				synonyms[4]="D3DRMCreateColorRGB";
				synonyms[5]="D3DRMCreateColorRGBA";
				synonyms[6]="D3DRMMatrixFromQuaternion";
				synonyms[7]="D3DRMQuaternionFromRotation";
				synonyms[8]="D3DRMQuaternionMultiply";
				synonyms[9]="D3DRMQuaternionSlerp";
				synonyms[10]="D3DRMVectorAdd";
				synonyms[11]="D3DRMVectorCrossProduct";
				synonyms[12]="D3DRMVectorDotProduct";
				synonyms[13]="D3DRMVectorModulus";
				synonyms[14]="D3DRMVectorNormalize";
				synonyms[15]="D3DRMVectorRandom";
				synonyms[16]="D3DRMVectorReflect";
				synonyms[17]="D3DRMVectorRotate";
				synonyms[18]="D3DRMVectorScale";
				synonyms[19]="D3DRMVectorSubtract";
				synonyms[20]="Direct3DRMCreate";

				System.Text.StringBuilder api_builder = new System.Text.StringBuilder(100);
				// Each name yields three quoted items, bare, W and A, such as
				// 'D3DRMVectorAdd','D3DRMVectorAddW','D3DRMVectorAddA'; 21 names give 63 items,
				// separated by commas with no spaces.
				for (int i = 0; i < synonyms.Length; i++)
				{
					api_builder.Append("'" + synonyms[i] +"',");
					api_builder.Append("'" + synonyms[i] +"W',");

					// Only the very last item gets no trailing comma, so the list needs no
					// trimming afterwards.
					if (i == synonyms.Length - 1)
						api_builder.Append("'" + synonyms[i] +"A'");
					else
						api_builder.Append("'" + synonyms[i] +"A',");
				}


				string s;
				// The id text and the name list replace {APP_IDS} and {API_CALLS} in the query
				// text; no parameters are bound.
				s = (string) Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.DC_003.sql");
				s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
				s = s.Replace("{API_CALLS}", api_builder.ToString());
				tran.Cmd.CommandText = s;
				tran.Cmd.CommandType=CommandType.Text;
				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}

		#endregion
	}
}
