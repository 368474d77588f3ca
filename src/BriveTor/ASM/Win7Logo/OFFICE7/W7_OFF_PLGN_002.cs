using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using System.Data;

namespace BriveTor.ASM.Win7Logo.OFFICE7
{
	//----------------------------------------------------------------------
	//Reference Number      : W7_OFF_PLGN_002
	//AppliesToOS           : Win7
	//Title                 : Selective Presence of Undocumented Registry Key used by Application
	//Description           : This an undocumented registry key which the application seems to depend on.
	//                        Hence it is recommended to test the application without this key by creating a clean system.
	//----------------------------------------------------------------------
    class W7_OFF_PLGN_002 : RulePropertiesImplementation
    {
        public W7_OFF_PLGN_002(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Writes one report cell per application, with one microcell per returned row. A null or
        /// empty result ends the rule without writing any cell.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] View = MyView.RetrieveFiles(tran, caller);

            if (View == null)
                return;

            if (View.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                //set cell description
                CellFields cell_desc = new CellFields();

                //microcell fields
                cell_desc.Add("target_path");
                cell_desc.Add("value");

                //create a template
                Microcell microcell = new Microcell(cell_desc);

                // int.MaxValue means "no application yet", so the first row always opens a cell.
                int last_application_id = int.MaxValue;

                foreach (MyView Object in View)
                {
                    // Rows must come grouped by application id, and the id must never be null,
                    // because .Value throws on null. If an application's rows were split up, a
                    // cell would be written for it twice.
                    int app_id = Object._application_id.Value;
                    if (last_application_id != app_id)
                    {
                        // When the id changes, the finished cell is written for the previous
                        // application and then recycled for the next. The Cell is created only
                        // once.
                        if (cell != null)
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        //set the contents of the microcell
                        cell.Recycle();
                        cell.RAG = base.rag;
                        last_application_id = app_id;
                    }

										//The squence '\\' is not recognised in a HTMLViewer anchor and only
										//changes the displayed value, so need to replace with '\'.
                    microcell["target_path"] = Object._expanded_target_path != null ? Object._expanded_target_path.Replace("\\\\", "\\") : null;
                    microcell["value"] = Object._value;
                    cell.Add(microcell);
                }

                //apply the contents of the cell to the last application
                if (cell != null && cell.MicrocellCount > 0)
                    caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
        /// <summary>
        /// One row of the rule's query. The field order in ObjectFactory must match the SELECT
        /// column order.
        /// </summary>
        private class MyView : View<MyView>
        {
            public string _expanded_target_path;
            public string _value;

            public int? _application_id = null;

            public MyView()
            { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView View = new MyView();

               int i = 0;
                // DBNull becomes null. The (int) unbox needs a 32-bit int column; any other
                // numeric type throws InvalidCastException.
                View._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i]; i++; 
                View._expanded_target_path = aValues[i] == DBNull.Value ? (string)null : (string)aValues[i]; i++; 
                View._value = aValues[i] == DBNull.Value ? (string)null : (string)aValues[i]; i++; 

                return View;
            }

            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string query = Resource.GetStringResource("BriveTor.ASM.Win7.OFFICE.W7_OFF_PLGN_002.sql");
                // The resource text must contain {APP_IDS}. The caller's id list is spliced into
                // the SQL as it stands.
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
