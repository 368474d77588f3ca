namespace ZenraDex.Pages
{
    partial class EditConfigurationPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditConfigurationPage));
            this.rdoWebsite = new System.Windows.Forms.RadioButton();
            this.rdoCredentials = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rdoWebsite
            // 
            resources.ApplyResources(this.rdoWebsite, "rdoWebsite");
            this.rdoWebsite.Name = "rdoWebsite";
            this.rdoWebsite.UseVisualStyleBackColor = true;
            // 
            // rdoCredentials
            // 
            resources.ApplyResources(this.rdoCredentials, "rdoCredentials");
            this.rdoCredentials.Checked = true;
            this.rdoCredentials.Name = "rdoCredentials";
            this.rdoCredentials.TabStop = true;
            this.rdoCredentials.UseVisualStyleBackColor = true;
            // 
            // EditConfigurationPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rdoCredentials);
            this.Controls.Add(this.rdoWebsite);
            this.Name = "EditConfigurationPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdoWebsite;
        private System.Windows.Forms.RadioButton rdoCredentials;
    }
}
