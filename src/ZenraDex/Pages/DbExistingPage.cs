using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using ZenraDex.Pages.Controls;
using Database = BriveTor.ASM.SystemCheck.Database;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Chooses an existing BriveTor database: one of those this server's web site is configured for,
    /// or another one given by its SQL Server instance, name and login.
    /// </summary>
    public class DbExistingPage : WizardPageBase<ConfigurationData>
    {
        private const string PAGE_NAME = "Existing database";

        private DbAddress _address;
        private List<DBConfig> _databases;

        public DbExistingPage()
            : this("Select an existing BriveTor database.")
        {
        }

        public DbExistingPage(string description)
            : base(PAGE_NAME, description, "Need help?", UIHelper.HelpMapping.DbExistingPage)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the database is to be upgraded
        /// </summary>
        public bool IsUpgrade { get; set; }

        public override void Activate()
        {
            base.Activate();

            // The web site's databases are read only on the first activation; coming back keeps
            // the list and its selection.
            if (_databases == null)
            {
                try
                {
                    _databases = Database.GetDatabases();
                }
                catch (Exception e)
                {
                    // A read failure leaves an empty list, so the address can still be typed in by
                    // hand.
                    Logger.Exception("The web site's databases could not be read", e);
                    _databases = new List<DBConfig>();
                }
                cboDatabase.Items.Clear();
                foreach (DBConfig db in _databases)
                {
                    cboDatabase.Items.Add(db.Identifier);
                }
                // The first database is preselected only when no server instance is set yet;
                // setting SelectedIndex fires the handler that replaces Data.Database.
                if (string.IsNullOrEmpty(Data.Database.ServerInstance) && _databases.Count > 0)
                {
                    cboDatabase.SelectedIndex = 0;
                }
            }
            // Rebuilt on every activation so the fields show Data.Database as it is now.
            ShowAddress();
        }

        private void ShowAddress()
        {
            // The old control is removed and disposed before its replacement, which binds to the
            // current Data.Database.
            if (_address != null)
            {
                pnlAddress.Controls.Remove(_address);
                _address.Dispose();
            }
            _address = new DbAddress(Data.Database) { Dock = DockStyle.Fill };
            pnlAddress.Controls.Add(_address);
        }

        private void cboDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing to do while no item is selected or there is no data yet.
            if (cboDatabase.SelectedIndex < 0 || Data == null)
            {
                return;
            }
            // The combo items were added in the order of _databases, so the index matches.
            Data.Database = new DatabaseConfig(_databases[cboDatabase.SelectedIndex]);
            ShowAddress();
        }

        public override bool OnNext()
        {
            try
            {
                // On an empty server or database the message is shown and the page stays.
                _address.SyncWithConfig_ThrowsOnEmptyFields();
            }
            catch (Exception e)
            {
                Host.ShowMessage(e.Message);
                return false;
            }
            Data.Database.IsUpgrade = IsUpgrade;
            return true;
        }

        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.ComboBox cboDatabase;
        private System.Windows.Forms.Panel pnlAddress;

        private void InitializeComponent()
        {
            this.lblDatabase = new System.Windows.Forms.Label();
            this.cboDatabase = new System.Windows.Forms.ComboBox();
            this.pnlAddress = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lblDatabase
            // 
            this.lblDatabase.Location = new System.Drawing.Point(10, 14);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(110, 20);
            this.lblDatabase.Text = "Configured databases:";
            // 
            // cboDatabase
            // 
            this.cboDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatabase.Location = new System.Drawing.Point(125, 10);
            this.cboDatabase.Name = "cboDatabase";
            this.cboDatabase.Size = new System.Drawing.Size(345, 21);
            this.cboDatabase.TabIndex = 0;
            this.cboDatabase.SelectedIndexChanged += new System.EventHandler(this.cboDatabase_SelectedIndexChanged);
            // 
            // pnlAddress
            // 
            this.pnlAddress.Location = new System.Drawing.Point(10, 45);
            this.pnlAddress.Name = "pnlAddress";
            this.pnlAddress.Size = new System.Drawing.Size(460, 125);
            this.pnlAddress.TabIndex = 1;
            // 
            // DbExistingPage
            // 
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.cboDatabase);
            this.Controls.Add(this.pnlAddress);
            this.Name = "DbExistingPage";
            this.ResumeLayout(false);
        }
    }
}
