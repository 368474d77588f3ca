/*
 * Finds registry entries through an embedded SQL query for the selected applications and the
 * current image's OS, and reports them per application together with suggested installer fixes.
 * ProcessApplications calls MyView.Retrieve, which fills in the query's placeholders and turns
 * each result row into a MyView through ObjectFactory. The rows are then walked in order.
 * Consecutive rows with the same application id go into one Cell, which is handed to the report
 * whenever the id changes and once more at the end. Each row's fixes come from
 * WRP7_Common.generate_regremove_fixes, which builds Windows Installer table modifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.MSI;

namespace BriveTor.ASM.Win7Logo.WRP7
{
    /// <summary>
    /// Rule whose cell for each application lists one entry per returned row, holding its
    /// component, key, name and value plus the fixes stored with it.
    /// </summary>
    class WRP7R_001 : RulePropertiesImplementation, IImageRule
    {
        #region Constructors

        public WRP7R_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }



        #endregion

        /// <summary>
        /// Rows are grouped by comparing each application id with the previous one, so rows for one
        /// application must arrive next to each other; split rows would make SetCell run more than
        /// once for that application. For ids 5, 5, 7: the first row starts a cell for 5, the
        /// second adds to it, the third sends the cell for 5 to the report and reuses it for 7, and
        /// the SetCell after the loop sends 7.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            MyView [] results = MyView.Retrieve(tran, caller);
            // A null result or an empty array leaves the report untouched for every application.
            if (results == null) { return; }
            if (results.Length > 0)
            {
                CellFields cell_fields_1 = new CellFields();
                Cell cell = null;
                CellFields cell_fields_2 = new CellFields();
                cell_fields_2.Add("component");
                cell_fields_2.Add("key");
                cell_fields_2.Add("name");
                cell_fields_2.Add("value");
                // Runs before the Microcell is built, so the field list it receives already
                // carries whatever the fix preparation adds.
                PrepareMicroCellFieldsForFixes(cell_fields_2);
                Microcell microcell = new Microcell(cell_fields_2);
                // int.MaxValue serves as the "no application yet" marker, so the first row opens a
                // cell unless its id is int.MaxValue itself.
                int last_application_id = int.MaxValue;
                foreach (MyView result in results)
                {
                    // A row whose application id is NULL makes .Value throw
                    // InvalidOperationException.
                    int application_id = result._application_id.Value;
                    if (last_application_id != application_id)
                    {
                        // The first group creates the one Cell; each later group first sends the
                        // finished cell of the previous application, then reuses the same instance
                        // after Recycle.
                        if (cell != null) 
                        {
                            caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
                        } 
                        else
                        {
                            cell = new Cell(cell_fields_1);
                        }
                        cell.Recycle();
                        cell.RAG = RAG.Green;
                        last_application_id = application_id;
                    }

                    microcell["component"] = result._component;
                    microcell["key"] = result._key;
                    microcell["name"] = result._name;
                    microcell["value"] = result._value;

                    // Passing true selects the component-condition branch, so each row yields one
                    // update of its component's Condition rather than a deletion of its Registry
                    // row.
                    StoreFixes(microcell, WRP7_Common.generate_regremove_fixes(result._registry, result._component, true));

                    cell.Add(microcell);
                }
                // Sends the cell of the last group, which the loop itself never flushes.
                caller.Report.SetCell(tran, last_application_id, Parent.Identifier, Identifier, cell, caller);
            }
        }
        public string OSFamily { get { return "Windows 7"; } }

        private class MyView : View<MyView>
        {

            #region Columns

            public string _registry = default(string);
            public string _component = default(string);
            public string _key = default(string);
            public string _name = default(string);
            public string _value = default(string);
            public int? _application_id = default(int?);
            #endregion

            #region Constructors

            public MyView() { }

            #endregion

            #region Marshalling

            /// <summary>
            /// Reads values by position, so the query must return application id, registry,
            /// component, key, name and value in exactly this order; DBNull becomes null, and a
            /// column of another type makes the cast throw.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                int iTrav = 0;
                MyView anInstance = new MyView();
                anInstance._application_id = (aValues[iTrav] == DBNull.Value) ? default(System.Nullable<int>) : (int)aValues[iTrav]; iTrav++;
                anInstance._registry = aValues[iTrav] == DBNull.Value ? null : (string)(aValues[iTrav]); iTrav++;
                anInstance._component = aValues[iTrav] == DBNull.Value ? null : (string)(aValues[iTrav]); iTrav++;
                anInstance._key = aValues[iTrav] == DBNull.Value ? null : (string)(aValues[iTrav]); iTrav++;
                anInstance._name = aValues[iTrav] == DBNull.Value ? null : (string)(aValues[iTrav]); iTrav++;
                anInstance._value = aValues[iTrav] == DBNull.Value ? null : (string)(aValues[iTrav]); iTrav++;
                return anInstance;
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
            #endregion

            #region Static Retrieval Routines
            /// <summary>
            /// Builds the query by plain text replacement: {APP_IDS} receives caller.ApplicationIDs
            /// as it stands and {OS_ID} the current image's OS id, then runs it with the caller's
            /// executing callback and poll interval.
            /// </summary>
            public static MyView[] Retrieve(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                string command = Resource.GetStringResource("BriveTor.ASM.Win7.WRP.WRPR_001.sql");
                command = command.Replace("{APP_IDS}", caller.ApplicationIDs);
                command = command.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
                tran.Cmd.CommandText = command;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        }

    }
    /// <summary>
    /// Each method returns a list with one Modification, which locates a table row through a '?'
    /// parameter bound from field 0 of a one-field Record.
    /// </summary>
    public class WRP7_Common
    {

        public static List<Modification> generate_fileremove_fixes(string file_key, string file_component)
        {
            List<Modification> fixes = new List<Modification>();

            //component condition update
            string searchsql = "SELECT `Condition`  FROM `Component` WHERE `Component`=?";
            Record parameters = new Record(1);
            parameters.SetField(0, file_component);
            Record updatevalues = new Record(1);
            // The Component row's Condition becomes a fixed expression that combines
            // LanroNia_Disable with a VersionNT test.
            updatevalues.SetField(0, "LanroNia_Disable AND VersionNT<600");
            Modification fix1 = new Modification(searchsql, parameters, Modification.TypeEnum.UpsertIfExisting, updatevalues);
            fixes.Add(fix1);

            return fixes;
        }

        /// <summary>
        /// We can apply fixes at registry or component level.
        /// Components carry a key path so it makes more sense that if we know the registry key, we can
        /// update the component values. If we do not know it, we delete the registry key.
        /// </summary>
        public static List<Modification> generate_regremove_fixes(string reg_key, string reg_component, bool reg_is_key)
        {
            List<Modification> fixes = new List<Modification>();

            // Exactly one modification is added on either branch: true replaces the component's
            // Condition, false marks the Registry row keyed by reg_key for deletion.
            if (reg_is_key)
            {
                //component condition update
                string searchsql = "SELECT `Condition`  FROM `Component` WHERE `Component`=?";
                Record parameters = new Record(1);
                parameters.SetField(0, reg_component);
                Record updatevalues = new Record(1);
                updatevalues.SetField(0, "LanroNia_Disable AND VersionNT<600");
                Modification fix1 = new Modification(searchsql, parameters, Modification.TypeEnum.UpsertIfExisting, updatevalues);
                fixes.Add(fix1);
            }
            else
            {
                //registry delete
                string searchsql = "SELECT `Registry`  FROM `Registry` WHERE `Registry`=?";
                Record parameters = new Record(1);
                parameters.SetField(0, reg_key);
                // Deletion needs no new values, so no update record is built.
                Record updatevalues = null;
                Modification fix1 = new Modification(searchsql, parameters, Modification.TypeEnum.MarkForDeletion, updatevalues);
                fixes.Add(fix1);

            }

            return fixes;
        }

    }
}
