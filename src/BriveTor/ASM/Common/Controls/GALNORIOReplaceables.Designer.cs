namespace BriveTor.ASM.Common.Controls
{
    partial class GALNORIOReplaceables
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridReplaceables = new System.Windows.Forms.DataGridView();
            this.cName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.galnorioGridCrud1 = new GALNORIOCrudToolStrip();
            ((System.ComponentModel.ISupportInitialize)(this.gridReplaceables)).BeginInit();
            this.SuspendLayout();
            // 
            // gridReplaceables
            // 
            this.gridReplaceables.AllowUserToAddRows = false;
            this.gridReplaceables.AllowUserToDeleteRows = false;
            this.gridReplaceables.AllowUserToResizeRows = false;
            this.gridReplaceables.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridReplaceables.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridReplaceables.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.401869F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridReplaceables.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridReplaceables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridReplaceables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cName,
            this.cValue});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.401869F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridReplaceables.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridReplaceables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReplaceables.Location = new System.Drawing.Point(0, 29);
            this.gridReplaceables.MultiSelect = false;
            this.gridReplaceables.Name = "gridReplaceables";
            this.gridReplaceables.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.401869F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridReplaceables.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridReplaceables.RowHeadersVisible = false;
            this.gridReplaceables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridReplaceables.ShowCellErrors = false;
            this.gridReplaceables.ShowCellToolTips = false;
            this.gridReplaceables.ShowEditingIcon = false;
            this.gridReplaceables.ShowRowErrors = false;
            this.gridReplaceables.Size = new System.Drawing.Size(709, 342);
            this.gridReplaceables.TabIndex = 1;
            this.gridReplaceables.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridReplaceables_CellDoubleClick);
            this.gridReplaceables.SelectionChanged += new System.EventHandler(this.gridReplaceables_SelectionChanged);
            // 
            // cName
            // 
            this.cName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cName.DataPropertyName = "Key";
            this.cName.FillWeight = 30F;
            this.cName.HeaderText = "Name";
            this.cName.Name = "cName";
            this.cName.ReadOnly = true;
            // 
            // cValue
            // 
            this.cValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cValue.DataPropertyName = "Value";
            this.cValue.FillWeight = 70F;
            this.cValue.HeaderText = "Value";
            this.cValue.Name = "cValue";
            this.cValue.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Key";
            this.dataGridViewTextBoxColumn1.FillWeight = 30F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Value";
            this.dataGridViewTextBoxColumn2.FillWeight = 70F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // galnorioGridCrud1
            // 
            this.galnorioGridCrud1.BackColor = System.Drawing.Color.Transparent;
            this.galnorioGridCrud1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.galnorioGridCrud1.Location = new System.Drawing.Point(0, 0);
            this.galnorioGridCrud1.Name = "galnorioGridCrud1";
            this.galnorioGridCrud1.Padding = new System.Windows.Forms.Padding(3);
            this.galnorioGridCrud1.Size = new System.Drawing.Size(709, 29);
            this.galnorioGridCrud1.TabIndex = 0;
            this.galnorioGridCrud1.Crud += new GALNORIOCrudToolStrip.CrudHandler(this.galnorioGridCrud1_Crud);
            // 
            // GALNORIOReplaceables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridReplaceables);
            this.Controls.Add(this.galnorioGridCrud1);
            this.Name = "GALNORIOReplaceables";
            this.Size = new System.Drawing.Size(709, 371);
            this.Load += new System.EventHandler(this.GALNORIOReplaceables_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridReplaceables)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView gridReplaceables;
        private System.Windows.Forms.DataGridViewTextBoxColumn cName;
        private System.Windows.Forms.DataGridViewTextBoxColumn cValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private GALNORIOCrudToolStrip galnorioGridCrud1;
    }
}
