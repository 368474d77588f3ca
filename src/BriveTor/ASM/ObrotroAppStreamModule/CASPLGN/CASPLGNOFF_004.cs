/*
 * Produces one report cell per application from rows of long filename, target path, version text
 * and numeric version. MyView.RetrieveFiles runs this rule's embedded SQL with the caller's
 * application ids substituted into it, and ObjectFactory maps each row. ProcessApplications walks
 * the rows in order, collecting adjacent rows of the same application into one reused Cell. It
 * passes that cell to caller.Report.SetCell whenever the id changes and once after the loop.
 */
using System;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASPLGN
{
    /// <summary>
    /// Munge for Shortcuts section of Obrotro Installation Manager UI
    /// Shortcuts:
    /// </summary>
    internal class CASPLGNOFF_004 : RulePropertiesImplementation
    {
        /// <summary>
        /// Constructor for the rule group property binding class
        /// </summary>
        /// <param name="rule_group">The Rule Group whose rules will be data-bound</param>
        public CASPLGNOFF_004(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        #region Definition framework
        /// <summary>
        /// Called by the Report Data Thread which creates 'this.rag' with the 
        /// aggregate of all rules run
        /// </summary>
        /// <param name="tran"></param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] v = MyView.RetrieveFiles(tran, caller);
            // A null result ends the method the same way an empty one does, with no cell reported.
            if (v == null) return;//abort?
            if (v.Length > 0)
            {
                CellFields ucf = new CellFields();
                Cell c = null;//mustn't be inside foreach loop!
                CellFields cf = new CellFields();
                cf.Add("filename");
                cf.Add("target_path");
                cf.Add("version");
                // version_number is declared numeric and receives the row's nullable long, while
                // the other three fields carry strings.
                cf.Add("version_number", ValueTypeEnum.NumericValue);
                Microcell uc = new Microcell(cf);
                // Int32.MaxValue differs from the first row's id, so the first pass creates and
                // prepares the cell.
                int iAppId = Int32.MaxValue;//trigger new cell
                int new_iAppId;
                foreach (MyView row in v)
                {
                    new_iAppId = row._application_id.Value;
                    // For ids 3, 3, 5, rows one and two fill the cell for 3. Row three sends it to
                    // SetCell and restarts the cell for 5, which the flush after the loop sends.
                    // The query's row order therefore decides the grouping.
                    if (iAppId != new_iAppId)
                    {
                        if (c != null)
                        {
                            caller.Report.SetCell(tran, iAppId, this.Parent.Identifier, this.Identifier, c, caller);
                        }
                        else
                        {
                            // Built once for the first group and reused for every later
                            // application.
                            c = new Cell(ucf);
                        }
                        // Recycle runs on every group start, including right after construction,
                        // and RAG is reassigned afterwards.
                        c.Recycle();
                        c.RAG = this.rag;
                        iAppId = new_iAppId;
                    }
                    uc["filename"] = row._long_filename;
                    // Doubled backslashes collapse to one in a single pass, so D:\\Tools\\app.lnk
                    // becomes D:\Tools\app.lnk.
                    uc["target_path"] = row._target_path.Replace(@"\\", @"\");
                    uc["version"] = row._version;
                    uc["version_number"] = row._version_number;
                    c.Add(uc);
                }
                // Sends the final group, which no later id change would flush.
                if ((c != null) && (c.MicrocellCount > 0))
                {
                    caller.Report.SetCell(tran, iAppId, this.Parent.Identifier, this.Identifier, c, caller);
                }
            }
        }
        private class MyView : View<MyView> //wrapper for a row retrieved from database
        {
            public Nullable<int> _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public Nullable<long> _version_number = null;
            #region Construction
            public MyView()
            {
            }
            #endregion//Construction
            #region View implementation
            /// <summary>
            /// Columns are read by position: 0 application id, 1 long filename, 2 target path, 3
            /// version, 4 version number. The SELECT must return them in this order.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                int i = 0;

                MyView v = new MyView();

                v._application_id = (MyView.ColumnIsNull(aValues[i])) ? new Nullable<Int32>() : (Int32)(aValues[i]);
                v._long_filename = MyView.ColumnIsNull(aValues[++i]) ? (string)null : (String)(aValues[i]);
                v._target_path = MyView.ColumnIsNull(aValues[++i]) ? (string)null : (String)(aValues[i]);
                v._version = MyView.ColumnIsNull(aValues[++i]) ? (string)null : (String)(aValues[i]);
                // The cast unboxes, so this column must arrive as a boxed long; an int-typed
                // column throws InvalidCastException.
                v._version_number = MyView.ColumnIsNull(aValues[++i]) ? new Nullable<Int64>() : (Int64)(aValues[i]);

                return v;
            }

            protected static void BindParams(Transaction aTran)
            {
            }
            protected override void Marshal(Transaction aTran) //stores modified object state back to database
            {
            }
            protected override void Unmarshal(Transaction aTran) //mainly for stored procedure OUTPUT params
            {
            }
            #endregion//View implementation
            #region Population methods
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sqlResource = Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASPLGN.CASPLGNOFF_004.sql");
                // Inserts caller.ApplicationIDs as plain text at every {APP_IDS} token in the
                // loaded SQL.
                sqlResource = sqlResource.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sqlResource;

                tran.Cmd.CommandType = CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray
                (
                    tran
                    , caller.SqlExecutingCallback
                    , caller.SqlExecutingCallbackPollInterval
                    , null
                );
            }

            #endregion//Population methods
        }
        #endregion//Definition framework
    }
}
