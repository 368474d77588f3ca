using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    partial class SelfProvEditorCtl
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
            this.cboProfile = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cboQuickEdit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.btnEditProfile = new Infragistics.Win.Misc.UltraButton();
            this.chkAutomatic = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkLoadInputFile = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.txtQuickEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblLaunchCommand = new Infragistics.Win.Misc.UltraLabel();
            this.txtManifestFile = new System.Windows.Forms.TextBox();
            this.lblManifest = new System.Windows.Forms.Label();
            this.btnCopyManifest = new System.Windows.Forms.Button();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.cboProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboQuickEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutomatic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoadInputFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuickEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // cboProfile
            // 
            this.cboProfile.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cboProfile.Location = new System.Drawing.Point(4, 4);
            this.cboProfile.Name = "cboProfile";
            this.cboProfile.Size = new System.Drawing.Size(266, 21);
            this.cboProfile.TabIndex = 0;
            this.cboProfile.SelectionChanged += new System.EventHandler(this.cboProfile_SelectionChanged);
            // 
            // cboQuickEdit
            // 
            this.cboQuickEdit.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cboQuickEdit.Location = new System.Drawing.Point(122, 29);
            this.cboQuickEdit.Name = "cboQuickEdit";
            this.cboQuickEdit.Size = new System.Drawing.Size(148, 21);
            this.cboQuickEdit.TabIndex = 1;
            this.cboQuickEdit.SelectionChanged += new System.EventHandler(this.cboQuickEdit_SelectionChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(4, 32);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(112, 13);
            this.ultraLabel1.TabIndex = 2;
            this.ultraLabel1.Text = "Quick Edit Parameters";
            // 
            // btnEditProfile
            // 
            this.btnEditProfile.Location = new System.Drawing.Point(276, 4);
            this.btnEditProfile.Name = "btnEditProfile";
            this.btnEditProfile.Size = new System.Drawing.Size(75, 23);
            this.btnEditProfile.TabIndex = 3;
            this.btnEditProfile.Text = "Customise";
            this.btnEditProfile.Click += new System.EventHandler(this.btnEditProfile_Click);
            // 
            // chkAutomatic
            // 
            this.chkAutomatic.Location = new System.Drawing.Point(358, 7);
            this.chkAutomatic.Name = "chkAutomatic";
            this.chkAutomatic.Size = new System.Drawing.Size(73, 17);
            this.chkAutomatic.TabIndex = 4;
            this.chkAutomatic.Text = "Automatic";
            this.chkAutomatic.Visible = false;
            this.chkAutomatic.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkLoadInputFile
            // 
            this.chkLoadInputFile.Location = new System.Drawing.Point(437, 7);
            this.chkLoadInputFile.Name = "chkLoadInputFile";
            this.chkLoadInputFile.Size = new System.Drawing.Size(92, 17);
            this.chkLoadInputFile.TabIndex = 5;
            this.chkLoadInputFile.Text = "Load input file";
            this.chkLoadInputFile.Visible = false;
            this.chkLoadInputFile.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // txtQuickEdit
            // 
            this.txtQuickEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtQuickEdit.Location = new System.Drawing.Point(276, 29);
            this.txtQuickEdit.Name = "txtQuickEdit";
            this.txtQuickEdit.Size = new System.Drawing.Size(253, 21);
            this.txtQuickEdit.TabIndex = 6;
            this.txtQuickEdit.TextChanged += new System.EventHandler(this.txtQuickEdit_TextChanged);
            // 
            // lblLaunchCommand
            // 
            this.lblLaunchCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblLaunchCommand.Location = new System.Drawing.Point(4, 56);
            this.lblLaunchCommand.Name = "lblLaunchCommand";
            this.lblLaunchCommand.Size = new System.Drawing.Size(525, 34);
            this.lblLaunchCommand.TabIndex = 7;
            // 
            // txtManifestFile
            // 
            this.txtManifestFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtManifestFile.Location = new System.Drawing.Point(122, 97);
            this.txtManifestFile.Name = "txtManifestFile";
            this.txtManifestFile.ReadOnly = true;
            this.txtManifestFile.Size = new System.Drawing.Size(171, 20);
            this.txtManifestFile.TabIndex = 8;
            // 
            // lblManifest
            // 
            this.lblManifest.AutoSize = true;
            this.lblManifest.Location = new System.Drawing.Point(4, 97);
            this.lblManifest.Name = "lblManifest";
            this.lblManifest.Size = new System.Drawing.Size(104, 13);
            this.lblManifest.TabIndex = 9;
            this.lblManifest.Text = "Client Instruction File";
            // 
            // btnCopyManifest
            // 
            this.btnCopyManifest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyManifest.Location = new System.Drawing.Point(299, 95);
            this.btnCopyManifest.Name = "btnCopyManifest";
            this.btnCopyManifest.Size = new System.Drawing.Size(75, 23);
            this.btnCopyManifest.TabIndex = 10;
            this.btnCopyManifest.Text = "Copy";
            this.btnCopyManifest.UseVisualStyleBackColor = true;
            this.btnCopyManifest.Click += new System.EventHandler(this.btnCopyManifest_Click);
            // 
            // btnShowLog
            // 
            this.btnShowLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowLog.Location = new System.Drawing.Point(380, 95);
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.Size = new System.Drawing.Size(75, 23);
            this.btnShowLog.TabIndex = 10;
            this.btnShowLog.Text = "Show Log";
            this.btnShowLog.UseVisualStyleBackColor = true;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(458, 95);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 10;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // SelfProvEditorCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnShowLog);
            this.Controls.Add(this.btnCopyManifest);
            this.Controls.Add(this.lblManifest);
            this.Controls.Add(this.txtManifestFile);
            this.Controls.Add(this.lblLaunchCommand);
            this.Controls.Add(this.txtQuickEdit);
            this.Controls.Add(this.chkLoadInputFile);
            this.Controls.Add(this.chkAutomatic);
            this.Controls.Add(this.btnEditProfile);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.cboQuickEdit);
            this.Controls.Add(this.cboProfile);
            this.Name = "SelfProvEditorCtl";
            this.Size = new System.Drawing.Size(536, 125);
            ((System.ComponentModel.ISupportInitialize)(this.cboProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboQuickEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutomatic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoadInputFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuickEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private UltraComboEditor cboProfile;
        private UltraComboEditor cboQuickEdit;
        private UltraLabel ultraLabel1;
        private UltraButton btnEditProfile;
        private UltraCheckEditor chkAutomatic;
        private UltraCheckEditor chkLoadInputFile;
        private UltraTextEditor txtQuickEdit;
        private UltraLabel lblLaunchCommand;
        private System.Windows.Forms.TextBox txtManifestFile;
        private System.Windows.Forms.Label lblManifest;
        private System.Windows.Forms.Button btnCopyManifest;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.Button btnExport;
    }
}
