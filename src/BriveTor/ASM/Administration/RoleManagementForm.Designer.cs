namespace BriveTor.ASM.Administration
{
    partial class RoleManagementForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.splitRoles = new System.Windows.Forms.SplitContainer();
            this.gridRoles = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lstFacilities = new System.Windows.Forms.CheckedListBox();
            this.lblFacilities = new System.Windows.Forms.Label();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitRoles)).BeginInit();
            this.splitRoles.Panel1.SuspendLayout();
            this.splitRoles.Panel2.SuspendLayout();
            this.splitRoles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRoles)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnRefresh);
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Controls.Add(this.btnDelete);
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(800, 35);
            this.panelButtons.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(6, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(87, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(168, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(249, 6);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // splitRoles
            // 
            this.splitRoles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitRoles.Location = new System.Drawing.Point(0, 35);
            this.splitRoles.Name = "splitRoles";
            // 
            // splitRoles.Panel1
            // 
            this.splitRoles.Panel1.Controls.Add(this.gridRoles);
            // 
            // splitRoles.Panel2
            // 
            this.splitRoles.Panel2.Controls.Add(this.lstFacilities);
            this.splitRoles.Panel2.Controls.Add(this.lblFacilities);
            this.splitRoles.Size = new System.Drawing.Size(800, 465);
            this.splitRoles.SplitterDistance = 480;
            this.splitRoles.TabIndex = 1;
            // 
            // gridRoles
            // 
            this.gridRoles.AllowUserToAddRows = false;
            this.gridRoles.AllowUserToDeleteRows = false;
            this.gridRoles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridRoles.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridRoles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRoles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colDescription});
            this.gridRoles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRoles.Location = new System.Drawing.Point(0, 0);
            this.gridRoles.MultiSelect = false;
            this.gridRoles.Name = "gridRoles";
            this.gridRoles.RowHeadersVisible = false;
            this.gridRoles.Size = new System.Drawing.Size(480, 465);
            this.gridRoles.TabIndex = 0;
            this.gridRoles.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRoles_CellEndEdit);
            this.gridRoles.SelectionChanged += new System.EventHandler(this.gridRoles_SelectionChanged);
            // 
            // colName
            // 
            this.colName.FillWeight = 40F;
            this.colName.HeaderText = "Role";
            this.colName.Name = "colName";
            // 
            // colDescription
            // 
            this.colDescription.FillWeight = 60F;
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            // 
            // lblFacilities
            // 
            this.lblFacilities.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFacilities.Location = new System.Drawing.Point(0, 0);
            this.lblFacilities.Name = "lblFacilities";
            this.lblFacilities.Size = new System.Drawing.Size(316, 20);
            this.lblFacilities.TabIndex = 0;
            this.lblFacilities.Text = "Permissions of the selected role:";
            // 
            // lstFacilities
            // 
            this.lstFacilities.CheckOnClick = true;
            this.lstFacilities.DisplayMember = "Name";
            this.lstFacilities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFacilities.IntegralHeight = false;
            this.lstFacilities.Location = new System.Drawing.Point(0, 20);
            this.lstFacilities.Name = "lstFacilities";
            this.lstFacilities.Size = new System.Drawing.Size(316, 445);
            this.lstFacilities.TabIndex = 1;
            this.lstFacilities.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstFacilities_ItemCheck);
            // 
            // RoleManagementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitRoles);
            this.Controls.Add(this.panelButtons);
            this.Name = "RoleManagementForm";
            this.Size = new System.Drawing.Size(800, 500);
            this.panelButtons.ResumeLayout(false);
            this.splitRoles.Panel1.ResumeLayout(false);
            this.splitRoles.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitRoles)).EndInit();
            this.splitRoles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRoles)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.SplitContainer splitRoles;
        private System.Windows.Forms.DataGridView gridRoles;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.CheckedListBox lstFacilities;
        private System.Windows.Forms.Label lblFacilities;
    }
}
