using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinToolTip;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    partial class DirectImportParentCtl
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectImportParentCtl));
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();

            this.picLog = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.txtPath = new Infragistics.Win.Misc.UltraLabel();
            this.txtFilename = new Infragistics.Win.Misc.UltraLabel();
            this.picStatus = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.chkSelection = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.pbDirectImport1 = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.groupCtl = new DirectImportGroupCtl();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.chkSelection)).BeginInit();
            this.SuspendLayout();
            // 
            // picLog
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.picLog.Appearance = appearance1;
            this.picLog.AutoSize = true;
            this.picLog.BackColor = System.Drawing.Color.White;
            this.picLog.BorderShadowColor = System.Drawing.Color.Empty;
            this.picLog.Image = BriveTor.ASM.Import.Controls.EditorControls.Images.document_info_16;
            this.picLog.Location = new System.Drawing.Point(984, 5);
            this.picLog.Margin = new System.Windows.Forms.Padding(0);
            this.picLog.Name = "picLog";
            this.picLog.ScaleImage = Infragistics.Win.ScaleImage.Never;
            this.picLog.Size = new System.Drawing.Size(16, 16);
            this.picLog.TabIndex = 15;
            this.picLog.Click += new System.EventHandler(this.picLog_Click);
            this.picLog.MouseHover += new System.EventHandler(this.picLog_MouseHover);
            // 
            // txtPath
            // 
            appearance9.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.WordWithLineLimit;
            appearance9.TextVAlignAsString = "Middle";
            this.txtPath.Appearance = appearance9;
            this.txtPath.Location = new System.Drawing.Point(377, 3);
            this.txtPath.Margin = new System.Windows.Forms.Padding(0);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(266, 17);
            this.txtPath.TabIndex = 12;
            this.txtPath.MouseHover += new System.EventHandler(this.txtPath_MouseHover);
            // 
            // txtFilename
            // 
            appearance10.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            appearance10.TextTrimming = Infragistics.Win.TextTrimming.WordWithLineLimit;
            appearance10.TextVAlignAsString = "Middle";
            this.txtFilename.Appearance = appearance10;
            this.txtFilename.Location = new System.Drawing.Point(99, 3);
            this.txtFilename.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(265, 17);
            this.txtFilename.TabIndex = 11;
            this.txtFilename.MouseHover += new System.EventHandler(this.txtFilename_MouseHover);
            // 
            // picStatus
            // 
            appearance11.BackColor = System.Drawing.Color.Transparent;
            this.picStatus.Appearance = appearance11;
            this.picStatus.AutoSize = true;
            this.picStatus.BorderShadowColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.picStatus.Image = BriveTor.ASM.Import.Controls.EditorControls.Images.clock;
            this.picStatus.Location = new System.Drawing.Point(53, 5);
            this.picStatus.Margin = new System.Windows.Forms.Padding(0);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(16, 16);
            this.picStatus.TabIndex = 9;
            this.picStatus.MouseHover += new System.EventHandler(this.picStatus_MouseHover);
            // 
            // chkSelection
            // 
            this.chkSelection.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkSelection.Location = new System.Drawing.Point(5, 4);
            this.chkSelection.Margin = new System.Windows.Forms.Padding(0);
            this.chkSelection.Name = "chkSelection";
            this.chkSelection.Size = new System.Drawing.Size(24, 20);
            this.chkSelection.TabIndex = 8;
            this.chkSelection.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            this.chkSelection.MouseHover += new System.EventHandler(this.chkSelection_MouseHover);
            // 
            // pbDirectImport1
            // 
            appearance7.BackColor = System.Drawing.Color.White;
            appearance7.TextHAlignAsString = "Left";
            this.pbDirectImport1.Appearance = appearance7;
            this.pbDirectImport1.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            appearance8.TextHAlignAsString = "Left";
            this.pbDirectImport1.FillAppearance = appearance8;
            this.pbDirectImport1.Location = new System.Drawing.Point(654, 5);
            this.pbDirectImport1.Margin = new System.Windows.Forms.Padding(0);
            this.pbDirectImport1.Name = "pbDirectImport1";
            this.pbDirectImport1.Size = new System.Drawing.Size(205, 17);
            this.pbDirectImport1.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Continuous;
            this.pbDirectImport1.TabIndex = 19;
            this.pbDirectImport1.Text = "[Formatted]";
            this.pbDirectImport1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.pbDirectImport1.MouseHover += new System.EventHandler(this.pbDirectImport1_MouseHover);
            // 
            // groupCtl
            // 
            this.groupCtl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.groupCtl.Group = null;
            this.groupCtl.Location = new System.Drawing.Point(865, 3);
            this.groupCtl.Margin = new System.Windows.Forms.Padding(0);
            this.groupCtl.Name = "groupCtl";
            this.groupCtl.Size = new System.Drawing.Size(94, 20);
            this.groupCtl.TabIndex = 16;
            this.groupCtl.MouseHover += new System.EventHandler(this.groupCtl_MouseHover);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // DirectImportParentCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.Controls.Add(this.pbDirectImport1);
            this.Controls.Add(this.groupCtl);
            this.Controls.Add(this.picLog);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.picStatus);
            this.Controls.Add(this.chkSelection);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DirectImportParentCtl";
            this.Size = new System.Drawing.Size(1008, 24);
            this.Load += new System.EventHandler(this.DirectImportParentCtl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DirectImportParentCtl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.chkSelection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Infragistics.Win.UltraWinEditors.UltraPictureBox picLog;
        private Infragistics.Win.Misc.UltraLabel txtPath;
        private Infragistics.Win.Misc.UltraLabel txtFilename;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox picStatus;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSelection;
        private DirectImportGroupCtl groupCtl;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pbDirectImport1;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo txtFilenameToolTip;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo txtPathToolTip;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo picStatusToolTip;
    }
}
