/*
 * Reports, per application, installer rows whose conditions come out false against a fixed set of
 * MSI property values. ProcessApplications loads component rows and other rows through MyView.
 * process_cmp_rows prunes the component rows per keypath, and the other rows are tested one by one
 * in the loop. The merged list is sorted by application id so checked_store_cell can flush and
 * reuse one Cell on each id change, and add_cell keeps cells without microcells out of
 * caller.Report.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.ComponentModel;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;

using BriveTor.MSI;

namespace BriveTor.ASM.Win2003Module.OSV3
{
	internal class OSV3_002 : RulePropertiesImplementation
	{
		public OSV3_002(RuleGroup rule_group) : base (rule_group)
		{}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] cmp_rows = MyView.RetrieveCmpRows(tran, caller);
			if (cmp_rows == null)
				return;

			MyView[] other_rows = MyView.RetrieveOtherRows(tran, caller);
			if (other_rows == null)
				return;

			// Assuming OS is Windows Server 2003
			Dictionary<string, string> property_values = new Dictionary<string, string>();
			// These property names feed MsiConditionEvaluator.assert_condition, both in the
			// pruning pass and in the loop below.
			property_values.Add("Version9X", "0");
			property_values.Add("VersionNT", "502");
			property_values.Add("VersionNT64", "0");
			property_values.Add("TerminalServer", "0");
			List<MyView> mv = process_cmp_rows(cmp_rows, property_values);
			mv.AddRange(other_rows);
			// Both sets are sorted together so that each application's rows are adjacent, because
			// checked_store_cell starts a new cell on every id change.
			mv.Sort(new MyViewComparer());
			if (mv != null && mv.Count > 0)
			{
				#region declare mircellfields

				CellFields cell_fields = new CellFields();

				Cell last_cell = null;

				CellFields microcell_fields = new CellFields();
				microcell_fields.Add("table");
				microcell_fields.Add("condition");
				microcell_fields.Add("action_or_component");
				microcell_fields.Add("keypath");
				Microcell microcell = new Microcell(microcell_fields);

				int last_app_id = Int32.MaxValue;
				asm_application app = null;

				bool add_cell = false;

				#endregion

				int this_app_id;
                foreach (MyView r in mv)
				{
					this_app_id = r.application_id.Value;

					// This call must come before any Add. It creates last_cell on the first row,
					// since last_cell is null until then, and it flushes the previous application
					// on each id change.
					checked_store_cell(tran, (Win2003RuleModule)rule_module, cell_fields, ref last_cell, ref  app, ref  last_app_id, ref  add_cell, this_app_id, caller);

					// Component rows were already filtered by process_cmp_rows, so they are
					// reported as they are.
					if (r.table == "Component")
					{
						microcell["table"] = r.table;
						microcell["condition"] = r.condition;
						microcell["action_or_component"] = r.action;
						microcell["keypath"] = r.keypath;

						last_cell.Add(microcell);
						add_cell = true;
					}
					else if (MsiConditionEvaluator.assert_condition(r.condition, property_values) == false)
					{
						microcell["table"] = r.table;
						microcell["condition"] = r.condition;
						microcell["action_or_component"] = r.action;
						microcell["keypath"] = r.keypath;

						last_cell.Add(microcell);
						add_cell = true;
					}
				}

				// The last application never meets an id change inside the loop, so its cell is
				// written here if it received anything.
				if (add_cell)
					caller.Report.SetCell(tran, last_app_id, Parent.Identifier, this.Identifier, last_cell, caller);
			}
		}

		/// <summary>
		/// Groups adjacent rows by application id and case-insensitive keypath, and keeps a group
		/// only while none of its conditions evaluates true. Take conditions A false, B true and C
		/// false on one keypath: A is added, B removes A and sets last_row_is_not_needed, and C is
		/// skipped, so nothing remains. If only A and C are present, both stay.
		/// </summary>
		private List<MyView> process_cmp_rows(MyView[] cmp_rows, Dictionary<string, string> property_values)
		{
			List<MyView> mv = new List<MyView>();
			int? last_application_id = Int32.MaxValue;
			string last_keypath = "";
			bool last_row_is_not_needed = false;

			foreach (MyView row in cmp_rows)
			{
				if (last_application_id == row.application_id)
				{
					if (String.Compare(row.keypath, last_keypath, true) == 0)
					{
						if (last_row_is_not_needed == false)
						{
							if (MsiConditionEvaluator.assert_condition(row.condition, property_values) == false)
								mv.Add(row);
							else
							{
								// Removes this group's rows that were already added; they sit at
								// the end of mv because groups are adjacent.
								while (mv.Count > 0 &&
								       mv[mv.Count - 1].application_id == row.application_id &&
								       String.Compare(mv[mv.Count - 1].keypath, row.keypath, true) == 0)
									mv.RemoveAt(mv.Count - 1);
								last_row_is_not_needed = true;
							}
						}
					}
					else
					{
						last_row_is_not_needed = MsiConditionEvaluator.assert_condition(row.condition, property_values);
						if (last_row_is_not_needed == false)
							mv.Add(row);
					}
				}
				else // (last_application_id != row.application_id)
				{
					last_row_is_not_needed = MsiConditionEvaluator.assert_condition(row.condition, property_values);
					if (last_row_is_not_needed == false)
						mv.Add(row);
				}

				last_keypath = row.keypath;
				last_application_id = row.application_id;
			}

			return mv;
		}

		/// <summary>
		/// Acts only when this_app_id differs from last_app_id. It writes the previous cell if
		/// add_cell is set and then clears the flag, or it creates the cell on first use. It then
		/// recycles the cell, sets its RAG and records the new id.
		/// </summary>
		private void checked_store_cell(Transaction tran, Win2003RuleModule rule_module, CellFields cell_fields, ref Cell cell, ref asm_application app, ref int last_app_id, ref bool add_cell, int this_app_id, ReportDataGenerator caller)
		{
			if (last_app_id != this_app_id)
			{
				if (cell != null)
				{
					if (add_cell)
						caller.Report.SetCell(tran, last_app_id, Parent.Identifier, Identifier, cell, caller);

					add_cell = false;
				}
				else
				{
					cell = new Cell(cell_fields);
				}

                // Store ASM application
                app = caller.AppId2App[this_app_id];

				cell.Recycle();

				cell.RAG = this.rag;

				last_app_id = this_app_id;
			}
		}

		/// <summary>
		/// Sorts ascending by application id. A row without an id sorts before one with an id, and
		/// two rows without ids compare equal.
		/// </summary>
		private class MyViewComparer : Comparer<MyView>
		{
			public override int Compare(MyView l, MyView r)
			{
				return (l.application_id.HasValue) ? l.application_id.Value.CompareTo(r.application_id.Value) : ((r.application_id.HasValue) ? -1 : 0);
			}
		}

		private class MyView : View<MyView>
		{
			public int?    application_id = null;
			public string  table;
			public string  condition;
			public string  action;
			public string  keypath;

			public MyView()
			{}

			/// <summary>
			/// Reads columns by position (application id, table, condition, action, keypath) and
			/// turns DBNull into null, so both queries must return the columns in that order.
			/// </summary>
			protected static MyView ObjectFactory(Object[] aValues)
			{
				MyView my_view = new MyView();

				int i = 0;

				my_view.application_id = (aValues[i] != DBNull.Value) ? (int?)aValues[i] : null;

				my_view.table           = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];
				my_view.condition           = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];
				my_view.action           = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];
				my_view.keypath           = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];

				return my_view;
			}
			protected static void BindParams(Transaction aTran)
			{}

			protected override void Marshal(Transaction aTran)
			{}

			protected override void Unmarshal(Transaction aTran)
			{}

			public static MyView[] RetrieveOtherRows(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Common.Resource.GetStringResource("BriveTor.ASM.Win2003Module.OSV.OSV_002.1.sql");
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;

				MyView[] ret = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
				return ret;
			}

			public static MyView[] RetrieveCmpRows(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Common.Resource.GetStringResource("BriveTor.ASM.Win2003Module.OSV.OSV_002.2.sql");
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;

				MyView[] ret = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
				return ret;
			}
		}
	}
}
