using System;

namespace BriveTor.ASM.VistaModule.DEPREC {
    using System.Data;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common.RuleModules;

    /// <summary>
    /// This Class Handles...
    /// <list type="bullet">
    /// <item><description>registry entries of the active applications, reported with their target path, value and resolved value</description></item>
    /// </list>
    ///
    /// This class implements only one method i.e. ProcessApplications() the base class implements the rest
    ///
    /// </summary>
    internal class OER_001 : RulePropertiesImplementation {

        public OER_001(RuleGroup rule_group)
            : base(rule_group) {
        }

        #region IRule implementation
        internal class MyView : View<MyView> {
            public int? _application_id = null;
            public string _expanded_target_path;
            public string _value;
            public string _value_resolved;
            /// <summary>
            /// Reads one result row by position, so the SQL must select application id, expanded
            /// target path, value and resolved value in this order. A column of another type makes
            /// the cast throw.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues) {
                MyView instance = new MyView();
                int cIndex = 0;
                instance._application_id = (aValues[cIndex] == System.DBNull.Value) ? (int?)null : (int)aValues[cIndex];
                instance._expanded_target_path = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                instance._value = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                instance._value_resolved = (aValues[++cIndex] == System.DBNull.Value) ? null : (string)aValues[cIndex];
                return instance;
            }
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) {}
            protected override void Unmarshal(Transaction aTran) {}
            public static MyView[] RetrieveEntries(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller) {
                tran.CreateCommand();
                // The only substitution is {APP_IDS}, which is spliced into the SQL text rather
                // than bound.
                string cmd = Resource.GetStringResource(@"BriveTor.ASM.VistaModule.DEPREC.OER_001.sql");
                // Parameters
                cmd = cmd.Replace(@"{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = cmd;
                tran.Cmd.CommandType = CommandType.Text;
                // execute the query and construct all the records as MyView instances and return an array of them
                return (MyView[]) View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }

        /// <summary>
        /// Process the active applications through this rule and output the matching entries to the report.
        /// </summary>
        /// <param name="tran">The transaction used to run the query</param>
        /// <param name="caller">The report data generator that receives the cells created by this rule</param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
            // Retrieve all key entries for active apps on this image
            MyView[] rows = MyView.RetrieveEntries(tran, caller);
            if (rows == null) {
                return;
            }
            // Construct another empty cell fields array as necessary
            // Since it is a one row per key matching module thus we create one record (and thus cell containing only one microcell column)
            // per application i.e.n our Cell's column name inside will be always "None"
            if (rows.Length > 0) {
                // Only reached with at least one row, so the final SetCell always has a cell. With
                // no rows nothing is reported.
                CellFields cellFields = new CellFields();
                Cell cell = null;

                // construct the microcell with all the column names
                CellFields microCellFields = new CellFields();
                // initialize fields Value objects appropriately
                microCellFields.Add("expanded_target_path");
                microCellFields.Add("value");
                microCellFields.Add("value_resolved");
                // create one Microcell that we will use for all row data
                Microcell microCell = new Microcell(microCellFields);

                // Sentinel so the first row starts a new cell. It assumes no application id equals
                // Int32.MaxValue, otherwise cell is null at the first Add.
                int currentAppid = Int32.MaxValue;
                // Rows must arrive grouped by application id, or one application gets several
                // SetCell calls.
                foreach (MyView row in rows) {
                    // Throws when the query returns a null application id.
                    int appid = row._application_id.Value;
                    if (currentAppid != appid) {
                        // The single Cell is reported for the previous application, then recycled
                        // and reused for the next one.
                        if (cell != null) {
                            // Tell report about new cell for new app
                            caller.Report.SetCell(tran, currentAppid, Parent.Identifier, Identifier, cell, caller);
                        } else {
                            cell = new Cell(cellFields);
                        }
                        // Recycle old cell
                        cell.Recycle();
                        // Set the RAG status of this Rule for this application in the cell
                        cell.RAG = rag;
                        currentAppid = appid;
                    }
                    microCell["expanded_target_path"] = row._expanded_target_path;
                    microCell["value"] = row._value;
                    microCell["value_resolved"] = row._value_resolved;
                    // The same microCell instance is overwritten for every row before it is added.
                    cell.Add(microCell);
                }
                // Tell report about new cell for new app
                caller.Report.SetCell(tran, currentAppid, Parent.Identifier, Identifier, cell, caller);
            }
        }
        #endregion
    }
}
