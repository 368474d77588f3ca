/*
 * Reports, per application, rows of the UAC_017 query giving a target path, a function name and a
 * registry hive and key, leaving out rows whose manifest requests requireAdministrator or whose
 * name, description, internal name, product name or original name looks like an installer.
 * ProcessApplications streams through the rows and sends the current cell to the report each time
 * the application id changes, so each application's rows are expected to arrive together. Numeric
 * hive strings are turned into root key names, and registry keys are cut at an encoded null.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    class W2K8R2_UAC_017 : RulePropertiesImplementation
    {
        #region Constructor
        public W2K8R2_UAC_017(RuleGroup rule_group)
            : base(rule_group)
        {

        }
        #endregion

        /// <summary>
        /// One object per query row, built by ObjectFactory.
        /// </summary>
        class MyView : View<MyView>
        {
            public int? _application_id = null;
            public string _target_path = null;
            public string _name = null;
            public string _hive_key = null;
            public string _reg_key = null;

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
            /// Thirteen columns are consumed (index 0 to 12) in the query's column order, with
            /// _external_manifest_fileinfo_id read before the two binaries; a DBNull becomes null,
            /// and any change to the SQL resource's column list needs the same change here.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                // Call the bespoke constructor.
                MyView temp = new MyView();
                int ptr = 0;
                temp._application_id = aValues[ptr] != System.DBNull.Value ? (Int32?)aValues[ptr] : (Int32?)null;
                temp._target_path = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._name = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._hive_key = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];
                temp._reg_key = aValues[++ptr] == System.DBNull.Value ? null : (String)aValues[ptr];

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
            /// Loads the UAC_017 SQL from an embedded resource and substitutes only {APP_IDS}, as
            /// plain text; no OS id is filled in for this query.
            /// </summary>
            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sSQL = Resource.GetStringResource("BriveTor.ASM.Win2008R2.UAC.UAC_017.sql");

                sSQL = sSQL.Replace("{APP_IDS}", caller.ApplicationIDs);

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

        /// <summary>
        /// Filters each row with the same manifest and installer-name tests as the grouped rule,
        /// then writes surviving rows straight into the open application's cell; nothing is
        /// reported for a null or empty result.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Regular expression to search for exe manifest "requireAdministrator"
            Regex reg_expr = new Regex(@".*requestedExecutionLevel\s*.*\s+level\s*=\s*[""']?requireAdministrator[""']?\s*.*/>", RegexOptions.Singleline);
            // Singleline lets '.' cross line breaks so a requestedExecutionLevel element with
            // level requireAdministrator is found anywhere in the manifest text; matching is
            // case-sensitive.
            Match result_exp1;
            // Filename pattern match patch|update|install|setup
            Regex reg_expr2 = new Regex(@"(patch|update|install|setup).*\.exe$", RegexOptions.IgnoreCase);

            // Other keywords used to identify a SETUP.exe, along with exe extension.
            Regex reg_expr3 = new Regex(@"(update|install|setup)", RegexOptions.IgnoreCase);

            // reg_expr2 needs a keyword and a name ending in .exe, reg_expr3 only a keyword;
            // "Setup.exe" matches both, "setup.dll" neither.
            Match result_exp4;
            Match result_exp5;
            Match result_exp6;
            Match result_exp7;
            Match result_exp8;

            // Get file data.
            MyView[] custom_actions = MyView.RetrieveFiles(tran, caller);
            if (custom_actions == null)
                return;

            if (custom_actions.Length > 0)
            {
                // The cell has no fields of its own; each output row is a microcell with the four
                // columns below.
                CellFields cfTempCell = new CellFields();
                Cell cellData = null;

                CellFields cfTempData = new CellFields();
                cfTempData.Add("target_path");
                cfTempData.Add("function_name");
                cfTempData.Add("hive_key");
                cfTempData.Add("registry_key");
                Microcell data = new Microcell(cfTempData);

                // int.MaxValue marks that no application is open yet, so the first surviving row
                // always starts a new cell unless its application id is itself int.MaxValue.
                int current_application_id = int.MaxValue;

                for (int ptr = 0; ptr < custom_actions.Length; ptr++)
                {
                    string manifest;
                    MyView instance = custom_actions[ptr];

                    #region obtain manifest from internal or external manifest - see if external version has executionLevel of 'requireAdministrator'

                    // Internal manifest text first, then the external binary, then the large
                    // binary; with none present the manifest stays empty and the elevation test
                    // fails.
                    manifest = "";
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
                                // A manifest that does not parse as XML is ignored and manifest
                                // stays empty, so the row remains a candidate.
                                doc.Load(new MemoryStream(binary));
                                manifest = doc.OuterXml;
                            }
                            catch
                            {
                            }
                        }
                    }

                    result_exp1 = reg_expr.Match(manifest);
                    #endregion
                    #region obtain filename, description, product_name & original_name from a point of interest

                    // _name is tested like a file name, needing a keyword and a trailing .exe;
                    // missing description, internal, product and original names become empty
                    // strings, which never match.
                    result_exp4 = reg_expr2.Match(instance._name);
                    result_exp5 = reg_expr2.Match(instance._description == null ? "" : instance._description);
                    result_exp6 = reg_expr2.Match(instance._internal == null ? "" : instance._internal);
                    result_exp7 = reg_expr3.Match(instance._product_name == null ? "" : instance._product_name);
                    result_exp8 = reg_expr3.Match(instance._original_name == null ? "" : instance._original_name);
                    #endregion

                    if (!result_exp1.Success && !result_exp4.Success && !result_exp5.Success && !result_exp6.Success && !result_exp7.Success && !result_exp8.Success)
                    {
                        // Trace for surviving rows of applications 5, 5, 7: the first row creates
                        // the cell and opens 5, the second just adds, the third sends the cell for
                        // 5, recycles it and opens 7, and the final check after the loop sends 7.
                        // Rows of one application that are not adjacent lead to several SetCell
                        // calls for it.
                        int id = instance._application_id.Value;
                        if (current_application_id != id)
                        {
                            if (cellData != null)
                            {
                                caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cellData, caller);
                            }
                            else
                            {
                                cellData = new Cell(cfTempCell); // get cell from memory pool
                            }
                            // Recycle runs on the freshly created cell too, and RAG is set after
                            // it, so every newly opened application's cell starts empty and
                            // carries the rule rating.
                            cellData.Recycle(); // return object to pool
                            cellData.RAG = base.rag;
                            current_application_id = id;
                        }

                        data["target_path"] = instance._target_path;

                        // Map integer value of hive to the corresponding hive root name
                        switch (instance._hive_key)
                        {
                            // Only these three hive strings are accepted; any other value,
                            // including null, reaches default and throws NotSupportedException,
                            // ending the method without sending the open cell.
                            case "2147483648": data["hive_key"] = "HKEY_CLASSES_ROOT"; break;
                            case "2147483650": data["hive_key"] = "HKEY_LOCAL_MACHINE"; break;
                            case "2147483653": data["hive_key"] = "HKEY_CURRENT_CONFIG"; break;
                            default: throw new NotSupportedException("Hive not found");
                        }

                        // The function name shown is the same _name that was tested against the
                        // installer pattern above.
                        data["function_name"] = instance._name;

                        // Everything from the first "&#x00;" onward is dropped: "abc&#x00;def"
                        // becomes "abc"; a key without it is kept whole.
                        string buffer = instance._reg_key;
                        if (buffer.Contains("&#x00;"))
                        {
                            buffer = buffer.Remove(buffer.IndexOf("&#x00;"));
                        }
                        data["registry_key"] = buffer;

                        // The same Microcell is refilled for each row before being added to the
                        // open cell.
                        cellData.Add(data);
                    }
                }

                // Sends the last open application's cell; cellData is still null when no row
                // survived the filter, and then nothing is sent.
                if (cellData != null && cellData.MicrocellCount > 0)
                {
                    caller.Report.SetCell(tran, current_application_id, Parent.Identifier, Identifier, cellData, caller);
                }
            }
        }
    }
}
