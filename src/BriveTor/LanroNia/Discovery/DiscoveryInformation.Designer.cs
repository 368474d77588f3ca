namespace BriveTor.LanroNia.Discovery
{
    partial class DiscoveryInformation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoveryInformation));
            this.roundedPanel = new System.Windows.Forms.GroupBox();
            this.panelLearnMore = new System.Windows.Forms.Panel();
            this.labelLearnMore = new System.Windows.Forms.Label();
            this.actionPanel = new System.Windows.Forms.Panel();
            this.helpPanel = new System.Windows.Forms.Panel();
            this.lblMoreInfo = new System.Windows.Forms.Label();
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.lblSubHeading = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.roundedPanel.SuspendLayout();
            this.panelLearnMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            resources.ApplyResources(this.roundedPanel, "roundedPanel");
            this.roundedPanel.Controls.Add(this.panelLearnMore);
            this.roundedPanel.Controls.Add(this.lblMoreInfo);
            this.roundedPanel.Controls.Add(this.lblErrorMessage);
            this.roundedPanel.Controls.Add(this.lblSubHeading);
            this.roundedPanel.Controls.Add(this.lblHeader);
            this.roundedPanel.Controls.Add(this.pictureBox1);
            this.roundedPanel.Name = "roundedPanel";
            this.roundedPanel.TabStop = false;
            // 
            // panelLearnMore
            // 
            resources.ApplyResources(this.panelLearnMore, "panelLearnMore");
            this.panelLearnMore.Controls.Add(this.labelLearnMore);
            this.panelLearnMore.Controls.Add(this.actionPanel);
            this.panelLearnMore.Controls.Add(this.helpPanel);
            this.panelLearnMore.Name = "panelLearnMore";
            // 
            // labelLearnMore
            // 
            resources.ApplyResources(this.labelLearnMore, "labelLearnMore");
            this.labelLearnMore.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelLearnMore.Name = "labelLearnMore";
            // 
            // actionPanel
            // 
            resources.ApplyResources(this.actionPanel, "actionPanel");
            this.actionPanel.Name = "actionPanel";
            // 
            // helpPanel
            // 
            resources.ApplyResources(this.helpPanel, "helpPanel");
            this.helpPanel.Name = "helpPanel";
            // 
            // lblMoreInfo
            // 
            resources.ApplyResources(this.lblMoreInfo, "lblMoreInfo");
            this.lblMoreInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblMoreInfo.Name = "lblMoreInfo";
            // 
            // lblErrorMessage
            // 
            resources.ApplyResources(this.lblErrorMessage, "lblErrorMessage");
            this.lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMessage.Name = "lblErrorMessage";
            // 
            // lblSubHeading
            // 
            resources.ApplyResources(this.lblSubHeading, "lblSubHeading");
            this.lblSubHeading.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblSubHeading.Name = "lblSubHeading";
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblHeader.Name = "lblHeader";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Images.InfoIcon64;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // DiscoveryInformation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roundedPanel);
            this.Name = "DiscoveryInformation";
            this.roundedPanel.ResumeLayout(false);
            this.roundedPanel.PerformLayout();
            this.panelLearnMore.ResumeLayout(false);
            this.panelLearnMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox roundedPanel;
        private System.Windows.Forms.Panel panelLearnMore;
        private System.Windows.Forms.Label labelLearnMore;
        private System.Windows.Forms.Panel actionPanel;
        private System.Windows.Forms.Panel helpPanel;
        private System.Windows.Forms.Label lblMoreInfo;
        private System.Windows.Forms.Label lblErrorMessage;
        private System.Windows.Forms.Label lblSubHeading;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
