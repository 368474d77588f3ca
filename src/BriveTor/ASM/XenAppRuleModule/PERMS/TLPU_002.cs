/*
 * Reports, per application, files whose manifest asks for requireAdministrator as the requested
 * execution level. FilesAndManifestsView.RetrieveFiles runs the embedded query with the
 * application ids and a quoted list of three API names and builds one view per row.
 * ProcessApplications takes each file's manifest from its internal text, or else parses the
 * external manifest bytes as XML, and tests the result with a regular expression. Matching files
 * are added as microcells to a Cell that is reused per application and written through SetCell on
 * each id change and once at the end.
 */
using System;
using System.Text;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.XenAppRuleModule.PERMS
{
    /// <summary>
    /// Identify files with a manifest that specifies that the file always has to be launched with elevated rights.  
    /// </summary>
    internal class TLPU_002: RulePropertiesImplementation
    {
          public TLPU_002(RuleGroup rule_group):
              base(rule_group){}
          
        public override void ProcessApplications(Transaction tran, 
                                                 ReportDataGenerator caller) {  
            // Singleline lets . match line breaks, so the pattern can span a multi-line manifest,
            // and matching is case-sensitive. "level" must follow whitespace, and "/>" must appear
            // later in the text. For example, <requestedExecutionLevel
            // level="requireAdministrator" uiAccess="false"/> matches, while the same element with
            // level="asInvoker" does not.
            Regex reg = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            Match match;
            FilesAndManifestsView[] files = FilesAndManifestsView.RetrieveFiles(tran, caller); 
            if (files == null) return;
            if (files.Length >  0) {
                int last_appid = int.MaxValue; 
                int this_appid; 
                CellFields cell_fields = new CellFields();
                Cell cell = null;
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("filename");
                micro_cell_fields.Add("target_path");
                micro_cell_fields.Add("version");
                micro_cell_fields.Add("version_number", ValueTypeEnum.Long);
                micro_cell_fields.Add("manifest");
                Microcell micro_cell = new Microcell(micro_cell_fields); 
                foreach (FilesAndManifestsView file in files) {
                    // The empty string is the fallback. A file with no manifest source, or whose
                    // external XML fails to load, never matches the pattern.
                    string manifest = "";
                    // Internal manifest text is used first. Only when it is null are the external
                    // bytes tried, with the regular binary column before the large binary column.
                    if (file._internal_manifest != null) {
                        manifest = file._internal_manifest;
                    }
                    else
                    {
                        byte[] debinaryData = file._external_manifest_binary;
                        if (debinaryData == null)
                            debinaryData = file._external_manifest_large_binary;
                        if (debinaryData != null)
                        {
                            XmlDocument doc = new XmlDocument();
                            // With no resolver set, loading does not fetch external resources such
                            // as DTDs that the manifest refers to.
                            doc.XmlResolver = null;
                            // Load errors are swallowed, so one malformed manifest leaves manifest
                            // empty and the loop goes on to the next file.
                            try
                            {
                                doc.Load(new MemoryStream(debinaryData));
                                // OuterXml re-serialises the parsed document, so the pattern is
                                // tested against XML as written out by XmlDocument rather than the
                                // raw bytes.
                                manifest = doc.OuterXml;
                            }
                            catch {}
                        }
                    }
                    match = reg.Match((manifest == null ? "" : manifest));
                    if (match.Success) {
                        // Only matching files read the application id, and .Value throws
                        // InvalidOperationException if it is null.
                        this_appid = file._application_id.Value; 
                        // Matching rows of one application must come together. On an id change the
                        // previous cell is written, then the same Cell is recycled, and it is
                        // created only on the first match.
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

                        micro_cell["filename"] = file._long_filename;
                        micro_cell["target_path"] = file._target_path;
                        micro_cell["version"] = file._version;
                        micro_cell["version_number"] = file._version_number;
                        micro_cell["manifest"] = (string.IsNullOrEmpty(manifest)?"<File Has No Embedded Manifest>":manifest);
                        cell.Add(micro_cell);
                    }
                }
                // If no file matched, cell was never created, so the final write is guarded here.
                if (cell != null) {
                   caller.Report.SetCell(tran, last_appid, Parent.Identifier, this.Identifier, cell, caller); 
                }
            }
        }

        /// <summary>
        /// Get list of files with their associated manifests. A manifest is accessible as an internal or 
        /// external resource.
        /// </summary>
        private class FilesAndManifestsView : View<FilesAndManifestsView>
        {
            public string _file_key;
            public string _long_filename;
            public string _component;
            public string _target_path;
            public string _version;
            public string _internal_manifest;
            public string _description;
            public string _internal;
            public string _product_name;
            public string _original_name;
            public byte[] _external_manifest_binary;
            public byte[] _external_manifest_large_binary;
            public int? _application_id = null;
            public long? _version_number = null;
            public int? _external_manifest_fileinfo_id = null;
            public FilesAndManifestsView() { }
            /// <summary>
            /// Reads 15 columns by position: application id (0), file key (1), component (2), long
            /// file name (3), target path (4), version (5), version number (6), internal manifest
            /// (7), description (8), internal (9), product name (10), original name (11), external
            /// manifest file info id (12), external manifest binary (13) and large binary (14).
            /// Unlike UACFilesCallingApisView there is no function-name column, so the same data
            /// after the version number sits one position earlier.
            /// </summary>
            protected static FilesAndManifestsView ObjectFactory(object[] aValues)
            {
                FilesAndManifestsView retval = new FilesAndManifestsView();
                int column_offset = 0;
                if (aValues[column_offset] != DBNull.Value)
                    retval._application_id = (int)aValues[column_offset];

                retval._file_key = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._component = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._long_filename = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._target_path = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._version = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                if (aValues[++column_offset] != DBNull.Value)
                    retval._version_number = (long)aValues[column_offset];

                retval._internal_manifest = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._description = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._internal = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._product_name = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                retval._original_name = (aValues[++column_offset] == DBNull.Value ? null : (string)aValues[column_offset]);

                if (aValues[++column_offset] != DBNull.Value)
                    retval._external_manifest_fileinfo_id = (int)aValues[column_offset];
                retval._external_manifest_binary = (aValues[++column_offset] == DBNull.Value ? null : (byte[])aValues[column_offset]);

                retval._external_manifest_large_binary = (aValues[++column_offset] == DBNull.Value ? null : (byte[])aValues[column_offset]);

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
            /// Expands three API names into nine quoted entries ('Name','NameW','NameA' each, with
            /// no comma after the last). It fills only {APP_IDS} and {API_CALLS2} in the embedded
            /// SQL text before running it asynchronously with the caller's callback and poll
            /// interval.
            /// </summary>
            public static FilesAndManifestsView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand(); // create or clear a command

                string[] manifests = { "RegisterServiceCtrlHandlerEx", "RegisterServiceCtrlHandler", "IoCreateDevice" };
                StringBuilder sqlApis = new StringBuilder(100); // build the 'in' clause 
                for (int i = 0; i < manifests.Length; i++)
                {
                    sqlApis.Append("'" + manifests[i] + "',");
                    sqlApis.Append("'" + manifests[i].ToString() + "W',");
                    if (i == manifests.Length - 1)
                    {
                        sqlApis.Append("'" + manifests[i] + "A'");
                    }
                    else
                    {
                        sqlApis.Append("'" + manifests[i].ToString() + "A',");
                    }
                }

                string sql_string = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.XenAppRuleModule.PERMS.TLPU_002.sql");
                sql_string = sql_string.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql_string = sql_string.Replace("{API_CALLS2}", sqlApis.ToString());
                tran.Cmd.CommandText = sql_string;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }
}
