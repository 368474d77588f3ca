/*
 * Reports, per application, the MSI custom actions returned by an embedded SQL query, skipping any
 * whose target looks like an installer executable. It attaches elevation fixes to the rows flagged
 * as lying between initialize and finalize. ProcessApplications pulls rows through the nested view
 * type and groups consecutive rows that share an application id into one reused cell. It writes
 * that cell to the report whenever the id changes, and once more after the loop. A single
 * microcell object is refilled for every row before it is added to the current cell.
 */
using System;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    /// <summary>
    /// Rule module whose work is all in ProcessApplications; the constructor only passes the rule
    /// group to the base class.
    /// </summary>
    class W2K8R2_UAC_005c : RulePropertiesImplementation
    {

        public W2K8R2_UAC_005c(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Matches names ending in ".exe" in any case that contain patch, update, install or
            // setup earlier on, e.g. "MyUpdate64.exe" or "setup.EXE"; rows with such targets are
            // skipped.
            Regex installer_regex = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);
            Match m;

            MyView[] rows = MyView.RetrieveCustomActions(tran, caller);
            // A null result ends the rule without writing any cell; an empty array also writes
            // nothing because of the length check below.
            if (rows == null)
            {
                return;
            }


            if (rows.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                //----------prepare fields for the fixable microcells--------------
                CellFields fix_cell_fields = new CellFields();
                fix_cell_fields.Add("action");
                fix_cell_fields.Add("type");
                fix_cell_fields.Add("source");
                fix_cell_fields.Add("target");

                PrepareMicroCellFieldsForFixes(fix_cell_fields);
                Microcell microcell = new Microcell(fix_cell_fields);
                //-----------------------------------------------------------

                int previous_application_id = int.MaxValue;

                int id;
                foreach (MyView r in rows)
                {
                    //Checks if the custom action is for an deploy/GPO installer
                    m = installer_regex.Match(r._target ?? string.Empty);
                    // A null target is tested as an empty string, so it never matches and the row
                    // is kept.
                    if (!m.Success)
                    {
                        // .Value throws if the query returned a null application id for a kept
                        // row.
                        id = r._application_id.Value; //application id
                        if (caller.AppId2App[id] != null) //validate that the application_id is still there in UAR
                        {
                            // A new id flushes the cell built for the previous id; on the first
                            // kept row there is no cell yet, so one is created instead. Grouping
                            // depends on rows of one application arriving consecutively; an id
                            // that reappears later gets a second SetCell call.
                            if (previous_application_id != id)
                            {
                                if (cell != null)
                                {
                                    caller.Report.SetCell(tran, previous_application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                                }
                                else
                                {
                                    cell = new Cell(cell_fields);
                                }
                                // Recycle and the RAG reset run for both new and flushed cells, so
                                // every group starts from the same state.
                                cell.Recycle();
                                cell.RAG = rag;
                                previous_application_id = id;
                            }

                            //Microcell assign
                            microcell["action"] = r._action;
                            microcell["type"] = r._type.ToString();
                            microcell["source"] = r._source;
                            microcell["target"] = r._target;

                            // Only flagged rows get fixes from the shared helper; other rows are
                            // reported without them. _type must be non-null here for .Value.
                            if (r._between_initialize_and_finalize)
                            {
                                StoreFixes(microcell, W2K8R2_UAC_Common.generate_ca_elevation_fixes(r._action, r._type.Value));
                            }

                            cell.Add(microcell);
                        }
                    }
                }
                // int.MaxValue still holding means no row passed both checks, so nothing is
                // written. Otherwise the last group, which no id change flushed, is written here.
                if (previous_application_id != int.MaxValue)
                {
                    caller.Report.SetCell(tran, previous_application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                }
            }
        }

        /// <summary>
        /// Row type for the custom-action query; its fields are filled by position in
        /// ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            // PROPERTIES
            public int? _application_id = null;
            public string _action = null;
            public int? _type = null;
            public string _source = null;
            public string _target = null;
            public bool _between_initialize_and_finalize;
            //-------------------------------------


            // METHODS
            public MyView()
            {
            }
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView aRow = new MyView();

                int col_iter = 0;
                // Columns are read in a fixed order: application id, action, type, source, target,
                // flag. The SQL resource must return them in that order, and DBNull becomes null
                // for the nullable fields.
                aRow._application_id = aValues[col_iter] != DBNull.Value ? ((int?)aValues[col_iter]) : null;
                aRow._action = aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null;
                aRow._type = aValues[++col_iter] != DBNull.Value ? ((int?)aValues[col_iter]) : null;
                aRow._source = aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null;
                aRow._target = aValues[++col_iter] != DBNull.Value ? ((string)aValues[col_iter]) : null;
                // The flag has no DBNull check, so a NULL in the sixth column makes the bool cast
                // throw.
                aRow._between_initialize_and_finalize = (bool)aValues[++col_iter];

                return aRow;
            }
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }

            public static MyView[] RetrieveCustomActions(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sqlexpr = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_005c.sql");
                // {APP_IDS} is replaced by caller.ApplicationIDs as raw text before the command
                // runs.
                sqlexpr = sqlexpr.Replace("{APP_IDS}", caller.ApplicationIDs);


                tran.Cmd.CommandText = sqlexpr;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs asynchronously, polling the caller's callback at its interval.
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

        }
    }
}
