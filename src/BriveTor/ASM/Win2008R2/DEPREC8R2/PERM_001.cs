/*
 * Lists, for each application, registry entries returned by an embedded SQL query and attaches two
 * Windows Installer modifications to every entry, each inserting a LockPermissions row.
 * W2K8R2_DEPREC_COMMON.generate_lockpermission_fixes builds one insert.
 * W2K8R2_PERM_001.ProcessApplications runs MyView.RetrieveEntries and groups rows that arrive
 * together with the same application id into one report cell. It stores the modifications on each
 * row's Microcell before adding it. The shared Cell is sent to the report whenever the application
 * id changes, and once more after the loop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.MSI;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
    internal class W2K8R2_DEPREC_COMMON
    {
        /// <summary>
        /// Returns a one-item list holding an insert into the LockPermissions table. The record
        /// fields are, in order, lock object, table, domain, user and permission, which matches
        /// that Windows Installer table's column order. Callers join several such lists when they
        /// need more rows.
        /// </summary>
        public static List<Modification> generate_lockpermission_fixes(String lockpermission_key,
            String table, String domain, String user, int permission)
        {
            List<Modification> ms = new List<Modification>();

            // Backticks quote table names in Windows Installer SQL.
            string query = "SELECT * FROM `LockPermissions`";

            BriveTor.MSI.Record fromrecord = new Record(1);
            BriveTor.MSI.Record myrecord = new Record(5);

            myrecord.SetField(0, lockpermission_key);
            myrecord.SetField(1, table);
            myrecord.SetField(2, domain);
            myrecord.SetField(3, user);
            myrecord.SetField(4, permission);

            Modification m = new Modification(query, null, Modification.TypeEnum.Insert, myrecord);
            ms.Add(m);

            return ms;
        }
    }

    /// <summary>
    /// De-precated Action(s) 
    ///     Issue: Deprecated registry permissions does not apply to Windows Server 2008, and can no longer be used.
    ///     Fix: Pre-load the supported permission into the database.
    /// </summary>
    internal class W2K8R2_PERM_001 : RulePropertiesImplementation
    {
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="rule_group">The rule group to which the rule belongs.</param>
        public W2K8R2_PERM_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        #endregion

        #region overridden methods
        /// <summary>
        /// Called once for each application to determine whether the rule is applicable, calling the
        /// appropriate methods in the report where it is.
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="caller"></param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] rows = MyView.RetrieveEntries(tran, caller);
            if (rows == null)
            {
                return;
            }

            if ((rows != null) && (rows.Length > 0))
            {
                CellFields fields = new CellFields();
                Cell cell = null;

                CellFields micro_fields = new CellFields();
                micro_fields.Add("expanded_value_path");
                micro_fields.Add("value_resolved");
                // Runs after the row's own two columns are added and before the Microcell is built
                // from this list. StoreFixes later receives that Microcell.
                PrepareMicroCellFieldsForFixes(micro_fields);

                Microcell mc = new Microcell(micro_fields);

                // Sentinel so the first row always opens a cell. No application id may equal
                // Int32.MaxValue.
                int prev_app_id = Int32.MaxValue;
                //loop through each row and find the app id, then get or create a row.
                foreach (MyView row in rows)
                {
                    // .Value throws on a null id, so each row must carry one.
                    int application_id = row._application_id.Value;

                    //get or create a suitable row parent
                    if (prev_app_id != application_id)
                    {
                        // A change of id sends the previous application's cell before it is
                        // recycled. Only the first row creates the cell.
                        if (cell != null)
                        {
                            caller.Report.SetCell(tran, prev_app_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
                        }
                        else
                        {
                            cell = new Cell(fields);
                        }
                        cell.Recycle();

                        cell.RAG = rag;
                        prev_app_id = application_id;
                    }
                    
                    // In C# "\\\\" is two backslash characters and "\\" is one, so doubled
                    // backslashes collapse: the text HKLM\\Software becomes HKLM\Software. A null
                    // path stays null.
                    mc["expanded_value_path"] = row._expanded_target_path != null ? row._expanded_target_path.Replace("\\\\", "\\") : null;
                    mc["value_resolved"] = row._value_resolved;

                    // Each row gets two inserts with the same lock object (the row's _registry
                    // value), table "Registry", no domain and the same permission value. One is
                    // for the user Administrator and one for Users.
                    List<BriveTor.MSI.Modification> ms = W2K8R2_DEPREC_COMMON.generate_lockpermission_fixes(row._registry, "Registry", null, "Administrator", 268435456);
                    ms.AddRange(W2K8R2_DEPREC_COMMON.generate_lockpermission_fixes(row._registry, "Registry", null, "Users", 268435456));

                    // The modifications go onto the Microcell before it is added, so they travel
                    // with this row.
                    StoreFixes(mc, ms);
                    cell.Add(mc);
                }
                // The last application's cell is only sent here, since the loop sends cells only
                // on an id change.
                caller.Report.SetCell(tran, prev_app_id, ((Identity)Parent).Identifier, Identifier, cell, caller);
            }
        }

        internal class MyView : View<MyView>
        {
            #region fields
            public int? _application_id = null;
            public string _registry;
            public string _expanded_target_path;
            public string _value_resolved;
            #endregion

            #region constructors
            #endregion

            #region methods
            /// <summary>
            /// Column order: 0 application id, 1 registry key, 2 expanded path, 3 resolved value.
            /// ++i moves to the next column before the branch reads it, and DBNull becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView instance = new MyView();

                int i = 0;
                instance._application_id = (int?)(aValues[i] == DBNull.Value ? null : aValues[i]);
                instance._registry = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._expanded_target_path = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);
                instance._value_resolved = (string)(aValues[++i] == DBNull.Value ? null : aValues[i]);

                return instance;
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
                tran.CreateCommand(); //creates tran.Cmd
                // The {APP_IDS} placeholder is replaced as plain text with caller.ApplicationIDs
                // before the command runs.
                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.PERM_001.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            #endregion
        }
        #endregion
    }
}
