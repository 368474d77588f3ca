namespace BriveTor.ASM.Integration
{
    partial class AdSccmReportForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Appearance appearance1;
        private Infragistics.Win.Appearance appearance2;
        private Infragistics.Win.Appearance appearance3;
        private Infragistics.Win.Appearance appearance4;
        private Infragistics.Win.Appearance appearance5;
        private Infragistics.Win.Appearance appearance6;
        private Infragistics.Win.Appearance appearance7;
        private System.Windows.Forms.SplitContainer splitter;
        private System.Windows.Forms.Panel ribbon;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radOus;
        private System.Windows.Forms.RadioButton radAdGroups;
        private System.Windows.Forms.RadioButton radUsers;
        private System.Windows.Forms.RadioButton radComputers;
        private System.Windows.Forms.Panel pnlLhs;
        private System.Windows.Forms.Label lblLhs;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceGridLhs;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridLhs;
        private System.Windows.Forms.Panel pnlRhs;
        private System.Windows.Forms.Label lblRhs;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceGridRhs;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridRhs;
        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.RadioButton radSccmCollections;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnViewReport;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripComboBox cbModule;
        private System.Windows.Forms.ToolStripLabel label1;
        private System.Windows.Forms.Label lblCancel;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.PictureBox pictLoading;
        private System.ComponentModel.BackgroundWorker workerComputers;
        private System.ComponentModel.BackgroundWorker workerUsers;

        private readonly BriveTor.ASM.Common.Controls.SelectAllCheckBox aSelectAllCheckBox = new BriveTor.ASM.Common.Controls.SelectAllCheckBox();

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdSccmReportForm));
            this.appearance1 = new Infragistics.Win.Appearance();
            this.appearance2 = new Infragistics.Win.Appearance();
            this.appearance3 = new Infragistics.Win.Appearance();
            this.appearance4 = new Infragistics.Win.Appearance();
            this.appearance5 = new Infragistics.Win.Appearance();
            this.appearance6 = new Infragistics.Win.Appearance();
            this.appearance7 = new Infragistics.Win.Appearance();
            this.splitter = new System.Windows.Forms.SplitContainer();
            this.pnlLhs = new System.Windows.Forms.Panel();
            this.gridLhs = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tree = new System.Windows.Forms.TreeView();
            this.lblLhs = new System.Windows.Forms.Label();
            this.pnlRhs = new System.Windows.Forms.Panel();
            this.gridRhs = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblRhs = new System.Windows.Forms.Label();
            this.uDataSourceGridRhs = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.uDataSourceGridLhs = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ribbon = new System.Windows.Forms.Panel();
            this.pictLoading = new System.Windows.Forms.PictureBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.lblCancel = new System.Windows.Forms.Label();
            this.radComputers = new System.Windows.Forms.RadioButton();
            this.radUsers = new System.Windows.Forms.RadioButton();
            this.radSccmCollections = new System.Windows.Forms.RadioButton();
            this.radAdGroups = new System.Windows.Forms.RadioButton();
            this.radOus = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnViewReport = new System.Windows.Forms.ToolStripButton();
            this.cbModule = new System.Windows.Forms.ToolStripComboBox();
            this.label1 = new System.Windows.Forms.ToolStripLabel();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.workerComputers = new System.ComponentModel.BackgroundWorker();
            this.workerUsers = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            this.pnlLhs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLhs)).BeginInit();
            this.pnlRhs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRhs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceGridRhs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceGridLhs)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ribbon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).BeginInit();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitter.Panel1.Controls.Add(this.pnlLhs);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitter.Panel2.Controls.Add(this.pnlRhs);
            // 
            // pnlLhs
            // 
            this.pnlLhs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLhs.Controls.Add(this.gridLhs);
            this.pnlLhs.Controls.Add(this.tree);
            this.pnlLhs.Controls.Add(this.lblLhs);
            resources.ApplyResources(this.pnlLhs, "pnlLhs");
            this.pnlLhs.Name = "pnlLhs";
            // 
            // gridLhs
            // 
            this.appearance1.BackColor = System.Drawing.SystemColors.Window;
            this.appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridLhs.DisplayLayout.Appearance = this.appearance1;
            this.gridLhs.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridLhs.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridLhs.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridLhs.DisplayLayout.GroupByBox.Hidden = true;
            this.gridLhs.DisplayLayout.MaxColScrollRegions = 1;
            this.gridLhs.DisplayLayout.MaxRowScrollRegions = 1;
            this.appearance2.BackColor = System.Drawing.SystemColors.Window;
            this.appearance2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridLhs.DisplayLayout.Override.ActiveCellAppearance = this.appearance2;
            this.appearance3.BackColor = System.Drawing.SystemColors.Highlight;
            this.appearance3.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridLhs.DisplayLayout.Override.ActiveRowAppearance = this.appearance3;
            this.gridLhs.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridLhs.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridLhs.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.appearance4.BackColor = System.Drawing.SystemColors.Window;
            this.gridLhs.DisplayLayout.Override.CardAreaAppearance = this.appearance4;
            this.appearance5.BorderColor = System.Drawing.Color.Silver;
            this.appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridLhs.DisplayLayout.Override.CellAppearance = this.appearance5;
            this.gridLhs.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridLhs.DisplayLayout.Override.CellPadding = 0;
            this.gridLhs.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DateTime;
            this.gridLhs.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.gridLhs.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridLhs.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.appearance6.BackColor = System.Drawing.SystemColors.Window;
            this.appearance6.BorderColor = System.Drawing.Color.Silver;
            this.gridLhs.DisplayLayout.Override.RowAppearance = this.appearance6;
            this.gridLhs.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.gridLhs.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.gridLhs.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridLhs.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.gridLhs.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.gridLhs.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.appearance7.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridLhs.DisplayLayout.Override.TemplateAddRowAppearance = this.appearance7;
            this.gridLhs.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridLhs.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridLhs, "gridLhs");
            this.gridLhs.Name = "gridLhs";
            this.gridLhs.AfterRowActivate += new System.EventHandler(this.gridLhs_AfterRowActivate);
            this.gridLhs.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellChange);
            // 
            // tree
            // 
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tree.CheckBoxes = true;
            resources.ApplyResources(this.tree, "tree");
            this.tree.HideSelection = false;
            this.tree.Name = "tree";
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            // 
            // lblLhs
            // 
            this.lblLhs.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblLhs, "lblLhs");
            this.lblLhs.Name = "lblLhs";
            // 
            // pnlRhs
            // 
            this.pnlRhs.BackColor = System.Drawing.Color.Transparent;
            this.pnlRhs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRhs.Controls.Add(this.gridRhs);
            this.pnlRhs.Controls.Add(this.lblRhs);
            resources.ApplyResources(this.pnlRhs, "pnlRhs");
            this.pnlRhs.Name = "pnlRhs";
            // 
            // gridRhs
            // 
            this.gridRhs.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridRhs.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridRhs.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridRhs.DisplayLayout.GroupByBox.Hidden = true;
            this.gridRhs.DisplayLayout.MaxColScrollRegions = 1;
            this.gridRhs.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridRhs.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridRhs.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridRhs.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridRhs.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridRhs.DisplayLayout.Override.CellPadding = 0;
            this.gridRhs.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DateTime;
            this.gridRhs.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.gridRhs.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridRhs.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.gridRhs.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.gridRhs.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.gridRhs.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridRhs.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.gridRhs.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.gridRhs.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.gridRhs.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridRhs.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.gridRhs, "gridRhs");
            this.gridRhs.Name = "gridRhs";
            this.gridRhs.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellChange);
            // 
            // lblRhs
            // 
            this.lblRhs.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblRhs, "lblRhs");
            this.lblRhs.Name = "lblRhs";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Transparent;
            this.pnlMain.Controls.Add(this.panel1);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Name = "pnlMain";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Beige;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.splitter);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ribbon
            // 
            this.ribbon.Controls.Add(this.pictLoading);
            this.ribbon.Controls.Add(this.lblLoading);
            this.ribbon.Controls.Add(this.lblCancel);
            this.ribbon.Controls.Add(this.radComputers);
            this.ribbon.Controls.Add(this.radUsers);
            this.ribbon.Controls.Add(this.radSccmCollections);
            this.ribbon.Controls.Add(this.radAdGroups);
            this.ribbon.Controls.Add(this.radOus);
            this.ribbon.Controls.Add(this.label2);
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.Name = "ribbon";
            // 
            // pictLoading
            // 
            resources.ApplyResources(this.pictLoading, "pictLoading");
            this.pictLoading.Image = global::BriveTor.ASM.Images.loading16;
            this.pictLoading.Name = "pictLoading";
            this.pictLoading.TabStop = false;
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // lblCancel
            // 
            this.lblCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.lblCancel, "lblCancel");
            this.lblCancel.ForeColor = System.Drawing.Color.Blue;
            this.lblCancel.Name = "lblCancel";
            this.lblCancel.Click += new System.EventHandler(this.lblCancel_Click);
            // 
            // radComputers
            // 
            this.radComputers.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radComputers, "radComputers");
            this.radComputers.Name = "radComputers";
            this.radComputers.TabStop = true;
            this.radComputers.UseVisualStyleBackColor = false;
            this.radComputers.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // radUsers
            // 
            this.radUsers.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radUsers, "radUsers");
            this.radUsers.Name = "radUsers";
            this.radUsers.TabStop = true;
            this.radUsers.UseVisualStyleBackColor = false;
            this.radUsers.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // radSccmCollections
            // 
            this.radSccmCollections.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radSccmCollections, "radSccmCollections");
            this.radSccmCollections.Name = "radSccmCollections";
            this.radSccmCollections.TabStop = true;
            this.radSccmCollections.UseVisualStyleBackColor = false;
            this.radSccmCollections.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // radAdGroups
            // 
            this.radAdGroups.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radAdGroups, "radAdGroups");
            this.radAdGroups.Name = "radAdGroups";
            this.radAdGroups.TabStop = true;
            this.radAdGroups.UseVisualStyleBackColor = false;
            this.radAdGroups.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // radOus
            // 
            this.radOus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radOus, "radOus");
            this.radOus.Name = "radOus";
            this.radOus.TabStop = true;
            this.radOus.UseVisualStyleBackColor = false;
            this.radOus.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnViewReport,
            this.cbModule,
            this.label1,
            this.btnRefresh});
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnViewReport
            // 
            this.btnViewReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnViewReport.Image = global::BriveTor.ASM.Images.reports_16x16_32;
            resources.ApplyResources(this.btnViewReport, "btnViewReport");
            this.btnViewReport.Name = "btnViewReport";
            this.btnViewReport.Click += new System.EventHandler(this.btnViewReport_Click);
            // 
            // cbModule
            // 
            this.cbModule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cbModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbModule, "cbModule");
            this.cbModule.Name = "cbModule";
            // 
            // label1
            // 
            this.label1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            resources.ApplyResources(this.label1, "label1");
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::BriveTor.ASM.Images.refresh;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // workerComputers
            // 
            this.workerComputers.WorkerReportsProgress = true;
            this.workerComputers.WorkerSupportsCancellation = true;
            this.workerComputers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerComputers_DoWork);
            this.workerComputers.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.workerComputers_ProgressChanged);
            this.workerComputers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerComputers_RunWorkerCompleted);
            // 
            // workerUsers
            // 
            this.workerUsers.WorkerReportsProgress = true;
            this.workerUsers.WorkerSupportsCancellation = true;
            this.workerUsers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerUsers_DoWork);
            this.workerUsers.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.workerUsers_ProgressChanged);
            this.workerUsers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerUsers_RunWorkerCompleted);
            // 
            // AdSccmReportForm
            // 
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "AdSccmReportForm";
            resources.ApplyResources(this, "$this");
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            this.pnlLhs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLhs)).EndInit();
            this.pnlRhs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRhs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceGridRhs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceGridLhs)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ribbon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).EndInit();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
