/*
 * Lists custom actions for the report applications on the current image and suggests elevation
 * fixes for some of them. RetrieveCustomActions fills a stored SQL query with the application ids
 * and the image's OS id, and ObjectFactory maps each row to a MyView. ProcessApplications skips
 * rows of applications that are absent from caller.AppId2App and builds an
 * action/type/source/target microcell for each remaining row. It flushes one cell per consecutive
 * application id through caller.Report.SetCell, and the last flush runs only if at least one row
 * was kept.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

using MSI = BriveTor.MSI;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    /// <summary>
    /// Elevated custom actions in 8R2
    /// </summary>
    class W2K8R2_UAC_005a : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_UAC_005a(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] a_views = MyView.RetrieveCustomActions(tran, caller);
            // A null result ends the rule with no report output.
            if (a_views == null)
                return;

            if (a_views.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("action");
                micro_cell_fields.Add("type");
                micro_cell_fields.Add("source");
                micro_cell_fields.Add("target");
                // This must come before the Microcell is built, so that any fields it adds exist
                // when StoreFixes fills the microcell.
                this.PrepareMicroCellFieldsForFixes(micro_cell_fields);
                Microcell microcell = new Microcell(micro_cell_fields);
                // int.MaxValue stays in place if every row is skipped, and the guard after the
                // loop relies on that.
                int cellApplication = int.MaxValue;
                foreach (MyView view in a_views)
                {
                    int aid = view._application_id.Value;
                    // Filtered rows are dropped before the change check, so they neither flush nor
                    // create a cell.
                    if (caller.AppId2App[aid] == null)
                        continue;           // Skip as this application has been filtered out from the report
                    // For kept ids 6, 6, 9, the cell for 6 is flushed when 9 arrives and the cell
                    // for 9 is flushed after the loop.
                    if (cellApplication != aid)
                    {
                        // change in application
                        if (cell != null)
                            caller.Report.SetCell(
                                tran,
                                cellApplication,
                                ((Identity)this.Parent).Identifier,
                                this.Identifier,
                                cell,
                                caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = this.rag;
                        cellApplication = aid;
                    }
                    microcell["action"] = view._action;
                    microcell["type"] = view._type.ToString();
                    microcell["source"] = view._source;
                    microcell["target"] = view._target;
                    // Fixes are generated only for actions flagged by the query's last column.
                    // Their generation needs a non-null type, because Value throws otherwise.
                    if (view._between_initialize_and_finalize)
                        this.StoreFixes(microcell, W2K8R2_UAC_Common.generate_ca_elevation_fixes(view._action, view._type.Value));
                    cell.Add(microcell);
                }
                // If every row was filtered out, cell is still null and no application was seen,
                // so this guard stops a SetCell call for the sentinel id.
                if (cellApplication != int.MaxValue)
                    caller.Report.SetCell(
                        tran,
                        cellApplication,
                        ((Identity)this.Parent).Identifier,
                        this.Identifier,
                        cell,
                        caller);
            }
        }

        public string OSFamily
        {
            get { return ("Windows Server 2008 R2"); }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _action;
            public int? _type = default(int?);
            public string _source;
            public string _target;
            public bool _between_initialize_and_finalize;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();
                int i = 0;
                // Columns are read by position: 0 application id, 1 action, 2 type, 3 source, 4
                // target, then the flag described below.
                view._application_id = (aValues[i] != DBNull.Value ? (int?)(aValues[i]) : default(int?));
                view._action = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                view._type = (aValues[++i] != DBNull.Value ? (int?)(aValues[i]) : default(int?));
                view._source = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                view._target = (aValues[++i] == DBNull.Value ? (string)null : (string)(aValues[i]));
                // Column 5 is passed over without being read, so the flag is taken from column 6.
                i++;
                // A direct bool cast means this column must be a non-null boolean, otherwise the
                // cast throws.
                view._between_initialize_and_finalize = (bool)(aValues[++i]);
                return (view);
            }

            /// <summary>
            /// No parameters are bound, because RetrieveCustomActions writes the values into the
            /// SQL text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
                return;
            }

            protected override void Unmarshal(Transaction aTran)
            {
                return;
            }

            /// <summary>
            /// Retrieves all custom actions from the report applications/images
            /// </summary>
            /// <param name="tran"></param>
            /// <returns></returns>
            public static MyView[] RetrieveCustomActions(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_005a.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                // The query is restricted both to the report's application ids and to the OS id of
                // the current image.
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return (AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null));
            }
        }
    }
}
