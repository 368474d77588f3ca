/*
 * Runs a borderless login dialog that gathers credentials and a target site, then accepts the
 * dialog once the settings are stored. On load it reads the site list and remembered settings from
 * the current user's Software\BriveTor\lanroNia registry key. It fills the fields and may submit
 * the login itself for auto-login, a named connection, an unattended login or integrated Windows
 * login. On login it writes the settings back and moves the chosen site to the top of the saved
 * list. It can also restart a local web server process for the site. The constructor registers a
 * Windows application recovery callback.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Controls.ClientSiteEditor;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;
using System.Globalization;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;

#endregion

namespace BriveTor.ASM
{
	public class LoginForm : Form
	{
		/// <summary>
		/// When true, Load keeps the username and password the caller set through the Username and
		/// Password properties instead of reading them from the registry, and always submits the
		/// login.
		/// </summary>
		private readonly bool _unattended_login;
		private readonly ClientSiteList _site_list = new ClientSiteList();
		/// <summary>
		/// Mirrors chkRemember and decides whether btnLogin_Click stores the username and password
		/// in the registry or writes blanks over them.
		/// </summary>
		private bool _remember_me;
		/// <summary>
		/// Set once Load decides to submit on its own because of AutoLogin or a ConnectionName;
		/// while set, the stored password is not restored for a ConnectionName and that path does
		/// not submit again.
		/// </summary>
		private bool _switcher_second_pass;
	    private string _username;
	    private string _password;
        
        private delegate int APPLICATION_RECOVERY_CALLBACK(IntPtr pvParameter);

		/// <summary>
		/// Kept in a field so the delegate stays reachable while native code holds the function
		/// pointer made from it in HandleRecovery.
		/// </summary>
		private APPLICATION_RECOVERY_CALLBACK mCallBack;

		public bool AutoLogin { get; set; }

		public string ConnectionName { get; set; }

	    /// <summary>
	    /// The setter also fills the text box, so a caller can preset it before the form loads;
	    /// btnLogin_Click sets it back from the box on every login.
	    /// </summary>
	    public string Username
	    {
	        get { return _username; }
	        set
	        {
	            _username = value;
                txUsername.Text = value;
	        }
	    }

        /// <summary>
        /// Set at login from the selected site's server type, and again when StartLanroNiaWebServer
        /// launches the server.
        /// </summary>
        public bool UsingLanroNiaWebServer { get; private set; }

        public bool IgnoreAutologin { get; set; }

	    /// <summary>
	    /// As with Username, the setter writes the text box too; after login the getter returns the
	    /// encrypted text whenever btnLogin_Click encrypted the box.
	    /// </summary>
	    public string Password
	    {
	        get { return _password; }
	        set
	        {
	            _password = value;
                txPassword.Text = value;
	        }
	    }

	    /// <summary>
	    /// Raised by any edit of the password box once Load has attached its handler, and by the
	    /// unattended path. btnLogin_Click then encrypts the box once and clears it, so a password
	    /// restored from the registry is sent as stored.
	    /// </summary>
	    public bool _entrypt_password;

	    public bool IntegratedLogin
	    {
	        get { return chkIntegratedLogin.Checked; }
	        set { chkIntegratedLogin.Checked = value; }
	    }


		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[FlagsAttribute]
		private enum RestartFlags : int
		{
			NONE = 0,
		}

		public const int WM_NCLBUTTONDOWN = 161;
		public const int HT_CAPTION = 0x2;

		[DllImportAttribute("user32.dll")]
		public static extern bool ReleaseCapture();

		[DllImport("kernel32.dll")]
		private static extern uint RegisterApplicationRecoveryCallback(IntPtr pRecoveryCallback, IntPtr pvParameter, int dwPingInterval, RestartFlags dwFlags);
		[DllImport("kernel32.dll")]
		private static extern uint ApplicationRecoveryInProgress(out bool pbCancelled);

		[DllImport("kernel32.dll")]
		private static extern uint ApplicationRecoveryFinished(bool bSuccess);

		/// <summary>
		/// Called by Windows after the process fails; starts a one-second timer that pings recovery
		/// progress through keepAlive, then reports recovery as finished with success.
		/// </summary>
		public int Recovery(IntPtr pvParameter)
		{
			System.Threading.Timer t = new System.Threading.Timer(keepAlive, null, 1000, 1000);

			ApplicationRecoveryFinished(true);

			return 0;
		}

		/// <summary>
		/// Runs on a timer thread each second; when the user has cancelled recovery it shows a
		/// message.
		/// </summary>
		public void keepAlive(object o)
		{
			bool pbCancelled;
			ApplicationRecoveryInProgress(out pbCancelled);
			if (pbCancelled)
			{
				MessageBox.Show(Resources.LoginForm_keepAlive_Recovery_cancelled);
				return;
			}
		}

		public LoginForm(bool unattended_login, bool ignore_autologin)
		{
			//
			// Required for designer support
			//
            InitializeComponent();
			Icon = Images.brivetor;
			_unattended_login = unattended_login;
	        IgnoreAutologin = ignore_autologin;

			// The designer controls must exist before this runs, and the recovery callback is
			// registered for the life of the process.
			HandleRecovery();
		}

		/// <summary>
		/// Registration is attempted only on NT-family systems with major version above 5, that is
		/// Vista or later, where the kernel32 recovery API exists.
		/// </summary>
		private void HandleRecovery()
		{
			mCallBack = Recovery;
			IntPtr ptr = Marshal.GetFunctionPointerForDelegate(mCallBack);
			
			// Windows Vista and later have Application Recovery support through their API however
			// they are no longer the part of the managed API - but does exist as a unmanaged DLL call
			if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 5) 
			{
				RegisterApplicationRecoveryCallback(ptr, IntPtr.Zero, 0, RestartFlags.NONE);
			}
		}

		/// <summary>
		/// Checking the box writes RememberMe and the current username at once; unchecking writes
		/// nothing here, and the next login stores RememberMe as 0 with blank username and
		/// password.
		/// </summary>
		private void chkRemember_CheckedChanged(object sender, EventArgs e)
		{
			_remember_me = chkRemember.Checked;

			if ( _remember_me)
			{
				RegistryKey rk = Registry.CurrentUser;

				rk = rk.OpenSubKey("Software", true);

				rk = rk.CreateSubKey("BriveTor");

				rk = rk.CreateSubKey("lanroNia");

				rk.SetValue("RememberMe", Convert.ToInt32(_remember_me), RegistryValueKind.DWord);

				rk.SetValue("Username", txUsername.Text);

                rk.Close();
			}

		}

		/// <summary>
		/// Re-applies the enabled rules so credential fields follow the box. Checking it also
		/// clears Remember and Auto Login, whose handlers then clear AutoLogin.
		/// </summary>
		private void chkIntegratedLogin_CheckedChanged(object sender, EventArgs e)
		{
			SetControlsEnabled(true);
            if(chkIntegratedLogin.Checked)
            {
                chkRemember.Checked = false;
                chkAutoLogin.Checked = false;
            }
		}

        /// <summary>
        /// False disables everything during a login attempt. Integrated login also keeps the
        /// username, password, Remember and Auto Login controls disabled even when the rest are
        /// enabled.
        /// </summary>
        private void SetControlsEnabled(bool IsEnabled)
        {
            bool integrated_login_enabled = chkIntegratedLogin.Checked;
            btnLogin.Enabled = IsEnabled;
            chkRemember.Enabled = IsEnabled && !integrated_login_enabled;
            chkAutoLogin.Enabled = IsEnabled && !integrated_login_enabled;
            cbDB.Enabled = IsEnabled;
            txPassword.Enabled = IsEnabled && !integrated_login_enabled;
            pPassword.Enabled = IsEnabled;
           pUsername.Enabled = IsEnabled;
            txUsername.Enabled = IsEnabled && !integrated_login_enabled;
        }

        
		/// <summary>
		/// Also called directly from LoginForm_Load with null arguments for automatic logins.
		/// Success sets DialogResult to OK, which closes the form when it is shown modally.
		/// </summary>
		private void btnLogin_Click(object sender, EventArgs e)
		{
			if( SelectedSite == null)
			{
				ThemedMessageBox msb = new ThemedMessageBox("Error","No BriveTor Server Instance", "Please select an BriveTor Server Instance");
				msb.ShowDialog(this);
				return;
			}

            // A username is required only when integrated login is off.
            if (txUsername.Text == "" && !chkIntegratedLogin.Checked)
            {
                ThemedMessageBox msb = new ThemedMessageBox("Error", "Username Error", "No username provided, please enter your username to continue");
                msb.ShowDialog(this);
                return;
            }

            try
            {
                SetControlsEnabled(false);
                Cursor = Cursors.AppStarting;

                RegistryKey rk = Registry.CurrentUser;

                // CreateSubKey opens the key or creates it if absent, so the writes below work on
                // first run.
                rk = rk.CreateSubKey(@"Software\BriveTor\lanroNia");

                rk.SetValue("RememberMe", Convert.ToInt32(_remember_me), RegistryValueKind.DWord);
                // When Remember is off a blank value is written, so a previously stored username
                // is removed.
                rk.SetValue("Username", _remember_me ? txUsername.Text : "");
                Username = txUsername.Text;
                if (SelectedSite != null)
                    WebServiceFactory.WebServicesBaseUrl = SelectedSite.Url;
                
                rk.SetValue("AutoLogin", Convert.ToInt32(AutoLogin), RegistryValueKind.DWord);
                rk.SetValue("EnableAutoIntegratedLogin", (chkIntegratedLogin.Checked ? 1 : 0), RegistryValueKind.DWord);

                // The box holds either new typed text, which must be encrypted, or the already
                // encrypted text restored from the registry.
                if (_entrypt_password)
                {
                    // Assigning the box text fires txPassword_TextChanged, which raises the flag
                    // again, so the reset on the next line must come after this assignment.
                    Password = txPassword.Text = PasswordHelper.Encrypt(txPassword.Text);
                    _entrypt_password = false;
                }
                else
                    Password = txPassword.Text;

                // Stores the box text as it now stands, encrypted whenever it was just typed,
                // which is what LoginForm_Load later restores without re-encrypting.
                rk.SetValue("Password", _remember_me ? txPassword.Text : "");

                rk.Close();

                // Moves the chosen site to the front so it is listed first next time: with sites
                // A, B, C and C chosen the list becomes C, A, B. Rebinding through null makes the
                // combo show the new order, and index 0 keeps C selected.
                if (SelectedSite != null)
                {
                    ClientSite site = SelectedSite;
                    _site_list.Sites.Remove(site);
                    _site_list.Sites.Insert(0, site);

                    cbDB.DataSource = null;
                    cbDB.DataSource = _site_list.Sites;
                    cbDB.SelectedIndex = 0;

                    UsingLanroNiaWebServer = site.WebServerType == ClientSite.WebServerTypeEnum.LanroNiaInternal;

                    if (UsingLanroNiaWebServer)
                        StartLanroNiaWebServer(site.AWSPath, GetPortFromBaseUrl(site.Url));

                    // Saved inside the try block, so a save failure is reported as a login failure
                    // and the dialog stays open.
                    _site_list.Save(_site_list.DefaultClientSiteListFilePath(false));
                }

                SetControlsEnabled(true);
                Cursor = Cursors.Default;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                SetControlsEnabled(true);
                Cursor = Cursors.Default;
                MessageBox.Show(Resources.LoginForm_btnLogin_Click_Unable_to_login_to_BriveTor_due_to_the_following_exception__ + ex.Message, Resources.Unable_to_login, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}

        private string GetPortFromBaseUrl(string strbaseurl)
        {
            var serverdata = strbaseurl.ToUpper().Replace("HTTP://", "");
            if (serverdata.Contains(":"))
            {
                var dataarry = serverdata.Split(':');
                if (dataarry.Length == 2)
                {
                    var port = dataarry[1];
                    if (port.Contains("/"))
                    {
                        var process = port.Substring(0, port.IndexOf("/", StringComparison.Ordinal));
                        return process;
                    }
                    return port;
                }
                return "80";
            }
            return "80";
        }

        /// <summary>
        /// Ends every running process named LanroNiaWebServer, not only one started by this form.
        /// </summary>
        private void KillAWS()
        {
            Process[] processes = Process.GetProcessesByName("LanroNiaWebServer");
            foreach (Process process in processes)
            {
                process.Kill();
            }
        }

		/// <summary>
		/// Restarts the local web server from the application's folder. The arguments are the
		/// quoted site path, the port, a slash, autostart, this process id and hidden. On Windows 6
		/// and later the runas verb asks for elevation. A missing executable only shows a warning,
		/// and the login still completes.
		/// </summary>
		private void StartLanroNiaWebServer(string websitepath, string port)
		{
            KillAWS();
			var exe = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LanroNiaWebServer.exe");
			if (File.Exists(exe))
			{
				var process = new Process
				{
                    StartInfo =
                        {
                            FileName = exe,
                            Arguments = string.Concat("\"", websitepath, "\" ", port, " / autostart ", Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture), " hidden")
                        }
						};
				if (Environment.OSVersion.Version.Major >= 6)
					process.StartInfo.Verb = "runas";


				process.Start();

                UsingLanroNiaWebServer = true;
            }
			else
			{
                MessageBox.Show(Resources.LoginForm_StartLanroNiaWebServer_Unable_to_start_the_BriveTor_Web_Server_because_LanroNiaWebServer_exe_was_not_found_in_ + Path.GetDirectoryName(Application.ExecutablePath), Resources.LoginForm_StartLanroNiaWebServer_Unable_to_start_BriveTor_Web_Server, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}

		private void btnExit_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Null when the combo has no selection, which btnLogin_Click treats as an error.
		/// </summary>
		public ClientSite SelectedSite
		{
			get
			{
				if (cbDB.SelectedIndex == -1)
					return null;
				return (ClientSite)cbDB.SelectedItem;
			}
		}

        /// <summary>
        /// Defaults to true and is overwritten from EnableAutoIntegratedLogin, which itself
        /// defaults to 1 when the value is absent.
        /// </summary>
        private bool _enable_auto_integrated = true;
        
		/// <summary>
		/// The order matters: the site list is loaded first, then registry values, then the
		/// password change handler, the combo binding and finally the decision to submit on the
		/// user's behalf.
		/// </summary>
		private void LoginForm_Load(object sender, EventArgs e)
		{
			ActiveControl = txUsername;

            bool autologin = false;
            
			_site_list.BestEffortAtInit(false);
			_site_list.AddServerList();

            // if we don't have any sites prompt to force the user to add one (could be first time)
            if (_site_list.Sites.Count == 0)
            {
                var wizard = new SiteEditorWizard(_site_list, -1, "Welcome to BriveTor");
                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    _site_list.Sites.Insert(0, wizard.EditedSite);
                    try
                    {
                        _site_list.Save(_site_list.DefaultClientSiteListFilePath(false));
                    }
                    catch
                    {
                    }
                }
            }

			bool remember_me  = false;

			RegistryKey rk = Registry.CurrentUser;

            // Opened read-only and null when the key does not exist, in which case every setting
            // keeps its default and no password is restored.
            rk = rk.OpenSubKey(@"Software\BriveTor\LanroNia", false);

			if (rk != null)
			{
				remember_me =  Convert.ToBoolean( rk.GetValue("RememberMe", 0));
                autologin = Convert.ToBoolean(rk.GetValue("AutoLogin", 0));
	            _enable_auto_integrated = Convert.ToBoolean(rk.GetValue("EnableAutoIntegratedLogin", 1));
				if (!_unattended_login)
					txUsername.Text = Convert.ToString( rk.GetValue("Username", ""));

				//If the username is present then send the focus to the password text box. 
				if (txUsername.Text != string.Empty)
				{
					ActiveControl = txPassword;
				}
			}
            // Setting these boxes fires their CheckedChanged handlers: a checked Remember rewrites
            // the registry values, and a checked Auto Login also checks Remember.
            _remember_me = chkRemember.Checked = remember_me;
			AutoLogin = chkAutoLogin.Checked = autologin;
			
			if (!_unattended_login)
				txPassword.Text = "";

			if (rk != null)
			{
				// && binds tighter than ||, so the stored password is restored for auto-login, or
				// for a named connection on the first pass.
				if (autologin || ConnectionName != null && !_switcher_second_pass)
					txPassword.Text =  Convert.ToString( rk.GetValue("Password", ""));

                rk.Close();
			}

			TopMost = false;
			BringToFront();

			// Attached only after the stored password is placed, so restoring it does not mark it
			// for encryption; every later change, including the unattended assignment below, does.
			txPassword.TextChanged += txPassword_TextChanged;
          

			if (_site_list.Sites.Count > 0)
			{
				cbDB.DataSource = _site_list.Sites;
				cbDB.DisplayMember = "Name";

				if (ConnectionName != null)
				{
					foreach (ClientSite site in _site_list.Sites)
					{
						// Case-insensitive match on the site name; if several sites match, the
						// last one stays selected.
						if (string.Compare(site.Name, ConnectionName, StringComparison.OrdinalIgnoreCase) == 0)
							cbDB.SelectedItem = site;
					}
				}

				if (cbDB.SelectedIndex == -1)
					cbDB.SelectedIndex = 0;

				cbDB.Visible = true;
				lbDB.Visible = true;

				ClientSite site2 = SelectedSite;
				if (site2 != null)
					DrawCombo(site2);
			}
			else
			{
				MessageBox.Show(this, Resources.Could_not_find_any_BriveTor_sites_to_connect_to__Please_run_the_BriveTor_Configuration_Wizard_);
				btnLogin.Enabled = false;
			}

			bool bsecondpass = false;
			// Owner drawing routes item painting through cbDB_DrawItem, which also refreshes the
			// detail label.
			cbDB.DrawMode = DrawMode.OwnerDrawFixed;

		    // Submits on its own when auto-login is on and not suppressed, or on the first pass
		    // for a named connection when a username is present.
		    if (AutoLogin && !IgnoreAutologin || ConnectionName != null && !_switcher_second_pass && txUsername.Text != "")
		    {
		        _switcher_second_pass = true;
		        bsecondpass = true;
		    }


			if (_unattended_login)
			{
				txUsername.Text = Username;
				txPassword.Text = Password;
				_entrypt_password = true;
				bsecondpass = true;
			}

            
            string sCurrentUser = null;
            try
            {
                 sCurrentUser = WindowsIdentity.GetCurrent().Name;
            }
            catch (SystemException)
            {
            }
            if (string.IsNullOrEmpty(sCurrentUser) || !sCurrentUser.Contains("\\"))
                chkIntegratedLogin.Enabled = false;
            else
            {
                // Checking the box here also clears Remember and Auto Login through its handler
                // before the login is submitted.
                if (!string.IsNullOrEmpty(txUsername.Text) && !IgnoreAutologin && _enable_auto_integrated)
                {
                    chkIntegratedLogin.Checked = true;
                    bsecondpass = true;
                }
            }

            // When nothing submits on its own, Auto Login is unchecked, which clears AutoLogin so
            // the next login stores it as 0, and IgnoreAutologin is raised.
            if (bsecondpass)
                btnLogin_Click(this, null);
            else
            {
                chkAutoLogin.Checked = false;
                IgnoreAutologin = true;
            }
		}

		private void DrawCombo(ClientSite site)
		{
			lblDetailText.Text = "Web: " + site.Url + " Database: " + site.DatabaseIdentifier;
		}
		

		private void chkAutoLogin_CheckedChanged(object sender, EventArgs e)
		{
			AutoLogin = chkAutoLogin.Checked;
		    if (chkAutoLogin.Checked)
		        chkRemember.Checked = true;
        }

		void txPassword_TextChanged(object sender, EventArgs e)
		{
			_entrypt_password = true;
		}

        /// <summary>
        /// Index -1 is sent when there is nothing to draw. Drawing the selected item also refreshes
        /// the detail label from the current selection.
        /// </summary>
        private void cbDB_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            string text = cbDB.GetItemText(cbDB.Items[e.Index]);
            e.DrawBackground();
            using (SolidBrush br = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(text, e.Font, br, e.Bounds);
            }
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                DrawCombo(SelectedSite);
            }
        }

		/// <summary>
		/// Forces the form to 530 by 400 whatever size is requested, while the position and the
		/// specified flags pass through.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
                base.SetBoundsCore(x, y, 530, 400, specified);
		}

        /// <summary>
        /// Index -1 tells the wizard no site is selected. A new site goes to the front, an edited
        /// one replaces the original at the same position, and save failures are ignored.
        /// </summary>
        private void btnEditSite_Click(object sender, EventArgs e)
        {
            var index = -1;
            if (cbDB.SelectedItem != null)
                index = _site_list.Sites.IndexOf((ClientSite)cbDB.SelectedItem);
            var wizard = new SiteEditorWizard(_site_list, index, "Edit BriveTor Site Connection");
            if (wizard.ShowDialog(null) == DialogResult.OK)
            {
                if (wizard.EditedSiteIsNewSite)
                    _site_list.Sites.Insert(0, wizard.EditedSite);
                else
                {
                    var pos = _site_list.Sites.IndexOf(wizard.EditedSiteOriginal);
                    _site_list.Sites.RemoveAt(pos);
                    _site_list.Sites.Insert(pos, wizard.EditedSite);
                }
                cbDB.DataSource = null;
                cbDB.DataSource = _site_list.Sites;
                cbDB.DisplayMember = "Name";
                cbDB.SelectedItem = wizard.EditedSite;
                try
                {
                    _site_list.Save(_site_list.DefaultClientSiteListFilePath(false));
                }
                catch
                {
                }
            }
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, pUsername.ClientRectangle, ColorTranslator.FromHtml("#a4a5a5"), ButtonBorderStyle.Solid);
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, pPassword.ClientRectangle, ColorTranslator.FromHtml("#a4a5a5"), ButtonBorderStyle.Solid);
        }

        private void txUsername_Leave(object sender, EventArgs e)
        {
            pnUsername2.Hide();
        }

        private void txUsername_Enter(object sender, EventArgs e)
        {
            pnUsername2.Show();
        }

        private void txPassword_Enter(object sender, EventArgs e)
        {
            pnPassword2.Show();
        }

        private void txPassword_Leave(object sender, EventArgs e)
        {
            pnPassword2.Hide();
        }

        
        /// <summary>
        /// Expands the options one way: the buffer shrinks to 40 pixels and the options button is
        /// replaced by the options panel.
        /// </summary>
        private void bOptions_Click(object sender, EventArgs e)
        {
                pBuffer.Height = 40;
                pOptionsButton.Hide();
                pOptions.Show();
        }

        private void panel1_Paint_1(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, pSite.ClientRectangle, ColorTranslator.FromHtml("#a4a5a5"), ButtonBorderStyle.Solid);
        }

        private void cbDB_Enter(object sender, EventArgs e)
        {
            pSite2.Show();
        }

        private void cbDB_Leave(object sender, EventArgs e)
        {
            pSite2.Hide();
        }

        private void lblDetailText_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(lblDetailText, lblDetailText.Text);
        }
        /// <summary>
        /// Drag state: set on the first left-button move, with the grab point kept, and cleared by
        /// the form's MouseUp.
        /// </summary>
        private bool _mouseDown;
        private Point MouseIsDownLoc;
        /// <summary>
        /// Moves the form by the pointer's offset from the grab point. Grabbed at (10,10), a move
        /// reported at (15,12) shifts the form by (5,2).
        /// </summary>
        private void LoginForm_MouseMove(object sender, MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Left)
            {
                if (_mouseDown == false)
                {
                    _mouseDown = true;
                    MouseIsDownLoc = new Point(e.X, e.Y);
                }
                Location = new Point(Location.X + e.X - MouseIsDownLoc.X, Location.Y + e.Y - MouseIsDownLoc.Y);   
            }
        }

        private void LoginForm_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseDown = false;
        }

        /// <summary>
        /// KeyPreview is on, so Escape cancels the dialog even while a child control has focus.
        /// </summary>
        private void LoginForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                btnExit_Click(null,null);
            }
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private TextBox txUsername;
        private CheckBox chkRemember;
        private TextBox txPassword;
        private CheckBox chkAutoLogin;
        private Label lbDB;
        private ComboBox cbDB;
        private Label lblDetailText;
        private Panel pPassword;
        private Button btnEditSite;
        private CheckBox chkIntegratedLogin;
        private Panel pUsername;
        private Button bOptions;
        private Button btnLogin;
        private Panel pnUsername2;
        private Panel pnPassword2;
        private Panel pBottom;
        private PictureBox picObrotro;
        private Panel pTop;
        private PictureBox picBriveTor;
        private Panel pOptions;
        private Panel pBuffer;
        private Panel pOptionsButton;
        private Panel pSite;
        private Panel pSite2;
        private ToolTip toolTip1;
        private Button btnCancel;

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with layout suspended, applies localized resources and wires the
        /// event handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Label lblInstDesc;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
            lblDetailText = new Label();
            lbDB = new Label();
            cbDB = new ComboBox();
            txUsername = new TextBox();
            chkAutoLogin = new CheckBox();
            chkRemember = new CheckBox();
            txPassword = new TextBox();
            btnEditSite = new Button();
            pPassword = new Panel();
            chkIntegratedLogin = new CheckBox();
            pUsername = new Panel();
            bOptions = new Button();
            btnLogin = new Button();
            pnUsername2 = new Panel();
            pnPassword2 = new Panel();
            pBottom = new Panel();
            btnCancel = new Button();
            picObrotro = new PictureBox();
            pTop = new Panel();
            picBriveTor = new PictureBox();
            pOptions = new Panel();
            pSite2 = new Panel();
            pSite = new Panel();
            pBuffer = new Panel();
            pOptionsButton = new Panel();
            toolTip1 = new ToolTip(components);
            lblInstDesc = new Label();
            Label lblUsername = new Label();
            Label lblPassword = new Label();
            pPassword.SuspendLayout();
            pUsername.SuspendLayout();
            pBottom.SuspendLayout();
            ((ISupportInitialize)picObrotro).BeginInit();
            pTop.SuspendLayout();
            ((ISupportInitialize)picBriveTor).BeginInit();
            pOptions.SuspendLayout();
            pSite.SuspendLayout();
            pOptionsButton.SuspendLayout();
            SuspendLayout();
            // 
            // lblInstDesc
            // 
            lblInstDesc.BackColor = Color.Transparent;
            resources.ApplyResources(lblInstDesc, "lblInstDesc");
            lblInstDesc.Name = "lblInstDesc";
            // 
            // lblUsername
            // 
            lblUsername.BackColor = Color.Transparent;
            resources.ApplyResources(lblUsername, "lblUsername");
            lblUsername.Name = "lblUsername";
            // 
            // lblPassword
            // 
            lblPassword.BackColor = Color.Transparent;
            resources.ApplyResources(lblPassword, "lblPassword");
            lblPassword.Name = "lblPassword";
            // 
            // lblDetailText
            // 
            lblDetailText.BackColor = Color.Transparent;
            lblDetailText.ForeColor = SystemColors.InactiveCaptionText;
            resources.ApplyResources(lblDetailText, "lblDetailText");
            lblDetailText.Name = "lblDetailText";
            lblDetailText.MouseHover += lblDetailText_MouseHover;
            // 
            // lbDB
            // 
            lbDB.BackColor = Color.Transparent;
            resources.ApplyResources(lbDB, "lbDB");
            lbDB.Name = "lbDB";
            // 
            // cbDB
            // 
            resources.ApplyResources(cbDB, "cbDB");
            cbDB.DropDownStyle = ComboBoxStyle.DropDownList;
            cbDB.Name = "cbDB";
            cbDB.Tag = "2";
            cbDB.DrawItem += cbDB_DrawItem;
            cbDB.Enter += cbDB_Enter;
            cbDB.Leave += cbDB_Leave;
            // 
            // txUsername
            // 
            txUsername.BorderStyle = BorderStyle.None;
            resources.ApplyResources(txUsername, "txUsername");
            txUsername.Name = "txUsername";
            txUsername.Enter += txUsername_Enter;
            txUsername.Leave += txUsername_Leave;
            // 
            // chkAutoLogin
            // 
            resources.ApplyResources(chkAutoLogin, "chkAutoLogin");
            chkAutoLogin.BackColor = Color.Transparent;
            chkAutoLogin.Name = "chkAutoLogin";
            chkAutoLogin.UseVisualStyleBackColor = false;
            chkAutoLogin.CheckedChanged += chkAutoLogin_CheckedChanged;
            // 
            // chkRemember
            // 
            resources.ApplyResources(chkRemember, "chkRemember");
            chkRemember.BackColor = Color.Transparent;
            chkRemember.Name = "chkRemember";
            chkRemember.UseVisualStyleBackColor = false;
            chkRemember.CheckedChanged += chkRemember_CheckedChanged;
            // 
            // txPassword
            // 
            txPassword.BackColor = SystemColors.ControlLightLight;
            txPassword.BorderStyle = BorderStyle.None;
            resources.ApplyResources(txPassword, "txPassword");
            txPassword.Name = "txPassword";
            txPassword.UseSystemPasswordChar = true;
            txPassword.Enter += txPassword_Enter;
            txPassword.Leave += txPassword_Leave;
            // 
            // btnEditSite
            // 
            btnEditSite.BackColor = Color.Transparent;
            btnEditSite.FlatAppearance.BorderColor = Color.DodgerBlue;
            btnEditSite.FlatAppearance.BorderSize = 0;
            btnEditSite.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnEditSite.FlatAppearance.MouseOverBackColor = Color.Transparent;
            resources.ApplyResources(btnEditSite, "btnEditSite");
            btnEditSite.Image = Images.edit;
            btnEditSite.Name = "btnEditSite";
            btnEditSite.UseVisualStyleBackColor = false;
            btnEditSite.Click += btnEditSite_Click;
            // 
            // pPassword
            // 
            pPassword.BackColor = Color.White;
            pPassword.Controls.Add(txPassword);
            resources.ApplyResources(pPassword, "pPassword");
            pPassword.Name = "pPassword";
            pPassword.Paint += panel1_Paint;
            // 
            // chkIntegratedLogin
            // 
            resources.ApplyResources(chkIntegratedLogin, "chkIntegratedLogin");
            chkIntegratedLogin.BackColor = Color.Transparent;
            chkIntegratedLogin.Name = "chkIntegratedLogin";
            chkIntegratedLogin.UseVisualStyleBackColor = false;
            chkIntegratedLogin.CheckedChanged += chkIntegratedLogin_CheckedChanged;
            // 
            // pUsername
            // 
            pUsername.BackColor = SystemColors.ControlLightLight;
            pUsername.Controls.Add(txUsername);
            resources.ApplyResources(pUsername, "pUsername");
            pUsername.Name = "pUsername";
            pUsername.Paint += panel2_Paint;
            // 
            // bOptions
            // 
            bOptions.BackColor = Color.Transparent;
            resources.ApplyResources(bOptions, "bOptions");
            bOptions.FlatAppearance.BorderSize = 0;
            bOptions.FlatAppearance.MouseDownBackColor = Color.Transparent;
            bOptions.FlatAppearance.MouseOverBackColor = Color.Transparent;
            bOptions.Image = Images.options_expand;
            bOptions.Name = "bOptions";
            bOptions.UseVisualStyleBackColor = false;
            bOptions.Click += bOptions_Click;
            // 
            // btnLogin
            // 
            resources.ApplyResources(btnLogin, "btnLogin");
            btnLogin.FlatAppearance.BorderSize = 0;
            btnLogin.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnLogin.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnLogin.ForeColor = Color.Transparent;
            btnLogin.Image = Images.logon;
            btnLogin.Name = "btnLogin";
            btnLogin.Click += btnLogin_Click;
            // 
            // pnUsername2
            // 
            pnUsername2.BackColor = Color.FromArgb(129, 188, 215);
            resources.ApplyResources(pnUsername2, "pnUsername2");
            pnUsername2.Name = "pnUsername2";
            // 
            // pnPassword2
            // 
            pnPassword2.BackColor = Color.FromArgb(129, 188, 215);
            resources.ApplyResources(pnPassword2, "pnPassword2");
            pnPassword2.Name = "pnPassword2";
            // 
            // pBottom
            // 
            pBottom.BackColor = Color.Transparent;
            pBottom.Controls.Add(btnCancel);
            pBottom.Controls.Add(chkRemember);
            pBottom.Controls.Add(picObrotro);
            pBottom.Controls.Add(btnLogin);
            resources.ApplyResources(pBottom, "pBottom");
            pBottom.Name = "pBottom";
            pBottom.MouseMove += LoginForm_MouseMove;
            // 
            // btnCancel
            // 
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnCancel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.ForeColor = SystemColors.InactiveCaptionText;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnExit_Click;
            // 
            // picObrotro
            // 
            resources.ApplyResources(picObrotro, "picObrotro");
            picObrotro.Image = Images.logon_obrotro;
            picObrotro.Name = "picObrotro";
            picObrotro.TabStop = false;
            // 
            // pTop
            // 
            pTop.BackColor = Color.Transparent;
            pTop.Controls.Add(picBriveTor);
            pTop.Controls.Add(pnUsername2);
            pTop.Controls.Add(pUsername);
            pTop.Controls.Add(lblUsername);
            pTop.Controls.Add(lblPassword);
            pTop.Controls.Add(pPassword);
            pTop.Controls.Add(pnPassword2);
            resources.ApplyResources(pTop, "pTop");
            pTop.Name = "pTop";
            pTop.MouseMove += LoginForm_MouseMove;
            // 
            // picBriveTor
            // 
            picBriveTor.Image = Images.logon_brivetor;
            resources.ApplyResources(picBriveTor, "picBriveTor");
            picBriveTor.Name = "picBriveTor";
            picBriveTor.TabStop = false;
            // 
            // pOptions
            // 
            pOptions.BackColor = Color.Transparent;
            pOptions.Controls.Add(pSite2);
            pOptions.Controls.Add(pSite);
            pOptions.Controls.Add(btnEditSite);
            pOptions.Controls.Add(lbDB);
            pOptions.Controls.Add(lblInstDesc);
            pOptions.Controls.Add(lblDetailText);
            pOptions.Controls.Add(chkAutoLogin);
            pOptions.Controls.Add(chkIntegratedLogin);
            resources.ApplyResources(pOptions, "pOptions");
            pOptions.Name = "pOptions";
            pOptions.MouseMove += LoginForm_MouseMove;
            // 
            // pSite2
            // 
            pSite2.BackColor = Color.FromArgb(129, 188, 215);
            resources.ApplyResources(pSite2, "pSite2");
            pSite2.Name = "pSite2";
            // 
            // pSite
            // 
            pSite.Controls.Add(cbDB);
            resources.ApplyResources(pSite, "pSite");
            pSite.Name = "pSite";
            pSite.Paint += panel1_Paint_1;
            // 
            // pBuffer
            // 
            pBuffer.BackColor = Color.Transparent;
            resources.ApplyResources(pBuffer, "pBuffer");
            pBuffer.Name = "pBuffer";
            pBuffer.MouseMove += LoginForm_MouseMove;
            // 
            // pOptionsButton
            // 
            pOptionsButton.BackColor = Color.Transparent;
            pOptionsButton.Controls.Add(bOptions);
            resources.ApplyResources(pOptionsButton, "pOptionsButton");
            pOptionsButton.Name = "pOptionsButton";
            pOptionsButton.MouseMove += LoginForm_MouseMove;
            // 
            // LoginForm
            // 
            AcceptButton = btnLogin;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            BackgroundImage = Images.splas_ui_bg;
            Controls.Add(pBottom);
            Controls.Add(pOptions);
            Controls.Add(pOptionsButton);
            Controls.Add(pTop);
            Controls.Add(pBuffer);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Load += LoginForm_Load;
            KeyDown += LoginForm_KeyDown;
            MouseMove += LoginForm_MouseMove;
            MouseUp += LoginForm_MouseUp;
            pPassword.ResumeLayout(false);
            pPassword.PerformLayout();
            pUsername.ResumeLayout(false);
            pUsername.PerformLayout();
            pBottom.ResumeLayout(false);
            pBottom.PerformLayout();
            ((ISupportInitialize)picObrotro).EndInit();
            pTop.ResumeLayout(false);
            ((ISupportInitialize)picBriveTor).EndInit();
            pOptions.ResumeLayout(false);
            pOptions.PerformLayout();
            pSite.ResumeLayout(false);
            pOptionsButton.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

	}
}
