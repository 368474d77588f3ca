namespace BriveTor.ASM.Import.Controls
{
    partial class SelfProvisioning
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
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.gridPackages = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.threadStatus = new System.ComponentModel.BackgroundWorker();
            this.installCaptureChildEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.cbUseAutoClick = new BriveTor.ASM.Common.Controls.ToolStripCheckedBox();
            this.btnPublish = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnLoadPublished = new System.Windows.Forms.ToolStripButton();
            this.tspLoadResults = new System.Windows.Forms.ToolStripButton();
            this.tspManifestList = new System.Windows.Forms.ToolStripButton();
            this.tspConfiguration = new System.Windows.Forms.ToolStripButton();
            this.tspMoveImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bDelete = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureChildEditor)).BeginInit();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridPackages
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridPackages.DisplayLayout.Appearance = appearance1;
            this.gridPackages.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridPackages.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridPackages.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridPackages.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridPackages.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridPackages.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridPackages.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridPackages.DisplayLayout.MaxColScrollRegions = 1;
            this.gridPackages.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridPackages.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridPackages.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridPackages.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridPackages.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridPackages.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridPackages.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridPackages.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridPackages.DisplayLayout.Override.CellPadding = 0;
            this.gridPackages.DisplayLayout.Override.DefaultRowHeight = 18;
            this.gridPackages.DisplayLayout.Override.FixedHeaderIndicator = Infragistics.Win.UltraWinGrid.FixedHeaderIndicator.Button;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridPackages.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.gridPackages.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.gridPackages.DisplayLayout.Override.HeaderCheckBoxAlignment = Infragistics.Win.UltraWinGrid.HeaderCheckBoxAlignment.Center;
            this.gridPackages.DisplayLayout.Override.HeaderCheckBoxSynchronization = Infragistics.Win.UltraWinGrid.HeaderCheckBoxSynchronization.Band;
            this.gridPackages.DisplayLayout.Override.HeaderCheckBoxVisibility = Infragistics.Win.UltraWinGrid.HeaderCheckBoxVisibility.Always;
            this.gridPackages.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridPackages.DisplayLayout.Override.HeaderPlacement = Infragistics.Win.UltraWinGrid.HeaderPlacement.OncePerGroupedRowIsland;
            this.gridPackages.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            appearance11.TextVAlignAsString = "Middle";
            this.gridPackages.DisplayLayout.Override.RowAppearance = appearance11;
            appearance12.ImageAlpha = Infragistics.Win.Alpha.Transparent;
            this.gridPackages.DisplayLayout.Override.RowSelectorAppearance = appearance12;
            this.gridPackages.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.ListIndex;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridPackages.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.gridPackages.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridPackages.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridPackages.DisplayLayout.UseFixedHeaders = true;
            this.gridPackages.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridPackages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPackages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridPackages.Location = new System.Drawing.Point(0, 29);
            this.gridPackages.Name = "gridPackages";
            this.gridPackages.Size = new System.Drawing.Size(876, 595);
            this.gridPackages.TabIndex = 6;
            this.gridPackages.Text = "Packages";
            this.gridPackages.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridPackages_InitializeLayout);
            this.gridPackages.AfterRowExpanded += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.gridPackages_AfterRowExpanded);
            this.gridPackages.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridPackages_CellChange);
            // 
            // threadStatus
            // 
            this.threadStatus.WorkerReportsProgress = true;
            this.threadStatus.WorkerSupportsCancellation = true;
            this.threadStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.threadStatus_DoWork);
            this.threadStatus.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.threadStatus_ProgressChanged);
            this.threadStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.threadStatus_RunWorkerCompleted);
            // 
            // installCaptureChildEditor
            // 
            this.installCaptureChildEditor.ContainingControl = this;
            this.installCaptureChildEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.installCaptureChildEditor.Name = "installCaptureChildEditor";
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 300;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbUseAutoClick,
            this.btnPublish,
            this.btnRefresh,
            this.btnLoadPublished,
            this.tspLoadResults,
            this.tspManifestList,
            this.tspConfiguration,
            this.tspMoveImport,
            this.toolStripSeparator1,
            this.bDelete});
            this.galnorioToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.galnorioToolStrip1.Size = new System.Drawing.Size(876, 29);
            this.galnorioToolStrip1.TabIndex = 23;
            this.galnorioToolStrip1.Text = "galnorioToolStrip1";
            // 
            // cbUseAutoClick
            // 
            this.cbUseAutoClick.MyCheckBox.Location = new System.Drawing.Point(3, 4);
            this.cbUseAutoClick.MyCheckBox.Name = "cbUseAutoClick";
            this.cbUseAutoClick.MyCheckBox.Size = new System.Drawing.Size(103, 20);
            this.cbUseAutoClick.MyCheckBox.TabIndex = 0;
            this.cbUseAutoClick.MyCheckBox.Text = "Use Auto Click";
            this.cbUseAutoClick.MyCheckBox.Click += new System.EventHandler(this.cbAutoClick_Click);
            this.cbUseAutoClick.Name = "cbUseAutoClick";
            this.cbUseAutoClick.Size = new System.Drawing.Size(103, 20);
            this.cbUseAutoClick.Text = "Use Auto Click";
            this.cbUseAutoClick.Visible = false;
            // 
            // btnPublish
            // 
            this.btnPublish.Image = Images.import;
            this.btnPublish.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPublish.Name = "btnPublish";
            this.btnPublish.Size = new System.Drawing.Size(66, 20);
            this.btnPublish.Text = "Publish";
            this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = Images.refresh;
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(101, 20);
            this.btnRefresh.Text = "Refresh Status";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnLoadPublished
            // 
            this.btnLoadPublished.Image = Images.export;
            this.btnLoadPublished.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoadPublished.Name = "btnLoadPublished";
            this.btnLoadPublished.Size = new System.Drawing.Size(108, 20);
            this.btnLoadPublished.Text = "Load Published";
            this.btnLoadPublished.Click += new System.EventHandler(this.btnLoadPublished_Click);
            // 
            // tspLoadResults
            // 
            this.tspLoadResults.Image = Images.export;
            this.tspLoadResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspLoadResults.Name = "tspLoadResults";
            this.tspLoadResults.Size = new System.Drawing.Size(93, 20);
            this.tspLoadResults.Text = "Load Results";
            this.tspLoadResults.Click += new System.EventHandler(this.tspLoadResults_Click);
            // 
            // tspManifestList
            // 
            this.tspManifestList.Image = Images.document_text;
            this.tspManifestList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspManifestList.Name = "tspManifestList";
            this.tspManifestList.Size = new System.Drawing.Size(94, 20);
            this.tspManifestList.Text = "Manifest List";
            this.tspManifestList.Click += new System.EventHandler(this.tspManifestList_Click);
            // 
            // tspConfiguration
            // 
            this.tspConfiguration.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tspConfiguration.Image = Images.cog;
            this.tspConfiguration.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspConfiguration.Name = "tspConfiguration";
            this.tspConfiguration.Size = new System.Drawing.Size(101, 20);
            this.tspConfiguration.Text = "Configuration";
            this.tspConfiguration.Click += new System.EventHandler(this.tspConfiguration_Click);
            // 
            // tspMoveImport
            // 
            this.tspMoveImport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tspMoveImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspMoveImport.Name = "tspMoveImport";
            this.tspMoveImport.Size = new System.Drawing.Size(94, 20);
            this.tspMoveImport.Text = "Move to Import";
            this.tspMoveImport.Click += new System.EventHandler(this.tspMoveImport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // bDelete
            // 
            this.bDelete.Image = Images.delete;
            this.bDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bDelete.Name = "bDelete";
            this.bDelete.Size = new System.Drawing.Size(60, 20);
            this.bDelete.Text = "Delete";
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // SelfProvisioning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridPackages);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "SelfProvisioning";
            this.Size = new System.Drawing.Size(876, 624);
            this.Load += new System.EventHandler(this.SelfProvisioning_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.installCaptureChildEditor)).EndInit();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Infragistics.Win.UltraWinGrid.UltraGrid gridPackages;
        private System.ComponentModel.BackgroundWorker threadStatus;
        private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor installCaptureChildEditor;
        private System.Windows.Forms.Timer tmrRefresh;
        private System.Windows.Forms.ToolTip toolTip1;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        public BriveTor.ASM.Common.Controls.ToolStripCheckedBox cbUseAutoClick;
        private System.Windows.Forms.ToolStripButton btnPublish;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnLoadPublished;
        private System.Windows.Forms.ToolStripButton tspLoadResults;
        private System.Windows.Forms.ToolStripButton tspManifestList;
        private System.Windows.Forms.ToolStripButton tspConfiguration;
        private System.Windows.Forms.ToolStripButton tspMoveImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton bDelete;
    }
}
