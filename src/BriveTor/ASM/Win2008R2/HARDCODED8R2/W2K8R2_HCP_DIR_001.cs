using System;
using System.Data;

namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    using DataLayer.BaseLayer;
    using BusinessLogic.RuleModuleArchitecture.Rules;
    using BusinessLogic.RuleModuleArchitecture.Reports;

    /// <summary>
    /// Generation of hardcoded directories for Server 2008 R2 suspect.
    /// </summary>
    class W2K8R2_HCP_DIR_001 : Common.RuleModules.RulePropertiesImplementation
    {
        /// <summary>
        /// Construct a rule passing its parameters to the base constructor.
        /// </summary>
        /// <param name="rule_group">The RuleGroup to which this rule belongs.</param>
        public W2K8R2_HCP_DIR_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Calls the sproc to get the data and creates the microcell objects then places them in the report.
        /// </summary>
        /// <param name="tran">A transaction instance to use to access the database</param>
        /// <param name="caller">Report Generator callback interface</param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Get our specific view of the system db to work on from the database

            MyView[] mvArray = MyView.RetrieveMyView(tran, caller);            //////// use member function to get the view data
            // this might be because the user aborted so just return;
            if (mvArray == null) return;

            // An empty result skips everything below, so no SetCell call is made for any
            // application.
            if (mvArray != null && mvArray.Length > 0)
            {
                // all Anomaly Entries go into cells which are cf grouped so we need one of these for each cell we make
                // create it only once per set of cells we will make
                CellFields cell_fields = new CellFields();

                // use this var to determine if we are making another cell
                // cells represent rows
                Cell cell = null;

                // there is a group of page attributes per set of anomaly entries so only need one of these for each distinct cell
                CellFields cf = new CellFields();
                // These names are the keys written into mc for each row, so a field added here
                // needs a matching assignment in the loop.
                cf.Add("directory");
                cf.Add("source_path");
                cf.Add("target_path");

                // micro cells are our anomaly entries that go into a cell with a set of common page attribute fields
                // a set of fields which we are reporting on for this mc
                Microcell mc = new Microcell(cf);

                // use this as our control break equivilent we don't know what the starting value should be
                int lastCell = Int32.MaxValue;

                // Rows must arrive grouped by application id. The break only compares with the
                // previous row, so an id that reappears after another id gets a second SetCell
                // call.
                foreach (MyView view in mvArray)
                {
                    // Value throws InvalidOperationException if the application id column was
                    // NULL.
                    int currCell = view._application_id.Value;

                    // time for our break or if this is the first cell we need to create it
                    if (lastCell != currCell)
                    {   // if we already have made atleast one cell then save it off in the report
                        // One Cell instance serves every application, so it goes to SetCell before
                        // Recycle clears it for the next id.
                        if (cell != null)
                        {   // add cell to report
                            caller.Report.SetCell(tran, lastCell, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {   // set clear our reused cell fields
                            // This runs only on the first break; every later break reuses the same
                            // cell.
                            cell = new Cell(cell_fields);
                        }

                        cell.Recycle(); // reset and resuse cell
                        // rag is applied again after each Recycle, so every reported cell carries
                        // it.
                        cell.RAG = rag;

                        // capture the new ID for our break check
                        lastCell = currCell;
                    }

                    // capture data values
                    mc["directory"] = view._directory;
                    // The same Microcell is overwritten for every row before it is passed to
                    // cell.Add.
                    mc["source_path"] = view._source_path;
                    mc["target_path"] = view._target_path;

                    // add our microcell for this row of data
                    cell.Add(mc);
                }

                // last cell would not have been save off because the control break would have ended the
                // loop before we report it , so use the last cell var to make sure we report it.
                caller.Report.SetCell(tran, lastCell, Parent.Identifier, Identifier, cell, caller);
            }
        }

        // this represents our results from sproc exec etc of outer queries
        // and can be used simply to vb bind to for asp etc
        // dont forget to include this view in resource file list
        class MyView : View<MyView>
        {
            // these fields must match in name the columns returned by our sproc
            public int? _application_id = null;
            /// <summary>
            /// Field order follows the column order that ObjectFactory reads.
            /// </summary>
            public string _directory;
            public string _source_path;
            public string _target_path;

            public MyView() : base() { }

            // this must match the returned fields from your outer (view-like) sql statement
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView new_inst = new MyView();

                int index = 0;
                // Column 0 must be a boxed int, because unboxing any other numeric type throws
                // InvalidCastException.
                new_inst._application_id = aValues[index] != DBNull.Value ? (int)aValues[0] : (int?)null;
                // C# evaluates ++index in the condition before the branch reads aValues[index], so
                // both refer to the same column. index runs 1, 2, 3 for directory, source and
                // target.
                new_inst._directory = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                new_inst._source_path = aValues[++index] == DBNull.Value ? null : (string)aValues[index];
                new_inst._target_path = aValues[++index] == DBNull.Value ? null : (string)aValues[index];

                return new_inst;
            }

            // will be called before the execution of your sql string
            protected static void BindParams(Transaction aTran)
            {
                // this only needs to happen if your sql uses parameters "?"
            }

            // this will be called for each element in collection before the execution of your sql string
            protected override void Marshal(Transaction aTran) { }
            
            // this will be called for each element in collection after the execution of your sql string
            protected override void Unmarshal(Transaction aTran) { }

            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                // This locks on the nested type, so each rule's MyView has its own lock. It
                // serialises setting and running the command for concurrent calls of this rule.
                lock (typeof(MyView))
                {
                    // This must match the embedded resource name exactly. It uses HARDCODED, not
                    // this class's namespace.
                    string text = Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_DIR_001.sql");
                    // Every {APP_IDS} token is replaced by the id list as literal SQL text, which
                    // is why BindParams binds nothing.
                    text = text.Replace("{APP_IDS}", caller.ApplicationIDs);

                    // set up sql
                    tran.Cmd.CommandText = text;
                    // The resource holds plain SQL text, not a procedure name.
                    tran.Cmd.CommandType = CommandType.Text;

                    // constructor will execute sql inside transaction 
                    return (MyView[])AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }
        }
    }
}
