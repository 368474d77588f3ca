/*
 * Reports, for each selected application, the target paths and filenames returned by an embedded
 * SQL resource. That resource is filtered by the application ids and by the OS id of the current
 * image. ProcessApplications calls RetrieveDrvFiles, then groups consecutive rows with the same
 * application id into one Cell. Each group is written through Report.SetCell with this rule's
 * parent and own identifiers. The rows of one application must come back adjacent for a single
 * cell per application.
 */
using System;
using System.Linq;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;


namespace BriveTor.ASM.VistaModule.DEPREC
{
    internal class DEP_009 : RulePropertiesImplementation, IImageRule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DEP_009(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Retrieve data relating to applications
            MyView[] my_list = MyView.RetrieveDrvFiles(tran, caller);

            // Dummy check
            if (my_list == null)
                return;

            // Process the data we've received
            if (my_list.Length > 0)
            {
                // Each row has two text columns, target_path and filename. main is empty and is
                // used only to create the Cell.
                CellFields main = new CellFields();
                Cell cell = null;
                CellFields details = new CellFields();
                details.Add("target_path");
                details.Add("filename");
                Microcell microcell = new Microcell(details);

                // int.MaxValue as the starting id makes the first row count as a new application.
                int saved_app_id = int.MaxValue;
                int current_app_id;
                foreach (MyView record in my_list)
                {
                    // The query must not yield a null application id, because Value would throw.
                    current_app_id = record._application_id.Value;
                    // With ids 2, 6 the first row creates the Cell. The second writes 2 and
                    // restarts the Cell for 6, which is written after the loop.
                    if (saved_app_id != current_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, saved_app_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(main);
                        // One Cell instance is recycled for each new application and given the
                        // rule's rag value.
                        cell.Recycle();
                        cell.RAG = rag;
                        saved_app_id = current_app_id;
                    }
                    microcell["target_path"] = record._target_path;
                    microcell["filename"] = record._long_filename;
                    cell.Add(microcell);
                }

                // Write the last cell
                caller.Report.SetCell(tran, saved_app_id, Parent.Identifier, Identifier, cell, caller);
            }

        }

        /// <summary>
        /// A fixed family name, returned without any lookup.
        /// </summary>
        public string OSFamily
        {
            get { return "Windows Vista"; }
        }

        #region Objects for data retrieval

        class MyView : View<MyView>
        {
            /// <summary>
            /// Every datum returned from the query should be stored here
            /// </summary>
            public Nullable<int> _application_id = null;
            public string _target_path;
            public string _long_filename;

            protected static MyView ObjectFactory(object[] aValues)
            {
                // Reads application id, target path, then long filename by position, so the query
                // must return its columns in that order. DBNull becomes null.
                int idx = 0;
                MyView item = new MyView();
                item._application_id = aValues[idx] == DBNull.Value ? (Nullable<int>)null : (int)aValues[idx];
                item._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                return item;
            }

            /// <summary>
            /// No parameters are bound, and marshalling hooks are empty. Inputs enter as SQL text.
            /// </summary>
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
            /// Retrieve all data for the report
            /// </summary>
            public static MyView[] RetrieveDrvFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Compile SQL
                string sql;

                sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.DEPREC.DEP_009.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                // OS_ID comes from caller.CurrentImage.OSid, and both placeholders are filled by
                // plain string replacement.
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // A null result causes ProcessApplications to return without writing anything.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
