/*
 * Lists, for each application, the file rows returned by an embedded SQL query as one report cell,
 * with a row per file giving its name, target path, version, version number and function name.
 * RetrieveDEPFiles fills the query's application-id placeholder and runs it. ProcessApplications
 * walks the resulting MyView rows, groups rows that share an application id into one cell and
 * hands each finished cell to the report. A single Cell and a single Microcell are reused for the
 * whole run.
 */
using System;
using System.Data;
using BriveTor.MSI;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
    /// <summary>
    /// De-precated Action(s) 
    ///     Issue: No dependency registration logic is provided in windows 2008.  All dependency registration fucntion must be replaced with their sxs 
    ///         equivalent, or assemblies must be sxs enabled.
    ///     Fix: Not available.
    /// </summary>
    internal class W2K8R2_DEP_006 : RulePropertiesImplementation
    {
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="rule_group">The rule group to which the rule belongs.</param>
        public W2K8R2_DEP_006(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        #endregion

        #region overridden methods
        /// <summary>
        /// Called once for each application to determine whether the rule is applicable, calling the
        /// appropriate methods in the report where it is.
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="caller"></param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the rule. An empty array passes this test but fails the length
            // check below, so it also writes nothing.
            MyView[] rows = MyView.RetrieveDEPFiles(tran, caller);
            if (rows == null)
            {
                return;
            }

            if ((rows != null) && (rows.Length > 0))
            {
                CellFields fields = new CellFields();
                Cell cell = null;

                CellFields micro_fields = new CellFields();
                micro_fields.Add("filename");
                micro_fields.Add("target_path");
                micro_fields.Add("version");
                micro_fields.Add("version_number", ValueTypeEnum.Int64);
                micro_fields.Add("function_name");
                Microcell mc = new Microcell(micro_fields);

                // Int32.MaxValue means "no application yet", so the first row always opens a cell.
                // No real application id may equal it.
                int prev_app_id = Int32.MaxValue;
                //loop through each row and find the app id, then get or create a row.
                foreach (MyView row in rows)
                {
                    // .Value throws when a row has a null application id, so the query must always
                    // supply one. Rows join one cell only when they arrive next to each other. Ids
                    // 5,5,7 give a two-row cell for 5 and a one-row cell for 7, while 5,7,5 would
                    // send a cell for 5 twice.
                    int application_id = row._application_id.Value;

                    //get or create a suitable row parent
                    if (prev_app_id != application_id)
                    {
                        // On an id change the cell built so far belongs to prev_app_id and goes to
                        // the report before Recycle readies it for the new application. Only the
                        // very first row finds no cell, so it creates one instead.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, prev_app_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(fields);
                        }
                        cell.Recycle();

                        cell.RAG = rag;
                        prev_app_id = application_id;
                    }
                    

                    // The one Microcell is refilled from each row before it is added to the cell.
                    mc["filename"] = row._long_filename;
                    mc["target_path"] = row._target_path;
                    mc["version"] = row._version;
                    mc["version_number"] = row._version_number;
                    mc["function_name"] = row._fname;

                    cell.Add(mc);
                }
                // Inside the loop a cell is sent only when the id changes, so the last
                // application's cell is sent here.
                caller.Report.SetCell(tran, prev_app_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            #region fields
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public string _fname;
            public Int64? _version_number = null;
            #endregion

            #region constructors
            #endregion

            #region methods
            /// <summary>
            /// Reads columns by position: 0 application id, 1 long file name, 2 target path, 3
            /// version, 4 version number, 5 function name. The ++i in each test moves i on before
            /// the branch reads aValues[i], so both refer to the same column. DBNull becomes null.
            /// The casts need a boxed int for the id and a boxed long for the version number, or
            /// they throw.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();

                int i = 0;
                instance._application_id = (int?)(aValues[i] == DBNull.Value ? null : aValues[i]);
                instance._long_filename = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._target_path = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._version = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._version_number = (Int64?)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._fname = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);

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

            public static MyView[] RetrieveDEPFiles(Transaction tran, ReportDataGenerator caller)
            {
                // This must come first, because the lines below set the text and type on tran.Cmd.
                tran.CreateCommand(); //creates tran.Cmd
                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.DEP_006.sql");
                // The {APP_IDS} placeholder in the resource text is replaced as plain text with
                // caller.ApplicationIDs.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                // Runs the command with the caller's progress callback and poll interval and
                // returns a MyView array. ProcessApplications also handles a null result.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
        #endregion
    }
}
