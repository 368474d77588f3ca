/*
 * Reports, per application, rows of component name, filename and target path taken from an
 * embedded SQL query. The nested view prepares the query by substituting the caller's application
 * ids, runs it asynchronously and maps each result row to a view object in ObjectFactory.
 * ProcessApplications walks the rows in order, starting a new report cell each time the
 * application id changes and adding one microcell per row. A cell is passed to
 * caller.Report.SetCell when the next application begins, and once more for the final group. The
 * Cell and Microcell instances are reused.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.XPModule.SECURT
{
    class HTML_001 : RulePropertiesImplementation
    {
        #region Inner classes

        /// <summary>
        /// Result row type, populated by position in ObjectFactory.
        /// </summary>
        private class MyView : View<MyView>
        {
            #region Fields

            //The application the rule result belongs to.
            public int? _application_id = null;
            public string _component;
            public string _fname;
            public string _target_path;
            #endregion

            #region Object factory

            new protected static MyView ObjectFactory(object[] aValues)
            {
                MyView item = new MyView();

                int index = 0;
                // Column order is fixed: 0 application id, 1 component, 2 filename, 3 target path.
                // The query has to select in that order, with an int id and string columns; DBNull
                // maps to null.
                item._application_id = aValues[index] == DBNull.Value ? (int?)null : (int)aValues[index];
                item._component = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                item._fname = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                item._target_path = aValues[++index] == DBNull.Value ? null : (string)aValues[index];

                return item;
            }

            #endregion

            #region Workers

            /// <summary>
            /// Empty, because the application ids are spliced into the SQL text by RetrieveCplFiles
            /// rather than bound as parameters.
            /// </summary>
            new protected static void BindParams(Transaction aTran)
            {

            }

            /// <summary>
            /// Neither Marshal nor Unmarshal does any work for this view.
            /// </summary>
            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            #endregion

            #region Static factory methods

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Reads HTML_001.sql from the embedded resources and swaps every {APP_IDS}
                // occurrence for the caller's ApplicationIDs string.
                string sql = Resource.GetStringResource("BriveTor.ASM.XPModule.SECURT.HTML_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                // Executes asynchronously while the caller's callback is polled at its interval. A
                // null result means the run was cancelled, and ProcessApplications returns at once
                // on it.
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
        #endregion

        #region Constructors

        public HTML_001(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) : base(rule_group) { }

        #endregion

        #region Workers

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] allrows = MyView.RetrieveCplFiles(tran, caller);
            if (null == allrows)    //Cancelled.
                return;

            if (allrows.Length > 0)
            {
                // No fields are added to this set; the report content lives in the microcell
                // fields.
                CellFields cellfields = new CellFields();

                Cell cell = null;

                //Start by creating the cell fields to hold the data you want to obtain.
                CellFields microfields = new CellFields();
                // Keys registered here must match the keys used with the microcell indexer further
                // down.
                microfields.Add("component");
                microfields.Add("filename");
                microfields.Add("target_path");

                //Define a microcell structure from the cell fields.
                Microcell microcell = new Microcell(microfields);

                //Store the cell(s).
                int latest_applicationID = int.MaxValue;
                int new_applicationID;
                // Consecutive rows with the same application id form one cell, so the query must
                // keep each application's rows together; a repeated id later in the list is
                // written again. For ids 4, 4, 8 the cell for 4 is written when 8 arrives and the
                // cell for 8 is written after the loop. Starting from int.MaxValue lets the first
                // row open a group.
                foreach (MyView row in allrows)
                {
                    // Throws if the query returned a null application id.
                    new_applicationID = row._application_id.Value;

                    //Is this a new application?
                    if (latest_applicationID != new_applicationID)
                    {
                        //Yes - Write the report row for the application.
                        if (null != cell)
                        {
                            // latest_applicationID still names the previous application here, so
                            // the finished cell goes to that application.
                            caller.Report.SetCell(tran, latest_applicationID, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            // First group only; afterwards the same cell is recycled for each
                            // application.
                            cell = new Cell(cellfields);
                        }
                        //Re-initialise the report cell for a new application.
                        cell.Recycle();

                        //Reset the RAG for this application.
                        cell.RAG = rag;

                        //Housekeeping - reset the application identifier.
                        latest_applicationID = new_applicationID;
                    }

                    // The single microcell is overwritten row by row and handed to cell.Add each
                    // time.
                    microcell["component"] = row._component;
                    microcell["filename"] = row._fname;
                    microcell["target_path"] = row._target_path;

                    //Now add the microcell, created for each row, to the cell.
                    cell.Add(microcell);
                }

                //Write the last cell to the report.
                if (null != cell && cell.MicrocellCount > 0)
                {
                    // Writes the cell for the final application, which the id-change check inside
                    // the loop never reaches.
                    caller.Report.SetCell(tran, latest_applicationID, Parent.Identifier, Identifier, cell, caller);
                }
            }
        }   //end of ProcessApplications

        #endregion
    }   //end of HTML_001 class
}
