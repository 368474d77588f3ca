using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    [AppVVersion(AppVVersion.AppV_5)]
    internal class VNSUIT_001 : RulePropertiesImplementation
    {
        public VNSUIT_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Key method of the Rule. This is called once per Application (App-V 4.x) or Package (App-V 5)
        /// for each Applicable Rule.  The results are stored in the supplied results cache
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result means nothing is reported for this batch.
            MyView[] data = MyView.RetrieveFiles(tran, caller); // CODE TO PERFORM DETERMINATION

            if (data == null)
            {
                return;
            }

            if (data.Length > 0) // TRHE data sh/could be there.
            {
                // Setup the Cell and Microcell types for the report
                CellFields headers = new CellFields();

                Cell cell = null;

                CellFields microcell_headers = new CellFields();
                microcell_headers.Add("product_name");
                microcell_headers.Add("manufacturer");
                microcell_headers.Add("version");

                // One microcell instance is refilled and added for every row.
                Microcell microcell = new Microcell(microcell_headers);

                // Int32.MaxValue is a sentinel so the first row always opens a new group.
                int current_app_id = Int32.MaxValue;

                // Rows must be grouped by application ID, or an application gets more than one
                // SetCell call.
                foreach (MyView item in data)
                {
                    // Value throws if the query returns a null application ID.
                    int app_id = item._application_id.Value;

                    if (current_app_id != app_id)
                    {
                        if (cell != null)
                        {
                            // normal, add this cell to the caller's report.
                            caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            // first time through record current_app_id and initialise cell
                            cell = new Cell(headers);
                        }

                        // The cell is shared across applications, so it is recycled before the
                        // next application's rows are added.
                        cell.Recycle();
                        cell.RAG = this.rag;

                        current_app_id = app_id;
                    }

                    microcell["product_name"] = item._app_name;
                    microcell["manufacturer"] = item._manufacturer;
                    microcell["version"] = item._version;

                    cell.Add(microcell);
                }

                // Sends the last application's cell, which no later ID change inside the loop
                // flushes.
                if (cell != null && cell.MicrocellCount > 0)
                {
                    caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
                }
            }
        }

        /// <summary>
        /// Defines the View on the database driving this rule.  
        /// This class also provides the ObjectFactory() method for creating instances from
        /// DataReader rows.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _app_name;
            public string _manufacturer;
            public string _version;

            public MyView()
            {
            }

            #region Static

            // Object creation from DB
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int i = 0;

                // Columns are read by position: application ID, product name, manufacturer,
                // version. Keep VNSUIT_001.sql in the same order.
                result._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i];
                result._app_name = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._manufacturer = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                result._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

                return result;
            }

            protected static void BindParams(Transaction aTran)
            {
            }

            // uitlity functions.
            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                // reset transaction
                tran.CreateCommand();

                // build sql cmd
                String sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VNSUIT_001.sql");

                // The ID list replaces the {APP_IDS} placeholder verbatim in the SQL text.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        }
    }
}
