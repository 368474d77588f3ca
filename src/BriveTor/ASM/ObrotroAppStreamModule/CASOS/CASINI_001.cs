/*
 * Reports, for each application, the file entries returned by an embedded SQL query, giving
 * filename, directory, section, key and value as five string fields. ProcessApplications fetches
 * the rows through the nested view, which replaces {APP_IDS} with the caller's application ID
 * list. It then builds one Cell per run of consecutive rows with the same application id and
 * passes it to caller.Report.SetCell under the parent's and this rule's identifiers. Rows for one
 * application must be adjacent in the result for it to get a single Cell.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASOS 
{
    public class CASINI_001 : RulePropertiesImplementation
    {
        public CASINI_001(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group) 
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] array = MyView.RetrieveFiles(tran, caller);
            if (array == null)
                return;

            // An empty result sets no Cell, so the final SetCell never runs with a null cell.
            if (array.Length > 0)
            {
                CellFields header_cell_fields = new CellFields();
                Cell cell = null;
                CellFields cell_fields = new CellFields();
                cell_fields.Add("filename");
                cell_fields.Add("directory");
                cell_fields.Add("section");
                cell_fields.Add("key");
                cell_fields.Add("value");
                Microcell mcell = new Microcell(cell_fields);
                // The sentinel makes the first row always open a group unless its id equals
                // int.MaxValue.
                int current_application_id = int.MaxValue;
                int application_id;
                foreach (MyView view_row in array)
                {
                    // Casting the nullable id throws InvalidOperationException when the column was
                    // NULL.
                    application_id = (int)view_row._application_id;
                    // Example: ids 3, 3, 9 add two entries for 3. The arrival of 9 sets that Cell,
                    // recycles it and adds one entry, which is set after the loop.
                    if (current_application_id != application_id)
                    {
                        // The Cell is created from the empty header fields on the first switch
                        // only; later switches set the finished group before reuse.
                        if (cell != null)
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(header_cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        current_application_id = application_id;
                    }
                    // Values are copied as read, so a NULL column reaches the Microcell as null.
                    mcell["filename"] = view_row._filename;
                    mcell["directory"] = view_row._directory;
                    mcell["section"] = view_row._section;
                    mcell["key"] = view_row._key;
                    mcell["value"] = view_row._value;
                    cell.Add(mcell);
                }
                // Sets the last application's group, which no id change inside the loop reaches.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
            }

        }

        /// <summary>
        /// Row type read by position: application id, filename, directory, section, key, value; the
        /// SQL column order must match.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _filename;
            public string _directory;
            public string _section;
            public string _key;
            public string _value;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();
                int arrayIndex = 0;

                // Each DBNull becomes null; a value of another type than the cast expects throws
                // InvalidCastException.
                instance._application_id = (aValues[arrayIndex] == DBNull.Value ? (int?)null : (int?)(int)aValues[arrayIndex]);

                instance._filename = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._directory = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._section = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._key = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                instance._value = (aValues[++arrayIndex] == DBNull.Value ? (string)null : (string)aValues[arrayIndex]);
                return instance;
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

            /// <summary>
            /// Loads the query resource, replaces {APP_IDS} with caller.ApplicationIDs as text, and
            /// runs it through the inherited asynchronous helper with the caller's polling callback
            /// and interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string query = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASOS.CASINI_001.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
