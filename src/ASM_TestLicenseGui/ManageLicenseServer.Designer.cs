namespace ASM_TestLicenseGui
{
    partial class ManageLicenseServer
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtServerMachineName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtServerTcpPort = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.lblServerMachineID = new System.Windows.Forms.Label();
            this.txtMachineId = new System.Windows.Forms.TextBox();
            this.txtClientId = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblError = new System.Windows.Forms.Label();
            this.grpLicenses = new System.Windows.Forms.GroupBox();
            this.lblActionDescription = new System.Windows.Forms.Label();
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.btnPerform = new System.Windows.Forms.Button();
            this.lvLicenses = new System.Windows.Forms.ListView();
            this.colLicenseId = new System.Windows.Forms.ColumnHeader();
            this.colServerVersion = new System.Windows.Forms.ColumnHeader();
            this.colClientDescription = new System.Windows.Forms.ColumnHeader();
            this.colClientId = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.btnClientDescription = new System.Windows.Forms.Button();
            this.txtClientDescription = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblConnecting = new System.Windows.Forms.Label();
            this.progressConnecting = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.panel2 = new System.Windows.Forms.Panel();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.grpLicenses.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server Machine Name:";
            // 
            // txtServerMachineName
            // 
            this.txtServerMachineName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtServerMachineName.Location = new System.Drawing.Point(152, 16);
            this.txtServerMachineName.Name = "txtServerMachineName";
            this.txtServerMachineName.Size = new System.Drawing.Size(274, 20);
            this.txtServerMachineName.TabIndex = 1;
            this.txtServerMachineName.Text = "localhost";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "TCP Port:";
            // 
            // txtServerTcpPort
            // 
            this.txtServerTcpPort.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtServerTcpPort.Location = new System.Drawing.Point(152, 40);
            this.txtServerTcpPort.Name = "txtServerTcpPort";
            this.txtServerTcpPort.Size = new System.Drawing.Size(65, 20);
            this.txtServerTcpPort.TabIndex = 4;
            this.txtServerTcpPort.Text = "8079";
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnConnect.BackColor = System.Drawing.SystemColors.Control;
            this.btnConnect.Location = new System.Drawing.Point(432, 14);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "&Connect";
            this.btnConnect.UseVisualStyleBackColor = false;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // lblServerMachineID
            // 
            this.lblServerMachineID.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblServerMachineID.AutoSize = true;
            this.lblServerMachineID.Location = new System.Drawing.Point(32, 65);
            this.lblServerMachineID.Name = "lblServerMachineID";
            this.lblServerMachineID.Size = new System.Drawing.Size(71, 13);
            this.lblServerMachineID.TabIndex = 7;
            this.lblServerMachineID.Text = "Installation ID";
            // 
            // txtMachineId
            // 
            this.txtMachineId.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtMachineId.Font = new System.Drawing.Font("Courier New", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMachineId.Location = new System.Drawing.Point(152, 62);
            this.txtMachineId.Name = "txtMachineId";
            this.txtMachineId.ReadOnly = true;
            this.txtMachineId.Size = new System.Drawing.Size(274, 19);
            this.txtMachineId.TabIndex = 8;
            // 
            // txtClientId
            // 
            this.txtClientId.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtClientId.Location = new System.Drawing.Point(152, 85);
            this.txtClientId.Name = "txtClientId";
            this.txtClientId.ReadOnly = true;
            this.txtClientId.Size = new System.Drawing.Size(274, 20);
            this.txtClientId.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtClientId, "The client id of the current lanroNia instance.\r\nThis is generated when you first" +
        " assign a license.");
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Client ID: ";
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(8, 30);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(0, 13);
            this.lblError.TabIndex = 0;
            this.lblError.Visible = false;
            // 
            // grpLicenses
            // 
            this.grpLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLicenses.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpLicenses.BackColor = System.Drawing.SystemColors.Window;
            this.grpLicenses.Controls.Add(this.lblActionDescription);
            this.grpLicenses.Controls.Add(this.cboAction);
            this.grpLicenses.Controls.Add(this.btnPerform);
            this.grpLicenses.Controls.Add(this.lvLicenses);
            this.grpLicenses.Location = new System.Drawing.Point(0, 135);
            this.grpLicenses.Name = "grpLicenses";
            this.grpLicenses.Size = new System.Drawing.Size(541, 238);
            this.grpLicenses.TabIndex = 1;
            this.grpLicenses.TabStop = false;
            this.grpLicenses.Text = "Licenses";
            // 
            // lblActionDescription
            // 
            this.lblActionDescription.Location = new System.Drawing.Point(7, 153);
            this.lblActionDescription.Name = "lblActionDescription";
            this.lblActionDescription.Size = new System.Drawing.Size(528, 48);
            this.lblActionDescription.TabIndex = 10;
            // 
            // cboAction
            // 
            this.cboAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Location = new System.Drawing.Point(7, 211);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(447, 21);
            this.cboAction.TabIndex = 9;
            this.cboAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
            // 
            // btnPerform
            // 
            this.btnPerform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPerform.BackColor = System.Drawing.SystemColors.Control;
            this.btnPerform.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.btnPerform.Location = new System.Drawing.Point(460, 209);
            this.btnPerform.Name = "btnPerform";
            this.btnPerform.Size = new System.Drawing.Size(75, 23);
            this.btnPerform.TabIndex = 8;
            this.btnPerform.Text = "&Perform";
            this.btnPerform.UseVisualStyleBackColor = false;
            this.btnPerform.Click += new System.EventHandler(this.btnPerform_Click);
            // 
            // lvLicenses
            // 
            this.lvLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvLicenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLicenseId,
            this.colServerVersion,
            this.colClientDescription,
            this.colClientId,
            this.colStatus});
            this.lvLicenses.HideSelection = false;
            this.lvLicenses.Location = new System.Drawing.Point(7, 20);
            this.lvLicenses.MultiSelect = false;
            this.lvLicenses.Name = "lvLicenses";
            this.lvLicenses.Size = new System.Drawing.Size(528, 125);
            this.lvLicenses.TabIndex = 0;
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
            this.colServerVersion.Text = "Max LanroNia Version";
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
            // btnClientDescription
            // 
            this.btnClientDescription.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnClientDescription.BackColor = System.Drawing.SystemColors.Control;
            this.btnClientDescription.Enabled = false;
            this.btnClientDescription.Location = new System.Drawing.Point(432, 107);
            this.btnClientDescription.Name = "btnClientDescription";
            this.btnClientDescription.Size = new System.Drawing.Size(75, 23);
            this.btnClientDescription.TabIndex = 13;
            this.btnClientDescription.Text = "Change";
            this.btnClientDescription.UseVisualStyleBackColor = false;
            this.btnClientDescription.Click += new System.EventHandler(this.btnClientDescription_Click);
            // 
            // txtClientDescription
            // 
            this.txtClientDescription.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtClientDescription.Enabled = false;
            this.txtClientDescription.Location = new System.Drawing.Point(152, 108);
            this.txtClientDescription.Name = "txtClientDescription";
            this.txtClientDescription.Size = new System.Drawing.Size(274, 20);
            this.txtClientDescription.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(32, 112);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Client Description";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.lblConnecting);
            this.groupBox1.Controls.Add(this.progressConnecting);
            this.groupBox1.Controls.Add(this.btnConnect);
            this.groupBox1.Controls.Add(this.txtServerMachineName);
            this.groupBox1.Controls.Add(this.txtMachineId);
            this.groupBox1.Controls.Add(this.btnClientDescription);
            this.groupBox1.Controls.Add(this.txtClientId);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblServerMachineID);
            this.groupBox1.Controls.Add(this.txtServerTcpPort);
            this.groupBox1.Controls.Add(this.txtClientDescription);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(541, 135);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "License Server Connection Properties";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // lblConnecting
            // 
            this.lblConnecting.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblConnecting.AutoSize = true;
            this.lblConnecting.Location = new System.Drawing.Point(233, 42);
            this.lblConnecting.Name = "lblConnecting";
            this.lblConnecting.Size = new System.Drawing.Size(70, 13);
            this.lblConnecting.TabIndex = 5;
            this.lblConnecting.Text = "Connecting...";
            this.lblConnecting.Visible = false;
            // 
            // progressConnecting
            // 
            this.progressConnecting.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.progressConnecting.Location = new System.Drawing.Point(307, 41);
            this.progressConnecting.MarqueeAnimationSpeed = 20;
            this.progressConnecting.Name = "progressConnecting";
            this.progressConnecting.Size = new System.Drawing.Size(117, 16);
            this.progressConnecting.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressConnecting.TabIndex = 6;
            this.progressConnecting.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.webBrowser1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(578, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(10, 454);
            this.panel1.TabIndex = 16;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(20, 454);
            this.webBrowser1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grpLicenses);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Location = new System.Drawing.Point(14, 63);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(558, 388);
            this.panel2.TabIndex = 17;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // ManageLicenseServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblError);
            this.Name = "ManageLicenseServer";
            this.Size = new System.Drawing.Size(588, 454);
            this.Load += new System.EventHandler(this.ManageLicenseServer_Load);
            this.Enter += new System.EventHandler(this.ManageLicenseServer_Enter);
            this.grpLicenses.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtServerMachineName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtServerTcpPort;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label lblServerMachineID;
        private System.Windows.Forms.TextBox txtMachineId;
        private System.Windows.Forms.TextBox txtClientId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.GroupBox grpLicenses;
        private System.Windows.Forms.ListView lvLicenses;
        private System.Windows.Forms.ColumnHeader colLicenseId;
        private System.Windows.Forms.ColumnHeader colClientId;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colClientDescription;
        private System.Windows.Forms.Button btnClientDescription;
        private System.Windows.Forms.TextBox txtClientDescription;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblConnecting;
        private System.Windows.Forms.ProgressBar progressConnecting;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Label lblActionDescription;
        private System.Windows.Forms.ComboBox cboAction;
        private System.Windows.Forms.Button btnPerform;
        private System.Windows.Forms.ColumnHeader colServerVersion;

    }
}
