using System;
using System.Data;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules.uac
{
    /// <summary>
    /// Files that call functions which need administrator rights (shutdown, system time, other users' processes): under
    /// UAC they fail unless the file runs elevated. The desktop modules' UAC_015 rules (Vista, Windows 7) are this rule.
    /// </summary>
    public abstract class admin_functions : RulePropertiesImplementation
    {
        protected admin_functions(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] items = MyView.RetrieveEntries(tran, caller);
            if (items == null)
                return;

            if (items.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int64);
                microcell_fields.Add("admin_functions");
                Microcell microcell = new Microcell(microcell_fields);

                int last_application_id = int.MaxValue;
                foreach (MyView item in items)
                {
                    int application_id = item._application_id.Value;
                    if (last_application_id != application_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        last_application_id = application_id;
                    }

                    microcell["filename"] = item._long_filename;
                    microcell["target_path"] = item._target_path;
                    microcell["version"] = item._version;
                    microcell["version_number"] = item._version_number;
                    microcell["admin_functions"] = item._function;
                    cell.Add(microcell);
                }

                caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _long_filename;
            public string _target_path;
            public string _version;
            public long? _version_number = null;
            public string _function;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView item = new MyView();
                int i = 0;
                item._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i];
                item._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                item._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];
                item._function = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                return item;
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

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.uac.admin_functions.sql");
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
