namespace BriveTor.ASM.Administration
{
    partial class ActiveDirectoryImport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveDirectoryImport));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbLDAPPath = new System.Windows.Forms.TextBox();
            this.rbLDAP = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbCustom = new System.Windows.Forms.TextBox();
            this.cbCustom = new System.Windows.Forms.CheckBox();
            this.tbSurname = new System.Windows.Forms.TextBox();
            this.tbForename = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.tbSecGroups = new System.Windows.Forms.TextBox();
            this.tbOrgUnit = new System.Windows.Forms.TextBox();
            this.cbSurname = new System.Windows.Forms.CheckBox();
            this.cbForename = new System.Windows.Forms.CheckBox();
            this.cbUsername = new System.Windows.Forms.CheckBox();
            this.cbSecGroup = new System.Windows.Forms.CheckBox();
            this.cbOrgUnit = new System.Windows.Forms.CheckBox();
            this.cbActiveDirectories = new System.Windows.Forms.ComboBox();
            this.rbDefault = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbLDAPPath);
            this.groupBox1.Controls.Add(this.rbLDAP);
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Controls.Add(this.btnSelect);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.cbActiveDirectories);
            this.groupBox1.Controls.Add(this.rbDefault);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbLDAPPath
            // 
            resources.ApplyResources(this.tbLDAPPath, "tbLDAPPath");
            this.tbLDAPPath.Name = "tbLDAPPath";
            // 
            // rbLDAP
            // 
            resources.ApplyResources(this.rbLDAP, "rbLDAP");
            this.rbLDAP.Name = "rbLDAP";
            this.rbLDAP.TabStop = true;
            this.rbLDAP.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbCustom);
            this.groupBox2.Controls.Add(this.cbCustom);
            this.groupBox2.Controls.Add(this.tbSurname);
            this.groupBox2.Controls.Add(this.tbForename);
            this.groupBox2.Controls.Add(this.tbUsername);
            this.groupBox2.Controls.Add(this.tbSecGroups);
            this.groupBox2.Controls.Add(this.tbOrgUnit);
            this.groupBox2.Controls.Add(this.cbSurname);
            this.groupBox2.Controls.Add(this.cbForename);
            this.groupBox2.Controls.Add(this.cbUsername);
            this.groupBox2.Controls.Add(this.cbSecGroup);
            this.groupBox2.Controls.Add(this.cbOrgUnit);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbCustom
            // 
            resources.ApplyResources(this.tbCustom, "tbCustom");
            this.tbCustom.Name = "tbCustom";
            // 
            // cbCustom
            // 
            resources.ApplyResources(this.cbCustom, "cbCustom");
            this.cbCustom.Name = "cbCustom";
            this.cbCustom.UseVisualStyleBackColor = true;
            // 
            // tbSurname
            // 
            resources.ApplyResources(this.tbSurname, "tbSurname");
            this.tbSurname.Name = "tbSurname";
            // 
            // tbForename
            // 
            resources.ApplyResources(this.tbForename, "tbForename");
            this.tbForename.Name = "tbForename";
            // 
            // tbUsername
            // 
            resources.ApplyResources(this.tbUsername, "tbUsername");
            this.tbUsername.Name = "tbUsername";
            // 
            // tbSecGroups
            // 
            resources.ApplyResources(this.tbSecGroups, "tbSecGroups");
            this.tbSecGroups.Name = "tbSecGroups";
            // 
            // tbOrgUnit
            // 
            resources.ApplyResources(this.tbOrgUnit, "tbOrgUnit");
            this.tbOrgUnit.Name = "tbOrgUnit";
            // 
            // cbSurname
            // 
            resources.ApplyResources(this.cbSurname, "cbSurname");
            this.cbSurname.Name = "cbSurname";
            this.cbSurname.UseVisualStyleBackColor = true;
            // 
            // cbForename
            // 
            resources.ApplyResources(this.cbForename, "cbForename");
            this.cbForename.Name = "cbForename";
            this.cbForename.UseVisualStyleBackColor = true;
            // 
            // cbUsername
            // 
            resources.ApplyResources(this.cbUsername, "cbUsername");
            this.cbUsername.Name = "cbUsername";
            this.cbUsername.UseVisualStyleBackColor = true;
            // 
            // cbSecGroup
            // 
            resources.ApplyResources(this.cbSecGroup, "cbSecGroup");
            this.cbSecGroup.Name = "cbSecGroup";
            this.cbSecGroup.UseVisualStyleBackColor = true;
            // 
            // cbOrgUnit
            // 
            resources.ApplyResources(this.cbOrgUnit, "cbOrgUnit");
            this.cbOrgUnit.Name = "cbOrgUnit";
            this.cbOrgUnit.UseVisualStyleBackColor = true;
            // 
            // cbActiveDirectories
            // 
            this.cbActiveDirectories.FormattingEnabled = true;
            resources.ApplyResources(this.cbActiveDirectories, "cbActiveDirectories");
            this.cbActiveDirectories.Name = "cbActiveDirectories";
            // 
            // rbDefault
            // 
            resources.ApplyResources(this.rbDefault, "rbDefault");
            this.rbDefault.Name = "rbDefault";
            this.rbDefault.TabStop = true;
            this.rbDefault.UseVisualStyleBackColor = true;
            // 
            // ActiveDirectoryImport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.Name = "ActiveDirectoryImport";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbOrgUnit;
        private System.Windows.Forms.ComboBox cbActiveDirectories;
        private System.Windows.Forms.CheckBox cbSecGroup;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.TextBox tbSurname;
        private System.Windows.Forms.TextBox tbForename;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.TextBox tbSecGroups;
        private System.Windows.Forms.TextBox tbOrgUnit;
        private System.Windows.Forms.CheckBox cbSurname;
        private System.Windows.Forms.CheckBox cbForename;
        private System.Windows.Forms.CheckBox cbUsername;
        private System.Windows.Forms.TextBox tbLDAPPath;
        private System.Windows.Forms.RadioButton rbLDAP;
        private System.Windows.Forms.TextBox tbCustom;
        private System.Windows.Forms.CheckBox cbCustom;
        private System.Windows.Forms.RadioButton rbDefault;
    }
}
