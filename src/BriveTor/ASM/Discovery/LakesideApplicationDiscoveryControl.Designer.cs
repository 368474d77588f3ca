namespace BriveTor.ASM.Discovery
{
    partial class LakesideApplicationDiscoveryControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.discoveredApplicationsControl = new BriveTor.LanroNia.Discovery.DiscoveredApplicationsControl();
            this.configurationNotValidControl = new BriveTor.LanroNia.Discovery.ConfigurationNotValidControl();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // discoveredApplicationsControl
            // 
            this.discoveredApplicationsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.discoveredApplicationsControl.Name = "discoveredApplicationsControl";
            this.discoveredApplicationsControl.TabIndex = 0;
            this.discoveredApplicationsControl.Visible = false;
            // 
            // configurationNotValidControl
            // 
            this.configurationNotValidControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configurationNotValidControl.Name = "configurationNotValidControl";
            this.configurationNotValidControl.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(760, 20);
            this.lblStatus.TabIndex = 2;
            // 
            // LakesideApplicationDiscoveryControl
            // 
            this.Controls.Add(this.discoveredApplicationsControl);
            this.Controls.Add(this.configurationNotValidControl);
            this.Controls.Add(this.lblStatus);
            this.Name = "LakesideApplicationDiscoveryControl";
            this.Size = new System.Drawing.Size(760, 500);
            this.ResumeLayout(false);
        }

        #endregion

        private BriveTor.LanroNia.Discovery.DiscoveredApplicationsControl discoveredApplicationsControl;
        private BriveTor.LanroNia.Discovery.ConfigurationNotValidControl configurationNotValidControl;
        private System.Windows.Forms.Label lblStatus;
    }
}
