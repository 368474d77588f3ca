namespace BriveTor.ASM.Administration
{
    partial class UserManagementForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManagementForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridUsers = new BriveTor.ASM.Controls.SelectDataGridView();
            this.colRowSelected = new BriveTor.ASM.Common.Controls.SelectDataGridViewColumn();
            this.colActiveDirectoryAccount = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colLogin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colForename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSurname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPasswordAction = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colPassword = new BriveTor.ASM.Common.Controls.PasswordDataGridViewColumn();
            this.colCopyPassword = new BriveTor.ASM.Administration.Controls.CopyButtonDataGridViewColumn();
            this.colRoles = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colDetails = new BriveTor.ASM.Administration.Controls.DetailsButtonDataGridViewColumn();
            this.colSave = new BriveTor.ASM.Administration.Controls.SaveButtonDataGridViewColumn();
            this.rbNonADUsers = new System.Windows.Forms.RadioButton();
            this.rbADUsers = new System.Windows.Forms.RadioButton();
            this.rbAllUsers = new System.Windows.Forms.RadioButton();
            this.ribbon1 = new System.Windows.Forms.Panel();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnSaveUsers = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAddUser = new System.Windows.Forms.ToolStripButton();
            this.btnEditUser = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteUsers = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridUsers)).BeginInit();
            this.ribbon1.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridUsers
            // 
            this.gridUsers.AllowUserToAddRows = false;
            this.gridUsers.AllowUserToDeleteRows = false;
            this.gridUsers.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.gridUsers.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridUsers.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridUsers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Silver;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridUsers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.gridUsers, "gridUsers");
            this.gridUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridUsers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRowSelected,
            this.colActiveDirectoryAccount,
            this.colLogin,
            this.colForename,
            this.colSurname,
            this.colPasswordAction,
            this.colPassword,
            this.colCopyPassword,
            this.colRoles,
            this.colDetails,
            this.colSave});
            this.gridUsers.MultiSelect = false;
            this.gridUsers.Name = "gridUsers";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))));
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridUsers.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridUsers.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridUsers.ShowCellErrors = false;
            this.gridUsers.ShowCellToolTips = false;
            this.gridUsers.ShowEditingIcon = false;
            this.gridUsers.ShowRowErrors = false;
            this.gridUsers.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridUsers_CellBeginEdit);
            this.gridUsers.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridUsers_CellClick);
            this.gridUsers.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridUsers_CellDoubleClick);
            this.gridUsers.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridUsers_CellValueChanged);
            this.gridUsers.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridUsers_CurrentCellDirtyStateChanged);
            this.gridUsers.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.gridUsers_EditingControlShowing);
            // 
            // colRowSelected
            // 
            this.colRowSelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colRowSelected.DefaultHeaderCellType = typeof(BriveTor.ASM.Common.Controls.SelectDataGridViewColumnHeader);
            this.colRowSelected.FillWeight = 32.48731F;
            resources.ApplyResources(this.colRowSelected, "colRowSelected");
            this.colRowSelected.Name = "colRowSelected";
            this.colRowSelected.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colRowSelected.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colActiveDirectoryAccount
            // 
            this.colActiveDirectoryAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colActiveDirectoryAccount.FillWeight = 7.412293F;
            resources.ApplyResources(this.colActiveDirectoryAccount, "colActiveDirectoryAccount");
            this.colActiveDirectoryAccount.Name = "colActiveDirectoryAccount";
            this.colActiveDirectoryAccount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colLogin
            // 
            this.colLogin.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLogin.FillWeight = 14.82458F;
            resources.ApplyResources(this.colLogin, "colLogin");
            this.colLogin.Name = "colLogin";
            this.colLogin.ReadOnly = true;
            // 
            // colForename
            // 
            this.colForename.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colForename.FillWeight = 11.11844F;
            resources.ApplyResources(this.colForename, "colForename");
            this.colForename.Name = "colForename";
            // 
            // colSurname
            // 
            this.colSurname.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSurname.FillWeight = 11.11844F;
            resources.ApplyResources(this.colSurname, "colSurname");
            this.colSurname.Name = "colSurname";
            // 
            // colPasswordAction
            // 
            this.colPasswordAction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPasswordAction.FillWeight = 14.82458F;
            resources.ApplyResources(this.colPasswordAction, "colPasswordAction");
            this.colPasswordAction.Items.AddRange(new object[] {
            "",
            "Manual Entry",
            "Generate Password"});
            this.colPasswordAction.Name = "colPasswordAction";
            // 
            // colPassword
            // 
            this.colPassword.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPassword.FillWeight = 11.11844F;
            resources.ApplyResources(this.colPassword, "colPassword");
            this.colPassword.Name = "colPassword";
            this.colPassword.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colCopyPassword
            // 
            this.colCopyPassword.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colCopyPassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.colCopyPassword, "colCopyPassword");
            this.colCopyPassword.Name = "colCopyPassword";
            // 
            // colRoles
            // 
            this.colRoles.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRoles.FillWeight = 11.11844F;
            resources.ApplyResources(this.colRoles, "colRoles");
            this.colRoles.Name = "colRoles";
            // 
            // colDetails
            // 
            this.colDetails.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colDetails.FillWeight = 7.959391F;
            this.colDetails.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.colDetails, "colDetails");
            this.colDetails.Name = "colDetails";
            this.colDetails.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colSave
            // 
            this.colSave.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colSave.FillWeight = 7.959391F;
            this.colSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.colSave, "colSave");
            this.colSave.Name = "colSave";
            // 
            // rbNonADUsers
            // 
            resources.ApplyResources(this.rbNonADUsers, "rbNonADUsers");
            this.rbNonADUsers.BackColor = System.Drawing.Color.Transparent;
            this.rbNonADUsers.Name = "rbNonADUsers";
            this.rbNonADUsers.UseVisualStyleBackColor = false;
            this.rbNonADUsers.Click += new System.EventHandler(this.rbNonADUsers_Click);
            // 
            // rbADUsers
            // 
            resources.ApplyResources(this.rbADUsers, "rbADUsers");
            this.rbADUsers.BackColor = System.Drawing.Color.Transparent;
            this.rbADUsers.Name = "rbADUsers";
            this.rbADUsers.UseVisualStyleBackColor = false;
            this.rbADUsers.Click += new System.EventHandler(this.rbADUsers_Click);
            // 
            // rbAllUsers
            // 
            resources.ApplyResources(this.rbAllUsers, "rbAllUsers");
            this.rbAllUsers.BackColor = System.Drawing.Color.Transparent;
            this.rbAllUsers.Checked = true;
            this.rbAllUsers.Name = "rbAllUsers";
            this.rbAllUsers.TabStop = true;
            this.rbAllUsers.UseVisualStyleBackColor = false;
            this.rbAllUsers.Click += new System.EventHandler(this.rbAllUsers_Click);
            // 
            // ribbon1
            // 
            this.ribbon1.Controls.Add(this.rbNonADUsers);
            this.ribbon1.Controls.Add(this.rbADUsers);
            this.ribbon1.Controls.Add(this.rbAllUsers);
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.Name = "ribbon1";
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveUsers,
            this.toolStripSeparator1,
            this.btnAddUser,
            this.btnEditUser,
            this.btnDeleteUsers,
            this.toolStripSeparator2,
            this.btnRefresh,
            this.btnImport});
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnSaveUsers
            // 
            this.btnSaveUsers.Image = Images.Save;
            resources.ApplyResources(this.btnSaveUsers, "btnSaveUsers");
            this.btnSaveUsers.Name = "btnSaveUsers";
            this.btnSaveUsers.Click += new System.EventHandler(this.btnSaveAllUsers_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnAddUser
            // 
            this.btnAddUser.Image = Images.add;
            resources.ApplyResources(this.btnAddUser, "btnAddUser");
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnEditUser
            // 
            this.btnEditUser.Image = Images.edit;
            resources.ApplyResources(this.btnEditUser, "btnEditUser");
            this.btnEditUser.Name = "btnEditUser";
            this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
            // 
            // btnDeleteUsers
            // 
            this.btnDeleteUsers.Image = Images.delete;
            resources.ApplyResources(this.btnDeleteUsers, "btnDeleteUsers");
            this.btnDeleteUsers.Name = "btnDeleteUsers";
            this.btnDeleteUsers.Click += new System.EventHandler(this.btnDeleteUsers_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = Images.refresh;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnImport
            // 
            this.btnImport.Image = Images.import;
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // UserManagementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridUsers);
            this.Controls.Add(this.ribbon1);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "UserManagementForm";
            this.Load += new System.EventHandler(this.UserManagementForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridUsers)).EndInit();
            this.ribbon1.ResumeLayout(false);
            this.ribbon1.PerformLayout();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbNonADUsers;
        private System.Windows.Forms.RadioButton rbADUsers;
        private System.Windows.Forms.RadioButton rbAllUsers;
        private BriveTor.ASM.Controls.SelectDataGridView gridUsers;
        private BriveTor.ASM.Common.Controls.SelectDataGridViewColumn colRowSelected;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colActiveDirectoryAccount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLogin;
        private System.Windows.Forms.DataGridViewTextBoxColumn colForename;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSurname;
        private System.Windows.Forms.DataGridViewComboBoxColumn colPasswordAction;
        private BriveTor.ASM.Common.Controls.PasswordDataGridViewColumn colPassword;
        private BriveTor.ASM.Administration.Controls.CopyButtonDataGridViewColumn colCopyPassword;
        private System.Windows.Forms.DataGridViewComboBoxColumn colRoles;
        private BriveTor.ASM.Administration.Controls.DetailsButtonDataGridViewColumn colDetails;
        private BriveTor.ASM.Administration.Controls.SaveButtonDataGridViewColumn colSave;
        private System.Windows.Forms.Panel ribbon1;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnSaveUsers;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnAddUser;
        private System.Windows.Forms.ToolStripButton btnEditUser;
        private System.Windows.Forms.ToolStripButton btnDeleteUsers;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnImport;
    }
}
