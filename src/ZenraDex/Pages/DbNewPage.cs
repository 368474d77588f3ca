using System;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Classes;
using ZenraDex.DataClasses;
using ZenraDex.Interfaces;
using ZenraDex.Pages.Controls;

namespace ZenraDex.Pages
{
    /// <summary>
    /// The SQL Server instance, name and login of the database to create (or to upgrade, when it exists).
    /// Its option is the rest of the scenario that chose it: the pages that follow a new database.
    /// </summary>
    public class DbNewPage : WizardPageBase<ConfigurationData>, IOption
    {
        private const string PAGE_NAME = "Database";

        public DbNewPage()
            : base(PAGE_NAME, "Where do you want to create the BriveTor database?", "Need help?", UIHelper.HelpMapping.DbNewPage)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the user chose to upgrade the database of that name, rather than create a new one
        /// </summary>
        public bool IsUpgrade
        {
            get { return chkUpgrade.Checked; }
            set { chkUpgrade.Checked = value; }
        }

        /// <summary>
        /// The page after this one depends on the scenario: ASM_OLDWEB or NEWDB_OLDWEB_OLDMONITOR
        /// goes on to OLDWEB_OLDMONITOR, NEWDB_CONNECTION to NEWDB_NEWCONNECTION, NEWDB to
        /// NEWDB_NEWWEB; no scenario, or any other, to LICENSE.
        /// </summary>
        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                // the scenario is the option chosen on the page of choice before this one
                PageOption scenario = Data.PageOptions.LastOrDefault(p => p.PageName != PAGE_NAME);
                switch (scenario == null ? CONFIG_WIZARD_OPTION.NONE : scenario.Option)
                {
                    case CONFIG_WIZARD_OPTION.ASM_OLDWEB:
                    case CONFIG_WIZARD_OPTION.NEWDB_OLDWEB_OLDMONITOR:
                        return CONFIG_WIZARD_OPTION.OLDWEB_OLDMONITOR;
                    case CONFIG_WIZARD_OPTION.NEWDB_CONNECTION:
                        return CONFIG_WIZARD_OPTION.NEWDB_NEWCONNECTION;
                    case CONFIG_WIZARD_OPTION.NEWDB:
                        return CONFIG_WIZARD_OPTION.NEWDB_NEWWEB;
                    default:
                        return CONFIG_WIZARD_OPTION.LICENSE;
                }
            }
        }

        public override void Activate()
        {
            base.Activate();

            // With no instance set yet, this machine's name is proposed.
            cboServer.Text = string.IsNullOrEmpty(Data.Database.ServerInstance) ? Environment.MachineName : Data.Database.ServerInstance;
            txtDatabase.Text = Data.Database.ASMDatabase;
            // The SQL login is restored only when a creation username was stored; otherwise the
            // control keeps its current choice.
            if (!string.IsNullOrEmpty(Data.Database.CreateDatabaseSQLUsername))
            {
                sqlAuthentication.AuthenticationType = SQLAuthenticationType.SQLServerAuthentication;
                sqlAuthentication.Username = Data.Database.CreateDatabaseSQLUsername;
                sqlAuthentication.Password = Data.Database.CreateDatabaseSQLPassword;
            }
        }

        /// <summary>
        /// Takes the database details and has the database doer validate them; its message says what is wrong
        /// </summary>
        public override bool OnNext()
        {
            DatabaseDataDoer doer = (DataDoer as ConfigurationDataDoer).DatabaseDoer;
            bool sqlLogin = sqlAuthentication.AuthenticationType == SQLAuthenticationType.SQLServerAuthentication;

            Data.Database.ServerInstance = cboServer.Text.Trim();
            Data.Database.ASMDatabase = txtDatabase.Text.Trim();
            // The login that creates the database is also the one the configuration connects with;
            // Windows authentication sets both to empty.
            Data.Database.CreateDatabaseSQLUsername = Data.Database.SQLUser = sqlLogin ? sqlAuthentication.Username : string.Empty;
            Data.Database.CreateDatabaseSQLPassword = Data.Database.SQLPassword = sqlLogin ? sqlAuthentication.Password : string.Empty;
            // The upgrade choice goes to both the data and the doer, which validate it.
            Data.Database.IsUpgrade = IsUpgrade;
            doer.IsUpgrade = IsUpgrade;
            try
            {
                return doer.ValidateData();
            }
            catch (Exception e)
            {
                // An inner exception's message is appended after the separator token, so the
                // doer's message carries both parts.
                doer.Message = e.InnerException == null ? e.Message : e.Message + "#TECH_DETAILS_SEPARATOR#" + e.InnerException.Message;
                return false;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even when the search throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                cboServer.Items.Clear();
                // The list is replaced, not merged, and the first server found replaces the typed
                // instance.
                cboServer.Items.AddRange((DataDoer as ConfigurationDataDoer).DatabaseDoer.FindSQLServers().ToArray());
                if (cboServer.Items.Count > 0)
                {
                    cboServer.SelectedIndex = 0;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.ComboBox cboServer;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtDatabase;
        private SQLAuthenticationControl sqlAuthentication;
        private System.Windows.Forms.CheckBox chkUpgrade;

        private void InitializeComponent()
        {
            this.lblServer = new System.Windows.Forms.Label();
            this.cboServer = new System.Windows.Forms.ComboBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.sqlAuthentication = new SQLAuthenticationControl();
            this.chkUpgrade = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblServer
            // 
            this.lblServer.Location = new System.Drawing.Point(10, 14);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(110, 20);
            this.lblServer.Text = "SQL Server instance:";
            // 
            // cboServer
            // 
            this.cboServer.Location = new System.Drawing.Point(125, 10);
            this.cboServer.Name = "cboServer";
            this.cboServer.Size = new System.Drawing.Size(250, 21);
            this.cboServer.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(385, 9);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(85, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblDatabase
            // 
            this.lblDatabase.Location = new System.Drawing.Point(10, 46);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(110, 20);
            this.lblDatabase.Text = "Database name:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(125, 42);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(250, 20);
            this.txtDatabase.TabIndex = 2;
            // 
            // sqlAuthentication
            // 
            this.sqlAuthentication.Location = new System.Drawing.Point(10, 75);
            this.sqlAuthentication.Name = "sqlAuthentication";
            this.sqlAuthentication.TabIndex = 3;
            // 
            // chkUpgrade
            // 
            this.chkUpgrade.Location = new System.Drawing.Point(10, 195);
            this.chkUpgrade.Name = "chkUpgrade";
            this.chkUpgrade.Size = new System.Drawing.Size(460, 24);
            this.chkUpgrade.TabIndex = 4;
            this.chkUpgrade.Text = "The database exists already: upgrade it";
            // 
            // DbNewPage
            // 
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.cboServer);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.sqlAuthentication);
            this.Controls.Add(this.chkUpgrade);
            this.Name = "DbNewPage";
            this.ResumeLayout(false);
        }
    }
}
