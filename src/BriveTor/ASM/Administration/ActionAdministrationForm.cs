/*
 * Lets a user pick one rule module and export its actions and calculator properties to an XML
 * file, or import them back. The constructor builds the controls, then InitModules fills
 * pnlModules with one radio button per module returned by ModuleFacade.GetLicensedActiveModules
 * and checks a default. Each radio's Tag holds its RuleModule, and GetSelectedModule copies that
 * into SelectedModule on start-up and on every click. The toolbar handlers read SelectedModule, so
 * it must be set before either button is used. ExportActions and ImportActions are static and take
 * module ids and flags, so they run without a form instance: each shows a file dialog, hands the
 * XML work to ModuleFacade, and reports the outcome in a popup or message box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;
using BriveTor.ASM.Common.Controls;
using Infragistics.Win.UltraWinGrid;

using BriveTor.ASM.Common.WebServices;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Common;
using BriveTor.ASM.Dialogs;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace BriveTor.ASM.Administration
{
    internal partial class ActionAdministrationForm : BaseForm
    {
        /// <summary>
        /// Set from the Tag of a radio button; the toolbar handlers dereference it without a null
        /// check.
        /// </summary>
        public RuleModule SelectedModule { get; set; }

        public ActionAdministrationForm()
            : base(HelpMapping.ActionAdministrationForm)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it fills pnlModules, which that call creates.
            InitModules();
        }

        public void InitModules()
        {
            List<RuleModule> radios = ModuleFacade.GetLicensedActiveModules(true);
            // Radios are created in the order SortModulesByGroup returns.
            List<RuleModule> sortedmods = ModuleGroupControl.SortModulesByGroup(radios);

            pnlModules.ClearControls();
            pnlModules.CreateContext(sortedmods, false, typeof(RadioButton), true);

            bool firstRadioChecked = false;
            bool win7Mod = false;

            // The first pass only looks for a radio whose Name contains "Win7Module", because the
            // second pass needs that answer before it decides which radio to check.
            foreach (Control c in pnlModules.GetContextControlEnumerator())
            {
                RadioButton r = c as RadioButton;
                if (r != null)
                    if (r.Name.Contains("Win7Module"))
                    {
                        win7Mod = true;
                    }
            }

            foreach (Control c in pnlModules.GetContextControlEnumerator())
            {
                RadioButton r = c as RadioButton;
                if (r != null)
                {
                    // Without such a radio, the first radio in enumeration order is checked and
                    // enabled and the others are left as created. With one, every radio is enabled
                    // and only names containing "Win7Module" stay checked; radios A, Win7Module, B
                    // leave only the middle one checked.
                    if (!win7Mod)
                    {
                        if (!firstRadioChecked)
                        {
                            firstRadioChecked = true;
                            r.Checked = true;
                            r.Enabled = true;
                        }
                    }
                    else
                    {
                        r.Checked = r.Name.Contains("Win7Module");
                        r.Enabled = true;
                    }
                }
                this.pnlModules.OnRadClick += new ModuleGroupControl.RadClick(pnlModules_OnRadClick);
            }
            // Seeds SelectedModule from the panel's initially checked control, so export and
            // import work before any click.
            GetSelectedModule(this.pnlModules.GetInitialCheckedControl());
        }

        private void pnlModules_OnRadClick(object sender, EventArgs e)
        {
            // Each click on a module radio replaces SelectedModule.
            GetSelectedModule(sender);
        }

        private void GetSelectedModule(object sender)
        {
            // Both casts are unchecked: a sender that is not a RadioButton, or a Tag that is not a
            // RuleModule, throws InvalidCastException, and a null Tag leaves SelectedModule null.
            SelectedModule = (RuleModule)((RadioButton)sender).Tag;
        }

        public static string[] CalcPropertyNames
        {
            get
            {
                // A new array is built on each get, so a caller can change its copy without
                // affecting later callers. tsbExport_Click passes these names to ExportActions,
                // which forwards them to ModuleFacade.ExportXML.
                string[] a ={"TePortfolio",
                     "TeCurrency",
                     "TePercentageMSIPort",
                     "TeAllocatedTime",
                     "TePercExpectedIssues",
                     "TePercExpectedExceptions",
                     "TeHourToID",
                     "TeMisc",
                     "TeSizeRemTeam",
                    "TeSizeTestingTeam",
                     "TeCostPerRemediator",
                     "TeCostPerTester",
                     "TeCostPerProjMan",
                     "TeWorkingHoursPerDay",
                     "TeDaysPerMonth",
                     "TeSimpleEasy",
                     "TeSimpleMedium",
                     "TeSimpleHard",
                     "TeNormalEasy",
                     "TeNormalMedium",
                     "TeNormalHard",
                     "TeComplexEasy",
                     "TeComplexMedium",
                     "TeComplexHard",
                     "TeSimpleTest",
                     "TeNormalTest",
                     "TeComplexTest",
                     "teClientName"
            };
                return a;
            }
        }

        public static void ExportActions(int[] selectedModules, string hint_filename, Form ParentForm, SerializationFlagsEnum flags, string[] calc_property_names)
        {
            // Remove ? : / * " < > | if they are present from the export filename
            hint_filename = Regex.Replace(hint_filename, "[?:\\/*\"<>|]", "");

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = Resources.ActionAdministrationForm_ImportActions_Connection_Configurations___xml____xml_All_files___________;
            // A hint of "Core: Rules" becomes "Core Rules", so the dialog proposes "Core
            // Rules.xml".
            saveFileDialog.FileName = hint_filename + ".xml";

            // Cancelling the dialog returns without exporting or showing any message.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The XML is built only after a file is chosen; any exception from building or
                    // writing is caught below and shown with its own message.
                    XmlNode myXml = ModuleFacade.ExportXML(selectedModules, flags, calc_property_names, false, ParentForm);

                    // Encoding.Unicode writes UTF-16 with a byte order mark. Disposing the writer
                    // flushes and closes the stream that SaveFileDialog.OpenFile created, so the
                    // file holds only this XML.
                    using (StreamWriter wr = new StreamWriter(saveFileDialog.OpenFile(), Encoding.Unicode))
                    {
                        wr.Write(myXml.OuterXml);
                    }

                    new TimedMessagePopup(Resources.ActionAdministrationForm_ExportActions_Export_Success,
                    Resources.ActionAdministrationForm_ExportActions_Exporting_of_customisations_succeeded_,4);
                }
                catch (Exception ex)
                {
                    ThemedMessageBox msg = new ThemedMessageBox(
                        Resources.ActionAdministrationForm_ExportActions_Error,         //caption
                        Resources.ActionAdministrationForm_ExportActions_Error_exporting_customisations,        //mainInstruction
                        ex.Message);           //message

                    msg.ShowDialog();
                }
            }
        }

        public static void ImportActions(int[] selectedModules, SerializationFlagsEnum flags)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Resources.ActionAdministrationForm_ImportActions_Connection_Configurations___xml____xml_All_files___________;

            // Cancelling the dialog returns without importing or showing any message.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    XmlDocument myXml = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities that the
                    // file refers to.
                    myXml.XmlResolver = null;

                    myXml.Load(openFileDialog.OpenFile());

                    // A document with no XML text is reported as an empty file and not passed to
                    // ImportXml.
                    if (myXml.OuterXml.Length > 0)
                    {
                        // ImportXml reports failure through its return value. False gives a
                        // generic failure message, while exceptions reach the catch with their own
                        // text.
                        if (ModuleFacade.ImportXml(selectedModules, myXml, flags))
                        {
                            new TimedMessagePopup(
                            Resources.ActionAdministrationForm_ImportActions_Import_Success,
                            Resources.ActionAdministrationForm_ImportActions_Importing_of_actions_succeeded_, 2);
                        }
                        else
                        {
                            ThemedMessageBox msg = new ThemedMessageBox(
                            Resources.ActionAdministrationForm_ExportActions_Error,        //caption
                            Resources.ActionAdministrationForm_ImportActions_Error_importing_actions,        //mainInstruction
                            Resources.ActionAdministrationForm_ImportActions_Action_import_failed);           //message
                            msg.ShowDialog();
                        }
                    }
                    else
                    {
                        ThemedMessageBox msg = new ThemedMessageBox(
                        Resources.ActionAdministrationForm_ExportActions_Error,        //caption
                        Resources.ActionAdministrationForm_ImportActions_Error_importing_actions,        //mainInstruction
                        Resources.ActionAdministrationForm_ImportActions_XML_file_is_empty);           //message
                        msg.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    ThemedMessageBox msg = new ThemedMessageBox(
                        Resources.ActionAdministrationForm_ExportActions_Error,        //caption
                        Resources.ActionAdministrationForm_ImportActions_Error_importing_customisations,       //mainInstruction
                       ex.Message);           //message
                    msg.ShowDialog();
                }

            }

        }

        private void tsbExport_Click(object sender, EventArgs e)
        {
            // This handler exports only the selected module, with both its actions and calculator
            // properties. For a module named Core the suggested file is "Core Module Settings
            // Export - Including Actions.xml".
            int[] selectedModules = new int[] { SelectedModule.Id };
            ExportActions(selectedModules,
                SelectedModule.Name + " Module Settings Export - Including Actions",
                this.ParentForm,
                SerializationFlagsEnum.RuleModuleActions | SerializationFlagsEnum.RuleModuleCalculatorProperties,
                CalcPropertyNames
                );
        }

        private void tsbImport_Click(object sender, EventArgs e)
        {
            int[] selectedModules = new int[] { SelectedModule.Id };
            // Import uses the same two flags as export but takes no property name list.
            ImportActions(selectedModules, SerializationFlagsEnum.RuleModuleActions | SerializationFlagsEnum.RuleModuleCalculatorProperties
                );
        }
    }
}
