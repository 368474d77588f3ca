namespace BriveTor.ASM.Controls {
    partial class QueueTaskDisplay {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.gridTasks = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tasksDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.themeButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.themeButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.themeButtonviewevents = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tasksDataSource)).BeginInit();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridTasks
            // 
            this.gridTasks.DataSource = this.tasksDataSource;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridTasks.DisplayLayout.Appearance = appearance7;
            this.gridTasks.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridTasks.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance1.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.BorderColor = System.Drawing.SystemColors.Window;
            this.gridTasks.DisplayLayout.GroupByBox.Appearance = appearance1;
            appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridTasks.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
            this.gridTasks.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridTasks.DisplayLayout.GroupByBox.Hidden = true;
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridTasks.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
            this.gridTasks.DisplayLayout.MaxColScrollRegions = 1;
            this.gridTasks.DisplayLayout.MaxRowScrollRegions = 1;
            appearance4.BackColor = System.Drawing.SystemColors.Window;
            appearance4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridTasks.DisplayLayout.Override.ActiveCellAppearance = appearance4;
            appearance5.BackColor = System.Drawing.SystemColors.Highlight;
            appearance5.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridTasks.DisplayLayout.Override.ActiveRowAppearance = appearance5;
            this.gridTasks.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.gridTasks.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.gridTasks.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gridTasks.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridTasks.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            this.gridTasks.DisplayLayout.Override.CardAreaAppearance = appearance6;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridTasks.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridTasks.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.gridTasks.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridTasks.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.gridTasks.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.gridTasks.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridTasks.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.gridTasks.DisplayLayout.Override.RowAppearance = appearance11;
            this.gridTasks.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridTasks.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridTasks.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridTasks.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridTasks.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTasks.Location = new System.Drawing.Point(0, 40);
            this.gridTasks.Name = "gridTasks";
            this.gridTasks.Size = new System.Drawing.Size(845, 246);
            this.gridTasks.TabIndex = 16;
            this.gridTasks.Text = "ultraGrid1";
            this.gridTasks.Visible = false;
            this.gridTasks.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridTasks_InitializeLayout);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.themeButtonCancel,
            this.themeButtonRefresh,
            this.themeButtonviewevents});
            this.galnorioToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.galnorioToolStrip1.Size = new System.Drawing.Size(845, 29);
            this.galnorioToolStrip1.TabIndex = 17;
            this.galnorioToolStrip1.Text = "galnorioToolStrip1";
            // 
            // themeButtonCancel
            // 
            this.themeButtonCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.themeButtonCancel.Image = global::BriveTor.ASM.Controls.Images.stop;
            this.themeButtonCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.themeButtonCancel.Name = "themeButtonCancel";
            this.themeButtonCancel.Size = new System.Drawing.Size(110, 20);
            this.themeButtonCancel.Text = "Cancel all Tasks";
            this.themeButtonCancel.Click += new System.EventHandler(this.themeButtonOkay_Click);
            // 
            // themeButtonRefresh
            // 
            this.themeButtonRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.themeButtonRefresh.Image = global::BriveTor.ASM.Controls.Images.refresh;
            this.themeButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.themeButtonRefresh.Name = "themeButtonRefresh";
            this.themeButtonRefresh.Size = new System.Drawing.Size(66, 20);
            this.themeButtonRefresh.Text = "Refresh";
            this.themeButtonRefresh.Click += new System.EventHandler(this.themeButtonRefresh_Click);
            // 
            // themeButtonviewevents
            // 
            this.themeButtonviewevents.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.themeButtonviewevents.Image = global::BriveTor.ASM.Controls.Images.window_gear;
            this.themeButtonviewevents.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.themeButtonviewevents.Name = "themeButtonviewevents";
            this.themeButtonviewevents.Size = new System.Drawing.Size(134, 20);
            this.themeButtonviewevents.Text = "View Queued Events";
            this.themeButtonviewevents.Click += new System.EventHandler(this.themeButtonviewevents_Click);
            // 
            // QueueTaskDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridTasks);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "QueueTaskDisplay";
            this.Size = new System.Drawing.Size(845, 286);
            ((System.ComponentModel.ISupportInitialize)(this.gridTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tasksDataSource)).EndInit();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid gridTasks;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource tasksDataSource;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton themeButtonCancel;
        private System.Windows.Forms.ToolStripButton themeButtonRefresh;
        private System.Windows.Forms.ToolStripButton themeButtonviewevents;
    }
}
