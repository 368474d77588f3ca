/*
 * Collects data source, attribute and value rows from an embedded SQL query for the caller's
 * applications, and writes one report cell per application. RetrieveMyView loads the query, puts
 * the caller's application id list into it and runs it on the transaction's command.
 * ProcessApplications then walks the rows, puts consecutive rows that share an application id into
 * one cell of microcells, and hands each finished cell to the report.
 */
using System;
using System.Data.SqlClient;
using System.Data;


using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Win2008R2.HARDCODED8R2;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    // W2K8R2_HCP_ODBC_001 ODBC Attributes HC paths

    internal class W2K8R2_HCP_ODBC_001 : RulePropertiesImplementation
    {
        public W2K8R2_HCP_ODBC_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        // MyView
        private class MyView : View<MyView>
        {
            public MyView()
            {
            }
            /// <summary>
            /// Reads each row by position, so the query must return application id, data source,
            /// attribute and value in that order; a DBNull in any column becomes null on the view.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView vw = new MyView();
                int i = 0;
                vw._application_id = aValues[i] == DBNull.Value ? null : (int?)(int)aValues[i]; ++i;
                vw._datasource = aValues[i] == DBNull.Value?null:(string)aValues[i]; ++i;
                vw._attribute = aValues[i] == DBNull.Value ? null : (string)aValues[i]; ++i;
                vw._value = aValues[i] == DBNull.Value?null:(string)aValues[i];
                return vw;
            }
            /// <summary>
            /// Nothing is bound as a parameter; the application ids reach the query as text through
            /// the {APP_IDS} replacement.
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

            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                // Locking on the view type means only one thread at a time sets up and runs this
                // query through this method.
                lock (typeof(MyView))
                {
                    string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_ODBC_001.sql");
                    sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }
            }

            public string _datasource;
            public string _attribute;
            public string _value;
            public int? _application_id = null;
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)

        {
            MyView[] rs = MyView.RetrieveMyView(tran, caller);
            // A null result ends processing; an empty array passes this check but skips the block
            // below, so no cell is written.
            if (rs == null)
            {
                return;
            }
            if (rs != null && rs.Length > 0)
            {

                //cell_fields
                CellFields cell_fields = new CellFields();

                //cell
                Cell cell = null;

                //micro_cell_fields
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("datasource");
                micro_cell_fields.Add("attribute");
                micro_cell_fields.Add("value");

                //microcell
                Microcell microcell = new Microcell(micro_cell_fields);


                // int.MaxValue marks that no application has been seen yet, so the first row opens
                // the first cell.
                int id_old = int.MaxValue;
                int id_new;
                foreach (MyView myview in rs)
                {
                    id_new = (int)(myview._application_id);
                    // Example with ids 5, 5, 7: the first 5 creates the cell, the second 5 adds a
                    // second microcell, and 7 sends the two-row cell for 5 to the report and
                    // starts collecting for 7. Rows for one id that are not adjacent lead to more
                    // than one SetCell for that id.
                    if (id_old != id_new)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, id_old, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                        }
                        else
                            cell = new Cell(cell_fields);

                        // The same cell object is recycled for each application, and it takes the
                        // rule's RAG value again each time.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        id_old = id_new;
                    }
                    microcell["datasource"] = myview._datasource;
                    microcell["attribute"] = myview._attribute;
                    microcell["value"] = myview._value;
                    cell.Add(microcell);
                }
                // The last group never meets an id change inside the loop, so it is sent here.
                caller.Report.SetCell(tran, id_old, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }
    }
}
