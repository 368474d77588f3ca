namespace BriveTor.LanroNia.Discovery
{
    partial class DiscoveredApplicationsControl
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(-1970619307);
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoveredApplicationsControl));
            this.ugDiscoveredApps = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.bwApplyChanges = new System.ComponentModel.BackgroundWorker();
            this.bwDiscoverApps = new System.ComponentModel.BackgroundWorker();
            this.bwRetrieveDeployedPackages = new System.ComponentModel.BackgroundWorker();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnNextRow = new System.Windows.Forms.Button();
            this.labelSuggestedConfidence = new System.Windows.Forms.Label();
            this.btnChoosePackage = new System.Windows.Forms.Button();
            this.cboSuggestionFilter = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ugSuggestedPackages = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelSubBanner = new System.Windows.Forms.Panel();
            this.labelManagedPackageLinking = new System.Windows.Forms.Label();
            this.galnorioToolStrip2 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.lblLeader = new System.Windows.Forms.ToolStripLabel();
            this.btnGroupDuplicates = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lblRationalize = new System.Windows.Forms.ToolStripLabel();
            this.btnReview = new System.Windows.Forms.ToolStripButton();
            this.btnMigrate = new System.Windows.Forms.ToolStripButton();
            this.btnRetire = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblUsage = new System.Windows.Forms.ToolStripLabel();
            this.btnInstalledMachines = new System.Windows.Forms.ToolStripSplitButton();
            this.InstalledMachinesToolStripMenuItemAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.InstalledMachinesToolStripMenuItemMost = new System.Windows.Forms.ToolStripMenuItem();
            this.InstalledMachinesToolStripMenuItemMany = new System.Windows.Forms.ToolStripMenuItem();
            this.InstalledMachinesToolStripMenuItemSome = new System.Windows.Forms.ToolStripMenuItem();
            this.InstalledMachinesToolStripMenuItemFew = new System.Windows.Forms.ToolStripMenuItem();
            this.InstalledMachinesToolStripMenuItemVeryFew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.InstalledMachinesToolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.btnActiveMachines = new System.Windows.Forms.ToolStripSplitButton();
            this.ActiveMachinesToolStripMenuItemAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveMachinesToolStripMenuItemNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ActiveMachinesToolStripMenuItemMost = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveMachinesToolStripMenuItemMany = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveMachinesToolStripMenuItemSome = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveMachinesToolStripMenuItemFew = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveMachinesToolStripMenuItemVeryFew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ActiveMachinesToolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.btnActiveUsers = new System.Windows.Forms.ToolStripSplitButton();
            this.ActiveUsersToolStripMenuItemAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveUsersToolStripMenuItemNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ActiveUsersToolStripMenuItemMost = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveUsersToolStripMenuItemMany = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveUsersToolStripMenuItemSome = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveUsersToolStripMenuItemFew = new System.Windows.Forms.ToolStripMenuItem();
            this.ActiveUsersToolStripMenuItemVeryFew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.ActiveUsersToolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUtilization = new System.Windows.Forms.ToolStripSplitButton();
            this.UtilizationToolStripMenuItemOver1Year = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItemNotUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.UtilizationToolStripMenuItem1Day = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem2Days = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem3Days = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem1Week = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem2Weeks = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem1Month = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem3Months = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem6Months = new System.Windows.Forms.ToolStripMenuItem();
            this.UtilizationToolStripMenuItem1Year = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.UtilizationToolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClearFilters = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnApplyChanges = new System.Windows.Forms.ToolStripButton();
            this.btnConfiguration = new System.Windows.Forms.ToolStripButton();
            this.ddbExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.MenuItemExportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemExportImportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnVisualise = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMoveToImport = new System.Windows.Forms.ToolStripButton();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.cmRationalizationState = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.reviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.migrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retireToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.ugDiscoveredApps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugSuggestedPackages)).BeginInit();
            this.panelSubBanner.SuspendLayout();
            this.galnorioToolStrip2.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.cmRationalizationState.SuspendLayout();
            this.SuspendLayout();
            // 
            // ugDiscoveredApps
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugDiscoveredApps.DisplayLayout.Appearance = appearance1;
            this.ugDiscoveredApps.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ugDiscoveredApps.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDiscoveredApps.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.White;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDiscoveredApps.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugDiscoveredApps.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.Color.White;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugDiscoveredApps.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugDiscoveredApps.DisplayLayout.MaxColScrollRegions = 1;
            this.ugDiscoveredApps.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugDiscoveredApps.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugDiscoveredApps.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ugDiscoveredApps.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugDiscoveredApps.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugDiscoveredApps.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ugDiscoveredApps.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugDiscoveredApps.DisplayLayout.Override.CellAppearance = appearance8;
            this.ugDiscoveredApps.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugDiscoveredApps.DisplayLayout.Override.CellPadding = 0;
            this.ugDiscoveredApps.DisplayLayout.Override.DefaultRowHeight = 20;
            this.ugDiscoveredApps.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Combo;
            this.ugDiscoveredApps.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ugDiscoveredApps.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.ugDiscoveredApps.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.ugDiscoveredApps.DisplayLayout.Override.RowAlternateAppearance = appearance10;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ugDiscoveredApps.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugDiscoveredApps.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugDiscoveredApps.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugDiscoveredApps.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugDiscoveredApps.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            valueList1.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayText;
            valueListItem1.DataValue = 0;
            valueListItem1.DisplayText = "Review";
            valueListItem2.DataValue = 1;
            valueListItem2.DisplayText = "Migrate";
            valueListItem3.DataValue = 2;
            valueListItem3.DisplayText = "Retire";
            valueList1.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.ugDiscoveredApps.DisplayLayout.ValueLists.AddRange(new Infragistics.Win.ValueList[] {
            valueList1});
            this.ugDiscoveredApps.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugDiscoveredApps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugDiscoveredApps.Location = new System.Drawing.Point(0, 0);
            this.ugDiscoveredApps.Name = "ugDiscoveredApps";
            this.ugDiscoveredApps.Size = new System.Drawing.Size(964, 244);
            this.ugDiscoveredApps.TabIndex = 15;
            this.ugDiscoveredApps.Text = "ultraGrid1";
            this.ugDiscoveredApps.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            this.ugDiscoveredApps.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid1_CellChange);
            this.ugDiscoveredApps.AfterRowFilterChanged += new Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventHandler(this.ugDiscoveredApps_AfterRowFilterChanged);
            this.ugDiscoveredApps.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.ugDiscoveredApps_MouseEnterElement);
            this.ugDiscoveredApps.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugDiscoveredApps_MouseDown);
            // 
            // bwApplyChanges
            // 
            this.bwApplyChanges.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwApplyChanges_DoWork);
            // 
            // bwDiscoverApps
            // 
            this.bwDiscoverApps.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDiscoverApps_DoWork);
            this.bwDiscoverApps.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwDiscoverApps_RunWorkerCompleted);
            // 
            // bwRetrieveDeployedPackages
            // 
            this.bwRetrieveDeployedPackages.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwRetrieveDeployedPackages_DoWork);
            this.bwRetrieveDeployedPackages.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwRetrieveDeployedPackages_RunWorkerCompleted);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.LightGray;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 58);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ugDiscoveredApps);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.btnNextRow);
            this.splitContainer1.Panel2.Controls.Add(this.labelSuggestedConfidence);
            this.splitContainer1.Panel2.Controls.Add(this.btnChoosePackage);
            this.splitContainer1.Panel2.Controls.Add(this.cboSuggestionFilter);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.ugSuggestedPackages);
            this.splitContainer1.Panel2.Controls.Add(this.panelSubBanner);
            this.splitContainer1.Panel2MinSize = 55;
            this.splitContainer1.Size = new System.Drawing.Size(964, 485);
            this.splitContainer1.SplitterDistance = 244;
            this.splitContainer1.TabIndex = 2;
            // 
            // btnNextRow
            // 
            this.btnNextRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNextRow.BackColor = System.Drawing.Color.Transparent;
            this.btnNextRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.btnNextRow.FlatAppearance.BorderSize = 0;
            this.btnNextRow.Location = new System.Drawing.Point(4270, 12);
            this.btnNextRow.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
            this.btnNextRow.Name = "btnNextRow";
            this.btnNextRow.Size = new System.Drawing.Size(43, 27);
            this.btnNextRow.TabIndex = 3;
            this.btnNextRow.Text = "&Next";
            this.btnNextRow.UseVisualStyleBackColor = false;
            this.btnNextRow.Visible = false;
            this.btnNextRow.Click += new System.EventHandler(this.btnNextRow_Click);
            // 
            // labelSuggestedConfidence
            // 
            this.labelSuggestedConfidence.AutoSize = true;
            this.labelSuggestedConfidence.BackColor = System.Drawing.Color.White;
            this.labelSuggestedConfidence.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSuggestedConfidence.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSuggestedConfidence.Location = new System.Drawing.Point(3, 30);
            this.labelSuggestedConfidence.Margin = new System.Windows.Forms.Padding(20, 7, 3, 0);
            this.labelSuggestedConfidence.Name = "labelSuggestedConfidence";
            this.labelSuggestedConfidence.Size = new System.Drawing.Size(155, 15);
            this.labelSuggestedConfidence.TabIndex = 11;
            this.labelSuggestedConfidence.Text = "Suggestion confidence level";
            // 
            // btnChoosePackage
            // 
            this.btnChoosePackage.BackColor = System.Drawing.Color.Transparent;
            this.btnChoosePackage.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.btnChoosePackage.FlatAppearance.BorderSize = 0;
            this.btnChoosePackage.Location = new System.Drawing.Point(721, 105);
            this.btnChoosePackage.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
            this.btnChoosePackage.Name = "btnChoosePackage";
            this.btnChoosePackage.Size = new System.Drawing.Size(101, 27);
            this.btnChoosePackage.TabIndex = 10;
            this.btnChoosePackage.Text = "Choose Other...";
            this.btnChoosePackage.UseVisualStyleBackColor = true;
            this.btnChoosePackage.Visible = false;
            this.btnChoosePackage.Click += new System.EventHandler(this.btnChoosePackage_Click);
            // 
            // cboSuggestionFilter
            // 
            this.cboSuggestionFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSuggestionFilter.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSuggestionFilter.FormattingEnabled = true;
            this.cboSuggestionFilter.Items.AddRange(new object[] {
            "Perfect",
            "Excellent",
            "Good",
            "Average",
            "Poor"});
            this.cboSuggestionFilter.Location = new System.Drawing.Point(164, 28);
            this.cboSuggestionFilter.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.cboSuggestionFilter.Name = "cboSuggestionFilter";
            this.cboSuggestionFilter.Size = new System.Drawing.Size(95, 21);
            this.cboSuggestionFilter.TabIndex = 9;
            this.cboSuggestionFilter.SelectedIndexChanged += new System.EventHandler(this.cboSuggestionFilter_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "Suggested managed installations";
            // 
            // ugSuggestedPackages
            // 
            this.ugSuggestedPackages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugSuggestedPackages.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ugSuggestedPackages.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugSuggestedPackages.DisplayLayout.GroupByBox.Appearance = appearance2;
            this.ugSuggestedPackages.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugSuggestedPackages.DisplayLayout.MaxColScrollRegions = 1;
            this.ugSuggestedPackages.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugSuggestedPackages.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            this.ugSuggestedPackages.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugSuggestedPackages.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugSuggestedPackages.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugSuggestedPackages.DisplayLayout.Override.CardAreaAppearance = appearance7;
            this.ugSuggestedPackages.DisplayLayout.Override.CellAppearance = appearance8;
            this.ugSuggestedPackages.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugSuggestedPackages.DisplayLayout.Override.CellPadding = 0;
            this.ugSuggestedPackages.DisplayLayout.Override.DefaultRowHeight = 20;
            this.ugSuggestedPackages.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Combo;
            this.ugSuggestedPackages.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugSuggestedPackages.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.ugSuggestedPackages.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.ugSuggestedPackages.DisplayLayout.Override.RowAlternateAppearance = appearance10;
            this.ugSuggestedPackages.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugSuggestedPackages.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugSuggestedPackages.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugSuggestedPackages.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugSuggestedPackages.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugSuggestedPackages.Location = new System.Drawing.Point(3, 79);
            this.ugSuggestedPackages.Name = "ugSuggestedPackages";
            this.ugSuggestedPackages.Size = new System.Drawing.Size(958, 155);
            this.ugSuggestedPackages.TabIndex = 11;
            this.ugSuggestedPackages.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid1_CellChange);
            // 
            // panelSubBanner
            // 
            this.panelSubBanner.BackColor = System.Drawing.SystemColors.Control;
            this.panelSubBanner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSubBanner.Controls.Add(this.labelManagedPackageLinking);
            this.panelSubBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSubBanner.Location = new System.Drawing.Point(0, 0);
            this.panelSubBanner.Name = "panelSubBanner";
            this.panelSubBanner.Size = new System.Drawing.Size(964, 26);
            this.panelSubBanner.TabIndex = 12;
            // 
            // labelManagedPackageLinking
            // 
            this.labelManagedPackageLinking.AutoSize = true;
            this.labelManagedPackageLinking.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelManagedPackageLinking.ForeColor = System.Drawing.Color.Black;
            this.labelManagedPackageLinking.Location = new System.Drawing.Point(3, 3);
            this.labelManagedPackageLinking.Name = "labelManagedPackageLinking";
            this.labelManagedPackageLinking.Size = new System.Drawing.Size(341, 17);
            this.labelManagedPackageLinking.TabIndex = 0;
            this.labelManagedPackageLinking.Text = "Link discovered applications to managed installations";
            this.labelManagedPackageLinking.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galnorioToolStrip2
            // 
            this.galnorioToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblLeader,
            this.btnGroupDuplicates,
            this.toolStripSeparator4,
            this.lblRationalize,
            this.btnReview,
            this.btnMigrate,
            this.btnRetire,
            this.toolStripSeparator3,
            this.lblUsage,
            this.btnInstalledMachines,
            this.btnActiveMachines,
            this.btnActiveUsers,
            this.btnUtilization,
            this.btnClearFilters,
            this.toolStripSeparator9});
            this.galnorioToolStrip2.Location = new System.Drawing.Point(0, 29);
            this.galnorioToolStrip2.Name = "galnorioToolStrip2";
            this.galnorioToolStrip2.Size = new System.Drawing.Size(964, 29);
            this.galnorioToolStrip2.TabIndex = 5;
            this.galnorioToolStrip2.Text = "galnorioToolStrip2";
            // 
            // lblLeader
            // 
            this.lblLeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeader.Name = "lblLeader";
            this.lblLeader.Size = new System.Drawing.Size(78, 20);
            this.lblLeader.Text = "Smart Filters";
            this.lblLeader.Visible = false;
            // 
            // btnGroupDuplicates
            // 
            this.btnGroupDuplicates.CheckOnClick = true;
            this.btnGroupDuplicates.Image = Images.filter_off;
            this.btnGroupDuplicates.Name = "btnGroupDuplicates";
            this.btnGroupDuplicates.Size = new System.Drawing.Size(82, 20);
            this.btnGroupDuplicates.Tag = "Unrolled";
            this.btnGroupDuplicates.Text = "Duplicates";
            this.btnGroupDuplicates.ToolTipText = "Show only applications with duplicate Name and Manufacturer values";
            this.btnGroupDuplicates.Click += new System.EventHandler(this.btnGroupDuplicates_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
            // 
            // lblRationalize
            // 
            this.lblRationalize.Name = "lblRationalize";
            this.lblRationalize.Size = new System.Drawing.Size(67, 20);
            this.lblRationalize.Text = "Rationalize:";
            this.lblRationalize.Visible = false;
            // 
            // btnReview
            // 
            this.btnReview.Checked = true;
            this.btnReview.CheckOnClick = true;
            this.btnReview.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnReview.Image = Images.filter_on;
            this.btnReview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReview.Name = "btnReview";
            this.btnReview.Size = new System.Drawing.Size(64, 20);
            this.btnReview.Text = "Review";
            this.btnReview.ToolTipText = "Show applications marked as Review";
            this.btnReview.Click += new System.EventHandler(this.btnRationalizationState_Click);
            // 
            // btnMigrate
            // 
            this.btnMigrate.Checked = true;
            this.btnMigrate.CheckOnClick = true;
            this.btnMigrate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnMigrate.Image = Images.filter_on;
            this.btnMigrate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMigrate.Name = "btnMigrate";
            this.btnMigrate.Size = new System.Drawing.Size(68, 20);
            this.btnMigrate.Text = "Migrate";
            this.btnMigrate.ToolTipText = "Show applications marked as Migrate";
            this.btnMigrate.Click += new System.EventHandler(this.btnRationalizationState_Click);
            // 
            // btnRetire
            // 
            this.btnRetire.Checked = true;
            this.btnRetire.CheckOnClick = true;
            this.btnRetire.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnRetire.Image = Images.filter_on;
            this.btnRetire.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRetire.Name = "btnRetire";
            this.btnRetire.Size = new System.Drawing.Size(57, 20);
            this.btnRetire.Text = "Retire";
            this.btnRetire.ToolTipText = "Show applications marked as Retire";
            this.btnRetire.Click += new System.EventHandler(this.btnRationalizationState_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // lblUsage
            // 
            this.lblUsage.Name = "lblUsage";
            this.lblUsage.Size = new System.Drawing.Size(42, 20);
            this.lblUsage.Text = "Usage:";
            this.lblUsage.Visible = false;
            // 
            // btnInstalledMachines
            // 
            this.btnInstalledMachines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnInstalledMachines.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.InstalledMachinesToolStripMenuItemAll,
            this.toolStripMenuItem1,
            this.InstalledMachinesToolStripMenuItemMost,
            this.InstalledMachinesToolStripMenuItemMany,
            this.InstalledMachinesToolStripMenuItemSome,
            this.InstalledMachinesToolStripMenuItemFew,
            this.InstalledMachinesToolStripMenuItemVeryFew,
            this.toolStripMenuItem2,
            this.InstalledMachinesToolStripMenuItemClear});
            this.btnInstalledMachines.Image = ((System.Drawing.Image)(resources.GetObject("btnInstalledMachines.Image")));
            this.btnInstalledMachines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInstalledMachines.Name = "btnInstalledMachines";
            this.btnInstalledMachines.Size = new System.Drawing.Size(121, 20);
            this.btnInstalledMachines.Text = "Installed Machines";
            this.btnInstalledMachines.ToolTipText = "Filter applications by installed machines";
            this.btnInstalledMachines.DropDownOpening += new System.EventHandler(this.btnInstalledMachines_DropDownOpening);
            this.btnInstalledMachines.Click += new System.EventHandler(this.filterSplitButton_ButtonClick);
            // 
            // InstalledMachinesToolStripMenuItemAll
            // 
            this.InstalledMachinesToolStripMenuItemAll.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemAll.Name = "InstalledMachinesToolStripMenuItemAll";
            this.InstalledMachinesToolStripMenuItemAll.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemAll.Text = "All";
            this.InstalledMachinesToolStripMenuItemAll.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(160, 6);
            // 
            // InstalledMachinesToolStripMenuItemMost
            // 
            this.InstalledMachinesToolStripMenuItemMost.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemMost.Name = "InstalledMachinesToolStripMenuItemMost";
            this.InstalledMachinesToolStripMenuItemMost.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemMost.Text = "Most (75 - 100%)";
            this.InstalledMachinesToolStripMenuItemMost.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // InstalledMachinesToolStripMenuItemMany
            // 
            this.InstalledMachinesToolStripMenuItemMany.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemMany.Name = "InstalledMachinesToolStripMenuItemMany";
            this.InstalledMachinesToolStripMenuItemMany.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemMany.Text = "Many (26 - 75%)";
            this.InstalledMachinesToolStripMenuItemMany.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // InstalledMachinesToolStripMenuItemSome
            // 
            this.InstalledMachinesToolStripMenuItemSome.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemSome.Name = "InstalledMachinesToolStripMenuItemSome";
            this.InstalledMachinesToolStripMenuItemSome.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemSome.Text = "Some ( 11 - 25%)";
            this.InstalledMachinesToolStripMenuItemSome.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // InstalledMachinesToolStripMenuItemFew
            // 
            this.InstalledMachinesToolStripMenuItemFew.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemFew.Name = "InstalledMachinesToolStripMenuItemFew";
            this.InstalledMachinesToolStripMenuItemFew.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemFew.Text = "Few (1 - 10%)";
            this.InstalledMachinesToolStripMenuItemFew.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // InstalledMachinesToolStripMenuItemVeryFew
            // 
            this.InstalledMachinesToolStripMenuItemVeryFew.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemVeryFew.Name = "InstalledMachinesToolStripMenuItemVeryFew";
            this.InstalledMachinesToolStripMenuItemVeryFew.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemVeryFew.Text = "Very Few (< 1%)";
            this.InstalledMachinesToolStripMenuItemVeryFew.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(160, 6);
            // 
            // InstalledMachinesToolStripMenuItemClear
            // 
            this.InstalledMachinesToolStripMenuItemClear.Checked = true;
            this.InstalledMachinesToolStripMenuItemClear.CheckOnClick = true;
            this.InstalledMachinesToolStripMenuItemClear.CheckState = System.Windows.Forms.CheckState.Checked;
            this.InstalledMachinesToolStripMenuItemClear.Name = "InstalledMachinesToolStripMenuItemClear";
            this.InstalledMachinesToolStripMenuItemClear.Size = new System.Drawing.Size(163, 22);
            this.InstalledMachinesToolStripMenuItemClear.Text = "Clear Filter";
            this.InstalledMachinesToolStripMenuItemClear.Click += new System.EventHandler(this.installedMachinesToolStripMenuItem_Click);
            // 
            // btnActiveMachines
            // 
            this.btnActiveMachines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnActiveMachines.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ActiveMachinesToolStripMenuItemAll,
            this.ActiveMachinesToolStripMenuItemNone,
            this.toolStripSeparator5,
            this.ActiveMachinesToolStripMenuItemMost,
            this.ActiveMachinesToolStripMenuItemMany,
            this.ActiveMachinesToolStripMenuItemSome,
            this.ActiveMachinesToolStripMenuItemFew,
            this.ActiveMachinesToolStripMenuItemVeryFew,
            this.toolStripSeparator6,
            this.ActiveMachinesToolStripMenuItemClear});
            this.btnActiveMachines.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveMachines.Image")));
            this.btnActiveMachines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnActiveMachines.Name = "btnActiveMachines";
            this.btnActiveMachines.Size = new System.Drawing.Size(110, 20);
            this.btnActiveMachines.Text = "Active Machines";
            this.btnActiveMachines.ToolTipText = "Filter applications by active machines";
            this.btnActiveMachines.DropDownOpening += new System.EventHandler(this.btnActiveMachines_DropDownOpening);
            this.btnActiveMachines.Click += new System.EventHandler(this.filterSplitButton_ButtonClick);
            // 
            // ActiveMachinesToolStripMenuItemAll
            // 
            this.ActiveMachinesToolStripMenuItemAll.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemAll.Name = "ActiveMachinesToolStripMenuItemAll";
            this.ActiveMachinesToolStripMenuItemAll.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemAll.Text = "All";
            this.ActiveMachinesToolStripMenuItemAll.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // ActiveMachinesToolStripMenuItemNone
            // 
            this.ActiveMachinesToolStripMenuItemNone.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemNone.Name = "ActiveMachinesToolStripMenuItemNone";
            this.ActiveMachinesToolStripMenuItemNone.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemNone.Text = "None";
            this.ActiveMachinesToolStripMenuItemNone.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(160, 6);
            // 
            // ActiveMachinesToolStripMenuItemMost
            // 
            this.ActiveMachinesToolStripMenuItemMost.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemMost.Name = "ActiveMachinesToolStripMenuItemMost";
            this.ActiveMachinesToolStripMenuItemMost.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemMost.Text = "Most (75 - 100%)";
            this.ActiveMachinesToolStripMenuItemMost.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // ActiveMachinesToolStripMenuItemMany
            // 
            this.ActiveMachinesToolStripMenuItemMany.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemMany.Name = "ActiveMachinesToolStripMenuItemMany";
            this.ActiveMachinesToolStripMenuItemMany.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemMany.Text = "Many (26 - 75%)";
            this.ActiveMachinesToolStripMenuItemMany.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // ActiveMachinesToolStripMenuItemSome
            // 
            this.ActiveMachinesToolStripMenuItemSome.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemSome.Name = "ActiveMachinesToolStripMenuItemSome";
            this.ActiveMachinesToolStripMenuItemSome.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemSome.Text = "Some ( 11 - 25%)";
            this.ActiveMachinesToolStripMenuItemSome.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // ActiveMachinesToolStripMenuItemFew
            // 
            this.ActiveMachinesToolStripMenuItemFew.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemFew.Name = "ActiveMachinesToolStripMenuItemFew";
            this.ActiveMachinesToolStripMenuItemFew.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemFew.Text = "Few (1 - 10%)";
            this.ActiveMachinesToolStripMenuItemFew.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // ActiveMachinesToolStripMenuItemVeryFew
            // 
            this.ActiveMachinesToolStripMenuItemVeryFew.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemVeryFew.Name = "ActiveMachinesToolStripMenuItemVeryFew";
            this.ActiveMachinesToolStripMenuItemVeryFew.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemVeryFew.Text = "Very Few (< 1%)";
            this.ActiveMachinesToolStripMenuItemVeryFew.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(160, 6);
            // 
            // ActiveMachinesToolStripMenuItemClear
            // 
            this.ActiveMachinesToolStripMenuItemClear.Checked = true;
            this.ActiveMachinesToolStripMenuItemClear.CheckOnClick = true;
            this.ActiveMachinesToolStripMenuItemClear.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ActiveMachinesToolStripMenuItemClear.Name = "ActiveMachinesToolStripMenuItemClear";
            this.ActiveMachinesToolStripMenuItemClear.Size = new System.Drawing.Size(163, 22);
            this.ActiveMachinesToolStripMenuItemClear.Text = "Clear Filter";
            this.ActiveMachinesToolStripMenuItemClear.Click += new System.EventHandler(this.activeMachinesToolStripMenuItem_Click);
            // 
            // btnActiveUsers
            // 
            this.btnActiveUsers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnActiveUsers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ActiveUsersToolStripMenuItemAll,
            this.ActiveUsersToolStripMenuItemNone,
            this.toolStripSeparator7,
            this.ActiveUsersToolStripMenuItemMost,
            this.ActiveUsersToolStripMenuItemMany,
            this.ActiveUsersToolStripMenuItemSome,
            this.ActiveUsersToolStripMenuItemFew,
            this.ActiveUsersToolStripMenuItemVeryFew,
            this.toolStripSeparator8,
            this.ActiveUsersToolStripMenuItemClear});
            this.btnActiveUsers.Image = ((System.Drawing.Image)(resources.GetObject("btnActiveUsers.Image")));
            this.btnActiveUsers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnActiveUsers.Name = "btnActiveUsers";
            this.btnActiveUsers.Size = new System.Drawing.Size(87, 20);
            this.btnActiveUsers.Text = "Active Users";
            this.btnActiveUsers.ToolTipText = "Filter applications by active users";
            this.btnActiveUsers.DropDownOpened += new System.EventHandler(this.btnActiveUsers_DropDownOpening);
            this.btnActiveUsers.Click += new System.EventHandler(this.filterSplitButton_ButtonClick);
            // 
            // ActiveUsersToolStripMenuItemAll
            // 
            this.ActiveUsersToolStripMenuItemAll.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemAll.Name = "ActiveUsersToolStripMenuItemAll";
            this.ActiveUsersToolStripMenuItemAll.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemAll.Text = "All";
            this.ActiveUsersToolStripMenuItemAll.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // ActiveUsersToolStripMenuItemNone
            // 
            this.ActiveUsersToolStripMenuItemNone.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemNone.Name = "ActiveUsersToolStripMenuItemNone";
            this.ActiveUsersToolStripMenuItemNone.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemNone.Text = "None";
            this.ActiveUsersToolStripMenuItemNone.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(160, 6);
            // 
            // ActiveUsersToolStripMenuItemMost
            // 
            this.ActiveUsersToolStripMenuItemMost.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemMost.Name = "ActiveUsersToolStripMenuItemMost";
            this.ActiveUsersToolStripMenuItemMost.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemMost.Text = "Most (75 - 100%)";
            this.ActiveUsersToolStripMenuItemMost.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // ActiveUsersToolStripMenuItemMany
            // 
            this.ActiveUsersToolStripMenuItemMany.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemMany.Name = "ActiveUsersToolStripMenuItemMany";
            this.ActiveUsersToolStripMenuItemMany.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemMany.Text = "Many (26 - 75%)";
            this.ActiveUsersToolStripMenuItemMany.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // ActiveUsersToolStripMenuItemSome
            // 
            this.ActiveUsersToolStripMenuItemSome.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemSome.Name = "ActiveUsersToolStripMenuItemSome";
            this.ActiveUsersToolStripMenuItemSome.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemSome.Text = "Some ( 11 - 25%)";
            this.ActiveUsersToolStripMenuItemSome.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // ActiveUsersToolStripMenuItemFew
            // 
            this.ActiveUsersToolStripMenuItemFew.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemFew.Name = "ActiveUsersToolStripMenuItemFew";
            this.ActiveUsersToolStripMenuItemFew.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemFew.Text = "Few (1 - 10%)";
            this.ActiveUsersToolStripMenuItemFew.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // ActiveUsersToolStripMenuItemVeryFew
            // 
            this.ActiveUsersToolStripMenuItemVeryFew.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemVeryFew.Name = "ActiveUsersToolStripMenuItemVeryFew";
            this.ActiveUsersToolStripMenuItemVeryFew.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemVeryFew.Text = "Very Few (< 1%)";
            this.ActiveUsersToolStripMenuItemVeryFew.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(160, 6);
            // 
            // ActiveUsersToolStripMenuItemClear
            // 
            this.ActiveUsersToolStripMenuItemClear.Checked = true;
            this.ActiveUsersToolStripMenuItemClear.CheckOnClick = true;
            this.ActiveUsersToolStripMenuItemClear.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ActiveUsersToolStripMenuItemClear.Name = "ActiveUsersToolStripMenuItemClear";
            this.ActiveUsersToolStripMenuItemClear.Size = new System.Drawing.Size(163, 22);
            this.ActiveUsersToolStripMenuItemClear.Text = "Clear Filter";
            this.ActiveUsersToolStripMenuItemClear.Click += new System.EventHandler(this.activeUsersToolStripMenuItem_Click);
            // 
            // btnUtilization
            // 
            this.btnUtilization.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnUtilization.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UtilizationToolStripMenuItemOver1Year,
            this.UtilizationToolStripMenuItemNotUsed,
            this.toolStripMenuItem3,
            this.UtilizationToolStripMenuItem1Day,
            this.UtilizationToolStripMenuItem2Days,
            this.UtilizationToolStripMenuItem3Days,
            this.UtilizationToolStripMenuItem1Week,
            this.UtilizationToolStripMenuItem2Weeks,
            this.UtilizationToolStripMenuItem1Month,
            this.UtilizationToolStripMenuItem3Months,
            this.UtilizationToolStripMenuItem6Months,
            this.UtilizationToolStripMenuItem1Year,
            this.toolStripMenuItem5,
            this.UtilizationToolStripMenuItemClear});
            this.btnUtilization.Image = ((System.Drawing.Image)(resources.GetObject("btnUtilization.Image")));
            this.btnUtilization.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUtilization.Name = "btnUtilization";
            this.btnUtilization.Size = new System.Drawing.Size(55, 20);
            this.btnUtilization.Text = "Usage";
            this.btnUtilization.ToolTipText = "Filter applications by last usage";
            this.btnUtilization.DropDownOpening += new System.EventHandler(this.btnUtilization_DropDownOpening);
            this.btnUtilization.Click += new System.EventHandler(this.filterSplitButton_ButtonClick);
            // 
            // UtilizationToolStripMenuItemOver1Year
            // 
            this.UtilizationToolStripMenuItemOver1Year.Name = "UtilizationToolStripMenuItemOver1Year";
            this.UtilizationToolStripMenuItemOver1Year.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItemOver1Year.Text = "Not in the last Year";
            this.UtilizationToolStripMenuItemOver1Year.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItemNotUsed
            // 
            this.UtilizationToolStripMenuItemNotUsed.Name = "UtilizationToolStripMenuItemNotUsed";
            this.UtilizationToolStripMenuItemNotUsed.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItemNotUsed.Text = "Not Used";
            this.UtilizationToolStripMenuItemNotUsed.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(181, 6);
            // 
            // UtilizationToolStripMenuItem1Day
            // 
            this.UtilizationToolStripMenuItem1Day.Name = "UtilizationToolStripMenuItem1Day";
            this.UtilizationToolStripMenuItem1Day.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem1Day.Text = "Within the last day";
            this.UtilizationToolStripMenuItem1Day.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem2Days
            // 
            this.UtilizationToolStripMenuItem2Days.Name = "UtilizationToolStripMenuItem2Days";
            this.UtilizationToolStripMenuItem2Days.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem2Days.Text = "In the Last 2 Days";
            this.UtilizationToolStripMenuItem2Days.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem3Days
            // 
            this.UtilizationToolStripMenuItem3Days.Name = "UtilizationToolStripMenuItem3Days";
            this.UtilizationToolStripMenuItem3Days.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem3Days.Text = "In the Last 3 Days";
            this.UtilizationToolStripMenuItem3Days.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem1Week
            // 
            this.UtilizationToolStripMenuItem1Week.Name = "UtilizationToolStripMenuItem1Week";
            this.UtilizationToolStripMenuItem1Week.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem1Week.Text = "In the Last Week";
            this.UtilizationToolStripMenuItem1Week.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem2Weeks
            // 
            this.UtilizationToolStripMenuItem2Weeks.Name = "UtilizationToolStripMenuItem2Weeks";
            this.UtilizationToolStripMenuItem2Weeks.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem2Weeks.Text = "In the Last 2 Weeks";
            this.UtilizationToolStripMenuItem2Weeks.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem1Month
            // 
            this.UtilizationToolStripMenuItem1Month.Name = "UtilizationToolStripMenuItem1Month";
            this.UtilizationToolStripMenuItem1Month.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem1Month.Text = "In the Last Month";
            this.UtilizationToolStripMenuItem1Month.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem3Months
            // 
            this.UtilizationToolStripMenuItem3Months.Name = "UtilizationToolStripMenuItem3Months";
            this.UtilizationToolStripMenuItem3Months.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem3Months.Text = "In The Last 3 Months";
            this.UtilizationToolStripMenuItem3Months.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem6Months
            // 
            this.UtilizationToolStripMenuItem6Months.Name = "UtilizationToolStripMenuItem6Months";
            this.UtilizationToolStripMenuItem6Months.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem6Months.Text = "In The Last 6 months";
            this.UtilizationToolStripMenuItem6Months.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // UtilizationToolStripMenuItem1Year
            // 
            this.UtilizationToolStripMenuItem1Year.Name = "UtilizationToolStripMenuItem1Year";
            this.UtilizationToolStripMenuItem1Year.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItem1Year.Text = "In the Last Year";
            this.UtilizationToolStripMenuItem1Year.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(181, 6);
            // 
            // UtilizationToolStripMenuItemClear
            // 
            this.UtilizationToolStripMenuItemClear.Name = "UtilizationToolStripMenuItemClear";
            this.UtilizationToolStripMenuItemClear.Size = new System.Drawing.Size(184, 22);
            this.UtilizationToolStripMenuItemClear.Text = "Clear Filter";
            this.UtilizationToolStripMenuItemClear.Click += new System.EventHandler(this.utilizationToolStripMenuItem_Click);
            // 
            // btnClearFilters
            // 
            this.btnClearFilters.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClearFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClearFilters.Image = ((System.Drawing.Image)(resources.GetObject("btnClearFilters.Image")));
            this.btnClearFilters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClearFilters.Name = "btnClearFilters";
            this.btnClearFilters.Size = new System.Drawing.Size(72, 20);
            this.btnClearFilters.Text = "Clear Filters";
            this.btnClearFilters.ToolTipText = "Clear all selected filter options ";
            this.btnClearFilters.Click += new System.EventHandler(this.btnClearFilters_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 23);
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefresh,
            this.btnApplyChanges,
            this.btnConfiguration,
            this.ddbExport,
            this.toolStripSeparator1,
            this.btnVisualise,
            this.toolStripSeparator2,
            this.btnMoveToImport});
            this.galnorioToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.galnorioToolStrip1.Size = new System.Drawing.Size(964, 29);
            this.galnorioToolStrip1.TabIndex = 8;
            this.galnorioToolStrip1.Text = "galnorioToolStrip1";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = Images.refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(66, 20);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnApplyChanges
            // 
            this.btnApplyChanges.Enabled = false;
            this.btnApplyChanges.Image = Images.Save;
            this.btnApplyChanges.Name = "btnApplyChanges";
            this.btnApplyChanges.Size = new System.Drawing.Size(51, 20);
            this.btnApplyChanges.Text = "Save";
            this.btnApplyChanges.Click += new System.EventHandler(this.btnApplyChanges_Click);
            // 
            // btnConfiguration
            // 
            this.btnConfiguration.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnConfiguration.Image = Images.cog;
            this.btnConfiguration.Name = "btnConfiguration";
            this.btnConfiguration.Size = new System.Drawing.Size(101, 20);
            this.btnConfiguration.Text = "Configuration";
            this.btnConfiguration.Click += new System.EventHandler(this.btnConfiguration_Click);
            // 
            // ddbExport
            // 
            this.ddbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemExportExcel,
            this.MenuItemExportImportCSV});
            this.ddbExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbExport.Name = "ddbExport";
            this.ddbExport.Size = new System.Drawing.Size(53, 20);
            this.ddbExport.Text = "Export";
            this.ddbExport.Click += new System.EventHandler(this.ddbExport_Click);
            // 
            // MenuItemExportExcel
            // 
            this.MenuItemExportExcel.Name = "MenuItemExportExcel";
            this.MenuItemExportExcel.Size = new System.Drawing.Size(195, 22);
            this.MenuItemExportExcel.Text = "Current View";
            this.MenuItemExportExcel.Click += new System.EventHandler(this.MenuItemExportExcel_Click);
            // 
            // MenuItemExportImportCSV
            // 
            this.MenuItemExportImportCSV.Name = "MenuItemExportImportCSV";
            this.MenuItemExportImportCSV.Size = new System.Drawing.Size(195, 22);
            this.MenuItemExportImportCSV.Text = "Application Import List";
            this.MenuItemExportImportCSV.Click += new System.EventHandler(this.MenuItemExportImportCSV_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            this.toolStripSeparator1.Visible = false;
            // 
            // btnVisualise
            // 
            this.btnVisualise.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnVisualise.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnVisualise.Image = ((System.Drawing.Image)(resources.GetObject("btnVisualise.Image")));
            this.btnVisualise.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnVisualise.Name = "btnVisualise";
            this.btnVisualise.Size = new System.Drawing.Size(56, 20);
            this.btnVisualise.Text = "Visualise";
            this.btnVisualise.Visible = false;
#if WPF // btnVisualise_Click is kept out with VisualiseDiscoveredApplicationsControl (see the .cs)
            this.btnVisualise.Click += new System.EventHandler(this.btnVisualise_Click);
#endif
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            this.toolStripSeparator2.Visible = false;
            // 
            // btnMoveToImport
            // 
            this.btnMoveToImport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMoveToImport.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveToImport.Image")));
            this.btnMoveToImport.Name = "btnMoveToImport";
            this.btnMoveToImport.Size = new System.Drawing.Size(123, 20);
            this.btnMoveToImport.Text = "Add to Import List";
            this.btnMoveToImport.Click += new System.EventHandler(this.btnMoveToImport_Click);
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.FileName = "%myDocuments%";
            this.dlgSaveFile.Filter = "csv files|*.csv|all files (*.csv)|*.scv";
            // 
            // cmRationalizationState
            // 
            this.cmRationalizationState.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reviewToolStripMenuItem,
            this.migrateToolStripMenuItem,
            this.retireToolStripMenuItem});
            this.cmRationalizationState.Name = "cmRationalizationState";
            this.cmRationalizationState.Size = new System.Drawing.Size(116, 70);
            // 
            // reviewToolStripMenuItem
            // 
            this.reviewToolStripMenuItem.Name = "reviewToolStripMenuItem";
            this.reviewToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.reviewToolStripMenuItem.Text = "Review";
            this.reviewToolStripMenuItem.Click += new System.EventHandler(this.rationalizationToolStripMenuItem_Click);
            // 
            // migrateToolStripMenuItem
            // 
            this.migrateToolStripMenuItem.Name = "migrateToolStripMenuItem";
            this.migrateToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.migrateToolStripMenuItem.Text = "Migrate";
            this.migrateToolStripMenuItem.Click += new System.EventHandler(this.rationalizationToolStripMenuItem_Click);
            // 
            // retireToolStripMenuItem
            // 
            this.retireToolStripMenuItem.Name = "retireToolStripMenuItem";
            this.retireToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.retireToolStripMenuItem.Text = "Retire";
            this.retireToolStripMenuItem.Click += new System.EventHandler(this.rationalizationToolStripMenuItem_Click);
            // 
            // DiscoveredApplicationsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.galnorioToolStrip2);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "DiscoveredApplicationsControl";
            this.Size = new System.Drawing.Size(964, 543);
            ((System.ComponentModel.ISupportInitialize)(this.ugDiscoveredApps)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugSuggestedPackages)).EndInit();
            this.panelSubBanner.ResumeLayout(false);
            this.panelSubBanner.PerformLayout();
            this.galnorioToolStrip2.ResumeLayout(false);
            this.galnorioToolStrip2.PerformLayout();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.cmRationalizationState.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid ugDiscoveredApps;
        private System.ComponentModel.BackgroundWorker bwApplyChanges;
        private System.ComponentModel.BackgroundWorker bwDiscoverApps;
        private System.ComponentModel.BackgroundWorker bwRetrieveDeployedPackages;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label2;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugSuggestedPackages;
        private System.Windows.Forms.Button btnChoosePackage;
        private System.Windows.Forms.Button btnNextRow;
        private System.Windows.Forms.ComboBox cboSuggestionFilter;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnApplyChanges;
        private System.Windows.Forms.ToolStripButton btnMoveToImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnVisualise;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip2;
        private System.Windows.Forms.ToolStripDropDownButton ddbExport;
        private System.Windows.Forms.ToolStripMenuItem MenuItemExportExcel;
        private System.Windows.Forms.ToolStripMenuItem MenuItemExportImportCSV;
        private System.Windows.Forms.SaveFileDialog dlgSaveFile;
        private System.Windows.Forms.Panel panelSubBanner;
        private System.Windows.Forms.Label labelManagedPackageLinking;
        private System.Windows.Forms.Label labelSuggestedConfidence;
        private System.Windows.Forms.ToolStripButton btnGroupDuplicates;
        private System.Windows.Forms.ToolStripButton btnReview;
        private System.Windows.Forms.ToolStripButton btnMigrate;
        private System.Windows.Forms.ToolStripButton btnRetire;
        private System.Windows.Forms.ToolStripLabel lblLeader;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel lblRationalize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel lblUsage;
        private System.Windows.Forms.ToolStripSplitButton btnInstalledMachines;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemClear;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemAll;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemMost;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemMany;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemSome;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemFew;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem InstalledMachinesToolStripMenuItemVeryFew;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSplitButton btnActiveMachines;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemMost;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemMany;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemSome;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemFew;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemNone;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemClear;
        private System.Windows.Forms.ToolStripMenuItem ActiveMachinesToolStripMenuItemVeryFew;
        private System.Windows.Forms.ToolStripSplitButton btnActiveUsers;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemAll;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemNone;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemMost;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemMany;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemSome;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemFew;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemVeryFew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem ActiveUsersToolStripMenuItemClear;
        private System.Windows.Forms.ToolStripSplitButton btnUtilization;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem1Day;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem2Days;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem3Days;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem1Week;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem2Weeks;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem1Month;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem3Months;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem6Months;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItem1Year;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItemOver1Year;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItemClear;
        private System.Windows.Forms.ToolStripMenuItem UtilizationToolStripMenuItemNotUsed;
        private System.Windows.Forms.ToolStripButton btnClearFilters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ContextMenuStrip cmRationalizationState;
        private System.Windows.Forms.ToolStripMenuItem reviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem migrateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem retireToolStripMenuItem;
    }
}
