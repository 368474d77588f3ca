namespace ZenraDex.Pages
{
    partial class DiagnosticsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticsPage));
            this.rdoSystemCheck = new System.Windows.Forms.RadioButton();
            this.rdoSupportInformation = new System.Windows.Forms.RadioButton();
            this.lblClientInstallation = new System.Windows.Forms.Label();
            this.lblServerInstallation = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rdoSystemCheck
            // 
            resources.ApplyResources(this.rdoSystemCheck, "rdoSystemCheck");
            this.rdoSystemCheck.Checked = true;
            this.rdoSystemCheck.Name = "rdoSystemCheck";
            this.rdoSystemCheck.TabStop = true;
            this.rdoSystemCheck.UseVisualStyleBackColor = true;
            // 
            // rdoSupportInformation
            // 
            resources.ApplyResources(this.rdoSupportInformation, "rdoSupportInformation");
            this.rdoSupportInformation.Name = "rdoSupportInformation";
            this.rdoSupportInformation.UseVisualStyleBackColor = true;
            // 
            // lblClientInstallation
            // 
            resources.ApplyResources(this.lblClientInstallation, "lblClientInstallation");
            this.lblClientInstallation.Name = "lblClientInstallation";
            // 
            // lblServerInstallation
            // 
            resources.ApplyResources(this.lblServerInstallation, "lblServerInstallation");
            this.lblServerInstallation.Name = "lblServerInstallation";
            // 
            // DiagnosticsPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblServerInstallation);
            this.Controls.Add(this.lblClientInstallation);
            this.Controls.Add(this.rdoSupportInformation);
            this.Controls.Add(this.rdoSystemCheck);
            this.Name = "DiagnosticsPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdoSystemCheck;
        private System.Windows.Forms.RadioButton rdoSupportInformation;
        private System.Windows.Forms.Label lblClientInstallation;
        private System.Windows.Forms.Label lblServerInstallation;
    }
}
