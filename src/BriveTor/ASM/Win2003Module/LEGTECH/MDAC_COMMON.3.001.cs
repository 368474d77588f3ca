/*
 * Reports, per application, the files returned by the MDACCOMMON_001 query, giving each file's
 * name, target path, version string and numeric version. MyView.RetrieveDrvFiles reads the query
 * text from an embedded resource, fills in the caller's application ids and runs the query
 * asynchronously. ObjectFactory converts each row into a MyView by column position.
 * ProcessApplications keeps one open Cell and adds rows to it while the application id stays the
 * same. It passes the cell to caller.Report.SetCell whenever the id changes and once after the
 * last row.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;



namespace BriveTor.ASM.Win2003Module.LEGTECH
{
    internal class MDACCOMMON3_001 : RulePropertiesImplementation
    {
        public MDACCOMMON3_001(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] files = MyView.RetrieveDrvFiles(tran, caller);
            if (files == null)
                return;

            // Zero rows produce no SetCell call at all.
            if (files.Length > 0)
            {
                CellFields cff = new CellFields();
                Cell cell = null;
             
                // Now use component like cells for the Working set

                CellFields cf = new CellFields();
                cf.Add("filename");
                cf.Add("target_path");
                cf.Add("version");
                cf.Add("version_number", ValueTypeEnum.Int64);

                Microcell m = new Microcell(cf);


                // Int32.MaxValue acts as the previous id before any row, forcing the first row
                // into the new-group branch.
                int application_id = Int32.MaxValue;
                int this_app_id;

                foreach (MyView v in files)
                {
                    this_app_id = (int)v._application_id;
                    // Rows of one application must be adjacent. If its id appeared again later, a
                    // second cell would be sent for the same application.
                    if (application_id != this_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cff);
                        cell.Recycle();
                        // Each group's cell takes the inherited rag value, set anew after Recycle.
                        cell.RAG = rag;
                        application_id = this_app_id;
                    }
                    m["filename"] = v._long_filename;
                    m["target_path"] = v._target_path;
                    m["version"] = v._version;
                    m["version_number"] = v._version_number;
                    cell.Add(m);
                }


                // The final group is sent here because no later id change triggers it.
                caller.Report.SetCell(tran, application_id, ((Identity)this.Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                //Function to convert all recordsets to a class object 

                MyView view = new MyView();
                
                int i = 0;
                // A DBNull in any column becomes null in the view. The first column is read at
                // index 0, and each ++i moves one column on.
                view._application_id = (aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i]);
                view._long_filename = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                view._target_path = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                view._version = (aValues[++i] == DBNull.Value ? null : (string)aValues[i]);
                view._version_number = (aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i]);

                return view;
            }
            protected static void BindParams(Transaction aTran)
            {
                //no params
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            public static MDACCOMMON3_001.MyView[] RetrieveDrvFiles(Transaction tran, ReportDataGenerator caller)
            {

                // The command is created on the transaction before its text and type are set
                // below.
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.Win2003Module.LEGTECH.MDACCOMMON_001.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }

        }
    }
}
