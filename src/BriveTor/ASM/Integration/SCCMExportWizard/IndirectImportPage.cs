using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// An indirect import: the file of AD/ConfigMgr data that the export tool wrote elsewhere is chosen here and
    /// uploaded; the page also offers the export tool's download and shows when it and the last import were made
    /// </summary>
    public class IndirectImportPage : WizardPageBase<IntegrationImportGlobalData>
    {
        private readonly TextBox txtFile = new TextBox { Location = new Point(20, 45), Size = new Size(330, 20) };
        private readonly Button btnBrowse = new Button { Text = "Browse...", Location = new Point(360, 43), Size = new Size(75, 23) };
        private readonly LinkLabel lnkDownload = new LinkLabel { Text = "Download the export tool", Location = new Point(20, 90), Size = new Size(300, 20) };
        private readonly Label lblExportToolGenerated = new Label { Location = new Point(20, 120), Size = new Size(415, 20) };
        private readonly Label lblLastImport = new Label { Location = new Point(20, 145), Size = new Size(415, 20) };

        public IndirectImportPage()
            : base("Indirect Import", "Choose the data file that the export tool created", "Need help?", UIHelper.HelpMapping.SCCMDisconnectedImport)
        {
            Controls.Add(new Label { Text = "Data file:", Location = new Point(20, 25), Size = new Size(200, 18) });
            Controls.Add(txtFile);
            Controls.Add(btnBrowse);
            Controls.Add(lnkDownload);
            Controls.Add(lblExportToolGenerated);
            Controls.Add(lblLastImport);
            btnBrowse.Click += btnBrowse_Click;
            // The link only raises the controller's download request; if no handler is attached to
            // it, clicking does nothing.
            lnkDownload.LinkClicked += (sender, e) => ((IntegrationImportController)Host.WizardController).RequestExportDownload();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Shows when the export tool was last generated and when data was last imported
        /// </summary>
        public void DisplayLastGeneratedTimes()
        {
            // A null or empty time shows as "never".
            lblExportToolGenerated.Text = "Export tool last generated: " + (string.IsNullOrEmpty(Data.ExportToolGenTime) ? "never" : Data.ExportToolGenTime);
            lblLastImport.Text = "Data last imported: " + (string.IsNullOrEmpty(Data.IntegrationImportTime) ? "never" : Data.IntegrationImportTime);
        }

        public override void Activate()
        {
            txtFile.Text = Data.IndirectImportFileName;
            ((IntegrationImportController)Host.WizardController).RequestLatestLastGeneratedSettings();
            // These are the times Data holds now, whether or not the request above has already
            // updated them; SetLastGeneratedTimes redraws the labels when this page is current.
            DisplayLastGeneratedTimes();
            base.Activate();
        }

        public override bool OnNext()
        {
            // File.Exists is false for an empty path or a directory, so Next is refused until an
            // existing file is chosen.
            if (!File.Exists(txtFile.Text))
            {
                MessageBox.Show("Please choose the data file that the export tool created.");
                return false;
            }
            Data.IndirectImportFileName = txtFile.Text;
            // Cleared first so that the summary lists only this one task.
            Data.ImportTasksInfo.Clear();
            ImportTaskInformation info = new ImportTaskInformation();
            info.ImportSource = ImportSources.Indirect;
            info.TaskName = "Indirect Import";
            info.TaskSummary = Path.GetFileName(txtFile.Text) + " will be uploaded and imported.";
            // This is the same estimate that every task in this wizard gets; no duration is worked
            // out here.
            info.EstimatedTime = new TimeSpan(0, 0, -1);
            Data.ImportTasksInfo.Add(info);
            return true;
        }
    }
}
