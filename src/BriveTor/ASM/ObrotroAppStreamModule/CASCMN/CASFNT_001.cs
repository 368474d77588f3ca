/*
 * Builds one report cell per application that lists file name, target path and file version.
 * RetrieveMyView builds the query from an embedded resource, fills in the application ids and runs
 * it under a lock on the MyView type. ObjectFactory maps each row's values by position into a
 * MyView. ProcessApplications walks the rows, starts a new cell whenever the application id
 * changes, and writes each finished cell through caller.Report.SetCell, plus the last cell after
 * the loop. Rows for one application must be contiguous for it to get a single cell.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic;

using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASCMN
{
    internal class CASFNT_001 : RulePropertiesImplementation
    {
        public CASFNT_001(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            /*
             * Get the file details.
             */

            MyView[] myArray = MyView.RetrieveMyView(tran, caller);

            // A null result ends the rule with nothing written.
            if (myArray == null)
            {
                return;
            }

            if (myArray != null)
            {
                if (myArray.Length > 0)
                {
                    CellFields fields = new CellFields();
                    Cell cell = null;
                    CellFields microcellfields = new CellFields();


                    microcellfields.Add("filename");
                    microcellfields.Add("target_path");
                    microcellfields.Add("file_version");


                    // One Microcell is reused for every row. All three fields are reassigned per
                    // row, so no value carries over.
                    Microcell mc = new Microcell(microcellfields);
                    // int.MaxValue means no application has been seen yet, so the first row starts
                    // a cell.
                    int current_app_id = int.MaxValue;
                    

                    foreach (MyView thisView in myArray)
                    {
                        /*
                         * New application, so flush any existing Cell and build a new one.
                         */
                        int application_id = thisView._application_id.Value;

                        if (current_app_id != application_id)
                        {
                            // The first id change creates the cell. Each later change writes the
                            // previous application's cell and then recycles the same object.
                            if (cell != null)
                            {
                                caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                            }
                            else
                            {
                                cell = new Cell(fields);
                            }

                            cell.Recycle();
                            // rag is inherited from the base class and set on every cell.
                            cell.RAG = rag;
                            current_app_id = application_id;
                        }

                        mc["filename"] = thisView._file;
                        mc["target_path"] = thisView._target_path;
                        mc["file_version"] = thisView._version;


                        cell.Add(mc);
                    }

                    // The array is non-empty here, so the loop ran at least once. The cell exists
                    // and the last application's rows were added to it, and this write flushes
                    // them.
                    caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }


        internal class MyView : View<MyView>
        {
            public string _file;
            public string _target_path;
            public string _version;

            public int? _application_id = null;
            public long? _version_number = null;

            public MyView(){
            }

            protected static MyView ObjectFactory(object[] aValues) 
            {  
                MyView view = new MyView();

                int i = 0;
                // i is still 0 at this point, so aValues[0] is the same column the test on the
                // left checks.
                view._application_id = (aValues[i] == DBNull.Value) ? default(int?) : (int?)aValues[0];  
                // ++i moves to the next column before each test, and the cast reads that same
                // index: file name, target path, version, then version number.
                view._file = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];  
                view._target_path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i]; 
                view._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];  
                // The version number must box as a long, or the cast throws.
                view._version_number = (aValues[++i] == DBNull.Value) ? default(long?) : (long?)aValues[i];  

                return view; 
                
            }

            /// <summary>
            /// No parameters are bound. The application ids enter the query only through text
            /// substitution.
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

            public static MyView[] RetrieveMyView(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
            {
                // Locking on the MyView type object lets only one thread at a time, across all
                // instances, build and run the command here. The lock is held until the array is
                // returned.
                lock (typeof(MyView))
                {
                    tran.CreateCommand();
                    string command = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASCMN.CASFNT_001.sql");
                    // Every "{APP_IDS}" placeholder in the resource text becomes
                    // caller.ApplicationIDs.
                    command = command.Replace("{APP_IDS}", caller.ApplicationIDs);
                    tran.Cmd.CommandText = command;

                    tran.Cmd.CommandType = CommandType.Text;

                    return View<MyView>.AsynchExecuteAndConstructArray(tran,
                                                                        caller.SqlExecutingCallback,
                                                                        caller.SqlExecutingCallbackPollInterval,
                                                                        null);
                }
            }

        }
    }
}
