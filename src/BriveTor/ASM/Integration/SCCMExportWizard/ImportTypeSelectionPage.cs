/*
 * Lets the user choose Quick or Advanced extraction. Advanced advances at once. Quick first runs a
 * background job that opens a Collector for the configured site, fetches state data from the
 * controller, warns when that data carries a last-update stamp, and discovers package and
 * application summaries while streaming progress text to the page. On success, the completion
 * handler rebuilds the import task list with counts and time estimates, then calls the
 * controller's OnNext so that this page's OnNext re-enters and returns true. On failure, an error
 * dialog is shown and the page stays.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Controls;
using BriveTor.ASM.Common;
using System.ComponentModel;
using System.Threading;
using System.Xml;
#endregion
namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Selects the Import Type for this wizard.
    /// The Quick mode has to extract data, so this page also handles connection to the SCCM database to perform that data extraction.
    /// </summary>
    public partial class ImportTypeSelectionPage : WizardPageBase<IntegrationImportGlobalData>
    {
        #region Variables

        /// <summary>
        /// Replaced with a new instance on each Quick run, so handlers are attached only once per
        /// worker.
        /// </summary>
        private BackgroundWorker _bwDataworker = new BackgroundWorker();
        private ManualResetEvent _cancel;
        /// <summary>
        /// Set only by a successful Quick run, and cleared on every Activate so a revisit runs
        /// extraction again.
        /// </summary>
        private bool _quickmodecompleted;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ImportTypeSelectionPage()
            : base("Extraction Mode", "How much control do you want to have?", "Need help?", UIHelper.HelpMapping.ImportTypesPage)
        {
            InitializeComponent();

        }

        #endregion

        #region Properties

        /// <summary>
        /// The type of import to be performed. Returns quick or advanced.
        /// </summary>
        public ImportTypes ImportType
        {
            get
            {
                // With neither option checked, reading the property throws, and OnNext calls it
                // first.
                if (optQuick.Checked)
                {
                    return ImportTypes.Quick;
                }

                if (optAdvanced.Checked)
                {
                    return ImportTypes.Advanced;
                }

                throw new Exception("No import type has been selected.");
            }
        }
        #endregion

        #region Methods

        #region UI housekeeping
        /// <summary>
        /// Things to set on creation of page
        /// </summary>
        public override void Activate()
        {
            SetGUIWorking(false);
            _quickmodecompleted = false;
            if (Data.Wizardmode == WizardMode.Normal)
            {
            lblHeader.Visible = true;
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                lblHeader.Visible = false;
            }
            if (Data.Wizardmode == WizardMode.Normal)
            {
                BackColor = SystemColors.ControlLightLight;
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                BackColor = SystemColors.Control;
            }
            
            base.Activate();
        }

        /// <summary>
        /// Config UI depending on work state
        /// </summary>
        /// <param name="working"></param>
        public void SetGUIWorking(bool working)
        {
            optQuick.Enabled = !working;
            optAdvanced.Enabled = !working;
            label2.Enabled = !working;
            label3.Enabled = !working;
            picWorking.Visible = working;
            lblMessage.Visible = working;
            lblMessage.Text = "Processing...";

            // In Normal mode, Next is hidden while working. In External mode, only Cancel is
            // offered while working and only OK otherwise; other modes leave the buttons
            // untouched.
            if (Data.Wizardmode == WizardMode.Normal)
            {
            if (working)
            {
                Host.WizardController.SetButtonStates(ButtonConfiguration.AllExceptNext);
            }
            else
            {
                Host.WizardController.SetButtonStates(ButtonConfiguration.AllExceptFinish);
            }
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                if (working)
                {
                    Host.WizardController.SetButtonStates(ButtonConfiguration.OnlyCancel);
                }
                else
                {
                    Host.WizardController.SetButtonStates(ButtonConfiguration.OnlyOK);
                }
            }
        }
        #endregion

        #region Login to data source and discover data

        /// <summary>
        /// Determine what will happen on "NEXT"
        /// </summary>
        public override bool OnNext()
        {
            if (ImportType == ImportTypes.Quick)
            {
                ((IntegrationImportController)Host.WizardController).RequestLatestSCCMSettings();
                // This is the re-entry from the completion handler's OnNext call. The work is
                // done, so the wizard may advance.
                if (_quickmodecompleted)
                {
                    return true;
                }
                SetGUIWorking(true);
                _bwDataworker = new BackgroundWorker();
                _bwDataworker.WorkerReportsProgress = true;
                _bwDataworker.RunWorkerCompleted += _bwDataworker_RunWorkerCompleted;
                _bwDataworker.ProgressChanged += _bwDataworker_ProgressChanged;
                _bwDataworker.DoWork += _bwDataworker_DoWork;
                // A fresh, unsignaled cancel event is handed to the Collector built in DoWork.
                _cancel = new ManualResetEvent(false);

                if (!_bwDataworker.IsBusy)
                {
                    _bwDataworker.RunWorkerAsync();
                }
                // Returning false keeps the page while the worker runs. The completion handler
                // advances later.
                return false;
            }

            return true;
        }

        void _bwDataworker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only the text is shown. The percent in e.ProgressPercentage is ignored here.
            lblMessage.Text = (string)e.UserState;
        }



        void _bwDataworker_DoWork(object sender, DoWorkEventArgs e)
        {
           

            bool success = true;

            try
            {
                _bwDataworker.ReportProgress(0, string.Format("Connecting to ConfigMgr site {0}.", Data.SCCMSite));
                // A failure to build the Collector skips discovery entirely and records the
                // exception in a failed LoginResult.
                Data.Collector = new Collector(Data.SCCMServer, Data.SCCMSite, Data.SCCMUsername, Data.SCCMPassword, _cancel);
            }
            catch (Exception exception)
            {
                success = false;
                e.Result = new LoginResult(exception.Message, false, exception);
            }

            if (success)
            {
                try
                {
                    _bwDataworker.ReportProgress(0, "Discovering Package and Application data.");

                    IntegrationImportController parent = Host.WizardController as IntegrationImportController;
                    Collector collector = Data.Collector;
                    XmlDocument sccmstate = new XmlDocument();
                    // The controller fills sccmstate for this site, and that same document is then
                    // checked and passed to discovery.
                    parent.MakeRequestForSCCMStateData(collector.Site, sccmstate);
                    // A lastUpdate value that DateTime.Parse cannot read throws here, and the
                    // catch below turns it into a failed result.
                    CheckForStaleStateData(collector, sccmstate);
                    collector.DiscoverSummaries(sccm_collector_GetSummaries_Callback,sccmstate);
                    // Every path through DoWork sets a LoginResult, so the completion handler's
                    // cast always finds one.
                    e.Result = new LoginResult("", true, null);
                }
                catch (Exception exception)
                {
                    success = false;
                    e.Result = new LoginResult(exception.Message, false, exception);
                }
            }
        }

        private static void CheckForStaleStateData(Collector collector, XmlDocument stateData)
        {
            // The site is upper-cased for the match, so site "abc" is looked up as instance='ABC',
            // and only the lastUpdate attribute is selected.
            XmlAttribute lastupdateatt = (XmlAttribute)stateData.SelectSingleNode(string.Format("//sources/source[@name='SCCM' and @instance='{0}']/@lastUpdate", collector.Site.ToUpper()));
            if (lastupdateatt != null)
            {
                string message = string.Format("The data that this wizard uses determine which ConfigMgr packages and applications differ from those already held by BriveTor is not fresh./r/n This wizard's copy of the data was last used to generate new data for BriveTor on {0}. The wizard can still use this data, but if other imports have occured in BriveTor since this data was last generated it may not correctly determine the states of all objects.r/n A fresh copy of this data can be generated by downloading a new copy of this tool from BriveTor.", DateTime.Parse(lastupdateatt.Value).ToString());

                // The dialog appears only when the attribute exists. Being modal, it holds the
                // worker until it is dismissed.
                MessageBox.Show(message, "ConfigMgr state data stale", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        void sccm_collector_GetSummaries_Callback(int percent, string action)
        {
            // Discovery progress is forwarded only while the worker is running, and it reaches the
            // label through ProgressChanged.
            if (_bwDataworker.IsBusy)
            {
                _bwDataworker.ReportProgress(percent, action);
            }
        }
       
        /// <summary>
        /// Check login result.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _bwDataworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LoginResult result = (LoginResult)e.Result;

            SetGUIWorking(false);
            if (result.Success)
            {
                // Setting this before the controller's OnNext call is what lets the re-entered
                // OnNext return true.
                _quickmodecompleted = true;
                Collector collector = Data.Collector;
                // Only items marked Selected are counted, and these counts feed both the summaries
                // and the estimates.
                int newpacakges = collector.DiscoveredPackages.Count(p => p.Selected);
                int newapplications = collector.DiscoveredApplications.Count(a => a.Selected);

                //clear current info and re-populate
                Data.ImportTasksInfo.Clear();

                //Packages
                ImportTaskInformation importinfo = new ImportTaskInformation();
                // There are always exactly two entries after the list is cleared: one for packages
                // and one for applications.
                importinfo.ImportSource = ImportSources.SCCM;

                importinfo.TaskName = "ConfigMgr Import";
                importinfo.TaskSummary = string.Format("{0} selected packages will be imported.", newpacakges);
                // Seconds are rounded half away from zero. For example, 3 packages at 0.5 s each
                // give 1.5, which rounds to 2 seconds.
                importinfo.EstimatedTime = new TimeSpan(0, 0, (int)Math.Round(newpacakges * PackageExportTimeMultiplier(), MidpointRounding.AwayFromZero));
                Data.ImportTasksInfo.Add(importinfo);

                //Applications
                importinfo = new ImportTaskInformation();
                importinfo.ImportSource = ImportSources.SCCM;

                importinfo.TaskName = "ConfigMgr Import";
                importinfo.TaskSummary = string.Format("{0} selected applications will be imported.", newapplications);
                // With fewer than 1000 discoverable applications, the rate is 2 s each, so 5
                // applications give a 10-second estimate.
                importinfo.EstimatedTime = new TimeSpan(0, 0, (int)Math.Round(newapplications * ApplicationExportTimeMultiplier(), MidpointRounding.AwayFromZero));
                Data.ImportTasksInfo.Add(importinfo);

                Host.WizardController.OnNext();
            }
            else
            {
                // The technical text is the exception message, plus " - " and the inner message
                // when one exists. Without an exception, the result's own message is used.
                ErrorForm errorform = new ErrorForm();
                errorform.Message = "An error occurred whilst attempting to extract data.";
                if (result.Exception != null)
                {
                    errorform.Technical = result.Exception.Message;
                    if (result.Exception.InnerException != null)
                    {
                        errorform.Technical += " - " + result.Exception.InnerException.Message;
                    }
                }
                else
                {
                    errorform.Technical = result.Message;
                }
                errorform.ShowDialog();
            }
        }

        /// <summary>
        /// Estimate the process time for a package, growing with each thousand discoverable packages
        /// </summary>
        /// <returns>Estimate in seconds per package</returns>
        public double PackageExportTimeMultiplier()
        {
            // For example, 2000 discoverable package summaries give 2000 / 1000 + 1 = 3, or 1.5 s
            // per package.
            double multiplicator = (Data.Collector.DiscoverablePackageSummaryCount / 1000) + 1;
            return 0.5 * multiplicator;
        }

        /// <summary>
        /// Estimate the process time for an application, growing with each thousand discoverable applications
        /// </summary>
        /// <returns>Estimate in seconds per application</returns>
        public double ApplicationExportTimeMultiplier()
        {
            double multiplicator = (Data.Collector.DiscoverableApplicationSummaryCount / 1000) + 1;
            // Four times the package rate. For example, 1000 application summaries give (1 + 1) ×
            // 2 = 4 s per application.
            return 2 * multiplicator;
        }

        #endregion
        #endregion
    }
}
