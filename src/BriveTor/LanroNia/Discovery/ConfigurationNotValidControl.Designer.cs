namespace BriveTor.LanroNia.Discovery
{
    partial class ConfigurationNotValidControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationNotValidControl));
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.toolStripButtonConfiguration = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.discoveryInformation1 = new DiscoveryInformation();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonConfiguration,
            this.btnRefresh});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // toolStripButtonConfiguration
            // 
            resources.ApplyResources(this.toolStripButtonConfiguration, "toolStripButtonConfiguration");
            this.toolStripButtonConfiguration.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonConfiguration.Image = Images.cog;
            this.toolStripButtonConfiguration.Name = "toolStripButtonConfiguration";
            this.toolStripButtonConfiguration.Click += new System.EventHandler(this.buttonConfiguration_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = Images.refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // discoveryInformation1
            // 
            resources.ApplyResources(this.discoveryInformation1, "discoveryInformation1");
            this.discoveryInformation1.ActionLinkName = "Discover Applications";
            this.discoveryInformation1.ActionText = global::BriveTor.LanroNia.Discovery.Properties.Resources.strDiscoveryLinkDiscoverApplications;
            this.discoveryInformation1.HelpLinkName = "Discovery Settings";
            this.discoveryInformation1.HelpText = global::BriveTor.LanroNia.Discovery.Properties.Resources.strDiscoveryLinkDiscoverSettings;
            this.discoveryInformation1.Name = "discoveryInformation1";
            this.discoveryInformation1.SubHeadingText = global::BriveTor.LanroNia.Discovery.Properties.Resources.strDiscoveryInformationSubHeader;
            this.discoveryInformation1.TextSpaceTrim = 6;
            this.discoveryInformation1.TitleText = global::BriveTor.LanroNia.Discovery.Properties.Resources.strDiscoveryInformationHeader;
            this.discoveryInformation1.OnActionLinkClicked += new DiscoveryInformation.ActionLinkClicked(this.discoveryInformation1_OnActionLinkClicked);
            this.discoveryInformation1.OnHelpLinkClicked += new DiscoveryInformation.HelpLinkClicked(this.discoveryInformation1_OnHelpLinkClicked);
            // 
            // ConfigurationNotValidControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.discoveryInformation1);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ConfigurationNotValidControl";
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonConfiguration;
        private DiscoveryInformation discoveryInformation1;
        private System.Windows.Forms.ToolStripButton btnRefresh;
    }
}
