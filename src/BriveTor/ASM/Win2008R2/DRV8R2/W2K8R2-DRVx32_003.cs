/*
 * Reports, for each application, the rows a resource SQL query returns when given the application
 * ids and a list of driver-related Windows API names. RetrieveEntries builds that name list, fills
 * the query's placeholders and runs it, and ObjectFactory turns each result row into a MyView.
 * ProcessApplications then walks the rows in order and gathers consecutive rows that share an
 * application id into one report cell. Each cell goes to caller.Report.SetCell together with the
 * parent rule's identifier and this rule's Identifier.
 */
using System;
using System.Data;
using System.Text;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    internal class W2K8R2_DRVx32_003 : RulePropertiesImplementation
    {
        public W2K8R2_DRVx32_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // A null result ends processing with no cell set; an empty array sets none either,
            // because the block below is skipped.
            MyView[] views = MyView.RetrieveEntries(tran, caller);
            if (views == null) return;

            if (views != null && views.Length > 0)
            {
                //We need to declare the cell fields first
                CellFields cell_fields = new CellFields(); //Columns of the report
                Cell cell = null;

                //We need to declare the microcell fields
                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("filename");
                microcell_fields.Add("target_path");
                microcell_fields.Add("version");
                microcell_fields.Add("version_number", ValueTypeEnum.Int64);
                Microcell mc = new Microcell(microcell_fields);

                // Int32.MaxValue marks that no application id has been seen yet, so the first row
                // always counts as a change of id.
                int current_id = Int32.MaxValue;
                int applicationId;

                //This is what we populate, finally
                foreach (MyView v in views)
                {
                    //The Report was already initialized with ApplicationID values 
                    // in the Report Data Handler before these RuleModules were
                    //ran.
                    // We need to create a cell and attach it for each one of them.
                    //There may be more than 1 entry for each ID.
                    applicationId = v._application_id.Value;
                    // Rows are grouped only by runs of equal ids: ids arriving as 5,5,7 give two
                    // cells, while 5,7,5 would call SetCell for id 5 twice.
                    if (current_id != applicationId)
                    {
                        // On the first change cell is still null, so nothing is set and a cell is
                        // created instead; on later changes the previous id's cell is set before
                        // the same Cell object is recycled for the new id.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, current_id, ((Identity)Parent).Identifier,
                            Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(cell_fields);
                        }
                        cell.Recycle();
                        cell.RAG = rag;
                        current_id = applicationId;
                    }
                    // Each row adds one entry to the current cell, filled under the four names
                    // declared in microcell_fields above.
                    mc["filename"] = v._long_filename;
                    mc["target_path"] = v._target_path;
                    mc["version"] = v._version;
                    mc["version_number"] = v._version_number;
                    cell.Add(mc);
                }
                //This last cell wouldn't have been added, so we add it here...
                caller.Report.SetCell(tran, current_id,
                    ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        #region Nested type: MyView
        internal class MyView : View<MyView>
        {
            public string _long_filename = null;
            public string _target_path = null;
            public string _version = null;
            public String _fname;
            public int? _application_id = null;
            public long? _version_number = null;

            public MyView()
            {
            }

            // This is called for each row of a result set
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView newMyView = new MyView();
                // Columns are read by position: 0 application id, 1 file name, 2 target path, 3
                // version, 4 version number. Because ++i runs before the second read of
                // aValues[i], both reads in a line use the same index, so i goes 1, 2, 3, 4 line
                // by line; a DBNull in any column gives null.
                int i = 0;
                newMyView._application_id = aValues[0] == DBNull.Value ? (int?)null : (int)aValues[0];
                newMyView._long_filename = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                newMyView._target_path = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                newMyView._version = aValues[++i] == DBNull.Value ? null : (string)aValues[i];
                newMyView._version_number = aValues[++i] == DBNull.Value ? (long?)null : (long)aValues[i];
                return newMyView;
            }

            // Mandatory method definition
            protected static void BindParams(Transaction aTran)
            {

            }

            // Part of marshalling the Param properties in and out of the DB.
            protected override void Marshal(Transaction aTran)
            {

            }

            // Part of marshalling the Param properties in and out of the DB.
            protected override void Unmarshal(Transaction aTran)
            {

            }

            public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
            {
                // Each API name is expanded below into three quoted SQL literals: the base name
                // and its W and A variants.
                String[] driver_api_list = {"DeviceIoControl",
                                 "CM_Get_Device_ID",
                                 "CM_Get_DevNode_Status",
                                 "SetupDiCallClassInstaller",
                                 "SetupDiDeleteDevRegKey",
                                 "SetupDiDestroyDeviceInfoList",
                                 "SetupDiEnumDeviceInfo",
                                 "SetupDiGetClassDevs",
                                 "SetupDiGetDeviceRegistryProperty",
                                 "SetupDiOpenDevRegKey",
                                 "SetupDiSetClassInstallParams"
                };
                StringBuilder sb = new StringBuilder(100);
                // For two names Foo and Bar the loop yields
                // 'Foo','FooW','FooA','Bar','BarW','BarA'; only the last name's A variant has no
                // trailing comma, so the list drops straight into the query. Eleven names give 33
                // literals.
                for (int i = 0; i < driver_api_list.Length; i++)
                {
                    sb.Append("'" + driver_api_list[i] + "',");
                    sb.Append("'" + driver_api_list[i] + "W',");
                    if (i == driver_api_list.Length - 1)
                    {
                        sb.Append("'" + driver_api_list[i] + "A'");
                    }
                    else
                    {
                        sb.Append("'" + driver_api_list[i] + "A',");
                    }
                }

                tran.CreateCommand();
                String stored_proc_text =
                    Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.DRVx32_003.sql");
                // The query text is a template: {APP_IDS} becomes caller.ApplicationIDs and
                // {API_CALLS} the literal list, and it runs as plain text rather than as a stored
                // procedure.
                stored_proc_text = stored_proc_text.Replace("{APP_IDS}", caller.ApplicationIDs);
                stored_proc_text = stored_proc_text.Replace("{API_CALLS}", sb.ToString());
                tran.Cmd.CommandText = stored_proc_text;
                tran.Cmd.CommandType = CommandType.Text;
                // Execution uses the caller's SqlExecutingCallback and poll interval; the returned
                // array is what ProcessApplications walks.
                return AsynchExecuteAndConstructArray(tran,
                    caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
        #endregion
    }
}
