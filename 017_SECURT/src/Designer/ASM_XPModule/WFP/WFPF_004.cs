using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.XPModule.WFP
{
    internal class WFPF_004 : RulePropertiesImplementation, IImageRule
    {
        public WFPF_004(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] view = MyView.RetrieveCplFiles(tran, caller);
            if (view == null) return;

            if (view.Length > 0)
            {
                CellFields microcell_def = new CellFields();
                Cell cell = null;

                CellFields micro_def = new CellFields();
                micro_def.Add("filename");
                micro_def.Add("path");
                micro_def.Add("version");
                micro_def.Add("version_number", ValueTypeEnum.Int64);


                Microcell microcell = new Microcell(micro_def);  

                int target_app_id = int.MaxValue;
                int current_app_id;

                foreach (MyView myview in view)
                {
                    current_app_id = myview._application_id.Value;

                    if (target_app_id != current_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(microcell_def);

                        cell.Recycle(); // Reset cell properties.
                        cell.RAG = this.rag;

                        target_app_id = current_app_id;
                    }

                    microcell["filename"] = myview._long_filename;
                    microcell["path"] = myview._path;
                    microcell["version"] = myview._version;
                    microcell["version_number"] = myview._version_number;


                    cell.Add(microcell);
                }

                caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        public string OSFamily
        {
            get { return "Windows XP"; }
        }

        private class MyView : View<MyView>
        {
            public string _file;
            public string _component;
            public string _long_filename;
            public string _version;
            public string _path;
            public int? _application_id = null;
            public long? _version_number = null;

            public MyView() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                view._application_id = aValues[i] == DBNull.Value ? (int?) null : (int) aValues[i];
                view._file = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._component = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._long_filename = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._version = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._version_number = aValues[++i] == DBNull.Value ? (long?) null : (long) aValues[i];
                view._path = aValues[++i] == DBNull.Value ? null : (string) aValues[i];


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

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql_template = Resource.GetStringResource("BriveTor.ASM.XPModule.WFP.WFPF_004.sql");
                sql_template = sql_template.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql_template = sql_template.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql_template;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
