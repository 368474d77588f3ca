namespace BriveTor.ASM.Integration
{
    partial class ExternDataManagementForm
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
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.chkAppName = new System.Windows.Forms.CheckBox();
            this.chkManufacturer = new System.Windows.Forms.CheckBox();
            this.chkVersion = new System.Windows.Forms.CheckBox();
            this.btnDeleteMapping = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridSources = new System.Windows.Forms.DataGridView();
            this.gridData = new System.Windows.Forms.DataGridView();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnRefresh);
            this.panelButtons.Controls.Add(this.btnCheckAll);
            this.panelButtons.Controls.Add(this.chkAppName);
            this.panelButtons.Controls.Add(this.chkManufacturer);
            this.panelButtons.Controls.Add(this.chkVersion);
            this.panelButtons.Controls.Add(this.btnDeleteMapping);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(760, 32);
            this.panelButtons.TabIndex = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 23);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnCheckAll
            // 
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Size = new System.Drawing.Size(90, 23);
            this.btnCheckAll.TabIndex = 1;
            this.btnCheckAll.Text = "Check all";
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // chkAppName
            // 
            this.chkAppName.AutoSize = true;
            this.chkAppName.Checked = true;
            this.chkAppName.Name = "chkAppName";
            this.chkAppName.TabIndex = 2;
            this.chkAppName.Text = "Name";
            // 
            // chkManufacturer
            // 
            this.chkManufacturer.AutoSize = true;
            this.chkManufacturer.Checked = true;
            this.chkManufacturer.Name = "chkManufacturer";
            this.chkManufacturer.TabIndex = 3;
            this.chkManufacturer.Text = "Manufacturer";
            // 
            // chkVersion
            // 
            this.chkVersion.AutoSize = true;
            this.chkVersion.Checked = true;
            this.chkVersion.Name = "chkVersion";
            this.chkVersion.TabIndex = 4;
            this.chkVersion.Text = "Version";
            // 
            // btnDeleteMapping
            // 
            this.btnDeleteMapping.Enabled = false;
            this.btnDeleteMapping.Name = "btnDeleteMapping";
            this.btnDeleteMapping.Size = new System.Drawing.Size(110, 23);
            this.btnDeleteMapping.TabIndex = 5;
            this.btnDeleteMapping.Text = "Delete mapping";
            this.btnDeleteMapping.Click += new System.EventHandler(this.btnDeleteMapping_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 32);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.gridSources);
            this.splitContainer1.Panel2.Controls.Add(this.gridData);
            this.splitContainer1.Size = new System.Drawing.Size(760, 468);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 1;
            // 
            // gridSources
            // 
            this.gridSources.AllowUserToAddRows = false;
            this.gridSources.AllowUserToDeleteRows = false;
            this.gridSources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSources.MultiSelect = false;
            this.gridSources.Name = "gridSources";
            this.gridSources.ReadOnly = true;
            this.gridSources.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridSources.TabIndex = 0;
            this.gridSources.SelectionChanged += new System.EventHandler(this.gridSources_SelectionChanged);
            // 
            // gridData
            // 
            this.gridData.AllowUserToAddRows = false;
            this.gridData.AllowUserToDeleteRows = false;
            this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridData.Name = "gridData";
            this.gridData.ReadOnly = true;
            this.gridData.TabIndex = 0;
            // 
            // ExternDataManagementForm
            // 
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelButtons);
            this.Name = "ExternDataManagementForm";
            this.Size = new System.Drawing.Size(760, 500);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnCheckAll;
        private System.Windows.Forms.CheckBox chkAppName;
        private System.Windows.Forms.CheckBox chkManufacturer;
        private System.Windows.Forms.CheckBox chkVersion;
        private System.Windows.Forms.Button btnDeleteMapping;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView gridSources;
        private System.Windows.Forms.DataGridView gridData;
    }
}
