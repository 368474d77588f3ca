namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    partial class ServerSelection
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpLegacy = new System.Windows.Forms.GroupBox();
            this.flpLegacy = new System.Windows.Forms.FlowLayoutPanel();
            this.chkWin2000 = new System.Windows.Forms.CheckBox();
            this.chkServer2003 = new System.Windows.Forms.CheckBox();
            this.chkServer2008 = new System.Windows.Forms.CheckBox();
            this.chkServer2008R2 = new System.Windows.Forms.CheckBox();
            this.grpTarget = new System.Windows.Forms.GroupBox();
            this.flpTarget = new System.Windows.Forms.FlowLayoutPanel();
            this.chkServer200832Target = new System.Windows.Forms.CheckBox();
            this.chkServer200864Target = new System.Windows.Forms.CheckBox();
            this.chkServer2008R2Target = new System.Windows.Forms.CheckBox();
            this.chkServer2012Target = new System.Windows.Forms.CheckBox();
            this.optYes = new System.Windows.Forms.RadioButton();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.optNo = new System.Windows.Forms.RadioButton();
            this.chkReportServerCore = new System.Windows.Forms.CheckBox();
            this.grpLegacy.SuspendLayout();
            this.flpLegacy.SuspendLayout();
            this.grpTarget.SuspendLayout();
            this.flpTarget.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLegacy
            // 
            this.grpLegacy.Controls.Add(this.flpLegacy);
            this.grpLegacy.Location = new System.Drawing.Point(80, 82);
            this.grpLegacy.Name = "grpLegacy";
            this.grpLegacy.Size = new System.Drawing.Size(190, 142);
            this.grpLegacy.TabIndex = 6;
            this.grpLegacy.TabStop = false;
            this.grpLegacy.Text = "From";
            // 
            // flpLegacy
            // 
            this.flpLegacy.Controls.Add(this.chkWin2000);
            this.flpLegacy.Controls.Add(this.chkServer2003);
            this.flpLegacy.Controls.Add(this.chkServer2008);
            this.flpLegacy.Controls.Add(this.chkServer2008R2);
            this.flpLegacy.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpLegacy.Location = new System.Drawing.Point(9, 23);
            this.flpLegacy.Name = "flpLegacy";
            this.flpLegacy.Size = new System.Drawing.Size(174, 111);
            this.flpLegacy.TabIndex = 0;
            // 
            // chkWin2000
            // 
            this.chkWin2000.AutoSize = true;
            this.chkWin2000.Location = new System.Drawing.Point(3, 3);
            this.chkWin2000.Name = "chkWin2000";
            this.chkWin2000.Size = new System.Drawing.Size(102, 17);
            this.chkWin2000.TabIndex = 9;
            this.chkWin2000.Text = "Windows 2000";
            this.chkWin2000.UseVisualStyleBackColor = true;
            this.chkWin2000.CheckedChanged += new System.EventHandler(this.chkWin2000_CheckedChanged);
            // 
            // chkServer2003
            // 
            this.chkServer2003.AutoSize = true;
            this.chkServer2003.Location = new System.Drawing.Point(3, 26);
            this.chkServer2003.Name = "chkServer2003";
            this.chkServer2003.Size = new System.Drawing.Size(136, 17);
            this.chkServer2003.TabIndex = 3;
            this.chkServer2003.Text = "Windows Server 2003";
            this.chkServer2003.UseVisualStyleBackColor = true;
            this.chkServer2003.CheckedChanged += new System.EventHandler(this.chkServer2003_CheckedChanged);
            // 
            // chkServer2008
            // 
            this.chkServer2008.AutoSize = true;
            this.chkServer2008.Location = new System.Drawing.Point(3, 49);
            this.chkServer2008.Name = "chkServer2008";
            this.chkServer2008.Size = new System.Drawing.Size(136, 17);
            this.chkServer2008.TabIndex = 1;
            this.chkServer2008.Text = "Windows Server 2008";
            this.chkServer2008.UseVisualStyleBackColor = true;
            this.chkServer2008.CheckedChanged += new System.EventHandler(this.chkServer2008_CheckedChanged);
            // 
            // chkServer2008R2
            // 
            this.chkServer2008R2.AutoSize = true;
            this.chkServer2008R2.Location = new System.Drawing.Point(3, 72);
            this.chkServer2008R2.Name = "chkServer2008R2";
            this.chkServer2008R2.Size = new System.Drawing.Size(152, 17);
            this.chkServer2008R2.TabIndex = 0;
            this.chkServer2008R2.Text = "Windows Server 2008 R2";
            this.chkServer2008R2.UseVisualStyleBackColor = true;
            this.chkServer2008R2.CheckedChanged += new System.EventHandler(this.chkServer2008R2_CheckedChanged);
            // 
            // grpTarget
            // 
            this.grpTarget.Controls.Add(this.flpTarget);
            this.grpTarget.Location = new System.Drawing.Point(287, 82);
            this.grpTarget.Name = "grpTarget";
            this.grpTarget.Size = new System.Drawing.Size(200, 142);
            this.grpTarget.TabIndex = 5;
            this.grpTarget.TabStop = false;
            this.grpTarget.Text = "To";
            // 
            // flpTarget
            // 
            this.flpTarget.Controls.Add(this.chkServer200832Target);
            this.flpTarget.Controls.Add(this.chkServer200864Target);
            this.flpTarget.Controls.Add(this.chkServer2008R2Target);
            this.flpTarget.Controls.Add(this.chkServer2012Target);
            this.flpTarget.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpTarget.Location = new System.Drawing.Point(6, 23);
            this.flpTarget.Name = "flpTarget";
            this.flpTarget.Size = new System.Drawing.Size(185, 111);
            this.flpTarget.TabIndex = 1;
            // 
            // chkServer200832Target
            // 
            this.chkServer200832Target.AutoSize = true;
            this.chkServer200832Target.Location = new System.Drawing.Point(3, 3);
            this.chkServer200832Target.Name = "chkServer200832Target";
            this.chkServer200832Target.Size = new System.Drawing.Size(169, 17);
            this.chkServer200832Target.TabIndex = 6;
            this.chkServer200832Target.Text = "Windows Server 2008 32-bit";
            this.chkServer200832Target.UseVisualStyleBackColor = true;
            this.chkServer200832Target.CheckedChanged += new System.EventHandler(this.chkServer200832Target_CheckedChanged);
            // 
            // chkServer200864Target
            // 
            this.chkServer200864Target.AutoSize = true;
            this.chkServer200864Target.Location = new System.Drawing.Point(3, 26);
            this.chkServer200864Target.Name = "chkServer200864Target";
            this.chkServer200864Target.Size = new System.Drawing.Size(169, 17);
            this.chkServer200864Target.TabIndex = 7;
            this.chkServer200864Target.Text = "Windows Server 2008 64-bit";
            this.chkServer200864Target.UseVisualStyleBackColor = true;
            this.chkServer200864Target.CheckedChanged += new System.EventHandler(this.chkServer200864Target_CheckedChanged);
            // 
            // chkServer2008R2Target
            // 
            this.chkServer2008R2Target.AutoSize = true;
            this.chkServer2008R2Target.Location = new System.Drawing.Point(3, 49);
            this.chkServer2008R2Target.Name = "chkServer2008R2Target";
            this.chkServer2008R2Target.Size = new System.Drawing.Size(152, 17);
            this.chkServer2008R2Target.TabIndex = 5;
            this.chkServer2008R2Target.Text = "Windows Server 2008 R2";
            this.chkServer2008R2Target.UseVisualStyleBackColor = true;
            this.chkServer2008R2Target.CheckedChanged += new System.EventHandler(this.chkServer2008R2Target_CheckedChanged);
            // 
            // chkServer2012Target
            // 
            this.chkServer2012Target.AutoSize = true;
            this.chkServer2012Target.Location = new System.Drawing.Point(3, 72);
            this.chkServer2012Target.Name = "chkServer2012Target";
            this.chkServer2012Target.Size = new System.Drawing.Size(160, 17);
            this.chkServer2012Target.TabIndex = 8;
            this.chkServer2012Target.Text = "Windows Server 2012/2012 R2";
            this.chkServer2012Target.UseVisualStyleBackColor = true;
            this.chkServer2012Target.CheckedChanged += new System.EventHandler(this.chkServer2012Target_CheckedChanged);
            // 
            // optYes
            // 
            this.optYes.AutoSize = true;
            this.optYes.Location = new System.Drawing.Point(52, 31);
            this.optYes.Name = "optYes";
            this.optYes.Size = new System.Drawing.Size(355, 17);
            this.optYes.TabIndex = 7;
            this.optYes.TabStop = true;
            this.optYes.Text = "My enterprise is working on a Windows server migration project";
            this.optYes.UseVisualStyleBackColor = true;
            this.optYes.CheckedChanged += new System.EventHandler(this.optYes_CheckedChanged);
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(77, 58);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(423, 21);
            this.lblSubtitle.TabIndex = 8;
            this.lblSubtitle.Text = "Select the operating systems you are moving from and to:";
            // 
            // optNo
            // 
            this.optNo.AutoSize = true;
            this.optNo.Location = new System.Drawing.Point(52, 280);
            this.optNo.Name = "optNo";
            this.optNo.Size = new System.Drawing.Size(436, 17);
            this.optNo.TabIndex = 9;
            this.optNo.TabStop = true;
            this.optNo.Text = "My enterprise is not working on a Windows server migration project at this time";
            this.optNo.UseVisualStyleBackColor = true;
            this.optNo.CheckedChanged += new System.EventHandler(this.optNo_CheckedChanged);
            // 
            // chkReportServerCore
            // 
            this.chkReportServerCore.AutoSize = true;
            this.chkReportServerCore.Location = new System.Drawing.Point(80, 230);
            this.chkReportServerCore.Name = "chkReportServerCore";
            this.chkReportServerCore.Size = new System.Drawing.Size(179, 17);
            this.chkReportServerCore.TabIndex = 8;
            this.chkReportServerCore.Text = "Report for a Server Core Build";
            this.chkReportServerCore.UseVisualStyleBackColor = true;
            // 
            // ServerSelection
            // 
            this.Controls.Add(this.optNo);
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.optYes);
            this.Controls.Add(this.chkReportServerCore);
            this.Controls.Add(this.grpLegacy);
            this.Controls.Add(this.grpTarget);
            this.Name = "ServerSelection";
            this.grpLegacy.ResumeLayout(false);
            this.flpLegacy.ResumeLayout(false);
            this.flpLegacy.PerformLayout();
            this.grpTarget.ResumeLayout(false);
            this.flpTarget.ResumeLayout(false);
            this.flpTarget.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpLegacy;
        private System.Windows.Forms.GroupBox grpTarget;
        private System.Windows.Forms.FlowLayoutPanel flpLegacy;
        private System.Windows.Forms.CheckBox chkServer2008R2;
        private System.Windows.Forms.CheckBox chkServer2008;
        private System.Windows.Forms.CheckBox chkServer2003;
        private System.Windows.Forms.FlowLayoutPanel flpTarget;
        private System.Windows.Forms.CheckBox chkServer2008R2Target;
        private System.Windows.Forms.CheckBox chkServer200832Target;
        private System.Windows.Forms.CheckBox chkServer200864Target;
        private System.Windows.Forms.RadioButton optYes;
        private System.Windows.Forms.Label lblSubtitle;
        private System.Windows.Forms.RadioButton optNo;
        private System.Windows.Forms.CheckBox chkServer2012Target;
        private System.Windows.Forms.CheckBox chkWin2000;
        private System.Windows.Forms.CheckBox chkReportServerCore;
    }
}
