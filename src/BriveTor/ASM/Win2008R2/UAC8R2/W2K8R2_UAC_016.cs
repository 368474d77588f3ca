/*
 * Reports, per application, the file rows of the UAC_016 query, each row pairing a file with one
 * function name, but leaves out any file whose manifest requests requireAdministrator or whose
 * file name, description, internal name, product name or original name looks like an installer. A
 * nested view type turns query rows into objects. ProcessApplications filters them and groups
 * survivors by application id, then by file key, so each file becomes one report line listing the
 * function names from all its rows. One cell per application is passed to the report and then
 * recycled before the next application is filled.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.XPath;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    class W2K8R2_UAC_016 : RulePropertiesImplementation, IImageRule
    {
        #region Constructor
        public W2K8R2_UAC_016(RuleGroup rule_group)
            : base(rule_group)
        {

        }
        #endregion

        #region Data Access Layer
        /// <summary>
        /// One object per result row, built by ObjectFactory; several objects can share an
        /// application id and file key when the query returns several function names for one file.
        /// </summary>
        class UACFilesCallingApisExcludingOSProtectedView : View<UACFilesCallingApisExcludingOSProtectedView>
        {
            public int? _application_id = null;
            public string _file_key = null;
            public string _long_filename = null;
            public string _component = null;
            public string _target_path = null;
            public string _version = null;
            public long? _version_number = null;
            public string _fname = null;

            public string _internal_manifest = null;
            public string _description = null;
            public string _internal = null;
            public string _product_name = null;
            public string _original_name = null;
            public byte[] _external_manifest_binary = null;
            public int? _external_manifest_fileinfo_id = null;
            public byte[] _external_manifest_large_binary = null;


            #region Construction 
            #region Construction Helper Functions
            /// <summary>
            /// Fields are filled strictly in the query's column order, which differs from the
            /// declaration order: _component is read third, before _long_filename, and
            /// _external_manifest_fileinfo_id comes before the two binaries. Sixteen columns are
            /// consumed (index 0 to 15); a DBNull becomes null, and a value of another type than
            /// the cast throws InvalidCastException, so adding or reordering columns in the SQL
            /// resource means changing this sequence as well.
            /// </summary>
            protected static UACFilesCallingApisExcludingOSProtectedView ObjectFactory(object[] aValues)
            {
                // Call the bespoke constructor.
                UACFilesCallingApisExcludingOSProtectedView temp = new UACFilesCallingApisExcludingOSProtectedView();
                int ptr = 0;
                temp._application_id = aValues[ptr] != System.DBNull.Value ? (Int32?)aValues[ptr] : (Int32?)null;
                temp._file_key = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._component = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._long_filename = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._target_path = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._version = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._version_number = aValues[++ptr] != System.DBNull.Value ? (Int64?)aValues[ptr] : (Int64?)null;
                temp._fname = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._internal_manifest = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._description = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._internal = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._product_name = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._original_name = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._external_manifest_fileinfo_id = aValues[++ptr] != System.DBNull.Value ? (Int32?)aValues[ptr] : (Int32?)null;
                temp._external_manifest_binary = aValues[++ptr] == System.DBNull.Value ? null : (Byte[])aValues[ptr];
                temp._external_manifest_large_binary = aValues[++ptr] == System.DBNull.Value ? null : (Byte[])aValues[ptr];

                // Return new created object.
                return temp;
            }
            protected static void BindParams(Transaction aTran)
            { }
            #endregion
            #region ObjectMarshalling
            protected override void Marshal(Transaction aTran)
            {
            }
            protected override void Unmarshal(Transaction aTran)
            {
            }
            #endregion
            #endregion

            #region Custom Queries

            /// <summary>
            /// Loads the SQL text from an embedded resource and replaces {APP_IDS} with the
            /// caller's application id list and {OS_ID} with the current image's OS id as plain
            /// text, then runs it through the asynchronous helper with the caller's executing
            /// callback and poll interval.
            /// </summary>
            public static W2K8R2_UAC_016.UACFilesCallingApisExcludingOSProtectedView[] RetrieveUACFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sSQL = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_016.sql");

                sSQL = sSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                sSQL = sSQL.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sSQL;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return AsynchExecuteAndConstructArray(
                    tran,
                    caller.SqlExecutingCallback,
                    caller.SqlExecutingCallbackPollInterval,
                    null);
            }

            #endregion


        }
        #endregion

        #region IImageRule Members

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Regular expression to search for exe manifest "requireAdministrator"
            Regex reg_expr = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            // With Singleline, '.' also crosses line breaks, so the pattern finds a
            // requestedExecutionLevel element anywhere in the manifest whose level is
            // requireAdministrator, quoted or not, as in <requestedExecutionLevel
            // level="requireAdministrator" uiAccess="false"/>; there is no IgnoreCase, so casing
            // must match exactly, and asInvoker or highestAvailable levels do not match.
            Match result_exp1;
            // Filename pattern match patch|update|install|setup
            Regex reg_expr2 = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);

            // Other keywords used to identify a SETUP.exe, along with exe extension.
            Regex reg_expr3 = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);

            // reg_expr2 needs a keyword and a name ending in .exe: "MySetup.EXE" matches,
            // "setup.dll" and "setup.exe.config" do not. reg_expr3 needs only update, install or
            // setup anywhere and has no "patch", so "Widget Updater" matches.
            Match result_exp4;
            Match result_exp5;
            Match result_exp6;
            Match result_exp7;
            Match result_exp8;

            // Get files calling admin functions.
            UACFilesCallingApisExcludingOSProtectedView[] result_filesCallingApis = UACFilesCallingApisExcludingOSProtectedView.RetrieveUACFiles(tran, caller);
            // A null result ends the rule without reporting anything, as does an empty array
            // below.
            if (result_filesCallingApis == null)
                return;

            if (result_filesCallingApis.Length > 0)
            {
                // Create cell and constituent <microcell>s 
                CellFields cfTempCell = new CellFields();
                Cell cellData = null;

                // Columns of each report line; only version_number is declared with an explicit
                // Int64 type, matching the long? value it receives.
                CellFields cfTempData = new CellFields();
                cfTempData.Add("filename");
                cfTempData.Add("target_path");
                cfTempData.Add("version");
                cfTempData.Add("version_number", ValueTypeEnum.Int64);
                cfTempData.Add("admin_functions");
                Microcell data = new Microcell(cfTempData);
                // List of applications containing list of filekeys, containing list of file database IDs
                SortedList<int, SortedList<string, List<UACFilesCallingApisExcludingOSProtectedView>>> app_to_files = new SortedList<int, SortedList<string, List<UACFilesCallingApisExcludingOSProtectedView>>>();

                for (int ptr = 0; ptr < result_filesCallingApis.Length; ptr++)
                {
                    string manifest;
                    UACFilesCallingApisExcludingOSProtectedView instance = result_filesCallingApis[ptr];

                    #region obtain manifest from internal or external manifest - see if external version has executionLevel of 'requireAdministrator'

                    manifest = "";
                    // The internal manifest text wins; otherwise the external binary is used,
                    // falling back to the large binary; with none of them the manifest stays empty
                    // and cannot match.
                    if (instance._internal_manifest != null)
                    {
                        manifest = instance._internal_manifest;
                    }
                    else
                    {
                        byte[] binary = instance._external_manifest_binary;

                        if (binary == null)
                            binary = instance._external_manifest_large_binary;
                        if (binary != null)
                        {
                            XmlDocument doc = new XmlDocument();

                            try
                            {
                                // The bytes are parsed as XML and OuterXml gives the text for the
                                // regex; any parse failure is swallowed and leaves manifest empty,
                                // so that file just fails the manifest test and stays a candidate.
                                doc.Load(new MemoryStream(binary));
                                manifest = doc.OuterXml;
                            }
                            catch
                            {
                            }
                        }
                    }

                    result_exp1 = reg_expr.Match(manifest == null ? "" : manifest);
                    #endregion
                    #region obtain filename, description, product_name & original_name from a point of interest

                    // File name, description and internal name must look like an installer .exe
                    // name, while product and original names only need a keyword; missing optional
                    // values are matched as empty strings, which never match.
                    result_exp4 = reg_expr2.Match(instance._long_filename);
                    result_exp5 = reg_expr2.Match(instance._description == null ? "" : instance._description);
                    result_exp6 = reg_expr2.Match(instance._internal == null ? "" : instance._internal);
                    result_exp7 = reg_expr3.Match(instance._product_name == null ? "" : instance._product_name);
                    result_exp8 = reg_expr3.Match(instance._original_name == null ? "" : instance._original_name);
                    #endregion

                    // A file is kept only when all six tests fail, meaning it neither requests
                    // elevation in its manifest nor looks like an installer by any of its names.
                    if (!result_exp1.Success && !result_exp4.Success && !result_exp5.Success && !result_exp6.Success && !result_exp7.Success && !result_exp8.Success)
                    {
                        if (!app_to_files.ContainsKey(instance._application_id.Value))
                        {
                            app_to_files.Add(instance._application_id.Value, new SortedList<string, List<UACFilesCallingApisExcludingOSProtectedView>>(StringComparer.InvariantCulture));
                        }
                        SortedList<string, List<UACFilesCallingApisExcludingOSProtectedView>> file_keys = app_to_files[instance._application_id.Value];

                        if (!file_keys.ContainsKey(instance._file_key))
                        {
                            file_keys.Add(instance._file_key, new List<UACFilesCallingApisExcludingOSProtectedView>());
                        }

                        // Each row is appended under its file key, so a file returned with three
                        // function names ends up with three entries here.
                        file_keys[instance._file_key].Add(instance);

                        // Save manifest
                        instance._internal_manifest = manifest;
                    }
                }


                // Create report unique information 
                cellData = new Cell(cfTempCell);
                cellData.RAG = base.rag;
                foreach (KeyValuePair<int, SortedList<string, List<UACFilesCallingApisExcludingOSProtectedView>>> pair in app_to_files)
                {
                    int app_id = pair.Key;
                    foreach (KeyValuePair<string, List<UACFilesCallingApisExcludingOSProtectedView>> pair2 in pair.Value)
                    {
                        // Joins function names with Environment.NewLine and no leading separator:
                        // rows with A, B and C give "A", newline, "B", newline, "C".
                        string apis = null;
                        foreach (UACFilesCallingApisExcludingOSProtectedView instance in pair2.Value)
                        {
                            if (apis != null)
                                apis += Environment.NewLine;
                            apis += instance._fname;
                        }

                        // Name, path and versions come from the first row of the file key group;
                        // the other rows of that group contribute only their function names.
                        data["filename"] = pair2.Value[0]._long_filename;
                        data["target_path"] = pair2.Value[0]._target_path;
                        data["version"] = pair2.Value[0]._version;
                        data["version_number"] = pair2.Value[0]._version_number;
                        data["admin_functions"] = apis;

                        // The same Microcell object is refilled for each file key before being
                        // added to the cell.
                        cellData.Add(data);
                    }

                    // The cell is sent before Recycle empties it for reuse, and RAG is assigned
                    // again after every Recycle so the next application's cell carries the rule
                    // rating just as the first one did.
                    caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cellData, caller);
                    cellData.Recycle(); // return object to pool
                    cellData.RAG = base.rag;
                }

            }
        }

        /// <summary>
        /// Always returns the fixed family name "Windows Server 2008 R2".
        /// </summary>
        public string OSFamily
        {
            get { return "Windows Server 2008 R2"; }
        }

        #endregion

    }
}
