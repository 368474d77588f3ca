using System;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule.PERMS
{
    /// <summary>
    /// Identify files and folders whose permissions the package sets (LockPermissions on the File and CreateFolder tables):
    /// on a Terminal Server they apply to every user of the server.
    /// </summary>
    internal class TPERM_001: RulePropertiesImplementation
    {
            public TPERM_001 (RuleGroup rule_group):
                base(rule_group){}

            // the query of the permissions and the name of the column that holds their object (TPERM_002 gives its own)
            protected virtual string QueryName { get { return "BriveTor.ASM.XenAppRuleModule.PERMS.TPERM_001.sql"; } }
            /// <summary>
            /// Also used as the key of the first micro cell field, so each rule's report names that
            /// column after its own object.
            /// </summary>
            protected virtual string ObjectColumn { get { return "path"; } }

            /// <summary>
            /// Writes one cell per application, with one entry per permission row. Rows of one
            /// application must be adjacent, or the application gets its cell set once per run.
            /// </summary>
            public override void ProcessApplications(Transaction tran, 
                                                     ReportDataGenerator caller) {
                // Resolved through the virtual property, so TPERM_002 runs this same loop over its
                // own query.
                MyView[] permissions = MyView.RetrievePermissions(tran, caller, QueryName);
                if (permissions == null) return;
                if (permissions.Length > 0) {
                    int last_appid=0; 
                    int this_appid; 
                    CellFields cell_fields = new CellFields();
                    Cell cell = null;
                    CellFields micro_cell_fields = new CellFields();
                    micro_cell_fields.Add(ObjectColumn);
                    micro_cell_fields.Add("table");
                    micro_cell_fields.Add("domain");
                    micro_cell_fields.Add("user");
                    micro_cell_fields.Add("permission");
                    Microcell micro_cell = new Microcell(micro_cell_fields); 
                    foreach (MyView permission in permissions) {
                        this_appid = permission._application_id.Value; 
                        if (last_appid != this_appid) {
                            if (cell != null) {
                                caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
                            }
                            else {
                                cell = new Cell(cell_fields);
                            }
                            cell.Recycle(); 
                            cell.RAG = rag;
                            last_appid = this_appid;
                        }
                        micro_cell[ObjectColumn] = permission._object;
                        micro_cell["table"] = permission._table;
                        micro_cell["domain"] = permission._domain;
                        micro_cell["user"] = permission._user;
                        // Written as eight uppercase hex digits. For example, 0x1F01FF gives
                        // "001F01FF" and -1 gives "FFFFFFFF". A missing permission stays null.
                        micro_cell["permission"] = permission._permission.HasValue ? permission._permission.Value.ToString("X8") : null;
                        cell.Add(micro_cell); 
                    }
                   // Writes the last application's cell, which the loop leaves open.
                   caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
                }
            }

        internal class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _object;
            public string _table;
            public string _domain;
            public string _user;
            public int? _permission = null;
            public MyView() { }
            /// <summary>
            /// Expects six columns: application id, object, table, domain, user, permission. The
            /// permission column must unbox as int. DBNull becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView retval = new MyView();
                int column_offset = 0;
                if (aValues[column_offset] != DBNull.Value)
                    retval._application_id = (int)aValues[column_offset];

                retval._object = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._table = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._domain = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._user = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                if (aValues[++column_offset] != DBNull.Value)
                    retval._permission = (int)aValues[column_offset];

                return retval;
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

            /// <summary>
            /// query_name is a resource name. Only {APP_IDS} is substituted, so any query passed in
            /// must use that placeholder and return the six columns above.
            /// </summary>
            public static MyView[] RetrievePermissions(Transaction tran, ReportDataGenerator caller, string query_name)
            {
                tran.CreateCommand();
                string sql_string = BriveTor.ASM.Common.Resource.GetStringResource(query_name);
                sql_string = sql_string.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = sql_string;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
