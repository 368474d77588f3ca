namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    partial class DesktopSelection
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
            this.grpTarget = new System.Windows.Forms.GroupBox();
            this.flpTarget = new System.Windows.Forms.FlowLayoutPanel();
            this.chkWin732Target = new System.Windows.Forms.CheckBox();
            this.chkWin764Target = new System.Windows.Forms.CheckBox();
            this.chkWin864Target = new System.Windows.Forms.CheckBox();
            this.chkWin832Target = new System.Windows.Forms.CheckBox();
            this.grpLegacy = new System.Windows.Forms.GroupBox();
            this.flpLegacy = new System.Windows.Forms.FlowLayoutPanel();
            this.chkWin2000 = new System.Windows.Forms.CheckBox();
            this.chkWinXP = new System.Windows.Forms.CheckBox();
            this.chkVista = new System.Windows.Forms.CheckBox();
            this.chkWin7 = new System.Windows.Forms.CheckBox();
            this.chkLanguageChange = new System.Windows.Forms.CheckBox();
            this.optYes = new System.Windows.Forms.RadioButton();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.optNo = new System.Windows.Forms.RadioButton();
            this.grpTarget.SuspendLayout();
            this.flpTarget.SuspendLayout();
            this.grpLegacy.SuspendLayout();
            this.flpLegacy.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTarget
            // 
            this.grpTarget.Controls.Add(this.flpTarget);
            this.grpTarget.Location = new System.Drawing.Point(287, 82);
            this.grpTarget.Name = "grpTarget";
            this.grpTarget.Size = new System.Drawing.Size(190, 162);
            this.grpTarget.TabIndex = 1;
            this.grpTarget.TabStop = false;
            this.grpTarget.Text = "To";
            // 
            // flpTarget
            // 
            this.flpTarget.Controls.Add(this.chkWin732Target);
            this.flpTarget.Controls.Add(this.chkWin764Target);
            this.flpTarget.Controls.Add(this.chkWin832Target);
            this.flpTarget.Controls.Add(this.chkWin864Target);
            this.flpTarget.Location = new System.Drawing.Point(6, 19);
            this.flpTarget.Name = "flpTarget";
            this.flpTarget.Size = new System.Drawing.Size(178, 131);
            this.flpTarget.TabIndex = 0;
            // 
            // chkWin732Target
            // 
            this.chkWin732Target.AutoSize = true;
            this.chkWin732Target.Location = new System.Drawing.Point(3, 3);
            this.chkWin732Target.Name = "chkWin732Target";
            this.chkWin732Target.Size = new System.Drawing.Size(117, 17);
            this.chkWin732Target.TabIndex = 4;
            this.chkWin732Target.Text = "Windows 7 32-bit";
            this.chkWin732Target.UseVisualStyleBackColor = true;
            this.chkWin732Target.CheckedChanged += new System.EventHandler(this.chkWin732_CheckedChanged);
            // 
            // chkWin764Target
            // 
            this.chkWin764Target.AutoSize = true;
            this.chkWin764Target.Location = new System.Drawing.Point(3, 26);
            this.chkWin764Target.Name = "chkWin764Target";
            this.chkWin764Target.Size = new System.Drawing.Size(117, 17);
            this.chkWin764Target.TabIndex = 5;
            this.chkWin764Target.Text = "Windows 7 64-bit";
            this.chkWin764Target.UseVisualStyleBackColor = true;
            this.chkWin764Target.CheckedChanged += new System.EventHandler(this.chkWin764_CheckedChanged);
            // 
            // chkWin864Target
            // 
            this.chkWin864Target.AutoSize = true;
            this.chkWin864Target.Location = new System.Drawing.Point(3, 72);
            this.chkWin864Target.Name = "chkWin864Target";
            this.chkWin864Target.Size = new System.Drawing.Size(117, 17);
            this.chkWin864Target.TabIndex = 6;
            this.chkWin864Target.Text = "Windows 8/8.1 64-bit";
            this.chkWin864Target.UseVisualStyleBackColor = true;
            this.chkWin864Target.CheckedChanged += new System.EventHandler(this.chkWin864_CheckedChanged);
            // 
            // chkWin832Target
            // 
            this.chkWin832Target.AutoSize = true;
            this.chkWin832Target.Location = new System.Drawing.Point(3, 49);
            this.chkWin832Target.Name = "chkWin832Target";
            this.chkWin832Target.Size = new System.Drawing.Size(117, 17);
            this.chkWin832Target.TabIndex = 7;
            this.chkWin832Target.Text = "Windows 8/8.1 32-bit";
            this.chkWin832Target.UseVisualStyleBackColor = true;
            this.chkWin832Target.CheckedChanged += new System.EventHandler(this.chkWin832_CheckedChanged);
            // 
            // grpLegacy
            // 
            this.grpLegacy.Controls.Add(this.flpLegacy);
            this.grpLegacy.Location = new System.Drawing.Point(80, 82);
            this.grpLegacy.Name = "grpLegacy";
            this.grpLegacy.Size = new System.Drawing.Size(190, 162);
            this.grpLegacy.TabIndex = 2;
            this.grpLegacy.TabStop = false;
            this.grpLegacy.Text = "From";
            // 
            // flpLegacy
            // 
            this.flpLegacy.Controls.Add(this.chkWin2000);
            this.flpLegacy.Controls.Add(this.chkWinXP);
            this.flpLegacy.Controls.Add(this.chkVista);
            this.flpLegacy.Controls.Add(this.chkWin7);
            this.flpLegacy.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpLegacy.Location = new System.Drawing.Point(9, 19);
            this.flpLegacy.Name = "flpLegacy";
            this.flpLegacy.Size = new System.Drawing.Size(175, 131);
            this.flpLegacy.TabIndex = 0;
            // 
            // chkWin2000
            // 
            this.chkWin2000.AutoSize = true;
            this.chkWin2000.Location = new System.Drawing.Point(3, 3);
            this.chkWin2000.Name = "chkWin2000";
            this.chkWin2000.Size = new System.Drawing.Size(102, 17);
            this.chkWin2000.TabIndex = 3;
            this.chkWin2000.Text = "Windows 2000";
            this.chkWin2000.UseVisualStyleBackColor = true;
            this.chkWin2000.CheckedChanged += new System.EventHandler(this.chkWin2000_CheckedChanged);
            // 
            // chkWinXP
            // 
            this.chkWinXP.AutoSize = true;
            this.chkWinXP.Location = new System.Drawing.Point(3, 26);
            this.chkWinXP.Name = "chkWinXP";
            this.chkWinXP.Size = new System.Drawing.Size(90, 17);
            this.chkWinXP.TabIndex = 2;
            this.chkWinXP.Text = "Windows XP";
            this.chkWinXP.UseVisualStyleBackColor = true;
            this.chkWinXP.CheckedChanged += new System.EventHandler(this.chkWinXP_CheckedChanged);
            // 
            // chkVista
            // 
            this.chkVista.AutoSize = true;
            this.chkVista.Location = new System.Drawing.Point(3, 49);
            this.chkVista.Name = "chkVista";
            this.chkVista.Size = new System.Drawing.Size(103, 17);
            this.chkVista.TabIndex = 0;
            this.chkVista.Text = "Windows Vista";
            this.chkVista.UseVisualStyleBackColor = true;
            this.chkVista.CheckedChanged += new System.EventHandler(this.chkVista_CheckedChanged);
            // 
            // chkWin7
            // 
            this.chkWin7.AutoSize = true;
            this.chkWin7.Location = new System.Drawing.Point(3, 72);
            this.chkWin7.Name = "chkWin7";
            this.chkWin7.Size = new System.Drawing.Size(84, 17);
            this.chkWin7.TabIndex = 4;
            this.chkWin7.Text = "Windows 7";
            this.chkWin7.UseVisualStyleBackColor = true;
            this.chkWin7.CheckedChanged += new System.EventHandler(this.chkWin7_CheckedChanged);
            // 
            // chkLanguageChange
            // 
            this.chkLanguageChange.AutoSize = true;
            this.chkLanguageChange.Location = new System.Drawing.Point(80, 250);
            this.chkLanguageChange.Name = "chkLanguageChange";
            this.chkLanguageChange.Size = new System.Drawing.Size(241, 17);
            this.chkLanguageChange.TabIndex = 4;
            this.chkLanguageChange.Text = "We use English versions of Windows only";
            this.chkLanguageChange.UseVisualStyleBackColor = true;
            // 
            // optYes
            // 
            this.optYes.AutoSize = true;
            this.optYes.Location = new System.Drawing.Point(52, 31);
            this.optYes.Name = "optYes";
            this.optYes.Size = new System.Drawing.Size(367, 17);
            this.optYes.TabIndex = 5;
            this.optYes.TabStop = true;
            this.optYes.Text = "My enterprise is working on a Windows desktop migration project";
            this.optYes.UseVisualStyleBackColor = true;
            this.optYes.CheckedChanged += new System.EventHandler(this.optYes_CheckedChanged);
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(77, 58);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(423, 21);
            this.lblSubtitle.TabIndex = 6;
            this.lblSubtitle.Text = "Select the operating systems you are moving from and to:\r\n";
            // 
            // optNo
            // 
            this.optNo.AutoSize = true;
            this.optNo.Location = new System.Drawing.Point(52, 280);
            this.optNo.Name = "optNo";
            this.optNo.Size = new System.Drawing.Size(448, 17);
            this.optNo.TabIndex = 7;
            this.optNo.TabStop = true;
            this.optNo.Text = "My enterprise is not working on a Windows desktop migration project at this time";
            this.optNo.UseVisualStyleBackColor = true;
            this.optNo.CheckedChanged += new System.EventHandler(this.optNo_CheckedChanged);
            // 
            // DesktopSelection
            // 
            this.Controls.Add(this.optNo);
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.optYes);
            this.Controls.Add(this.chkLanguageChange);
            this.Controls.Add(this.grpLegacy);
            this.Controls.Add(this.grpTarget);
            this.Name = "DesktopSelection";
            this.grpTarget.ResumeLayout(false);
            this.flpTarget.ResumeLayout(false);
            this.flpTarget.PerformLayout();
            this.grpLegacy.ResumeLayout(false);
            this.flpLegacy.ResumeLayout(false);
            this.flpLegacy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpTarget;
        private System.Windows.Forms.GroupBox grpLegacy;
        private System.Windows.Forms.FlowLayoutPanel flpTarget;
        private System.Windows.Forms.CheckBox chkWin732Target;
        private System.Windows.Forms.CheckBox chkWin764Target;
        private System.Windows.Forms.FlowLayoutPanel flpLegacy;
        private System.Windows.Forms.CheckBox chkVista;
        private System.Windows.Forms.CheckBox chkWinXP;
        private System.Windows.Forms.CheckBox chkWin2000;
        private System.Windows.Forms.CheckBox chkLanguageChange;
        private System.Windows.Forms.RadioButton optYes;
        private System.Windows.Forms.Label lblSubtitle;
        private System.Windows.Forms.RadioButton optNo;
        private System.Windows.Forms.CheckBox chkWin864Target;
        private System.Windows.Forms.CheckBox chkWin832Target;
        private System.Windows.Forms.CheckBox chkWin7;
    }
}
