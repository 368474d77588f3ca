/*
 * Wizard page where the user picks which report levels and which output formats a batch export
 * produces, writing each choice both into the shared BatchExportGlobalData and into persisted user
 * settings. Activate copies the saved settings onto the check boxes, and each check box's
 * CheckedChanged handler then adds or removes a ReportType in Data.ReportLevels, or sets or clears
 * an ExportType flag in Data.Format, and saves the setting at once. OnNext refuses to advance
 * until at least one level and one format are chosen.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Properties;
using System.Windows.Forms;

namespace BriveTor.ASM.Export
{
    using Settings = BriveTor.ASM.Properties.Settings;

    public partial class BatchExportLevelsSelectionPage : WizardPageBase
    {
        /// <summary>
        /// Hides the base Data with the export wizard's typed data; the cast throws if the wizard
        /// holds data of another type.
        /// </summary>
        new protected BatchExportGlobalData Data
        {
            get { return (BatchExportGlobalData)base.Data; }
            set { base.Data = value; }
        }

        public BatchExportLevelsSelectionPage()
            : 
            base(Resources.SelectReportLevels, Resources.PleaseSelectReportLevels, Resources.LearnAboutReportExport, UIHelper.HelpMapping.dbAnalysisWizardBatchExportPage3)
        {
            InitializeComponent();
        }       

        public override void Activate()
        {
            // Assigning a Checked value that differs from the current one raises CheckedChanged,
            // so these assignments also push the saved choices into Data through the handlers
            // below.
            chkFormatMHT.Checked = Settings.Default.RepExport_Format_MHT;
            chkFormatExcel.Checked = Settings.Default.RepExport_Format_CSV;
            chkFormatPDF.Checked = Settings.Default.RepExport_Format_PDF;

            chkOverview.Checked = Settings.Default.RepExport_Level_Overview;
            chkApplicationAction.Checked = Settings.Default.RepExport_Level_Assessment_Actions;            
            chkApplicationIssues.Checked = Settings.Default.RepExport_Level_Assessment_Issues;            
            chkRemActions.Checked = Settings.Default.RepExport_Level_Remediation_Action;            
            chkRemIssues.Checked = Settings.Default.RepExport_Level_Remediation_Issues;

            base.Activate();
        }

        public override bool OnNext()
        {
            // Levels are checked first, so when neither levels nor formats are selected only the
            // report-level message is shown.
            if (Data.ReportLevels.Count == 0)
            {
                MessageBox.Show(Resources.PleaseSelectOneOrMoreReports, Resources.NoReportsSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The format handlers build Format as a combination of bit flags; None means no format
            // bit is set.
            if (Data.Format == ExportType.None)
            {
                MessageBox.Show(Resources.PleaseSelectOneOrMoreFormats, Resources.NoFormatsSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each level handler mirrors one check box: checked adds its ReportType to
        /// Data.ReportLevels, unchecked removes it, and the new state is saved to settings
        /// immediately so the next Activate restores it.
        /// </summary>
        private void chkOverview_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOverview.Checked) { Data.ReportLevels.Add(ReportType.OverviewSummary); } 
            else { Data.ReportLevels.Remove(ReportType.OverviewSummary); }

            Settings.Default.RepExport_Level_Overview = chkOverview.Checked;
            Settings.Default.Save();
        }
       
        private void chkApplicationIssues_CheckedChanged(object sender, EventArgs e)
        {
            if (chkApplicationIssues.Checked) { Data.ReportLevels.Add(ReportType.AssessmentIssues); } 
            else { Data.ReportLevels.Remove(ReportType.AssessmentIssues); }

            Settings.Default.RepExport_Level_Assessment_Issues = chkApplicationIssues.Checked;
            Settings.Default.Save();
        }

        private void chkApplicationAction_CheckedChanged(object sender, EventArgs e)
        {
            if (chkApplicationAction.Checked) { Data.ReportLevels.Add(ReportType.AssessmentAction); } 
            else { Data.ReportLevels.Remove(ReportType.AssessmentAction); }

            Settings.Default.RepExport_Level_Assessment_Actions = chkApplicationAction.Checked;
            Settings.Default.Save();

        }

        private void chkRemIssues_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRemIssues.Checked) { Data.ReportLevels.Add(ReportType.RemediationIssues); } 
            else { Data.ReportLevels.Remove(ReportType.RemediationIssues); }

            Settings.Default.RepExport_Level_Remediation_Issues = chkRemIssues.Checked;
            Settings.Default.Save();
        }

        private void chkRemActions_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRemActions.Checked) { Data.ReportLevels.Add(ReportType.RemediationAction); } 
            else { Data.ReportLevels.Remove(ReportType.RemediationAction); }

            Settings.Default.RepExport_Level_Remediation_Action = chkRemActions.Checked;
            Settings.Default.Save();
        }

        private void chkFormatMHT_CheckedChanged(object sender, EventArgs e)
        {
            // Format handlers keep one bit per check box in Data.Format: checking ORs the flag in,
            // and unchecking XORs it out, which clears it when the checked branch had set it. For
            // example, with MHT and PDF checked the value is MHT|PDF, and unchecking PDF leaves
            // MHT.
            if (chkFormatMHT.Checked) { Data.Format |= ExportType.MHT; } 
            else { Data.Format ^= ExportType.MHT; }

            Settings.Default.RepExport_Format_MHT = chkFormatMHT.Checked;
            Settings.Default.Save();
        }        

        private void chkFormatExcel_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFormatExcel.Checked) { Data.Format |= ExportType.Excel; } 
            else { Data.Format ^= ExportType.Excel; }

            // The Excel check box is stored under the CSV setting name.
            Settings.Default.RepExport_Format_CSV = chkFormatExcel.Checked;
            Settings.Default.Save();
        }

        private void chkFormatPDF_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFormatPDF.Checked) { Data.Format |= ExportType.PDF; } 
            else { Data.Format ^= ExportType.PDF; }

            Settings.Default.RepExport_Format_PDF = chkFormatPDF.Checked;
            Settings.Default.Save();
        }
    }
}
