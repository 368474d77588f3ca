namespace XenServerVMPlugin
{
    partial class VMStateSelection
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
            this.optPoweroffsnap = new System.Windows.Forms.RadioButton();
            this.optSuspendsnap = new System.Windows.Forms.RadioButton();
            this.optRevertsnap = new System.Windows.Forms.RadioButton();
            this.optLeaverunning = new System.Windows.Forms.RadioButton();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picWaiticon = new System.Windows.Forms.PictureBox();
            this.lblSuccess = new System.Windows.Forms.Label();
            this.pnlWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // optPoweroffsnap
            // 
            this.optPoweroffsnap.AutoSize = true;
            this.optPoweroffsnap.Location = new System.Drawing.Point(46, 37);
            this.optPoweroffsnap.Name = "optPoweroffsnap";
            this.optPoweroffsnap.Size = new System.Drawing.Size(237, 17);
            this.optPoweroffsnap.TabIndex = 0;
            this.optPoweroffsnap.TabStop = true;
            this.optPoweroffsnap.Text = "Power off and take snapshot (recommended)";
            this.optPoweroffsnap.UseVisualStyleBackColor = true;
            // 
            // optSuspendsnap
            // 
            this.optSuspendsnap.AutoSize = true;
            this.optSuspendsnap.Location = new System.Drawing.Point(46, 60);
            this.optSuspendsnap.Name = "optSuspendsnap";
            this.optSuspendsnap.Size = new System.Drawing.Size(158, 17);
            this.optSuspendsnap.TabIndex = 1;
            this.optSuspendsnap.TabStop = true;
            this.optSuspendsnap.Text = "Suspend and take snapshot";
            this.optSuspendsnap.UseVisualStyleBackColor = true;
            // 
            // optRevertsnap
            // 
            this.optRevertsnap.AutoSize = true;
            this.optRevertsnap.Location = new System.Drawing.Point(46, 83);
            this.optRevertsnap.Name = "optRevertsnap";
            this.optRevertsnap.Size = new System.Drawing.Size(115, 17);
            this.optRevertsnap.TabIndex = 2;
            this.optRevertsnap.TabStop = true;
            this.optRevertsnap.Text = "Revert to snapshot";
            this.optRevertsnap.UseVisualStyleBackColor = true;
            // 
            // optLeaverunning
            // 
            this.optLeaverunning.AutoSize = true;
            this.optLeaverunning.Location = new System.Drawing.Point(46, 106);
            this.optLeaverunning.Name = "optLeaverunning";
            this.optLeaverunning.Size = new System.Drawing.Size(182, 17);
            this.optLeaverunning.TabIndex = 3;
            this.optLeaverunning.TabStop = true;
            this.optLeaverunning.Text = "Leave running, I will stop it myself";
            this.optLeaverunning.UseVisualStyleBackColor = true;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new System.Drawing.Point(214, 166);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(366, 39);
            this.pnlWait.TabIndex = 11;
            this.pnlWait.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblStatus.Location = new System.Drawing.Point(40, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(86, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Current status";
            // 
            // picWaiticon
            // 
            this.picWaiticon.Image = global::XenServerVMPlugin.Properties.Resources.loading24;
            this.picWaiticon.Location = new System.Drawing.Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new System.Drawing.Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // lblSuccess
            // 
            this.lblSuccess.AutoSize = true;
            this.lblSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSuccess.ForeColor = System.Drawing.Color.Green;
            this.lblSuccess.Location = new System.Drawing.Point(254, 208);
            this.lblSuccess.Name = "lblSuccess";
            this.lblSuccess.Size = new System.Drawing.Size(95, 13);
            this.lblSuccess.TabIndex = 12;
            this.lblSuccess.Text = "Action Success";
            this.lblSuccess.Visible = false;
            // 
            // VMStateSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSuccess);
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.optLeaverunning);
            this.Controls.Add(this.optRevertsnap);
            this.Controls.Add(this.optSuspendsnap);
            this.Controls.Add(this.optPoweroffsnap);
            this.Name = "VMStateSelection";
            this.Size = new System.Drawing.Size(657, 384);
            this.Load += new System.EventHandler(this.VMStateSelection_Load);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton optPoweroffsnap;
        private System.Windows.Forms.RadioButton optSuspendsnap;
        private System.Windows.Forms.RadioButton optRevertsnap;
        private System.Windows.Forms.RadioButton optLeaverunning;
        private System.Windows.Forms.Panel pnlWait;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picWaiticon;
        private System.Windows.Forms.Label lblSuccess;
    }
}
