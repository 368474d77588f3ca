/*
 * Collects, for each application, the files and registry entries that SQL queries find on a
 * Windows Server 2008 R2 image, and adds Windows Installer fixes to them. Each rule loads its SQL
 * from an embedded resource, substitutes the application ids and OS id, and runs it through its
 * nested MyView. It then walks the rows, grouping rows that share an application id into one cell.
 * That cell goes to the report whenever the id changes, and once more after the last row.
 * W2K8R2_WRP_Common builds the fix lists: a Condition update on the Component table, or a delete
 * of a Registry table row.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;

namespace BriveTor.ASM.Win2008R2.WRP8R2
{
    /// <summary>
    /// Gives one microcell per file row, holding file name, path, version and numeric version, plus
    /// a component-condition fix when WithFixes is true.
    /// </summary>
    internal class W2K8R2_WRPF_004 : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_WRPF_004(RuleGroup rule_group) : base(rule_group) { }

        // the query of the files (the modules that take this rule for their Windows read their own)
        protected virtual string SqlResource
        {
            get { return "BriveTor.ASM.Win2008R2.WRP.WRPF_004.sql"; }
        }

        // whether the microcells carry the fixes (a module that reports the files without them says so)
        protected virtual bool WithFixes
        {
            get { return true; }
        }
        
        /// <summary>
        /// Fills one Cell object per application while walking the rows in order, recycling it
        /// between groups. A change of application id flushes the previous group, so rows for one
        /// application need to arrive together, or that application is set more than once.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] view = MyView.RetrieveCplFiles(tran, caller, SqlResource);
            // Nothing is reported for a null result, and an empty array skips the block below, so
            // no empty cell reaches the report.
            if (view == null) return;

            if (view.Length > 0)
            {
                // The cell definition has no fields; all row data lives in the microcells.
                CellFields microcell_def = new CellFields();
                Cell cell = null;

                CellFields micro_def = new CellFields();
                micro_def.Add("filename");
                micro_def.Add("path");
                micro_def.Add("version");
                // version_number is declared Int64 so it can take the long read from the query;
                // the other fields keep the default type.
                micro_def.Add("version_number", ValueTypeEnum.Int64);

                // The fix fields must be added before the Microcell is built from this definition;
                // StoreFixes below is guarded by the same test.
                if (this.WithFixes)
                    this.PrepareMicroCellFieldsForFixes(micro_def);

                // One Microcell is refilled for each row and passed to cell.Add each time.
                Microcell microcell = new Microcell(micro_def);  

                // int.MaxValue stands for "no application yet", so the first row starts a group.
                // Example: for ids 5, 5, 9, the first 5 creates the cell, the arrival of 9 sends
                // it for 5, and the call after the loop sends it for 9.
                int target_app_id = int.MaxValue;
                int current_app_id;

                foreach (MyView myview in view)
                {
                    // Every row needs an application id; Value throws InvalidOperationException on
                    // null.
                    current_app_id = myview._application_id.Value;

                    if (target_app_id != current_app_id)
                    {
                        // The previous application's cell must be sent before Recycle clears it.
                        // On the first group there is nothing to send, so the cell is created
                        // instead.
                        if (cell != null)
                            caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(microcell_def);

                        cell.Recycle(); // Reset cell properties.
                        // RAG is set again after each Recycle, since the reset clears the cell's
                        // properties.
                        cell.RAG = this.rag;

                        target_app_id = current_app_id;
                    }

                    microcell["filename"] = myview._long_filename;
                    microcell["path"] = myview._path;
                    microcell["version"] = myview._version;
                    microcell["version_number"] = myview._version_number;

                    if (this.WithFixes)
                        this.StoreFixes(microcell, W2K8R2_WRP_Common.generate_fileremove_fixes(myview._file, myview._component));

                    cell.Add(microcell);
                }

                // The loop only sends a group when the next one starts, so the last group is sent
                // here.
                caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }
        
        public string OSFamily
        {
            get { return "Windows Server 2008 R2"; }
        }
            
        private class MyView : View<MyView>
        {
            public string _file;
            public string _component;
            public string _long_filename;
            public string _version;
            public string _path;
            public int? _application_id = null;
            public long? _version_number = null;

            public MyView() { }

            /// <summary>
            /// Reads a row by position: 0 application id, 1 file key, 2 component, 3 long filename,
            /// 4 version, 5 version number, 6 path. The pre-increment makes each DBNull test and
            /// cast read the same index. The casts unbox, so values must come boxed exactly as int
            /// and long.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                view._application_id = aValues[i] == DBNull.Value ? (int?) null : (int) aValues[i];
                view._file = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._component = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._long_filename = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._version = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._version_number = aValues[++i] == DBNull.Value ? (long?) null : (long) aValues[i];
                view._path = aValues[++i] == DBNull.Value ? null : (string) aValues[i];


                return view;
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
            /// Loads the SQL text and replaces {APP_IDS} and {OS_ID} by plain text substitution, so
            /// caller.ApplicationIDs goes into the SQL as it stands.
            /// </summary>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller, string sql_resource)
            {
                // The command must exist before CommandText and CommandType are set on tran.Cmd.
                tran.CreateCommand();

                string sql_template = Resource.GetStringResource(sql_resource);
                sql_template = sql_template.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql_template = sql_template.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql_template;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                // Executes with the caller's executing callback and its poll interval.
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }


    /// <summary>
    /// Uses the same per-application grouping as W2K8R2_WRPF_004, but for registry entries:
    /// component, key, name and value, with a fix stored for every row.
    /// </summary>
    internal class W2K8R2_WRPR_001 : RulePropertiesImplementation, IImageRule
    {
        public W2K8R2_WRPR_001(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView[] view = MyView.Retrieve(tran, caller);
            if (view == null) return;

            if (view.Length > 0)
            {
                CellFields microcell_def = new CellFields();
                Cell cell = null;

                CellFields micro_def = new CellFields();
                micro_def.Add("component");
                micro_def.Add("key");
                micro_def.Add("name");
                micro_def.Add("value");

                this.PrepareMicroCellFieldsForFixes(micro_def);

                Microcell microcell = new Microcell(micro_def);  

                int target_app_id = int.MaxValue;
                int current_app_id;

                foreach (MyView myview in view)
                {
                    current_app_id = myview._application_id.Value;

                    if (target_app_id != current_app_id)
                    {
                        if (cell != null)
                            caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(microcell_def);

                        cell.Recycle(); // Reset cell properties.
                        cell.RAG = this.rag;

                        target_app_id = current_app_id;
                    }

                    microcell["component"] = myview._component;
                    microcell["key"] = myview._key;
                    microcell["name"] = myview._name;
                    microcell["value"] = myview._value;

                    // Passing true selects the Component-condition update, so _registry does not
                    // affect the fix.
                    this.StoreFixes(microcell, W2K8R2_WRP_Common.generate_regremove_fixes(myview._registry, myview._component, true));
                    
                    cell.Add(microcell);
                }

                caller.Report.SetCell(tran, target_app_id, this.Parent.Identifier, this.Identifier, cell, caller);
            }
        }

        public string OSFamily
        {
            get { return "Windows Server 2008 R2"; }
        }

        private class MyView : View<MyView>
        {
            public string _registry;
            public string _component;
            public string _key;
            public string _name;
            public string _value;
            public int? _application_id = null;

            public MyView() { }

            /// <summary>
            /// Columns by position: 0 application id, 1 registry key, 2 component, 3 key, 4 name, 5
            /// value.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView view = new MyView();

                int i = 0;

                view._application_id = aValues[i] == DBNull.Value ? (int?) null : (int) aValues[i];
                view._registry = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._component = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._key = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._name = aValues[++i] == DBNull.Value ? null : (string) aValues[i];
                view._value = aValues[++i] == DBNull.Value ? null : (string) aValues[i];

                return view;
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

            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                // Unlike W2K8R2_WRPF_004, the resource name is fixed here and cannot be
                // overridden.
                string sql_template = Resource.GetStringResource("BriveTor.ASM.Win2008R2.WRP.WRPR_001.sql");
                sql_template = sql_template.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql_template = sql_template.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql_template;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
            }
        }
    }

    /// <summary>
    /// Builds fix lists as Modification objects, each made of a query, a key record, a type and a
    /// data record.
    /// </summary>
    public class W2K8R2_WRP_Common
    {
        public static List<Modification> generate_fileremove_fixes(string file_key, string file_component)
        {
            List<Modification> fixes = new List<Modification>();

            string query;
            Record pk, data;
            Modification.TypeEnum mod_type;

            // The ? placeholder takes the component held in pk. The Update puts the fixed
            // expression in data into that component's Condition column.
            query = "SELECT `Condition`  FROM `Component` WHERE `Component`=?";
            pk = new Record(1);
            pk.SetField(0, file_component);
            data = new Record(1);
            data.SetField(0, "LanroNia_Disable AND VersionNT<600");
            mod_type = Modification.TypeEnum.Update;
            fixes.Add(new Modification(query, pk, mod_type, data));

            return fixes;
        }

        /// <summary>
        /// With reg_is_key true, returns a condition update on reg_component; with false, a delete
        /// of the Registry row reg_key. Either way the list holds one modification.
        /// </summary>
        public static List<Modification> generate_regremove_fixes(string reg_key, string reg_component, bool reg_is_key)
        {
            List<Modification> fixes = new List<Modification>();

            string query;
            Record pk, data;
            Modification.TypeEnum mod_type;

            if (reg_is_key)
            {
                query = "SELECT `Condition`  FROM `Component` WHERE `Component`=?";
                pk = new Record(1);
                pk.SetField(0, reg_component);
                data = new Record(1);
                data.SetField(0, "LanroNia_Disable AND VersionNT<600");
                mod_type = Modification.TypeEnum.Update;
                fixes.Add(new Modification(query, pk, mod_type, data));
            }
            else 
            {
                query = "SELECT `Registry`  FROM `Registry` WHERE `Registry`=?";
                pk = new Record(1);
                pk.SetField(0, reg_key);
                // A delete carries no new values, so data is null.
                data = null;
                mod_type = Modification.TypeEnum.Delete;
                fixes.Add(new Modification(query, pk, mod_type, data));
            }

            return fixes;
        }
    }
}
