/*
 * Starts the desktop application and logs the user in before the main window opens. Main stores
 * optional command-line arguments, clears temporary files, then runs DisplayGui on a
 * single-threaded-apartment thread and waits for it. DisplayGui sets web-service and facade
 * defaults and, when given an existing XML file, prefills credentials from it. It then repeats the
 * login dialog until UserFacade.LoginUser returns a result with none of the known failure markers.
 * On success it fills the UserProfile singleton and runs ASMParent as the message loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Common;
using System.Threading;
using System.Globalization;
using BriveTor.ASM.Facades;
using Microsoft.Win32;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM {

	/// <summary>
	/// This class provides the main entry method for the application
	/// </summary>
	static class Program {

		/// <summary>
		/// Filled only by ParseXML and used to prefill the login form; null when no XML file is
		/// given.
		/// </summary>
		static string _username;
		static string _password;
		/// <summary>
		/// First command-line argument, copied to the login form's ConnectionName on every pass of
		/// the login loop.
		/// </summary>
		private static string _connectionname;
		/// <summary>
		/// Second command-line argument, passed to DisplayGui as its thread parameter.
		/// </summary>
		static string _schemapath;

		static SplashForm _splashForm;
		/// <summary>
		/// Gets or sets the SplashForm
		/// </summary>				
		internal static SplashForm SplashForm {
			get {
				return _splashForm;
			}
			set {
				_splashForm = value;
			}
		}

		/// <summary>
		/// Create an instance of the SplashScreen form
		/// </summary>
		/// <returns></returns>
		public static SplashForm StartSplashScreen() {
			SplashForm = new SplashForm();
			Logger.Info("Displaying Splash Screen...");
			Logger.Info("Splash Screen done!");
			return SplashForm;
		}

		/// <summary>
		/// Must follow StartSplashScreen, since it disposes the stored form without checking for
		/// null.
		/// </summary>
		public static void StopSplashScreen() {
			SplashForm.Dispose();
			SplashForm = null;
		}

		private static void DisplayGui(object o) {
			WebServicesOptions.DefaultUrl = BriveTor.ASM.Properties.Settings.Default.WebServicesBaseUrl;
			ASM.Facades.BaseFacade.UserProfile = (Facades.Interfaces.IUserProfile) BriveTor.ASM.Profiles.UserProfile.Instance;
			Facades.BaseFacade.LoginDialog = (BriveTor.ASM.Common.Interfaces.ILoginDialog)new LoginFormProvider();
			Boolean bXMLFile = false;
			String strXmlName = String.Empty;
			if (o != null) {
				strXmlName = (string)o;
				// For example, an existing "C:\run\auto.xml" gives true, while "auto.txt" or a
				// missing file gives false.
				bXMLFile = System.IO.File.Exists(strXmlName) && strXmlName.ToUpper().Contains(".XML") ? true : false;
			}
			if (bXMLFile) {
				ParseXML(strXmlName);
			}
			// Registered only after ParseXML, so an exception thrown while parsing is not logged
			// by this handler.
			AppDomain.CurrentDomain.UnhandledException += UnhandledException;
			// The delegate is kept in a local so the same instance can be unsubscribed before
			// exit.
			EventHandler timeChangeHandler = delegate {
				CultureInfo.CurrentCulture.ClearCachedData();
			};
			SystemEvents.TimeChanged += timeChangeHandler;
			if(string.IsNullOrEmpty(BriveTor.ASM.Properties.Settings.Default.VMToolPath)) {
				BriveTor.ASM.Properties.Settings.Default.VMToolPath = "c:\\program files\\BriveTor\\lanronia vm configuration\\";
			}
			// Guarantees a trailing separator, so "d:\tools" becomes "d:\tools\".
			if(!(BriveTor.ASM.Properties.Settings.Default.VMToolPath.EndsWith("\\"))){
				BriveTor.ASM.Properties.Settings.Default.VMToolPath += @"\";
			}			
			Logger.Info("Creating splash screen...");
			// Everything starts with the login form...
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			String strUsername = String.Empty;
			String password = String.Empty;
			Boolean forcelogoff = false;
			try {
				Logger.Info("Verifying credentials...");
				// Now show the splash screen
				SplashForm splash = StartSplashScreen();
				BriveTor.ASM.Common.WebServices.LoginResult lr = null;
				// Only the first pass may auto-login; later passes set IgnoreAutologin and hide
				// the splash so the dialog is visible.
				bool firsttime = true;
				LoginForm oLoginForm = new LoginForm(bXMLFile, bXMLFile);
				oLoginForm.Username = _username;
				oLoginForm.Password = _password;
				UserFacade.LoginMode loginMode;
				while (true) {
					if(!firsttime) {
                        oLoginForm.IgnoreAutologin = true;
						splash.Hide();
                    } 
					firsttime = false;

					oLoginForm.ConnectionName = _connectionname;
					oLoginForm.Focus();
					oLoginForm.ShowDialog();
					// Cancelling or closing the dialog ends DisplayGui at once, skipping the
					// cleanup at the end.
					if (oLoginForm.DialogResult != DialogResult.OK){
						return;
					}
					splash.SplashText = Resources.strLanroNiaLoginDlgLogin;
					splash.Show();
					splash.BringToFront();
					splash.Refresh();
                    strUsername = oLoginForm.Username;
                    password = oLoginForm.Password;
					loginMode = UserFacade.LoginMode.Normal;
    
                    // With integrated login the mode is AutoIntegrated on the first pass and
                    // Integrated after any retry; otherwise it stays Normal.
                    if (oLoginForm.IntegratedLogin) {
						if (oLoginForm.IgnoreAutologin) {
							loginMode = UserFacade.LoginMode.Integrated;
						} else {
							loginMode = UserFacade.LoginMode.AutoIntegrated;
						}
                    }

                    lr = UserFacade.LoginUser(strUsername, password, oLoginForm.SelectedSite.DatabaseIdentifier, forcelogoff, loginMode);
                    splash.Refresh();
					// A null result from an automatic integrated attempt turns integrated login
					// off and retries without a message. Other null results show an error and end
					// the run in XML mode.
					if (lr == null) {
						if (loginMode == UserFacade.LoginMode.AutoIntegrated) {
							oLoginForm.IntegratedLogin = false;
							continue;
						}
						MessageBox.Show(Resources.strLanroNiaLoginDlgErrorOccur);
						if (bXMLFile) {
							return;
						}
						continue;
					} else if (lr.ToString() == "Validation Failed") {	
						MessageBox.Show(Resources.strLanroNiaLoginDlgMsgWrongCfg);
						continue;
					} else if (lr.Token == "Invalid username or password") {
						MessageBox.Show(Resources.strLanroNiaLoginDlgMsgWrongCredential);
						if (bXMLFile) {
							return;
						}
						continue;
					} else if (lr.Token == "User already logged in") {
						forcelogoff = false;
						continue;
					} else if (lr.Token == "Force log off") {
						forcelogoff = true;    
						continue;
					} else if (lr.Token == "Failed to connect to the web site") {
						MessageBox.Show(Resources.strLanroNiaLoginDlgMsgCanNotConn);
						forcelogoff = false;
						continue;
					}
					// Login was successful, break out of the loop
					break;
                }
				UserProfile.Instance.AutoLogin = oLoginForm.AutoLogin;
				// The handle stays referenced in _auth_event until the process exits.
				_auth_event = new EventWaitHandle(false, EventResetMode.ManualReset, "Local\\CW_FEF765EC-0702-4ba5-BED5-84CA8D56B598");
				BriveTor.ASM.Profiles.UserProfile.Instance.UserInfo = lr.AuthenticatedUser;
				BriveTor.ASM.Profiles.UserProfile.Instance.Session = lr.Token;
				BriveTor.ASM.Profiles.UserProfile.Instance.LoadPreferences();
				splash.Refresh();
				SplashForm.SplashText = Resources.strLanroNiaLoginDlgChkGroups;
				splash.Refresh();
				List<BriveTor.ASM.Common.WebServices.RuleModule> input = ModuleFacade.GetLicensedActiveModules(true);
				// With no licensed active modules, CurrentModule is left unchanged.
				if (input.Any<BriveTor.ASM.Common.WebServices.RuleModule>()) {
					BriveTor.ASM.Profiles.UserProfile.Instance.SessionData.CurrentModule = input[0];
				}
				splash.Refresh();
				Application.DoEvents();
				Logger.Info(string.Format("Instantiating {0} Form", "ASMParent"));
				// strXmlName is empty when no usable argument was given.
				ParentForm = new ASMParent(oLoginForm.SelectedSite, strXmlName);
				ParentForm.Text = string.Format("{0} {1}", Application.CompanyName, Application.ProductName);

				// then display our main form, which kicks off the rest of the app
					Logger.Info("Kicking off main form");
				// Blocks until ParentForm closes, after which the cleanup below runs.
				Application.Run(ParentForm);
			} catch (Exception ex) {
				// Exceptions carrying this message prefix end DisplayGui without the error form or
				// the cleanup below.
				if (ex.Message.ToString().StartsWith("USERALLREADYLOGGEDINASSERT: "))
					return;
				string s = string.Format("Unexpected error.  Full msg:{0}.  Inner msg:{1}", ex.Message, ex.InnerException != null && ex.InnerException.Message != null ? ex.InnerException.Message : "No extra info");
				Logger.Error(s);
				BriveTor.ASM.Common.WizardFramework.Controls.ErrorForm frmError = new BriveTor.ASM.Common.WizardFramework.Controls.ErrorForm() {
					Message = ex.Message,
					Technical = ex.ToString()

				};
				frmError.ShowDialog();
			}			
			// Clears the temp folder again, unsubscribes the time handler and ends the process
			// with exit code 0, even after an error.
			TempFilesAndFolders.ClearTempFolder();
			SystemEvents.TimeChanged -= timeChangeHandler;
			Environment.Exit(0);
		}

		private static void ParseXML(String xmlFile) {
			System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
			// External resources referenced by the document are not resolved.
			xDoc.XmlResolver = null;
			xDoc.Load(xmlFile);
			// A missing element or attribute yields null and throws here. Because ParseXML runs
			// before the try block, that exception is not caught by DisplayGui.
			System.Xml.XmlNode xNode = xDoc.SelectSingleNode("lanroniaautomation");
			_username = xNode.Attributes["lanroniausername"].Value.ToString();
			_password = xNode.Attributes["lanroniapassword"].Value.ToString();
		}

		/// <summary>
		///  The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			if (args.Length == 0) {
				Console.WriteLine("No Arguments Passed");
			} else {
				Boolean bConsoleArgs = true;
				// The flag is always true, so any arguments are stored: args[0] as the connection
				// name and args[1], if present, as the XML path.
				if (bConsoleArgs) {
					Console.WriteLine("Following are the arguments");
					_connectionname = args[0];
					if (args.Length >= 2)
					_schemapath = args[1];
				}
			}  
			COMSecurity.Initialize();
			//Always clear out our temp folder on application load
			//just to make sure previous temp files don't mistakenly
			//get generated.
			TempFilesAndFolders.ClearTempFolder();
			// Windows Forms needs an STA thread. Join keeps Main waiting, though the
			// Environment.Exit in DisplayGui normally ends the process first.
			Thread thread = new Thread(DisplayGui) {
				Name = "LanroNia"
			};
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(_schemapath);
			thread.Join();
		}

		private static void UnhandledException(object o, UnhandledExceptionEventArgs e) {
			Logger.Exception("Unhandled Exception", (Exception)e.ExceptionObject);
		}

		/// <summary>
		/// Gets the ASMParent
		/// </summary>
		internal static ASMParent ParentForm {
			get {
				return _parent;
			}
			private set {
				_parent = value;
			}
		}

		/// <summary>
		/// Keeps a reference to the single instance of the ASMParent form when it's instantiated
		/// </summary>
		private static ASMParent _parent = null;

		private static global::System.Threading.EventWaitHandle _auth_event;
	}
}
