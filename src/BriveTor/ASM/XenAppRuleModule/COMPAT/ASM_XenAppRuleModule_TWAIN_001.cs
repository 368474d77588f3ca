/*
 * Reports, per application, the files returned by a query for the TWAIN entry points DSM_Entry and
 * DS_Entry in plain, W and A forms. RetrieveCplFiles fills the application IDs and the name list
 * into an embedded SQL resource and runs it asynchronously. ObjectFactory maps each row to a
 * MyView. ProcessApplications collects adjacent rows that share an application ID into one Cell
 * and reports each Cell once the ID changes or the rows run out.
 */
using System;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using System.Data;

namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    class TWAIN_001 : RulePropertiesImplementation
    {
        public TWAIN_001(RuleGroup rule_group) : base(rule_group) {}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the rule; an empty one is skipped by the length check.
            MyView[] mv = MyView.RetrieveCplFiles(tran, caller);
            if (mv == null) return;
            if (mv.Length > 0)
            {
                CellFields report_fields = new CellFields();
                Cell cell = null;
                CellFields fields = new CellFields();
                fields.Add("filename");
                fields.Add("target_path");
                fields.Add("version");
                fields.Add("version_number", ValueTypeEnum.LONG);
                fields.Add("name");

                Microcell mc = new Microcell(fields);
                // Starting at Int32.MaxValue makes the first row open a new group.
                Int32 current_application_id = System.Int32.MaxValue;
                foreach (MyView v in mv)
                {
                    Int32 this_application_id = v._application_id.Value;
                    // A changed ID first sends the finished group to the report and then recycles
                    // the Cell. On the first row the Cell does not exist yet, so it is created.
                    // Rows with the same ID are merged only when adjacent, so the result must be
                    // ordered by application ID.
                    if (current_application_id != this_application_id)
                    {
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(report_fields);
                        }
                        cell.Recycle();
                        cell.RAG = this.rag;
                        current_application_id = this_application_id;
                    }
                    // The same Microcell is overwritten for each row and added to the Cell.
                    mc["filename"] = v._long_filename;
                    mc["target_path"] = v._target_path;
                    mc["version"] = v._version;
                    mc["version_number"] = v._version_number;
                    mc["name"] = v._fname;

                    cell.Add(mc);
                }
                // Flushes the final group, which has no following ID change to send it.
                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cell, caller);
                
            }
        }

        class MyView : View<MyView>
        {
            public String _long_filename;
            public String _target_path;
            public String _version;
            public Int32? _application_id = null;
            public Int64? _version_number = null;
            public String _fname;


            public MyView() { }

            protected static MyView ObjectFactory(Object[] aValues)
            {
                MyView v = new MyView();
                Int32 nField = 0;

                // Reads columns by position: application ID, long file name, target path, version,
                // version number, name. DBNull becomes null, and a column of another runtime type
                // makes the unboxing cast throw InvalidCastException.
                v._application_id = aValues[nField] == System.DBNull.Value ? null : (Int32?)(Int32)aValues[nField];
                v._long_filename = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._target_path = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._version = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                v._version_number = aValues[++nField] == System.DBNull.Value ? null : (Int64?)(Int64)aValues[nField];
                v._fname = aValues[++nField] == System.DBNull.Value ? null : (String)aValues[nField];
                return v;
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
                tran.CreateCommand();

                // Two names expand to six quoted values:
                // 'DSM_Entry','DSM_EntryW','DSM_EntryA','DS_Entry','DS_EntryW','DS_EntryA'.
                String[] requirements = new String[] { "DSM_Entry", "DS_Entry" };
                StringBuilder fn_array = new StringBuilder(100);
                for (Int32 i = 0; i < requirements.Length; i++)
                {
                    fn_array.Append("'" + requirements[i] + "',");
                    fn_array.Append("'" + requirements[i] + "W',");
                    // The last entry has no trailing comma, so the joined list ends cleanly.
                    if (i == requirements.Length - 1)
                    {
                        fn_array.Append("'" + requirements[i] + "A'");
                    }
                    else
                    {
                        fn_array.Append("'" + requirements[i] + "A',");
                    }

                }

                String SQL = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.TWAIN_001.sql");
                // Plain text replacement puts the application ID string and the name list directly
                // into the SQL.
                SQL = SQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                SQL = SQL.Replace("{API_CALLS}", fn_array.ToString());

                tran.Cmd.CommandText = SQL;
                tran.Cmd.CommandType = CommandType.Text;

                // Runs the command through the base View helper, with the caller's progress
                // callback and poll interval, and returns the resulting array.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }


    }
}
