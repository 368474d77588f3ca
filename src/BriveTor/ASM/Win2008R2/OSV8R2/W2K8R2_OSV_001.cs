/*
 * Reports, per application, the stored conditions that evaluate false under a fixed set of Windows
 * version parameters. MyView.Retrieve loads rows of application id, description and condition from
 * an embedded SQL resource. ProcessApplications checks each condition with MsiConditionEvaluator
 * and, for every failure, fills one reused Microcell with the row's text and its generated fixes.
 * Rows are grouped by changes of application id, so one application's rows must arrive together; a
 * single Cell is recycled for each group and written to the report only when that group had a
 * failure.
 */
using System;
using System.Data;
using System.Collections.Generic;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;  
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.OSV8R2
{
	///<summary>
	///Microcell for pre-requisites
	///</summary>
    class W2K8R2_OSV_001 : RulePropertiesImplementation
    {
        public W2K8R2_OSV_001(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
            {
            }

        /// <summary>
        /// The VersionNT and VersionNT64 of the Windows the launch conditions are evaluated for (the modules that take
        /// this rule for their Windows give theirs).
        /// </summary>
        protected virtual string VersionNT
        {
            // Goes unchanged into the VersionNT entry of the parameters; an override changes the
            // value that every condition in the run is evaluated against.
            get { return "601"; }
        }

        protected virtual string VersionNT64
        {
            // Passed as the string "0" rather than omitted, so the dictionary has a VersionNT64
            // entry for every evaluation.
            get { return "0"; }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Work out what needs to be highlighted.
            MyView[] rows = MyView.Retrieve(tran, caller);
            // A null result ends processing before anything is written; an empty array also writes
            // nothing, because the block below needs at least one row.
            if (rows == null) { return; }

			// Impact local database
            if (rows.Length > 0)
            {
                CellFields cellfields = new CellFields();
                Cell cell = null;

				// Cell fields with Fixes
                CellFields mc_fields = new CellFields();
                mc_fields.Add("description");
                mc_fields.Add("condition");
				// Called before the Microcell is constructed from mc_fields, so the fix fields are
				// included in the set it is built with.
				base.PrepareMicroCellFieldsForFixes(mc_fields);
                Microcell mc_standard = new Microcell(mc_fields);

				// Built once and shared by all rows: Version9X and TerminalServer are fixed at
				// "0", and the two version entries come from the overridable properties.
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Version9X", "0");
				parameters.Add("VersionNT", VersionNT);
				parameters.Add("VersionNT64", VersionNT64);
				parameters.Add("TerminalServer", "0");

                // Sentinel that sends the first row into the change branch, where the cell is
                // created.
                int last_app_id = Int32.MaxValue;
				bool add_this_cell = false;
				int this_app_id;

                foreach (MyView row in rows)
                {
                    // The query must give each row an application id, since the cast from int?
                    // throws on null.
                    this_app_id = (int)row.application_id;
                    if (last_app_id != this_app_id)
                    {
						if (cell != null) {
							// The previous application's cell is written only if one of its rows
							// failed; the flag is then cleared for the new application.
							if (add_this_cell) {
								caller.Report.SetCell(tran, last_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
							}
                        	add_this_cell = false;
                    	}
						else
						{
							cell = new Cell(cellfields);
						}
                        cell.Recycle();
                        cell.RAG = rag;
                        last_app_id = this_app_id;
                    }

					// A condition that holds under these parameters adds nothing; only a false
					// result puts the row into the cell.
					if (!MsiConditionEvaluator.assert_condition(row.condition, parameters)) {
					    mc_standard["description"] = row.description;
                        mc_standard["condition"] = row.condition;
						// Fix entries are generated from the condition text and stored into the
						// same microcell before it is added.
						StoreFixes(mc_standard, W2K8R2_OSV_Common.generate_conditionremove_fixes((row.condition)));
						cell.Add(mc_standard);
						add_this_cell = true;
					}
                }

				// The loop writes a cell only when the id changes, so the last application is
				// written here, again only if it had a failure.
				if (add_this_cell) {
                	caller.Report.SetCell(tran, last_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
				}
            }
        }

        class MyView : View<MyView>
        {
            public int? application_id = null;
            public string description;
            public string condition;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView ret = new MyView();
                int i = 0;

                // Column positions must follow the SQL resource's select order; DBNull becomes
                // null for each field.
                ret.application_id = (aValues[i] == DBNull.Value) ? (int?)null : (int)aValues[i];
                ret.description = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                ret.condition = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);

                return ret;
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

            public static new MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.OSV.OSV_001.sql");
                // The application ids are spliced into the {APP_IDS} placeholder by plain text
                // replacement before the command runs with the caller's polling callback.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }

}
