/*
 * Lets the user pick which report levels and export formats to produce, writing each choice into
 * the shared ReportExtractorPassdata and, for most boxes, into the saved user settings. Each
 * checkbox's CheckedChanged handler is where the passdata gets updated. Report-level boxes add or
 * remove a ReportType in ReportLevels, and format boxes set or clear an ExportType flag in Format
 * while adjusting a running count. The constructor restores saved choices by setting Checked,
 * which runs those same handlers, so the passdata matches the boxes before the user touches
 * anything. Next then requires at least one level and one format.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Export
{
    public partial class ReportExportChooseLevelsFormat : UserControl, IWizardPage
    {
        private ReportExtractorPassdata _passdata;
        /// <summary>
        /// Number of format boxes currently checked; Next reads this instead of inspecting Format.
        /// Each format handler adds 1 on check and subtracts 1 on uncheck, so with MHT and PDF
        /// restored from settings it is 2 after construction.
        /// </summary>
        private int _numformatsselected;
        private Label lblWelcome;
        CheckBox chkOverview;
        GroupBox groupBox1;
        CheckBox chkRemActions;
        CheckBox chkRemIssues;
        Label label3;
        Label label1;
        CheckBox chkApplicationAction;
        CheckBox chkApplicationIssues;
        private CheckBox chkEstateview;
        private GroupBox groupBox2;
        private CheckBox chkFormatPDF;
        private CheckBox chkFormatExcel;
        private CheckBox chkFormatMHT;

        #region Constructor
        public ReportExportChooseLevelsFormat(ReportExtractorPassdata passdata)
        {
            InitializeComponent();
            this._passdata = passdata;

            // InitializeComponent has already wired the CheckedChanged handlers, so each value
            // that changes a box's state here fires its handler and fills _passdata and
            // _numformatsselected. A value equal to the current state fires nothing. Each handler
            // that fires also saves back the setting it was just read from.
            chkFormatMHT.Checked            = Settings.Default.RepExport_Format_MHT;
            chkFormatExcel.Checked          = Settings.Default.RepExport_Format_CSV;
            chkFormatPDF.Checked            = Settings.Default.RepExport_Format_PDF;
            chkOverview.Checked             = Settings.Default.RepExport_Level_Overview;
            chkApplicationAction.Checked    = Settings.Default.RepExport_Level_Assessment_Actions;
            chkApplicationIssues.Checked    = Settings.Default.RepExport_Level_Assessment_Issues;
            chkRemActions.Checked           = Settings.Default.RepExport_Level_Remediation_Action;
            chkRemIssues.Checked            = Settings.Default.RepExport_Level_Remediation_Issues;

        }
        #endregion


        #region Implementation of IWizardPage

        /// <summary>
        /// Report levels are checked before formats, so with neither chosen only the levels message
        /// appears. Returning false signals that this page's input is incomplete.
        /// </summary>
        public bool Next()
        {
            if (_passdata.ReportLevels.Count == 0)
            {
                MessageBox.Show("Please select one or more reports to proceed.", "No reports selected", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            if (_numformatsselected == 0)
            {
                MessageBox.Show("Please select one or more report formats to proceed.", "No formats selected",  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        public bool Previous()
        {
            return true;
        }

        public void Undo()
        {
            return;
        }

        #endregion
       
        #region Event handlers
        private void chkFormatMHT_CheckedChanged(object sender, EventArgs e)
        { 
            if (chkFormatMHT.Checked)
            {
                _passdata.Format |= ExportType.MHT;
                _numformatsselected++;
            }
            else
            {
                // XOR toggles the MHT bit, so this clears it only because the bit was set when the
                // box became checked. The CSV and PDF handlers follow the same pattern.
                _passdata.Format ^= ExportType.MHT;
                _numformatsselected--;
            }
            // Persisted on every change, including the restores done in the constructor, so the
            // next instance of this page starts with the same boxes checked.
            Settings.Default.RepExport_Format_MHT = chkFormatMHT.Checked;
            Settings.Default.Save();
        }
        
        private void chkFormatExcel_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFormatExcel.Checked)
            {
                // The Excel box maps to the CSV export type and to the RepExport_Format_CSV
                // setting.
                _passdata.Format |= ExportType.CSV;
                _numformatsselected++;
            }
            else
            {
                _passdata.Format ^= ExportType.CSV;
                _numformatsselected--;
            }
            Settings.Default.RepExport_Format_CSV = chkFormatExcel.Checked;
            Settings.Default.Save();
        }

        private void chkFormatPDF_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFormatPDF.Checked)
            {
                _passdata.Format |= ExportType.PDF;
                _numformatsselected++;
            }
            else
            {
                _passdata.Format ^= ExportType.PDF;
                _numformatsselected--;
            }
            Settings.Default.RepExport_Format_PDF = chkFormatPDF.Checked;
            Settings.Default.Save();
        }

        private void chkOverview_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOverview.Checked)
            {      
                // A checked level box adds its ReportType to ReportLevels and an unchecked one
                // removes it. Next only tests whether ReportLevels is empty, not which levels it
                // holds.
                _passdata.ReportLevels.Add(ReportType.App);
            }
            else
            {
               _passdata.ReportLevels.Remove(ReportType.App);           
            }
            Settings.Default.RepExport_Level_Overview = chkOverview.Checked;
            Settings.Default.Save();
        }

        private void chkApplicationIssues_CheckedChanged(object sender, EventArgs e)
        {
            if (chkApplicationIssues.Checked)
            {
                _passdata.ReportLevels.Add(ReportType.AppIssues);
            }
            else
            {
                _passdata.ReportLevels.Remove(ReportType.AppIssues);
            }
            Settings.Default.RepExport_Level_Assessment_Issues = chkApplicationIssues.Checked;
            Settings.Default.Save();
        }

        private void chkApplicationAction_CheckedChanged(object sender, EventArgs e)
        {
            if (chkApplicationAction.Checked)
            {
                _passdata.ReportLevels.Add(ReportType.AppAction);
            }
            else
            {
                _passdata.ReportLevels.Remove(ReportType.AppAction);
            }
            Settings.Default.RepExport_Level_Assessment_Actions = chkApplicationAction.Checked;
            Settings.Default.Save();
        }

        private void chkRemIssues_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRemIssues.Checked)
            {
                _passdata.ReportLevels.Add(ReportType.RemIssues);
            }
            else
            {
                _passdata.ReportLevels.Remove(ReportType.RemIssues);
            }
            Settings.Default.RepExport_Level_Remediation_Issues = chkRemIssues.Checked;
            Settings.Default.Save();
        }

        private void chkRemActions_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRemActions.Checked)
            {
                _passdata.ReportLevels.Add(ReportType.RemAction);
            }
            else
            {
                _passdata.ReportLevels.Remove(ReportType.RemAction);
            }
            Settings.Default.RepExport_Level_Remediation_Action = chkRemActions.Checked;
            Settings.Default.Save();
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Unlike the other level boxes, this handler neither reads nor writes Settings, so the
        /// constructor does not restore this choice. The box is placed directly on the control
        /// rather than inside groupBox1.
        /// </summary>
        private void chkEstateview_CheckedChanged(object sender, EventArgs e)
        {

            if (chkEstateview.Checked)
            {
                _passdata.ReportLevels.Add(ReportType.Estateview);
            }
            else
            {
                _passdata.ReportLevels.Remove(ReportType.Estateview);
            }
        }

    
    }
}
