/*
 * Reports, per application, the files whose manifest asks for requireAdministrator, listing each
 * file with its name, path, version and manifest text. The nested FilesAndManifestsView runs an
 * embedded SQL resource with the requested application ids substituted in, and turns each result
 * row into an object by column position. ProcessApplications resolves each row's manifest from the
 * embedded string or from external XML bytes, and keeps only the matching rows. It streams those
 * rows into one cell, which is written with SetCell whenever the application id changes and once
 * more at the end.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common;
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
    internal class W2K8R2_UAC_013 : RulePropertiesImplementation 
    {
// $Begin MoreCode
        /// <summary>
        /// This class retrieves all files and any manifests any may be associated with them.
        /// </summary>
        private class FilesAndManifestsView : View<FilesAndManifestsView>
        {
            /// <summary>
            /// Public fields filled by ObjectFactory. Their declaration order differs from the
            /// column order (component comes before long filename in the result set); only
            /// ObjectFactory's order has to match the query.
            /// </summary>
            public System.Nullable<Int32> _application_id = null;
            public string _file_key;
            public string _long_filename;
            public string _component;
            public string _target_path;
            public string _version;
            public System.Nullable<Int64> _version_number = null;
            public string _internal_manifest;
            public string _description;
            public string _internal;
            public string _product_name;
            public string _original_name;
            public System.Nullable<Int32> _external_manifest_fileinfo_id = null;
            public byte[] _external_manifest_binary;
            public byte[] _external_manifest_large_binary;


            public FilesAndManifestsView() : base() {}

            /// <summary>
            /// Maps one result row by position, using columns 0 to 14. They hold, in order:
            /// application id, file key, component, long filename, target path, version, version
            /// number, internal manifest, description, internal, product name, original name,
            /// external manifest file info id and the two external manifest byte columns. DBNull
            /// becomes null; any other value is cast directly, so a column of another type throws
            /// InvalidCastException.
            /// </summary>
            protected static FilesAndManifestsView ObjectFactory(object[] aValues)
            {
                FilesAndManifestsView o = new FilesAndManifestsView();

                int ordinal = 0;

                // ordinal starts at 0 and every later read pre-increments it, so inserting a
                // column means shifting every following line.
                o._application_id = aValues[ordinal] == DBNull.Value ? null : (System.Nullable<Int32>)aValues[ordinal];
                o._file_key = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._component = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._long_filename = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._target_path = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._version = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._version_number = aValues[++ordinal] == DBNull.Value ? null : (System.Nullable<Int64>)aValues[ordinal];
                o._internal_manifest = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._description = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._internal = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._product_name = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._original_name = aValues[++ordinal] == DBNull.Value ? null : (string)aValues[ordinal];
                o._external_manifest_fileinfo_id = aValues[++ordinal] == DBNull.Value ? null : (System.Nullable<Int32>)aValues[ordinal];
                o._external_manifest_binary = aValues[++ordinal] == DBNull.Value ? null : (byte[])aValues[ordinal];
                o._external_manifest_large_binary = aValues[++ordinal] == DBNull.Value ? null : (byte[])aValues[ordinal];

                return o;
            }

            /// <summary>
            /// BindParams, Marshal and Unmarshal have empty bodies; the query receives its
            /// application ids through text substitution, not bound parameters.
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

            public static FilesAndManifestsView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                // The SQL text comes from an embedded resource, and {APP_IDS} is replaced with
                // caller.ApplicationIDs verbatim, so that string must already be valid SQL at that
                // position.
                string query = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_013.sql");
                query = query.Replace("{APP_IDS}", caller.ApplicationIDs);
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;
                // Runs the command with the caller's progress callback and poll interval and
                // returns the resulting array of rows.
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
// $End

        /// <summary>
        /// Creates the rule module for the given rule group.
        /// </summary>
        /// <param name="rule_group"></param>
        public W2K8R2_UAC_013(RuleGroup rule_group) : base(rule_group) {}


// $Begin MoreCode
        /// <summary>
        /// Application level report table driver.
        /// </summary>
        /// <param name="tran">Database connection and transaction context.</param>
        /// <param name="caller">Context for the methods on how to generate the report.</param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Singleline lets .* cross line breaks, and quotes around the value are optional, so
            // both level="requireAdministrator" and level='requireAdministrator' inside a
            // requestedExecutionLevel element ending in "/>" match.
            Regex uac_man_rule_regex = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            Match results;

            FilesAndManifestsView[] files = FilesAndManifestsView.RetrieveFiles(tran, caller);

            // A null result ends the rule without any SetCell; an empty array also writes nothing.
            if (files == null)
                return;
            if (files.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell prior_cell = null;

                // Five columns per file; the manifest column holds the whole resolved manifest
                // text.
                CellFields micro_cell_fields = new CellFields();
                micro_cell_fields.Add("filename");
                micro_cell_fields.Add("target_path");
                micro_cell_fields.Add("version");
                micro_cell_fields.Add("version_number", ValueTypeEnum.Int64);
                micro_cell_fields.Add("manifest");
                Microcell microcell = new Microcell(micro_cell_fields);

                // A sentinel meaning no application has been seen yet, so the first kept row
                // starts a new group.
                int current_application_id = int.MaxValue;
                foreach (FilesAndManifestsView file in files)
                {
                    // An embedded manifest is used first; otherwise the external bytes are loaded
                    // as XML with no resolver, and a load failure leaves the text empty.
                    string current_manifest = "";
                    if (file._internal_manifest != null)
                        current_manifest = file._internal_manifest;
                    else
                    {
                        byte[] big = file._external_manifest_binary;
                        if (big == null)
                            big = file._external_manifest_large_binary;
                        if (big != null)
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            try
                            {
                                // OuterXml re-serializes the loaded document, and that text is
                                // what the report shows for external manifests.
                                xmlDoc.Load(new System.IO.MemoryStream(big));
                                current_manifest = xmlDoc.OuterXml;
                            }
                            catch { }
                        }
                    }
                    results = uac_man_rule_regex.Match(current_manifest == null ? "" : current_manifest);
                    // Files without a matching manifest are skipped before grouping, so an
                    // application with no matches gets no cell.
                    if (!results.Success)
                        continue;

                    int new_application_id = file._application_id.Value;
                    // Grouping works by a change of id between consecutive kept rows, so it relies
                    // on the query returning each application's rows together. For example, ids 5,
                    // 5, 7 give two SetCell calls, while 5, 7, 5 would give three.
                    if (current_application_id != new_application_id)
                    {
                        // For the first group there is no cell yet, so one is created instead of
                        // written. For later groups, the previous application's cell is written
                        // under current_application_id before it is reused.
                        if (prior_cell != null)
                            caller.Report.SetCell(
                                tran,
                                current_application_id,
                                ((Identity)this.Parent).Identifier,
                                this.Identifier,
                                prior_cell, caller);
                        else
                            prior_cell = new Cell(cell_fields);
                        // Recycle and the RAG assignment run for both a new and a reused cell,
                        // before the group's first microcell is added.
                        prior_cell.Recycle();
                        prior_cell.RAG = base.rag;
                        current_application_id = new_application_id;
                    }
                    microcell["filename"] = file._long_filename;
                    microcell["target_path"] = file._target_path;
                    microcell["version"] = file._version;
                    microcell["version_number"] = file._version_number;
                    microcell["manifest"] = string.IsNullOrEmpty(current_manifest) ? "<File Has No Embedded Manifest>" : current_manifest;
                    prior_cell.Add(microcell);
                }

                // The last group is never followed by an id change, so it is written here;
                // prior_cell is still null only when no row matched.
                if (prior_cell != null)
                    caller.Report.SetCell(
                        tran,
                        current_application_id,
                        ((Identity)this.Parent).Identifier,
                        this.Identifier,
                        prior_cell, caller);
            }
        }
// $End

    } // end of class W2K8R2_UAC_013
}
