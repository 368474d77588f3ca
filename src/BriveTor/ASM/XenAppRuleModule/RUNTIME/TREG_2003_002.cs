using System;
using System.Data;
using System.Resources;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.XenAppRuleModule.RUNTIME
{
    /// <summary>
    /// Identifies applications making registry access calls
    /// </summary>
    internal class TREG_2003_002 : RulePropertiesImplementation
    {
        #region Construction

        public TREG_2003_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Analyzes the specified applications and populates the cells of the rule in the report
        /// </summary>
        /// <param name="tran">transaction used to retrieve the required data</param>
        /// <param name="caller">rule data generator requesting the data be generated</param>
        public override void ProcessApplications(Transaction tran,
                                                 ReportDataGenerator caller)
        {
            // Returns the rows for every application in caller.ApplicationIDs from one query. A
            // null result ends processing with no cells written.
            MyView[] cursor = MyView.Retrieve(tran,
                                              caller);

            if (cursor == null) return;

            // With zero rows SetCell is never called, so no application receives a cell from this
            // rule.
            if (cursor.Length > 0)
            {
                CellFields emptyCellFields = new CellFields();
                Cell cell = null;

                CellFields microcellFields = new CellFields();

                microcellFields.Add("calling_module");
                microcellFields.Add("function");
                microcellFields.Add("path");
                microcellFields.Add("access");
                microcellFields.Add("return");

                // One Microcell instance is refilled for every row and passed to cell.Add. Its
                // fields are set by name, so the field list order need not match the assignment
                // order below.
                Microcell microcell = new Microcell(microcellFields);

                // Sentinel that makes the first row start a group. No application id may equal
                // int.MaxValue, because the cell is only created when the id differs from this
                // value.
                int currentAppid = int.MaxValue;

                foreach (MyView row in cursor)
                {
                    // A row with a null application id throws InvalidOperationException here.
                    int nextId = row._application_id.Value;

                    // Rows for one application must be contiguous. Every change of id flushes the
                    // current cell, so an id that reappears later is written by a second SetCell
                    // call.
                    if (currentAppid != nextId)
                    {
                        // The same Cell object serves every application, so the finished cell must
                        // reach SetCell before Recycle is called on it.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran,
                                                  currentAppid,
                                                  Parent.Identifier,
                                                  Identifier,
                                                  cell,
                                                  caller);
                        }
                        else
                        {
                            // Created once, on the first group only.
                            cell = new Cell(emptyCellFields);

                        }

                        // Runs at the start of every group, including the first, before any row of
                        // the new application is added.
                        cell.Recycle();

                        // Update display attributes and metadata.
                        cell.RAG = this.rag;

                        // Changed only after the flush above, so SetCell receives the id of the
                        // application the cell was filled for.
                        currentAppid = nextId;
                    }

                    microcell["calling_module"] = row._from_filepath;
                    microcell["function"] = row._function;
                    microcell["path"] = row._path;
                    microcell["return"] = row._return;
                    microcell["access"] = row._access;

                    cell.Add(microcell);

                }

                // The loop flushes only when the id changes, so the last application's cell is
                // written here.
                caller.Report.SetCell(tran,
                                      currentAppid,
                                      Parent.Identifier,
                                      Identifier,
                                      cell,
                                      caller);

            }
        }

        #endregion Methods

        #region Data Access Objects

        #region MyView class

        /// <summary>
        /// One result row of the rule's query. ObjectFactory fills the fields by column position.
        /// </summary>
        internal class MyView : View<MyView>
        {
            #region Column and View constants

            #endregion Column and View constants

            #region Properties

            public int? _application_id = null;
            public int? _pid = null;
            public string _from_filepath;
            public string _function;
            public string _path;
            public string _return;
            public string _access;

            #endregion Properties

            #region Construction
            public MyView()
            {

            }
            #endregion Construction

            #region Methods

            #region Relational Members

            /// <summary>
            /// Factory method which creates a View object from the array of columns retrieved from the database.
            /// </summary>
            /// <param name="aValues">column values retrieved from the database</param>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                // Columns are read by position: application id, pid, calling module, function,
                // path, return, access. A change to the query's select list needs the same change
                // here. DBNull becomes null. A value that is not int in the first two columns or
                // not string in the rest throws InvalidCastException.
                int i = 0;
                view._application_id = aValues[i] != DBNull.Value ? (int?)aValues[i] : null;
                view._pid = aValues[++i] != DBNull.Value ? (int?)aValues[i] : null;
                view._from_filepath = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                view._function = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                view._path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                view._return = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                view._access = aValues[++i] == DBNull.Value ? null : (string)aValues[i];

                return view;
            }

            /// <summary>
            /// Binds the parameters to the current values of the objects properties.
            /// </summary>
            /// <param name="aTran">transaction used to retrieve the required data</param>
            protected static void BindParams(Transaction aTran)
            {

            }

            /// <summary>
            /// Method which should be overriden in those classes deriving from
            /// this class to perform any steps which need to occur after inserting
            /// data in the database.
            /// </summary>
            /// <param name="aTran">transaction used to retrieve the required data</param>
            protected override void Marshal(Transaction aTran)
            {

            }

            /// <summary>
            /// Method which should be overriden in a derived class to allow any steps
            /// to be performed after data is retrieved into the database.
            /// </summary>
            /// <param name="aTran">transaction used to retrieve the required data</param>
            protected override void Unmarshal(Transaction aTran)
            {

            }
            #endregion Relational Members

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                // Create a command associated with the transaction
                tran.CreateCommand();

                // The name must match the resource name exactly.
                string sql = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TREG_2003_002.sql");
                // The ids are inserted into the query text as they stand. No parameters are bound,
                // as BindParams is empty.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                // Provide the query string.
                tran.Cmd.CommandText = sql;

                // Specify the type of query we will submit.
                tran.Cmd.CommandType = CommandType.Text;

                // Execute the query
                return MyView.AsynchExecuteAndConstructArray(tran,
                                                             caller.SqlExecutingCallback,
                                                             caller.SqlExecutingCallbackPollInterval,
                                                             null);
            }

            #endregion Methods
        }

        #endregion MyView class

        #endregion Data Access Objects
    }
}
