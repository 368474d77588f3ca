/*
 * Drives a configuration wizard around one shared ConfigurationData object and a
 * ConfigurationDataDoer that works on the same data. With an "Unattended" argument, Initialise
 * loads the data through DeserializeObject, validates it, starts the run and then blocks on
 * exitEvent. Otherwise it reads stored settings to flag existing, upgrade or client installs and
 * sets the first pages. As the user moves through pages, OnNext and OnBack record each option
 * page's choice as a PageOption, rebuild the later page path through a page cache, and skip
 * selection pages that have only one entry. Once the SystemCheck page is passed, doer update
 * events drive the Progress page and the button states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using System.Collections.Specialized;
using System.Windows.Forms;

using BriveTor.ASM.Common.WizardFramework.Interfaces;
using ZenraDex.DataClasses;
using ZenraDex.Pages;
using ZenraDex.Interfaces;
namespace ZenraDex.Classes
{
    /// <summary>
    /// The wizard controller.
    /// </summary>
    public class ConfigWizardController : WizardControllerBase
    {
        /// <summary>
        /// Only two keys are read: "Unattended", whose value goes to DeserializeObject, and
        /// "Serialize", whose value goes to SerializeObject when Next is pressed on the SystemCheck
        /// page.
        /// </summary>
        public Dictionary<string, string> _args = new Dictionary<string, string>();
        /// <summary>
        /// Cache of every page wrapper handed out so far. GetSubsequentPages looks entries up with
        /// IndexOf, so a match follows ConfigWizardOptionPage's Equals, and a matching entry
        /// returns its existing page instance instead of the new one.
        /// </summary>
        private List<ConfigWizardOptionPage> optionPages = new List<ConfigWizardOptionPage>();
        /// <summary>
        /// Set from stored settings or by the welcome page's mode switch. It chooses between the
        /// existing and default side-panel paths and lets GetOption turn UPDATE into
        /// UPDATE_MODE_RERUN.
        /// </summary>
        private bool _isExistingInstallation;
        /// <summary>
        /// Set only on the attended branch, and only when the Mode setting equals "Client".
        /// </summary>
        private bool _isClientInstallation;
        /// <summary>
        /// Holds the attended progress handler that is subscribed to the doer each time Next is
        /// pressed on SystemCheck.
        /// </summary>
        private UpdateEventHandler _handler;
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigWizardController"/> class.
        /// </summary>
        /// <param name="wizardHost">The wizard host.</param>
        /// <param name="args">The arguments.</param>
        public ConfigWizardController(IWizardHostBase wizardHost, Dictionary<string, string> args)
            : base(wizardHost, null)
        {
            // Must be assigned before Initialise runs, because Initialise checks it for the
            // "Unattended" key.
            _args = args;
            //Initialise Wizard Pages
            Initialise();
        }

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        public override void Initialise()
        {
            // Fresh data object; on the unattended branch it is passed into DeserializeObject and
            // replaced by what that call returns.
            _data = new ConfigurationData();
            if (_args != null && _args.ContainsKey("Unattended"))
            {
                _data = ConfigurationDataDoer.DeserializeObject(_data as ConfigurationData, _args["Unattended"]);
                // The doer wraps the deserialized object, so the doer and the controller see the
                // same data. The path is taken from the option stored in that data, and the
                // unattended handler logs progress instead of updating pages.
                _dataDoer = new ConfigurationDataDoer(_data as ConfigurationData);
                (_dataDoer as ConfigurationDataDoer).AddPath(((ConfigurationData)_data).Options.Option);
                (_dataDoer as ConfigurationDataDoer).UpdateEvent += ConfigWizardController_UpdateEventUnattended;
                // Validation happens before any page or run is set up.
                _dataDoer.ValidateData();
                AddDefaultPages();
                Logger.WriteLine("#UNATTANDED CONFIGURATION STARTED#");
                base.Run();
                // Blocks the calling thread until exitEvent is signalled, so the constructor does
                // not return until the unattended run ends. This branch never calls
                // base.Initialise.
                exitEvent.WaitOne();
            }
            else
            {
                _dataDoer = new ConfigurationDataDoer(_data as ConfigurationData);
                string val = Registry.LoadSetting(Registry.RegistrySetting.IISExpressConfigured);
                // A prior configuration sets the flag in three places (controller, doer and data),
                // and they must stay in step.
                if (IsExistingConfiguration())
                {
                    _isExistingInstallation = true;
                    (_dataDoer as ConfigurationDataDoer).IsExistingInstallation = true;
                    (_data as ConfigurationData).IsExistentInstallation = true;
                }
                // The upgrade flag needs the value "YES" in any letter case, for example "yes" or
                // "Yes". Null or empty leaves it false.
                val = Registry.GetUpgradeSetting(Registry.RegistrySetting.UpgradeKB);
                if (!string.IsNullOrEmpty(val) && val.ToUpper().Equals("YES"))
                {
                    (_dataDoer as ConfigurationDataDoer).IsUpgrade = true;
                    (_data as ConfigurationData).IsUpgrade = true;
                }
                val = Registry.LoadSetting(Registry.RegistrySetting.Mode);
                // This comparison is exact and case-sensitive: "client" would not count as a
                // client install.
                if (!string.IsNullOrEmpty(val) && val == "Client")
                {
                    _isClientInstallation = true;
                    (_dataDoer as ConfigurationDataDoer).IsClientInstallation = true;
                    (_data as ConfigurationData).IsClientInstallation = true;
                }
                // Client installs never see the welcome page. The option is fixed to
                // CLIENT_NEW_WEBSITE, recorded on both data and doer, and that option's page path
                // becomes the page list.
                if (_isClientInstallation)
                {
                    CONFIG_WIZARD_OPTION option = CONFIG_WIZARD_OPTION.CLIENT_NEW_WEBSITE;
                    (_data as ConfigurationData).Options.Option = option;
                    (_dataDoer as ConfigurationDataDoer).AddPath(option);
                    List<WizardPageBase> pages = new List<WizardPageBase>();
                    pages = Paths.GetConfigPagePath(option);
                    this.SetSubsequentPages(GetSubsequentPages(pages, option));
                }
                else
                {
                    AddDefaultPages();
                }
                LoadConfigurationData();
                // Called only after the pages and flags are set.
                base.Initialise();
            }
        }


        /// <summary>
        /// Returns true when the IISExpressConfigured setting is exactly "true", or when the
        /// VersionNumber upgrade setting holds any non-empty text. For example, a value of "True"
        /// fails the first test, but any version string still makes the result true.
        /// </summary>
        private bool IsExistingConfiguration()
        {
            bool retVal = false;
            string val = Registry.LoadSetting(Registry.RegistrySetting.IISExpressConfigured);
            string val1 = Registry.GetUpgradeSetting(Registry.RegistrySetting.VersionNumber);
            if ((!string.IsNullOrEmpty(val) && val == "true") ||
                (!string.IsNullOrEmpty(val1) && val1.Length > 0))
            {
                retVal = true;
            }
            return retVal;
        }
        /// <summary>
        /// Configs the wizard form_ update event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="BriveTor.ASM.Common.WizardFramework.Classes.UpdateEventArgs"/> instance containing the event data.</param>
        void ConfigWizardController_UpdateEvent(object sender, UpdateEventArgs e)
        {
            // Events that arrive while any other page is current are ignored.
            Progress progress = GetCurrentPage() as Progress;
            if (progress != null)
            {
                string update = e.Update;
                // For other states, such as STARTED, the buttons stay as they are and the event
                // text is shown unchanged.
                switch (_dataDoer.State)
                {
                    case STATE.FINISHED:
                        // Marking the configuration done and clearing UpgradeKB means the next
                        // attended start sees an existing, non-upgrade installation.
                        Registry.SaveSetting(Registry.RegistrySetting.IISExpressConfigured, "true");
                        Registry.SaveUpgradeSetting(Registry.RegistrySetting.UpgradeKB, "no");
                        _wizardHost.SetButtonStates(ButtonConfiguration.Finish);
                        break;
                    case STATE.RUNNING:
                        _wizardHost.SetButtonStates(ButtonConfiguration.Cancel);
                        break;
                    case STATE.FAILED:
                        _wizardHost.SetButtonStates(ButtonConfiguration.Finish);
                        // On failure, the event text is replaced by a block with a leading
                        // newline, the local time as day/month/year hours:minutes:seconds, a colon
                        // and the doer message, then a line of "----" and the message details.
                        update = string.Format("{0}{1:dd/MM/yyyy HH:mm:ss}: {2}{0}----{0}{3}", Environment.NewLine, DateTime.Now, _dataDoer.Message, _dataDoer.MessageDetails);
                        break;
                }
                progress.UpdateControl(update);
            }
        }

        /// <summary>
        /// Unattended counterpart of the progress handler. It has no page to update, so it only
        /// logs, and it ends the run through the host on failure or completion.
        /// </summary>
        void ConfigWizardController_UpdateEventUnattended(object sender, UpdateEventArgs e)
        {
            switch (_dataDoer.State)
            {
                case STATE.FAILED:
                    Logger.WriteLine("#CONFIGURATION FAILED:#");
                    Logger.WriteLine(string.Format("Data doer message: {0}", _dataDoer.Message));
                    _wizardHost.RaiseOnCancelled();
                    break;
                case STATE.FINISHED:
                    Registry.SaveSetting(Registry.RegistrySetting.IISExpressConfigured, "true");
                    Registry.SaveUpgradeSetting(Registry.RegistrySetting.UpgradeKB, "no");
                    _wizardHost.RaiseOnFinished();
                    break;
                default:
                    // Running and other in-between states just log the event text.
                    Logger.WriteLine(string.Format("Data doer message: {0}", e.Update));
                    break;
            }
        }

        /// <summary>
        /// Loads the configuration data.
        /// </summary>
        void LoadConfigurationData()
        {
        }

        /// <summary>
        /// Populates the configuration data.
        /// </summary>
        /// <param name="col">The col.</param>
        void PopulateConfigurationData(NameValueCollection col)
        {
            (_dataDoer as ConfigurationDataDoer).PopulateConfigurationData(col);
        }

        /// <summary>
        /// Builds a new WelcomePage from the current existing and upgrade flags and hooks both of
        /// its events. It is wrapped with a null option, so the page list becomes that single page
        /// unless the cache already holds an equal entry.
        /// </summary>
        public void AddDefaultPages()
        {
            WizardPageBase welcome = new WelcomePage(_isExistingInstallation, (_data as ConfigurationData).IsUpgrade);
            (welcome as WelcomePage).UpdateSidePanelEvent += welcome_UpdateSidePanelEvent;
            (welcome as WelcomePage).UpdateInstallationModeEvent += welcome_UpdateInstallationModeEvent;
            WizardPageBase[] wpb = new WizardPageBase[] { welcome };
            this.SetSubsequentPages(GetSubsequentPages(wpb));
        }

        /// <summary>
        /// The welcome page can switch between new and upgrade mode. This copies the mode into all
        /// three flags. If the welcome page is current, it clears every recorded page option from
        /// index 0, because earlier choices no longer apply, and calls Activate again so the page
        /// runs with the new flag.
        /// </summary>
        void welcome_UpdateInstallationModeEvent(object sender, UpdateInstallationModeEventArgs e)
        {
            _isExistingInstallation = e.IsUpgradeMode;
            (_dataDoer as ConfigurationDataDoer).IsExistingInstallation = e.IsUpgradeMode;
            (_data as ConfigurationData).IsExistentInstallation = e.IsUpgradeMode;
            if (GetCurrentPage() is WelcomePage)
            {
                ResetPageOptions(0);
                (GetCurrentPage() as WelcomePage).IsExistingInstallation = e.IsUpgradeMode;
                GetCurrentPage().Activate();
            }
        }
        /// <summary>
        /// Chooses the page path for the option picked on the welcome page from the existing or
        /// default set. It sets that path as active from the current index and passes it to the
        /// host for the side panel. This path does not go through the page cache.
        /// </summary>
        void welcome_UpdateSidePanelEvent(object sender, UpdateSidePanelEventArgs e)
        {
            List<WizardPageBase> pages = new List<WizardPageBase>();
            pages = _isExistingInstallation ? Paths.GetExistingConfigDefaultPagePath(e.Option) : Paths.GetConfigDefaultPagePath(e.Option);
            SetCurrentPageAsActive(_currentPageIndex, pages);
            _wizardHost.InformOfPageChange(GetCurrentPage(), pages);
        }

        /// <summary>
        /// Checks run in this order: an empty page list counts as last; SystemCheck always counts
        /// as last; Progress never does. Any other page counts as last only at the final index and
        /// only when it is not an option page, since an option page's choice appends further pages
        /// in OnNext.
        /// </summary>
        public override bool IsLastPage()
        {
            if (GetAllPages().Count == 0)
            {
                return true;
            }
            WizardPageBase currentPage = GetCurrentPage();
            if (currentPage is SystemCheck)
            {
                return true;
            }
            if (currentPage is Progress)
            {
                return false;
            }
            if (!(currentPage is IOption) && _currentPageIndex == GetAllPages().Count - 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs this instance.
        /// </summary>
        public override void Run()
        {
            // The application pool must be looked up from the website name before the doer runs,
            // so the run sees it in the data.
            SetWebSiteData();
            if (_dataDoer != null)
            {
                _dataDoer.Run();
            }
        }

        private void SetWebSiteData()
        {
            // Uses an "as" cast, so _data must be a ConfigurationData here, or the next line
            // dereferences null.
            ConfigurationData config = _data as ConfigurationData;
            config.Website.WebApplicationPool = BriveTor.ASM.SystemCheck.IIS.GetApplicationPool(config.Website.WebsiteName);
        }

        public override void RaiseSidePanelUpdateEvent()
        {
        }

        /// <summary>
        /// Called when [back].
        /// </summary>
        public override void OnBack()
        {
            // Going back into the new-database page resets its impersonation type to Windows.
            if (GetPreviousPage() is DbNewPage)
            {
                (_dataDoer as ConfigurationDataDoer).DatabaseDoer.ImpersonationType = DatabaseConfig.ImpersonationType.Windows;
            }
            // The choice on an option page is recorded even when moving back, so a changed
            // selection still clears the options recorded after it.
            if (GetCurrentPage() is IOption)
            {
                CONFIG_WIZARD_OPTION option = GetOption();
                (_data as ConfigurationData).Options.Option = option;
                SetPageOption(option);
            }
            // A selection page with exactly one entry is never shown. The first step back with
            // _displayPage false passes over it, and the second shows the page before it. For
            // example, with pages A, a one-entry selection and C, Back on C lands on A.
            if (GetPreviousPage() is ISelection && (GetPreviousPage() as ISelection).Count == 1)
            {
                _displayPage = false;
                base.OnBack();
                _displayPage = true;
                base.OnBack();
            }
            else
            {
                base.OnBack();
            }
        }

        /// <summary>
        /// Called when [next].
        /// </summary>
        public override void OnNext()
        {
            bool dbSelected = false;
            // Failed system checks only warn. Answering No keeps the user on the SystemCheck page
            // and skips everything below.
            if (GetCurrentPage() is SystemCheck)
            {
                if ((_data as ConfigurationData).AreSystemCheckErrors)
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show("Some system checks failed. Do you want to continue?", "Information",
                         MessageBoxButtons.YesNo);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                }
            }
            
            // Next on Progress reports the wizard as finished, and the rest of the method still
            // runs.
            if (GetCurrentPage() is Progress)
            {
                _wizardHost.RaiseOnFinished();
            }
            // The context stored here is what GetOption later uses to refine the
            // WINDOWS_AUTHENTICATION and LOCAL_SERVICE_ACCOUNT choices.
            if (GetCurrentPage() is IContext)
            {
                (_data as ConfigurationData).Options.Context = (GetCurrentPage() as IContext).Context;
            }
            if (GetCurrentPage() is IOption)
            {
                if (GetCurrentPage() is DbNewPage)
                {
                    // The page validates its own input. On failure, any doer message is shown and
                    // the user stays on the page.
                    if (!GetCurrentPage().OnNext())
                    {
                        if (!string.IsNullOrEmpty(_dataDoer.Message))
                        {
                            base.ShowError(_dataDoer.Message);
                        }
                        return;
                    }
                    (_data as ConfigurationData).Database.IsUpgrade = (GetCurrentPage() as DbNewPage).IsUpgrade;
                    (_data as ConfigurationData).Database.IsRemoteSqlInstance = BriveTor.ASM.SystemCheck.Database.IsRemoteSqlMachine((_data as ConfigurationData).Database);
                    // Only for IIS Express is local account creation recomputed: it is possible
                    // only when SQL is not remote. Other server types keep their existing value,
                    // which is then copied into CreatingLocalServiceAccount.
                    if ((_data as ConfigurationData).Website.ServerType == WebsiteConfig.WebServerType.IISEXPRESS)
                    {
                        (_data as ConfigurationData).Database.localAccountCreationPossible = !(_data as ConfigurationData).Database.IsRemoteSqlInstance;
                    }
                    (_data as ConfigurationData).Database.CreatingLocalServiceAccount = (_data as ConfigurationData).Database.localAccountCreationPossible;
                    dbSelected = true;
                }
                // The resolved option is stored, recorded per page, added to the doer's path, and
                // used to rebuild the following pages through the cache.
                CONFIG_WIZARD_OPTION option = GetOption();
                (_data as ConfigurationData).Options.Option = option;
                SetPageOption(option);

                (_dataDoer as ConfigurationDataDoer).AddPath(option);
                List<WizardPageBase> pages = new List<WizardPageBase>();
                pages = Paths.GetConfigPagePath(option);
                this.SetSubsequentPages(GetSubsequentPages(pages, option));
                // After the database page, this branch advances with SetNextPage and returns. That
                // skips the SystemCheck handling and base.OnNext below, while still skipping a
                // one-entry selection page the same way.
                if (dbSelected)
                {
                    if (GetNextPage() is ISelection && (GetNextPage() as ISelection).Count == 1)
                    {
                        _displayPage = false;
                        SetNextPage();
                        _displayPage = true;
                        SetNextPage();                       
                    }
                    else
                    {
                        SetNextPage();
                    }                                        
                    return;
                }
            }
            // Passing SystemCheck optionally saves the data to the "Serialize" value and
            // subscribes the progress handler before the run pages appear.
            if (GetCurrentPage() is SystemCheck)
            {
                if (_args != null && _args.ContainsKey("Serialize"))
                {
                    ConfigurationDataDoer.SerializeObject(_data as ConfigurationData, _args["Serialize"]);
                }
                _handler = new UpdateEventHandler(ConfigWizardController_UpdateEvent);
                (_dataDoer as ConfigurationDataDoer).UpdateEvent += _handler;
            }
            // Same one-entry selection skip as in OnBack, but forwards: one hidden step, then one
            // shown step.
            if (GetNextPage() is ISelection && (GetNextPage() as ISelection).Count == 1)
            {
                _displayPage = false;
                base.OnNext();
                _displayPage = true;
                base.OnNext();
            }
            else
            {
                base.OnNext();
            }
            // Moving past the last page leaves no current page to inspect, so the method stops
            // here.
            if (_currentPageIndex >= GetAllPages().Count)
            {
                return;
            }
            // The Progress page needs the doer's task count before the run reports updates.
            if (GetCurrentPage() is Progress)
            {
                (GetCurrentPage() as Progress).NumberOfTasks = (_dataDoer as ConfigurationDataDoer).NumberOfTasks;
            }
        }

        /// <summary>
        /// Falls back to NEW_ASM_DB_NEW_WEBSITE when the current page is not an option page. The
        /// WINDOWS_AUTHENTICATION and LOCAL_SERVICE_ACCOUNT choices are refined by the stored
        /// context. For example, context NEW with WINDOWS_AUTHENTICATION gives
        /// NEW_WINDOWS_AUTHENTICATION, while a context outside the four listed cases leaves the
        /// option unchanged.
        /// </summary>
        CONFIG_WIZARD_OPTION GetOption()
        {
            CONFIG_WIZARD_OPTION option = CONFIG_WIZARD_OPTION.NEW_ASM_DB_NEW_WEBSITE;
            if (GetCurrentPage() is IOption)
            {
                option = (GetCurrentPage() as IOption).Option;
                // UPDATE becomes UPDATE_MODE_RERUN only when it is chosen on the welcome page of
                // an existing installation.
                if (GetCurrentPage() is WelcomePage && _isExistingInstallation && option == CONFIG_WIZARD_OPTION.UPDATE)
                {
                    option = CONFIG_WIZARD_OPTION.UPDATE_MODE_RERUN;
                }
                if (option == CONFIG_WIZARD_OPTION.WINDOWS_AUTHENTICATION)
                {
                    CONFIG_WIZARD_OPTION context = (_data as ConfigurationData).Options.Context;
                    switch (context)
                    {
                        case CONFIG_WIZARD_OPTION.UPDATE_WINDOWS_AUTHENTICATION:
                            option = CONFIG_WIZARD_OPTION.UPDATE_WINDOWS_AUTHENTICATION_RERUN;
                            break;
                        case CONFIG_WIZARD_OPTION.UPDATE_LOCAL_SERVICE_ACCOUNT:
                            option = CONFIG_WIZARD_OPTION.UPDATE_LOCAL_SERVICE_ACCOUNT_RERUN;
                            break;
                        case CONFIG_WIZARD_OPTION.REMOTE_ASM_DB_NEW_WEBSITE:
                            option = CONFIG_WIZARD_OPTION.REMOTE_ASM_DB_NEW_WEBSITE_WINDOWS_AUTHENTICATION;
                            break;
                        case CONFIG_WIZARD_OPTION.NEW:
                            option = CONFIG_WIZARD_OPTION.NEW_WINDOWS_AUTHENTICATION;
                            break;
                    }
                }
                if (option == CONFIG_WIZARD_OPTION.LOCAL_SERVICE_ACCOUNT)
                {
                    switch ((_data as ConfigurationData).Options.Context)
                    {
                        case CONFIG_WIZARD_OPTION.UPDATE_WINDOWS_AUTHENTICATION:
                            option = CONFIG_WIZARD_OPTION.UPDATE_WINDOWS_AUTHENTICATION_LOCAL_RERUN;
                            break;
                        case CONFIG_WIZARD_OPTION.UPDATE_LOCAL_SERVICE_ACCOUNT:
                            option = CONFIG_WIZARD_OPTION.UPDATE_LOCAL_SERVICE_ACCOUNT_LOCAL_RERUN;
                            break;
                        case CONFIG_WIZARD_OPTION.REMOTE_ASM_DB_NEW_WEBSITE:
                            option = CONFIG_WIZARD_OPTION.REMOTE_ASM_DB_NEW_WEBSITE_LOCAL_SERVICE_ACCOUNT;
                            break;
                        case CONFIG_WIZARD_OPTION.NEW:
                            option = CONFIG_WIZARD_OPTION.NEW_LOCAL_SERVICE_ACCOUNT;
                            break;
                    }
                }
            }
            return option;
        }

        /// <summary>
        /// Called when [cancel].
        /// </summary>
        public override void OnCancel()
        {
            // On Progress, a STARTED run refuses to cancel and a FINISHED run force-closes the
            // host. Other states fall through to the page's own OnCancel. The host is cast to
            // ConfigWizard, so it must be one.
            WizardPageBase page = GetCurrentPage();
            if (page is Progress)
            {
                switch (_dataDoer.State)
                {
                    case STATE.STARTED:
                        _wizardHost.ShowMessage("Cannot cancel the installation");
                        return;
                    case STATE.FINISHED:
                        (_wizardHost as ConfigWizard).ForceClose = true;
                        (_wizardHost as ConfigWizard).RaiseOnCancelled();
                        return;
                }
            }
            if (page.OnCancel())
            {
                (_wizardHost as ConfigWizard).ForceClose = true;
                _wizardHost.RaiseOnCancelled();
            }
        }

        /// <summary>
        /// The first visit to a page adds its option. A revisit with the same option changes
        /// nothing. A revisit with a different option resets from that page's index and then adds
        /// the new option. For example, if the page at index 0 first chose NEW and now chooses
        /// UPDATE, ResetPageOptions(0) runs and then the UPDATE entry is added.
        /// </summary>
        private void SetPageOption(CONFIG_WIZARD_OPTION option)
        {
            int optionIndex = GetPageOptionIndex(GetCurrentPage().PageName);
            if (optionIndex == -1)
            {
                PageOption pageOption = new PageOption();
                pageOption.Option = option;
                pageOption.PageName = GetCurrentPage().PageName;
                (_dataDoer as ConfigurationDataDoer).AddPageOption(pageOption);
            }
            else
            {
                PageOption currentPageOption = GetPageOption(GetCurrentPage().PageName);
                // The Option has changed - so need to redo all validations and reset values for 
                // remaining options listed in configuration data
                if (option != currentPageOption.Option)
                {
                    ResetPageOptions(optionIndex);

                    // Add the values now for this page
                    PageOption newPageOption = new PageOption();
                    newPageOption.Option = option;
                    newPageOption.PageName = GetCurrentPage().PageName;
                    (_dataDoer as ConfigurationDataDoer).AddPageOption(newPageOption);
                }
            }
        }

        /// <summary>
        /// Wraps each page with the option, keeping the input order. Unseen pairs are cached and
        /// returned as given, while pairs already cached return the earlier page instance.
        /// </summary>
        private List<WizardPageBase> GetSubsequentPages(IEnumerable<WizardPageBase> createdPages,
            CONFIG_WIZARD_OPTION? option = null)
        {
            List<WizardPageBase> output = new List<WizardPageBase>();
            foreach (WizardPageBase page in createdPages)
            {
                ConfigWizardOptionPage cwop = new ConfigWizardOptionPage(page, option);
                int idx = optionPages.IndexOf(cwop);
                if (idx < 0)
                {
                    optionPages.Add(cwop);
                    output.Add(cwop.Page);
                }
                else
                {
                    output.Add(optionPages[idx].Page);
                }
            }
            return output;
        }

        private PageOption GetPageOption(string pageName)
        {
            return (_dataDoer as ConfigurationDataDoer).GetPageOption(pageName);
        }

        /// <summary>
        /// Throws when the stored entry belongs to a different page name. Otherwise it returns true
        /// only when the stored option differs from the given one.
        /// </summary>
        private bool HasOptionChanged(PageOption currentPageOption, string pageName, CONFIG_WIZARD_OPTION option)
        {
            if (currentPageOption.PageName != pageName)
            {
                throw new Exception("Unexpected page");
            }
            return !(currentPageOption.Option == option);
        }

        private int GetPageOptionIndex(string pageName)
        {
            // Returns -1 when no entry has this page name, which SetPageOption treats as a first
            // visit.
            return (_data as ConfigurationData).PageOptions.FindIndex(opt => { return opt.PageName == pageName; });
        }

        private void ResetPageOptions(int idx)
        {
            (_dataDoer as ConfigurationDataDoer).ResetPageOptions(idx);
        }
    }
}
