namespace BriveTor.ASM.Settings
{
    partial class ApplicationAttributes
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationAttributes));
            this.galnorioCrudToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip();
            this.grid = new System.Windows.Forms.DataGridView();
            this.cName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cDatatype = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cSystem = new System.Windows.Forms.DataGridViewImageColumn();
            this.cReportDependant = new System.Windows.Forms.DataGridViewImageColumn();
            this.tabLists = new System.Windows.Forms.TabPage();
            this.lvLists = new System.Windows.Forms.ListView();
            this.galnorioCrudToolStrip2 = new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.tabLists.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabLists);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.Controls.SetChildIndex(this.tabLists, 0);
            this.tabControl1.Controls.SetChildIndex(this.tabGeneral, 0);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.grid);
            this.tabGeneral.Controls.Add(this.galnorioCrudToolStrip1);
            // 
            // galnorioCrudToolStrip1
            // 
            this.galnorioCrudToolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.galnorioCrudToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.galnorioCrudToolStrip1, "galnorioCrudToolStrip1");
            this.galnorioCrudToolStrip1.Name = "galnorioCrudToolStrip1";
            this.galnorioCrudToolStrip1.Crud += new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip.CrudHandler(this.galnorioCrudToolStrip1_Crud);
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.grid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cName,
            this.cDatatype,
            this.cSystem,
            this.cReportDependant});
            resources.ApplyResources(this.grid, "grid");
            this.grid.GridColor = System.Drawing.SystemColors.ButtonFace;
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersVisible = false;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.ShowCellErrors = false;
            this.grid.ShowCellToolTips = false;
            this.grid.ShowEditingIcon = false;
            this.grid.ShowRowErrors = false;
            this.grid.StandardTab = true;
            this.grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
            this.grid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grid_MouseDoubleClick);
            // 
            // cName
            // 
            this.cName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cName.FillWeight = 60F;
            resources.ApplyResources(this.cName, "cName");
            this.cName.Name = "cName";
            this.cName.ReadOnly = true;
            // 
            // cDatatype
            // 
            this.cDatatype.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cDatatype.FillWeight = 40F;
            resources.ApplyResources(this.cDatatype, "cDatatype");
            this.cDatatype.Name = "cDatatype";
            this.cDatatype.ReadOnly = true;
            // 
            // cSystem
            // 
            this.cSystem.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.cSystem, "cSystem");
            this.cSystem.Name = "cSystem";
            this.cSystem.ReadOnly = true;
            this.cSystem.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // cReportDependant
            // 
            this.cReportDependant.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = null;
            this.cReportDependant.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.cReportDependant, "cReportDependant");
            this.cReportDependant.Name = "cReportDependant";
            this.cReportDependant.ReadOnly = true;
            this.cReportDependant.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // tabLists
            // 
            this.tabLists.Controls.Add(this.lvLists);
            this.tabLists.Controls.Add(this.galnorioCrudToolStrip2);
            resources.ApplyResources(this.tabLists, "tabLists");
            this.tabLists.Name = "tabLists";
            this.tabLists.UseVisualStyleBackColor = true;
            // 
            // lvLists
            // 
            resources.ApplyResources(this.lvLists, "lvLists");
            this.lvLists.BackColor = System.Drawing.SystemColors.Window;
            this.lvLists.FullRowSelect = true;
            this.lvLists.HideSelection = false;
            this.lvLists.LabelEdit = true;
            this.lvLists.MultiSelect = false;
            this.lvLists.Name = "lvLists";
            this.lvLists.UseCompatibleStateImageBehavior = false;
            this.lvLists.View = System.Windows.Forms.View.Details;
            this.lvLists.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvLists_AfterLabelEdit);
            this.lvLists.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvLists_ItemSelectionChanged);
            this.lvLists.SelectedIndexChanged += new System.EventHandler(this.lvLists_SelectedIndexChanged);
            this.lvLists.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvLists_KeyUp);
            this.lvLists.Validated += new System.EventHandler(this.lvLists_Validated);
            // 
            // galnorioCrudToolStrip2
            // 
            this.galnorioCrudToolStrip2.BackColor = System.Drawing.Color.Transparent;
            this.galnorioCrudToolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.galnorioCrudToolStrip2, "galnorioCrudToolStrip2");
            this.galnorioCrudToolStrip2.Name = "galnorioCrudToolStrip2";
            this.galnorioCrudToolStrip2.Crud += new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip.CrudHandler(this.galnorioCrudToolStrip2_Crud);
            // 
            // ApplicationAttributes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ApplicationAttributes";
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.tabLists.ResumeLayout(false);
            this.tabLists.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip galnorioCrudToolStrip1;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.DataGridViewTextBoxColumn cName;
        private System.Windows.Forms.DataGridViewTextBoxColumn cDatatype;
        private System.Windows.Forms.DataGridViewImageColumn cSystem;
        private System.Windows.Forms.DataGridViewImageColumn cReportDependant;
        private System.Windows.Forms.TabPage tabLists;
        private System.Windows.Forms.ListView lvLists;
        private BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip galnorioCrudToolStrip2;
    }
}
