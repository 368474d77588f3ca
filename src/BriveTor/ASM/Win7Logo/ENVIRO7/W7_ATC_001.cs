/*
 * Reports the files returned by an embedded SQL query for each application, with each file's name,
 * target path, content and type. Rows are grouped into one reused Cell per application, and a
 * group is reported when the next application id appears or the loop ends. The final report is
 * skipped when the cell holds no rows. MyView reads each row by column position.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    class W7_ATC_001 : RulePropertiesImplementation
    {
        public W7_ATC_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] files = MyView.RetrieveFiles(tran, caller);

            // A null result reports nothing; an empty array passes this test and is stopped by the
            // length check below.
            if (files == null) return;

            if (files.Length > 0) 
            {
                CellFields cf = new CellFields();
                Cell cell = null;

                CellFields microcell_field = new CellFields();
                microcell_field.Add("filename");
                microcell_field.Add("target_path");
                microcell_field.Add("content");
                microcell_field.Add("type");

                Microcell microcell = new Microcell(microcell_field);
                // Sentinel start value, so the first row opens a group unless its id is
                // int.MaxValue.
                int prev = int.MaxValue;

                foreach (MyView y in files)
                {
                    Int32 current = y._application_id.Value;
                    // A change of id closes the previous group. An id that comes back later in the
                    // results would be reported again as a separate cell, so the query must keep
                    // each application's rows together.
                    if (prev != current)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);        
                        }
                        else
                        {
                            cell = new Cell(cf);
                        }

                        // Recycle is called at the start of every group, before its rows are added
                        // to the shared cell.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev = current;
                    }
                    microcell["filename"] = y._filename;
                    microcell["target_path"] = y._path;
                    microcell["content"] = y._content;
                    microcell["type"] = y._type;
                    // The same Microcell object is refilled and added for every row.
                    cell.Add(microcell);
                }
                // files is non-empty at this point, so the loop has created the cell and added at
                // least one row, and this test passes; it only blocks reporting an empty cell.
                if (cell != null && cell.MicrocellCount > 0) // Don't want a cell if we never find anything
                {
                    caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);
                }
            }
        }

        #region Inner Class MyView

        /// <summary>
        /// Represents a deferred group, as a view on the database.
        /// </summary>
        private class MyView : View<MyView>
        {
            #region Columns

            public Int32?    _application_id = null;
            public String    _filename;
            public String    _path;
            public String    _content;
            public String    _type;

            #endregion

            #region MarshalByValue Methods

            /// <summary>
            /// The read order is application_id, filename, path, type, content: type comes before
            /// content, unlike the report fields, so the SQL must return type at position 3 and
            /// content at position 4.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                var ordinal = 0;
                view._application_id = (aValues[ordinal] != System.DBNull.Value) ? (System.Int32?)aValues[ordinal] : null;
                view._filename = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._path = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._type = (aValues[++ordinal]==DBNull.Value) ? null : (System.String)aValues[ordinal];
                view._content = (aValues[++ordinal] == DBNull.Value) ? null : (System.String)aValues[ordinal];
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
            /// Loads the SQL from an embedded resource, replaces {APP_IDS} with the caller's id
            /// list as plain text, and runs it through the caller's SQL callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string a = Resource.GetStringResource("BriveTor.ASM.Win7.ENVIRO.ATC_001.sql");
                a = a.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = a;    
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        }
        #endregion
    }
}
