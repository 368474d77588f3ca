/*
 * Builds one report cell per application that lists file rows. It runs a SQL query taken from an
 * embedded resource, with the application ids substituted into its text. ObjectFactory maps each
 * returned row's values, by position, into a MyView. ProcessApplications then walks the rows and
 * adds target path, long file name, version and OS version as a microcell to the current
 * application's cell. A cell is written through caller.Report.SetCell whenever the application id
 * changes and once more after the loop. The query must therefore return each application's rows
 * together for that application to get a single cell.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.ObrotroAppStreamModule.CASCMN
{
    internal class CASCMN_002 : RulePropertiesImplementation
    {
        public CASCMN_002(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] myArray = MyView.RetrieveFiles(tran, caller);

            // A null result ends the rule with nothing written. An empty array passes this check,
            // and the length test below then skips all work.
            if (myArray == null)
            {
                return;
            }

            if (myArray.Length > 0)
            {
                // Nothing is added to fields, so the Cell is built from an empty CellFields. All
                // row data goes into microcells with the four fields named below.
                CellFields fields = new CellFields();
                Cell cell = null;
                CellFields microcellfields = new CellFields();
                microcellfields.Add("target_path");
                microcellfields.Add("long_filename");
                microcellfields.Add("version");
                microcellfields.Add("os_version");

                // One Microcell is reused for every row. Each row reassigns all four of its
                // fields, so no value from an earlier row carries into a later one.
                Microcell mc = new Microcell(microcellfields);
                // int.MaxValue stands for "no application yet", so the first row's id differs from
                // it and opens the first cell.
                int current_app_id = int.MaxValue;
                foreach (MyView thisView in myArray)
                {
                    /*
                     * New application, so flush any existing Cell and build a new one.
                     */
                    int view_app_id = thisView._application_id.Value;
                    if (current_app_id != view_app_id)
                    {
                        // On the first id change cell is still null, so it is created here. On
                        // later changes the finished cell of the previous application is written
                        // first, and the same Cell object is then recycled for the next
                        // application.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(fields);
                        }
                        cell.Recycle();
                        // rag is not declared in this class and comes from the base class. Every
                        // cell gets that same value.
                        cell.RAG = rag;
                        current_app_id = view_app_id;
                    }

                    mc["target_path"] = thisView._target_path;
                    mc["long_filename"] = thisView._longfilename;
                    mc["version"] = thisView._version;
		            mc["os_version"] = thisView._os_version;


                    cell.Add(mc);
                }

                // The last application's cell is never written inside the loop, because no id
                // change follows it, so it is flushed here.
                if (cell != null && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, current_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
    
        private class MyView : View<MyView>
        {
            public string _target_path;
            public string _longfilename;
            public string _version;
            public string _os_version;

            public int?  _application_id = null; 
            public long? _version_number = null;
			public long? _os_version_number = null;
            public MyView() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;
                // Columns are read by position: application id, target path, long file name,
                // version, version number, OS version, OS version number. The query's column order
                // must match. A DBNull becomes null. Any other value must box exactly the cast
                // type, int or long, or the cast throws.
                view._application_id = (aValues[i] == DBNull.Value) ? default(int?) : (int?)aValues[i];
                // ++i moves to the next column before the test, and the cast reads that same
                // index. For example, this line both tests and reads aValues[1].
                view._target_path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._longfilename = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._version_number = (aValues[++i] == DBNull.Value) ? default(long?) : (long?)aValues[i];
                view._os_version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                view._os_version_number = (aValues[++i] == DBNull.Value) ? default(long?) : (long?)aValues[i];

                return view;
            }

            /// <summary>
            /// No parameters are bound. The application ids reach the query only through the text
            /// substitution in RetrieveFiles.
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

            public static MyView[] RetrieveFiles(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // String.Replace swaps every "{APP_IDS}" placeholder in the resource text for
                // caller.ApplicationIDs.
                String command = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.ObrotroAppStreamModule.CASCMN.CASCMN_002.sql");
				command = command.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = command;
                tran.Cmd.CommandType = CommandType.Text;

                // The caller's callback and poll interval are passed along for the time the SQL
                // runs, and the rows come back as a MyView array.
                return View<MyView>.AsynchExecuteAndConstructArray(tran,
                                                                    caller.SqlExecutingCallback,
                                                                    caller.SqlExecutingCallbackPollInterval,
                                                                    null);
            }
        }
    }
}
