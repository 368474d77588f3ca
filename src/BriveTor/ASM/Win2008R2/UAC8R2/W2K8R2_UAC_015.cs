using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    /// <summary>
    /// Files calling the administrator only APIs from a trusted (elevated) process: they carry a requireAdministrator
    /// manifest or UAC takes them for installers, so they prompt for elevation. W2K8R2_UAC_015b reports the others.
    /// </summary>
    class W2K8R2_UAC_015 : RulePropertiesImplementation
    {
        public W2K8R2_UAC_015(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            Regex manifest_regex = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            // installer_regex needs a keyword, any text, then a trailing ".exe", case-insensitive:
            // "MySetup.EXE" matches, "setup.dll" does not. installer_regex2 needs only the keyword
            // anywhere.
            Regex installer_regex = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);
            Regex installer_regex2 = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);

            // Passed to the query. The admin_functions text is built from the returned rows'
            // _fname values.
            string[] apis = new string[] { 
                "AbortSystemShutdown", 
                "CreateProcessAsUser", 
                "DebugActiveProcess", 
                "InitiateSystemShutdown", 
                "InitiateSystemShutdownEx", 
                "LookupPrivilegeDisplayName", 
                "MQSetQueueSecurity", 
                "SHCreateProcessAsUser",
                "SetDateTime",
                "SetFileValidData",
                "SetLocalTime",
                "SetProcessWorkingSetSizeEx", 
                "SetSystemTime", 
                "SetSystemTimeAdjustment"
            };

            UACFilesCallingApisView2[] rows = UACFilesCallingApisView2.RetrieveUACFiles(tran, caller, apis);

            // With no rows, nothing is reported for any application.
            if (rows == null || rows.Length == 0)
            {
                return;
            }

            CellFields cell_fields = new CellFields();
            CellFields microcell_fields = new CellFields();
            microcell_fields.Add("filename");
            microcell_fields.Add("target_path");
            microcell_fields.Add("version");
            microcell_fields.Add("version_number", ValueTypeEnum.Int64);
            microcell_fields.Add("admin_functions");
            Microcell microcell = new Microcell(microcell_fields);

            // Rows are keyed by application id, then by file key compared with InvariantCulture.
            // Output is sorted whatever order rows arrive in, and all rows of one file collapse
            // into one micro cell.
            SortedList<int, SortedList<string, List<UACFilesCallingApisView2>>> app_to_rows =
                new SortedList<int, SortedList<string, List<UACFilesCallingApisView2>>>();
            foreach (UACFilesCallingApisView2 row in rows)
            {
                string manifest = row._internal_manifest;
                if (manifest == null)
                {
                    //The manifest beside the file, where it was stored in the database
                    byte[] binary = row._external_manifest_binary ?? row._external_manifest_large_binary;
                    // A parse failure leaves manifest null. The manifest test then sees "" and
                    // fails, while the name tests still apply.
                    if (binary != null)
                    {
                        XmlDocument manifest_xml = new XmlDocument();
                        try
                        {
                            manifest_xml.Load(new MemoryStream(binary));
                            manifest = manifest_xml.OuterXml;
                        }
                        catch
                        {
                            //Not a manifest that elevates
                        }
                    }
                }

                //Only files that elevate: an elevating manifest, or what UAC detects as an installer
                if (manifest_regex.IsMatch(manifest ?? "") ||
                    installer_regex.IsMatch(row._long_filename ?? "") ||
                    installer_regex.IsMatch(row._description ?? "") ||
                    installer_regex.IsMatch(row._internal ?? "") ||
                    installer_regex2.IsMatch(row._product_name ?? "") ||
                    installer_regex2.IsMatch(row._original_name ?? ""))
                {
                    // .Value throws on a NULL application id, and a NULL file key makes
                    // ContainsKey throw ArgumentNullException.
                    if (!app_to_rows.ContainsKey(row._application_id.Value)) app_to_rows.Add(row._application_id.Value, new SortedList<string, List<UACFilesCallingApisView2>>(StringComparer.InvariantCulture));
                    SortedList<string, List<UACFilesCallingApisView2>> file_rows = app_to_rows[row._application_id.Value];
                    if (!file_rows.ContainsKey(row._file_key)) file_rows.Add(row._file_key, new List<UACFilesCallingApisView2>());
                    file_rows[row._file_key].Add(row);
                }
            }

            // One cell serves every application: it is filled, stored with SetCell, then recycled,
            // and RAG is set again.
            Cell cell = new Cell(cell_fields);
            cell.RAG = rag;
            foreach (KeyValuePair<int, SortedList<string, List<UACFilesCallingApisView2>>> app_to_rows_pair in app_to_rows)
            {
                foreach (KeyValuePair<string, List<UACFilesCallingApisView2>> file_to_rows in app_to_rows_pair.Value)
                {
                    // Joins the API names with Environment.NewLine. For example, rows
                    // "SetLocalTime" and "SetSystemTime" give two lines; a single row gives no
                    // separator.
                    string apis_desc = null;
                    foreach (UACFilesCallingApisView2 row in file_to_rows.Value)
                    {
                        if (apis_desc != null) apis_desc += Environment.NewLine;
                        apis_desc += row._fname;
                    }

                    // The list always has at least one row, since it is created only when a row is
                    // added. File details come from that first row.
                    microcell["filename"] = file_to_rows.Value[0]._long_filename;
                    microcell["target_path"] = file_to_rows.Value[0]._target_path;
                    microcell["version"] = file_to_rows.Value[0]._version;
                    microcell["version_number"] = file_to_rows.Value[0]._version_number;
                    microcell["admin_functions"] = apis_desc;
                    cell.Add(microcell);
                }

                caller.Report.SetCell(tran, app_to_rows_pair.Key, Parent.Identifier, Identifier, cell, caller);
                cell.Recycle();
                cell.RAG = rag;
            }
        }
    }
}
