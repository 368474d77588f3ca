namespace ZenraDex.Pages
{
    partial class ExistingConfigurationPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExistingConfigurationPage));
            this.rdoEditConfiguration = new System.Windows.Forms.RadioButton();
            this.rdoAddWebsite = new System.Windows.Forms.RadioButton();
            this.rdoAddDatabase = new System.Windows.Forms.RadioButton();
            this.rdoAddExistingDatabase = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rdoEditConfiguration
            // 
            resources.ApplyResources(this.rdoEditConfiguration, "rdoEditConfiguration");
            this.rdoEditConfiguration.Checked = true;
            this.rdoEditConfiguration.Name = "rdoEditConfiguration";
            this.rdoEditConfiguration.TabStop = true;
            this.rdoEditConfiguration.UseVisualStyleBackColor = true;
            this.rdoEditConfiguration.CheckedChanged += new System.EventHandler(this.rdoEditConfiguration_CheckedChanged);
            // 
            // rdoAddWebsite
            // 
            resources.ApplyResources(this.rdoAddWebsite, "rdoAddWebsite");
            this.rdoAddWebsite.Name = "rdoAddWebsite";
            this.rdoAddWebsite.UseVisualStyleBackColor = true;
            this.rdoAddWebsite.CheckedChanged += new System.EventHandler(this.rdoAddWebsite_CheckedChanged);
            // 
            // rdoAddDatabase
            // 
            resources.ApplyResources(this.rdoAddDatabase, "rdoAddDatabase");
            this.rdoAddDatabase.Name = "rdoAddDatabase";
            this.rdoAddDatabase.UseVisualStyleBackColor = true;
            this.rdoAddDatabase.CheckedChanged += new System.EventHandler(this.rdoAddDatabase_CheckedChanged);
            // 
            // rdoAddExistingDatabase
            // 
            resources.ApplyResources(this.rdoAddExistingDatabase, "rdoAddExistingDatabase");
            this.rdoAddExistingDatabase.Name = "rdoAddExistingDatabase";
            this.rdoAddExistingDatabase.TabStop = true;
            this.rdoAddExistingDatabase.UseVisualStyleBackColor = true;
            this.rdoAddExistingDatabase.CheckedChanged += new System.EventHandler(this.rdoAddExistingDatabase_CheckedChanged);
            // 
            // ExistingConfigurationPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rdoAddExistingDatabase);
            this.Controls.Add(this.rdoAddDatabase);
            this.Controls.Add(this.rdoAddWebsite);
            this.Controls.Add(this.rdoEditConfiguration);
            this.Name = "ExistingConfigurationPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdoEditConfiguration;
        private System.Windows.Forms.RadioButton rdoAddWebsite;
        private System.Windows.Forms.RadioButton rdoAddDatabase;
        private System.Windows.Forms.RadioButton rdoAddExistingDatabase;
    }
}
