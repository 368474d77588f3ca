/*
 * Lists, per application, the file rows an embedded SQL query returns, each with file name, target
 * path, version text, numeric version and function name. RetrieveCplFiles fills the application-ID
 * placeholder, runs the query on the transaction and builds one MyView per row through
 * ObjectFactory. ProcessApplications groups consecutive rows with the same application ID into a
 * single reused cell. It passes each finished cell to caller.Report.SetCell once per change of
 * application and once after the loop.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Text.RegularExpressions; // Regex Match
using System.Data.SqlClient;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;


namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    class W2K8R2_UAC_024b : RulePropertiesImplementation
    {



        private class MyView : View<MyView>
        {
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {

                // CreateCommand comes before the lines that set tran.Cmd's text and type.
                tran.CreateCommand();

                string query_text = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_024b.sql");
                // Only the application-ID placeholder is replaced, as plain text.
                query_text = query_text.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = query_text;
                tran.Cmd.CommandType = CommandType.Text;

                // Runs asynchronously with caller's callback and poll interval; a null result
                // makes ProcessApplications return without reporting.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

            public string _long_filename;
            public string _target_path;
            public string _version;
            public string _fname;
            public int? _application_id = null;
            public long? _version_number = null;
            public MyView()
            {
            }
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view_object = new MyView();

                int counter = 0;
                // Columns are read by position: 0 application ID, 1 long file name, 2 target path,
                // 3 version text, 4 version number, 5 function name.
                view_object._application_id = aValues[counter] == DBNull.Value ? (Nullable<int>)null : (int)aValues[counter];
                view_object._long_filename = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._target_path = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._version = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                // The numeric version is unboxed as long, so the column must come back as a 64-bit
                // integer or NULL.
                view_object._version_number = aValues[++counter] == DBNull.Value ? (Nullable<long>)null : (long)aValues[counter];
                view_object._fname = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                return view_object;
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
        }

        public W2K8R2_UAC_024b(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }


        public override void  ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            MyView[] view_objects;

            view_objects = MyView.RetrieveCplFiles(tran, caller);

            if (view_objects == null)
                return;

            // With no rows no cell is made and SetCell is never called.
            if (view_objects.Length > 0)
            {
                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields microcell_fields = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields();

                // The new cell used to store the micro cells.
                Cell cell = null;

                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields cell_fields = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields();
                cell_fields.Add("filename");
                cell_fields.Add("target_path");
                cell_fields.Add("version");
                // version_number is the only field given ValueTypeEnum.Version; the others use the
                // plain Add.
                cell_fields.Add("version_number", ValueTypeEnum.Version);
                cell_fields.Add("function_name");

                // One Microcell instance is refilled for each row before cell.Add.
                Microcell micro_cell = new Microcell(cell_fields);

                // int.MaxValue marks that no application has been seen yet, so the first row
                // creates the cell.
                int current_application_id = int.MaxValue;
                foreach (MyView vo in view_objects)
                {
                    // The report (for some silly reason) requires application IDs, not object references.
                    int application_id = vo._application_id.Value;

                    // Rows for one application must be adjacent: IDs 4, 4, 9 send the cell for 4
                    // when 9 arrives, and Recycle then reuses the same Cell for 9.
                    if (current_application_id != application_id)
                    {
                        // Upon changing application we need to set the cell and then recreate it:
                        if (cell != null)
                        {
                            caller.Report.SetCell(
                                tran,
                                current_application_id,  // Application ID
                                Parent.Identifier, // Group ID
                                Identifier,   // 'Column'
                                cell,
                                caller);
                        }
                        else
                        {
                            // Create a new cell with all the cell fields.
                            cell = new Cell(microcell_fields);
                        }

                        cell.Recycle();
                        cell.RAG = rag;

                        current_application_id = application_id;
                    }


                    // The long file name fills the filename field and the function name fills
                    // function_name.
                    micro_cell["filename"] = vo._long_filename;
                    micro_cell["target_path"] = vo._target_path;
                    micro_cell["version"] = vo._version;
                    // The long? value is stored as it is, so a NULL version number reaches the
                    // microcell as null.
                    micro_cell["version_number"] = vo._version_number;
                    micro_cell["function_name"] = vo._fname;

                    cell.Add(micro_cell);

                }

                // Sends the last application's cell; because the loop ran at least once, cell is
                // set and current_application_id holds the last row's ID.
                caller.Report.SetCell(
                    tran,
                    current_application_id,  // Application ID
                    Parent.Identifier, // Group ID
                    Identifier,   // 'Column'
                    cell,
                    caller);

            }

        }
    }
}
