using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.MSI;


namespace BriveTor.ASM.XenAppRuleModule.COMPAT
{
    /// <summary>
    /// Interactive services: services the package installs with the SERVICE_INTERACTIVE_PROCESS type, whose windows
    /// show on the console session only (or not at all) on a Terminal Server.
    /// </summary>
    class IS_002 : RulePropertiesImplementation
    {
        public IS_002(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // retrieve
            MyView[] results =
                MyView.RetrieveInteractiveServices(tran, caller);

            // check result
            if (results == null)
                return;

            // produce report
            if (results.Length > 0)
            {
                CellFields cell_fields = new CellFields();

                // output fields: 
                Cell cell = null;
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("display_name");
                microcell_fields.Add("filename");
                microcell_fields.Add("service_type");
                microcell_fields.Add("description");
                Microcell microcell = new Microcell(microcell_fields);
                // int.MaxValue is a sentinel, so the first row always opens a cell. This assumes
                // no application uses that id.
                int prev_appid = int.MaxValue;
                int id;
                foreach (MyView result in results)
                {
                    // create next cell if new app id
                    id = result._application_id.Value;
                    // Relies on each application's rows arriving together; rows split apart would
                    // produce more than one SetCell for that application.
                    if (prev_appid != id)
                    {
                        // output existing cell
                        if (cell != null)
                            caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);
                        cell.Recycle();
                        cell.RAG = rag;
                        prev_appid = id;
                    }

                    // prepare microcell
                    microcell["display_name"] = result._display_name;
                    microcell["filename"] = new FileName(result._filename).LongName;
                    // Reported as the decimal value of the service type, and 0 when the column was
                    // null.
                    microcell["service_type"] = result._service_type.ToString();
                    microcell["description"] = result._description;

                    // The same microcell instance is refilled and added for every row.
                    cell.Add(microcell);
                }

                // output last cell
                caller.Report.SetCell(tran, prev_appid, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _display_name;
            public string _filename;
            public int _service_type;
            public string _description;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView myview = new MyView();
                int idx = 0;

                // The cast unboxes the column as int?, so the column must be an int.
                myview._application_id = (aValues[idx] != DBNull.Value) ? (int?)aValues[idx] : null;
                myview._display_name = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                myview._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
                // A null service type becomes 0 rather than null, because the field is a plain
                // int.
                myview._service_type = aValues[++idx] == DBNull.Value ? 0 : (int)aValues[idx];
                myview._description = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

                return myview;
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

            public static MyView[] RetrieveInteractiveServices(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string query = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.COMPAT.IS_002.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
