using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using Data = BriveTor.ASM.DataLayer.BaseLayer;
using Reports = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
    /// <summary>
    /// Reports, per application, the rows of the OE_001 query, one microcell per row with file,
    /// path, version and function name.
    /// </summary>
    class W2K8R2_OE_001 : RulePropertiesImplementation
    {

        public W2K8R2_OE_001(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Data.Transaction tran, ReportDataGenerator caller)
        {
            // Get the files that match this rule for the selected applications
            MyView[] db_items = MyView.RetrieveDEPFiles(tran, caller);
            // Null means there is nothing to report. An empty array skips the block, so no SetCell
            // is made.
            if (db_items == null)
                return;
            if (db_items != null && db_items.Length > 0)
            {
                // Prepare the cell fields into a container
                CellFields collectionCellFields = new CellFields();
                Reports.Cell mycell = null;
                // collectionCellFields is given no fields; only custom_values defines the per-row
                // columns.
                CellFields custom_values = new CellFields();

                custom_values.Add("filename");
                custom_values.Add("target_path");
                custom_values.Add("version");
                custom_values.Add("version_number", ValueTypeEnum.Int64);
                custom_values.Add("function_name");

                Microcell mc = new Microcell(custom_values);

                // Loop through the results returned from the database. They will be ordered by
                // the application id so we can act on a change of app by outputting the cell data.
                int current_app_id = int.MaxValue;
                // Assigned inside the comparison below. The cast from int? throws if a row has no
                // application id.
                int row_app_id;
                foreach (MyView db_item in db_items)
                {
                    // Row has a different application id to the last the create a new cell
                    if (current_app_id != (row_app_id = (int)db_item._application_id))
                    {
                        // If we've already had more than one row then output the cell.
                        if (mycell != null)
                        {
                            // Write the hadb entry into the report table.
                            caller.Report.SetCell(tran, current_app_id, Parent.Identifier, this.Identifier, mycell, caller);
                        }
                        else
                        {
                            // Create a cell with the specified fields.
                            mycell = new Reports.Cell(collectionCellFields);
                        }

                        // Must follow the SetCell above: the previous application's cell is stored
                        // before it is recycled for this one.
                        mycell.Recycle();
                        mycell.RAG = this.rag;
                        // Updated last, because SetCell above must still see the previous
                        // application's id.
                        current_app_id = row_app_id;
                    }

                    // All five fields are assigned on every row, so nothing carries over in the
                    // reused microcell.
                    mc["filename"] = db_item._long_filename;
                    mc["target_path"] = db_item._target_path;
                    mc["version"] = db_item._version;
                    mc["version_number"] = db_item._version_number;
                    mc["function_name"] = db_item._fname;

                    mycell.Add(mc);
                }

                // Output the last cell.
                caller.Report.SetCell(tran, current_app_id, Parent.Identifier, this.Identifier, mycell, caller);
            }
        }

        // -----------------------------------------------
        // A class to represent the rows from the database
        // -----------------------------------------------
        class MyView : Data.View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _version;
            public System.Nullable<int> _application_id = null;         // join
            public System.Nullable<long> _version_number = null;
            public string _fname;

            protected static MyView ObjectFactory(object[] aValues)
            {
                var o = new MyView();
                int i = 0;
                // Column order is fixed: 0 application id, 1 file name, 2 target path, 3 version,
                // 4 version number, 5 function name.
                o._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i]; i++;
                o._long_filename = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                o._target_path = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                o._version = aValues[i] == DBNull.Value ? null : (string)aValues[i]; i++;
                // Unboxing to long needs a 64-bit column value; a boxed int here throws
                // InvalidCastException.
                o._version_number = aValues[i] == DBNull.Value ? (long?)null : (long)aValues[i]; i++;
                o._fname = aValues[i] == DBNull.Value ? null : (string)aValues[i];

                return o;
            }

            protected static void BindParams(Data.Transaction aTran)
            {
                // Do nothing
            }

            protected override void Marshal(Data.Transaction aTran)
            {
                // Do nothing
            }

            protected override void Unmarshal(Data.Transaction aTran)
            {
                // Do nothing
            }

            /// <summary>
            /// {APP_IDS} is replaced as text. BindParams binds nothing, so this replacement is the
            /// only way the ids reach the query.
            /// </summary>
            public static MyView[] RetrieveDEPFiles(Data.Transaction tran, ReportDataGenerator caller)
            {
                string sql;

                tran.CreateCommand();
                sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.OE_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return Data.View<MyView>.AsynchExecuteAndConstructArray(tran,
                    caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
