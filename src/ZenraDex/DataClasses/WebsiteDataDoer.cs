/*
 * Drives the IIS web site step of the configuration wizard from data held in a shared
 * ConfigurationData object. ValidateData checks the requested port and site name and rejects input
 * that matches the current site. Run reads the IIS version and the web.config identity and may
 * create a local service account with a matching SQL user. It then creates, moves or adopts the
 * site and writes the resulting URL, name and port back into the website config. On 64-bit IIS 6
 * hosts, file system redirection is turned off for the whole of Run and turned back on around each
 * web.config save.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.SystemCheck;
using SiteInstance = BriveTor.ASM.SystemCheck.SiteInstance;
using System;

namespace ZenraDex.DataClasses
{
    /// <summary>
    /// Single wizard task; results are reported through State and Message, and the website and
    /// database sections of the shared configuration are changed in place.
    /// </summary>
    public sealed class WebsiteDataDoer : IDataDoer
    {
        public event UpdateEventHandler UpdateWebsiteEvent;
        private ConfigurationData _cfg;
        private WebsiteConfig _website;

        private const string AWS_WEBSITE = "BriveTor";    //In AWS, this is the webapp name
        /// <summary>
        /// Set only after redirection was disabled successfully; the finally block in Run and
        /// SaveWebConfigFile both read it to decide whether redirection has to be switched back.
        /// </summary>
        private bool _Wow64RedirectionDisabled;

        #region Api Definitions
        //For Wow64 (32 bit application run on 64 bit O/S) on X64 machine ,we need disable file system redirector to call  Wow64DisableWow64FsRedirection before our calling.   
        //And then,call Wow64RevertWow64FsRedirection to set the redirector back. 
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);
    
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);
        #endregion Api Definitions
    
        public string Summary { get; set; }
        public string Message { get; set; }
        public string MessageDetails { get; set; }
        public STATE State { get; set; }
        /// <summary>
        /// Fixed at one task whichever branch Run takes.
        /// </summary>
        public int NumberOfTasks { get { return 1; } }
        public bool IsExisting { get; set; }
		public bool SetIdentity { get; set; }
        public bool IsEditing { get; set; }
        public bool IsEditingNoRecreate { get; set; }
        public bool IsAWS { get; set; }
        public bool isUpgrading { get; set; }

        /// <summary>
        /// The website section is cached here, so later changes to cfg.Website are not seen unless
        /// the same object is modified.
        /// </summary>
        public WebsiteDataDoer(ConfigurationData cfg)
        {
            _cfg = cfg;
            _website = cfg.Website;
            State = STATE.READY;
        }

        public bool ValidateData()
        {
            try
            {
                // Rejects ports below 1, reserved or well-known ports, empty names and names IIS
                // does not accept; the bare exception only routes to the catch below so one
                // generic message is used.
                if (_website.WebsitePort < 1 || string.IsNullOrEmpty(_website.WebsiteName) || IIS.IsWellknownOrReservedPortNumber(_website.WebsitePort) || !IIS.IsValidWebsiteName(_website.WebsiteName))
                    throw new Exception();

                // Loads the current server configuration so ReportsBaseUrl reflects the installed
                // site before comparing.
                IIS.InitServerConfig(IIS.WebsiteDirectory);
                string currentURL;
// ReSharper disable once RedundantAssignment
                currentURL = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                // Both the name and the port must match to count as unchanged; the name comparison
                // trims and ignores case, so " reports " equals a current directory of "Reports".
                // This returns false with its own message rather than the invalid-details one.
                if (IIS.GetVirtualDirFromBaseUrl(currentURL).ToUpper() == _website.WebsiteName.Trim().ToUpper())
                    if (IIS.GetPortFromBaseUrl(currentURL) == _website.WebsitePort.ToString())
                    {
                        Message = "You have not made a change to your web site details.";
                        return false;
                    }

                // Building the URI from the computer name, port and site name throws for values
                // that cannot form a valid address, and the catch turns that into a failure.
                var newURL = new UriBuilder("http", Machine.GetComputerName(), _website.WebsitePort, _website.WebsiteName);
                new Uri(newURL.Uri.ToString());
            }
            catch (Exception)
            {
                // Any exception in the try, including failures while loading the server
                // configuration, ends here with the same message.
                Message = "Your web site details are not valid.\nPlease enter a valid port number and web site name.";
               
                return false;
            }
            return true;
        }

        public bool PreRun()
        {
            return true;
        }

        public void Run()
        {
            // Receives the previous redirection state from the disable call; the finally block
            // passes it back when reverting.
            var pOldValue = new IntPtr();
            try
            {
                int iisMajorVersionNumber, iisMinorVersionNumber;
                // The major version chooses the redirection handling and the IIS 7+ steps below;
                // the minor version is only passed on to the content-length setting.
                bool iisIsInstalled = IIS.IsIISInstalled(out iisMajorVersionNumber, out iisMinorVersionNumber);

                string username, password;
                IIS.GetWebConfigIdentity(out username, out password);

                // Redirection is only turned off for IIS 6 on a 64-bit OS.
                if (iisIsInstalled && iisMajorVersionNumber == 6 && Machine.Is64BitOS())
                {
                    if (!Wow64DisableWow64FsRedirection(ref pOldValue))
                    {
                        throw new ASMException("Wow64DisableWow64FsRedirection failed");
                    }
                    // Set after the call succeeds, so a failed disable never triggers a revert in
                    // finally.
                    _Wow64RedirectionDisabled = true;
                }
                
                // For new or edited IIS sites whose web.config already runs as the default service
                // account, that account and its password are reused for the database connection
                // and marked as already created.
                if ((_cfg.Options.Option == CONFIG_WIZARD_OPTION.NEW_IIS_WEBSITE_LOCAL_AUTH) ||
                    (_cfg.Options.Option == CONFIG_WIZARD_OPTION.NEW_IIS_WEBSITE_NT_AUTHENTICATION) ||
                    (_cfg.Options.Option == CONFIG_WIZARD_OPTION.EDIT_IIS_WEBSITE) ||
                    (_cfg.Options.Option == CONFIG_WIZARD_OPTION.EDIT_IIS_WEBSITE_LOCAL_AUTH))
                {
                    //when upgrading an existing local install, use the website web.config identity for the local service account identity used to connect to the database
                    if (username.Equals(IIS.DEFAULT_SERVICE_ACCT_USERNAME, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _cfg.Database.CreatingLocalServiceAccount = true;
                        _cfg.Database.localAccountPreviouslyCreated = true;
                        _cfg.Database.LocalAccountUsername = username;
                        _cfg.Database.LocalAccountPassword = password;
                    }
                }

                // Both the username and the password must be non-empty, otherwise no account or
                // SQL user is created even when CreatingLocalServiceAccount is set.
                if (_cfg.Database.CreatingLocalServiceAccount && (!string.IsNullOrEmpty(_cfg.Database.LocalAccountUsername) && !string.IsNullOrEmpty(_cfg.Database.LocalAccountPassword)))
                {
                    // Copied into the Windows credentials, which the app pool identity and site
                    // creation below read.
                    _cfg.Database.WindowsUsername = _cfg.Database.LocalAccountUsername;
                    _cfg.Database.WindowsPassword = _cfg.Database.LocalAccountPassword;

                    var errorMessage = string.Empty;
                    if (!Machine.CreateLocalServiceAccount(_cfg.Database.LocalAccountUsername, _cfg.Database.LocalAccountPassword, "BriveTor Service Account", "User account for the BriveTor server to connect to its database.", true, true, ref errorMessage))
                        throw new ASMException(errorMessage);

                    // The SQL login is created only after the Windows account exists; either
                    // failure aborts Run through the ASMException handler.
                    if (!Database.CreateSqlUserFromLocalWinAccount(_cfg.Database, out errorMessage))
                        throw new ASMException(errorMessage);
                }

                string actionText = IsEditing ? "Editing Web site" : "Creating Web site";
                actionText = IsEditingNoRecreate ? "Editing Web site" : "Creating Web site";
                // Produces day/month/year and 24-hour time, the action, a line break, four dashes
                // and another line break, for listeners to append to their progress output.
                actionText = String.Format("{0:dd/MM/yyyy HH:mm:ss}: {1}{2}----{2}", DateTime.Now, actionText, Environment.NewLine);
                if (UpdateWebsiteEvent != null)
                    UpdateWebsiteEvent(this, new BriveTor.ASM.Common.WizardFramework.Classes.UpdateEventArgs(actionText));

                // The AWS branch ignores the requested port and writes web.config with localhost
                // and an empty site name, then reads the resulting URL back from the reloaded
                // configuration.
                if (IsAWS)
                {
                    _website.WebsitePort = IIS.AWS_PORT_NUMBER;
                    SaveWebConfigFile("localhost", _website.WebsitePort.ToString(), string.Empty);
                    _website.ServerURL = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                }
                else
                {
                    // Editing moves the site: the current URL gives the old directory and port,
                    // the old site is deleted and a new one is created with the new port and name.
                    if (IsEditing)
                    {
                        // The current URL must be read before the site is deleted, because both
                        // the deletion and the site list edit need the old directory and port.
                        IIS.InitServerConfig(IIS.WebsiteDirectory);
                        string currentURL;
// ReSharper disable once RedundantAssignment
                        currentURL = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        string currentVDir = IIS.GetVirtualDirFromBaseUrl(currentURL);
                        string currentPort = IIS.GetPortFromBaseUrl(currentURL);

                        // need to check the site actually exists first
                        if (IIS.DoesWebsiteExist(Machine.GetComputerName(), currentVDir))
                        {
                            //get the app pool name of the current site for this move
                            string sourceAppPoolName = IIS.GetApplicationPool(currentVDir);
                            
                            // delete the current IIS site using the existing base url
                            if (IIS.DeleteIISWebsite(currentVDir))
                            {
                                //pass the existing app pool here, so that it does NOT get recycled
                                IIS.CreateIISWebSite(true, _website.WebsitePort.ToString(), _website.WebsiteName, String.Empty, String.Empty, sourceAppPoolName);
                                // The web.config is rewritten for the new port and name before
                                // ServerURL is read back, so ServerURL shows the moved site.
                                SaveWebConfigFile(Machine.GetComputerName(), _website.WebsitePort.ToString(), _website.WebsiteName);
                                IIS.MergeWebConfigTemplate();
                                _website.ServerURL = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                                //edit the application instance
                                SiteInstance.EditSiteList(currentVDir, _website.WebsiteName, currentPort, _website.WebsitePort.ToString(), true);
                                SiteInstance.EditSiteList(currentVDir, _website.WebsiteName, currentPort, _website.WebsitePort.ToString(), false);
                                //apply the max upload size settings
                                IIS.IISSetMaxAllowedContentLength(Machine.GetComputerName(), _website.WebsiteName, _website.WebsiteName, IIS.MAX_ALLOWED_CONTENT_LENGTH, IIS.MAX_REQUEST_LENGTH, IIS.EXECUTION_TIMEOUT, iisMajorVersionNumber, iisMinorVersionNumber);
                                //and enable .Net 4.0.30319
                                if (iisMajorVersionNumber >= 7)
                                    IIS.IIS7EnableNet4Isapi();
                                
                                // Returning here still runs the finally block, so redirection is
                                // restored on this path too.
                                State = STATE.OK;
                                return;
                            }
                            
                        }

                        // Reached when the old site does not exist or could not be deleted; Run
                        // ends as failed without throwing and without setting Message.
                        State = STATE.FAILED;
                        Logger.AppendToLogFile("Error editing web site.", System.Diagnostics.TraceLevel.Info);
                        return;
                    }

                    // Adopts the site already installed and only records its URL and server type
                    // in the configuration.
                    if (IsExisting)
                    {
                        IIS.InitServerConfig(IIS.WebsiteDirectory);

                        _website.ServerURL = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        // Checks again whether IIS is installed, which also refreshes the version
                        // numbers used just below.
                        _website.ServerType = IIS.IsIISInstalled(out iisMajorVersionNumber, out iisMinorVersionNumber) ? WebsiteConfig.WebServerType.IIS : WebsiteConfig.WebServerType.ASM;
                        if (SetIdentity)
                        {
                            IIS.SetApplicationPoolIdentity(IIS.GetVirtualDirFromBaseUrl(_website.ServerURL), _cfg.Database.WindowsUsername, _cfg.Database.WindowsPassword);
                        }
                        if (iisMajorVersionNumber >= 7)
                            IIS.IIS7EnableNet4Isapi();
                    }
                    else
                    {
                        // New-install path: the settings come from the local web service directory
                        // held in the registry, and the default site name is used unless a
                        // configured URL names another directory.
                        string websiteName = WebsiteConfig.DEFAULT_WEBSITENAME;
                        IIS.InitServerConfig(Registry.LoadSetting(Registry.RegistrySetting.LocalWsDir));
                        string url = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        // A null URL means no site is configured yet, so the default site is
                        // created, or updated if it already exists, and web.config is written and
                        // merged.
                        if (url == null)
                        {
                            if (!IIS.DoesWebsiteExist(Machine.GetComputerName(), websiteName))
                            {
                                IIS.CreateIISWebSite(true, _website.WebsitePort.ToString(), websiteName, _cfg.Database.WindowsUsername, _cfg.Database.WindowsPassword, string.Empty);
                            }
                            else
                            {
                                string vdir = websiteName;
                                IIS.IISSetMaxAllowedContentLength(Machine.GetComputerName(), vdir, websiteName, IIS.MAX_ALLOWED_CONTENT_LENGTH,
                                                                    IIS.MAX_REQUEST_LENGTH, IIS.EXECUTION_TIMEOUT, iisMajorVersionNumber, iisMinorVersionNumber);

                                if (iisMajorVersionNumber >= 7)
                                {
                                    //BriveTor local install - App Pool not updated
                                    string applicationPool = IIS.GetApplicationPool(vdir);
                                    // The app pool of the existing default site has its runtime
                                    // version set here, since it was not created by this run.
                                    IIS.IIS7SetAppPoolRuntimeVersion(applicationPool, null);
                                    IIS.IIS7EnableNet4Isapi();
                                }
                            }
                            SaveWebConfigFile(Machine.GetComputerName(), _website.WebsitePort.ToString(), websiteName);
                            IIS.MergeWebConfigTemplate();
                        }
                        else if (url != null && !IIS.DoesWebsiteExist(Machine.GetComputerName(), IIS.GetVirtualDirFromBaseUrl(url)))
                        {
                            IIS.CreateIISWebSite(true, _website.WebsitePort.ToString(), websiteName, _cfg.Database.WindowsUsername, _cfg.Database.WindowsPassword, string.Empty);
                            SaveWebConfigFile(Machine.GetComputerName(), _website.WebsitePort.ToString(), websiteName);
                        }
                        else
                        {
                            // The configured site exists; the IIS site name is looked up from its
                            // directory and only limits, runtime and template merge are applied.
                            string vdir = IIS.GetVirtualDirFromBaseUrl(url);
                            websiteName = IIS.IIS7GetBriveTorWebSiteFromVDir(vdir);

                            IIS.IISSetMaxAllowedContentLength(Machine.GetComputerName(), websiteName, vdir, IIS.MAX_ALLOWED_CONTENT_LENGTH,
                                                                    IIS.MAX_REQUEST_LENGTH, IIS.EXECUTION_TIMEOUT, iisMajorVersionNumber, iisMinorVersionNumber);

                            if (iisMajorVersionNumber >= 7)
                            {
                                //BriveTor local install - App Pool not updated
                                string applicationPool = IIS.GetApplicationPool(vdir);
                                IIS.IIS7SetAppPoolRuntimeVersion(applicationPool, null);
                                IIS.IIS7EnableNet4Isapi();
                            }
                            IIS.MergeWebConfigTemplate();
                        }
                        // Whichever branch ran, name and port are taken from the reloaded base URL
                        // rather than from the requested values.
                        _website.ServerURL = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        _website.WebsiteName = IIS.GetVirtualDirFromBaseUrl(_website.ServerURL);
                        int portNumber;
                        // A URL with port "8080" gives 8080; if the port cannot be parsed,
                        // TryParse leaves 0 and 0 is stored.
                        int.TryParse(IIS.GetPortFromBaseUrl(_website.ServerURL), out portNumber);
                        _website.WebsitePort = portNumber;

                        if (SetIdentity)
                        {
                            IIS.SetApplicationPoolIdentity(IIS.GetVirtualDirFromBaseUrl(_website.ServerURL), _cfg.Database.WindowsUsername, _cfg.Database.WindowsPassword);
                        }
                    }
                }
                State = STATE.OK;
            }
            catch (ASMException asmEx)
            {
                // Only ASMException is caught here; other exceptions leave Run without State being
                // set to failed.
                State = STATE.FAILED;
                Message = asmEx.Message.ToString();
                Logger.Error("{0} - {1}", asmEx.Message, asmEx.InnerException);
                // Rethrown wrapped with the same message after logging, so the caller sees the
                // failure as well as State and Message.
                throw new ASMException(asmEx.Message.ToString(), asmEx);
            }
            finally
            {
                // Runs on every exit, including the early returns in the editing branch; a failed
                // revert throws, and that exception replaces any exception already leaving the
                // method.
                if (_Wow64RedirectionDisabled)
                {
                    if (!Wow64RevertWow64FsRedirection(pOldValue))
                    {
                        throw new ASMException("Wow64RevertWow64FsRedirection failed");
                    }
                    _Wow64RedirectionDisabled = false;
                }
            }
        }

        /// <summary>
        /// Appends the number directly to the name, so ("Site", 2) gives "Site2".
        /// </summary>
        private string NextWebsiteName(string websiteName, int suffix)
        {
            return string.Format("{0}{1}", websiteName, suffix); 
        }

        /// <summary>
        /// Saving web.config while redirection is off switches it back on for the save and off
        /// again afterwards, so the file is written through the normal redirected paths; the flag
        /// itself stays set.
        /// </summary>
        private void SaveWebConfigFile(string webserver, string port, string website)
        {
            if (_Wow64RedirectionDisabled)
            {
                IntPtr pOldValue = new IntPtr();

                Wow64RevertWow64FsRedirection(pOldValue);
                IIS.SaveWebConfigFile(webserver, port, website);
                Wow64DisableWow64FsRedirection(ref pOldValue);
            }
            else
            {
                // Without redirection changes the save goes straight to IIS.
                IIS.SaveWebConfigFile(webserver, port, website);
            }
        }
    }
}
