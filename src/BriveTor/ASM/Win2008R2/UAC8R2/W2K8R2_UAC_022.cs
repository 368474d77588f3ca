/*
 * Reports, per application, files from an embedded SQL query that show none of six signs: no
 * manifest asking for requireAdministrator and no installer-like words in the file name,
 * description, internal, product or original name. RetrieveFiles fills the application-ID
 * placeholder and builds one MyView per row. ProcessApplications builds each file's manifest text
 * from the internal manifest or one of two external binaries, then runs six regular-expression
 * tests. Only rows failing all of them become microcells. Reported rows are grouped by consecutive
 * application ID into one reused cell, which is passed to caller.Report.SetCell whenever the
 * application changes and once at the end.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Text.RegularExpressions; // Regex Match
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    class W2K8R2_UAC_022 : RulePropertiesImplementation
    {
        private class MyView : View<MyView>
        {
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string query_text = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_022.sql");
                // Only the application-ID placeholder is substituted here, as plain text.
                query_text = query_text.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText = query_text;
                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
            public string _target_path;
            public string _name;
            public string _hook_id;
            public string _internal_manifest;
            public string _description;
            public string _internal;
            public string _product_name;
            public string _original_name;
            public int? _application_id = null;
            public byte[] _external_manifest_binary;
            public int? _external_manifest_fileinfo_id = null;
            public byte[] _external_manifest_large_binary;
            public MyView()
            {
            }
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view_object = new MyView();

                int counter = 0;
                // Columns are read in this order: 0 application ID, 1 target path, 2 name, 3 hook
                // ID, 4 internal manifest, 5 description, 6 internal, 7 product name, 8 original
                // name, 9 external manifest file info ID, 10 external binary, 11 large external
                // binary.
                view_object._application_id = aValues[counter] == DBNull.Value ? (Nullable<int>)null : (int)aValues[counter];
                view_object._target_path = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._name = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._hook_id = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._internal_manifest = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._description = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._internal = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._product_name = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._original_name = (string)(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                // The file info ID comes from column 9, ahead of the two binaries, although the
                // field is declared after them.
                view_object._external_manifest_fileinfo_id = aValues[++counter] == DBNull.Value ? (Nullable<int>)null : (int)aValues[counter];
                view_object._external_manifest_binary = (byte[])(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                view_object._external_manifest_large_binary = (byte[])(aValues[++counter] == DBNull.Value ? null : aValues[counter]);
                return view_object;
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
        }

        public W2K8R2_UAC_022(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            /* This query calls for nested RegEx. This should work in .NET's regEx engine, but our
             * DB regEx engine does not support nesting. Thus we the call for the nested RegEx will be
             * done in C# and not in SQL to avoid DB regEx issues.*/
            Regex manifest_reg = new Regex("<\\s*requestedExecutionLevel.*\\slevel\\s*=\\s*(?<q>['\"]?)(requireAdministrator)(\\k<q>).*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // manifest_reg above matches a requestedExecutionLevel tag whose level is
            // requireAdministrator, in single, double or no quotes. The q group and \k<q> force
            // the closing quote to equal the opening one, and Singleline lets .* cross line
            // breaks, so a tag split over lines still matches.
            Match manifest_match;
            // Needs one of the four words followed by a name ending in .exe: "MySetup.exe" and
            // "patch_1.EXE" match, "setup.dll" does not.
            Regex file_name_install_reg = new Regex("(patch|update|install|setup).*\\.exe$", RegexOptions.IgnoreCase);
            // Finds the three words anywhere, with no .exe condition and without "patch", so a
            // product name "Updater Suite" matches.
            Regex sensetive_words_reg = new Regex("(update|install|setup)", RegexOptions.IgnoreCase);
            Match name_match, description_match, internal_match, original_name_match, product_name_match;
            MyView[] view_objects;

            view_objects = MyView.RetrieveFiles(tran, caller);

            if (view_objects == null)
                return;

            if (view_objects.Length > 0)
            {
                CellFields microcell_fields = new CellFields();

                // The new cell used to store the micro cells.
                Cell cell = null;

                CellFields cell_fields = new CellFields();
                cell_fields.Add("target_path");
                cell_fields.Add("name");
                cell_fields.Add("setwindowshook_type");

                Microcell micro_cell = new Microcell(cell_fields);

                // int.MaxValue marks that no application has been reported yet.
                int current_application_id = int.MaxValue;
                
                string manifest_text;
                byte[] manifest_binary;
                XmlDocument manifest_file;

                foreach (MyView vo in view_objects)
                {
                    //Assembling a complete manifest
                    manifest_text = "";
                    // Starting from an empty string means a file without usable manifest text can
                    // never match manifest_reg. The internal manifest text is used first, then the
                    // regular external binary, then the large one.
                    if (vo._internal_manifest != null)
                    {
                        manifest_text = vo._internal_manifest;
                    }
                    else
                    {
                        manifest_binary = vo._external_manifest_binary;
                        if (manifest_binary == null){
                            manifest_binary = vo._external_manifest_large_binary;
                        }
                        if (manifest_binary != null)
                        {
                            manifest_file = new XmlDocument();
                            // With a null resolver, loading does not fetch external DTDs or
                            // entities the manifest refers to.
                            manifest_file.XmlResolver = null;
                            try
                            {
                                // A load failure is swallowed and leaves manifest_text empty; on
                                // success OuterXml gives the parsed document back as markup for
                                // the regex.
                                manifest_file.Load(new MemoryStream(manifest_binary));
                                manifest_text = manifest_file.OuterXml;
                            }
                            catch
                            {
                                //malformed xml doc..
                            }
                        }
                    }
                    /*
                     * Checking file name, description, internal, original and product names.
                     */
                    manifest_match = manifest_reg.Match(manifest_text);
                    // The name goes straight to Match, which throws ArgumentNullException on null,
                    // so the query must always return a name; the other four fields fall back to
                    // an empty string.
                    name_match = file_name_install_reg.Match(vo._name);
                    description_match = file_name_install_reg.Match(vo._description == null ? "" : vo._description);
                    internal_match = file_name_install_reg.Match(vo._internal == null ? "" : vo._internal);
                    product_name_match = sensetive_words_reg.Match(vo._product_name == null ? "" : vo._product_name);
                    original_name_match = sensetive_words_reg.Match(vo._original_name == null ? "" : vo._original_name);

                    // For example, "tool.exe" with no manifest and no matching descriptive strings
                    // is reported, while "setup.exe" is not.
                    if (!manifest_match.Success && !name_match.Success && !description_match.Success && !internal_match.Success
                        && !product_name_match.Success && !original_name_match.Success)
                    {
                        //Output the value to the report only after we found it fails our criterions.
                        // The report (for some silly reason) requires application IDs, not object references.
                        int application_id = vo._application_id.Value;
                        // Grouping looks only at reported rows, so unreported rows between two
                        // rows of one application do not split its cell.
                        if (current_application_id != application_id)
                        {
                            // Upon changing application we need to set the cell and then recreate it:
                            if (cell != null)
                            {
                                caller.Report.SetCell(
                                    tran,
                                    current_application_id,  // Application ID
                                    Parent.Identifier, // Group ID
                                    Identifier,   // 'Column'
                                    cell,
                                    caller);
                            }
                            else
                            {
                                // Create a new cell with all the cell fields.
                                cell = new Cell(microcell_fields);
                            }

                            cell.Recycle();
                            cell.RAG = rag;

                            current_application_id = application_id;
                        }

                        micro_cell["target_path"] = vo._target_path;
                        micro_cell["name"] = vo._name;
                        // The hook ID fills the setwindowshook_type field.
                        micro_cell["setwindowshook_type"] = vo._hook_id;

                        cell.Add(micro_cell);
                    }
                }
                // cell is still null when no file was reported, and the count check keeps an empty
                // cell from being written.
                if (cell != null && cell.MicrocellCount > 0)
                {
                    caller.Report.SetCell(
                        tran,
                        current_application_id,  // Application ID
                        Parent.Identifier, // Group ID
                        Identifier,   // 'Column'
                        cell,
                        caller);
                }
            }
        }
    }
}
