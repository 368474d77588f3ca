namespace TaskManager.Tasks
{
	partial class ExecutionProfileEditor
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.chkManual = new System.Windows.Forms.CheckBox();
			this.tabctrlCommand = new System.Windows.Forms.TabControl();
			this.tabCommand = new System.Windows.Forms.TabPage();
			this.chkExpandWriteFileReplaceables = new System.Windows.Forms.CheckBox();
			this.lblCommand = new System.Windows.Forms.Label();
			this.chkCaptureOutput = new System.Windows.Forms.CheckBox();
			this.cboCommandType = new System.Windows.Forms.ComboBox();
			this.btnEditScriptElement = new System.Windows.Forms.Button();
			this.txtElementValue = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtCommandName = new System.Windows.Forms.TextBox();
			this.cboWaitType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.chkFailExitCode = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.numExitCode = new System.Windows.Forms.NumericUpDown();
			this.cboShowWindow = new System.Windows.Forms.ComboBox();
			this.tabInterface = new System.Windows.Forms.TabPage();
			this.txtGuiText = new System.Windows.Forms.RichTextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkAllowEdit = new System.Windows.Forms.CheckBox();
			this.chkShowPage = new System.Windows.Forms.CheckBox();
			this.cboTextType = new System.Windows.Forms.ComboBox();
			this.btnDownCommand = new System.Windows.Forms.Button();
			this.btnUpCommand = new System.Windows.Forms.Button();
			this.btnRemoveCommand = new System.Windows.Forms.Button();
			this.btnAddCommand = new System.Windows.Forms.Button();
			this.lblSampleCommand = new System.Windows.Forms.Label();
			this.lbCommands = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabsProfile = new System.Windows.Forms.TabControl();
			this.tabCommands = new System.Windows.Forms.TabPage();
			this.tabReplaceables = new System.Windows.Forms.TabPage();
			this.galnorioReplaceables1 = new BriveTor.ASM.Common.Controls.GALNORIOReplaceables();
			this.label14 = new System.Windows.Forms.Label();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabctrlCommand.SuspendLayout();
			this.tabCommand.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numExitCode)).BeginInit();
			this.tabInterface.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tabsProfile.SuspendLayout();
			this.tabCommands.SuspendLayout();
			this.tabReplaceables.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(54, 10);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(527, 20);
			this.textBox1.TabIndex = 1;
			// 
			// chkManual
			// 
			this.chkManual.AutoSize = true;
			this.chkManual.Location = new System.Drawing.Point(16, 36);
			this.chkManual.Name = "chkManual";
			this.chkManual.Size = new System.Drawing.Size(181, 17);
			this.chkManual.TabIndex = 2;
			this.chkManual.Text = "Manually execute the commands";
			this.chkManual.UseVisualStyleBackColor = true;
			// 
			// tabctrlCommand
			// 
			this.tabctrlCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabctrlCommand.Controls.Add(this.tabCommand);
			this.tabctrlCommand.Controls.Add(this.tabInterface);
			this.tabctrlCommand.Location = new System.Drawing.Point(7, 125);
			this.tabctrlCommand.Name = "tabctrlCommand";
			this.tabctrlCommand.SelectedIndex = 0;
			this.tabctrlCommand.Size = new System.Drawing.Size(554, 201);
			this.tabctrlCommand.TabIndex = 0;
			// 
			// tabCommand
			// 
			this.tabCommand.Controls.Add(this.chkExpandWriteFileReplaceables);
			this.tabCommand.Controls.Add(this.lblCommand);
			this.tabCommand.Controls.Add(this.chkCaptureOutput);
			this.tabCommand.Controls.Add(this.cboCommandType);
			this.tabCommand.Controls.Add(this.btnEditScriptElement);
			this.tabCommand.Controls.Add(this.txtElementValue);
			this.tabCommand.Controls.Add(this.label2);
			this.tabCommand.Controls.Add(this.txtCommandName);
			this.tabCommand.Controls.Add(this.cboWaitType);
			this.tabCommand.Controls.Add(this.label3);
			this.tabCommand.Controls.Add(this.label5);
			this.tabCommand.Controls.Add(this.chkFailExitCode);
			this.tabCommand.Controls.Add(this.label4);
			this.tabCommand.Controls.Add(this.numExitCode);
			this.tabCommand.Controls.Add(this.cboShowWindow);
			this.tabCommand.Location = new System.Drawing.Point(4, 22);
			this.tabCommand.Name = "tabCommand";
			this.tabCommand.Size = new System.Drawing.Size(546, 175);
			this.tabCommand.TabIndex = 0;
			this.tabCommand.Text = "Command";
			this.tabCommand.UseVisualStyleBackColor = true;
			// 
			// chkExpandWriteFileReplaceables
			// 
			this.chkExpandWriteFileReplaceables.AutoSize = true;
			this.chkExpandWriteFileReplaceables.Location = new System.Drawing.Point(283, 149);
			this.chkExpandWriteFileReplaceables.Name = "chkExpandWriteFileReplaceables";
			this.chkExpandWriteFileReplaceables.Size = new System.Drawing.Size(187, 17);
			this.chkExpandWriteFileReplaceables.TabIndex = 17;
			this.chkExpandWriteFileReplaceables.Text = "Expand Replaceables In Contents";
			this.chkExpandWriteFileReplaceables.UseVisualStyleBackColor = true;
			// 
			// lblCommand
			// 
			this.lblCommand.AutoSize = true;
			this.lblCommand.Location = new System.Drawing.Point(4, 76);
			this.lblCommand.Name = "lblCommand";
			this.lblCommand.Size = new System.Drawing.Size(82, 13);
			this.lblCommand.TabIndex = 16;
			this.lblCommand.Text = "Target File Path";
			// 
			// chkCaptureOutput
			// 
			this.chkCaptureOutput.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkCaptureOutput.Location = new System.Drawing.Point(102, 149);
			this.chkCaptureOutput.Name = "chkCaptureOutput";
			this.chkCaptureOutput.Size = new System.Drawing.Size(166, 17);
			this.chkCaptureOutput.TabIndex = 7;
			this.chkCaptureOutput.Text = "Capture Output";
			this.chkCaptureOutput.UseVisualStyleBackColor = true;
			// 
			// cboCommandType
			// 
			this.cboCommandType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cboCommandType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCommandType.FormattingEnabled = true;
			this.cboCommandType.Location = new System.Drawing.Point(7, 46);
			this.cboCommandType.Name = "cboCommandType";
			this.cboCommandType.Size = new System.Drawing.Size(450, 21);
			this.cboCommandType.TabIndex = 12;
			this.cboCommandType.SelectedIndexChanged += new System.EventHandler(this.cboCommandType_SelectedIndexChanged);
			// 
			// btnEditScriptElement
			// 
			this.btnEditScriptElement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEditScriptElement.Location = new System.Drawing.Point(463, 44);
			this.btnEditScriptElement.Name = "btnEditScriptElement";
			this.btnEditScriptElement.Size = new System.Drawing.Size(75, 23);
			this.btnEditScriptElement.TabIndex = 11;
			this.btnEditScriptElement.Text = "Edit Script";
			this.btnEditScriptElement.UseVisualStyleBackColor = true;
			this.btnEditScriptElement.Visible = false;
			this.btnEditScriptElement.Click += new System.EventHandler(this.btnEditScriptElement_Click);
			// 
			// txtElementValue
			// 
			this.txtElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtElementValue.Location = new System.Drawing.Point(92, 73);
			this.txtElementValue.Name = "txtElementValue";
			this.txtElementValue.Size = new System.Drawing.Size(445, 20);
			this.txtElementValue.TabIndex = 10;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 18);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(35, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Name";
			// 
			// txtCommandName
			// 
			this.txtCommandName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtCommandName.Location = new System.Drawing.Point(49, 15);
			this.txtCommandName.Name = "txtCommandName";
			this.txtCommandName.Size = new System.Drawing.Size(202, 20);
			this.txtCommandName.TabIndex = 6;
			// 
			// cboWaitType
			// 
			this.cboWaitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboWaitType.FormattingEnabled = true;
			this.cboWaitType.Location = new System.Drawing.Point(66, 99);
			this.cboWaitType.Name = "cboWaitType";
			this.cboWaitType.Size = new System.Drawing.Size(202, 21);
			this.cboWaitType.TabIndex = 9;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(4, 102);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Wait Type";
			// 
			// label5
			// 
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(280, 128);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 13);
			this.label5.TabIndex = 13;
			this.label5.Text = "Expected Exit Code";
			// 
			// chkFailExitCode
			// 
			this.chkFailExitCode.AutoSize = true;
			this.chkFailExitCode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkFailExitCode.Location = new System.Drawing.Point(102, 126);
			this.chkFailExitCode.Name = "chkFailExitCode";
			this.chkFailExitCode.Size = new System.Drawing.Size(166, 17);
			this.chkFailExitCode.TabIndex = 12;
			this.chkFailExitCode.Text = "Fail on Unexpected Exit Code";
			this.chkFailExitCode.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(304, 102);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(76, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Show Window";
			// 
			// numExitCode
			// 
			this.numExitCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.numExitCode.Location = new System.Drawing.Point(388, 125);
			this.numExitCode.Maximum = new decimal(new int[] {
			-2147483648,
			0,
			0,
			0});
			this.numExitCode.Name = "numExitCode";
			this.numExitCode.Size = new System.Drawing.Size(150, 20);
			this.numExitCode.TabIndex = 14;
			// 
			// cboShowWindow
			// 
			this.cboShowWindow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cboShowWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboShowWindow.FormattingEnabled = true;
			this.cboShowWindow.Location = new System.Drawing.Point(388, 99);
			this.cboShowWindow.Name = "cboShowWindow";
			this.cboShowWindow.Size = new System.Drawing.Size(149, 21);
			this.cboShowWindow.TabIndex = 11;
			// 
			// tabInterface
			// 
			this.tabInterface.Controls.Add(this.txtGuiText);
			this.tabInterface.Controls.Add(this.groupBox3);
			this.tabInterface.Controls.Add(this.cboTextType);
			this.tabInterface.Location = new System.Drawing.Point(4, 22);
			this.tabInterface.Name = "tabInterface";
			this.tabInterface.Size = new System.Drawing.Size(546, 175);
			this.tabInterface.TabIndex = 0;
			this.tabInterface.Text = "User Interface";
			this.tabInterface.UseVisualStyleBackColor = true;
			// 
			// txtGuiText
			// 
			this.txtGuiText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtGuiText.Location = new System.Drawing.Point(14, 97);
			this.txtGuiText.Name = "txtGuiText";
			this.txtGuiText.Size = new System.Drawing.Size(529, 75);
			this.txtGuiText.TabIndex = 3;
			this.txtGuiText.Text = " ";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.chkAllowEdit);
			this.groupBox3.Controls.Add(this.chkShowPage);
			this.groupBox3.Location = new System.Drawing.Point(14, 14);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(529, 50);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			// 
			// chkAllowEdit
			// 
			this.chkAllowEdit.AutoSize = true;
			this.chkAllowEdit.Location = new System.Drawing.Point(16, 24);
			this.chkAllowEdit.Name = "chkAllowEdit";
			this.chkAllowEdit.Size = new System.Drawing.Size(273, 17);
			this.chkAllowEdit.TabIndex = 1;
			this.chkAllowEdit.Text = "Allow the user to edit the command before execution";
			this.chkAllowEdit.UseVisualStyleBackColor = true;
			// 
			// chkShowPage
			// 
			this.chkShowPage.AutoSize = true;
			this.chkShowPage.BackColor = System.Drawing.Color.White;
			this.chkShowPage.Location = new System.Drawing.Point(6, 0);
			this.chkShowPage.Name = "chkShowPage";
			this.chkShowPage.Size = new System.Drawing.Size(90, 17);
			this.chkShowPage.TabIndex = 0;
			this.chkShowPage.Text = "Show as step";
			this.chkShowPage.UseVisualStyleBackColor = false;
			this.chkShowPage.CheckedChanged += new System.EventHandler(this.chkShowPage_CheckedChanged);
			// 
			// cboTextType
			// 
			this.cboTextType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cboTextType.FormattingEnabled = true;
			this.cboTextType.Items.AddRange(new object[] {
			"Header Text",
			"Description",
			"Executing Text"});
			this.cboTextType.Location = new System.Drawing.Point(14, 70);
			this.cboTextType.Name = "cboTextType";
			this.cboTextType.Size = new System.Drawing.Size(529, 21);
			this.cboTextType.TabIndex = 2;
			this.cboTextType.SelectedIndexChanged += new System.EventHandler(this.cboTextType_SelectedIndexChanged);
			// 
			// btnDownCommand
			// 
			this.btnDownCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDownCommand.Image = Images.arrow_down_blue;
			this.btnDownCommand.Location = new System.Drawing.Point(537, 93);
			this.btnDownCommand.Name = "btnDownCommand";
			this.btnDownCommand.Size = new System.Drawing.Size(26, 26);
			this.btnDownCommand.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnDownCommand, "Run Command Later");
			this.btnDownCommand.UseVisualStyleBackColor = true;
			this.btnDownCommand.Click += new System.EventHandler(this.btnDownCommand_Click);
			// 
			// btnUpCommand
			// 
			this.btnUpCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUpCommand.Image = Images.arrow_up_blue;
			this.btnUpCommand.Location = new System.Drawing.Point(537, 68);
			this.btnUpCommand.Name = "btnUpCommand";
			this.btnUpCommand.Size = new System.Drawing.Size(26, 26);
			this.btnUpCommand.TabIndex = 3;
			this.toolTip1.SetToolTip(this.btnUpCommand, "Run Command Earlier");
			this.btnUpCommand.UseVisualStyleBackColor = true;
			this.btnUpCommand.Click += new System.EventHandler(this.btnUpCommand_Click);
			// 
			// btnRemoveCommand
			// 
			this.btnRemoveCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveCommand.Image = Images.delete;
			this.btnRemoveCommand.Location = new System.Drawing.Point(537, 35);
			this.btnRemoveCommand.Name = "btnRemoveCommand";
			this.btnRemoveCommand.Size = new System.Drawing.Size(26, 26);
			this.btnRemoveCommand.TabIndex = 2;
			this.toolTip1.SetToolTip(this.btnRemoveCommand, "Remove Command");
			this.btnRemoveCommand.UseVisualStyleBackColor = true;
			this.btnRemoveCommand.Click += new System.EventHandler(this.btnRemoveCommand_Click);
			// 
			// btnAddCommand
			// 
			this.btnAddCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddCommand.Image = Images.@add;
			this.btnAddCommand.Location = new System.Drawing.Point(537, 10);
			this.btnAddCommand.Name = "btnAddCommand";
			this.btnAddCommand.Size = new System.Drawing.Size(26, 26);
			this.btnAddCommand.TabIndex = 1;
			this.toolTip1.SetToolTip(this.btnAddCommand, "Add Command");
			this.btnAddCommand.UseVisualStyleBackColor = true;
			this.btnAddCommand.Click += new System.EventHandler(this.btnAddCommand_Click);
			// 
			// lblSampleCommand
			// 
			this.lblSampleCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSampleCommand.AutoEllipsis = true;
			this.lblSampleCommand.Location = new System.Drawing.Point(7, 329);
			this.lblSampleCommand.Name = "lblSampleCommand";
			this.lblSampleCommand.Size = new System.Drawing.Size(554, 60);
			this.lblSampleCommand.TabIndex = 16;
			// 
			// lbCommands
			// 
			this.lbCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbCommands.FormattingEnabled = true;
			this.lbCommands.Location = new System.Drawing.Point(7, 20);
			this.lbCommands.Name = "lbCommands";
			this.lbCommands.Size = new System.Drawing.Size(524, 95);
			this.lbCommands.TabIndex = 0;
			this.lbCommands.SelectedIndexChanged += new System.EventHandler(this.lbCommands_SelectedIndexChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(527, 488);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(446, 488);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tabsProfile
			// 
			this.tabsProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabsProfile.Controls.Add(this.tabCommands);
			this.tabsProfile.Controls.Add(this.tabReplaceables);
			this.tabsProfile.Location = new System.Drawing.Point(16, 60);
			this.tabsProfile.Name = "tabsProfile";
			this.tabsProfile.SelectedIndex = 0;
			this.tabsProfile.Size = new System.Drawing.Size(588, 418);
			this.tabsProfile.TabIndex = 6;
			// 
			// tabCommands
			// 
			this.tabCommands.Controls.Add(this.tabctrlCommand);
			this.tabCommands.Controls.Add(this.btnDownCommand);
			this.tabCommands.Controls.Add(this.btnUpCommand);
			this.tabCommands.Controls.Add(this.btnRemoveCommand);
			this.tabCommands.Controls.Add(this.btnAddCommand);
			this.tabCommands.Controls.Add(this.lblSampleCommand);
			this.tabCommands.Controls.Add(this.lbCommands);
			this.tabCommands.Location = new System.Drawing.Point(4, 22);
			this.tabCommands.Name = "tabCommands";
			this.tabCommands.Padding = new System.Windows.Forms.Padding(3);
			this.tabCommands.Size = new System.Drawing.Size(580, 392);
			this.tabCommands.TabIndex = 0;
			this.tabCommands.Text = "Commands";
			this.tabCommands.UseVisualStyleBackColor = true;
			// 
			// tabReplaceables
			// 
			this.tabReplaceables.Controls.Add(this.galnorioReplaceables1);
			this.tabReplaceables.Controls.Add(this.label14);
			this.tabReplaceables.Location = new System.Drawing.Point(4, 22);
			this.tabReplaceables.Name = "tabReplaceables";
			this.tabReplaceables.Padding = new System.Windows.Forms.Padding(3);
			this.tabReplaceables.Size = new System.Drawing.Size(580, 392);
			this.tabReplaceables.TabIndex = 1;
			this.tabReplaceables.Text = "Replaceables";
			this.tabReplaceables.UseVisualStyleBackColor = true;
			// 
			// galnorioReplaceables1
			// 
			this.galnorioReplaceables1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.galnorioReplaceables1.Location = new System.Drawing.Point(3, 69);
			this.galnorioReplaceables1.Name = "galnorioReplaceables1";
			this.galnorioReplaceables1.Replaceables = new System.Collections.Generic.Dictionary<string, string>();
			this.galnorioReplaceables1.Size = new System.Drawing.Size(574, 320);
			this.galnorioReplaceables1.TabIndex = 39;
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label14.Location = new System.Drawing.Point(16, 25);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(546, 41);
			this.label14.TabIndex = 38;
			this.label14.Text = "These replaceables are local to this profile and override the global replaceable values in the Install Capture Configuration screen.";
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn1.FillWeight = 30F;
			this.dataGridViewTextBoxColumn1.HeaderText = "Name";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn2.FillWeight = 70F;
			this.dataGridViewTextBoxColumn2.HeaderText = "Value";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// ExecutionProfileEditor
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(615, 523);
			this.Controls.Add(this.tabsProfile);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.chkManual);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(631, 561);
			this.Name = "ExecutionProfileEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edit Execution Profile";
			this.Load += new System.EventHandler(this.ExecutionProfileEditor_Load);
			this.tabctrlCommand.ResumeLayout(false);
			this.tabCommand.ResumeLayout(false);
			this.tabCommand.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numExitCode)).EndInit();
			this.tabInterface.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.tabsProfile.ResumeLayout(false);
			this.tabCommands.ResumeLayout(false);
			this.tabReplaceables.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.CheckBox chkManual;
		private System.Windows.Forms.ListBox lbCommands;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboWaitType;
		private System.Windows.Forms.ComboBox cboShowWindow;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox chkFailExitCode;
		private System.Windows.Forms.NumericUpDown numExitCode;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblSampleCommand;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnAddCommand;
		private System.Windows.Forms.Button btnDownCommand;
		private System.Windows.Forms.Button btnUpCommand;
		private System.Windows.Forms.Button btnRemoveCommand;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox chkCaptureOutput;
		private System.Windows.Forms.TabControl tabctrlCommand;
		private System.Windows.Forms.TabPage tabCommand;
		private System.Windows.Forms.TabPage tabInterface;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox chkAllowEdit;
		private System.Windows.Forms.CheckBox chkShowPage;
		private System.Windows.Forms.ComboBox cboTextType;
		private System.Windows.Forms.RichTextBox txtGuiText;
		private System.Windows.Forms.Button btnEditScriptElement;
		private System.Windows.Forms.TextBox txtElementValue;
		private System.Windows.Forms.ComboBox cboCommandType;
		private System.Windows.Forms.Label lblCommand;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtCommandName;
		private System.Windows.Forms.TabControl tabsProfile;
		private System.Windows.Forms.TabPage tabCommands;
		private System.Windows.Forms.TabPage tabReplaceables;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.CheckBox chkExpandWriteFileReplaceables;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private BriveTor.ASM.Common.Controls.GALNORIOReplaceables galnorioReplaceables1;
	}
}
