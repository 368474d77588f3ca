namespace ZenraDex.Pages
{
    partial class UpgradeConfigurationPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeConfigurationPage));
            this.rdDatabase = new System.Windows.Forms.RadioButton();
            this.rdLicense = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rdDatabase
            // 
            resources.ApplyResources(this.rdDatabase, "rdDatabase");
            this.rdDatabase.Checked = true;
            this.rdDatabase.Name = "rdDatabase";
            this.rdDatabase.TabStop = true;
            this.rdDatabase.UseVisualStyleBackColor = true;
            // 
            // rdLicense
            // 
            resources.ApplyResources(this.rdLicense, "rdLicense");
            this.rdLicense.Name = "rdLicense";
            this.rdLicense.UseVisualStyleBackColor = true;
            // 
            // UpgradeConfigurationPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rdLicense);
            this.Controls.Add(this.rdDatabase);
            this.Name = "UpgradeConfigurationPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdDatabase;
        private System.Windows.Forms.RadioButton rdLicense;
    }
}
