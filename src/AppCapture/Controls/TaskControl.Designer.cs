namespace AppCapture.Controls
{
	partial class TaskControl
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
			this.lblNumber = new System.Windows.Forms.Label();
			this.lblCommandName = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.picStatus = new System.Windows.Forms.PictureBox();
			this.picHiddenAnimatedGif = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picHiddenAnimatedGif)).BeginInit();
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.BackColor = System.Drawing.Color.Transparent;
			this.lblNumber.Font = new System.Drawing.Font("Segoe UI", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumber.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.lblNumber.Location = new System.Drawing.Point(20, 0);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(75, 75);
			this.lblNumber.TabIndex = 1;
			this.lblNumber.Text = "1";
			this.lblNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCommandName
			// 
			this.lblCommandName.AutoSize = true;
			this.lblCommandName.BackColor = System.Drawing.Color.Transparent;
			this.lblCommandName.Font = new System.Drawing.Font("Segoe UI", 7.401869F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCommandName.Location = new System.Drawing.Point(133, 23);
			this.lblCommandName.Name = "lblCommandName";
			this.lblCommandName.Size = new System.Drawing.Size(97, 13);
			this.lblCommandName.TabIndex = 2;
			this.lblCommandName.Text = "Command Name";
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription.Location = new System.Drawing.Point(133, 40);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(196, 42);
			this.lblDescription.TabIndex = 4;
			this.lblDescription.Text = "Command Description";
			// 
			// picStatus
			// 
			this.picStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picStatus.BackColor = System.Drawing.Color.Transparent;
			this.picStatus.Location = new System.Drawing.Point(474, 18);
			this.picStatus.Name = "picStatus";
			this.picStatus.Size = new System.Drawing.Size(64, 64);
			this.picStatus.TabIndex = 3;
			this.picStatus.TabStop = false;
			// 
			// picHiddenAnimatedGif
			// 
			this.picHiddenAnimatedGif.Image = Images.loading48;
			this.picHiddenAnimatedGif.Location = new System.Drawing.Point(250, 26);
			this.picHiddenAnimatedGif.Name = "picHiddenAnimatedGif";
			this.picHiddenAnimatedGif.Size = new System.Drawing.Size(48, 48);
			this.picHiddenAnimatedGif.TabIndex = 5;
			this.picHiddenAnimatedGif.TabStop = false;
			this.picHiddenAnimatedGif.Visible = false;
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// TaskControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.picHiddenAnimatedGif);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.picStatus);
			this.Controls.Add(this.lblCommandName);
			this.Controls.Add(this.lblNumber);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "TaskControl";
			this.Size = new System.Drawing.Size(549, 100);
			this.Load += new System.EventHandler(this.TaskControl_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.TaskControl_Paint);
			((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picHiddenAnimatedGif)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.Label lblCommandName;
		private System.Windows.Forms.PictureBox picStatus;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.PictureBox picHiddenAnimatedGif;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
