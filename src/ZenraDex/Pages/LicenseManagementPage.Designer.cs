namespace ZenraDex.Pages
{
    partial class LicenseManagementPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseManagementPage));
            this.rdoActivate = new System.Windows.Forms.RadioButton();
            this.rdoAdvanced = new System.Windows.Forms.RadioButton();
            this.rdoInspect = new System.Windows.Forms.RadioButton();
            this.rdoTransfer = new System.Windows.Forms.RadioButton();
            this.rdoUpgrade = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rdoActivate
            // 
            resources.ApplyResources(this.rdoActivate, "rdoActivate");
            this.rdoActivate.Checked = true;
            this.rdoActivate.Name = "rdoActivate";
            this.rdoActivate.TabStop = true;
            this.rdoActivate.UseVisualStyleBackColor = true;
            // 
            // rdoAdvanced
            // 
            resources.ApplyResources(this.rdoAdvanced, "rdoAdvanced");
            this.rdoAdvanced.Name = "rdoAdvanced";
            this.rdoAdvanced.UseVisualStyleBackColor = true;
            // 
            // rdoInspect
            // 
            resources.ApplyResources(this.rdoInspect, "rdoInspect");
            this.rdoInspect.Name = "rdoInspect";
            this.rdoInspect.UseVisualStyleBackColor = true;
            // 
            // rdoTransfer
            // 
            resources.ApplyResources(this.rdoTransfer, "rdoTransfer");
            this.rdoTransfer.Name = "rdoTransfer";
            this.rdoTransfer.UseVisualStyleBackColor = true;
            // 
            // rdoUpgrade
            // 
            resources.ApplyResources(this.rdoUpgrade, "rdoUpgrade");
            this.rdoUpgrade.Name = "rdoUpgrade";
            this.rdoUpgrade.UseVisualStyleBackColor = true;
            // 
            // LicenseManagementPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rdoUpgrade);
            this.Controls.Add(this.rdoTransfer);
            this.Controls.Add(this.rdoInspect);
            this.Controls.Add(this.rdoAdvanced);
            this.Controls.Add(this.rdoActivate);
            this.Name = "LicenseManagementPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdoActivate;
        private System.Windows.Forms.RadioButton rdoAdvanced;
        private System.Windows.Forms.RadioButton rdoInspect;
        private System.Windows.Forms.RadioButton rdoTransfer;
        private System.Windows.Forms.RadioButton rdoUpgrade;
    }
}
