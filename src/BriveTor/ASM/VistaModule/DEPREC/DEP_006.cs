/*
 * Reads rows from an embedded SQL resource restricted to the selected applications and reports
 * them as one cell per application. RetrieveDEPFiles substitutes the application ids into the
 * resource text and executes it asynchronously through the base view. ProcessApplications walks
 * the resulting MyView rows, starts a new group each time the application id changes, and hands
 * every finished group to Report.SetCell under this rule's parent and own identifiers. The query
 * must return the rows of each application contiguously.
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
    internal class DEP_006 : RulePropertiesImplementation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DEP_006(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Retrieve data relating to applications
            MyView[] my_list = MyView.RetrieveDEPFiles(tran, caller);

            // Dummy check
            if (my_list == null)
                return;

            // Process the data we've received
            if (my_list != null && my_list.Length > 0)
            {
                // Five detail columns are declared per row, version_number as a 64-bit integer.
                // main is an empty field set needed only to construct the Cell.
                CellFields main = new CellFields();
                Cell cell = null;
                CellFields details = new CellFields();
                details.Add("filename");
                details.Add("target_path");
                details.Add("version");
                details.Add("version_number", ValueTypeEnum.Int64Type);
                details.Add("function_name");
                // The Microcell is created once, and its values are replaced for every record.
                Microcell microcell = new Microcell(details);
                int saved_app_id = int.MaxValue;	// Ensures we detect the first entry as a new application...
                int current_app_id;
                foreach (MyView record in my_list)
                {
                    // Every row needs a non-null application id, since Value on an empty Nullable
                    // throws.
                    current_app_id = record._application_id.Value;
                    // Trace for ids 4, 4, 8. The first row opens 4, and the second adds to it. The
                    // third writes 4 via SetCell and opens 8, which the final call after the loop
                    // writes.
                    if (saved_app_id != current_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, saved_app_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(main);
                        // The Cell object is shared by all applications. It is recycled and its
                        // RAG reset whenever the id changes.
                        cell.Recycle();
                        cell.RAG = rag;
                        saved_app_id = current_app_id;
                    }
                    // _long_filename is written to the filename field and _fname to function_name.
                    microcell["filename"] = record._long_filename;
                    microcell["target_path"] = record._target_path;
                    microcell["version"] = record._version;
                    microcell["version_number"] = record._version_number;
                    microcell["function_name"] = record._fname;
                    cell.Add(microcell);
                }

                // Write the last cell
                caller.Report.SetCell(tran, saved_app_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        #region Objects for data retrieval

        class MyView : View<MyView>
        {
            /// <summary>
            /// Every datum returned from the query should be stored here
            /// </summary>
            public Nullable<int> _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public Nullable<long> _version_number = null;
            public string _fname;

            protected static MyView ObjectFactory(object[] aValues)
            {
                // Values are taken by position in this order: application id, long filename,
                // target path, version, version number, function name. DBNull gives null, and each
                // cast unboxes, so column types must be exactly int, string and long.
                int idx = 0;
                MyView item = new MyView();
                item._application_id = aValues[idx] == DBNull.Value ? (Nullable<int>)null : (int)aValues[idx];
                item._long_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                item._version_number = aValues[++idx] == DBNull.Value ? (Nullable<long>)null : (long)aValues[idx];
                item._fname = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                return item;
            }

            /// <summary>
            /// These overrides and BindParams are empty. No parameters are used, only text
            /// replacement in the SQL.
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
            public static MyView[] RetrieveDEPFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Compile SQL
                string sql;

                sql = Resource.GetStringResource("BriveTor.ASM.VistaModule.DEPREC.DEP_006.sql");
                // The application ids go into the SQL as literal text in place of the APP_IDS
                // placeholder.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // A null array from here makes ProcessApplications return at once.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
