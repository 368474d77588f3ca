/*
 * Reports lock-object and user pairs for each application, taken from an embedded SQL query. The
 * query's user filter is built from lookup strings of type User Principle. RetrieveMyView reads
 * the EN strings, turns them into an OR chain of suffix LIKE tests, and puts that chain and the
 * application ids into the query. ProcessApplications then groups the rows into one reused Cell
 * per application, reporting a group each time the id changes and the last one after the loop.
 */
using System.Text;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using BriveTor.ASM.DataLayer.EntityLayer;
using System;

namespace BriveTor.ASM.Win7Logo.GLOBAL7
{
    /// <summary>
    /// W7_GLOB_LOCK - We would like you to be aware of the following and attest to the following
    /// Netstat, Indexing service, ssh, Telnet, RDP (remote desktop), 
    /// Remote registry, IIS, SQL, Exchange, DNS, WMI, NetBIOS 
    /// 
    /// </summary>
    class W7_GLOB_LOCK : RulePropertiesImplementation
    {
        public W7_GLOB_LOCK(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] items = MyView.RetrieveMyView(tran, caller);
            // A null result reports nothing.
            if (items == null) return;

            if (items != null && items.Length > 0) // no files
            {
                const string LOCK = "lockobject";
                CellFields cf = new CellFields();
                Cell cell = null;

                CellFields microcell_field = new CellFields();
                microcell_field.Add(LOCK);
                microcell_field.Add("user"); 
                Microcell microcell = new Microcell(microcell_field);
                // Sentinel start value, so the first row opens a group unless its id is
                // int.MaxValue.
                int prev = int.MaxValue;

                foreach (MyView y in items)
                {
                    Int32 current = y._application_id.Value;
                    // A change of id reports the finished group, so the query must return each
                    // application's rows together or one application gets several cells.
                    if (prev != current)
                    {
                        if (cell != null) // Don't want a cell if we never find anything
                        {
                            caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);   
                        }
                        else
                        {
                            cell = new Cell(cf);    
                        }

                        // Recycle is called at the start of each group, before that group's rows
                        // are added.
                        cell.Recycle();
                        cell.RAG = rag;
                        prev = current;
                    }
                    microcell[LOCK] = y._lockobject;
                    microcell["user"] = y._user;
                    cell.Add(microcell);
                }

                // Reports the last group; items is non-empty, so cell exists.
                caller.Report.SetCell(tran, prev, Parent.Identifier, Identifier, cell, caller);
            }
        }

        #region Inner Class MyView

        /// <summary>
        /// Represents a deferred group, as a view on the database.
        /// </summary>
        private class MyView : View<MyView>
        {
            #region Columns

            public Int32? _application_id = null;
            public String _lockobject;
            public String _user;

            #endregion

            #region MarshalByValue Methods

            /// <summary>
            /// Positions: 0 application_id, 1 lockobject, 2 user; DBNull becomes null.
            /// </summary>
            protected static new MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                var ordinal = 0;
                view._application_id = (aValues[0] != System.DBNull.Value) ? (System.Int32?)aValues[0] : null;
                view._lockobject = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                view._user = (aValues[++ordinal]==DBNull.Value) ? null : (System.String) aValues[ordinal];
                return view;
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
            #endregion

            #region Generated 'Finder' Methods

            public static MyView[] RetrieveMyView(Transaction tran,ReportDataGenerator caller)
            {
                StringBuilder sb;
                DataTable rows;

                // Locking on the MyView type makes concurrent calls within the process build and
                // run this query one at a time, with execution included inside the lock.
                lock (typeof(MyView))
                {
                    sb = new StringBuilder();

                    rows = asm_globalisation_lookup.GetStringsByTypeForLocales(tran, "User Principle", new string[] {"EN"}, true);

                    foreach (DataRow dr in rows.Rows)
                    {
                        // Example: the values A and B'C give [user] LIKE '%A' OR [user] LIKE
                        // '%B''C'. The leading % matches any user name ending in the value, and
                        // quotes are doubled for the SQL literal.
                        sb.Append(string.Format("{0}[user] LIKE '%{1}'", (sb.Length == 0) ? "" : " OR ", dr["value"].ToString().Replace("'", "''")));
                    }

                    string q = Resource.GetStringResource("BriveTor.ASM.Win7.GLOBAL.W7_GLOB_LOCK.sql");
                    q = q.Replace("{APP_IDS}", caller.ApplicationIDs);
                    // With no lookup rows, the placeholder is replaced by an empty string.
                    q = q.Replace("{LIKE_PRINCIPLE_LIST}", sb.ToString());

                    // This method sets the command text without creating a command, so tran.Cmd
                    // must already exist when it is called.
                    tran.Cmd.CommandText = q;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;

                    return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }
            }
            #endregion
        }

        #endregion

    }
}
