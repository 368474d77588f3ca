/*
 * Reports, per application, the files returned by an embedded SQL query. ProcessApplications asks
 * the nested MyView for the rows, and ObjectFactory turns each row into a MyView. The rows are
 * then gathered into one Cell per application, with one Microcell entry per file, and each cell is
 * written through caller.Report.SetCell. Rows for one application must arrive together, because a
 * cell is written out only when the application id changes and once more after the loop.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.XPModule.XPSP3
{
    internal class THEME_001 : RulePropertiesImplementation
    {
        public THEME_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        

        #region Override Methods

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null or empty array ends processing without writing any cell to the report.
            MyView[] rMyView = MyView.RetrieveCplFiles(tran, caller);
            if(rMyView == null)
                return;

            if (rMyView.Length > 0)
            {
                CellFields anReasonCell = new CellFields(); 

                Cell aCell = null;
                
                CellFields cf = new CellFields();
                
                cf.Add("filename");
                cf.Add("target_path");
                cf.Add("version");
                cf.Add("version_number", ValueTypeEnum.NUMERIC_TYPE);

                Microcell aMicroCell = new Microcell(cf);

                // int.MaxValue marks that no application has been seen yet, so the first row
                // enters the new-application branch as long as no real id equals int.MaxValue.
                int appid = int.MaxValue;

                foreach (MyView aMyView in rMyView)
                {
                    // .Value throws InvalidOperationException if a row has no application id.
                    int newapp = aMyView._application_id.Value;
                    if (appid != newapp) //on a new application...
                    {
                        if (aCell != null) // if we have a previous application
                        {
                            caller.Report.SetCell(tran, appid, ((Identity)Parent).Identifier, Identifier, aCell, caller);
                        }
                        else
                        {
                            //we don't have a cell at all we need one ready for the first place to save the data in
                            aCell = new Cell(anReasonCell);

                        }
                        // The single Cell object is reused for every application, and Recycle runs
                        // before the new application's rows are added, whether the cell is brand
                        // new or was just written.
                        aCell.Recycle();
                        aCell.RAG = rag;
                        appid = newapp;
                    }

                    // The same Microcell is refilled for each row and passed to aCell.Add, and
                    // these four keys must match the names added to cf above.
                    aMicroCell["filename"]      = aMyView._long_filename;
                    aMicroCell["target_path"]   = aMyView._target_path;
                    aMicroCell["version"]       = aMyView._version;
                    aMicroCell["version_number"] = aMyView._version_number;
                    
                    aCell.Add(aMicroCell);
                }

                // Writes the last application's cell, which the change-of-id check in the loop
                // never reaches; for example, ids 3, 3, 5 write application 3 inside the loop and
                // application 5 here.
                caller.Report.SetCell(tran, appid, ((Identity)Parent).Identifier, Identifier, aCell, caller);
            }
        }

        #endregion

        #region MyView

        private class MyView : View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _version;
            public int? _application_id;
            public long? _version_number;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView aMyView = new MyView();

                int i = 0;
                // Columns are read by position: 0 is the application id, 1 the filename, 2 the
                // target path, 3 the version and 4 the version number. Each ++i moves to the next
                // index, and the cast then reads that same index. A column of another type makes
                // the unboxing cast throw.
                aMyView._application_id  = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i];

                aMyView._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                aMyView._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                aMyView._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                aMyView._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];

                return aMyView;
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

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                // CreateCommand must run first so that tran.Cmd exists when its text and type are
                // set below.
                tran.CreateCommand();

                //used to open a sql file for querying
                string aQueryExpandNative = Resource.GetStringResource("BriveTor.ASM.XPModule.XPSP3.THEME_001.sql");
                //apply which applications need adding
                aQueryExpandNative = aQueryExpandNative.Replace("{APP_IDS}", caller.ApplicationIDs);
                
                tran.Cmd.CommandText = aQueryExpandNative;

                tran.Cmd.CommandType = CommandType.Text;

                // Runs the query with the caller's progress callback and poll interval and returns
                // the rows as an array of MyView.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
        #endregion

    }
}
