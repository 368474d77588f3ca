namespace ZenraDex.Pages
{
    partial class LicensePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicensePage));
            this.rdoActivate = new System.Windows.Forms.RadioButton();
            this.lblLicLocation = new System.Windows.Forms.Label();
            this.txtLicFile = new System.Windows.Forms.TextBox();
            this.rdoEvaluate = new System.Windows.Forms.RadioButton();
            this.lnkObrotro = new System.Windows.Forms.LinkLabel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtHostname = new System.Windows.Forms.TextBox();
            this.lblHostname = new System.Windows.Forms.Label();
            this.btnCopyHostname = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbBriveTor = new System.Windows.Forms.GroupBox();
            this.rbActivatePlatinum = new System.Windows.Forms.RadioButton();
            this.gbPlatinum = new System.Windows.Forms.GroupBox();
            this.lblPlatinumServerPort = new System.Windows.Forms.Label();
            this.txtPlatinumLicenseServerPort = new System.Windows.Forms.TextBox();
            this.lblPlatinumServerName = new System.Windows.Forms.Label();
            this.txtPlatinumLicenseServerName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbBriveTor.SuspendLayout();
            this.gbPlatinum.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdoActivate
            // 
            resources.ApplyResources(this.rdoActivate, "rdoActivate");
            this.rdoActivate.Checked = true;
            this.rdoActivate.Name = "rdoActivate";
            this.rdoActivate.TabStop = true;
            this.rdoActivate.UseVisualStyleBackColor = true;
            this.rdoActivate.CheckedChanged += new System.EventHandler(this.rdoActivate_CheckedChanged);
            // 
            // lblLicLocation
            // 
            this.lblLicLocation.AutoEllipsis = true;
            resources.ApplyResources(this.lblLicLocation, "lblLicLocation");
            this.lblLicLocation.Name = "lblLicLocation";
            // 
            // txtLicFile
            // 
            resources.ApplyResources(this.txtLicFile, "txtLicFile");
            this.txtLicFile.Name = "txtLicFile";
            this.txtLicFile.TextChanged += new System.EventHandler(this.txtLicFile_TextChanged);
            // 
            // rdoEvaluate
            // 
            resources.ApplyResources(this.rdoEvaluate, "rdoEvaluate");
            this.rdoEvaluate.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.rdoEvaluate, 3);
            this.rdoEvaluate.Name = "rdoEvaluate";
            this.rdoEvaluate.UseVisualStyleBackColor = false;
            // 
            // lnkObrotro
            // 
            this.lnkObrotro.AutoEllipsis = true;
            resources.ApplyResources(this.lnkObrotro, "lnkObrotro");
            this.tableLayoutPanel1.SetColumnSpan(this.lnkObrotro, 2);
            this.lnkObrotro.Name = "lnkObrotro";
            this.lnkObrotro.TabStop = true;
            this.lnkObrotro.Tag = "http://obrotro.com";
            this.lnkObrotro.UseCompatibleTextRendering = true;
            this.lnkObrotro.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkObrotro_LinkClicked);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtHostname
            // 
            resources.ApplyResources(this.txtHostname, "txtHostname");
            this.txtHostname.Name = "txtHostname";
            this.txtHostname.ReadOnly = true;
            this.txtHostname.TabStop = false;
            // 
            // lblHostname
            // 
            resources.ApplyResources(this.lblHostname, "lblHostname");
            this.lblHostname.Name = "lblHostname";
            // 
            // btnCopyHostname
            // 
            resources.ApplyResources(this.btnCopyHostname, "btnCopyHostname");
            this.btnCopyHostname.Name = "btnCopyHostname";
            this.btnCopyHostname.UseVisualStyleBackColor = true;
            this.btnCopyHostname.Click += new System.EventHandler(this.btnCopyHostname_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnAdvanced, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.rdoActivate, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lnkObrotro, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.gbBriveTor, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.rdoEvaluate, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.rbActivatePlatinum, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.gbPlatinum, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gbBriveTor
            // 
            resources.ApplyResources(this.gbBriveTor, "gbBriveTor");
            this.tableLayoutPanel1.SetColumnSpan(this.gbBriveTor, 3);
            this.gbBriveTor.Controls.Add(this.lblHostname);
            this.gbBriveTor.Controls.Add(this.txtHostname);
            this.gbBriveTor.Controls.Add(this.btnCopyHostname);
            this.gbBriveTor.Controls.Add(this.lblLicLocation);
            this.gbBriveTor.Controls.Add(this.txtLicFile);
            this.gbBriveTor.Controls.Add(this.btnBrowse);
            this.gbBriveTor.Name = "gbBriveTor";
            this.gbBriveTor.TabStop = false;
            // 
            // rbActivatePlatinum
            // 
            resources.ApplyResources(this.rbActivatePlatinum, "rbActivatePlatinum");
            this.rbActivatePlatinum.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.rbActivatePlatinum, 3);
            this.rbActivatePlatinum.Name = "rbActivatePlatinum";
            this.rbActivatePlatinum.UseVisualStyleBackColor = false;
            this.rbActivatePlatinum.CheckedChanged += new System.EventHandler(this.rbActivatePlatinum_CheckedChanged);
            // 
            // gbPlatinum
            // 
            resources.ApplyResources(this.gbPlatinum, "gbPlatinum");
            this.tableLayoutPanel1.SetColumnSpan(this.gbPlatinum, 3);
            this.gbPlatinum.Controls.Add(this.lblPlatinumServerPort);
            this.gbPlatinum.Controls.Add(this.txtPlatinumLicenseServerPort);
            this.gbPlatinum.Controls.Add(this.lblPlatinumServerName);
            this.gbPlatinum.Controls.Add(this.txtPlatinumLicenseServerName);
            this.gbPlatinum.Name = "gbPlatinum";
            this.gbPlatinum.TabStop = false;
            // 
            // lblPlatinumServerPort
            // 
            resources.ApplyResources(this.lblPlatinumServerPort, "lblPlatinumServerPort");
            this.lblPlatinumServerPort.Name = "lblPlatinumServerPort";
            // 
            // txtPlatinumLicenseServerPort
            // 
            resources.ApplyResources(this.txtPlatinumLicenseServerPort, "txtPlatinumLicenseServerPort");
            this.txtPlatinumLicenseServerPort.Name = "txtPlatinumLicenseServerPort";
            this.txtPlatinumLicenseServerPort.TextChanged += new System.EventHandler(this.txtPlatinumLicenseServerPort_TextChanged);
            // 
            // lblPlatinumServerName
            // 
            resources.ApplyResources(this.lblPlatinumServerName, "lblPlatinumServerName");
            this.lblPlatinumServerName.Name = "lblPlatinumServerName";
            // 
            // txtPlatinumLicenseServerName
            // 
            resources.ApplyResources(this.txtPlatinumLicenseServerName, "txtPlatinumLicenseServerName");
            this.txtPlatinumLicenseServerName.Name = "txtPlatinumLicenseServerName";
            this.txtPlatinumLicenseServerName.TextChanged += new System.EventHandler(this.txtPlatinumLicenseServerName_TextChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnAdvanced
            // 
            resources.ApplyResources(this.btnAdvanced, "btnAdvanced");
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // LicensePage
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LicensePage";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.LicensePage_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.LicensePage_DragEnter);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbBriveTor.ResumeLayout(false);
            this.gbBriveTor.PerformLayout();
            this.gbPlatinum.ResumeLayout(false);
            this.gbPlatinum.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoActivate;
        private System.Windows.Forms.Label lblLicLocation;
        private System.Windows.Forms.TextBox txtLicFile;
        private System.Windows.Forms.RadioButton rdoEvaluate;
        private System.Windows.Forms.LinkLabel lnkObrotro;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtHostname;
        private System.Windows.Forms.Label lblHostname;
        private System.Windows.Forms.Button btnCopyHostname;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtPlatinumLicenseServerPort;
        private System.Windows.Forms.Label lblPlatinumServerPort;
        private System.Windows.Forms.TextBox txtPlatinumLicenseServerName;
        private System.Windows.Forms.RadioButton rbActivatePlatinum;
        private System.Windows.Forms.Label lblPlatinumServerName;
        private System.Windows.Forms.GroupBox gbBriveTor;
        private System.Windows.Forms.GroupBox gbPlatinum;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnAdvanced;
    }
}
