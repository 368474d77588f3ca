/*
 * Runs one page of a configuration wizard that collects the credentials used to reach the
 * database: a local service account the wizard creates, a Windows account the user supplies, or a
 * SQL Server login. Activate loads the single username and password box pair from Data.Database,
 * the IIS web config identity or defaults, once per database identifier. The radio button handlers
 * swap the boxes with per-mode fields, so each mode keeps its own entries. GetData writes the
 * chosen mode back to Data.Database and sets the DatabaseDoer impersonation type, and OnNext then
 * validates and tests Windows logons. Leaving the username box starts a background check that may
 * show an account warning.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.DirectoryServices.AccountManagement;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common;
using BriveTor.ASM.SystemCheck;
using ZenraDex.DataClasses;
using System.Security.Principal;
using System.Diagnostics;
using static BriveTor.ASM.Common.DatabaseConfig;

namespace ZenraDex.Pages
{
    public partial class ImpersonationPage : WizardPageBase<ConfigurationData>
    {
        /// <summary>
        /// Per-mode caches behind the one shared username and password box pair. Switching mode
        /// saves the box contents into one pair of fields and loads another, so returning to a mode
        /// restores what was typed there.
        /// </summary>
        private string _localAccountUsername;
        private string _localAccountPassword;
        private string _windowsUsername;
        private string _windowsPassword;
        private string _sqlUsername;
        private string _sqlPassword;
        /// <summary>
        /// Set once in the constructor. When false, EnableControls disables the lookup button and
        /// both boxes in every mode except SQL authentication.
        /// </summary>
        private bool _isIISInstalled;
        /// <summary>
        /// IIS major version from IIS.IsIISInstalled, which Activate compares with 6 when choosing
        /// a Local System default.
        /// </summary>
        private int _majorVer;
        /// <summary>
        /// Written by Machine.AccountIsDomainAccount through ref parameters on the worker thread,
        /// then read by the same DoWork call to look the account up by SID.
        /// </summary>
        private String _accountSid;
        private Machine.SID_NAME_USE _sidType;

        /// <summary>
        /// Set on every username edit and cleared when checkUsername handles it, so each edit is
        /// checked at most once.
        /// </summary>
        private bool _usernamechanged;

        /// <summary>
        /// When true, Activate returns right after clearing the warning. It is reset whenever the
        /// selected database identifier changes.
        /// </summary>
        private bool _initialised;

        /// <summary>
        /// Database identifier seen on the previous Activate, used to detect that a different
        /// database was chosen.
        /// </summary>
        private string _last_db;

        /// <summary>
        /// When true, Activate seeds the page from the stored SQL user or the existing web config
        /// identity, not from first-run defaults.
        /// </summary>
        public bool IsEdit { get; set; }


        public ImpersonationPage(bool isEdit)
            : base(
            "Connect to database",
            "Enter the credentials for BriveTor to connect to the database",
            "Need help?", HelpMapping.ConfigurationWizard_ImpersonationPage)
        {
            // Must run before anything below touches the controls.
            InitializeComponent();

            IsEdit = isEdit;

            int minorVer;
            // Only the major version is kept; the minor version is discarded.
            _isIISInstalled = IIS.IsIISInstalled(out _majorVer, out minorVer);
        }

        public override string PageTitle
        {
            get
            {
                return "BriveTor web site credentials";
            }
        }



        /// <summary>
        /// Runs each time the page is shown. It picks the starting mode and credentials from
        /// several sources in priority order, then sets control states and buttons.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            // Starts in the same button state CheckInput uses for incomplete input; the CheckInput
            // call at the end moves to the initial configuration once the entries qualify.
            Host.SetButtonStates(ButtonConfiguration.Next);

            lblWarning.Text = string.Empty;

            // Choosing a different database forces a full reload. For example, moving from
            // database A to database B stores B and clears _initialised, so B's credentials are
            // loaded.
            if (_last_db != Data.Database.Identifier)
            {
                _last_db = Data.Database.Identifier;
                _initialised = false;
            }

            if (_initialised)
                return;

            if (!Data.Database.localAccountCreationPossible)
            {
                rbConfigureLocalAccount.Enabled = false;
                // Checking a radio button unchecks its sibling in the same container. If the local
                // account option was checked, this raises its CheckedChanged and so runs
                // localAccountSelectionChange.
                rbUseProvidedCredentials.Checked = true;
                txtUsername.Focus();
                txtUsername.SelectAll();
            }
            else
                rbConfigureLocalAccount.Enabled = true;

            // Default SQL login, used whenever no stored SQL user replaces it.
            _sqlUsername = "sa";

            if (IsEdit)
            {
                if (!string.IsNullOrEmpty(Data.Database.SQLUser))
                {
                    _sqlUsername = Data.Database.SQLUser;
                    _sqlPassword = Data.Database.SQLPassword;
                    // CheckedChanged fires only when the value actually changes. If the SQL option
                    // was already checked, the boxes were not swapped, and the comparison below
                    // runs the handler directly.
                    rbSQLServerAuthentication.Checked = true;
                    if (txtUsername.Text != _sqlUsername)
                        rbSQLServerAuthentication_CheckedChanged(null, null);
                }
                else
                {
                    // With no stored SQL user, the current web config identity shows how the site
                    // runs today.
                    IIS.GetWebConfigIdentity(out _windowsUsername, out _windowsPassword);
                    if (!string.IsNullOrEmpty(_windowsUsername))
                    {
                        // A web config identity matching the default service account name is
                        // treated as a local account the wizard created earlier.
                        if (_windowsUsername.Equals(IIS.DEFAULT_SERVICE_ACCT_USERNAME, StringComparison.CurrentCultureIgnoreCase))
                        {
                            rbConfigureLocalAccount.Checked = true;
                            Data.Database.localAccountPreviouslyCreated = true;
                            // The chained assignment sets the box, the stored value and the cache
                            // to the same name in one statement.
                            txtUsername.Text = Data.Database.LocalAccountUsername = _localAccountUsername = _windowsUsername;
                            txtPassword.Text = Data.Database.LocalAccountPassword = _localAccountPassword = _windowsPassword;
                        }
                        else
                        {
                            rbUseProvidedCredentials.Checked = true;
                            Data.Database.localAccountPreviouslyCreated = false;
                            txtUsername.Text = Data.Database.WindowsUsername = _windowsUsername;
                            txtPassword.Text = Data.Database.WindowsPassword = _windowsPassword;
                        }

                        rbWindowsAuthentication.Checked = true;
                        // Forces the panel swap when the box does not already show the identity,
                        // because setting Checked does not fire the handler if nothing changed.
                        if (txtUsername.Text != _windowsUsername)
                            rbSQLServerAuthentication_CheckedChanged(null, null);
                    }
                    else if (_majorVer == 6 && Machine.GetOSVersion() == 502)
                    {
                        //  On Windows 8, Windows Server 2012, if an app pool runs under system, IUSR is blocked:
                        //      https://technet.microsoft.com/en-us/library/jj635851.aspx
                        SecurityIdentifier sys = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                        // Translating the Local System SID yields its account name for the current
                        // machine.
                        IdentityReference ir2 = sys.Translate(typeof(NTAccount));
                        _windowsUsername = ir2.ToString();
                        // Local System has no password, so an empty one is stored.
                        _windowsPassword = string.Empty;

                        Data.Database.WindowsUsername = _windowsUsername;
                        Data.Database.WindowsPassword = _windowsPassword;

                        rbWindowsAuthentication.Checked = true;
                        if (txtUsername.Text != _windowsUsername)
                            rbSQLServerAuthentication_CheckedChanged(null, null);
                    }
                }
            }
            else 
            {
                // Not editing: a stored credential means the user has been here before, so the
                // values saved by GetData are restored.
                if (IsPageRevisit())
                {
                    // These branches test the same three fields as IsPageRevisit, in the order
                    // Windows, SQL, then local account, so the first non-empty one decides the
                    // mode.
                    if (!string.IsNullOrEmpty(Data.Database.WindowsUsername))
                    {
                        // Windows authentication is selected and _windowsUsername has the identity
                        txtUsername.Text = _windowsUsername = Data.Database.WindowsUsername;
                        txtPassword.Text = _windowsPassword = Data.Database.WindowsPassword;
                    }
                    else if (!string.IsNullOrEmpty(Data.Database.SQLUser))
                    {
                        _sqlUsername = Data.Database.SQLUser;
                        _sqlPassword = Data.Database.SQLPassword;
                        rbSQLServerAuthentication.Checked = true;
                        // force call to logic to update panel
                        rbSQLServerAuthentication_CheckedChanged(null, null);
                    }
                    else if (!string.IsNullOrEmpty(Data.Database.LocalAccountUsername))
                    {
                        txtUsername.Text = _localAccountUsername = Data.Database.LocalAccountUsername;
                        txtPassword.Text = _localAccountPassword = Data.Database.LocalAccountPassword;
                        rbConfigureLocalAccount.Checked = true;
                        // force call to logic to update panel
                        localAccountSelectionChange(null, null);
                    }
                    else
                    {
                        // should never get here
                        string message = string.Format("Database {0} has no connection details.", Data.Database.ASMDatabase);
                        throw new Exception(message);
                    }

                }
                else
                {
                    // First visit: any SQL login used to create the database is offered as the
                    // connection login.
                    if (!string.IsNullOrEmpty(Data.Database.CreateDatabaseSQLUsername))
                    {
                        _sqlUsername = Data.Database.CreateDatabaseSQLUsername;
                        _sqlPassword = Data.Database.CreateDatabaseSQLPassword;
                        rbSQLServerAuthentication.Checked = true;
                        // no need to force the update. The default layout works for SQL authn.
                    }
                    else
                    {
                        // get identity and if it is something we can use, show it
                        IIS.GetWebConfigIdentity(out _windowsUsername, out _windowsPassword);

                        // Same classification as in the edit path: the default service account
                        // name selects the local account option, and any other name selects
                        // supplied credentials.
                        if (!string.IsNullOrEmpty(_windowsUsername))
                        {
                            if (_windowsUsername.Equals(IIS.DEFAULT_SERVICE_ACCT_USERNAME, StringComparison.CurrentCultureIgnoreCase))
                            {
                                rbConfigureLocalAccount.Checked = true;
                                Data.Database.localAccountPreviouslyCreated = true;
                                txtUsername.Text = Data.Database.LocalAccountUsername = _localAccountUsername = _windowsUsername;
                                txtPassword.Text = Data.Database.LocalAccountPassword = _localAccountPassword = _windowsPassword;
                            }
                            else
                            {
                                rbUseProvidedCredentials.Checked = true;
                                Data.Database.localAccountPreviouslyCreated = false;
                                txtUsername.Text = Data.Database.WindowsUsername = _windowsUsername;
                                txtPassword.Text = Data.Database.WindowsPassword = _windowsPassword;
                            }

                        }
                        else if (Data.Database.CreatingLocalServiceAccount)
                        {
                            // there is no valid service account creds but we want to create one
                            rbConfigureLocalAccount.Checked = true;
                            // A new local account gets the default service account name and a
                            // password from Machine.GenerateRandomPassword(11).
                            txtUsername.Text = _localAccountUsername = IIS.DEFAULT_SERVICE_ACCT_USERNAME;
                            txtPassword.Text = _localAccountPassword = Machine.GenerateRandomPassword(11);
                        }
                        else
                        {
                            // there is no valid service account creds so default to the current user credentials
                            rbUseProvidedCredentials.Checked = true;
                            // Falls back to the current user with a blank password, which
                            // CheckInput rejects for non-built-in accounts until a password is
                            // typed.
                            txtUsername.Text = _windowsUsername = Machine.GetCurrentUsername();
                            txtPassword.Text = _windowsPassword = string.Empty;
                        }

                        // Applies the layout for whichever option is now checked; the handler
                        // ignores its sender, so passing this has no effect.
                        localAccountSelectionChange(this, null);

                    }

                }
            }

            (DataDoer as ConfigurationDataDoer).DatabaseDoer.IsImpersonation = true;

            // Control states are set before CheckInput, so the buttons reflect the values just
            // loaded.
            EnableControls();
            CheckInput();
        }

        /// <summary>
        /// True when any of the three stored usernames is non-empty. GetData clears all three and
        /// then stores the box contents under one mode only, so after it runs with a non-empty
        /// username exactly one of them is set.
        /// </summary>
        private bool IsPageRevisit()
        {
            return !string.IsNullOrEmpty(Data.Database.SQLUser) || !string.IsNullOrEmpty(Data.Database.WindowsUsername) || !string.IsNullOrEmpty(Data.Database.LocalAccountUsername);
        }

        /// <summary>
        /// Copies the page into Data.Database. Clearing every credential field first keeps values
        /// from a mode that is no longer selected from surviving.
        /// </summary>
        private void GetData()
        {
            Data.Database.WindowsUsername = string.Empty;
            Data.Database.WindowsPassword = string.Empty;
            Data.Database.SQLUser = string.Empty;
            Data.Database.SQLPassword = string.Empty;
            Data.Database.LocalAccountUsername = string.Empty;
            Data.Database.LocalAccountPassword = string.Empty;

            Data.Database.IsDatabaseCreation = false;

            // The local account option is tested first; localAccountSelectionChange also forces
            // Windows authentication for it, so the SQL branch never applies there.
            if (rbConfigureLocalAccount.Checked)
            {
                Data.Database.CreatingLocalServiceAccount = true;
                Data.Database.LocalAccountUsername = txtUsername.Text;
                Data.Database.LocalAccountPassword = txtPassword.Text;
            }
            else if (rbSQLServerAuthentication.Checked)
            {
                Data.Database.SQLUser = txtUsername.Text;
                Data.Database.SQLPassword = txtPassword.Text;
            }
            else
            {
                Data.Database.WindowsUsername = txtUsername.Text;
                Data.Database.WindowsPassword = txtPassword.Text;
                //  On Windows 8, Windows Server 2012, if an app pool runs under system, IUSR is blocked:
                //      https://technet.microsoft.com/en-us/library/jj635851.aspx
                if (Machine.IsBuiltInAccount(Data.Database.WindowsUsername))
                {
                    //  To avoid this, convert built-in accounts to the Local System account.
                    SecurityIdentifier nwk = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                    IdentityReference ir2 = nwk.Translate(typeof(NTAccount));
                    Data.Database.WindowsUsername = ir2.ToString();
                    Data.Database.WindowsPassword = string.Empty;
                }
            }
            
            // Set again here so it is false for both non-local modes; only the local branch above
            // sets it true.
            Data.Database.CreatingLocalServiceAccount = rbConfigureLocalAccount.Checked;

            (DataDoer as ConfigurationDataDoer).DatabaseDoer.ImpersonationType =
                rbSQLServerAuthentication.Checked
                    ? ImpersonationType.SQLAuth
                    : ImpersonationType.IntegratedAuth;
        }

        /// <summary>
        /// Saves the entries so a later Activate treats the page as revisited, and skips every
        /// validation step.
        /// </summary>
        public override bool OnPrevious()
        {
            GetData();
            // don't check the base class, as it will panic about credentials for the old one.
            return true;
        }

        /// <summary>
        /// Saves the entries, runs the DatabaseDoer checks, then for integrated security tests the
        /// Windows logon unless a new local account is being created. The returned flag decides
        /// whether the wizard advances.
        /// </summary>
        public override bool OnNext()
        {
            GetData();

            // The result can be changed below by the existing-database exception and by the user's
            // answers to the credential dialogs.
            bool success = (DataDoer as ConfigurationDataDoer).DatabaseDoer.ValidateData();

            // ignore this error, because if you are modifying the config, then
            // you do expect the database to exist
            if (!success &&
                (DataDoer as ConfigurationDataDoer).DatabaseDoer.Message
                    .Contains("This database already exists."))
            {
                success = true;
                (DataDoer as ConfigurationDataDoer).DatabaseDoer.Message = string.Empty;
            }

            // The Windows account checks below apply only to integrated security.
            if (Data.Database.UseIntegratedSecurity)
            {
                // A local account found earlier and not replaced by supplied credentials is no
                // longer created. Its stored credentials are copied into the Windows fields so
                // they are tested like any other Windows identity.
                if (
                    Data.Database.localAccountPreviouslyCreated &&
                    !rbUseProvidedCredentials.Checked
                    )
                {
                    Data.Database.CreatingLocalServiceAccount = false;
                    Data.Database.WindowsUsername = Data.Database.LocalAccountUsername;
                    Data.Database.WindowsPassword = Data.Database.LocalAccountPassword;
                }

                if (Data.Database.CreatingLocalServiceAccount)
                {
                    // Only the encrypted form of the generated password is written, to the log
                    // file and to the mandatory info output. No logon test is made on this path.
                    string encryptedlocalAccountPassword = TokenStore.Encrypt(Data.Database.LocalAccountPassword);
                    Logger.AppendToLogFile(
                        string.Format("Impersonation password for BriveTor Service Account has been randomly generated.\r\n{0}\r\nLogged password is encrypted.", encryptedlocalAccountPassword), TraceLevel.Info);
                    Logger.MandatoryInfo(string.Format("Impersonation password for BriveTor Service Account has been randomly generated.\r\n{0}\r\nLogged password is encrypted.", encryptedlocalAccountPassword));
                }
                else
                {

                    try
                    {
                        // The logon test runs only when Windows authentication is selected.
                        if (rbWindowsAuthentication.Checked && !Database.IsValidIdentityDetails(Data.Database))
                        {
                            if (
                                Data.Database.localAccountPreviouslyCreated &&
                                !rbUseProvidedCredentials.Checked
                                )
                            {
                                // A previously created local account that cannot log on stops the
                                // wizard with no option to continue; the user is directed to enter
                                // credentials instead.
                                MessageBox.Show(this,
                                    "The local service account cannot log in. This can happen where the password for" +
                                    " the account has been changed manually\r\n" +
                                    "To update these credentials, select 'use these credentials' and enter the " +
                                    "username and password.",
                                    "Local Service Account Invalid",
                                    MessageBoxButtons.OK);
                                success = false;
                            }
                            else
                                success = MessageBox.Show(this,
                                                          "Could not log on with the specified Windows credentials.\r\n" +
                                                          "Do you wish to continue anyway?",
                                                          "Invalid credentials",
                                                          MessageBoxButtons.YesNo) == DialogResult.Yes;

                        }
                    }
                    catch (Exception ex)
                    {
                        // An error while testing the credentials blocks the wizard only if the
                        // user answers No.
                        if (
                            MessageBox.Show(this,
                                "There was an error verifying the specified Windows credentials.\r\n" +
                                ex.Message + "\r\nDo you wish to continue anyway?",
                                "Invalid credentials",
                                MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            success = false;
                        }
                    }
                }
            }

            return success;
        }

        private void btnLookupUser_Click(object sender, EventArgs e)
        {
            try
            {
                using (FormADUsers userForm = new FormADUsers())
                {
                    if (DialogResult.OK == userForm.ShowDialog())
                    {
                        txtUsername.Text = userForm.SelectedDomain + "\\" + userForm.SelectedUser;
                        txtPassword.Text = string.Empty;
                        txtPassword.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Fires when the SQL option becomes checked or unchecked, and is also called directly from
        /// Activate. It saves the box contents into the mode being left and loads the mode being
        /// entered. When called directly it swaps by the current state even if nothing changed.
        /// </summary>
        private void rbSQLServerAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            lblWarning.Visible = false;

            // Domain lookup and the domain user hint apply only to Windows accounts.
            lblDomainUser.Visible = !rbSQLServerAuthentication.Checked;
            btnLookupUser.Visible = !rbSQLServerAuthentication.Checked;

            EnableControls();

            if (rbSQLServerAuthentication.Checked)
            {
                _windowsUsername = txtUsername.Text;
                _windowsPassword = txtPassword.Text;

                txtUsername.Text = _sqlUsername;
                txtPassword.Text = _sqlPassword;
            }
            else
            {
                _sqlUsername = txtUsername.Text;
                _sqlPassword = txtPassword.Text;
                txtUsername.Text = _windowsUsername;
                txtPassword.Text = _windowsPassword;

                // Returning to Windows authentication starts the account check for the restored
                // name.
                checkUsername(null, null);
            }

            CheckInput();
            txtUsername.Focus();
        }

        private void txtUsername_TextChanged(object sender, EventArgs e)
        {
            // Lets checkUsername know this name has not been checked yet.
            _usernamechanged = true;
            CheckInput();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            CheckInput();
        }




        /// <summary>
        /// Sets the wizard buttons from the current entries. An empty username always gives the
        /// Next configuration. A SQL login needs only a username. A built-in Windows account needs
        /// no password, and any other Windows account needs one. For example, a non-built-in
        /// Windows name with an empty password gives the Next configuration.
        /// </summary>
        void CheckInput()
        {

            if (txtUsername.Text.Length > 0)
            {
                if ((rbSQLServerAuthentication.Checked && txtUsername.Text.Length > 0)
                    || (!rbSQLServerAuthentication.Checked && !Machine.IsBuiltInAccount(txtUsername.Text) && txtPassword.Text.Length > 0)
                    || (!rbSQLServerAuthentication.Checked && Machine.IsBuiltInAccount(txtUsername.Text)))
                    Host.SetButtonStates(InitialButtonConfiguration);
                else
                    Host.SetButtonStates(ButtonConfiguration.Next);
            }
            else
                Host.SetButtonStates(ButtonConfiguration.Next);
        }

        /// <summary>
        /// In SQL mode the lookup button and both boxes are always enabled. In Windows mode they
        /// depend on whether IIS was found at startup.
        /// </summary>
        private void EnableControls()
        {
            if (rbSQLServerAuthentication.Checked)
            {
                btnLookupUser.Enabled = true;
                txtUsername.Enabled = true;
                txtPassword.Enabled = true;
            }
            else
            {
                btnLookupUser.Enabled = this._isIISInstalled;
                txtUsername.Enabled = this._isIISInstalled;
                txtPassword.Enabled = this._isIISInstalled;
            }
        }

        /// <summary>
        /// Runs on leaving the username box and after switching back from SQL. It starts the
        /// background account check only for supplied Windows credentials with a non-empty, edited
        /// name. If a check is already running, this name is skipped but still marked as checked,
        /// so it is not checked again until it is edited.
        /// </summary>
        void checkUsername(object sender, EventArgs e)
        {
            string username = txtUsername.Text;

            // only check if windows authentication and using a web service
            if (rbSQLServerAuthentication.Checked || rbConfigureLocalAccount.Checked)
                return;

            // only check non blank username
            if (string.IsNullOrEmpty(username))
                return;

            // only check if the username was changed since we used it
            if (!_usernamechanged)
                return;

            // dont overlap calls on the same object
            if (!bgCheckUsername.IsBusy)
            {
                // call the check
                bgCheckUsername.RunWorkerAsync(new BGDoWorkArgs(username));
            }
        
            // we have now begun the test of this username
            _usernamechanged = false;
        }

        /// <summary>
        /// Shows the local account values or the supplied credentials for the current option. Only
        /// supplied credentials let the user change the authentication group.
        /// </summary>
        private void localAccountSelectionChange(object sender, EventArgs e)
        {
            lblWarning.Visible = false;
            
            gbAuthentication.Enabled = rbUseProvidedCredentials.Checked;

            if (rbUseProvidedCredentials.Checked)
            {
                if (rbWindowsAuthentication.Checked)
                {
                    // An empty Windows name falls back to the current user, and that name is kept
                    // in the cache.
                    if (string.IsNullOrEmpty(_windowsUsername))
                        _windowsUsername = Machine.GetCurrentUsername();
                    txtUsername.Text = _windowsUsername;
                    txtPassword.Text = _windowsPassword;
                }
                else
                {
                    txtUsername.Text = _sqlUsername;
                    txtPassword.Text = _sqlPassword;
                }

                txtUsername.Focus();
                txtUsername.SelectAll();
            }
            else
            {
                // A local account always uses Windows authentication. If SQL was checked, this
                // raises its handler and the boxes are swapped before being overwritten below.
                rbWindowsAuthentication.Checked = true;

                if (string.IsNullOrEmpty(_localAccountUsername))
                    _localAccountUsername = IIS.DEFAULT_SERVICE_ACCT_USERNAME;

                // The password is generated only once and then cached, so switching away and back
                // shows the same password.
                if (string.IsNullOrEmpty(_localAccountPassword))
                    _localAccountPassword = Machine.GenerateRandomPassword(11);

                txtUsername.Text = _localAccountUsername;
                txtPassword.Text = _localAccountPassword;
            }

            // Each child is enabled or disabled as well as the group box itself.
            foreach (Control c in gbAuthentication.Controls)
                c.Enabled = rbUseProvidedCredentials.Checked;

        }

        /// <summary>
        /// Runs on the worker thread. Domain accounts are looked up in the domain by SID; a failed
        /// lookup gives a recommendation to use a separate service account, and a password that can
        /// expire gives an expiry warning. Other accounts are looked up on the local machine when a
        /// SID was returned. An empty result means no warning.
        /// </summary>
        private void bgCheckUsername_DoWork(object sender, DoWorkEventArgs e)
        {
            BGDoWorkArgs arg = e.Argument as BGDoWorkArgs;

            if (Machine.AccountIsDomainAccount(arg.username, ref _accountSid, ref _sidType))
            {
                using (PrincipalContext domainContext = new PrincipalContext(ContextType.Domain))
                {
                    UserPrincipal user = null;
                    arg.result = string.Empty;
                    try
                    {
                        // Lookup exceptions are swallowed, leaving user null, which produces the
                        // service-account recommendation.
                        user = UserPrincipal.FindByIdentity(domainContext, IdentityType.Sid, _accountSid);
                    }
                    catch
                    { }

                    if (user != null)
                    {
                        if (!user.PasswordNeverExpires)
                            arg.result = "The password for this user account is set to expire.\r\n\r\nIf account password changes, you will need to reconfigure BriveTor with the new password.";
                        else
                            arg.result = string.Empty;
                    }
                    else
                    {
                        arg.result = "It is recommended that this domain account is a separate 'service' account.\r\n\r\nIf the account password changes, you will need to reconfigure BriveTor with the new password.";
                    }
                }
            }
            else
            {
                // Application failed to install when installer's account used as impersonation account,
                // so no warning message is shown for accounts that are not users
                if (_sidType != Machine.SID_NAME_USE.SidTypeUser)
                {
                    arg.result = string.Empty;
                }
                if (_accountSid != null)
                {
                    using (PrincipalContext localContext = new PrincipalContext(ContextType.Machine))
                    {
                        UserPrincipal user = UserPrincipal.FindByIdentity(localContext, IdentityType.Sid, _accountSid);

                        if (user != null && !user.PasswordNeverExpires)
                            arg.result = "The password for this user account is set to expire.\r\n\r\nIf account password changes, you will need to reconfigure BriveTor with the new password.";
                        else
                            arg.result = string.Empty;
                    }
                }
            }

            // The username travels back with the result so the completion handler can tell whether
            // it still matches the box.
            e.Result = arg;

        }

        /// <summary>
        /// Carries the checked username to the worker and the warning text back to the UI thread;
        /// the result starts empty.
        /// </summary>
        class BGDoWorkArgs
        {
            public string result = "";
            public string username;

            public BGDoWorkArgs(string user)
            {
                username = user;
            }
        }

        /// <summary>
        /// Runs on the UI thread. Errors, cancellation or a missing result hide the warning.
        /// </summary>
        private void bgCheckUsername_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled || e.Result == null)
            {
                lblWarning.Visible = false;
                return;
            }


            BGDoWorkArgs arg = e.Result as BGDoWorkArgs;
            // A result is shown only if the box still holds the name that was checked. For
            // example, if the check ran for alice and the box now says bob, the result is dropped
            // and the warning is hidden.
            if (
                !string.IsNullOrEmpty(arg.result)
                && arg.username == txtUsername.Text)
            {
                lblWarning.Visible = true;
                lblWarning.Text = arg.result;
            }
            else
            {
                lblWarning.Visible = false;
            }
        }
    }
}
