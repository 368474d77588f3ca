/*
 * Flags, per application, the components, actions and conditions whose MSI conditions do not hold
 * for a fixed set of Windows properties. ProcessApplications loads component rows and other rows
 * through two embedded SQL scripts. It passes the component rows through process_cmp_rows to drop
 * duplicate keypaths, then merges and sorts both lists by application id. It walks the result with
 * checked_store_cell, which writes a finished cell to the report each time the id changes. A cell
 * is written only when at least one of its rows was kept, which value_added tracks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Win2008R2.OSV8R2;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.OSV8R2
{
    class W2K8R2_OSV_002 : RulePropertiesImplementation
    {

        #region IImageRule Members

        public W2K8R2_OSV_002(RuleGroup rule_group) : base(rule_group)
        {
        }      

        /// <summary>
        /// The VersionNT of the Windows the component conditions are evaluated for (the modules that take this rule for
        /// their Windows give theirs).
        /// </summary>
        protected virtual string VersionNT
        {
            // Subclasses override this to evaluate conditions against another value; it is placed
            // into property_values as given.
            get { return "601"; }
        }

        public override void ProcessApplications( Transaction tran, ReportDataGenerator caller)
        {
            // get application_id	table	condition	action_or_component	keypath

            MyView[] cmp_rows = MyView.RetrieveCmpRows(tran, caller);
            // Either query returning null ends the method without writing anything.
            if (cmp_rows == null) return;
            MyView[] other_rows = MyView.RetrieveOtherRows(tran, caller);
            if (other_rows == null) return;


                    // These four properties are the whole input to every condition evaluation
                    // here, both in component filtering and in the row filter below.
                    Dictionary<string, string> property_values = new Dictionary<string, string>();
                    property_values.Add("Version9X", "0");
                    property_values.Add("VersionNT", VersionNT);
                    property_values.Add("VersionNT64", "0");
                    property_values.Add("TerminalServer", "0");

                    // The component list is filtered first, then the other rows are appended and
                    // the whole list is sorted with MyViewComparer. List.Sort is not stable, so
                    // rows of one application may change their relative order.
                    List<MyView> final_cmps = process_cmp_rows(cmp_rows, property_values);

                    // merge two lists
                    final_cmps.AddRange(other_rows);
                    // sort on app id
                    final_cmps.Sort(new MyViewComparer());

                if (final_cmps != null && final_cmps.Count > 0)
                {
                    CellFields cell_fields = new CellFields();
                    Cell cell = null;
                    CellFields fields = new CellFields();
                    fields.Add("table");
                    fields.Add("condition");
                    fields.Add("action_or_component");
                    fields.Add("keypath");
                    Microcell microcell = new Microcell(fields);

                    asm_application app = null;
                    int last_app_id = int.MaxValue;
                    // value_added records whether the current application got any row;
                    // checked_store_cell resets it when the id changes.
                    bool value_added = false;

                    foreach (MyView view in final_cmps)
                    {
                        int this_app_id = (int)view.application_id;

                        // Called for every row, but it acts only when this_app_id differs from
                        // last_app_id: it writes the previous cell if that cell got rows, and
                        // readies the cell for the new id.
                        checked_store_cell(tran, base.rule_module, cell_fields, ref cell, ref app, ref last_app_id, ref value_added, this_app_id, caller);

                        // Rows whose table is Component are kept whatever their condition; any
                        // other row is kept only when its condition evaluates false against
                        // property_values.
                        if (view.table == "Component" || !MsiConditionEvaluator.assert_condition(view.condition, property_values))
                        {
                            microcell["table"] = view.table;
                            microcell["condition"] = view.condition;
                            microcell["action_or_component"] = view.action;
                            microcell["keypath"] = view.keypath;
                            cell.Add(microcell);
                            value_added = true;
                        }
                    }

                    // Writes the last application, which the loop never flushes, and skips it when
                    // none of its rows was kept.
                    if (value_added)
                    {
                        caller.Report.SetCell(tran, last_app_id, ((Identity)base.Parent).Identifier, base.Identifier, cell, caller);
                    }

                }


        }

        /// <summary>
        /// Gets rid of duplicate component keypaths.  Wizard can't handle these; 
        /// if conditions are such that these are both flagged as occuring for the target OS, OSV will say so.
        /// Savvy users can easily fix this by changing the component conditions.
        /// Also keeps only the last component that qualifies for the target OS.
        /// </summary>
        private List<MyView> process_cmp_rows(MyView[] cmp_rows, Dictionary<string, string> property_values)
        {
            List<MyView> final_cmps = new List<MyView>();

            // Input rows are expected in order of application and then keypath, since duplicates
            // are detected only against the row just before; keypaths compare case-insensitively.
            int? last_application = int.MaxValue;
            string last_keypath = "";
            // already_found_qualifier becomes true once a row of the current keypath group
            // evaluated true; later rows of that group are then dropped.
            bool already_found_qualifier = false;

            foreach (MyView view in cmp_rows)
            {
                if (last_application == view.application_id)
                {
                    if (String.Compare(view.keypath, last_keypath, true) == 0)
                    {
                        // if already tagged for for this OS, leave last one in list, and discard this one
                        if (!already_found_qualifier)
                        {
                            // replace it with this one, if it qualifies for this OS
                            if (!MsiConditionEvaluator.assert_condition(view.condition, property_values))
                            {
                                final_cmps.Add(view);
                            }
                            // if not, remove new one from the list.  Behaves as if last component is the only component
                            else
                            {
                                // A true row in a duplicate group removes, from the end of the
                                // list, every row of that application and keypath kept so far.
                                // Example for one app and keypath K with conditions false, false,
                                // true, false: the first two rows are added, the third removes
                                // both and sets the flag, and the fourth is ignored, so no row for
                                // K survives.
                                while (final_cmps.Count > 0 &&
                                       final_cmps[final_cmps.Count - 1].application_id == view.application_id &&
                                       String.Compare(final_cmps[final_cmps.Count - 1].keypath, view.keypath, true) == 0)
                                    final_cmps.RemoveAt(final_cmps.Count - 1);
                                already_found_qualifier = true;
                            }
                        }
                    }
                    // we don't care if we have a set of components that are registered at the same location
                    else
                    {
                        // A new keypath starts a group: the row is kept only when its condition is
                        // false, and a true result marks the group as settled.
                        already_found_qualifier = MsiConditionEvaluator.assert_condition(view.condition, property_values);
                        
                        if (!already_found_qualifier)
                        {
                            final_cmps.Add(view);
                        }
                    }
                }
                else
                {
                    already_found_qualifier = MsiConditionEvaluator.assert_condition(view.condition, property_values);

                    if (!already_found_qualifier)
                    {
                        final_cmps.Add(view);
                    }
                }
                last_keypath = view.keypath;
                last_application = view.application_id;
            }

            return final_cmps;

        }

        /// <summary>
        /// Uses ref parameters so that ProcessApplications' cell, application, current id and
        /// value_added flag are updated in place; the first call creates the cell, and later calls
        /// reuse it.
        /// </summary>
        private void checked_store_cell(Transaction tran,  RuleModule rule_module, CellFields cell_fields, ref Cell cell, ref asm_application app, ref int last_app_id, ref bool add_cell, int this_app_id, ReportDataGenerator caller)
        {
            if (last_app_id != this_app_id)
            {
                // store off end
                if (cell != null)
                {
                    if (add_cell)
                    {
                        caller.Report.SetCell(tran, last_app_id, ((Identity)base.Parent).Identifier, base.Identifier, cell, caller);
                    }
                    // Cleared after each change of id, whether or not the cell was written, so the
                    // next application starts with nothing added.
                    add_cell = false;
                }
                else
                {
                    cell = new Cell(cell_fields);
                }
                
                // Looks up the entry for the new id in caller.AppId2App and hands it back through
                // app.
                app = caller.AppId2App[this_app_id];
                cell.Recycle();
                cell.RAG = base.rag;
                last_app_id = this_app_id;
            }
        }   

        #endregion

        #region MyView
        // view containing all the data:
        private class MyView : View<MyView>
        {            
            // app ID
            public int? application_id = null;
            // from associations table
            public string table;
            // fields from module database
            public string condition;
            public string action;
            public string keypath;
            

            /// <summary>
            /// Reads the five result columns by position, so the SQL must select application id,
            /// table, condition, action and keypath in that order; DBNull becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView rec = new MyView();
                int idx = 0;

                rec.application_id = aValues[idx] != DBNull.Value ? (int?)aValues[idx] : default(int?);
                rec.table = aValues[++idx] != DBNull.Value ? (string)aValues[idx] : null;
                rec.condition = aValues[++idx] != DBNull.Value ? (string)aValues[idx] : null;
                rec.action = aValues[++idx] != DBNull.Value ? (string)aValues[idx] : null;
                rec.keypath = aValues[++idx] != DBNull.Value ? (string)aValues[idx] : null;
             

                return rec;
            }

            protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
            {

            }


            protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
            {
            }

            protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
            {
            }


            /// <summary>
            /// Loads the query text from an embedded resource and substitutes caller.ApplicationIDs
            /// for {APP_IDS} as plain text. It then runs the query asynchronously with the caller's
            /// polling callback. CreateCommand comes first so that tran.Cmd exists before it is
            /// set.
            /// </summary>
            public static MyView[] RetrieveOtherRows(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.OSV.OSV_002.1.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

            /// <summary>
            /// Same steps as RetrieveOtherRows, with the second script, whose rows feed
            /// process_cmp_rows.
            /// </summary>
            public static MyView[] RetrieveCmpRows(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.OSV.OSV_002.2.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
        #endregion

        #region MyViewComparer
        /// <summary>
        /// Orders rows by application id only, leaving rows of equal id in no set order.
        /// </summary>
        class MyViewComparer : Comparer<MyView>
        {
            public override int Compare(MyView l, MyView r)
            {
                if (l.application_id.HasValue)
                {
                    return l.application_id.Value.CompareTo(r.application_id.Value);
                }
                else if (r.application_id.HasValue)
                {
                    // A row without an id sorts before one that has an id; two rows without ids
                    // compare equal.
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion

    }
}
