/*
 * Runs an import wizard that picks its page sequence from the user's choices, keeps connection
 * details and timestamps in one shared IntegrationImportGlobalData object, and hands saving,
 * loading, help, cancel and quit requests to its host through events. The constructor creates that
 * shared object and sets the wizard mode before Initialise, because Initialise hands the object to
 * IntegrationImportDataDoer and installs the default pages. Each OnNext call checks the type of
 * the current page, replaces the pages that follow, raises save events for the settings pages, and
 * only then defers to the base class. The host pushes stored values back in through the Set
 * methods, which refresh the current page when it shows those values.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.WizardFramework.Classes;
using System.Xml;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Wizard controller whose behaviour depends on WizardMode: Embedded wizards reuse stored
    /// settings and base help, while External wizards always ask for server details and report
    /// cancel and help through events.
    /// </summary>
    public class IntegrationImportController : WizardControllerBase
    {
        //constructor
        public IntegrationImportController(IWizardHostBase wizardHost, WizardMode wizardMode)
            : base(wizardHost, "")
        {
            // The host is kept here as well as being passed to the base constructor, which
            // receives an empty string as its second argument.
            _wizardHost = wizardHost;
            _data = new IntegrationImportGlobalData();
            // This is the same object just assigned to _data, cast to its concrete type so that
            // the mode can be set before Initialise reads the data.
            IntegrationImportGlobalData importdata = (IntegrationImportGlobalData)(object)_data;
            importdata.Wizardmode = wizardMode;
            Initialise();

        }

        /// <summary>
        /// Write-only; the callback is stored on the shared data object and not on the controller,
        /// so anything holding that data object can reach it.
        /// </summary>
        public IntegrationImportWizardEx.UploadExtractedData OnUploadExtractedData { 
            set { 
                ((IntegrationImportGlobalData)(object)_data).OnUploadExtractedData = value; 
            } 
        }


        //functions
        public void SetSCCMConnectionDetails(string sccmserver, string sccmsite, string sccmusername, string sccmpassword)
        {
            // Server and site are uppercased and username and password are not, so changing only
            // the letter case of server or site counts as no change. For example, "srv1"/"abc" to
            // "SRV1"/"ABC" with the same credentials leaves the stored values as they are.
            string nuconnectiondetails = sccmserver.ToUpper() + sccmsite.ToUpper() + (sccmusername) + (sccmpassword);
            string oldconnectiondetails = (_data as IntegrationImportGlobalData).SCCMServer.ToUpper() + (_data as IntegrationImportGlobalData).SCCMSite.ToUpper() + ((_data as IntegrationImportGlobalData).SCCMUsername ) + ((_data as IntegrationImportGlobalData).SCCMPassword );

            // Stored values are overwritten, and the advanced page is reloaded, only when the
            // combined string differs.
            if (nuconnectiondetails != oldconnectiondetails)
            {
                (_data as IntegrationImportGlobalData).SCCMServer = sccmserver;
                (_data as IntegrationImportGlobalData).SCCMSite = sccmsite;
                (_data as IntegrationImportGlobalData).SCCMUsername = sccmusername;
                (_data as IntegrationImportGlobalData).SCCMPassword = sccmpassword;
                

                // Only the advanced page is told to reload all of its data, and only if it is the
                // page being shown; other pages pick up the new values when they next read the
                // shared data.
                if (GetCurrentPage() as IntegrationImportAdvancedPage != null)
                {
                    (GetCurrentPage() as IntegrationImportAdvancedPage).ForceReloadAll();
                }
            }
        }



        public void SetLastGeneratedTimes(string exporttoolgentime, string integrationimporttime)
        {
            (_data as IntegrationImportGlobalData).ExportToolGenTime = exporttoolgentime;
            (_data as IntegrationImportGlobalData).IntegrationImportTime = integrationimporttime;

            // Only the indirect import page shows these times, so it is redrawn only when it is
            // current.
            if (GetCurrentPage() as IndirectImportPage != null)
            {
                (GetCurrentPage() as IndirectImportPage).DisplayLastGeneratedTimes();
            }
        }



        /// <summary>
        /// Unlike the SCCM setter, this stores the values with no change check and no page refresh.
        /// </summary>
        public void SetADConnectionDetails(string addomaincontroller, string adusername, string adpassword)
        {
            (_data as IntegrationImportGlobalData).ADDomainController = addomaincontroller;
            (_data as IntegrationImportGlobalData).ADUsername = adusername;
            (_data as IntegrationImportGlobalData).ADPassword = adpassword;
        }

        /// <summary>
        /// True only when all four stored SCCM fields are non-empty. Every check runs even after
        /// one fails. OnNext uses the result to decide whether an embedded wizard must show the
        /// SCCM details page.
        /// </summary>
        public bool ValidateSCCMSettings()
        {
            bool settingsvalid = true;

            if ((_data as IntegrationImportGlobalData).SCCMServer == "")
            {
                settingsvalid = false;
            }
            if ((_data as IntegrationImportGlobalData).SCCMSite == "")
            {
                settingsvalid = false;
            }
            if ((_data as IntegrationImportGlobalData).SCCMUsername == "")
            {
                settingsvalid = false;
            }
            if ((_data as IntegrationImportGlobalData).SCCMPassword == "")
            {
                settingsvalid = false;
            }

            return settingsvalid;
        }

        /// <summary>
        /// Each Request and Set method below raises its matching event only when a handler is
        /// attached, and otherwise does nothing.
        /// </summary>
        public void RequestExportDownload()
        {
            if (OnRequestExportToolDownload != null)
            {
                OnRequestExportToolDownload();
            }
        }


        /// <summary>
        /// Same rule as ValidateSCCMSettings, applied to the three AD fields.
        /// </summary>
        public bool ValidateADSettings()
        {
            bool settingsvalid = true;

            if ((_data as IntegrationImportGlobalData).ADDomainController == "")
            {
                settingsvalid = false;
            }
            if ((_data as IntegrationImportGlobalData).ADUsername == "")
            {
                settingsvalid = false;
            }
            if ((_data as IntegrationImportGlobalData).ADPassword == "")
            {
                settingsvalid = false;
            }

            return settingsvalid;

        }

        public void RequestLatestSCCMSettings()
        {
            if (OnRequestSCCMSettings != null)
            {
                OnRequestSCCMSettings();
            }
        }

        public void RequestLatestLastGeneratedSettings()
        {
            if (OnRequestLastGeneratedSettings != null)
            {
                OnRequestLastGeneratedSettings();
            }
        }

        public void SetNewExportToolLastGeneratedTime(string timestring)
        {
            if (OnSetLastExportToolGeneratedTime != null)
            {
                OnSetLastExportToolGeneratedTime(timestring);
            }
        }


        public void SetNewLastImportTime(string timestring)
        {
            if (OnSetLastImportTime != null)
            {
                OnSetLastImportTime(timestring);
            }
        }

        /// <summary>
        /// The data doer must be built from the shared data object, and the default pages set,
        /// before the base initialisation runs.
        /// </summary>
        public override void Initialise()
        {
            _dataDoer = new IntegrationImportDataDoer(_data as IntegrationImportGlobalData);

            AddDefaultPages();
            base.Initialise();
        }

        /// <summary>
        /// Starting sequence: source selection, then import type selection. OnCancel also calls
        /// this to rebuild the start of the wizard.
        /// </summary>
        public void AddDefaultPages()
        {

            List<WizardPageBase> Pages = new List<WizardPageBase>();
            Pages.Add(new ADSCCMSelectionPage());
            Pages.Add(new ImportTypeSelectionPage());
            SetSubsequentPages(Pages);
        }

        /// <summary>
        /// The two mode checks are independent, and base.OnCancel runs in every case, including
        /// after the embedded reset.
        /// </summary>
        public override void OnCancel()
        {
            // If this wizard is an Embedded wizard AND we're currently on the Progress page, 
            // then we want to Cancel back to the Import Page.
            if ((_data as IntegrationImportGlobalData).Wizardmode == WizardMode.Embedded && 
                GetCurrentPage() as IntegrationImportProgressPage != null)
            {
                // The default pages replace the pages that follow. OnNext then runs while the
                // progress page is still current, which matches none of its branches, so it just
                // calls base.OnNext.
                AddDefaultPages();
                OnNext();
            }

            
            // Only an External wizard tells its host that it was cancelled.
            if ((_data as IntegrationImportGlobalData).Wizardmode == WizardMode.External)
            {
                if (OnWizardCancelled != null)
                {
                    OnWizardCancelled();
                }
            }
            
            base.OnCancel();
        }

        /// <summary>
        /// A mode other than Embedded or External gets no help action.
        /// </summary>
        public override void OnHelp()
        {
            if ((_data as IntegrationImportGlobalData).Wizardmode == WizardMode.Embedded)
            {
                base.OnHelp();
            }

            if ((_data as IntegrationImportGlobalData).Wizardmode == WizardMode.External)
            {
                if (OnLaunchHelp != null)
                {
                    OnLaunchHelp();
                }
            }
        }

        /// <summary>
        /// The blocks are independent type checks on the current page. Each one that matches
        /// replaces the pages after it, and base.OnNext is called last, so the new list is already
        /// set when the base class moves forward.
        /// </summary>
        public override void OnNext()
        {
            

            //ADSCCM Choice Page
            if (GetCurrentPage() as ADSCCMSelectionPage != null)
            {

                //Found AD
                if ((GetCurrentPage() as ADSCCMSelectionPage).ImportSource == ImportSources.AD)
                {
                    List<WizardPageBase> Pages = new List<WizardPageBase>();

                    
                    // External mode always asks for AD details. Embedded mode asks only when a
                    // stored AD field is empty. For example, embedded mode with a blank stored
                    // password still inserts ADServerDetailsPage.
                    if ((_data as IntegrationImportGlobalData).Wizardmode == WizardMode.External || ValidateADSettings() == false)
                    {
                        Pages.Add(new ADServerDetailsPage());
                    }
                    
                    Pages.Add(new ADOUSelectionPage());
                    Pages.Add(new IntegrationImportSummaryPage());
                    Pages.Add(new IntegrationImportProgressPage());

                    SetSubsequentPages(Pages);
                }

                //Found SCCM
                if ((GetCurrentPage() as ADSCCMSelectionPage).ImportSource == ImportSources.SCCM)
                {
                    List<WizardPageBase> Pages = new List<WizardPageBase>();

                    
                    // Same rule as the AD branch, using the stored SCCM fields.
                    if ((_data as IntegrationImportGlobalData).Wizardmode == WizardMode.External || ValidateSCCMSettings() == false)
                    {
                        Pages.Add(new SCCMServerDetailsPage());
                    }
                    

                    // The SCCM route goes through import type selection, and the
                    // ImportTypeSelectionPage block later chooses the standard or advanced pages
                    // after it.
                    Pages.Add(new ImportTypeSelectionPage());
                    Pages.Add(new IntegrationImportSummaryPage());
                    Pages.Add(new IntegrationImportProgressPage());

                    SetSubsequentPages(Pages);
                }


                //Found Indirect
                if ((GetCurrentPage() as ADSCCMSelectionPage).ImportSource == ImportSources.Indirect)
                {
                    List<WizardPageBase> Pages = new List<WizardPageBase>();

                    // The indirect route needs no connection details and goes straight to its own
                    // page.
                    Pages.Add(new IndirectImportPage());
                    Pages.Add(new IntegrationImportSummaryPage());
                    Pages.Add(new IntegrationImportProgressPage());

                    SetSubsequentPages(Pages);
                }

            }


            //ImportType Page
            if (GetCurrentPage() as ImportTypeSelectionPage != null)
            {
                //Standard
                if ((GetCurrentPage() as ImportTypeSelectionPage).ImportType == ImportTypes.Standard)
                {
                    // Standard import skips the advanced page and goes straight to summary and
                    // progress.
                    List<WizardPageBase> Pages = new List<WizardPageBase>();

       
                    Pages.Add(new IntegrationImportSummaryPage());
                    Pages.Add(new IntegrationImportProgressPage());

                    SetSubsequentPages(Pages);

                }

                //Advanced
                if ((GetCurrentPage() as ImportTypeSelectionPage).ImportType == ImportTypes.Advanced)
                {
                    // Advanced import adds IntegrationImportAdvancedPage, which
                    // SetSCCMConnectionDetails reloads when the SCCM details change.
                    List<WizardPageBase> Pages = new List<WizardPageBase>();

                    Pages.Add(new IntegrationImportAdvancedPage());
                    Pages.Add(new IntegrationImportSummaryPage());
                    Pages.Add(new IntegrationImportProgressPage());

                    SetSubsequentPages(Pages);

                }
            }



            //SCCM Settings Page
            if (GetCurrentPage() as SCCMServerDetailsPage != null)
            {
                // The entered values are only passed to the OnSaveSCCMSettings handler here; this
                // block does not write them to the shared data.
                string server = (GetCurrentPage() as SCCMServerDetailsPage).SCCMServer;
                string site = (GetCurrentPage() as SCCMServerDetailsPage).SCCMSite;
                string username = (GetCurrentPage() as SCCMServerDetailsPage).SCCMUsername;
                string password = (GetCurrentPage() as SCCMServerDetailsPage).SCCMPassword;

                if (OnSaveSCCMSettings != null)
                {
                    OnSaveSCCMSettings(server, site, username, password);
                }
            }

            //AD Settings Page
            if (GetCurrentPage() as ADServerDetailsPage != null)
            {
                // As with SCCM, the AD values go out through OnSaveADSettings and are not stored
                // here.
                string domaincontroller = (GetCurrentPage() as ADServerDetailsPage).DomainController;
                string username = (GetCurrentPage() as ADServerDetailsPage).Username;
                string password = (GetCurrentPage() as ADServerDetailsPage).Password;

                if (OnSaveADSettings != null)
                {
                    OnSaveADSettings(domaincontroller, username, password);
                }
            }

            base.OnNext();
        }




        /// <summary>
        /// The site and XmlDocument are handed to the handler as they are; this method does not
        /// read or change the document.
        /// </summary>
        public void MakeRequestForSCCMStateData(string site, XmlDocument stateData)
        {
            if (OnRequestSCCMStateData != null)
            {
                OnRequestSCCMStateData(site, stateData);
            }
        }


        public void SaveStateSetting(string setting, string value)
        {
            if (OnSaveStateDataSetting != null)
            {
                OnSaveStateDataSetting(setting, value);
            }
        }


        /// <summary>
        /// Quitting is raised as an event only; this method does not change pages or call any base
        /// method.
        /// </summary>
        public void ExitWizard()
        {
            if (OnQuitWizard != null)
            {
                OnQuitWizard();
            }
        }

        #region Delegate Definitions

        //to save SCCM connection data to database
        public delegate void SaveSCCMSettings(string server, string site, string username, string password);
        public event SaveSCCMSettings OnSaveSCCMSettings;

        //to save AD connection data to database
        public delegate void SaveADSettings(string domaincontroller, string username, string password);
        public event SaveADSettings OnSaveADSettings;

        //to request SCCM connection data from database
        public delegate void RequestSCCMSettings();
        public event RequestSCCMSettings OnRequestSCCMSettings;

        //to request last generated values from database
        public delegate void RequestLastGeneratedSettings();
        public event RequestLastGeneratedSettings OnRequestLastGeneratedSettings;

        //to push new export tool generated time to database
        public delegate void SetLastExportToolGeneratedTime(string timestring);
        public event SetLastExportToolGeneratedTime OnSetLastExportToolGeneratedTime;

        //to push new import time to database
        public delegate void SetLastImportTime(string timestring);
        public event SetLastImportTime OnSetLastImportTime;

        //to request export tool download
        public delegate void RequestExportToolDownload();
        public event RequestExportToolDownload OnRequestExportToolDownload;

        //to send get request and collect the state data
        public delegate void RequestSCCMStateData(string site, XmlDocument stateData);
        public event RequestSCCMStateData OnRequestSCCMStateData;

        //to save individual state data settings
        public delegate void SaveStateDataSetting(string setting, string value);
        public event SaveStateDataSetting OnSaveStateDataSetting;

        //to launch the help
        public delegate void LaunchHelp();
        public event LaunchHelp OnLaunchHelp;

        /// <summary>
        /// Raised only from OnCancel, and only in External mode.
        /// </summary>
        public delegate void WizardCancelled();
        public event WizardCancelled OnWizardCancelled;

        /// <summary>
        /// Raised only from ExitWizard.
        /// </summary>
        public delegate void QuitWizard();
        public event QuitWizard OnQuitWizard;

        #endregion
    }
}
