/*
 * Reports, per application, the files returned for a list of Setup API function names that show no
 * sign of expecting elevation. Such a file has no requireAdministrator request in its manifest and
 * no installer-like wording in its file name, description, internal name, product name or original
 * name. ProcessApplications fetches rows through UACFilesCallingApisView2.RetrieveUACFiles and
 * rebuilds each row's manifest text from the embedded string or from external manifest bytes. It
 * filters the rows with three regular expressions and groups the survivors by application id, then
 * by file key. It then writes one cell per application, holding one microcell per file key.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;

using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    /// <summary>
    /// Rule module code.
    /// </summary>
    internal class W2K8R2_UAC_009 : RulePropertiesImplementation 
    {
        /// <summary>
        /// Creates the rule module for the given rule group.
        /// </summary>
        /// <param name="rule_group"></param>
        public W2K8R2_UAC_009(RuleGroup rule_group) : base(rule_group) {}


        /// <summary>
        /// Application level report table driver.
        /// </summary>
        /// <param name="tran">Database connection and transaction context.</param>
        /// <param name="caller">Context for the methods on how to generate the report.</param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
// $Begin MoreCode
            Regex uac_man_rule_regex = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            // Matches text that contains patch, update, install or setup anywhere and ends in
            // .exe, ignoring case; for example "MySetupTool.EXE" matches, while "setup.dll" and
            // "setup.exe.config" do not, because of the $ anchor.
            Regex patch_exe_regex = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);
            // A plain substring test with no anchor or extension, used for product and original
            // names; "Widget Updater" matches through "Update" because case is ignored.
            Regex admin_func_regex = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);

            // Passed to RetrieveUACFiles together with the transaction and report context; the
            // _fname values of the returned rows are later joined into the admin_functions column.
            string[] admin_functions = { 
                "InstallHinfSection",
                "SetupAddInstallSectionToDiskSpaceList",
                "SetupAddSectionToDiskSpaceList",
                "SetupAddToDiskSpaceList",
                "SetupAddToSourceList",
                "SetupBackupError",
                "SetupCancelTemporarySourceList",
                "SetupCloseFileQueue",
                "SetupCloseInfFile",
                "SetupCommitFileQueue",
                "SetupConfigureWmiFromInfSection",
                "SetupCopyError",
                "SetupCopyOEMInf",
                "SetupCreateDiskSpaceList",
                "SetupDecompressOrCopyFile",
                "SetupDefaultQueueCallback",
                "SetupDeleteError",
                "SetupDestroyDiskSpaceList",
                "SetupFindFirstLine",
                "SetupFindNextLine",
                "SetupFindNextMatchLine",
                "SetupFreeSourceList",
                "SetupGetBinaryField",
                "SetupGetFieldCount",
                "SetupGetFileCompressionInfo",
                "SetupGetFileCompressionInfoEx",
                "SetupGetFileQueueCount",
                "SetupGetFileQueueFlags",
                "SetupGetInfFileList",
                "SetupGetInfInformation",
                "SetupGetIntField",
                "SetupGetLineByIndex",
                "SetupGetLineCount",
                "SetupGetLineText",
                "SetupGetMultiSzField",
                "SetupGetSourceFileLocation",
                "SetupGetSourceFileSize",
                "SetupGetSourceInfo",
                "SetupGetStringField",
                "SetupGetTargetPath",
                "SetupInitDefaultQueueCallback",
                "SetupInitDefaultQueueCallbackEx",
                "SetupInitializeFileLog",
                "SetupInstallFile",
                "SetupInstallFileEx",
                "SetupInstallFilesFromInfSection",
                "SetupInstallFromInfSection",
                "SetupInstallServicesFromInfSection",
                "SetupInstallServicesFromInfSectionEx",
                "SetupIterateCabinet",
                "SetupLogFile",
                "SetupLogError",
                "SetupOpenAppendInfFile",
                "SetupOpenFileQueue",
                "SetupOpenInfFile",
                "SetupOpenMasterInf",
                "SetupPromptForDisk",
                "SetupPromptReboot",
                "SetupQueryDrivesInDiskSpaceList",
                "SetupQueryFileLog",
                "SetupQueryInfFileInformation",
                "SetupQueryInfOriginalFileInformation",
                "SetupQueryInfVersionInformation",
                "SetupQuerySourceList",
                "SetupQuerySpaceRequiredOnDrive",
                "SetupQueueCopy",
                "SetupQueueCopyIndirect",
                "SetupQueueCopySection",
                "SetupQueueDefaultCopy",
                "SetupQueueDelete",
                "SetupQueueDeleteSection",
                "SetupQueueRename",
                "SetupQueueRenameSection",
                "SetupRemoveFileLogEntry",
                "SetupRemoveFromDiskSpaceList",
                "SetupRemoveFromSourceList",
                "SetupRemoveInstallSectionFromDiskSpaceList",
                "SetupRemoveSectionFromDiskSpaceList",
                "SetupRenameError",
                "SetupScanFileQueue",
                "SetupSetDirectoryId",
                "SetupSetFileQueueAlternatePlatform",
                "SetupSetFileQueueFlags",
                "SetupSetPlatformPathOverride",
                "SetupSetSourceList",
                "SetupTermDefaultQueueCallback",
                "SetupTerminateFileLog",
                "SetupUninstallNewlyCopiedInfs",
                "SetupUninstallNewlyCopiedInfs",
                "SetupVerifyInfFile",
                    }; 
            UACFilesCallingApisView2[] results =
                UACFilesCallingApisView2.RetrieveUACFiles(tran, caller, admin_functions);
            // A null array ends the rule without reporting anything; an empty array is skipped by
            // the length test below, so neither case reaches SetCell.
            if (results == null)
                return;

            if (results.Length > 0)
            {
                // An empty field set for the outer cell; the reported data lives in the microcells
                // added to it.
                CellFields cell_fields = new CellFields();
                Cell prior_cell = null;

                // Five columns per reported file; version_number is the only one declared as
                // Int64.
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("filename");
                micro_cell_fields.Add("target_path");
                micro_cell_fields.Add("version");
                micro_cell_fields.Add("version_number", ValueTypeEnum.Int64);
                micro_cell_fields.Add("admin_functions");
                // A single microcell instance is filled and added for every file key, so its
                // values are overwritten on each pass.
                Microcell microcell = new Microcell(micro_cell_fields);

                // Two-level grouping: application id, then file key, then the rows for that file.
                // SortedList keeps application ids ascending and file keys in invariant-culture
                // order, which fixes the order of cells and of microcells in the report.
                SortedList<
                    int, SortedList<
                    string, List<
                    UACFilesCallingApisView2>>> resultset = new SortedList<
                        int, SortedList<
                        string, List<
                        UACFilesCallingApisView2>>>();
                foreach (UACFilesCallingApisView2 r in results)
                {
                    // Starts empty, so a file with neither an embedded nor a readable external
                    // manifest still goes through the regex tests as having no manifest text.
                    string current_manifest = "";
                    if (r._internal_manifest != null)
                        current_manifest = r._internal_manifest;
                    else
                    {
                        // The external manifest may sit in either binary column; the regular
                        // column is used when both are set.
                        byte[] big = r._external_manifest_binary;
                        if (big == null)
                            big = r._external_manifest_large_binary;
                        if (big != null)
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            // With no resolver, loading does not fetch external DTDs or entities
                            // referenced by the manifest.
                            xmlDoc.XmlResolver = null;
                            // A manifest that fails to load is ignored and current_manifest stays
                            // empty, so the file is treated as having no manifest instead of
                            // ending the rule.
                            try
                            {
                                xmlDoc.Load(new System.IO.MemoryStream(big));
                                current_manifest = xmlDoc.OuterXml;
                            }
                            catch { }
                        }
                    }
                    // Singleline lets .* span line breaks. The test succeeds when
                    // requestedExecutionLevel is followed by a level attribute equal to
                    // requireAdministrator, with or without quotes, and a later "/>". For example
                    // <requestedExecutionLevel level="requireAdministrator" uiAccess="false"/>
                    // matches, while level="asInvoker" does not.
                    Match manifest_match = uac_man_rule_regex.Match(current_manifest == null ? "" : current_manifest);
                    // The file name, description and internal name are tested for an
                    // installer-style .exe name; the product and original names are tested only
                    // for the bare words.
                    Match patch_match = patch_exe_regex.Match(r._long_filename);
                    Match desc_match = patch_exe_regex.Match(r._description == null ? "" : r._description);
                    Match int_match = patch_exe_regex.Match(r._internal == null ? "" : r._internal);
                    Match pname_match = admin_func_regex.Match(r._product_name == null ? "" : r._product_name);
                    Match oname_match = admin_func_regex.Match(r._original_name == null ? "" : r._original_name);

                    // A row is kept only when all six tests fail, meaning the manifest does not
                    // request administrator rights and none of the names look like an installer;
                    // any single match drops the row.
                    if (! manifest_match.Success && ! patch_match.Success && ! desc_match.Success && ! int_match.Success &&
                        ! pname_match.Success && ! oname_match.Success)
                    {
                        // Creates the per-application list the first time an id is seen;
                        // _application_id must have a value here because .Value is read.
                        if (! resultset.ContainsKey(r._application_id.Value))
                            resultset.Add(
                                r._application_id.Value,
                                new SortedList<string, List<UACFilesCallingApisView2>>(StringComparer.InvariantCulture));
                        SortedList<string, List<UACFilesCallingApisView2>> file_results = resultset[r._application_id.Value];
                        // Rows that share a _file_key are collected together, so several rows for
                        // one file produce a single microcell.
                        if (! file_results.ContainsKey(r._file_key))
                            file_results.Add(
                                r._file_key,
                                new List<UACFilesCallingApisView2>());
                        file_results[r._file_key].Add(r);
                        // Stores the resolved manifest text on the row; for external manifests
                        // this is the re-serialized XML.
                        r._internal_manifest = current_manifest;
                    }
                }
                // One cell is reused for every application: it is filled, written with SetCell,
                // then recycled and given the rule's RAG again.
                prior_cell = new Cell(cell_fields);
                prior_cell.RAG = base.rag;
                foreach (KeyValuePair<int, SortedList<string, List<UACFilesCallingApisView2>>> results2 in resultset)
                {
                    int application_id = results2.Key;
                    SortedList<string, List<UACFilesCallingApisView2>> results3 = results2.Value;
                    foreach (KeyValuePair<string, List<UACFilesCallingApisView2>> results4 in results3)
                    {
                        // Starts null so the first name is appended without a leading newline; for
                        // example, _fname values A, B and C become A, newline, B, newline, C.
                        string files = null;
                        foreach (UACFilesCallingApisView2 r in results4.Value)
                        {
                            if (files != null)
                                files += System.Environment.NewLine;
                            files += r._fname;
                        }
                        // The file details come from the first row of the group, which always
                        // exists because a list is created only when a row is about to be added to
                        // it.
                        microcell["filename"] = results4.Value[0]._long_filename;
                        microcell["target_path"] = results4.Value[0]._target_path;
                        microcell["version"] = results4.Value[0]._version;
                        microcell["version_number"] = results4.Value[0]._version_number;
                        microcell["admin_functions"] = files;
                        prior_cell.Add(microcell);
                    }
                    // Writes one cell per application, keyed by application id, the parent group's
                    // identifier and this rule's identifier.
                    caller.Report.SetCell(
                        tran,
                        application_id,
                        ((Identity)this.Parent).Identifier,
                        this.Identifier,
                        prior_cell, caller);
                    // Recycle runs after each SetCell, and the RAG is assigned again before the
                    // next application's microcells are added.
                    prior_cell.Recycle();
                    prior_cell.RAG = base.rag;
                }
            }
// $End   MoreCode
        }

    } // end of class W2K8R2_UAC_009
}
