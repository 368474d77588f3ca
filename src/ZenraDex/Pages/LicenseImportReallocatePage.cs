using System;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Chooses the license file of a license that was deleted from the license server, to add it again.
    /// </summary>
    public class LicenseImportReallocatePage : WizardPageBase<ConfigurationData>
    {
        private const string PAGE_NAME = "Re-import license";

        public LicenseImportReallocatePage()
            : base(PAGE_NAME, "Choose the license file to import again", "Need help?", UIHelper.HelpMapping.LicenseImportReallocatePage)
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();

            // Pre-filled from the stored filename, so returning to the page shows the earlier
            // choice.
            txtFile.Text = Data.License.LicenseFilename;
        }

        public override bool OnNext()
        {
            // File.Exists is false for an empty box too, so an empty path is reported and the
            // wizard stays on this page.
            if (!File.Exists(txtFile.Text))
            {
                Host.ShowMessage(txtFile.Text + " does not exist.");
                return false;
            }
            // The filename and action are stored only after the existence check, so a rejected
            // Next leaves Data.License unchanged.
            Data.License.LicenseFilename = txtFile.Text;
            Data.License.Action = LicenseConfig.LicensingAction.LicenseFile;
            return true;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "License files (*.lic)|*.lic|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dialog.FileName;
                }
            }
        }

        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;

        private void InitializeComponent()
        {
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFile
            // 
            this.lblFile.Location = new System.Drawing.Point(10, 14);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(80, 20);
            this.lblFile.Text = "License file:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(95, 10);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(280, 20);
            this.txtFile.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(385, 9);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(85, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // LicenseImportReallocatePage
            // 
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnBrowse);
            this.Name = "LicenseImportReallocatePage";
            this.ResumeLayout(false);
        }
    }
}
