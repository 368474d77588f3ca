/*
 * Lists, per application, registry-related rows for executables that neither request administrator
 * rights in their manifest nor look like installers, setups, updates or patches. RetrieveFiles
 * runs the embedded SQL with the caller's application IDs, and ObjectFactory maps each row to a
 * MyView. ProcessApplications picks each row's manifest, runs six regex tests, and keeps only the
 * rows for which all six fail. Each kept row becomes a Microcell holding target path, file name,
 * hive name and registry key. Kept rows are grouped by consecutive application id into one reused
 * Cell, sent to caller.Report.SetCell when the id changes and once more at the end.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;

namespace BriveTor.ASM.XenAppRuleModule.RUNTIME 
{
    class TSR_2008_001 : RulePropertiesImplementation
    {
        public TSR_2008_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Singleline lets . cross newlines, so the manifest may be spread over several lines.
            // The pattern needs requestedExecutionLevel, then whitespace before a level attribute
            // equal to requireAdministrator (quotes optional), and some later "/>". For example,
            // <requestedExecutionLevel level="requireAdministrator" uiAccess="false"/> matches,
            // while level="asInvoker" does not.
            Regex requires_admin_level = new Regex("" +
                @".*requestedExecutionLevel\s*" +
                @".*\s+" +
                @"level\s*=\s*[""']?requireAdministrator[""']?\s*" +
                @".*" +
                @"/>", RegexOptions.Singleline);



            Match match;
            // The pattern is not anchored at the start and is case-insensitive, but the text must
            // end in .exe. So "MySetup_Tool.EXE" matches, while "setup.dll" does not.
            Regex db_file_name = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);
            // Matches the word anywhere in the text, for example "Product Updater".
            Regex common_file_desc = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);
            Match match1;
            Match match1a;
            Match match2;
            Match match3;
            Match match4;
            MyView[] ar;

            ar = MyView.RetrieveFiles(tran, caller);
            if (ar == null)
            {
                return;
            }

            if (ar.Length > 0)
            {
                CellFields cf = new CellFields();
                Cell cell = null;
                CellFields pair = new CellFields();

                pair.Add("target_path");
                pair.Add("function_name");
                pair.Add("hive_key");
                pair.Add("registry_key");

                Microcell micro_cell = new Microcell(pair);

                int run_number = Int32.MaxValue;
                string manifest;
                byte[] binary;
                XmlDocument doc;
                int current_run_number;
                string reg_key;
                foreach (MyView view_object in ar)
                {
                    // Resetting per row keeps an earlier row's manifest from carrying over. An
                    // empty string never matches the admin regex.
                    manifest = "";
                    if (view_object._internal_manifest != null)
                    {
                        manifest = view_object._internal_manifest;
                    }
                    else
                    {
                        // Manifest source priority: the internal string first, then the external
                        // binary, then the large binary.
                        binary = view_object._external_manifest_binary;
                        if(binary == null)
                            binary = view_object._external_manifest_large_binary;

                        if (binary != null)
                        {
                            doc = new XmlDocument();
                            // With no resolver, loading fetches no external DTDs or entities.
                            doc.XmlResolver = null;
                            try
                            {
                                // Any load or parse failure is swallowed. manifest then stays
                                // empty and the row counts as not requiring administrator rights.
                                doc.Load(new MemoryStream(binary));
                                manifest = doc.OuterXml;
                            }
                            catch { }
                        }
                    }

                    match = requires_admin_level.Match(manifest);
                    // _name gets no empty-string fallback, so it must be non-null; Regex.Match
                    // throws ArgumentNullException on null input.
                    match1 = db_file_name.Match(view_object._name);
                    match1a = db_file_name.Match(view_object._description == null ? "" : view_object._description);
                    match2 = db_file_name.Match(view_object._internal == null ? "" : view_object._internal);
                    match3 = common_file_desc.Match(view_object._product_name == null ? "" : view_object._product_name);
                    match4 = common_file_desc.Match(view_object._original_name == null ? "" : view_object._original_name);

                    // A row is reported only when none of the six tests succeed.
                    if (!match.Success && !match1.Success && !match1a.Success &&!match2.Success && !match3.Success && !match4.Success)
                    {
                        // Grouping looks only at kept rows: filtered-out rows neither start nor
                        // end a group. The first kept row always opens one because of the
                        // Int32.MaxValue sentinel.
                        current_run_number = view_object._application_id.Value;
                        if (run_number != current_run_number)
                        {
                            // The first kept row creates the Cell. Later id changes send the
                            // current Cell and then reuse it.
                            if (null != cell)
                            {
                                caller.Report.SetCell(tran, run_number, Parent.Identifier, Identifier, cell, caller);
                            }
                            else
                            {
                                cell = new Cell(cf);
                            }

                            cell.Recycle();
                            cell.RAG = rag;
                            run_number = current_run_number;
                        }

                        micro_cell["target_path"] = view_object._target_path;
                        // Maps the stored hive value text to a hive name. Any other value throws
                        // NotSupportedException, which leaves the method, so the group being built
                        // and all later groups are not sent.
                        switch (view_object._hive_key)
                        {
                            case "2147483648":
                                micro_cell["hive_key"] = "HKEY_CLASSES_ROOT";
                                break;
                            case "2147483650":
                                micro_cell["hive_key"] = "HKEY_LOCAL_MACHINE";
                                break;
                            case "2147483655":
                                micro_cell["hive_key"] = "HKEY_CURRENT_CONFIG";
                                break;
                            default:
                                throw new NotSupportedException("Hive not found");
                        }

                        micro_cell["function_name"] = view_object._name;
                        reg_key = view_object._reg_key;
                        // Cuts the key at the first "&#x00;": "Software\Vendor&#x00;tail" becomes
                        // "Software\Vendor". reg_key must be non-null, since Contains is called on
                        // it directly.
                        if (reg_key.Contains("&#x00;"))
                        {
                            reg_key = reg_key.Remove(reg_key.IndexOf("&#x00;"));
                        }
                        micro_cell["registry_key"] = reg_key;

                        cell.Add(micro_cell);
                    }
                }

                // cell stays null when no row passed the filters. In that case nothing is sent,
                // and run_number still holds the sentinel.
                if ((null != cell) && (cell.MicrocellCount > 0))
                {
                    caller.Report.SetCell(tran, run_number, Parent.Identifier, Identifier, cell, caller);
                }
            }
        }

        private class MyView : View<MyView>
        {
            public int? _application_id = new int?();
            public string _target_path;
            public string _name;
            public string _hive_key;
            public string _reg_key;
            public string _internal_manifest;
            public string _description;
            public string _internal;
            public string _product_name;
            public string _original_name;
            public int? _external_manifest_fileinfo_id = new int?();
            public byte[] _external_manifest_binary;
            public byte[] _external_manifest_large_binary;

            public MyView()
            {
            }

            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView result = new MyView();

                int next = 0;
                // Columns are read by position in this order: application id, target path, name,
                // hive key, registry key, internal manifest, description, internal name, product
                // name, original name, external manifest id, external manifest binary, large
                // binary. Every DBNull becomes null.
                result._application_id = aValues[next] == DBNull.Value ? null : (int?)(int)aValues[next]; next++;
                result._target_path = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._name = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._hive_key = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._reg_key = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._internal_manifest = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._description = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._internal = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._product_name = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._original_name = aValues[next] == DBNull.Value ? null : (string)aValues[next]; next++;
                result._external_manifest_fileinfo_id = aValues[next] == DBNull.Value ? null : (int?)(int)aValues[next]; next++;
                result._external_manifest_binary = aValues[next] == DBNull.Value ? null : (byte[])aValues[next]; next++;
                result._external_manifest_large_binary = aValues[next] == DBNull.Value ? null : (byte[])aValues[next]; next++;

                return result;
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
            /// Loads the TSR_2008_001 SQL resource and substitutes caller.ApplicationIDs for
            /// {APP_IDS} as raw text. It then runs the query asynchronously with the caller's
            /// callback and poll interval.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string s = Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.RUNTIME.TSR_2008_001.sql");
                s = s.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = s;
                tran.Cmd.CommandType = CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null); 
            }
        }
    }
}
