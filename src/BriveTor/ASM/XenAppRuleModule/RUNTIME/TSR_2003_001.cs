/*
 * Reports, per application, registry entries tied to executables that show no sign of being
 * installers. ProcessApplications fetches rows through MyView.RetrieveFiles, which puts the
 * caller's application IDs into an embedded query. It then drops any row whose manifest asks for
 * administrator rights, or whose name, description, internal name, product name or original name
 * matches an installer-like pattern. Kept rows are grouped by consecutive application ID into one
 * cell each, with a microcell holding target path, function name, hive name and a trimmed registry
 * key. Each finished cell goes to caller.Report.SetCell.
 */
namespace BriveTor.ASM.XenAppRuleModule.RUNTIME
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.Common;
	using System.Text.RegularExpressions;
    using System.Xml;
    using System.IO;
    using System.IO.Compression;

    internal class TSR_2003_001 : RulePropertiesImplementation
    {
        public TSR_2003_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// The three patterns are built once per call. reqexec is Singleline, so its dots cross
        /// line breaks in multi-line manifest XML. pattern needs one of its four words followed
        /// later by text ending in .exe, ignoring case, so "Setup_v2.EXE" matches while "setup.dll"
        /// does not. good_desc only needs update, install or setup somewhere, so a product name of
        /// "Tool Updater" matches.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // We don't want things that look like installers
            Regex reqexec = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);

            // Is the function name an installer function?: patch|update|install|setup  
            Regex pattern = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);

            // Is there a good description?
            Regex good_desc = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);
            
            // A null result ends processing; an empty array skips the loop and writes nothing.
            TSR_2003_001.MyView[] rows = TSR_2003_001.MyView.RetrieveFiles(tran, caller);

            if (rows == null) {
                return;
            }
            
            if (rows.Length > 0) {
                CellFields common_cell_fields = new CellFields();
				Cell cell = null;
				CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("target_path");      
                micro_cell_fields.Add("function_name");      
                micro_cell_fields.Add("hive_key");      
                micro_cell_fields.Add("registry_key");
				
                Microcell mc = new Microcell(micro_cell_fields);
				
                // The sentinel lets the first kept row open the cell. A cell is opened or sent
                // only when a kept row arrives, so skipped rows never change the current
                // application, and each cell sent inside the loop has had at least one microcell
                // added.
                int old_application_id = int.MaxValue;

                foreach (TSR_2003_001.MyView row in rows) {
                    
                    // Holds whichever manifest text is found. It stays empty when there is none or
                    // parsing fails, and the administrator check then does not match.
                    string external_manifest = "";

                    // The inline manifest string is used first; otherwise the regular binary
                    // column is tried before the large one.
                    if (row._internal_manifest != null)
                    {
                        external_manifest = row._internal_manifest;
                    }
                    else
                    {
                        byte[] bytes = row._external_manifest_binary;
                        if (bytes == null)
                        {
                            bytes = row._external_manifest_large_binary;
                        }
                        if (bytes != null)
                        {
                            XmlDocument manifest = new XmlDocument();
                            // With no resolver, loading does not fetch external DTDs or entities
                            // that the manifest refers to.
                            manifest.XmlResolver = null;
                            try
                            {
                                
                                // Any load error falls into the empty catch, which leaves
                                // external_manifest empty for this row.
                                manifest.Load(new MemoryStream(bytes));
                                external_manifest = manifest.OuterXml;
                            }                            
                            catch
                            {
                            }
                        }
                    }

                    // Missing description, internal name, product name and original name are
                    // matched as empty strings, which none of the patterns accept. A row is kept
                    // only when all six tests fail.
                    Match isinstaller = reqexec.Match(external_manifest);

                    Match m = pattern.Match(row._name);
                    Match md = pattern.Match(row._description == null ? "" : row._description);
                    Match mi = pattern.Match(row._internal == null ? "" : row._internal);
                    Match mpn = good_desc.Match(row._product_name == null ? "" : row._product_name);
                    Match mon = good_desc.Match(row._original_name == null ? "" : row._original_name);

                    if (!isinstaller.Success && !m.Success && !md.Success && !mi.Success && !mpn.Success && !mon.Success)
                    {

                        int application_id = (int)row._application_id;
                        if (old_application_id != application_id)
                        {

                            if (cell != null)
                            {
                                // This code is repeated outside the loop
                                caller.Report.SetCell(tran, old_application_id, Parent.Identifier, this.Identifier, cell, caller);
                            }
                            else
                            {
                                cell = new Cell(common_cell_fields);
                            }
                            cell.Recycle();
                            cell.RAG = this.rag;
                            old_application_id = application_id;
                        }

                        mc["target_path"] = row._target_path;
                        // Maps the three listed hive values to names. Any other value, null
                        // included, throws NotSupportedException, which stops processing of all
                        // remaining rows.
                        switch (row._hive_key)
                        {
                            case ("2147483648"):
                                mc["hive_key"] = "HKEY_CLASSES_ROOT";
                                break;
                            case ("2147483650"):
                                mc["hive_key"] = "HKEY_LOCAL_MACHINE";
                                break;
                            case ("2147483655"):
                                mc["hive_key"] = "HKEY_CURRENT_CONFIG";
                                break;
                            default:
                                throw new System.NotSupportedException("Hive not found");
                        }

                        mc["function_name"] = row._name;
                        // The key is cut at the first "&#x00;", so "Software\App&#x00;rest"
                        // becomes "Software\App"; a key without that text is kept whole.
                        string registry_key = row._reg_key;
                        if (registry_key.Contains("&#x00;"))
                            registry_key = registry_key.Remove(registry_key.IndexOf("&#x00;"));

                        mc["registry_key"] = registry_key;

                        cell.Add(mc);
                    }
                }

                // The guard covers the case where every row was skipped and no cell was ever
                // created.
                if (cell != null && cell.MicrocellCount > 0)
                {
                    caller.Report.SetCell(tran, old_application_id, Parent.Identifier, this.Identifier, cell, caller);
                }
            }
        }

        private class MyView : View<MyView>
        {
            public string _target_path;
            public string _name;
            public string _hive_key;
            public string _reg_key;
            public string _internal_manifest;
            public string _description;
            public string _internal;
            public string _product_name;
            public string _original_name;
            public byte[] _external_manifest_binary;
            public byte[] _external_manifest_large_binary;

            public int? _application_id = null;
            public int? _external_manifest_fileinfo_id = null;
            
            public MyView()
                : base()
            {
            }

            /// <summary>
            /// Thirteen columns are read by position: application ID, the nine text fields from
            /// target path to original name, the manifest file info ID, then the two manifest byte
            /// arrays. The query's column order must match, and DBNull becomes null.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView row = new MyView();
                int index = 0;
                row._application_id = (aValues[index] != System.DBNull.Value) ? (int)aValues[index] : (int?)null;
                row._target_path = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._name = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._hive_key = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._reg_key = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._internal_manifest = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._description = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._internal = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._product_name = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._original_name = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
                row._external_manifest_fileinfo_id = (aValues[++index] != System.DBNull.Value) ? (int)aValues[index] : (int?)null;
                row._external_manifest_binary = (aValues[++index] == System.DBNull.Value) ? null : (byte[])aValues[index];
                row._external_manifest_large_binary = (aValues[++index] == System.DBNull.Value) ? null : (byte[])aValues[index];
                return row;
            }

            /// <summary>
            /// No parameters are bound; RetrieveFiles writes the application IDs into the SQL text.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            {
            }

            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                // The command is created first so that tran.Cmd exists for the settings below.
                tran.CreateCommand();

                string select = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TSR_2003_001.sql");
                // Every {APP_IDS} placeholder is replaced with caller.ApplicationIDs as raw text.
                select = select.Replace("{APP_IDS}", caller.ApplicationIDs);
                
                tran.Cmd.CommandText = select;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Runs through the base view with the caller's progress callback and poll
                // interval; the result is cast to MyView[].
                return (MyView[])AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
        }
    }
}
