namespace ZenraDex.Pages
{
    partial class ImpersonationPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImpersonationPage));
            this.gbAuthentication = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblPassword = new System.Windows.Forms.Label();
            this.rbWindowsAuthentication = new System.Windows.Forms.RadioButton();
            this.rbSQLServerAuthentication = new System.Windows.Forms.RadioButton();
            this.lblAuthType = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblDomainUser = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLookupUser = new System.Windows.Forms.Button();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblWarning = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rbConfigureLocalAccount = new System.Windows.Forms.RadioButton();
            this.rbUseProvidedCredentials = new System.Windows.Forms.RadioButton();
            this.bgCheckUsername = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbAuthentication.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAuthentication
            // 
            resources.ApplyResources(this.gbAuthentication, "gbAuthentication");
            this.tableLayoutPanel1.SetColumnSpan(this.gbAuthentication, 3);
            this.gbAuthentication.Controls.Add(this.tableLayoutPanel2);
            this.gbAuthentication.Name = "gbAuthentication";
            this.gbAuthentication.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblPassword, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.rbWindowsAuthentication, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.rbSQLServerAuthentication, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblAuthType, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtPassword, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblDomainUser, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblUsername, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // rbWindowsAuthentication
            // 
            resources.ApplyResources(this.rbWindowsAuthentication, "rbWindowsAuthentication");
            this.rbWindowsAuthentication.Checked = true;
            this.rbWindowsAuthentication.Name = "rbWindowsAuthentication";
            this.rbWindowsAuthentication.TabStop = true;
            this.rbWindowsAuthentication.UseVisualStyleBackColor = true;
            // 
            // rbSQLServerAuthentication
            // 
            resources.ApplyResources(this.rbSQLServerAuthentication, "rbSQLServerAuthentication");
            this.rbSQLServerAuthentication.Name = "rbSQLServerAuthentication";
            this.rbSQLServerAuthentication.UseVisualStyleBackColor = true;
            this.rbSQLServerAuthentication.CheckedChanged += new System.EventHandler(this.rbSQLServerAuthentication_CheckedChanged);
            // 
            // lblAuthType
            // 
            resources.ApplyResources(this.lblAuthType, "lblAuthType");
            this.lblAuthType.Name = "lblAuthType";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.tableLayoutPanel2.SetColumnSpan(this.txtPassword, 2);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // lblDomainUser
            // 
            resources.ApplyResources(this.lblDomainUser, "lblDomainUser");
            this.tableLayoutPanel2.SetColumnSpan(this.lblDomainUser, 2);
            this.lblDomainUser.Name = "lblDomainUser";
            // 
            // lblUsername
            // 
            resources.ApplyResources(this.lblUsername, "lblUsername");
            this.lblUsername.Name = "lblUsername";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.tableLayoutPanel2.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.btnLookupUser);
            this.panel1.Controls.Add(this.txtUsername);
            this.panel1.Name = "panel1";
            // 
            // btnLookupUser
            // 
            resources.ApplyResources(this.btnLookupUser, "btnLookupUser");
            this.btnLookupUser.Name = "btnLookupUser";
            this.btnLookupUser.UseVisualStyleBackColor = true;
            this.btnLookupUser.Click += new System.EventHandler(this.btnLookupUser_Click);
            // 
            // txtUsername
            // 
            resources.ApplyResources(this.txtUsername, "txtUsername");
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            this.txtUsername.Leave += new System.EventHandler(this.checkUsername);
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.tableLayoutPanel1.SetColumnSpan(this.lblWarning, 3);
            this.lblWarning.Name = "lblWarning";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 3);
            this.label2.Name = "label2";
            // 
            // rbConfigureLocalAccount
            // 
            resources.ApplyResources(this.rbConfigureLocalAccount, "rbConfigureLocalAccount");
            this.tableLayoutPanel1.SetColumnSpan(this.rbConfigureLocalAccount, 3);
            this.rbConfigureLocalAccount.Name = "rbConfigureLocalAccount";
            this.rbConfigureLocalAccount.TabStop = true;
            this.rbConfigureLocalAccount.UseVisualStyleBackColor = true;
            this.rbConfigureLocalAccount.CheckedChanged += new System.EventHandler(this.localAccountSelectionChange);
            // 
            // rbUseProvidedCredentials
            // 
            resources.ApplyResources(this.rbUseProvidedCredentials, "rbUseProvidedCredentials");
            this.tableLayoutPanel1.SetColumnSpan(this.rbUseProvidedCredentials, 3);
            this.rbUseProvidedCredentials.Name = "rbUseProvidedCredentials";
            this.rbUseProvidedCredentials.TabStop = true;
            this.rbUseProvidedCredentials.UseVisualStyleBackColor = true;
            // 
            // bgCheckUsername
            // 
            this.bgCheckUsername.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgCheckUsername_DoWork);
            this.bgCheckUsername.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgCheckUsername_RunWorkerCompleted);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblWarning, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.rbConfigureLocalAccount, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.gbAuthentication, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rbUseProvidedCredentials, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ImpersonationPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ImpersonationPage";
            this.gbAuthentication.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbAuthentication;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Button btnLookupUser;
        private System.Windows.Forms.Label lblDomainUser;
        private System.Windows.Forms.RadioButton rbSQLServerAuthentication;
        private System.Windows.Forms.RadioButton rbWindowsAuthentication;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAuthType;
        private System.Windows.Forms.RadioButton rbConfigureLocalAccount;
        private System.Windows.Forms.RadioButton rbUseProvidedCredentials;
        private System.Windows.Forms.Label lblWarning;
        private System.ComponentModel.BackgroundWorker bgCheckUsername;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
    }
}
