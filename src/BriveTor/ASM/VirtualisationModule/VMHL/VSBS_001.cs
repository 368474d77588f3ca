/*
 * Finds files per application through an embedded SQL query and reports one microcell per file
 * with filename, target path and product name. Before running the query, RetrieveCplFiles builds a
 * quoted, comma-separated list of six assembly-cache API names plus their W- and A-suffixed forms.
 * It substitutes that list for {API_CALLS} and the application ids for {APP_IDS}.
 * ProcessApplications then folds adjacent rows that share an application id into one reused Cell.
 * It hands each completed group to the report with SetCell, with one more call after the loop for
 * the final group.
 */
using System;
using System.Text;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    [AppVVersion(AppVVersion.AppVMinor_4_6_Update_23)]
    internal class VSBS_001 : RulePropertiesImplementation
    {
        public VSBS_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Example: ids 3, 7, 7 give a one-microcell cell written for 3 when the first 7 arrives,
        /// and then a two-microcell cell written for 7 after the loop. Grouping depends on each
        /// application's rows arriving together.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] depfiles = MyView.RetrieveCplFiles(tran, caller);
            // Nothing is reported when the query yields null or no rows.
            if (depfiles == null)
                return;
            if (depfiles.Length > 0)
            {
                CellFields microcellFields = new CellFields();
                Cell cell = null;
                CellFields microFields = new CellFields();

                microFields.Add("filename");
                microFields.Add("target_path");
                microFields.Add("product_name");

                Microcell micro = new Microcell(microFields);

                // The sentinel sends the first row into the new-application branch, which creates
                // the cell.
                int currAppID = int.MaxValue;

                foreach (MyView row in depfiles)
                {
                    if (currAppID != row._application_id.Value)
                    {
                        if (cell == null)
                        {
                            cell = new Cell(microcellFields);
                        }
                        else
                        {
                            caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
                        }
                        // Each application reuses the same Cell, which is recycled and given the
                        // rule's rag before its rows are added.
                        cell.Recycle();
                        cell.RAG = this.rag;
                        currAppID = row._application_id.Value;
                    }
                    // The row's long filename is reported under the filename field; micro is one
                    // object refilled for every row.
                    micro["filename"] = row._long_filename;
                    micro["target_path"] = row._target_path;
                    micro["product_name"] = row._product_name;
                    cell.Add(micro);
                }
                caller.Report.SetCell(tran, currAppID, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
        private class MyView : View<MyView>
        {
            public string _long_filename;
            public string _target_path;
            public string _product_name;

            public int? _application_id = null;
            static protected MyView ObjectFactory(object[] aValues)
            {
                MyView retval = new MyView();
                int counter = 0;
                // Column order: application id, long filename, target path, product name. DBNull
                // becomes null, and a present id must be boxed as int.
                retval._application_id = (aValues[counter] != System.DBNull.Value) ? (int?)((int)aValues[counter]) : (int?)null;
                retval._long_filename = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._target_path = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                retval._product_name = (aValues[++counter] == System.DBNull.Value) ? null : (string)aValues[counter];
                return retval;
            }
            static protected void BindParams(Transaction aTran)
            {
                // No params for this view
            }

            // Marshalling code - the in-memory structure is already declared public here	
            protected override void Marshal(Transaction aTran) { /* Nothing needed here */
            }
            // Unmarshalling code - the in-memory structure is already declared public here
            protected override void Unmarshal(Transaction aTran) { /* Nothing needed here */
            }

            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // Each name contributes three entries: the name itself, a W form and an A form.
                string[] wImporterNames = new string[] { "CreateAssemblyNameObject", "CreateAssemblyCache", "UninstallAssembly", "QueryAssemblyInfo", "CreateAssemblyCacheItem", "InstallAssembly" };
                // Starts with room for 100 characters and grows as the full list is appended.
                StringBuilder sbWin32api = new StringBuilder(100);

                for (int i = 0; i < wImporterNames.Length; i++)
                {
                    sbWin32api.Append("'" + wImporterNames[i] + "',");

                    sbWin32api.Append("'" + wImporterNames[i] + "W',");

                    // Every entry ends with a comma except the A form of the last name, so the
                    // list has no trailing comma. Example: the list ends
                    // 'InstallAssembly','InstallAssemblyW','InstallAssemblyA', which gives 18
                    // quoted entries for the six names.
                    if (i == wImporterNames.Length - 1)
                    {
                        sbWin32api.Append("'" + wImporterNames[i] + "A'");
                    }
                    else
                    {
                        sbWin32api.Append("'" + wImporterNames[i] + "A',");
                    }
                }

                var sqlString = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VSBS_001.sql");

                sqlString = sqlString.Replace("{APP_IDS}", caller.ApplicationIDs );
                // The quoted name list fills {API_CALLS}, so the SQL resource must place that
                // token where a comma-separated list of string literals is valid.
                sqlString = sqlString.Replace("{API_CALLS}", sbWin32api.ToString());
                tran.Cmd.CommandText = sqlString;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
