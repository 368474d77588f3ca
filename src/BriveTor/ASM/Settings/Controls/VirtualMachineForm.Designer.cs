using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Import;

namespace BriveTor.ASM.Settings.Controls
{
    partial class VirtualMachineForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualMachineForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tcOptional = new System.Windows.Forms.TabControl();
            this.tpVirtualMachine = new System.Windows.Forms.TabPage();
            this.chkUseVMOutputLocation = new System.Windows.Forms.CheckBox();
            this.lblOptionsUseVMOutputLocation = new System.Windows.Forms.Label();
            this.tbVMOutputLocation = new System.Windows.Forms.TextBox();
            this.lblOptionsVMOutputLocation = new System.Windows.Forms.Label();
            this.txtOptionsVSAdminUsername = new System.Windows.Forms.TextBox();
            this.txtOptionsVSPort = new System.Windows.Forms.TextBox();
            this.tbHostingUsername = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.tbActionTimeout = new System.Windows.Forms.TextBox();
            this.tbAbortInstallationTimeout = new System.Windows.Forms.TextBox();
            this.tbMSIOutputLocation = new System.Windows.Forms.TextBox();
            this.tbNeedsInputTimeout = new System.Windows.Forms.TextBox();
            this.tbWorkingFolder = new System.Windows.Forms.TextBox();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbBaseSnapshotPath = new System.Windows.Forms.TextBox();
            this.tbIdentifier = new System.Windows.Forms.TextBox();
            this.lblOptionsVSAdminPassword = new System.Windows.Forms.Label();
            this.txtOptionsVSAdminPassword = new System.Windows.Forms.TextBox();
            this.lblOptionsVSAdminUsername = new System.Windows.Forms.Label();
            this.lblOptionsVSPort = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOptionsVMConfigurationDescription = new System.Windows.Forms.Label();
            this.lblOptionsVMActionTimeout = new System.Windows.Forms.Label();
            this.lblOptionsVMHostingUsername = new System.Windows.Forms.Label();
            this.lblOptionsVSMachine = new System.Windows.Forms.Label();
            this.lblOptionsAbortInstallationTimeout = new System.Windows.Forms.Label();
            this.lblOptionsVMConfigurationName = new System.Windows.Forms.Label();
            this.lblOptionsNeedsInputTimeout = new System.Windows.Forms.Label();
            this.lblOptionsMSIOutputLocation = new System.Windows.Forms.Label();
            this.cboProvider = new System.Windows.Forms.ComboBox();
            this.lblOptionsWorkingVMFolder = new System.Windows.Forms.Label();
            this.lblOptionsVMProvider = new System.Windows.Forms.Label();
            this.lblOptionsBaseVMSnap = new System.Windows.Forms.Label();
            this.lblOptionsVMHostingPassword = new System.Windows.Forms.Label();
            this.tbHostingPassword = new System.Windows.Forms.TextBox();
            this.lblOptionsBaseVMName = new System.Windows.Forms.Label();
            this.tpRemoteAdmin = new System.Windows.Forms.TabPage();
            this.chkDebug = new System.Windows.Forms.CheckBox();
            this.lblOptionsVMMachineName = new System.Windows.Forms.Label();
            this.txtOptionsVMMachineName = new System.Windows.Forms.TextBox();
            this.txtOptionsPipeUsername = new System.Windows.Forms.TextBox();
            this.txtOptionsRemoteAdminPort = new System.Windows.Forms.NumericUpDown();
            this.lblOptionsPipePassword = new System.Windows.Forms.Label();
            this.txtOptionsPipePassword = new System.Windows.Forms.TextBox();
            this.lblOptionsRemoteAdminPort = new System.Windows.Forms.Label();
            this.lblOptionsPipeUsername = new System.Windows.Forms.Label();
            this.lblOptionsRemoteAdminWithNamedPipes = new System.Windows.Forms.Label();
            this.cbOptionsRemoteAdminWithNamedPipes = new System.Windows.Forms.ComboBox();
            this.tpReplaceables = new System.Windows.Forms.TabPage();
            this.galnorioReplaceables1 = new BriveTor.ASM.Common.Controls.GALNORIOReplaceables();
            this.tpOptional = new System.Windows.Forms.TabPage();
            this.lblOptionsVMCleanupAction = new System.Windows.Forms.Label();
            this.cboOptionsVMCleanupAction = new System.Windows.Forms.ComboBox();
            this.chkOptionsVmwareNoSnap = new System.Windows.Forms.CheckBox();
            this.tpExternalProvider = new System.Windows.Forms.TabPage();
            this.keyValuesEditor1 = new BriveTor.ASM.Common.Controls.KeyValuesEditor();
            this.tbRemotingPort = new System.Windows.Forms.TextBox();
            this.tbRemotingAddress = new System.Windows.Forms.TextBox();
            this.tbProviderAssembly = new System.Windows.Forms.TextBox();
            this.tbProviderCodeType = new System.Windows.Forms.TextBox();
            this.lblOptionsProviderRemotingPort = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblOptionsProviderRemotingAddress = new System.Windows.Forms.Label();
            this.chkUseRemoting = new System.Windows.Forms.CheckBox();
            this.lblOptionsVMProviderCodeType = new System.Windows.Forms.Label();
            this.lblOptionsVMProviderAssembly = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tcOptional.SuspendLayout();
            this.tpVirtualMachine.SuspendLayout();
            this.tpRemoteAdmin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOptionsRemoteAdminPort)).BeginInit();
            this.tpReplaceables.SuspendLayout();
            this.tpOptional.SuspendLayout();
            this.tpExternalProvider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel1.Controls.Add(this.tcOptional, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(572, 574);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tcOptional
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tcOptional, 2);
            this.tcOptional.Controls.Add(this.tpVirtualMachine);
            this.tcOptional.Controls.Add(this.tpRemoteAdmin);
            this.tcOptional.Controls.Add(this.tpReplaceables);
            this.tcOptional.Controls.Add(this.tpOptional);
            this.tcOptional.Controls.Add(this.tpExternalProvider);
            this.tcOptional.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcOptional.Location = new System.Drawing.Point(5, 5);
            this.tcOptional.Name = "tcOptional";
            this.tcOptional.SelectedIndex = 0;
            this.tcOptional.Size = new System.Drawing.Size(562, 534);
            this.tcOptional.TabIndex = 0;
            // 
            // tpVirtualMachine
            // 
            this.tpVirtualMachine.Controls.Add(this.chkUseVMOutputLocation);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsUseVMOutputLocation);
            this.tpVirtualMachine.Controls.Add(this.tbVMOutputLocation);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMOutputLocation);
            this.tpVirtualMachine.Controls.Add(this.txtOptionsVSAdminUsername);
            this.tpVirtualMachine.Controls.Add(this.txtOptionsVSPort);
            this.tpVirtualMachine.Controls.Add(this.tbHostingUsername);
            this.tpVirtualMachine.Controls.Add(this.tbName);
            this.tpVirtualMachine.Controls.Add(this.tbIP);
            this.tpVirtualMachine.Controls.Add(this.tbActionTimeout);
            this.tpVirtualMachine.Controls.Add(this.tbAbortInstallationTimeout);
            this.tpVirtualMachine.Controls.Add(this.tbMSIOutputLocation);
            this.tpVirtualMachine.Controls.Add(this.tbNeedsInputTimeout);
            this.tpVirtualMachine.Controls.Add(this.tbWorkingFolder);
            this.tpVirtualMachine.Controls.Add(this.tbDescription);
            this.tpVirtualMachine.Controls.Add(this.tbBaseSnapshotPath);
            this.tpVirtualMachine.Controls.Add(this.tbIdentifier);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVSAdminPassword);
            this.tpVirtualMachine.Controls.Add(this.txtOptionsVSAdminPassword);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVSAdminUsername);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVSPort);
            this.tpVirtualMachine.Controls.Add(this.label3);
            this.tpVirtualMachine.Controls.Add(this.label2);
            this.tpVirtualMachine.Controls.Add(this.label1);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMConfigurationDescription);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMActionTimeout);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMHostingUsername);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVSMachine);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsAbortInstallationTimeout);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMConfigurationName);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsNeedsInputTimeout);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsMSIOutputLocation);
            this.tpVirtualMachine.Controls.Add(this.cboProvider);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsWorkingVMFolder);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMProvider);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsBaseVMSnap);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsVMHostingPassword);
            this.tpVirtualMachine.Controls.Add(this.tbHostingPassword);
            this.tpVirtualMachine.Controls.Add(this.lblOptionsBaseVMName);
            this.tpVirtualMachine.Location = new System.Drawing.Point(4, 22);
            this.tpVirtualMachine.Name = "tpVirtualMachine";
            this.tpVirtualMachine.Padding = new System.Windows.Forms.Padding(3);
            this.tpVirtualMachine.Size = new System.Drawing.Size(554, 508);
            this.tpVirtualMachine.TabIndex = 0;
            this.tpVirtualMachine.Text = "Virtual Machine Settings";
            this.tpVirtualMachine.UseVisualStyleBackColor = true;
            this.tpVirtualMachine.Click += new System.EventHandler(this.tpVirtualMachine_Click);
            // 
            // chkUseVMOutputLocation
            // 
            this.chkUseVMOutputLocation.AutoSize = true;
            this.chkUseVMOutputLocation.Location = new System.Drawing.Point(207, 270);
            this.chkUseVMOutputLocation.Name = "chkUseVMOutputLocation";
            this.chkUseVMOutputLocation.Size = new System.Drawing.Size(15, 14);
            this.chkUseVMOutputLocation.TabIndex = 39;
            this.toolTip1.SetToolTip(this.chkUseVMOutputLocation, "Tick this to store the output files in a staging location within the VM and then stream them back to the BriveTor client.");
            this.chkUseVMOutputLocation.UseVisualStyleBackColor = true;
            this.chkUseVMOutputLocation.CheckedChanged += new System.EventHandler(this.chkUseVMOutputLocation_CheckedChanged);
            // 
            // lblOptionsUseVMOutputLocation
            // 
            this.lblOptionsUseVMOutputLocation.AutoSize = true;
            this.lblOptionsUseVMOutputLocation.Location = new System.Drawing.Point(98, 270);
            this.lblOptionsUseVMOutputLocation.Name = "lblOptionsUseVMOutputLocation";
            this.lblOptionsUseVMOutputLocation.Size = new System.Drawing.Size(94, 13);
            this.lblOptionsUseVMOutputLocation.TabIndex = 38;
            this.lblOptionsUseVMOutputLocation.Text = "Stream VM Output";
            // 
            // tbVMOutputLocation
            // 
            this.tbVMOutputLocation.Location = new System.Drawing.Point(207, 294);
            this.tbVMOutputLocation.Name = "tbVMOutputLocation";
            this.tbVMOutputLocation.Size = new System.Drawing.Size(185, 20);
            this.tbVMOutputLocation.TabIndex = 37;
            this.toolTip1.SetToolTip(this.tbVMOutputLocation, "The staging location of output files within the VM when streaming is enabled.");
            // 
            // lblOptionsVMOutputLocation
            // 
            this.lblOptionsVMOutputLocation.AutoSize = true;
            this.lblOptionsVMOutputLocation.Location = new System.Drawing.Point(51, 297);
            this.lblOptionsVMOutputLocation.Name = "lblOptionsVMOutputLocation";
            this.lblOptionsVMOutputLocation.Size = new System.Drawing.Size(141, 13);
            this.lblOptionsVMOutputLocation.TabIndex = 36;
            this.lblOptionsVMOutputLocation.Text = "VM Output Staging Location";
            // 
            // txtOptionsVSAdminUsername
            // 
            this.txtOptionsVSAdminUsername.Location = new System.Drawing.Point(207, 159);
            this.txtOptionsVSAdminUsername.Name = "txtOptionsVSAdminUsername";
            this.txtOptionsVSAdminUsername.Size = new System.Drawing.Size(185, 20);
            this.txtOptionsVSAdminUsername.TabIndex = 11;
            // 
            // txtOptionsVSPort
            // 
            this.txtOptionsVSPort.Location = new System.Drawing.Point(207, 132);
            this.txtOptionsVSPort.Name = "txtOptionsVSPort";
            this.txtOptionsVSPort.Size = new System.Drawing.Size(71, 20);
            this.txtOptionsVSPort.TabIndex = 9;
            this.txtOptionsVSPort.Text = "5900";
            // 
            // tbHostingUsername
            // 
            this.tbHostingUsername.Location = new System.Drawing.Point(207, 483);
            this.tbHostingUsername.Name = "tbHostingUsername";
            this.tbHostingUsername.Size = new System.Drawing.Size(185, 20);
            this.tbHostingUsername.TabIndex = 34;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(207, 23);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(185, 20);
            this.tbName.TabIndex = 1;
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(207, 105);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(185, 20);
            this.tbIP.TabIndex = 7;
            this.tbIP.Text = "127.0.0.1";
            // 
            // tbActionTimeout
            // 
            this.tbActionTimeout.Location = new System.Drawing.Point(207, 375);
            this.tbActionTimeout.Name = "tbActionTimeout";
            this.tbActionTimeout.Size = new System.Drawing.Size(69, 20);
            this.tbActionTimeout.TabIndex = 23;
            this.tbActionTimeout.Text = "1200";
            // 
            // tbAbortInstallationTimeout
            // 
            this.tbAbortInstallationTimeout.Location = new System.Drawing.Point(207, 429);
            this.tbAbortInstallationTimeout.Name = "tbAbortInstallationTimeout";
            this.tbAbortInstallationTimeout.Size = new System.Drawing.Size(69, 20);
            this.tbAbortInstallationTimeout.TabIndex = 29;
            this.tbAbortInstallationTimeout.Text = "2400";
            // 
            // tbMSIOutputLocation
            // 
            this.tbMSIOutputLocation.Location = new System.Drawing.Point(207, 240);
            this.tbMSIOutputLocation.Name = "tbMSIOutputLocation";
            this.tbMSIOutputLocation.Size = new System.Drawing.Size(185, 20);
            this.tbMSIOutputLocation.TabIndex = 17;
            this.tbMSIOutputLocation.Text = "\\\\<server>\\LanroNiaOutput";
            this.toolTip1.SetToolTip(this.tbMSIOutputLocation, "The location where output files produced by running an execution profile are placed.");
            // 
            // tbNeedsInputTimeout
            // 
            this.tbNeedsInputTimeout.Location = new System.Drawing.Point(207, 402);
            this.tbNeedsInputTimeout.Name = "tbNeedsInputTimeout";
            this.tbNeedsInputTimeout.Size = new System.Drawing.Size(69, 20);
            this.tbNeedsInputTimeout.TabIndex = 26;
            this.tbNeedsInputTimeout.Text = "1200";
            // 
            // tbWorkingFolder
            // 
            this.tbWorkingFolder.Location = new System.Drawing.Point(207, 321);
            this.tbWorkingFolder.Name = "tbWorkingFolder";
            this.tbWorkingFolder.Size = new System.Drawing.Size(185, 20);
            this.tbWorkingFolder.TabIndex = 19;
            this.tbWorkingFolder.Text = "c:\\temp\\";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(207, 50);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(185, 20);
            this.tbDescription.TabIndex = 3;
            // 
            // tbBaseSnapshotPath
            // 
            this.tbBaseSnapshotPath.Location = new System.Drawing.Point(207, 348);
            this.tbBaseSnapshotPath.Name = "tbBaseSnapshotPath";
            this.tbBaseSnapshotPath.Size = new System.Drawing.Size(185, 20);
            this.tbBaseSnapshotPath.TabIndex = 21;
            this.tbBaseSnapshotPath.Text = "e.g. Snapshot1\\Snapshot2";
            // 
            // tbIdentifier
            // 
            this.tbIdentifier.Location = new System.Drawing.Point(207, 213);
            this.tbIdentifier.Name = "tbIdentifier";
            this.tbIdentifier.Size = new System.Drawing.Size(185, 20);
            this.tbIdentifier.TabIndex = 15;
            this.tbIdentifier.Text = "Name of virtual machine";
            // 
            // lblOptionsVSAdminPassword
            // 
            this.lblOptionsVSAdminPassword.AutoSize = true;
            this.lblOptionsVSAdminPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVSAdminPassword.Location = new System.Drawing.Point(41, 189);
            this.lblOptionsVSAdminPassword.Name = "lblOptionsVSAdminPassword";
            this.lblOptionsVSAdminPassword.Size = new System.Drawing.Size(151, 13);
            this.lblOptionsVSAdminPassword.TabIndex = 12;
            this.lblOptionsVSAdminPassword.Text = "Virtual Server Admin Password";
            this.toolTip1.SetToolTip(this.lblOptionsVSAdminPassword, "Please enter the password to connect to the Virtual Server. This will not be encrypted.");
            // 
            // txtOptionsVSAdminPassword
            // 
            this.txtOptionsVSAdminPassword.Location = new System.Drawing.Point(207, 186);
            this.txtOptionsVSAdminPassword.Name = "txtOptionsVSAdminPassword";
            this.txtOptionsVSAdminPassword.Size = new System.Drawing.Size(185, 20);
            this.txtOptionsVSAdminPassword.TabIndex = 13;
            this.txtOptionsVSAdminPassword.UseSystemPasswordChar = true;
            // 
            // lblOptionsVSAdminUsername
            // 
            this.lblOptionsVSAdminUsername.AutoSize = true;
            this.lblOptionsVSAdminUsername.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVSAdminUsername.Location = new System.Drawing.Point(39, 162);
            this.lblOptionsVSAdminUsername.Name = "lblOptionsVSAdminUsername";
            this.lblOptionsVSAdminUsername.Size = new System.Drawing.Size(153, 13);
            this.lblOptionsVSAdminUsername.TabIndex = 10;
            this.lblOptionsVSAdminUsername.Text = "Virtual Server Admin Username";
            this.toolTip1.SetToolTip(this.lblOptionsVSAdminUsername, "Please enter the username to connect to the Virtual Server.");
            // 
            // lblOptionsVSPort
            // 
            this.lblOptionsVSPort.AutoSize = true;
            this.lblOptionsVSPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVSPort.Location = new System.Drawing.Point(166, 135);
            this.lblOptionsVSPort.Name = "lblOptionsVSPort";
            this.lblOptionsVSPort.Size = new System.Drawing.Size(26, 13);
            this.lblOptionsVSPort.TabIndex = 8;
            this.lblOptionsVSPort.Text = "Port";
            this.toolTip1.SetToolTip(this.lblOptionsVSPort, "Please enter the port that the virtual machine server is using to communicate on.");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(282, 432);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 30;
            this.label3.Text = "Seconds";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(282, 405);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "Seconds";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(282, 378);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "Seconds";
            // 
            // lblOptionsVMConfigurationDescription
            // 
            this.lblOptionsVMConfigurationDescription.AutoSize = true;
            this.lblOptionsVMConfigurationDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMConfigurationDescription.Location = new System.Drawing.Point(132, 53);
            this.lblOptionsVMConfigurationDescription.Name = "lblOptionsVMConfigurationDescription";
            this.lblOptionsVMConfigurationDescription.Size = new System.Drawing.Size(60, 13);
            this.lblOptionsVMConfigurationDescription.TabIndex = 2;
            this.lblOptionsVMConfigurationDescription.Text = "Description";
            this.toolTip1.SetToolTip(this.lblOptionsVMConfigurationDescription, "Please provide a meaningful description of the VM associated with this profile.");
            // 
            // lblOptionsVMActionTimeout
            // 
            this.lblOptionsVMActionTimeout.AutoSize = true;
            this.lblOptionsVMActionTimeout.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMActionTimeout.Location = new System.Drawing.Point(114, 378);
            this.lblOptionsVMActionTimeout.Name = "lblOptionsVMActionTimeout";
            this.lblOptionsVMActionTimeout.Size = new System.Drawing.Size(78, 13);
            this.lblOptionsVMActionTimeout.TabIndex = 22;
            this.lblOptionsVMActionTimeout.Text = "Action Timeout";
            this.toolTip1.SetToolTip(this.lblOptionsVMActionTimeout, "Please enter the default timeout for manipulation of the virtual machines (startup, snapshotting etc).");
            // 
            // lblOptionsVMHostingUsername
            // 
            this.lblOptionsVMHostingUsername.AutoSize = true;
            this.lblOptionsVMHostingUsername.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMHostingUsername.Location = new System.Drawing.Point(50, 486);
            this.lblOptionsVMHostingUsername.Name = "lblOptionsVMHostingUsername";
            this.lblOptionsVMHostingUsername.Size = new System.Drawing.Size(142, 13);
            this.lblOptionsVMHostingUsername.TabIndex = 33;
            this.lblOptionsVMHostingUsername.Text = "Hosting Username (Optional)";
            this.toolTip1.SetToolTip(this.lblOptionsVMHostingUsername, "Please enter the username of the account to that will be used to host the cloned VM. Leave blank to use the default.");
            // 
            // lblOptionsVSMachine
            // 
            this.lblOptionsVSMachine.AutoSize = true;
            this.lblOptionsVSMachine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVSMachine.Location = new System.Drawing.Point(109, 108);
            this.lblOptionsVSMachine.Name = "lblOptionsVSMachine";
            this.lblOptionsVSMachine.Size = new System.Drawing.Size(83, 13);
            this.lblOptionsVSMachine.TabIndex = 6;
            this.lblOptionsVSMachine.Text = "Host IP Address";
            this.toolTip1.SetToolTip(this.lblOptionsVSMachine, "Please enter the IP address of the base/host machine with which the VM sits.  Do not include back slashes (\\\\).");
            // 
            // lblOptionsAbortInstallationTimeout
            // 
            this.lblOptionsAbortInstallationTimeout.AutoSize = true;
            this.lblOptionsAbortInstallationTimeout.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsAbortInstallationTimeout.Location = new System.Drawing.Point(56, 432);
            this.lblOptionsAbortInstallationTimeout.Name = "lblOptionsAbortInstallationTimeout";
            this.lblOptionsAbortInstallationTimeout.Size = new System.Drawing.Size(136, 13);
            this.lblOptionsAbortInstallationTimeout.TabIndex = 28;
            this.lblOptionsAbortInstallationTimeout.Text = "\"Abort Installation\" Timeout";
            this.toolTip1.SetToolTip(this.lblOptionsAbortInstallationTimeout, "Please enter the timeout before aborting an installation in order to continue to the next.");
            // 
            // lblOptionsVMConfigurationName
            // 
            this.lblOptionsVMConfigurationName.AutoSize = true;
            this.lblOptionsVMConfigurationName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMConfigurationName.Location = new System.Drawing.Point(157, 26);
            this.lblOptionsVMConfigurationName.Name = "lblOptionsVMConfigurationName";
            this.lblOptionsVMConfigurationName.Size = new System.Drawing.Size(35, 13);
            this.lblOptionsVMConfigurationName.TabIndex = 0;
            this.lblOptionsVMConfigurationName.Text = "Name";
            this.toolTip1.SetToolTip(this.lblOptionsVMConfigurationName, "Please specify a unique name for you VM configuration file.");
            // 
            // lblOptionsNeedsInputTimeout
            // 
            this.lblOptionsNeedsInputTimeout.AutoSize = true;
            this.lblOptionsNeedsInputTimeout.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsNeedsInputTimeout.Location = new System.Drawing.Point(23, 405);
            this.lblOptionsNeedsInputTimeout.Name = "lblOptionsNeedsInputTimeout";
            this.lblOptionsNeedsInputTimeout.Size = new System.Drawing.Size(169, 13);
            this.lblOptionsNeedsInputTimeout.TabIndex = 25;
            this.lblOptionsNeedsInputTimeout.Text = "\"Installation Needs Input\" Timeout";
            this.toolTip1.SetToolTip(this.lblOptionsNeedsInputTimeout, "Please enter the timeout before an installation is considered to require user input.");
            // 
            // lblOptionsMSIOutputLocation
            // 
            this.lblOptionsMSIOutputLocation.AutoSize = true;
            this.lblOptionsMSIOutputLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsMSIOutputLocation.Location = new System.Drawing.Point(109, 243);
            this.lblOptionsMSIOutputLocation.Name = "lblOptionsMSIOutputLocation";
            this.lblOptionsMSIOutputLocation.Size = new System.Drawing.Size(83, 13);
            this.lblOptionsMSIOutputLocation.TabIndex = 16;
            this.lblOptionsMSIOutputLocation.Text = "Output Location";
            this.toolTip1.SetToolTip(this.lblOptionsMSIOutputLocation, resources.GetString("lblOptionsMSIOutputLocation.ToolTip"));
            // 
            // cboProvider
            // 
            this.cboProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProvider.FormattingEnabled = true;
            this.cboProvider.Items.AddRange(new object[] {
            "Virtual Server",
            "VM Provider Plugin",
            "VMware Server",
            "VMware Workstation"});
            this.cboProvider.Location = new System.Drawing.Point(207, 77);
            this.cboProvider.Name = "cboProvider";
            this.cboProvider.Size = new System.Drawing.Size(185, 21);
            this.cboProvider.Sorted = true;
            this.cboProvider.TabIndex = 5;
            this.cboProvider.SelectionChangeCommitted += new System.EventHandler(this.cboVMProvider_SelectionChangeCommitted);
            // 
            // lblOptionsWorkingVMFolder
            // 
            this.lblOptionsWorkingVMFolder.AutoSize = true;
            this.lblOptionsWorkingVMFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsWorkingVMFolder.Location = new System.Drawing.Point(113, 324);
            this.lblOptionsWorkingVMFolder.Name = "lblOptionsWorkingVMFolder";
            this.lblOptionsWorkingVMFolder.Size = new System.Drawing.Size(79, 13);
            this.lblOptionsWorkingVMFolder.TabIndex = 18;
            this.lblOptionsWorkingVMFolder.Text = "Working Folder";
            this.toolTip1.SetToolTip(this.lblOptionsWorkingVMFolder, "Please enter the folder in which to store the cloned VMs. The images will be stored alongside the original image if this is not set.");
            // 
            // lblOptionsVMProvider
            // 
            this.lblOptionsVMProvider.AutoSize = true;
            this.lblOptionsVMProvider.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMProvider.Location = new System.Drawing.Point(146, 80);
            this.lblOptionsVMProvider.Name = "lblOptionsVMProvider";
            this.lblOptionsVMProvider.Size = new System.Drawing.Size(46, 13);
            this.lblOptionsVMProvider.TabIndex = 4;
            this.lblOptionsVMProvider.Text = "Provider";
            this.toolTip1.SetToolTip(this.lblOptionsVMProvider, "Select the provider of the VM service.");
            // 
            // lblOptionsBaseVMSnap
            // 
            this.lblOptionsBaseVMSnap.AutoSize = true;
            this.lblOptionsBaseVMSnap.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsBaseVMSnap.Location = new System.Drawing.Point(88, 351);
            this.lblOptionsBaseVMSnap.Name = "lblOptionsBaseVMSnap";
            this.lblOptionsBaseVMSnap.Size = new System.Drawing.Size(104, 13);
            this.lblOptionsBaseVMSnap.TabIndex = 20;
            this.lblOptionsBaseVMSnap.Text = "Base Snapshot Path";
            this.toolTip1.SetToolTip(this.lblOptionsBaseVMSnap, "Enter the path (from the first snapshot in the tree) to the snapshot that the VM will be reverted to, before each import. e.g. Snapshot1\\\\Snapshot2");
            // 
            // lblOptionsVMHostingPassword
            // 
            this.lblOptionsVMHostingPassword.AutoSize = true;
            this.lblOptionsVMHostingPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMHostingPassword.Location = new System.Drawing.Point(52, 459);
            this.lblOptionsVMHostingPassword.Name = "lblOptionsVMHostingPassword";
            this.lblOptionsVMHostingPassword.Size = new System.Drawing.Size(140, 13);
            this.lblOptionsVMHostingPassword.TabIndex = 31;
            this.lblOptionsVMHostingPassword.Text = "Hosting Password (Optional)";
            this.toolTip1.SetToolTip(this.lblOptionsVMHostingPassword, "Please enter the password of the account to that will be used to host the cloned VM. This will not be encrypted.");
            // 
            // tbHostingPassword
            // 
            this.tbHostingPassword.Location = new System.Drawing.Point(207, 456);
            this.tbHostingPassword.Name = "tbHostingPassword";
            this.tbHostingPassword.Size = new System.Drawing.Size(185, 20);
            this.tbHostingPassword.TabIndex = 32;
            this.tbHostingPassword.UseSystemPasswordChar = true;
            // 
            // lblOptionsBaseVMName
            // 
            this.lblOptionsBaseVMName.AutoSize = true;
            this.lblOptionsBaseVMName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsBaseVMName.Location = new System.Drawing.Point(89, 216);
            this.lblOptionsBaseVMName.Name = "lblOptionsBaseVMName";
            this.lblOptionsBaseVMName.Size = new System.Drawing.Size(103, 13);
            this.lblOptionsBaseVMName.TabIndex = 14;
            this.lblOptionsBaseVMName.Text = "VM Identifier (Name)";
            this.toolTip1.SetToolTip(this.lblOptionsBaseVMName, "Please enter the identifier for the virtual machine. This is the unique name you gave the VM when you created it");
            // 
            // tpRemoteAdmin
            // 
            this.tpRemoteAdmin.Controls.Add(this.chkDebug);
            this.tpRemoteAdmin.Controls.Add(this.lblOptionsVMMachineName);
            this.tpRemoteAdmin.Controls.Add(this.txtOptionsVMMachineName);
            this.tpRemoteAdmin.Controls.Add(this.txtOptionsPipeUsername);
            this.tpRemoteAdmin.Controls.Add(this.txtOptionsRemoteAdminPort);
            this.tpRemoteAdmin.Controls.Add(this.lblOptionsPipePassword);
            this.tpRemoteAdmin.Controls.Add(this.txtOptionsPipePassword);
            this.tpRemoteAdmin.Controls.Add(this.lblOptionsRemoteAdminPort);
            this.tpRemoteAdmin.Controls.Add(this.lblOptionsPipeUsername);
            this.tpRemoteAdmin.Controls.Add(this.lblOptionsRemoteAdminWithNamedPipes);
            this.tpRemoteAdmin.Controls.Add(this.cbOptionsRemoteAdminWithNamedPipes);
            this.tpRemoteAdmin.Location = new System.Drawing.Point(4, 22);
            this.tpRemoteAdmin.Name = "tpRemoteAdmin";
            this.tpRemoteAdmin.Padding = new System.Windows.Forms.Padding(3);
            this.tpRemoteAdmin.Size = new System.Drawing.Size(554, 508);
            this.tpRemoteAdmin.TabIndex = 1;
            this.tpRemoteAdmin.Text = "Remote Admin";
            this.tpRemoteAdmin.UseVisualStyleBackColor = true;
            // 
            // chkDebug
            // 
            this.chkDebug.AutoSize = true;
            this.chkDebug.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDebug.Location = new System.Drawing.Point(267, 170);
            this.chkDebug.Name = "chkDebug";
            this.chkDebug.Size = new System.Drawing.Size(118, 17);
            this.chkDebug.TabIndex = 10;
            this.chkDebug.Text = "Troubleshoot Errors";
            this.chkDebug.UseVisualStyleBackColor = true;
            // 
            // lblOptionsVMMachineName
            // 
            this.lblOptionsVMMachineName.AutoSize = true;
            this.lblOptionsVMMachineName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMMachineName.Location = new System.Drawing.Point(63, 23);
            this.lblOptionsVMMachineName.Name = "lblOptionsVMMachineName";
            this.lblOptionsVMMachineName.Size = new System.Drawing.Size(129, 13);
            this.lblOptionsVMMachineName.TabIndex = 0;
            this.lblOptionsVMMachineName.Text = "VM Guest Machine Name";
            this.toolTip1.SetToolTip(this.lblOptionsVMMachineName, "Please enter the IP address of the VM.  Do not include back slashes (\\\\).");
            // 
            // txtOptionsVMMachineName
            // 
            this.txtOptionsVMMachineName.Location = new System.Drawing.Point(200, 19);
            this.txtOptionsVMMachineName.Name = "txtOptionsVMMachineName";
            this.txtOptionsVMMachineName.Size = new System.Drawing.Size(185, 20);
            this.txtOptionsVMMachineName.TabIndex = 1;
            this.txtOptionsVMMachineName.Text = "<guest_machine_name>";
            // 
            // txtOptionsPipeUsername
            // 
            this.txtOptionsPipeUsername.Location = new System.Drawing.Point(200, 77);
            this.txtOptionsPipeUsername.Name = "txtOptionsPipeUsername";
            this.txtOptionsPipeUsername.Size = new System.Drawing.Size(185, 20);
            this.txtOptionsPipeUsername.TabIndex = 5;
            // 
            // txtOptionsRemoteAdminPort
            // 
            this.txtOptionsRemoteAdminPort.Location = new System.Drawing.Point(200, 135);
            this.txtOptionsRemoteAdminPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.txtOptionsRemoteAdminPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtOptionsRemoteAdminPort.Name = "txtOptionsRemoteAdminPort";
            this.txtOptionsRemoteAdminPort.Size = new System.Drawing.Size(185, 20);
            this.txtOptionsRemoteAdminPort.TabIndex = 9;
            this.txtOptionsRemoteAdminPort.Value = new decimal(new int[] {
            54593,
            0,
            0,
            0});
            // 
            // lblOptionsPipePassword
            // 
            this.lblOptionsPipePassword.AutoSize = true;
            this.lblOptionsPipePassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsPipePassword.Location = new System.Drawing.Point(78, 110);
            this.lblOptionsPipePassword.Name = "lblOptionsPipePassword";
            this.lblOptionsPipePassword.Size = new System.Drawing.Size(114, 13);
            this.lblOptionsPipePassword.TabIndex = 6;
            this.lblOptionsPipePassword.Text = "Named Pipe Password";
            this.toolTip1.SetToolTip(this.lblOptionsPipePassword, "Please enter the password of the named pipe user specified above.");
            // 
            // txtOptionsPipePassword
            // 
            this.txtOptionsPipePassword.Location = new System.Drawing.Point(200, 106);
            this.txtOptionsPipePassword.Name = "txtOptionsPipePassword";
            this.txtOptionsPipePassword.Size = new System.Drawing.Size(185, 20);
            this.txtOptionsPipePassword.TabIndex = 7;
            this.txtOptionsPipePassword.UseSystemPasswordChar = true;
            // 
            // lblOptionsRemoteAdminPort
            // 
            this.lblOptionsRemoteAdminPort.AutoSize = true;
            this.lblOptionsRemoteAdminPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsRemoteAdminPort.Location = new System.Drawing.Point(144, 139);
            this.lblOptionsRemoteAdminPort.Name = "lblOptionsRemoteAdminPort";
            this.lblOptionsRemoteAdminPort.Size = new System.Drawing.Size(48, 13);
            this.lblOptionsRemoteAdminPort.TabIndex = 8;
            this.lblOptionsRemoteAdminPort.Text = "Tcp Port";
            this.toolTip1.SetToolTip(this.lblOptionsRemoteAdminPort, "Please specify a tcp port used to communicate with RemoteAdmin in the VM. The default is 54593.\\r\\nTo change the port in the VM launch RemoteAdmin using: 'RemoteAdmin -tcp_port=xxx'");
            // 
            // lblOptionsPipeUsername
            // 
            this.lblOptionsPipeUsername.AutoSize = true;
            this.lblOptionsPipeUsername.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsPipeUsername.Location = new System.Drawing.Point(76, 81);
            this.lblOptionsPipeUsername.Name = "lblOptionsPipeUsername";
            this.lblOptionsPipeUsername.Size = new System.Drawing.Size(116, 13);
            this.lblOptionsPipeUsername.TabIndex = 4;
            this.lblOptionsPipeUsername.Text = "Named Pipe Username";
            this.toolTip1.SetToolTip(this.lblOptionsPipeUsername, resources.GetString("lblOptionsPipeUsername.ToolTip"));
            // 
            // lblOptionsRemoteAdminWithNamedPipes
            // 
            this.lblOptionsRemoteAdminWithNamedPipes.AutoSize = true;
            this.lblOptionsRemoteAdminWithNamedPipes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsRemoteAdminWithNamedPipes.Location = new System.Drawing.Point(102, 52);
            this.lblOptionsRemoteAdminWithNamedPipes.Name = "lblOptionsRemoteAdminWithNamedPipes";
            this.lblOptionsRemoteAdminWithNamedPipes.Size = new System.Drawing.Size(90, 13);
            this.lblOptionsRemoteAdminWithNamedPipes.TabIndex = 2;
            this.lblOptionsRemoteAdminWithNamedPipes.Text = "VM Control using:";
            this.toolTip1.SetToolTip(this.lblOptionsRemoteAdminWithNamedPipes, "Specify which method of remote procedure call will be used to control the VM.");
            // 
            // cbOptionsRemoteAdminWithNamedPipes
            // 
            this.cbOptionsRemoteAdminWithNamedPipes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOptionsRemoteAdminWithNamedPipes.FormattingEnabled = true;
            this.cbOptionsRemoteAdminWithNamedPipes.Items.AddRange(new object[] {
            "Named Pipe",
            "TCP"});
            this.cbOptionsRemoteAdminWithNamedPipes.Location = new System.Drawing.Point(200, 48);
            this.cbOptionsRemoteAdminWithNamedPipes.Name = "cbOptionsRemoteAdminWithNamedPipes";
            this.cbOptionsRemoteAdminWithNamedPipes.Size = new System.Drawing.Size(185, 21);
            this.cbOptionsRemoteAdminWithNamedPipes.Sorted = true;
            this.cbOptionsRemoteAdminWithNamedPipes.TabIndex = 3;
            this.cbOptionsRemoteAdminWithNamedPipes.SelectedIndexChanged += new System.EventHandler(this.cbOptionsRemoteAdminWithNamedPipes_SelectedIndexChanged);
            // 
            // tpReplaceables
            // 
            this.tpReplaceables.Controls.Add(this.galnorioReplaceables1);
            this.tpReplaceables.Location = new System.Drawing.Point(4, 22);
            this.tpReplaceables.Name = "tpReplaceables";
            this.tpReplaceables.Padding = new System.Windows.Forms.Padding(3);
            this.tpReplaceables.Size = new System.Drawing.Size(554, 508);
            this.tpReplaceables.TabIndex = 2;
            this.tpReplaceables.Text = "Replaceables";
            this.tpReplaceables.UseVisualStyleBackColor = true;
            // 
            // galnorioReplaceables1
            // 
            this.galnorioReplaceables1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galnorioReplaceables1.Location = new System.Drawing.Point(3, 3);
            this.galnorioReplaceables1.Name = "galnorioReplaceables1";
            this.galnorioReplaceables1.Replaceables = ((System.Collections.Generic.Dictionary<string, string>)(resources.GetObject("galnorioReplaceables1.Replaceables")));
            this.galnorioReplaceables1.Size = new System.Drawing.Size(548, 502);
            this.galnorioReplaceables1.TabIndex = 0;
            // 
            // tpOptional
            // 
            this.tpOptional.Controls.Add(this.lblOptionsVMCleanupAction);
            this.tpOptional.Controls.Add(this.cboOptionsVMCleanupAction);
            this.tpOptional.Controls.Add(this.chkOptionsVmwareNoSnap);
            this.tpOptional.Location = new System.Drawing.Point(4, 22);
            this.tpOptional.Name = "tpOptional";
            this.tpOptional.Padding = new System.Windows.Forms.Padding(3);
            this.tpOptional.Size = new System.Drawing.Size(554, 508);
            this.tpOptional.TabIndex = 3;
            this.tpOptional.Text = "Optional Configuration";
            this.tpOptional.UseVisualStyleBackColor = true;
            // 
            // lblOptionsVMCleanupAction
            // 
            this.lblOptionsVMCleanupAction.AutoSize = true;
            this.lblOptionsVMCleanupAction.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMCleanupAction.Location = new System.Drawing.Point(29, 50);
            this.lblOptionsVMCleanupAction.Name = "lblOptionsVMCleanupAction";
            this.lblOptionsVMCleanupAction.Size = new System.Drawing.Size(98, 13);
            this.lblOptionsVMCleanupAction.TabIndex = 1;
            this.lblOptionsVMCleanupAction.Text = "VM Cleanup Action";
            this.toolTip1.SetToolTip(this.lblOptionsVMCleanupAction, resources.GetString("lblOptionsVMCleanupAction.ToolTip"));
            // 
            // cboOptionsVMCleanupAction
            // 
            this.cboOptionsVMCleanupAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOptionsVMCleanupAction.FormattingEnabled = true;
            this.cboOptionsVMCleanupAction.Items.AddRange(new object[] {
            "Leave Running",
            "Power Off",
            "Suspend"});
            this.cboOptionsVMCleanupAction.Location = new System.Drawing.Point(135, 46);
            this.cboOptionsVMCleanupAction.Name = "cboOptionsVMCleanupAction";
            this.cboOptionsVMCleanupAction.Size = new System.Drawing.Size(185, 21);
            this.cboOptionsVMCleanupAction.Sorted = true;
            this.cboOptionsVMCleanupAction.TabIndex = 2;
            // 
            // chkOptionsVmwareNoSnap
            // 
            this.chkOptionsVmwareNoSnap.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.chkOptionsVmwareNoSnap.AutoSize = true;
            this.chkOptionsVmwareNoSnap.Checked = true;
            this.chkOptionsVmwareNoSnap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOptionsVmwareNoSnap.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkOptionsVmwareNoSnap.Location = new System.Drawing.Point(30, 23);
            this.chkOptionsVmwareNoSnap.Name = "chkOptionsVmwareNoSnap";
            this.chkOptionsVmwareNoSnap.Size = new System.Drawing.Size(149, 17);
            this.chkOptionsVmwareNoSnap.TabIndex = 0;
            this.chkOptionsVmwareNoSnap.Text = "User Managed Snapshots";
            this.toolTip1.SetToolTip(this.chkOptionsVmwareNoSnap, resources.GetString("chkOptionsVmwareNoSnap.ToolTip"));
            this.chkOptionsVmwareNoSnap.UseVisualStyleBackColor = true;
            // 
            // tpExternalProvider
            // 
            this.tpExternalProvider.Controls.Add(this.keyValuesEditor1);
            this.tpExternalProvider.Controls.Add(this.tbRemotingPort);
            this.tpExternalProvider.Controls.Add(this.tbRemotingAddress);
            this.tpExternalProvider.Controls.Add(this.tbProviderAssembly);
            this.tpExternalProvider.Controls.Add(this.tbProviderCodeType);
            this.tpExternalProvider.Controls.Add(this.lblOptionsProviderRemotingPort);
            this.tpExternalProvider.Controls.Add(this.label4);
            this.tpExternalProvider.Controls.Add(this.lblOptionsProviderRemotingAddress);
            this.tpExternalProvider.Controls.Add(this.chkUseRemoting);
            this.tpExternalProvider.Controls.Add(this.lblOptionsVMProviderCodeType);
            this.tpExternalProvider.Controls.Add(this.lblOptionsVMProviderAssembly);
            this.tpExternalProvider.Location = new System.Drawing.Point(4, 22);
            this.tpExternalProvider.Name = "tpExternalProvider";
            this.tpExternalProvider.Size = new System.Drawing.Size(554, 508);
            this.tpExternalProvider.TabIndex = 5;
            this.tpExternalProvider.Text = "Provider Plugin";
            this.tpExternalProvider.UseVisualStyleBackColor = true;
            // 
            // keyValuesEditor1
            // 
            this.keyValuesEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.keyValuesEditor1.KeyValues = ((System.Collections.Generic.Dictionary<string, string>)(resources.GetObject("keyValuesEditor1.KeyValues")));
            this.keyValuesEditor1.Location = new System.Drawing.Point(24, 236);
            this.keyValuesEditor1.Name = "keyValuesEditor1";
            this.keyValuesEditor1.Size = new System.Drawing.Size(485, 224);
            this.keyValuesEditor1.TabIndex = 9;
            // 
            // tbRemotingPort
            // 
            this.tbRemotingPort.Location = new System.Drawing.Point(200, 180);
            this.tbRemotingPort.Name = "tbRemotingPort";
            this.tbRemotingPort.Size = new System.Drawing.Size(250, 20);
            this.tbRemotingPort.TabIndex = 7;
            // 
            // tbRemotingAddress
            // 
            this.tbRemotingAddress.Location = new System.Drawing.Point(200, 151);
            this.tbRemotingAddress.Name = "tbRemotingAddress";
            this.tbRemotingAddress.Size = new System.Drawing.Size(250, 20);
            this.tbRemotingAddress.TabIndex = 6;
            // 
            // tbProviderAssembly
            // 
            this.tbProviderAssembly.Location = new System.Drawing.Point(200, 23);
            this.tbProviderAssembly.Name = "tbProviderAssembly";
            this.tbProviderAssembly.Size = new System.Drawing.Size(185, 20);
            this.tbProviderAssembly.TabIndex = 1;
            this.tbProviderAssembly.Text = "Path to the VM provider assembly";
            // 
            // tbProviderCodeType
            // 
            this.tbProviderCodeType.Location = new System.Drawing.Point(200, 52);
            this.tbProviderCodeType.Name = "tbProviderCodeType";
            this.tbProviderCodeType.Size = new System.Drawing.Size(185, 20);
            this.tbProviderCodeType.TabIndex = 3;
            this.tbProviderCodeType.Text = "<e.g. BriveTor.LanroNia.VMManagement.VMWareWorkstationManagement>";
            // 
            // lblOptionsProviderRemotingPort
            // 
            this.lblOptionsProviderRemotingPort.AutoSize = true;
            this.lblOptionsProviderRemotingPort.Location = new System.Drawing.Point(142, 184);
            this.lblOptionsProviderRemotingPort.Name = "lblOptionsProviderRemotingPort";
            this.lblOptionsProviderRemotingPort.Size = new System.Drawing.Size(50, 13);
            this.lblOptionsProviderRemotingPort.TabIndex = 8;
            this.lblOptionsProviderRemotingPort.Text = "TCP Port";
            this.toolTip1.SetToolTip(this.lblOptionsProviderRemotingPort, "The tcp port that remote provider implementation is listening on.");
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 220);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Configuration Settings:";
            // 
            // lblOptionsProviderRemotingAddress
            // 
            this.lblOptionsProviderRemotingAddress.AutoSize = true;
            this.lblOptionsProviderRemotingAddress.Location = new System.Drawing.Point(21, 155);
            this.lblOptionsProviderRemotingAddress.Name = "lblOptionsProviderRemotingAddress";
            this.lblOptionsProviderRemotingAddress.Size = new System.Drawing.Size(171, 13);
            this.lblOptionsProviderRemotingAddress.TabIndex = 5;
            this.lblOptionsProviderRemotingAddress.Text = "Remote Provider Machine Address";
            this.toolTip1.SetToolTip(this.lblOptionsProviderRemotingAddress, "The hostname or ip address of the machine hosting the remote provider implementation.");
            // 
            // chkUseRemoting
            // 
            this.chkUseRemoting.AutoSize = true;
            this.chkUseRemoting.Location = new System.Drawing.Point(99, 122);
            this.chkUseRemoting.Name = "chkUseRemoting";
            this.chkUseRemoting.Size = new System.Drawing.Size(93, 17);
            this.chkUseRemoting.TabIndex = 4;
            this.chkUseRemoting.Text = "Use Remoting";
            this.toolTip1.SetToolTip(this.chkUseRemoting, resources.GetString("chkUseRemoting.ToolTip"));
            this.chkUseRemoting.UseVisualStyleBackColor = true;
            // 
            // lblOptionsVMProviderCodeType
            // 
            this.lblOptionsVMProviderCodeType.AutoSize = true;
            this.lblOptionsVMProviderCodeType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMProviderCodeType.Location = new System.Drawing.Point(84, 55);
            this.lblOptionsVMProviderCodeType.Name = "lblOptionsVMProviderCodeType";
            this.lblOptionsVMProviderCodeType.Size = new System.Drawing.Size(101, 13);
            this.lblOptionsVMProviderCodeType.TabIndex = 2;
            this.lblOptionsVMProviderCodeType.Text = "Provider Code Type";
            this.toolTip1.SetToolTip(this.lblOptionsVMProviderCodeType, "The class in the VM provider plugin assembly that interacts with the VM technology.");
            // 
            // lblOptionsVMProviderAssembly
            // 
            this.lblOptionsVMProviderAssembly.AutoSize = true;
            this.lblOptionsVMProviderAssembly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptionsVMProviderAssembly.Location = new System.Drawing.Point(67, 26);
            this.lblOptionsVMProviderAssembly.Name = "lblOptionsVMProviderAssembly";
            this.lblOptionsVMProviderAssembly.Size = new System.Drawing.Size(118, 13);
            this.lblOptionsVMProviderAssembly.TabIndex = 0;
            this.lblOptionsVMProviderAssembly.Text = "Provider Assembly Path";
            this.toolTip1.SetToolTip(this.lblOptionsVMProviderAssembly, "The path to the VM provider plugin assembly.");
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOK.Location = new System.Drawing.Point(410, 545);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(492, 546);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbHelp
            // 
            this.pbHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbHelp.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pbHelp.Image = Images.help;
            this.pbHelp.Location = new System.Drawing.Point(535, 35);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(20, 20);
            this.pbHelp.TabIndex = 35;
            this.pbHelp.TabStop = false;
            this.pbHelp.Click += new System.EventHandler(this.pbHelp_Click);
            // 
            // VirtualMachineForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(572, 574);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VirtualMachineForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Virtual Machine Configuration";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tcOptional.ResumeLayout(false);
            this.tpVirtualMachine.ResumeLayout(false);
            this.tpVirtualMachine.PerformLayout();
            this.tpRemoteAdmin.ResumeLayout(false);
            this.tpRemoteAdmin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOptionsRemoteAdminPort)).EndInit();
            this.tpReplaceables.ResumeLayout(false);
            this.tpOptional.ResumeLayout(false);
            this.tpOptional.PerformLayout();
            this.tpExternalProvider.ResumeLayout(false);
            this.tpExternalProvider.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tcOptional;
        private System.Windows.Forms.TabPage tpVirtualMachine;
        private System.Windows.Forms.TextBox txtOptionsVSAdminUsername;
        private System.Windows.Forms.TextBox txtOptionsVSPort;
        private System.Windows.Forms.TextBox tbHostingUsername;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.TextBox tbActionTimeout;
        private System.Windows.Forms.TextBox tbAbortInstallationTimeout;
        private System.Windows.Forms.TextBox tbMSIOutputLocation;
        private System.Windows.Forms.TextBox tbNeedsInputTimeout;
        private System.Windows.Forms.TextBox tbWorkingFolder;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbBaseSnapshotPath;
        private System.Windows.Forms.TextBox tbIdentifier;
        private System.Windows.Forms.Label lblOptionsVSAdminPassword;
        private System.Windows.Forms.TextBox txtOptionsVSAdminPassword;
        private System.Windows.Forms.Label lblOptionsVSAdminUsername;
        private System.Windows.Forms.Label lblOptionsVSPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblOptionsVMConfigurationDescription;
        private System.Windows.Forms.Label lblOptionsVMActionTimeout;
        private System.Windows.Forms.Label lblOptionsVMHostingUsername;
        private System.Windows.Forms.Label lblOptionsVSMachine;
        private System.Windows.Forms.Label lblOptionsAbortInstallationTimeout;
        private System.Windows.Forms.Label lblOptionsVMConfigurationName;
        private System.Windows.Forms.Label lblOptionsNeedsInputTimeout;
        private System.Windows.Forms.Label lblOptionsMSIOutputLocation;
        private System.Windows.Forms.ComboBox cboProvider;
        private System.Windows.Forms.Label lblOptionsWorkingVMFolder;
        private System.Windows.Forms.Label lblOptionsVMProvider;
        private System.Windows.Forms.Label lblOptionsBaseVMSnap;
        private System.Windows.Forms.Label lblOptionsVMHostingPassword;
        private System.Windows.Forms.TextBox tbHostingPassword;
        private System.Windows.Forms.Label lblOptionsBaseVMName;
        private System.Windows.Forms.TabPage tpRemoteAdmin;
        private System.Windows.Forms.Label lblOptionsVMMachineName;
        private System.Windows.Forms.TextBox txtOptionsVMMachineName;
        private System.Windows.Forms.TextBox txtOptionsPipeUsername;
        private System.Windows.Forms.NumericUpDown txtOptionsRemoteAdminPort;
        private System.Windows.Forms.Label lblOptionsPipePassword;
        private System.Windows.Forms.TextBox txtOptionsPipePassword;
        private System.Windows.Forms.Label lblOptionsRemoteAdminPort;
        private System.Windows.Forms.Label lblOptionsPipeUsername;
        private System.Windows.Forms.Label lblOptionsRemoteAdminWithNamedPipes;
        private System.Windows.Forms.ComboBox cbOptionsRemoteAdminWithNamedPipes;
        private System.Windows.Forms.TabPage tpReplaceables;
        private BriveTor.ASM.Common.Controls.GALNORIOReplaceables galnorioReplaceables1;
        private System.Windows.Forms.TabPage tpOptional;
        private System.Windows.Forms.Label lblOptionsVMCleanupAction;
        private System.Windows.Forms.ComboBox cboOptionsVMCleanupAction;
        private System.Windows.Forms.CheckBox chkOptionsVmwareNoSnap;
        private System.Windows.Forms.TabPage tpExternalProvider;
        private System.Windows.Forms.TextBox tbRemotingPort;
        private System.Windows.Forms.TextBox tbRemotingAddress;
        private System.Windows.Forms.TextBox tbProviderAssembly;
        private System.Windows.Forms.TextBox tbProviderCodeType;
        private System.Windows.Forms.Label lblOptionsProviderRemotingPort;
        private System.Windows.Forms.Label lblOptionsProviderRemotingAddress;
        private System.Windows.Forms.CheckBox chkUseRemoting;
        private System.Windows.Forms.Label lblOptionsVMProviderCodeType;
        private System.Windows.Forms.Label lblOptionsVMProviderAssembly;
        private BriveTor.ASM.Common.Controls.KeyValuesEditor keyValuesEditor1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pbHelp;
        private System.Windows.Forms.Label lblOptionsVMOutputLocation;
        private System.Windows.Forms.TextBox tbVMOutputLocation;
        private System.Windows.Forms.CheckBox chkUseVMOutputLocation;
        private System.Windows.Forms.Label lblOptionsUseVMOutputLocation;
        private System.Windows.Forms.CheckBox chkDebug;
    }
}
