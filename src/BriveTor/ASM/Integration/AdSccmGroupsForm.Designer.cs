namespace BriveTor.ASM.Integration
{
	partial class AdSccmGroupsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdSccmGroupsForm));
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
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			this.splitter = new System.Windows.Forms.SplitContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radSuites = new System.Windows.Forms.RadioButton();
			this.radGroups = new System.Windows.Forms.RadioButton();
			this.treeLanroNiaGroups = new System.Windows.Forms.TreeView();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.chkShowAsTree = new System.Windows.Forms.CheckBox();
			this.treeMoeGroups = new System.Windows.Forms.TreeView();
			this.gridMoeGroups = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel3 = new System.Windows.Forms.Panel();
			this.radPackages = new System.Windows.Forms.RadioButton();
			this.radApps = new System.Windows.Forms.RadioButton();
			this.gridPackages = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.gridApps = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.lblAppsPackages = new System.Windows.Forms.Label();
			this.uDataSourceMoeGroups = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.uDataSourcePackages = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.uDataSourceApps = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
			this.btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.btnCreate = new System.Windows.Forms.ToolStripButton();
			this.btnDelete = new System.Windows.Forms.ToolStripButton();
			this.btnAdd = new System.Windows.Forms.ToolStripButton();
			this.btnRemove = new System.Windows.Forms.ToolStripButton();
			this.mainPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
			this.splitter.Panel1.SuspendLayout();
			this.splitter.Panel2.SuspendLayout();
			this.splitter.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMoeGroups)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridPackages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridApps)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uDataSourceMoeGroups)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uDataSourcePackages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uDataSourceApps)).BeginInit();
			this.galnorioToolStrip1.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitter
			// 
			resources.ApplyResources(this.splitter, "splitter");
			this.splitter.BackColor = System.Drawing.Color.Transparent;
			this.splitter.Name = "splitter";
			// 
			// splitter.Panel1
			// 
			resources.ApplyResources(this.splitter.Panel1, "splitter.Panel1");
			this.splitter.Panel1.BackColor = System.Drawing.Color.Transparent;
			this.splitter.Panel1.Controls.Add(this.panel1);
			this.toolTip1.SetToolTip(this.splitter.Panel1, resources.GetString("splitter.Panel1.ToolTip"));
			// 
			// splitter.Panel2
			// 
			resources.ApplyResources(this.splitter.Panel2, "splitter.Panel2");
			this.splitter.Panel2.BackColor = System.Drawing.Color.Transparent;
			this.splitter.Panel2.Controls.Add(this.panel2);
			this.toolTip1.SetToolTip(this.splitter.Panel2, resources.GetString("splitter.Panel2.ToolTip"));
			this.toolTip1.SetToolTip(this.splitter, resources.GetString("splitter.ToolTip"));
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.Beige;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.radSuites);
			this.panel1.Controls.Add(this.radGroups);
			this.panel1.Controls.Add(this.treeLanroNiaGroups);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Name = "panel1";
			this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
			// 
			// radSuites
			// 
			resources.ApplyResources(this.radSuites, "radSuites");
			this.radSuites.Image = Images.suite_16;
			this.radSuites.Name = "radSuites";
			this.toolTip1.SetToolTip(this.radSuites, resources.GetString("radSuites.ToolTip"));
			this.radSuites.UseVisualStyleBackColor = true;
			this.radSuites.CheckedChanged += new System.EventHandler(this.radSuites_CheckedChanged);
			// 
			// radGroups
			// 
			resources.ApplyResources(this.radGroups, "radGroups");
			this.radGroups.Checked = true;
			this.radGroups.Image = Images.group_16;
			this.radGroups.Name = "radGroups";
			this.radGroups.TabStop = true;
			this.toolTip1.SetToolTip(this.radGroups, resources.GetString("radGroups.ToolTip"));
			this.radGroups.UseVisualStyleBackColor = true;
			this.radGroups.CheckedChanged += new System.EventHandler(this.radGroups_CheckedChanged);
			// 
			// treeLanroNiaGroups
			// 
			resources.ApplyResources(this.treeLanroNiaGroups, "treeLanroNiaGroups");
			this.treeLanroNiaGroups.AllowDrop = true;
			this.treeLanroNiaGroups.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeLanroNiaGroups.CheckBoxes = true;
			this.treeLanroNiaGroups.HideSelection = false;
			this.treeLanroNiaGroups.Name = "treeLanroNiaGroups";
			this.toolTip1.SetToolTip(this.treeLanroNiaGroups, resources.GetString("treeLanroNiaGroups.ToolTip"));
			this.treeLanroNiaGroups.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeLanroNiaGroups_AfterCheck);
			this.treeLanroNiaGroups.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeLanroNiaGroups_BeforeExpand);
			this.treeLanroNiaGroups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeLanroNiaGroups_AfterSelect);
			this.treeLanroNiaGroups.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeLanroNiaGroups_DragDrop);
			this.treeLanroNiaGroups.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeLanroNiaGroups_DragEnter);
			this.treeLanroNiaGroups.DragOver += new System.Windows.Forms.DragEventHandler(this.treeLanroNiaGroups_DragOver);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.Color.Beige;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.chkShowAsTree);
			this.panel2.Controls.Add(this.treeMoeGroups);
			this.panel2.Controls.Add(this.gridMoeGroups);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Name = "panel2";
			this.toolTip1.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
			// 
			// chkShowAsTree
			// 
			resources.ApplyResources(this.chkShowAsTree, "chkShowAsTree");
			this.chkShowAsTree.Name = "chkShowAsTree";
			this.toolTip1.SetToolTip(this.chkShowAsTree, resources.GetString("chkShowAsTree.ToolTip"));
			this.chkShowAsTree.UseVisualStyleBackColor = true;
			this.chkShowAsTree.CheckedChanged += new System.EventHandler(this.chkShowAsTree_CheckedChanged);
			// 
			// treeMoeGroups
			// 
			resources.ApplyResources(this.treeMoeGroups, "treeMoeGroups");
			this.treeMoeGroups.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeMoeGroups.HideSelection = false;
			this.treeMoeGroups.Name = "treeMoeGroups";
			this.toolTip1.SetToolTip(this.treeMoeGroups, resources.GetString("treeMoeGroups.ToolTip"));
			this.treeMoeGroups.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeMoeGroups_ItemDrag);
			this.treeMoeGroups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeMoeGroups_AfterSelect);
			// 
			// gridMoeGroups
			// 
			resources.ApplyResources(this.gridMoeGroups, "gridMoeGroups");
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			resources.ApplyResources(appearance1, "appearance1");
			this.gridMoeGroups.DisplayLayout.Appearance = appearance1;
			this.gridMoeGroups.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.gridMoeGroups.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.gridMoeGroups.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance2, "appearance2");
			this.gridMoeGroups.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			resources.ApplyResources(appearance3, "appearance3");
			this.gridMoeGroups.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.gridMoeGroups.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(40)))));
			resources.ApplyResources(appearance4, "appearance4");
			this.gridMoeGroups.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.gridMoeGroups.DisplayLayout.MaxColScrollRegions = 1;
			this.gridMoeGroups.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(appearance5, "appearance5");
			this.gridMoeGroups.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			resources.ApplyResources(appearance6, "appearance6");
			this.gridMoeGroups.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.gridMoeGroups.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.gridMoeGroups.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridMoeGroups.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance7, "appearance7");
			this.gridMoeGroups.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance8, "appearance8");
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.gridMoeGroups.DisplayLayout.Override.CellAppearance = appearance8;
			this.gridMoeGroups.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.gridMoeGroups.DisplayLayout.Override.CellPadding = 0;
			this.gridMoeGroups.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DropDownList;
			this.gridMoeGroups.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance9, "appearance9");
			this.gridMoeGroups.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			this.gridMoeGroups.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.gridMoeGroups.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance10.BackColor = System.Drawing.SystemColors.Window;
			appearance10.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance10, "appearance10");
			this.gridMoeGroups.DisplayLayout.Override.RowAppearance = appearance10;
			this.gridMoeGroups.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			this.gridMoeGroups.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.VisibleRowNumber;
			this.gridMoeGroups.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.gridMoeGroups.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridMoeGroups.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridMoeGroups.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(appearance11, "appearance11");
			this.gridMoeGroups.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
			this.gridMoeGroups.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.gridMoeGroups.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.gridMoeGroups.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.gridMoeGroups.Name = "gridMoeGroups";
			this.toolTip1.SetToolTip(this.gridMoeGroups, resources.GetString("gridMoeGroups.ToolTip"));
			this.gridMoeGroups.AfterRowActivate += new System.EventHandler(this.gridMoeGroups_AfterRowActivate);
			this.gridMoeGroups.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridMoeGroups_MouseDown);
			this.gridMoeGroups.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridMoeGroups_MouseMove);
			this.gridMoeGroups.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridMoeGroups_MouseUp);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Name = "label1";
			this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
			this.splitContainer1.Panel1.Controls.Add(this.splitter);
			this.toolTip1.SetToolTip(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.ToolTip"));
			// 
			// splitContainer1.Panel2
			// 
			resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
			this.splitContainer1.Panel2.Controls.Add(this.panel3);
			this.toolTip1.SetToolTip(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.ToolTip"));
			this.toolTip1.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.BackColor = System.Drawing.Color.Beige;
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.radPackages);
			this.panel3.Controls.Add(this.radApps);
			this.panel3.Controls.Add(this.gridPackages);
			this.panel3.Controls.Add(this.gridApps);
			this.panel3.Controls.Add(this.lblAppsPackages);
			this.panel3.Name = "panel3";
			this.toolTip1.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
			// 
			// radPackages
			// 
			resources.ApplyResources(this.radPackages, "radPackages");
			this.radPackages.Image = Images.package_16x16;
			this.radPackages.Name = "radPackages";
			this.toolTip1.SetToolTip(this.radPackages, resources.GetString("radPackages.ToolTip"));
			this.radPackages.UseVisualStyleBackColor = true;
			this.radPackages.CheckedChanged += new System.EventHandler(this.radPackages_CheckedChanged);
			// 
			// radApps
			// 
			resources.ApplyResources(this.radApps, "radApps");
			this.radApps.Checked = true;
			this.radApps.Image = Images.app_16;
			this.radApps.Name = "radApps";
			this.radApps.TabStop = true;
			this.toolTip1.SetToolTip(this.radApps, resources.GetString("radApps.ToolTip"));
			this.radApps.UseVisualStyleBackColor = true;
			this.radApps.CheckedChanged += new System.EventHandler(this.radApps_CheckedChanged);
			// 
			// gridPackages
			// 
			resources.ApplyResources(this.gridPackages, "gridPackages");
			appearance12.BackColor = System.Drawing.SystemColors.Window;
			appearance12.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			resources.ApplyResources(appearance12, "appearance12");
			this.gridPackages.DisplayLayout.Appearance = appearance12;
			this.gridPackages.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.gridPackages.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.gridPackages.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance13.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance13, "appearance13");
			this.gridPackages.DisplayLayout.GroupByBox.Appearance = appearance13;
			appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
			resources.ApplyResources(appearance14, "appearance14");
			this.gridPackages.DisplayLayout.GroupByBox.BandLabelAppearance = appearance14;
			this.gridPackages.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.gridPackages.DisplayLayout.GroupByBox.Hidden = true;
			appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(40)))));
			resources.ApplyResources(appearance15, "appearance15");
			this.gridPackages.DisplayLayout.GroupByBox.PromptAppearance = appearance15;
			this.gridPackages.DisplayLayout.MaxColScrollRegions = 1;
			this.gridPackages.DisplayLayout.MaxRowScrollRegions = 1;
			appearance16.BackColor = System.Drawing.SystemColors.Window;
			appearance16.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(appearance16, "appearance16");
			this.gridPackages.DisplayLayout.Override.ActiveCellAppearance = appearance16;
			appearance17.BackColor = System.Drawing.SystemColors.Highlight;
			appearance17.ForeColor = System.Drawing.SystemColors.HighlightText;
			resources.ApplyResources(appearance17, "appearance17");
			this.gridPackages.DisplayLayout.Override.ActiveRowAppearance = appearance17;
			this.gridPackages.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.gridPackages.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridPackages.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridPackages.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			appearance18.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance18, "appearance18");
			this.gridPackages.DisplayLayout.Override.CardAreaAppearance = appearance18;
			appearance19.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance19, "appearance19");
			appearance19.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.gridPackages.DisplayLayout.Override.CellAppearance = appearance19;
			this.gridPackages.DisplayLayout.Override.CellPadding = 0;
			this.gridPackages.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DropDownList;
			this.gridPackages.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			appearance20.BackColor = System.Drawing.SystemColors.Control;
			appearance20.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance20.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
			appearance20.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance20, "appearance20");
			this.gridPackages.DisplayLayout.Override.GroupByRowAppearance = appearance20;
			this.gridPackages.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.gridPackages.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance21.BackColor = System.Drawing.SystemColors.Window;
			appearance21.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance21, "appearance21");
			this.gridPackages.DisplayLayout.Override.RowAppearance = appearance21;
			this.gridPackages.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			this.gridPackages.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.VisibleRowNumber;
			this.gridPackages.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.gridPackages.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridPackages.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridPackages.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			appearance22.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(appearance22, "appearance22");
			this.gridPackages.DisplayLayout.Override.TemplateAddRowAppearance = appearance22;
			this.gridPackages.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.gridPackages.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.gridPackages.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.gridPackages.Name = "gridPackages";
			this.toolTip1.SetToolTip(this.gridPackages, resources.GetString("gridPackages.ToolTip"));
			// 
			// gridApps
			// 
			resources.ApplyResources(this.gridApps, "gridApps");
			appearance23.BackColor = System.Drawing.SystemColors.Window;
			appearance23.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			resources.ApplyResources(appearance23, "appearance23");
			this.gridApps.DisplayLayout.Appearance = appearance23;
			this.gridApps.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.gridApps.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.gridApps.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance24.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance24, "appearance24");
			this.gridApps.DisplayLayout.GroupByBox.Appearance = appearance24;
			appearance25.ForeColor = System.Drawing.SystemColors.GrayText;
			resources.ApplyResources(appearance25, "appearance25");
			this.gridApps.DisplayLayout.GroupByBox.BandLabelAppearance = appearance25;
			this.gridApps.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.gridApps.DisplayLayout.GroupByBox.Hidden = true;
			appearance26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance26.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance26.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(40)))));
			resources.ApplyResources(appearance26, "appearance26");
			this.gridApps.DisplayLayout.GroupByBox.PromptAppearance = appearance26;
			this.gridApps.DisplayLayout.MaxColScrollRegions = 1;
			this.gridApps.DisplayLayout.MaxRowScrollRegions = 1;
			appearance27.BackColor = System.Drawing.SystemColors.Window;
			appearance27.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(appearance27, "appearance27");
			this.gridApps.DisplayLayout.Override.ActiveCellAppearance = appearance27;
			appearance28.BackColor = System.Drawing.SystemColors.Highlight;
			appearance28.ForeColor = System.Drawing.SystemColors.HighlightText;
			resources.ApplyResources(appearance28, "appearance28");
			this.gridApps.DisplayLayout.Override.ActiveRowAppearance = appearance28;
			this.gridApps.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.gridApps.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridApps.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridApps.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			appearance29.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance29, "appearance29");
			this.gridApps.DisplayLayout.Override.CardAreaAppearance = appearance29;
			appearance30.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance30, "appearance30");
			appearance30.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.gridApps.DisplayLayout.Override.CellAppearance = appearance30;
			this.gridApps.DisplayLayout.Override.CellPadding = 0;
			this.gridApps.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DropDownList;
			this.gridApps.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			appearance31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
			appearance31.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance31.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance31, "appearance31");
			this.gridApps.DisplayLayout.Override.GroupByRowAppearance = appearance31;
			this.gridApps.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.gridApps.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance32.BackColor = System.Drawing.SystemColors.Window;
			appearance32.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance32, "appearance32");
			this.gridApps.DisplayLayout.Override.RowAppearance = appearance32;
			this.gridApps.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			this.gridApps.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.VisibleRowNumber;
			this.gridApps.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.gridApps.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridApps.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.gridApps.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			appearance33.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(appearance33, "appearance33");
			this.gridApps.DisplayLayout.Override.TemplateAddRowAppearance = appearance33;
			this.gridApps.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.gridApps.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.gridApps.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.gridApps.Name = "gridApps";
			this.toolTip1.SetToolTip(this.gridApps, resources.GetString("gridApps.ToolTip"));
			// 
			// lblAppsPackages
			// 
			resources.ApplyResources(this.lblAppsPackages, "lblAppsPackages");
			this.lblAppsPackages.BackColor = System.Drawing.Color.Beige;
			this.lblAppsPackages.Name = "lblAppsPackages";
			this.toolTip1.SetToolTip(this.lblAppsPackages, resources.GetString("lblAppsPackages.ToolTip"));
			// 
			// galnorioToolStrip1
			// 
			resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
			this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefresh,
            this.btnCreate,
            this.btnDelete,
            this.btnAdd,
            this.btnRemove});
			this.galnorioToolStrip1.Name = "galnorioToolStrip1";
			this.toolTip1.SetToolTip(this.galnorioToolStrip1, resources.GetString("galnorioToolStrip1.ToolTip"));
			// 
			// btnRefresh
			// 
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Image = Images.refresh;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnCreate
			// 
			resources.ApplyResources(this.btnCreate, "btnCreate");
			this.btnCreate.Image = Images.add;
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Image = Images.delete;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Image = Images.ico_group_addto_24x24;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Image = Images.ico_group_overwrite_24x24;
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// mainPanel
			// 
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.BackColor = System.Drawing.Color.Transparent;
			this.mainPanel.Controls.Add(this.splitContainer1);
			this.mainPanel.Name = "mainPanel";
			this.toolTip1.SetToolTip(this.mainPanel, resources.GetString("mainPanel.ToolTip"));
			// 
			// AdSccmGroupsForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mainPanel);
			this.Controls.Add(this.galnorioToolStrip1);
			this.Name = "AdSccmGroupsForm";
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.AdSccmGroupsForm_Load);
			this.splitter.Panel1.ResumeLayout(false);
			this.splitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
			this.splitter.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMoeGroups)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridPackages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridApps)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uDataSourceMoeGroups)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uDataSourcePackages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uDataSourceApps)).EndInit();
			this.galnorioToolStrip1.ResumeLayout(false);
			this.galnorioToolStrip1.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceMoeGroups;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceApps;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourcePackages;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.SplitContainer splitter;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridMoeGroups;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel mainPanel;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridApps;
		private System.Windows.Forms.CheckBox chkShowAsTree;
		private System.Windows.Forms.TreeView treeMoeGroups;
		private System.Windows.Forms.TreeView treeLanroNiaGroups;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridPackages;
		private System.Windows.Forms.RadioButton radSuites;
		private System.Windows.Forms.RadioButton radGroups;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lblAppsPackages;
		private System.Windows.Forms.RadioButton radPackages;
		private System.Windows.Forms.RadioButton radApps;
		private System.Windows.Forms.Panel panel3;
        private Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.ToolStripButton btnCreate;
		private System.Windows.Forms.ToolStripButton btnDelete;
		private System.Windows.Forms.ToolStripButton btnAdd;
		private System.Windows.Forms.ToolStripButton btnRemove;

    }
}
