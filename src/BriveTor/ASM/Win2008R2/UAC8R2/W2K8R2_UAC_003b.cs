/*
 * Reports, per application, the rows that an embedded SQL query returns, each with a type, source
 * and command line, as one report cell of microcells for this rule's column under its parent
 * group. RetrieveRundll fills the query's application-ID and OS-ID placeholders, runs it on the
 * given transaction and builds one MyView per row through ObjectFactory. ProcessApplications walks
 * those rows in order, gathers consecutive rows with the same application ID into one cell, and
 * passes each finished cell to caller.Report.SetCell. The rule gives Windows Server 2008 R2 as its
 * family through IImageRule.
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
    class W2K8R2_UAC_003b : RulePropertiesImplementation, IImageRule
    {



        /// <summary>
        /// Row holder for the query result; only the retrieval method and ObjectFactory do work,
        /// and the binding and marshal hooks are empty.
        /// </summary>
        private class MyView : View<MyView>
        {
            public static MyView[] RetrieveRundll(Transaction tran, ReportDataGenerator caller)
            {

                // CreateCommand runs first because the following lines set CommandText and
                // CommandType on tran.Cmd.
                tran.CreateCommand();

                string query_text = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_003b.sql");
                // Placeholders are replaced as plain text, so caller.ApplicationIDs goes into the
                // SQL exactly as given and the OS ID as its decimal string.
                query_text = query_text.Replace("{APP_IDS}", caller.ApplicationIDs);

                query_text = query_text.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = query_text;
                tran.Cmd.CommandType = CommandType.Text;

                // Runs the command asynchronously, polling caller's callback at the given
                // interval, and turns each returned row into a MyView via ObjectFactory.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }

            public string _type;
            public string _source;
            public string _command_line;
            public int? _application_id = null;
            public MyView()
            {
            }
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view_object = new MyView();

                // Columns are read by position (0 application ID, 1 type, 2 source, 3 command
                // line), and a database NULL becomes a C# null, so the SELECT must keep this
                // order.
                view_object._application_id = aValues[0] == DBNull.Value ? (Nullable<int>)null : (int)aValues[0];
                view_object._type = (string)(aValues[1] == DBNull.Value ? null : aValues[1]);
                view_object._source = (string)(aValues[2] == DBNull.Value ? null : aValues[2]);
                view_object._command_line = (string)(aValues[3] == DBNull.Value ? null : aValues[3]);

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

        public W2K8R2_UAC_003b(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }


        public override void  ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            MyView[] view_objects;

            view_objects = MyView.RetrieveRundll(tran, caller);

            if (view_objects == null)
                return;

            if (view_objects.Length > 0)
            {
                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields microcell_fields = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields();

                // The new cell used to store the micro cells.
                Cell cell = null;

               BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields cell_fields = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields();
                cell_fields.Add("type");
                cell_fields.Add("source");
                cell_fields.Add("command_line");


                // One Microcell instance is refilled for every row and then passed to cell.Add.
                Microcell micro_cell = new Microcell(cell_fields);

                // int.MaxValue marks that no application has been seen yet, so the first row opens
                // the first cell.
                int current_application_id = int.MaxValue;
                foreach (MyView vo in view_objects)
                {
                    // The report (for some silly reason) requires application IDs, not object references.
                    int application_id = vo._application_id.Value;

                    // Rows for one application must be adjacent: IDs 5, 5, 7 give one cell for 5,
                    // sent when 7 arrives, but 5, 7, 5 would send application 5 twice. A null
                    // application ID throws at .Value.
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

                        // A single Cell object is reused for every application, and Recycle and
                        // the RAG reset run both for the new cell and after each flush.
                        cell.Recycle();
                        cell.RAG = rag;

                        current_application_id = application_id;
                    }


                    micro_cell["type"] = vo._type;
                    micro_cell["source"] = vo._source;
                    micro_cell["command_line"] = vo._command_line;

                    cell.Add(micro_cell);

                }

                // Sends the last application's cell; the loop ran at least once here, so cell is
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

        #region IImageRule Members

        public string OSFamily
        {
            get
            {
                return "Windows Server 2008 R2";    //different from vista and 2008
            }
        }

        #endregion
    }


}
