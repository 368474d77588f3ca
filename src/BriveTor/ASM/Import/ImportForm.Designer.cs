namespace BriveTor.ASM.Import
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using BriveTor.ASM.Analysis;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.Controls;
    using BriveTor.ASM.Common.Interfaces;
    using BriveTor.ASM.Common.WizardFramework;
    using BriveTor.ASM.Controls;
    using BriveTor.ASM.Facades;
    using BriveTor.ASM.Import.Controls;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;

    internal partial class ImportForm
    {
        /// <summary>
        /// Handles the initializing of the forms designer components
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Designer File")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportForm));
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            this.cbSelectMSTs = new BriveTor.ASM.Common.Controls.ToolStripCheckedBox();
            this.cbExpandMSTs = new BriveTor.ASM.Common.Controls.ToolStripCheckedBox();
            this.cbUseAutoClick = new BriveTor.ASM.Common.Controls.ToolStripCheckedBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabImport = new System.Windows.Forms.TabControl();
            this.tpDirectImport = new System.Windows.Forms.TabPage();
            this.contextProperties = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.bDeselect = new System.Windows.Forms.ToolStripMenuItem();
            this.bInvert = new System.Windows.Forms.ToolStripMenuItem();
            this.firstRunInformation = new BriveTor.ASM.Controls.FirstRunInformation();
            this.gridDirectImport = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.directImportToolStrip = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDirectImportConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolstripDelete = new System.Windows.Forms.ToolStripButton();
            this.toolstripProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMSISelectFolders = new System.Windows.Forms.ToolStripButton();
            this.importGroupLbl = new System.Windows.Forms.ToolStripLabel();
            this.directImportgroupImportLbl = new System.Windows.Forms.ToolStripLabel();
            this.directImportGroupSelection = new BriveTor.ASM.Applications.Controls.ToolStripGroupSelectionControl();
            this.tpInstallCapture = new System.Windows.Forms.TabPage();
            this.gridInstallCapture = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlWarning = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pnlConfigWarning = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.installCaptureToolStrip = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFindMSIWrappers = new System.Windows.Forms.ToolStripButton();
            this.btnInstallCaptureConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.virtMachineLbl = new System.Windows.Forms.ToolStripLabel();
            this.bCaptureDelete = new System.Windows.Forms.ToolStripButton();
            this.bCaptureProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.vmsToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.installCaptureGroupImportLbl = new System.Windows.Forms.ToolStripLabel();
            this.installCaptureGroupLbl = new System.Windows.Forms.ToolStripLabel();
            this.installCaptureGroupSelection = new BriveTor.ASM.Applications.Controls.ToolStripGroupSelectionControl();
            this.tpSelfProvision = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.pnlActionButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.themeButton2 = new System.Windows.Forms.Button();
            this.themeButton1 = new System.Windows.Forms.Button();
            this.tlpImport = new System.Windows.Forms.Panel();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnBrowse = new System.Windows.Forms.ToolStripButton();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.btnImportList = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFailedRemove = new System.Windows.Forms.ToolStripDropDownButton();
            this.failedImportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importsWithWarningsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.successfulImportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSaveTo = new System.Windows.Forms.ToolStripButton();
            this.btnRestore = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnWizardGoToAnalyse = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnWizardImport = new System.Windows.Forms.ToolStripButton();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.btnShowProgress = new System.Windows.Forms.ToolStripButton();
            this.installCaptureChildEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.directImportChildEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.groupEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.directImportProgressEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.installCaptureProgressEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.directImportStatusEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.installCaptureStatusEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.installCaptureVMStatusEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.mstGroupEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.serverTaskpoller = new System.ComponentModel.BackgroundWorker();
            this.miniToolStrip = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabImport.SuspendLayout();
            this.tpDirectImport.SuspendLayout();
            this.contextProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDirectImport)).BeginInit();
            this.directImportToolStrip.SuspendLayout();
            this.tpInstallCapture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInstallCapture)).BeginInit();
            this.pnlWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.pnlConfigWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.installCaptureToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.tlpImport.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureChildEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.directImportChildEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.directImportProgressEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureProgressEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.directImportStatusEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureStatusEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureVMStatusEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mstGroupEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // cbSelectMSTs
            // 
            resources.ApplyResources(this.cbSelectMSTs, "cbSelectMSTs");
            // 
            // cbSelectMSTs.MyCheckBox
            // 
            resources.ApplyResources(this.cbSelectMSTs.MyCheckBox, "cbSelectMSTs");
            this.cbSelectMSTs.MyCheckBox.Name = "cbSelectMSTs";
            this.cbSelectMSTs.Name = "cbSelectMSTs";
            this.cbSelectMSTs.Click += new System.EventHandler(this.cbSelectMSTs_Click);
            // 
            // cbExpandMSTs
            // 
            resources.ApplyResources(this.cbExpandMSTs, "cbExpandMSTs");
            // 
            // cbExpandMSTs.MyCheckBox
            // 
            resources.ApplyResources(this.cbExpandMSTs.MyCheckBox, "cbExpandMSTs");
            this.cbExpandMSTs.MyCheckBox.Name = "cbExpandMSTs";
            this.cbExpandMSTs.Name = "cbExpandMSTs";
            this.cbExpandMSTs.Click += new System.EventHandler(this.cbExpandMSTs_Click);
            // 
            // cbUseAutoClick
            // 
            resources.ApplyResources(this.cbUseAutoClick.MyCheckBox, "cbUseAutoClick");
            this.cbUseAutoClick.MyCheckBox.Name = "cbUseAutoClick";
            this.cbUseAutoClick.MyCheckBox.Click += new System.EventHandler(this.cbAutoClick_Click);

            this.cbUseAutoClick.Name = "cbUseAutoClick";
            resources.ApplyResources(this.cbUseAutoClick, "cbUseAutoClick");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabImport);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // tabImport
            // 
            this.tabImport.Controls.Add(this.tpDirectImport);
            this.tabImport.Controls.Add(this.tpInstallCapture);
            this.tabImport.Controls.Add(this.tpSelfProvision);
            resources.ApplyResources(this.tabImport, "tabImport");
            this.tabImport.Name = "tabImport";
            this.tabImport.SelectedIndex = 0;
            this.tabImport.SelectedIndexChanged += new System.EventHandler(this.tabImport_SelectedIndexChanged);
            this.tabImport.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabImport_Selecting);
            // 
            // tpDirectImport
            // 
            this.tpDirectImport.ContextMenuStrip = this.contextProperties;
            this.tpDirectImport.Controls.Add(this.firstRunInformation);
            this.tpDirectImport.Controls.Add(this.gridDirectImport);
            this.tpDirectImport.Controls.Add(this.directImportToolStrip);
            resources.ApplyResources(this.tpDirectImport, "tpDirectImport");
            this.tpDirectImport.Name = "tpDirectImport";
            this.tpDirectImport.UseVisualStyleBackColor = true;
            // 
            // contextProperties
            // 
            this.contextProperties.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bSelect,
            this.bDeselect,
            this.bInvert});
            this.contextProperties.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextProperties, "contextProperties");
            // 
            // bSelect
            // 
            this.bSelect.Name = "bSelect";
            resources.ApplyResources(this.bSelect, "bSelect");
            this.bSelect.Click += new System.EventHandler(this.bSelect_Click);
            // 
            // bDeselect
            // 
            this.bDeselect.Name = "bDeselect";
            resources.ApplyResources(this.bDeselect, "bDeselect");
            this.bDeselect.Click += new System.EventHandler(this.bDeselect_Click);
            // 
            // bInvert
            // 
            this.bInvert.Name = "bInvert";
            resources.ApplyResources(this.bInvert, "bInvert");
            this.bInvert.Click += new System.EventHandler(this.bInvert_Click);
            // 
            // firstRunInformation
            // 
            resources.ApplyResources(this.firstRunInformation, "firstRunInformation");
            this.firstRunInformation.CloseLinkVisible = false;
            this.firstRunInformation.Name = "firstRunInformation";
            this.firstRunInformation.SubHeadingText = "BriveTor so that the application DNA can be captured into the database.";
            this.firstRunInformation.TextSpaceTrim = 2;
            this.firstRunInformation.TitleText = "Before analyzing your Windows applications you need to import them into";
            // 
            // gridDirectImport
            // 
            this.gridDirectImport.AllowDrop = true;
            this.gridDirectImport.ContextMenuStrip = this.contextProperties;
            appearance9.BackColor = System.Drawing.Color.White;
            appearance9.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridDirectImport.DisplayLayout.Appearance = appearance9;
            this.gridDirectImport.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridDirectImport.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridDirectImport.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance35.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance35.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance35.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance35.BorderColor = System.Drawing.SystemColors.Window;
            this.gridDirectImport.DisplayLayout.GroupByBox.Appearance = appearance35;
            appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridDirectImport.DisplayLayout.GroupByBox.BandLabelAppearance = appearance10;
            this.gridDirectImport.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridDirectImport.DisplayLayout.GroupByBox.Hidden = true;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance12.BackColor2 = System.Drawing.SystemColors.Control;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance12.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridDirectImport.DisplayLayout.GroupByBox.PromptAppearance = appearance12;
            this.gridDirectImport.DisplayLayout.MaxColScrollRegions = 1;
            this.gridDirectImport.DisplayLayout.MaxRowScrollRegions = 1;
            appearance28.BackColor = System.Drawing.SystemColors.Window;
            appearance28.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridDirectImport.DisplayLayout.Override.ActiveCellAppearance = appearance28;
            appearance29.BackColor = System.Drawing.SystemColors.Highlight;
            appearance29.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridDirectImport.DisplayLayout.Override.ActiveRowAppearance = appearance29;
            this.gridDirectImport.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridDirectImport.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridDirectImport.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance30.BackColor = System.Drawing.SystemColors.Window;
            this.gridDirectImport.DisplayLayout.Override.CardAreaAppearance = appearance30;
            appearance31.BorderColor = System.Drawing.Color.Silver;
            appearance31.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridDirectImport.DisplayLayout.Override.CellAppearance = appearance31;
            this.gridDirectImport.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.gridDirectImport.DisplayLayout.Override.CellPadding = 0;
            this.gridDirectImport.DisplayLayout.Override.DefaultRowHeight = 18;
            this.gridDirectImport.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Edit;
            this.gridDirectImport.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance32.BackColor = System.Drawing.SystemColors.Control;
            appearance32.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance32.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance32.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance32.BorderColor = System.Drawing.SystemColors.Window;
            this.gridDirectImport.DisplayLayout.Override.GroupByRowAppearance = appearance32;
            this.gridDirectImport.DisplayLayout.Override.HeaderCheckBoxAlignment = Infragistics.Win.UltraWinGrid.HeaderCheckBoxAlignment.Center;
            this.gridDirectImport.DisplayLayout.Override.HeaderCheckBoxSynchronization = Infragistics.Win.UltraWinGrid.HeaderCheckBoxSynchronization.RowsCollection;
            this.gridDirectImport.DisplayLayout.Override.HeaderCheckBoxVisibility = Infragistics.Win.UltraWinGrid.HeaderCheckBoxVisibility.WhenUsingCheckEditor;
            this.gridDirectImport.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridDirectImport.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance33.BorderColor = System.Drawing.Color.Silver;
            this.gridDirectImport.DisplayLayout.Override.RowAppearance = appearance33;
            appearance34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridDirectImport.DisplayLayout.Override.RowSelectorAppearance = appearance34;
            this.gridDirectImport.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridDirectImport.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this.gridDirectImport.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridDirectImport.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridDirectImport.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this.gridDirectImport, "gridDirectImport");
            this.gridDirectImport.Name = "gridDirectImport";
            this.gridDirectImport.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridDirectImport_InitializeLayout);
            this.gridDirectImport.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridDirectImport_InitializeRow);
            this.gridDirectImport.AfterRowsDeleted += new System.EventHandler(this.gridDirectImport_AfterRowsDeleted);
            this.gridDirectImport.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.gridDirectImport_BeforeRowsDeleted);
            this.gridDirectImport.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.gridDirectImport_ClickCell);
            this.gridDirectImport.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridDirectImport_DragDrop);
            this.gridDirectImport.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridDirectImport_DragEnter);
            // 
            // directImportToolStrip
            // 
            this.directImportToolStrip.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.directImportToolStrip, "directImportToolStrip");
            this.directImportToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbSelectMSTs,
            this.cbExpandMSTs,
            this.toolStripSeparator5,
            this.btnDirectImportConfiguration,
            this.toolstripDelete,
            this.toolstripProperties,
            this.toolStripSeparator8,
            this.btnMSISelectFolders,
            this.importGroupLbl,
            this.directImportgroupImportLbl,
            this.directImportGroupSelection});
            this.directImportToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.directImportToolStrip.Name = "directImportToolStrip";
            this.directImportToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnDirectImportConfiguration
            // 
            this.btnDirectImportConfiguration.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnDirectImportConfiguration.Image = global::BriveTor.ASM.Import.Images.cog;
            resources.ApplyResources(this.btnDirectImportConfiguration, "btnDirectImportConfiguration");
            this.btnDirectImportConfiguration.Name = "btnDirectImportConfiguration";
            this.btnDirectImportConfiguration.Click += new System.EventHandler(this.btnDirectImportConfiguration_Click);
            // 
            // toolstripDelete
            // 
            this.toolstripDelete.Image = global::BriveTor.ASM.Import.Images.delete;
            this.toolstripDelete.Name = "toolstripDelete";
            resources.ApplyResources(this.toolstripDelete, "toolstripDelete");
            this.toolstripDelete.Click += new System.EventHandler(this.dDelete_Click);
            // 
            // toolstripProperties
            // 
            this.toolstripProperties.Image = global::BriveTor.ASM.Import.Images.edit;
            this.toolstripProperties.Name = "toolstripProperties";
            resources.ApplyResources(this.toolstripProperties, "toolstripProperties");
            this.toolstripProperties.Click += new System.EventHandler(this.bDirectProperties_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // btnMSISelectFolders
            // 
            this.btnMSISelectFolders.Image = global::BriveTor.ASM.Import.Images.ico_analyse_24x24;
            resources.ApplyResources(this.btnMSISelectFolders, "btnMSISelectFolders");
            this.btnMSISelectFolders.Name = "btnMSISelectFolders";
            this.btnMSISelectFolders.Click += new System.EventHandler(this.btnMSISelectFolders_Click);
            // 
            // importGroupLbl
            // 
            this.importGroupLbl.Name = "importGroupLbl";
            resources.ApplyResources(this.importGroupLbl, "importGroupLbl");
            // 
            // directImportgroupImportLbl
            // 
            this.directImportgroupImportLbl.Name = "directImportgroupImportLbl";
            resources.ApplyResources(this.directImportgroupImportLbl, "directImportgroupImportLbl");
            // 
            // directImportGroupSelection
            // 
            resources.ApplyResources(this.directImportGroupSelection, "directImportGroupSelection");
            this.directImportGroupSelection.BackColor = System.Drawing.Color.Transparent;
            this.directImportGroupSelection.Margin = new System.Windows.Forms.Padding(0);
            this.directImportGroupSelection.Name = "directImportGroupSelection";
            this.directImportGroupSelection.SelectedGroupIds = ((System.Collections.Generic.List<int>)(resources.GetObject("directImportGroupSelection.SelectedGroupIds")));
            this.directImportGroupSelection.SelectedGroupText = "None Selected";
            // 
            // tpInstallCapture
            // 
            this.tpInstallCapture.Controls.Add(this.gridInstallCapture);
            this.tpInstallCapture.Controls.Add(this.pnlWarning);
            this.tpInstallCapture.Controls.Add(this.pnlConfigWarning);
            this.tpInstallCapture.Controls.Add(this.installCaptureToolStrip);
            resources.ApplyResources(this.tpInstallCapture, "tpInstallCapture");
            this.tpInstallCapture.Name = "tpInstallCapture";
            this.tpInstallCapture.UseVisualStyleBackColor = true;
            // 
            // gridInstallCapture
            // 
            this.gridInstallCapture.AllowDrop = true;
            this.gridInstallCapture.ContextMenuStrip = this.contextProperties;
            appearance16.BackColor = System.Drawing.SystemColors.Window;
            appearance16.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridInstallCapture.DisplayLayout.Appearance = appearance16;
            this.gridInstallCapture.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridInstallCapture.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance36.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance36.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance36.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance36.BorderColor = System.Drawing.SystemColors.Window;
            this.gridInstallCapture.DisplayLayout.GroupByBox.Appearance = appearance36;
            appearance17.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridInstallCapture.DisplayLayout.GroupByBox.BandLabelAppearance = appearance17;
            this.gridInstallCapture.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridInstallCapture.DisplayLayout.GroupByBox.Hidden = true;
            appearance18.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance18.BackColor2 = System.Drawing.SystemColors.Control;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance18.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridInstallCapture.DisplayLayout.GroupByBox.PromptAppearance = appearance18;
            this.gridInstallCapture.DisplayLayout.MaxColScrollRegions = 1;
            this.gridInstallCapture.DisplayLayout.MaxRowScrollRegions = 1;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridInstallCapture.DisplayLayout.Override.ActiveCellAppearance = appearance19;
            appearance23.FontData.Name = resources.GetString("resource.Name");
            appearance23.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance23.ForeColor = System.Drawing.Color.Black;
            this.gridInstallCapture.DisplayLayout.Override.ActiveRowAppearance = appearance23;
            this.gridInstallCapture.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridInstallCapture.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance20.BackColor = System.Drawing.SystemColors.Window;
            this.gridInstallCapture.DisplayLayout.Override.CardAreaAppearance = appearance20;
            appearance24.BorderColor = System.Drawing.Color.Silver;
            appearance24.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridInstallCapture.DisplayLayout.Override.CellAppearance = appearance24;
            this.gridInstallCapture.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridInstallCapture.DisplayLayout.Override.CellPadding = 0;
            this.gridInstallCapture.DisplayLayout.Override.DefaultRowHeight = 18;
            appearance25.BackColor = System.Drawing.SystemColors.Control;
            appearance25.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance25.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance25.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance25.BorderColor = System.Drawing.SystemColors.Window;
            this.gridInstallCapture.DisplayLayout.Override.GroupByRowAppearance = appearance25;
            this.gridInstallCapture.DisplayLayout.Override.HeaderCheckBoxAlignment = Infragistics.Win.UltraWinGrid.HeaderCheckBoxAlignment.Center;
            this.gridInstallCapture.DisplayLayout.Override.HeaderCheckBoxSynchronization = Infragistics.Win.UltraWinGrid.HeaderCheckBoxSynchronization.RowsCollection;
            this.gridInstallCapture.DisplayLayout.Override.HeaderCheckBoxVisibility = Infragistics.Win.UltraWinGrid.HeaderCheckBoxVisibility.WhenUsingCheckEditor;
            this.gridInstallCapture.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridInstallCapture.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance26.BackColor = System.Drawing.SystemColors.Window;
            appearance26.BorderColor = System.Drawing.Color.Silver;
            appearance26.FontData.Name = resources.GetString("resource.Name1");
            appearance26.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints1")));
            this.gridInstallCapture.DisplayLayout.Override.RowAppearance = appearance26;
            this.gridInstallCapture.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance27.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridInstallCapture.DisplayLayout.Override.TemplateAddRowAppearance = appearance27;
            this.gridInstallCapture.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridInstallCapture.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridInstallCapture.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this.gridInstallCapture, "gridInstallCapture");
            this.gridInstallCapture.Name = "gridInstallCapture";
            this.gridInstallCapture.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridInstallCapture_InitializeLayout);
            this.gridInstallCapture.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridInstallCapture_InitializeRow);
            this.gridInstallCapture.AfterRowsDeleted += new System.EventHandler(this.gridInstallCapture_AfterRowsDeleted);
            this.gridInstallCapture.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.gridInstallCapture_BeforeExitEditMode);
            this.gridInstallCapture.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.gridInstallCapture_ClickCell);
            this.gridInstallCapture.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.gridInstallCapture_MouseEnterElement);
            this.gridInstallCapture.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridInstallCapture_DragDrop);
            this.gridInstallCapture.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridInstallCapture_DragEnter);
            // 
            // pnlWarning
            // 
            this.pnlWarning.BackColor = System.Drawing.Color.LightYellow;
            this.pnlWarning.Controls.Add(this.button1);
            this.pnlWarning.Controls.Add(this.lblWarning);
            this.pnlWarning.Controls.Add(this.pictureBox4);
            resources.ApplyResources(this.pnlWarning, "pnlWarning");
            this.pnlWarning.Name = "pnlWarning";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.LightYellow;
            resources.ApplyResources(this.button1, "button1");
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.Name = "lblWarning";
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pnlConfigWarning
            // 
            this.pnlConfigWarning.BackColor = System.Drawing.Color.LightYellow;
            this.pnlConfigWarning.Controls.Add(this.button2);
            this.pnlConfigWarning.Controls.Add(this.label10);
            this.pnlConfigWarning.Controls.Add(this.pictureBox5);
            resources.ApplyResources(this.pnlConfigWarning, "pnlConfigWarning");
            this.pnlConfigWarning.Name = "pnlConfigWarning";
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.LightYellow;
            resources.ApplyResources(this.button2, "button2");
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // installCaptureToolStrip
            // 
            this.installCaptureToolStrip.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.installCaptureToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbUseAutoClick,
            this.toolStripSeparator4,
            this.btnFindMSIWrappers,
            this.btnInstallCaptureConfiguration,
            this.toolStripSeparator6,
            this.virtMachineLbl,
            this.bCaptureDelete,
            this.bCaptureProperties,
            this.toolStripSeparator9,
            this.vmsToolStripComboBox,
            this.installCaptureGroupImportLbl,
            this.installCaptureGroupLbl,
            this.installCaptureGroupSelection});
            resources.ApplyResources(this.installCaptureToolStrip, "installCaptureToolStrip");
            this.installCaptureToolStrip.Name = "installCaptureToolStrip";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnFindMSIWrappers
            // 
            this.btnFindMSIWrappers.Image = global::BriveTor.ASM.Import.Images.ico_analyse_24x24;
            resources.ApplyResources(this.btnFindMSIWrappers, "btnFindMSIWrappers");
            this.btnFindMSIWrappers.Name = "btnFindMSIWrappers";
            this.btnFindMSIWrappers.Click += new System.EventHandler(this.btnFindMSIWrappers_Click);
            // 
            // btnInstallCaptureConfiguration
            // 
            this.btnInstallCaptureConfiguration.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnInstallCaptureConfiguration.Image = global::BriveTor.ASM.Import.Images.cog;
            resources.ApplyResources(this.btnInstallCaptureConfiguration, "btnInstallCaptureConfiguration");
            this.btnInstallCaptureConfiguration.Name = "btnInstallCaptureConfiguration";
            this.btnInstallCaptureConfiguration.Click += new System.EventHandler(this.btnInstallCaptureConfiguration_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // virtMachineLbl
            // 
            this.virtMachineLbl.Name = "virtMachineLbl";
            resources.ApplyResources(this.virtMachineLbl, "virtMachineLbl");
            // 
            // bCaptureDelete
            // 
            this.bCaptureDelete.Image = global::BriveTor.ASM.Import.Images.delete;
            this.bCaptureDelete.Name = "bCaptureDelete";
            resources.ApplyResources(this.bCaptureDelete, "bCaptureDelete");
            this.bCaptureDelete.Click += new System.EventHandler(this.dDelete_Click);
            // 
            // bCaptureProperties
            // 
            this.bCaptureProperties.Image = global::BriveTor.ASM.Import.Images.edit;
            resources.ApplyResources(this.bCaptureProperties, "bCaptureProperties");
            this.bCaptureProperties.Name = "bCaptureProperties";
            this.bCaptureProperties.Click += new System.EventHandler(this.bCaptureProperties_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // vmsToolStripComboBox
            // 
            this.vmsToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vmsToolStripComboBox.Name = "vmsToolStripComboBox";
            resources.ApplyResources(this.vmsToolStripComboBox, "vmsToolStripComboBox");
            // 
            // installCaptureGroupImportLbl
            // 
            this.installCaptureGroupImportLbl.Name = "installCaptureGroupImportLbl";
            resources.ApplyResources(this.installCaptureGroupImportLbl, "installCaptureGroupImportLbl");
            // 
            // installCaptureGroupLbl
            // 
            this.installCaptureGroupLbl.Name = "installCaptureGroupLbl";
            resources.ApplyResources(this.installCaptureGroupLbl, "installCaptureGroupLbl");
            // 
            // installCaptureGroupSelection
            // 
            resources.ApplyResources(this.installCaptureGroupSelection, "installCaptureGroupSelection");
            this.installCaptureGroupSelection.BackColor = System.Drawing.Color.Transparent;
            this.installCaptureGroupSelection.Name = "installCaptureGroupSelection";
            this.installCaptureGroupSelection.SelectedGroupIds = ((System.Collections.Generic.List<int>)(resources.GetObject("installCaptureGroupSelection.SelectedGroupIds")));
            this.installCaptureGroupSelection.SelectedGroupText = "None Selected";
            // 
            // tpSelfProvision
            // 
            resources.ApplyResources(this.tpSelfProvision, "tpSelfProvision");
            this.tpSelfProvision.Name = "tpSelfProvision";
            this.tpSelfProvision.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // pnlActionButtons
            // 
            resources.ApplyResources(this.pnlActionButtons, "pnlActionButtons");
            this.pnlActionButtons.Name = "pnlActionButtons";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.toolTip1.SetToolTip(this.textBox2, resources.GetString("textBox2.ToolTip"));
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            this.toolTip1.SetToolTip(this.textBox3, resources.GetString("textBox3.ToolTip"));
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // themeButton2
            // 
            this.themeButton2.BackColor = System.Drawing.Color.Transparent;
            this.themeButton2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.themeButton2.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.themeButton2, "themeButton2");
            this.themeButton2.Name = "themeButton2";
            this.themeButton2.UseVisualStyleBackColor = false;
            // 
            // themeButton1
            // 
            this.themeButton1.BackColor = System.Drawing.Color.Transparent;
            this.themeButton1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.themeButton1.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.themeButton1, "themeButton1");
            this.themeButton1.Name = "themeButton1";
            this.themeButton1.UseVisualStyleBackColor = false;
            // 
            // tlpImport
            // 
            this.tlpImport.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.tlpImport, "tlpImport");
            this.tlpImport.Name = "tlpImport";
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBrowse,
            this.btnSearch,
            this.btnImportList,
            this.toolStripSeparator3,
            this.btnFailedRemove,
            this.toolStripSeparator7,
            this.btnSaveTo,
            this.btnRestore,
            this.toolStripSeparator2,
            this.btnWizardGoToAnalyse,
            this.toolStripSeparator1,
            this.btnWizardImport,
            this.btnCancel,
            this.btnShowProgress});
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Image = global::BriveTor.ASM.Import.Images.browse;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Image = global::BriveTor.ASM.Import.Images.search;
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnImportList
            // 
            resources.ApplyResources(this.btnImportList, "btnImportList");
            this.btnImportList.Name = "btnImportList";
            this.btnImportList.Click += new System.EventHandler(this.btnImportList_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnFailedRemove
            // 
            this.btnFailedRemove.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.failedImportsToolStripMenuItem,
            this.importsWithWarningsToolStripMenuItem,
            this.successfulImportsToolStripMenuItem});
            resources.ApplyResources(this.btnFailedRemove, "btnFailedRemove");
            this.btnFailedRemove.Name = "btnFailedRemove";
            // 
            // failedImportsToolStripMenuItem
            // 
            this.failedImportsToolStripMenuItem.Name = "failedImportsToolStripMenuItem";
            resources.ApplyResources(this.failedImportsToolStripMenuItem, "failedImportsToolStripMenuItem");
            this.failedImportsToolStripMenuItem.Click += new System.EventHandler(this.OnFailedClick);
            // 
            // importsWithWarningsToolStripMenuItem
            // 
            this.importsWithWarningsToolStripMenuItem.Name = "importsWithWarningsToolStripMenuItem";
            resources.ApplyResources(this.importsWithWarningsToolStripMenuItem, "importsWithWarningsToolStripMenuItem");
            this.importsWithWarningsToolStripMenuItem.Click += new System.EventHandler(this.btnWarning_Click);
            // 
            // successfulImportsToolStripMenuItem
            // 
            this.successfulImportsToolStripMenuItem.Name = "successfulImportsToolStripMenuItem";
            resources.ApplyResources(this.successfulImportsToolStripMenuItem, "successfulImportsToolStripMenuItem");
            this.successfulImportsToolStripMenuItem.Click += new System.EventHandler(this.btnSuccessRemove_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // btnSaveTo
            // 
            this.btnSaveTo.Image = global::BriveTor.ASM.Import.Images.Save;
            resources.ApplyResources(this.btnSaveTo, "btnSaveTo");
            this.btnSaveTo.Name = "btnSaveTo";
            this.btnSaveTo.Click += new System.EventHandler(this.btnSaveTo_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.Image = global::BriveTor.ASM.Import.Images.server_client_exchange;
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnWizardGoToAnalyse
            // 
            this.btnWizardGoToAnalyse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnWizardGoToAnalyse.Image = global::BriveTor.ASM.Import.Images.next;
            resources.ApplyResources(this.btnWizardGoToAnalyse, "btnWizardGoToAnalyse");
            this.btnWizardGoToAnalyse.Name = "btnWizardGoToAnalyse";
            this.btnWizardGoToAnalyse.Click += new System.EventHandler(this.btnWizardGoToAnalyse_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnWizardImport
            // 
            this.btnWizardImport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnWizardImport.Image = global::BriveTor.ASM.Import.Images.import;
            resources.ApplyResources(this.btnWizardImport, "btnWizardImport");
            this.btnWizardImport.Name = "btnWizardImport";
            this.btnWizardImport.Click += new System.EventHandler(this.BtnWizardImportClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Image = global::BriveTor.ASM.Import.Images.stop;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnShowProgress
            // 
            this.btnShowProgress.Image = global::BriveTor.ASM.Import.Images.server_client_exchange;
            resources.ApplyResources(this.btnShowProgress, "btnShowProgress");
            this.btnShowProgress.Name = "btnShowProgress";
            this.btnShowProgress.Click += new System.EventHandler(this.ShowProgressBtnClick);
            // 
            // installCaptureChildEditor
            // 
            this.installCaptureChildEditor.ContainingControl = this;
            this.installCaptureChildEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.installCaptureChildEditor.Name = "installCaptureChildEditor";
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // directImportChildEditor
            // 
            this.directImportChildEditor.ContainingControl = this;
            this.directImportChildEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.directImportChildEditor.Name = "directImportChildEditor";
            // 
            // groupEditor
            // 
            this.groupEditor.ContainingControl = this;
            this.groupEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.groupEditor.Name = "groupEditor";
            // 
            // directImportProgressEditor
            // 
            this.directImportProgressEditor.ContainingControl = this;
            this.directImportProgressEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.directImportProgressEditor.Name = "directImportProgressEditor";
            // 
            // installCaptureProgressEditor
            // 
            this.installCaptureProgressEditor.ContainingControl = this;
            this.installCaptureProgressEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.installCaptureProgressEditor.Name = "installCaptureProgressEditor";
            // 
            // directImportStatusEditor
            // 
            this.directImportStatusEditor.ContainingControl = this;
            this.directImportStatusEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.directImportStatusEditor.Name = "directImportStatusEditor";
            // 
            // installCaptureStatusEditor
            // 
            this.installCaptureStatusEditor.ContainingControl = this;
            this.installCaptureStatusEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.installCaptureStatusEditor.Name = "installCaptureStatusEditor";
            // 
            // installCaptureVMStatusEditor
            // 
            this.installCaptureVMStatusEditor.ContainingControl = this;
            this.installCaptureVMStatusEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.installCaptureVMStatusEditor.Name = "installCaptureVMStatusEditor";
            // 
            // mstGroupEditor
            // 
            this.mstGroupEditor.ContainingControl = this;
            this.mstGroupEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.Standard;
            this.mstGroupEditor.Name = "mstGroupEditor";
            // 
            // serverTaskpoller
            // 
            this.serverTaskpoller.WorkerReportsProgress = true;
            this.serverTaskpoller.WorkerSupportsCancellation = true;
            this.serverTaskpoller.DoWork += new System.ComponentModel.DoWorkEventHandler(this.serverTaskpoller_DoWork);
            this.serverTaskpoller.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.serverTaskpoller_ProgressChanged);
            this.miniToolStrip.CanOverflow = false;
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // ImportForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.tlpImport);
            this.Controls.Add(this.galnorioToolStrip1);
            this.MinimumSize = new System.Drawing.Size(800, 469);
            this.Name = "ImportForm";
            this.Load += new System.EventHandler(this.ImportFormRevamp_Load);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabImport.ResumeLayout(false);
            this.tpDirectImport.ResumeLayout(false);
            this.tpDirectImport.PerformLayout();
            this.contextProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDirectImport)).EndInit();
            this.directImportToolStrip.ResumeLayout(false);
            this.directImportToolStrip.PerformLayout();
            this.tpInstallCapture.ResumeLayout(false);
            this.tpInstallCapture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInstallCapture)).EndInit();
            this.pnlWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.pnlConfigWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.installCaptureToolStrip.ResumeLayout(false);
            this.installCaptureToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.tlpImport.ResumeLayout(false);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureChildEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.directImportChildEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.directImportProgressEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureProgressEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.directImportStatusEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureStatusEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureVMStatusEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mstGroupEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
