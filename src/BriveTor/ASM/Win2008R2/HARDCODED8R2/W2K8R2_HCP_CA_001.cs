namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    using System;
    using System.Data.SqlClient;
    using System.Data;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

    /// <summary>
    /// Builds one report cell per application ID, holding one microcell for each action, target and
    /// source row.
    /// </summary>
    class W2K8R2_HCP_CA_001 : RulePropertiesImplementation
    {
        public W2K8R2_HCP_CA_001(RuleGroup rule_group) : base(rule_group) { }

        override public void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] v = MyView.RetrieveMyView(tran, caller);

            // A null result means there is nothing to report, so no cell is written. An empty
            // array also writes nothing.
            if (null == v) { return; }

            if (v != null && v.Length > 0)
            {
                // setup the microcell
                CellFields cf_af = new CellFields();
                // Stays null until the first row, so SetCell is called only once a cell exists.
                Cell cell = null;

                CellFields cf = new CellFields();
                cf.Add("action");
                cf.Add("target");
                cf.Add("source");

                // One microcell is reused for every row, and its three fields are overwritten
                // before each Add.
                Microcell mc = new Microcell(cf);

                // Sentinel so the first row always starts a cell, unless that row's ID is itself
                // int.MaxValue.
                int previous_application_id = int.MaxValue;

                foreach (MyView msi in v)
                {
                    int application_id = msi._application_id.Value;

                    // Grouping relies on rows arriving ordered by application ID. Unordered rows
                    // would give the same application several SetCell calls.
                    if (previous_application_id != application_id)
                    {
                        // if this is a different application, store current microcell and start a new cell
                        if (null != cell)
                        {
                            // Saves the previous application's rows before the same cell object is
                            // recycled for the next one.
                            caller.Report.SetCell(tran, previous_application_id, base.Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            // really (re)create a new microcell or are we dealing with a newly recycled one?
                            cell = new Cell(cf_af);
                        }
                        // apply recycled values to the new cell
                        cell.Recycle();
                        // The RAG value is reapplied after every Recycle.
                        cell.RAG = this.rag;

                        // make sure we wont go through this process again until the application changes
                        previous_application_id = application_id;
                    }

                    mc["action"] = msi._action;
                    mc["target"] = msi._target;
                    mc["source"] = msi._source;

                    cell.Add(mc);
                }

                // save the last actions in the last microcell
                caller.Report.SetCell(tran, previous_application_id, base.Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = default(int?);
            public string _action;
            public string _target;
            public string _source;

            #region SQL
            // empty constructor needed to invoke the Database.RetrieveList function, as it will create the expected object and populate the reflected functions
            public MyView() { }

            // ObjectFactory needed to invoke the Database.RetrieveList function, as it will create the expected object and convert values from the query to required fields
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView msi = new MyView();

                int i = 0;
                // Columns must come in the order application ID, action, target, source.
                // Pre-incrementing i makes each check and its cast use the same index.
                msi._application_id = (aValues[i] == DBNull.Value ? null : (int?)aValues[0]);
                msi._action = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                msi._target = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                msi._source = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);

                return msi;
            }

            // the following methods are only required if you wish to use the 'Synchronise' methods. stubbed out though, as if they are not then there's an overhead
            // of retrieving and setting additional fields that are not required for this rule. 
            protected static void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }
            #endregion

            /// <summary>
            /// Retrieve custom action hard-coded path information
            /// </summary>
            /// <param name="tran"></param>
            /// <returns></returns>
            public static MyView[] RetrieveMyView(Transaction tran, ReportDataGenerator caller)
            {
                // Building and running the command on tran.Cmd is serialised for all callers of
                // this view type.
                lock (typeof(MyView))
                {
                    String s_sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_CA_001.sql");
                    s_sql = s_sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                    tran.Cmd.CommandText = s_sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;

                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                }
            }
        }
    }
}
