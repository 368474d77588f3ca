namespace BriveTor.ASM.Applications.Controls
{
    partial class UltraApplicationList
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.ultraGridApplications = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridApplications)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGridApplications
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGridApplications.DisplayLayout.Appearance = appearance1;
            this.ultraGridApplications.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ultraGridApplications.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridApplications.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridApplications.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridApplications.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraGridApplications.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridApplications.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ultraGridApplications.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGridApplications.DisplayLayout.MaxRowScrollRegions = 1;
            this.ultraGridApplications.DisplayLayout.Override.ActiveAppearancesEnabled = Infragistics.Win.DefaultableBoolean.False;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGridApplications.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGridApplications.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ultraGridApplications.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridApplications.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridApplications.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGridApplications.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGridApplications.DisplayLayout.Override.CellAppearance = appearance8;
            this.ultraGridApplications.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGridApplications.DisplayLayout.Override.CellPadding = 0;
            this.ultraGridApplications.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DropDownList;
            this.ultraGridApplications.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridApplications.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.ultraGridApplications.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridApplications.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            this.ultraGridApplications.DisplayLayout.Override.RowAppearance = appearance10;
            this.ultraGridApplications.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGridApplications.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this.ultraGridApplications.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridApplications.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGridApplications.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGridApplications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridApplications.Location = new System.Drawing.Point(0, 0);
            this.ultraGridApplications.Name = "ultraGridApplications";
            this.ultraGridApplications.Size = new System.Drawing.Size(885, 265);
            this.ultraGridApplications.TabIndex = 15;
            this.ultraGridApplications.Text = "ultraGrid1";
            this.ultraGridApplications.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGridApplications_InitializeLayout);
            this.ultraGridApplications.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ultraGridApplications_ClickCell);
            this.ultraGridApplications.FilterRow += new Infragistics.Win.UltraWinGrid.FilterRowEventHandler(this.ultraGridApplications_FilterRow);
            this.ultraGridApplications.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.ultraGridApplications_AfterSortChange);
            this.ultraGridApplications.DragEnter += new System.Windows.Forms.DragEventHandler(this.ultraGridApplications_DragEnter);
            this.ultraGridApplications.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridApplications_MouseDown);
            this.ultraGridApplications.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ultraGridApplications_MouseMove);
            this.ultraGridApplications.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraGridApplications_MouseUp);
            // 
            // UltraApplicationList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGridApplications);
            this.Name = "UltraApplicationList";
            this.Size = new System.Drawing.Size(885, 265);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridApplications)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public Infragistics.Win.UltraWinGrid.UltraGrid ultraGridApplications;
    }
}
