namespace BriveTor.ASM.Analysis
{
    internal partial class AnalysisWizardPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.briveTorTitleLabel1 = new BriveTor.ASM.Common.Controls.BriveTorTitleLabel();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.txtElapsed = new System.Windows.Forms.Label();
            this.lblElapsed = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlOutput = new System.Windows.Forms.Panel();
            this.lblOutput = new System.Windows.Forms.Label();
            this.txtLog = new AnalysisLogTextBox();
            this.pnlModules = new System.Windows.Forms.Panel();
            this.moduleOverviewPanel = new BriveTor.ASM.Controls.ModuleOverviewPanel();
            this.panelStatus.SuspendLayout();
            this.pnlOutput.SuspendLayout();
            this.pnlModules.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 512);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(750, 24);
            this.progressBar.TabIndex = 30;
            // 
            // briveTorTitleLabel1
            // 
            this.briveTorTitleLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.briveTorTitleLabel1.Location = new System.Drawing.Point(0, 0);
            this.briveTorTitleLabel1.Name = "briveTorTitleLabel1";
            this.briveTorTitleLabel1.TabIndex = 36;
            this.briveTorTitleLabel1.Text = "Analysis progress";
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.txtElapsed);
            this.panelStatus.Controls.Add(this.lblElapsed);
            this.panelStatus.Controls.Add(this.txtStatus);
            this.panelStatus.Controls.Add(this.lblStatus);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatus.Location = new System.Drawing.Point(0, 477);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(750, 35);
            this.panelStatus.TabIndex = 178;
            // 
            // txtElapsed
            // 
            this.txtElapsed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtElapsed.AutoSize = true;
            this.txtElapsed.Location = new System.Drawing.Point(689, 5);
            this.txtElapsed.Name = "txtElapsed";
            this.txtElapsed.Size = new System.Drawing.Size(0, 13);
            this.txtElapsed.TabIndex = 3;
            // 
            // lblElapsed
            // 
            this.lblElapsed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblElapsed.AutoSize = true;
            this.lblElapsed.Location = new System.Drawing.Point(609, 5);
            this.lblElapsed.Name = "lblElapsed";
            this.lblElapsed.Size = new System.Drawing.Size(70, 13);
            this.lblElapsed.TabIndex = 2;
            this.lblElapsed.Text = "Elapsed time:";
            // 
            // txtStatus
            // 
            this.txtStatus.AutoSize = true;
            this.txtStatus.Location = new System.Drawing.Point(60, 5);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(0, 13);
            this.txtStatus.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(14, 5);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(40, 13);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Status:";
            // 
            // pnlOutput
            // 
            this.pnlOutput.Controls.Add(this.lblOutput);
            this.pnlOutput.Controls.Add(this.txtLog);
            this.pnlOutput.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlOutput.Location = new System.Drawing.Point(0, 311);
            this.pnlOutput.Name = "pnlOutput";
            this.pnlOutput.Size = new System.Drawing.Size(750, 166);
            this.pnlOutput.TabIndex = 179;
            // 
            // lblOutput
            // 
            this.lblOutput.AutoSize = true;
            this.lblOutput.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOutput.ForeColor = System.Drawing.Color.FromArgb(61, 57, 53);
            this.lblOutput.Location = new System.Drawing.Point(14, 5);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(31, 17);
            this.lblOutput.TabIndex = 1;
            this.lblOutput.Text = "Log";
            // 
            // txtLog
            // 
            this.txtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLog.Location = new System.Drawing.Point(17, 38);
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new System.Drawing.Size(718, 122);
            this.txtLog.TabIndex = 0;
            this.txtLog.Text = global::BriveTor.ASM.Properties.Resources.ProgramParentWindowTitle;
            // 
            // pnlModules
            // 
            this.pnlModules.Controls.Add(this.moduleOverviewPanel);
            this.pnlModules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlModules.Location = new System.Drawing.Point(0, 60);
            this.pnlModules.Name = "pnlModules";
            this.pnlModules.Size = new System.Drawing.Size(750, 251);
            this.pnlModules.TabIndex = 180;
            // 
            // moduleOverviewPanel
            // 
            this.moduleOverviewPanel.AutoScroll = true;
            this.moduleOverviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleOverviewPanel.Location = new System.Drawing.Point(0, 0);
            this.moduleOverviewPanel.Name = "moduleOverviewPanel";
            this.moduleOverviewPanel.ShowStatusMode = false;
            this.moduleOverviewPanel.Size = new System.Drawing.Size(750, 251);
            this.moduleOverviewPanel.TabIndex = 0;
            // 
            // AnalysisWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlModules);
            this.Controls.Add(this.briveTorTitleLabel1);
            this.Controls.Add(this.pnlOutput);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.progressBar);
            this.Location = new System.Drawing.Point(1, 1);
            this.Name = "AnalysisWizardPage";
            this.Size = new System.Drawing.Size(750, 536);
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.pnlOutput.ResumeLayout(false);
            this.pnlOutput.PerformLayout();
            this.pnlModules.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar;
        private BriveTor.ASM.Common.Controls.BriveTorTitleLabel briveTorTitleLabel1;
        private System.Windows.Forms.ToolStripButton btnBackToApps;
        private System.Windows.Forms.ToolStripButton btnCancel;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Panel pnlOutput;
        private System.Windows.Forms.Panel pnlModules;
        private System.Windows.Forms.Label txtElapsed;
        private System.Windows.Forms.Label lblElapsed;
        private System.Windows.Forms.Label txtStatus;
        private System.Windows.Forms.Label lblStatus;
        private AnalysisLogTextBox txtLog;
        private System.Windows.Forms.Label lblOutput;
        private BriveTor.ASM.Controls.ModuleOverviewPanel moduleOverviewPanel;
    }
}
