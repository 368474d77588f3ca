/*
 * Lists, per application, the rows returned by the S0I_002 SQL resource for the ids in
 * caller.ApplicationIDs. MyView.RetrieveGUIServices runs the query and maps each row to
 * application id, display name, file name, service type and description. ProcessApplications
 * groups rows by changes of application id into one recycled Cell per application. It adds a
 * microcell for every row, showing the long file name and the service type as text, and writes
 * each group to the report.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;  
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.MSI;

namespace BriveTor.ASM.Win2008R2.S0I8R2
{
    class W2K8R2_S0I_002 : RulePropertiesImplementation
    {
        public W2K8R2_S0I_002(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) 
            : base(rule_group) {}

        
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends the rule, and an empty array writes nothing.
            MyView[] rows = MyView.RetrieveGUIServices(tran, caller);
            if (rows == null) { return; }

			// Impact local database
            if (rows.Length > 0)
            {
                CellFields cellfields = new CellFields();
                Cell cell = null;

				// Cell fields
                CellFields mc_fields = new CellFields();
                mc_fields.Add("display_name");
                mc_fields.Add("filename");
                mc_fields.Add("service_type");
                mc_fields.Add("description");
                Microcell mc_standard = new Microcell(mc_fields);

                // Sentinel that sends the first row into the change branch, where the cell is
                // created.
                int last_app_id = Int32.MaxValue;
                foreach (MyView row in rows)
                {
                    int this_app_id = (int)row._application_id;
                    if (last_app_id != this_app_id)
                    {
						if (cell != null) {
							// Each application's cell is written when the next id appears, so rows
							// must arrive grouped by application to give one cell per application.
							caller.Report.SetCell(tran, last_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
						}
						else
						{
							cell = new Cell(cellfields);
						}
                        cell.Recycle();
                        cell.RAG = rag;
                        last_app_id = this_app_id;
                    }

					mc_standard["display_name"] = row._display_name;
					// The stored name is converted to its FileName.LongName form before it is
					// shown.
					mc_standard["filename"] = new FileName(row._filename).LongName;
					// A DBNull service type was read as 0, so it shows as "0" rather than being
					// left empty.
					mc_standard["service_type"] = row._service_type.ToString();
					mc_standard["description"] = row._description;
					cell.Add(mc_standard);
                }
                // Writes the final group, which the loop never flushes.
                caller.Report.SetCell(tran, last_app_id, ((Identity)Parent).Identifier, this.Identifier, cell, caller);
            }
        }

        class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _display_name;
            public string _filename;
            public int _service_type;
            public string _description;

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView ret = new MyView();
                int i = 0;

                ret._application_id = (aValues[i] == DBNull.Value) ? (int?)null : (int)aValues[i];
                ret._display_name = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                ret._filename = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);
                // Unlike the string columns, a DBNull here becomes 0 rather than null, because the
                // field is a plain int.
                ret._service_type = (aValues[++i] == DBNull.Value) ? (int)0 : (int)aValues[i];
                ret._description = (string)((aValues[++i] == DBNull.Value) ? null : (string)aValues[i]);

                return ret;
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

            public static MyView[] RetrieveGUIServices(Transaction tran, ReportDataGenerator caller)
            {
	            tran.CreateCommand();

                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.S0I.S0I_002.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }

    }
}
