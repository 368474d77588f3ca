namespace AppCapture.Controls
{
	partial class LogPanelControl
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
			this.components = new System.ComponentModel.Container();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolLblLogs = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.btnLogExpand = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolLblLogs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnLogExpand)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.toolLblLogs);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(35, 401);
			this.toolStripContainer1.Location = new System.Drawing.Point(3, 56);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(35, 426);
			this.toolStripContainer1.TabIndex = 4;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolLblLogs
			// 
			this.toolLblLogs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.toolLblLogs.Dock = System.Windows.Forms.DockStyle.None;
			this.toolLblLogs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabel1});
			this.toolLblLogs.Location = new System.Drawing.Point(0, 0);
			this.toolLblLogs.Name = "toolLblLogs";
			this.toolLblLogs.Size = new System.Drawing.Size(29, 121);
			this.toolLblLogs.TabIndex = 1;
			this.toolLblLogs.Text = "Progress and Logs";
			this.toolLblLogs.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(17, 118);
			this.toolStripLabel1.Text = "Progress and Logs";
			// 
			// btnLogExpand
			// 
			this.btnLogExpand.Image = Images.actions_expand_lr_open_on;
			this.btnLogExpand.Location = new System.Drawing.Point(3, 3);
			this.btnLogExpand.Name = "btnLogExpand";
			this.btnLogExpand.Size = new System.Drawing.Size(35, 47);
			this.btnLogExpand.TabIndex = 3;
			this.btnLogExpand.TabStop = false;
			this.toolTip1.SetToolTip(this.btnLogExpand, "Expand");
			this.btnLogExpand.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.btnLogExpand.Click += new System.EventHandler(this.pictureBox1_Click);
			this.btnLogExpand.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
			// 
			// LogPanelControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.btnLogExpand);
			this.Name = "LogPanelControl";
			this.Size = new System.Drawing.Size(150, 482);
			this.Load += new System.EventHandler(this.LogPanelControl_Load);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolLblLogs.ResumeLayout(false);
			this.toolLblLogs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnLogExpand)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolLblLogs;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.PictureBox btnLogExpand;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
