/*
 * Lists, per application, the rows an embedded SQL query returns with an action, type, source and
 * target, and passes flagged rows to StoreFixes with the entries from
 * W2K8R2_UAC_Common.generate_ca_elevation_fixes. RetrieveCustomActions substitutes the
 * application-ID and OS-ID placeholders, runs the query on the transaction and builds one MyView
 * per row. ProcessApplications skips rows whose application maps to null in caller.AppId2App. It
 * groups consecutive rows by application into a single reused cell and passes each finished cell
 * to caller.Report.SetCell.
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
using BriveTor.MSI;


namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    class W2K8R2_UAC_005b : RulePropertiesImplementation, IImageRule
    {



        private class MyView : View<MyView>
        {
            public static MyView[] RetrieveCustomActions(Transaction tran, ReportDataGenerator caller)
            {

                tran.CreateCommand();

                string query_text = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_005b.sql");
                // Both placeholders are replaced as plain text before the command is set.
                query_text = query_text.Replace("{APP_IDS}", caller.ApplicationIDs);

                query_text = query_text.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = query_text;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            public string _action;
            public int? _type = null;
            public string _source;
            public string _target;
            public int? _application_id = null;
            public bool _between_initialize_and_finalize;
            public MyView()
            {
            }
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view_object = new MyView();

                int counter = 0;
                // Columns are read by position with a pre-incremented counter: 0 application ID, 1
                // action, 2 type, 3 source, 4 target.
                view_object._application_id = aValues[counter] == DBNull.Value ? (Nullable<int>)null : (int)aValues[counter];
                view_object._action = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._type = aValues[++counter] == DBNull.Value ? (Nullable<int>)null : (int)aValues[counter];
                view_object._source = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._target = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                // This extra increment skips column 5, so the flag is read from column 6; it is
                // cast directly to bool, so that column must never be NULL.
                counter++;
                view_object._between_initialize_and_finalize = (bool)aValues[++counter];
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

        public W2K8R2_UAC_005b(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }


        public override void  ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {

            MyView[] view_objects;

            view_objects = MyView.RetrieveCustomActions(tran, caller);

            if (view_objects == null)
                return;

            if (view_objects.Length > 0)
            {
                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields microcell_fields = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields();

                // The new cell used to store the micro cells.
                Cell cell = null;

                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields cell_fields = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.CellFields();
                cell_fields.Add("action");
                cell_fields.Add("type");
                cell_fields.Add("source");
                cell_fields.Add("target");


                // Runs on cell_fields before the Microcell is built from them, so the microcell is
                // created with any fields this call adds.
                PrepareMicroCellFieldsForFixes(cell_fields);


                Microcell micro_cell = new Microcell(cell_fields);

                int current_application_id = int.MaxValue;

                foreach (MyView vo in view_objects)
                {
                    // The report (for some silly reason) requires application IDs, not object references.
                    int application_id = vo._application_id.Value;

                    // A skipped row neither opens nor flushes a cell and counts toward no
                    // application's group.
                    if (caller.AppId2App[application_id] == null)
                        continue;

                    // Consecutive rows for one application share a cell: IDs 3, 3, 8 send the cell
                    // for 3 to SetCell when 8 arrives, then reuse it for 8.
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


                    micro_cell["action"] = vo._action;
                    // Nullable<int>.ToString gives an empty string when the type column was NULL.
                    micro_cell["type"] = vo._type.ToString();
                    micro_cell["source"] = vo._source;
                    micro_cell["target"] = vo._target;

                    // Only flagged rows are passed to StoreFixes, and _type.Value then needs a
                    // non-null type.
                    if (vo._between_initialize_and_finalize)
                    {
                        StoreFixes(micro_cell, W2K8R2_UAC_Common.generate_ca_elevation_fixes(vo._action, vo._type.Value));
                    }

                    cell.Add(micro_cell);
                }

                // If every row was skipped, current_application_id is still int.MaxValue and cell
                // is null, so nothing is written. Otherwise this sends the last group.
                if (current_application_id < int.MaxValue && cell != null)
                {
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
