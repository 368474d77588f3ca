/*
 * Reports key/value pairs for each application, taken from an embedded SQL query that is filtered
 * by the run's application ids and the current image's OS id. The rows are grouped into one reused
 * Cell per application by watching for a change in application id. That grouping needs each
 * application's rows to arrive together. OSFamily always returns Windows 7.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    class W7_APPINIT_002 : RulePropertiesImplementation, IImageRule
    {
        public W7_APPINIT_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] items = MyView.RetrieveEntries(tran, caller);
            if (items == null) return;

            if (items != null && items.Length > 0) // no files
            {
                CellFields cf = new CellFields();
                Cell cell = null;

                CellFields microcell_field = new CellFields();
                microcell_field.Add("key");
                microcell_field.Add("value"); 

                PrepareMicroCellFieldsForFixes(microcell_field);

                Microcell microcell = new Microcell(microcell_field);
                // int.MaxValue is a sentinel, so the first row opens a group unless its id equals
                // it. Example with ids 5, 5, 8: row one creates the cell and sets prev to 5, row
                // two joins it, row three reports 5 and opens 8, and the call after the loop
                // reports 8.
                int prev = int.MaxValue;

                foreach (MyView y in items)
                {
                    Int32 current = y._application_id.Value;
                    if (prev != current)
                    {
                        // The first group has nothing finished to report, so the cell is created
                        // here instead; each later group reports the previous one first.
                        if (cell != null) // Don't want a cell if we never find anything
                        {
                            caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);   
                        }
                        else
                        {
                            cell = new Cell(cf);    
                        }

                        // Recycle is called on the single Cell at the start of every group, before
                        // that group's rows are added.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev = current;
                    }
                    // Doubled backslashes are collapsed, so C:\\Windows\\a.dll becomes
                    // C:\Windows\a.dll; a null path stays null.
                    microcell["key"] = y._expanded_target_path != null ? y._expanded_target_path.Replace(@"\\",@"\") : null;
                    microcell["value"] = y._value_resolved;
                    cell.Add(microcell);
                }
                // The last group never sees an id change inside the loop, so it is reported here;
                // items is non-empty, so cell has been created.
                caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);
            }
        }

        #region Inner Class MyView

        /// <summary>
        /// Represents a deferred group, as a view on the database.
        /// </summary>
        internal class MyView : View<MyView>
        {
            #region Columns

            public Int32?    _application_id = null;
            public String    _expanded_target_path;
            public String    _value_resolved;

            #endregion

            #region MarshalByValue Methods

            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int ordinal = 0;

                // Columns by position: 0 application_id, 1 expanded_target_path, 2 value_resolved;
                // DBNull becomes null.
                view._application_id = (aValues[ordinal] != System.DBNull.Value) ? (System.Int32?) aValues[ordinal] : null;
                view._expanded_target_path = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._value_resolved = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                
                return view;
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
            #endregion

            #region Generated 'Finder' Methods

            /// <summary>
            /// The placeholders {APP_IDS} and {OS_ID} are replaced as plain text before the query
            /// runs through the caller's SQL callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string q = Resource.GetStringResource("BriveTor.ASM.Win7.ENVIRO.W7_APPINIT_002.sql");
                q = q.Replace("{APP_IDS}", caller.ApplicationIDs);
                q = q.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = q;

                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        }

        #endregion

        public string OSFamily
        {
            get
            {
                return "Windows 7";
            }
        }
    }
}
