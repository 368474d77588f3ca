
namespace BriveTor.ASM.Import.Controls
{
    internal partial class SearchForApplicationsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchForApplicationsDialog));
            this.lblProductMappingValue = new System.Windows.Forms.Label();
            this.chkSearchMST = new System.Windows.Forms.CheckBox();
            this.lblGroup = new System.Windows.Forms.Label();
            this.chkBlockSize = new System.Windows.Forms.CheckBox();
            this.numBlockNumber = new System.Windows.Forms.NumericUpDown();
            this.lblBlockNumber = new System.Windows.Forms.Label();
            this.numBlockSize = new System.Windows.Forms.NumericUpDown();
            this.chkNonMsi = new System.Windows.Forms.CheckBox();
            this.chkMSI = new System.Windows.Forms.CheckBox();
            this.cbExtension = new System.Windows.Forms.ComboBox();
            this.cbFilname = new System.Windows.Forms.ComboBox();
            this.chkRecursive = new System.Windows.Forms.CheckBox();
            this.btnDirectory = new System.Windows.Forms.Button();
            this.tbDirectory = new System.Windows.Forms.TextBox();
            this.lblDirectory = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.bwtFindFiles = new System.ComponentModel.BackgroundWorker();
            this.lblProductMapping = new System.Windows.Forms.Label();
            this.cboProductMapping = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bOptions = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupSelectionControl1 = new BriveTor.ASM.Applications.Controls.GroupSelectionControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            ((System.ComponentModel.ISupportInitialize)(this.numBlockNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlockSize)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProductMappingValue
            // 
            resources.ApplyResources(this.lblProductMappingValue, "lblProductMappingValue");
            this.lblProductMappingValue.Name = "lblProductMappingValue";
            // 
            // chkSearchMST
            // 
            resources.ApplyResources(this.chkSearchMST, "chkSearchMST");
            this.chkSearchMST.Checked = true;
            this.chkSearchMST.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSearchMST.Name = "chkSearchMST";
            this.chkSearchMST.UseVisualStyleBackColor = true;
            // 
            // lblGroup
            // 
            resources.ApplyResources(this.lblGroup, "lblGroup");
            this.lblGroup.Name = "lblGroup";
            // 
            // chkBlockSize
            // 
            resources.ApplyResources(this.chkBlockSize, "chkBlockSize");
            this.chkBlockSize.Checked = true;
            this.chkBlockSize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBlockSize.Name = "chkBlockSize";
            this.chkBlockSize.UseVisualStyleBackColor = true;
            this.chkBlockSize.CheckedChanged += new System.EventHandler(this.chkBlockSize_CheckedChanged);
            // 
            // numBlockNumber
            // 
            resources.ApplyResources(this.numBlockNumber, "numBlockNumber");
            this.numBlockNumber.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numBlockNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numBlockNumber.Name = "numBlockNumber";
            this.numBlockNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numBlockNumber.ValueChanged += new System.EventHandler(this.numBlockNumber_ValueChanged);
            // 
            // lblBlockNumber
            // 
            resources.ApplyResources(this.lblBlockNumber, "lblBlockNumber");
            this.lblBlockNumber.Name = "lblBlockNumber";
            // 
            // numBlockSize
            // 
            this.numBlockSize.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            resources.ApplyResources(this.numBlockSize, "numBlockSize");
            this.numBlockSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numBlockSize.Name = "numBlockSize";
            this.numBlockSize.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numBlockSize.ValueChanged += new System.EventHandler(this.numBlockSize_ValueChanged);
            // 
            // chkNonMsi
            // 
            resources.ApplyResources(this.chkNonMsi, "chkNonMsi");
            this.chkNonMsi.Name = "chkNonMsi";
            this.chkNonMsi.UseVisualStyleBackColor = true;
            this.chkNonMsi.CheckedChanged += new System.EventHandler(this.chkNonMsi_CheckedChanged);
            // 
            // chkMSI
            // 
            resources.ApplyResources(this.chkMSI, "chkMSI");
            this.chkMSI.Checked = true;
            this.chkMSI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMSI.Name = "chkMSI";
            this.chkMSI.UseVisualStyleBackColor = true;
            // 
            // cbExtension
            // 
            this.cbExtension.FormattingEnabled = true;
            this.cbExtension.Items.AddRange(new object[] {
            resources.GetString("cbExtension.Items"),
            resources.GetString("cbExtension.Items1"),
            resources.GetString("cbExtension.Items2"),
            resources.GetString("cbExtension.Items3"),
            resources.GetString("cbExtension.Items4")});
            resources.ApplyResources(this.cbExtension, "cbExtension");
            this.cbExtension.Name = "cbExtension";
            // 
            // cbFilname
            // 
            this.cbFilname.FormattingEnabled = true;
            this.cbFilname.Items.AddRange(new object[] {
            resources.GetString("cbFilname.Items")});
            resources.ApplyResources(this.cbFilname, "cbFilname");
            this.cbFilname.Name = "cbFilname";
            // 
            // chkRecursive
            // 
            resources.ApplyResources(this.chkRecursive, "chkRecursive");
            this.chkRecursive.Name = "chkRecursive";
            this.chkRecursive.UseVisualStyleBackColor = true;
            // 
            // btnDirectory
            // 
            this.btnDirectory.BackColor = System.Drawing.Color.Transparent;
            this.btnDirectory.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnDirectory, "btnDirectory");
            this.btnDirectory.Name = "btnDirectory";
            this.btnDirectory.UseVisualStyleBackColor = false;
            this.btnDirectory.Click += new System.EventHandler(this.btnDirectory_Click);
            // 
            // tbDirectory
            // 
            resources.ApplyResources(this.tbDirectory, "tbDirectory");
            this.tbDirectory.Name = "tbDirectory";
            // 
            // lblDirectory
            // 
            resources.ApplyResources(this.lblDirectory, "lblDirectory");
            this.lblDirectory.Name = "lblDirectory";
            // 
            // lblFileName
            // 
            resources.ApplyResources(this.lblFileName, "lblFileName");
            this.lblFileName.Name = "lblFileName";
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.BackColor = System.Drawing.Color.Transparent;
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblProductMapping
            // 
            resources.ApplyResources(this.lblProductMapping, "lblProductMapping");
            this.lblProductMapping.Name = "lblProductMapping";
            // 
            // cboProductMapping
            // 
            this.cboProductMapping.FormattingEnabled = true;
            resources.ApplyResources(this.cboProductMapping, "cboProductMapping");
            this.cboProductMapping.Name = "cboProductMapping";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblFileName);
            this.groupBox1.Controls.Add(this.cbFilname);
            this.groupBox1.Controls.Add(this.cbExtension);
            this.groupBox1.Controls.Add(this.chkMSI);
            this.groupBox1.Controls.Add(this.chkNonMsi);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bOptions
            // 
            resources.ApplyResources(this.bOptions, "bOptions");
            this.bOptions.FlatAppearance.BorderSize = 0;
            this.bOptions.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.bOptions.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.bOptions.Image = Images.options_expand;
            this.bOptions.Name = "bOptions";
            this.bOptions.UseVisualStyleBackColor = true;
            this.bOptions.Click += new System.EventHandler(this.bOptions_Click);
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.lblBlockNumber);
            this.tabPage2.Controls.Add(this.numBlockSize);
            this.tabPage2.Controls.Add(this.numBlockNumber);
            this.tabPage2.Controls.Add(this.chkBlockSize);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.lblProductMapping);
            this.tabPage3.Controls.Add(this.cboProductMapping);
            this.tabPage3.Controls.Add(this.lblGroup);
            this.tabPage3.Controls.Add(this.lblProductMappingValue);
            this.tabPage3.Controls.Add(this.chkSearchMST);
            this.tabPage3.Controls.Add(this.groupSelectionControl1);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupSelectionControl1
            // 
            this.groupSelectionControl1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.groupSelectionControl1, "groupSelectionControl1");
            this.groupSelectionControl1.Name = "groupSelectionControl1";
            this.groupSelectionControl1.SelectedGroupIDs = ((System.Collections.Generic.List<int>)(resources.GetObject("groupSelectionControl1.SelectedGroupIDs")));
            this.groupSelectionControl1.SelectedText = "All Apps Selected";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // SearchForApplicationsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.bOptions);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkRecursive);
            this.Controls.Add(this.btnDirectory);
            this.Controls.Add(this.tbDirectory);
            this.Controls.Add(this.lblDirectory);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchForApplicationsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchForApplicationsDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numBlockNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlockSize)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFileName;
        public System.Windows.Forms.TextBox tbDirectory;
        private System.Windows.Forms.Label lblDirectory;
        private System.Windows.Forms.Button btnDirectory;
        public System.Windows.Forms.ComboBox cbFilname;
        private System.Windows.Forms.Button btnClose;
        internal System.Windows.Forms.Button btnSearch;
        private System.ComponentModel.BackgroundWorker bwtFindFiles;
        internal System.Windows.Forms.NumericUpDown numBlockNumber;
        internal System.Windows.Forms.Label lblBlockNumber;
        internal System.Windows.Forms.NumericUpDown numBlockSize;
        internal System.Windows.Forms.CheckBox chkBlockSize;
        private BriveTor.ASM.Applications.Controls.GroupSelectionControl groupSelectionControl1;
        private System.Windows.Forms.Label lblGroup;
        internal System.Windows.Forms.CheckBox chkNonMsi;
        internal System.Windows.Forms.CheckBox chkMSI;
        internal System.Windows.Forms.ComboBox cbExtension;
        public System.Windows.Forms.CheckBox chkSearchMST;
        internal System.Windows.Forms.CheckBox chkRecursive;
        internal System.Windows.Forms.Label lblProductMappingValue;
        internal System.Windows.Forms.Label lblProductMapping;
        internal System.Windows.Forms.ComboBox cboProductMapping;
        internal System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bOptions;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabControl tabControl1;
    }
}
