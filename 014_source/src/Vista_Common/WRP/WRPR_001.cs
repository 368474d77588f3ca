using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;

namespace BriveTor.ASM.VistaModule.WRP
{
    internal class WRPR_001 : RulePropertiesImplementation, IImageRule
    {
        public WRPR_001(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] view = MyView.Retrieve(tran, caller);
            if (view == null) return;

            if (view.Length > 0)
            {
                CellFields microcell_def = new CellFields();
                Cell cell = null;

                CellFields micro_def = new CellFields();
                micro_def.Add("component");
                micro_def.Add("key");
                micro_def.Add("name");
                micro_def.Add("value");

                this.PrepareMicroCellFieldsForFixes(micro_def);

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
                        cell.RAG = rag;

                        target_app_id = current_app_id;
                    }

                    microcell["component"] = myview._component;
                    microcell["key"] = myview._key;
                    microcell["name"] = myview._name;
                    microcell["value"] = myview._value;

                    this.StoreFixes(microcell, WRP_Common.generate_regremove_fixes(myview._registry, myview._component, true));

                    cell.Add(microcell);
                }

                caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        public string OSFamily
        {
            get { return "Windows Vista"; }
        }

        private class MyView : View<MyView>
        {
            public string _registry;
            public string _component;
            public string _key;
            public string _name;
            public string _value;
            public int? _application_id = null;

            public MyView() { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                view._application_id = aValues[i] == DBNull.Value ? (int?) null : (int) aValues[i];
                view._registry = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._component = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._key = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._name = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._value = aValues[++i] == DBNull.Value ? null : (string) aValues[i];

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

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql_template = Resource.GetStringResource("BriveTor.ASM.VistaModule.WRP.WRPR_001.sql");
                sql_template = sql_template.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql_template = sql_template.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql_template;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
