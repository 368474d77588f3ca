namespace ASM_TestLicenseGui
{
    partial class LicenseUpgradeControl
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
            this.cboLicenseServer = new System.Windows.Forms.ComboBox();
            this.lblLicenseServer = new System.Windows.Forms.Label();
            this.lvLicenses = new System.Windows.Forms.ListView();
            this.colLicenseId = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colServerVersion = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colClientDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colClientId = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colStatus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.rtbLicenseCodes = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rtbUpgradeXml = new System.Windows.Forms.RichTextBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboLicenseServer
            // 
            this.cboLicenseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLicenseServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLicenseServer.FormattingEnabled = true;
            this.cboLicenseServer.Location = new System.Drawing.Point(104, 6);
            this.cboLicenseServer.Name = "cboLicenseServer";
            this.cboLicenseServer.Size = new System.Drawing.Size(577, 21);
            this.cboLicenseServer.TabIndex = 1;
            this.cboLicenseServer.SelectedIndexChanged += new System.EventHandler(this.cboLicenseServer_SelectedIndexChanged);
            // 
            // lblLicenseServer
            // 
            this.lblLicenseServer.AutoSize = true;
            this.lblLicenseServer.Location = new System.Drawing.Point(4, 9);
            this.lblLicenseServer.Name = "lblLicenseServer";
            this.lblLicenseServer.Size = new System.Drawing.Size(78, 13);
            this.lblLicenseServer.TabIndex = 0;
            this.lblLicenseServer.Text = "License Server";
            // 
            // lvLicenses
            // 
            this.lvLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvLicenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLicenseId,
            this.colServerVersion,
            this.colClientDescription,
            this.colClientId,
            this.colStatus});
            this.lvLicenses.HideSelection = false;
            this.lvLicenses.Location = new System.Drawing.Point(7, 33);
            this.lvLicenses.Name = "lvLicenses";
            this.lvLicenses.Size = new System.Drawing.Size(674, 132);
            this.lvLicenses.TabIndex = 2;
            this.lvLicenses.UseCompatibleStateImageBehavior = false;
            this.lvLicenses.View = System.Windows.Forms.View.Details;
            this.lvLicenses.SelectedIndexChanged += new System.EventHandler(this.lvLicenses_SelectedIndexChanged);
            // 
            // colLicenseId
            // 
            this.colLicenseId.Text = "LicenseId";
            // 
            // colServerVersion
            // 
            this.colServerVersion.Text = "Max Server Version";
            // 
            // colClientDescription
            // 
            this.colClientDescription.Text = "Client Description";
            this.colClientDescription.Width = 115;
            // 
            // colClientId
            // 
            this.colClientId.Text = "ClientId";
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            // 
            // rtbLicenseCodes
            // 
            this.rtbLicenseCodes.BackColor = System.Drawing.Color.White;
            this.rtbLicenseCodes.DetectUrls = false;
            this.rtbLicenseCodes.Location = new System.Drawing.Point(7, 207);
            this.rtbLicenseCodes.Name = "rtbLicenseCodes";
            this.rtbLicenseCodes.ReadOnly = true;
            this.rtbLicenseCodes.Size = new System.Drawing.Size(593, 96);
            this.rtbLicenseCodes.TabIndex = 4;
            this.rtbLicenseCodes.Text = "";
            this.rtbLicenseCodes.WordWrap = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(674, 36);
            this.label1.TabIndex = 3;
            this.label1.Text = "Multi-select the licenses that need to work with the latest LanroNia version. Th" +
                "is will generate text that can be submitted to the BriveTor portal to retrieve an" +
                " upgrade code.";
            // 
            // rtbUpgradeXml
            // 
            this.rtbUpgradeXml.BackColor = System.Drawing.Color.White;
            this.rtbUpgradeXml.DetectUrls = false;
            this.rtbUpgradeXml.Location = new System.Drawing.Point(7, 345);
            this.rtbUpgradeXml.Name = "rtbUpgradeXml";
            this.rtbUpgradeXml.Size = new System.Drawing.Size(593, 96);
            this.rtbUpgradeXml.TabIndex = 8;
            this.rtbUpgradeXml.Text = "";
            this.rtbUpgradeXml.WordWrap = false;
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(603, 236);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 23);
            this.btnCopy.TabIndex = 6;
            this.btnCopy.Text = "Copy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(603, 207);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save...";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(603, 345);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 9;
            this.btnLoad.Text = "Load...";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.Location = new System.Drawing.Point(603, 374);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(75, 23);
            this.btnPaste.TabIndex = 10;
            this.btnPaste.Text = "Paste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 321);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(674, 21);
            this.label2.TabIndex = 7;
            this.label2.Text = "Provide the above text to the BriveTor portal and paste below the upgrade code that" +
                " was provided by the BriveTor portal.";
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(603, 447);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(75, 23);
            this.btnUpgrade.TabIndex = 12;
            this.btnUpgrade.Text = "Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 452);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(593, 26);
            this.label3.TabIndex = 11;
            this.label3.Text = "Click the Upgrade button to apply the Upgrade code to upgrade the Max Server Vers" +
                "ion allowed for the selected licenses.";
            // 
            // LicenseUpgradeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnUpgrade);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.rtbUpgradeXml);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtbLicenseCodes);
            this.Controls.Add(this.lvLicenses);
            this.Controls.Add(this.lblLicenseServer);
            this.Controls.Add(this.cboLicenseServer);
            this.Name = "LicenseUpgradeControl";
            this.Size = new System.Drawing.Size(684, 501);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cboLicenseServer;
        private System.Windows.Forms.Label lblLicenseServer;
        private System.Windows.Forms.ListView lvLicenses;
        private System.Windows.Forms.ColumnHeader colLicenseId;
        private System.Windows.Forms.ColumnHeader colClientDescription;
        private System.Windows.Forms.ColumnHeader colClientId;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.RichTextBox rtbLicenseCodes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader colServerVersion;
        private System.Windows.Forms.RichTextBox rtbUpgradeXml;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnUpgrade;
        private System.Windows.Forms.Label label3;
    }
}
