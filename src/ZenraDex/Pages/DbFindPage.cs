/*
 * Wizard page that lets the user pick a SQL Server instance and one of the databases found in it,
 * then passes that choice to the wizard's configuration data. Browse fills the instance list once
 * from DatabaseDoer.FindSQLServers. Connect queries the chosen instance with the credentials from
 * the authentication control and caches the database names per instance in found_databases_dbs.
 * Choosing a different instance clears the database list and takes Next away, so Connect has to
 * run again before Next is offered. OnNext copies the instance, database and SQL credentials into
 * Data.Database, sets the add-existing and upgrade flags, and returns DatabaseDoer.ValidateData.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ZenraDex.DataClasses;
using BriveTor.ASM.SystemCheck;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using System.Data.SqlClient;
using System.Resources;
using ZenraDex.Classes;

namespace ZenraDex.Pages
{
    public class DbFindPage : WizardPageBase<ConfigurationData>
    {
        /// <summary>
        /// Instance name as last chosen or typed; kept in step by the instance combo's TextChanged
        /// and SelectedValueChanged handlers and by Browse and Connect.
        /// </summary>
        private string _selectedDatabaseInstanceInGUI;
        /// <summary>
        /// Database name last selected; set by cbDatabaseName_SelectedIndexChanged and by
        /// connect_click after it fills the list.
        /// </summary>
        private string _selectedDatabaseInGUI;

        public System.Windows.Forms.ComboBox cbDatabaseName;
        public System.Windows.Forms.ComboBox cbSQLInstances;

        private System.Windows.Forms.Label lblDatabaseName;
		private System.Windows.Forms.Label instanceDescriptionLabel;
        private ZenraDex.Pages.Controls.SQLAuthenticationControl sqlAuthenticationControl;

		private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;


        public string SelectedDatabaseInstanceInGUI
        {
            get { return _selectedDatabaseInstanceInGUI; }
            set {_selectedDatabaseInstanceInGUI = value;}
        }
        public string SelectedDatabaseInGUI
        {
            get { return _selectedDatabaseInGUI; }
            set { _selectedDatabaseInGUI = value; }
        }

        /// <summary>
        /// Cache keyed by instance name, holding the database names Connect found there. Browse
        /// adds an empty entry for each discovered instance. Connect adds entries for typed
        /// instances and fills the list the first time it queries that instance.
        /// </summary>
        private Dictionary<String, List<String>> found_databases_dbs = new Dictionary<string, List<string>>();

        public DbFindPage()
            : base("Add existing database", "Add and configure an existing database ",
                "Help", BriveTor.ASM.Common.UIHelper.HelpMapping.ConfigurationDbFind)
		{
			InitializeComponent();
        }

        /** Called when becoming the active page
         */
		public override void Activate()
		{
			base.Activate();
            // An empty database list is disabled, so a database can only be chosen after Connect
            // has filled it.
            if (cbDatabaseName != null && cbDatabaseName.Items.Count == 0)
                cbDatabaseName.Enabled = false;

			// The list is only filled after a successful Connect, so returning to the page with
			// entries still present offers Next again.
			if (cbDatabaseName.Items.Count > 0)
			{
				Host.SetButtonStates(ButtonConfiguration.Next | ButtonConfiguration.Exit | ButtonConfiguration.Help);
			}
		}

        public override BriveTor.ASM.Common.WizardFramework.Classes.ButtonConfiguration InitialButtonConfiguration
        {
            get
            {
                return BriveTor.ASM.Common.WizardFramework.Classes.ButtonConfiguration.Back | BriveTor.ASM.Common.WizardFramework.Classes.ButtonConfiguration.Exit | BriveTor.ASM.Common.WizardFramework.Classes.ButtonConfiguration.Help;
            }
        }

        /// Required method to support the Designer
        /// Do not modify the contents of this method unless absolutely neccessary

        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbFindPage));
            this.cbDatabaseName = new System.Windows.Forms.ComboBox();
            this.cbSQLInstances = new System.Windows.Forms.ComboBox();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.instanceDescriptionLabel = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.sqlAuthenticationControl = new ZenraDex.Pages.Controls.SQLAuthenticationControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbDatabaseName
            // 
            resources.ApplyResources(this.cbDatabaseName, "cbDatabaseName");
            this.tableLayoutPanel1.SetColumnSpan(this.cbDatabaseName, 2);
            this.cbDatabaseName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatabaseName.FormattingEnabled = true;
            this.cbDatabaseName.Name = "cbDatabaseName";
            this.cbDatabaseName.SelectedIndexChanged += new System.EventHandler(this.cbDatabaseName_SelectedIndexChanged);
            // 
            // cbSQLInstances
            // 
            resources.ApplyResources(this.cbSQLInstances, "cbSQLInstances");
            this.cbSQLInstances.FormattingEnabled = true;
            this.cbSQLInstances.Name = "cbSQLInstances";
            this.cbSQLInstances.SelectedValueChanged += new System.EventHandler(this.cbSQLInstances_SelectedValueChanged);
            this.cbSQLInstances.TextChanged += new System.EventHandler(this.cbSQLInstances_TextChanged);
            // 
            // lblDatabaseName
            // 
            resources.ApplyResources(this.lblDatabaseName, "lblDatabaseName");
            this.lblDatabaseName.Name = "lblDatabaseName";
            // 
            // instanceDescriptionLabel
            // 
            resources.ApplyResources(this.instanceDescriptionLabel, "instanceDescriptionLabel");
            this.instanceDescriptionLabel.Name = "instanceDescriptionLabel";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_click);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.connect_click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblDatabaseName, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnConnect, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.sqlAuthenticationControl, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.instanceDescriptionLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbDatabaseName, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // sqlAuthenticationControl
            // 
            resources.ApplyResources(this.sqlAuthenticationControl, "sqlAuthenticationControl");
            this.sqlAuthenticationControl.AuthenticationType = ZenraDex.Classes.SQLAuthenticationType.WindowsAuthentication;
            this.tableLayoutPanel1.SetColumnSpan(this.sqlAuthenticationControl, 3);
            this.sqlAuthenticationControl.Name = "sqlAuthenticationControl";
            this.sqlAuthenticationControl.PassedBasicValidation = true;
            this.sqlAuthenticationControl.Password = null;
            this.sqlAuthenticationControl.Username = null;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.cbSQLInstances);
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // DbFindPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DbFindPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Do something when the instance to use has been selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSQLInstances_SelectedValueChanged(object sender, EventArgs e)
        {
            // The handler throws NoDatabasesFoundException when the sender is not a ComboBox or
            // the combo holds no instances.
            ComboBox theBox = (sender as ComboBox);
            if (theBox == null)
                throw new BriveTor.ASM.SystemCheck.NoDatabasesFoundException();

            if (theBox.Items.Count == 0)
                throw new BriveTor.ASM.SystemCheck.NoDatabasesFoundException();

            // With no selected item, the text typed into the combo is used as the instance name.
            _selectedDatabaseInstanceInGUI = theBox.SelectedItem != null ? theBox.SelectedItem.ToString() : theBox.Text;

            // Next is withdrawn because the database list below no longer matches the chosen
            // instance.
            Host.SetButtonStates(ButtonConfiguration.Back | ButtonConfiguration.Exit | ButtonConfiguration.Help);

            // The database list is cleared but the cache keeps its entries, so a later Connect to
            // this instance refills the list without querying the server again.
            cbDatabaseName.Items.Clear();
            cbDatabaseName.Enabled = false;
        }

        // find the SQL Server instances
        private void btnBrowse_click(object sender, EventArgs e)
        {
            
            // Discovery only runs while the instance list is empty, so later clicks only re-read
            // the current text.
            if (cbSQLInstances.Items.Count == 0)
            {
                // populate the instance list combobox
                List<string> foundSQLInstances = new List<string>();

                // this will give the names of all the SQL Server instances
                foundSQLInstances = (DataDoer as ConfigurationDataDoer).DatabaseDoer.FindSQLServers();

                foreach (string foundInstance in foundSQLInstances)
                {
                    // The dictionary check drops duplicate instance names and creates the empty
                    // cache entry that Connect fills later.
                    if (!found_databases_dbs.ContainsKey(foundInstance))
                    {
                        found_databases_dbs.Add(foundInstance, new List<string>());
                        cbSQLInstances.Items.Add(foundInstance);
                    }
                }

                if (cbSQLInstances.Items.Count > 0 && cbSQLInstances.Text.Length > 0)
                {
                    // Math.Max turns an unselected index of -1 into 0, so the first instance is
                    // picked when nothing was selected before.
                    cbSQLInstances.SelectedIndex = Math.Max(cbSQLInstances.SelectedIndex, 0);
                }

            }

            if (cbSQLInstances.Text.Length > 0)
            {
                _selectedDatabaseInstanceInGUI = cbSQLInstances.Text;
            }
        }

        /// <summary>
        /// Two cases depend on both the cache and the combo. With cache entries and a non-empty
        /// list, there is nothing to do and the method returns. With an empty cache, the server is
        /// queried. For example, connect to A and the cache holds [db1, db2]; select B, then A
        /// again, which clears the combo; Connect then skips the query and refills the combo from
        /// the cache.
        /// </summary>
        private void connect_click(object sender, EventArgs e)
        {
            if (cbSQLInstances.Text.Length > 0)
            {
                // A typed instance name that Browse never found is added to the cache here as
                // well.
                _selectedDatabaseInstanceInGUI = cbSQLInstances.Text;

                // for robustness, add this one and then save the results in the dictionary
                if (!found_databases_dbs.ContainsKey(SelectedDatabaseInstanceInGUI))
                    found_databases_dbs.Add(SelectedDatabaseInstanceInGUI, new List<string>());

                // see if this is already cached
                List<string> cached_dbs_in_instance = found_databases_dbs[SelectedDatabaseInstanceInGUI];

                // The list is already showing this instance's cached databases.
                if (cached_dbs_in_instance.Count > 0 && cbDatabaseName.Items.Count > 0)
                    return;

                List<string> foundDatabases = null;
                if (cached_dbs_in_instance.Count == 0)
                {
                    // The query can take time, so a wait cursor is shown while it runs.
                    Cursor.Current = Cursors.WaitCursor;

                    switch (sqlAuthenticationControl.AuthenticationType)
                    {
                        case SQLAuthenticationType.SQLServerAuthentication:
                            foundDatabases = (DataDoer as ConfigurationDataDoer).DatabaseDoer.FindBriveTorDatabasesInInstance(
                                SelectedDatabaseInstanceInGUI, sqlAuthenticationControl.AuthenticationType, sqlAuthenticationControl.Username, sqlAuthenticationControl.Password);
                            break;
                        case SQLAuthenticationType.WindowsAuthentication:
                            // Windows authentication passes empty strings for the user name and
                            // password.
                            foundDatabases = (DataDoer as ConfigurationDataDoer).DatabaseDoer.FindBriveTorDatabasesInInstance(
                                SelectedDatabaseInstanceInGUI, sqlAuthenticationControl.AuthenticationType, "", "");
                            break;
                    }
                    Cursor = Cursors.Arrow;
                }
                 // populate the database list combobox
                cbDatabaseName.Items.Clear();
                // Both text properties are reset so no stale database name stays visible after the
                // list is cleared.
                cbDatabaseName.SelectedText = "";
                cbDatabaseName.Text = "";
                
                if (cached_dbs_in_instance.Count > 0)
                {
                    foreach (string this_db in cached_dbs_in_instance)
                    {
                        cbDatabaseName.Items.Add(this_db);
                    }
                }
                else
                {
                    // Each name found is shown in the combo and appended to the cached list.
                    // Because that list is the dictionary's own object, the cache is filled in
                    // place.
                    foreach (string foundDatabase in foundDatabases)
                    {
                        DatabaseConfig config = new DatabaseConfig();
                        config.ASMDatabase = foundDatabase;
                        config.ServerInstance = SelectedDatabaseInstanceInGUI;

                        if (sqlAuthenticationControl.AuthenticationType == SQLAuthenticationType.SQLServerAuthentication)
                        {
                            config.SQLUser = sqlAuthenticationControl.Username;
                            config.SQLPassword = sqlAuthenticationControl.Password;
                        }

                        // This fills the cache for this instance, so the next Connect can skip the
                        // query.
                        cached_dbs_in_instance.Add(foundDatabase);
                        cbDatabaseName.Items.Add(foundDatabase);
                    }
                }
                
                if (cbDatabaseName.Items.Count > 0)
                {
                    // After Clear, SelectedIndex is -1, so Math.Max selects item 0. Setting it
                    // also raises cbDatabaseName_SelectedIndexChanged.
                    cbDatabaseName.SelectedIndex = Math.Max(cbDatabaseName.SelectedIndex, 0);
                    _selectedDatabaseInGUI = cbDatabaseName.Text;
                    cbDatabaseName.Enabled = true;
                    
                    // Next is enabled only once at least one database has been listed.
                    Host.SetButtonStates(ButtonConfiguration.Next | ButtonConfiguration.Exit | ButtonConfiguration.Help);
                }
            }
            else
            {
                MessageBox.Show("Please enter a database server to connect to", "No database to connect to");
            }
        }

        /// <summary>
        /// Copies the page's choices into Data.Database and prepares DatabaseDoer for adding an
        /// existing database. Its result is ValidateData's answer.
        /// </summary>
        public override bool OnNext()
        {
            Data.Database.ServerInstance = SelectedDatabaseInstanceInGUI;
            Data.Database.ASMDatabase = SelectedDatabaseInGUI;
            Data.Database.BackupDatabase = false;   // you don't need to backup a database that you've just found!
         
            // User name and password are copied only for SQL Server authentication; otherwise
            // Data.Database keeps whatever it already holds.
            if (sqlAuthenticationControl.AuthenticationType == SQLAuthenticationType.SQLServerAuthentication)
            {
                Data.Database.SQLUser = sqlAuthenticationControl.Username;
                Data.Database.SQLPassword = sqlAuthenticationControl.Password;
            }
            
            ConfigurationDataDoer d = DataDoer as ConfigurationDataDoer;

            d.DatabaseDoer.IsAddExistingDatabase = true;

            // A database that needs upgrading sets the upgrade flag; otherwise
            // UpgradeNeedsReLicensing is called on it instead.
            if (Database.NeedsUpgrading(Data.Database))
                d.DatabaseDoer.IsUpgrade = true;
            else
                Database.UpgradeNeedsReLicensing(Data.Database);

            return d.DatabaseDoer.ValidateData();
        }

        private void cbSQLInstances_TextChanged(object sender, EventArgs e)
        {
            // Typing an instance name updates the selection without waiting for Browse or Connect.
            this.SelectedDatabaseInstanceInGUI = this.cbSQLInstances.Text;
        }

        private void cbDatabaseName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast assumes the sender is a ComboBox, as wired in InitializeComponent.
            this.SelectedDatabaseInGUI = (sender as System.Windows.Forms.ComboBox).Text;
        }
    }
}
