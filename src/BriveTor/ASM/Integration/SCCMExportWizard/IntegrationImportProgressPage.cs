/*
 * Wizard page that runs the import on a BackgroundWorker and shows its progress in rows chosen by
 * mode and source. Activate builds the rows and starts the worker; DoWork hands the data doer
 * Collector_Callback as its ProgressCallback and calls Run. Progress from any thread goes through
 * Collector_Callback to ReportProgress, so _bwWorker_ProgressChanged updates rows on the UI thread
 * by matching keywords in the message. When Run returns or throws, the completion handler reports
 * any error and sets the Finish button.
 */
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WizardFramework.Controls;
using System.ComponentModel;
using BriveTor.ASM.Integration.ExportTool;
using System;
using BriveTor.ASM.Integration.Ads;
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Progress of the actual export process
    /// </summary>
    /// 
    public class IntegrationImportProgressPage : WizardPageBase<IntegrationImportGlobalData>
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblProgress;
        private FlowLayoutPanel flpProgressItems;

        /// <summary>
        /// Replaced on every Activate, so the handlers attached there belong to a fresh worker.
        /// </summary>
        private BackgroundWorker _bwWorker = new BackgroundWorker();
        private ProgressControl _progressControlAD = new ProgressControl();

        /// <summary>
        /// One row per SCCM data kind; messages reach them by words such as "package" or "user".
        /// </summary>
        private ProgressControl _progressControlPackages = new ProgressControl();
        private ProgressControl _progressControlApplications = new ProgressControl();
        private ProgressControl _progressControlCollections = new ProgressControl();
        private ProgressControl _progressControlSystems = new ProgressControl();
        private ProgressControl _progressControlUsers = new ProgressControl();
        private ProgressControl _progressControlRelationships = new ProgressControl();

        /// <summary>
        /// Rows for the upload and the server-side load, fed by the data doer's UploadProgress and
        /// ImportProgress.
        /// </summary>
        private ProgressControl _progressControlTransfer = new ProgressControl();
        private ProgressControl _progressControlLoad = new ProgressControl();

        public IntegrationImportProgressPage()
            : base("Progress", "View the progress of the operation", "Need Help?", HelpMapping.integrationimportwizard_exportprogress)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on a worker thread. Any exception from Run is caught into a WorkerResult, so
        /// e.Result is always set; reading e.Result in the completion handler would throw if DoWork
        /// itself had thrown.
        /// </summary>
        private void _bwWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            base.Host.WizardController.SetButtonStates(ButtonConfiguration.Next);
            // "Start" is a sentinel that clears each row's summary. The callback assignment that
            // follows must precede Run so that the doer's messages reach this page.
            _bwWorker.ReportProgress(0, "Start");
            ((IntegrationImportDataDoer)base.DataDoer).ProgressCallback = new Collector.ProgressCallback(Collector_Callback);

            try
            {
                ((IntegrationImportDataDoer)base.DataDoer).Run();
                WorkerResult res = new WorkerResult();
                res.success = true;
                e.Result = res;
            }
            catch (Exception ex)
            {
                WorkerResult res = new WorkerResult();
                res.success = false;
                res.ex = ex;
                e.Result = res;
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. On failure it shows an ErrorForm with the exception
        /// message and, when present, the inner exception's message. Whatever the outcome, the AD
        /// row is stopped and marked complete, and Finish is enabled in both modes.
        /// </summary>
        private void _bwWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WorkerResult res = (WorkerResult)e.Result;

            if (res.success == false)
            {
                ErrorForm ef = new ErrorForm();

                ef.Message = "An error occurred whilst extracting data.";
                ef.Technical = res.ex.Message;

                if (res.ex.InnerException != null)
                {
                    ef.Technical += " - " + res.ex.InnerException.Message;
                }

                ef.ShowDialog();
            }

            _progressControlAD.Working = false;
            _progressControlAD.Summary = "Data extraction: Complete"; 

            // Only Indirect imports record a new last import time, as DateTime.Now text.
            if (base.Data.ImportSource == ImportSources.Indirect)
            {
                ((IntegrationImportController)base.Host.WizardController).SetNewLastImportTime(DateTime.Now.ToString());
           }

            base.Data.ApplicationsDisplayed = false;
            // We don't want to give the user the option to step backwards
            if (base.Data.Wizardmode == WizardMode.External)
            {
                this.Host.WizardController.SetButtonStates(ButtonConfiguration.Finish);
            }

            if (base.Data.Wizardmode == WizardMode.Embedded)
            {
               this.Host.WizardController.SetButtonStates(ButtonConfiguration.Finish);
            }

        }

       

        /// <summary>
        /// Runs on the UI thread, with e.UserState carrying the message text. After the "Start"
        /// check, the first keyword found in the lower-cased text picks the row, so a message with
        /// several keywords goes to the earliest in this chain. Example: "Transfer data: Uploading"
        /// matches "transfer data" and updates the Transfer row. Messages matching nothing are
        /// ignored.
        /// </summary>
        private void _bwWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressControl progressControlToUpdate = null;
            string state = (string)e.UserState;

            if (state == "Start")
            {
                // Only rows currently in the panel are cleared; rows left out by Activate are
                // skipped.
                foreach (ProgressControl pc in flpProgressItems.Controls.OfType<ProgressControl>())
                {
                    pc.Summary = "";
                }

                return;
            }

            if (state.ToLower().Contains("package"))
            {
                progressControlToUpdate = _progressControlPackages;
            }
            else if (state.ToLower().Contains("application"))
            {
                progressControlToUpdate = _progressControlApplications;
            }
            else if (state.ToLower().Contains("collection"))
            {
                progressControlToUpdate = _progressControlCollections;
            }
            else if (state.ToLower().Contains("system"))
            {
                progressControlToUpdate = _progressControlSystems;
            }
            else if (state.ToLower().Contains("user"))
            {
                progressControlToUpdate = _progressControlUsers;
            }
            else if (state.ToLower().Contains("relationships"))
            {
                progressControlToUpdate = _progressControlRelationships;
            }
            else if (state.ToLower().Contains("transfer data"))
            {
                progressControlToUpdate = _progressControlTransfer;
            }
            else if (state.ToLower().Contains("load data"))
            {
                progressControlToUpdate = _progressControlLoad;
            }
            else if (state.ToLower().Contains("ad data"))
            {
                progressControlToUpdate = _progressControlAD;
            }

            if (progressControlToUpdate == null)
            {
                return;
            }

            // A value of 100 or more stops the row's working indicator and anything lower starts
            // it, so ImportProgress's 0 for queued or running shows activity.
            if (e.ProgressPercentage >= 100)
            {
                progressControlToUpdate.Working = false;
            }
            else
            {
                progressControlToUpdate.Working = true;
            }

            progressControlToUpdate.Summary = state;
        }
      
        /// <summary>
        /// Runs each time the page is shown: it replaces the worker, rebuilds the row list and
        /// starts a new run.
        /// </summary>
        public override void Activate()
        {
            // The new worker carries only the handlers added below, so subscriptions from an
            // earlier visit do not fire on this run.
            _bwWorker.Dispose();

            _bwWorker = new BackgroundWorker();
            _bwWorker.WorkerReportsProgress = true;
            _bwWorker.ProgressChanged += new ProgressChangedEventHandler(_bwWorker_ProgressChanged);
            _bwWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bwWorker_RunWorkerCompleted);
            _bwWorker.DoWork += new DoWorkEventHandler(_bwWorker_DoWork);

            IntegrationImportGlobalData data = base.Data;

            // External mode shows only extraction rows: AD alone, or the six SCCM rows. Embedded
            // mode adds Transfer and Load, and for Indirect shows only those two. Other
            // combinations leave the panel empty.
            flpProgressItems.Controls.Clear();

            _progressControlAD.Title = "AD data extraction";

            _progressControlPackages.Title = "Packages" ;
            _progressControlApplications.Title = "Applications";
            _progressControlCollections.Title = "Collections";
            _progressControlSystems.Title = "Systems";
            _progressControlUsers.Title = "Users";
            _progressControlRelationships.Title = "Relationships";

            _progressControlTransfer.Title = "Transfer data ";
            _progressControlLoad.Title = "Load data";

            Control[] adcontrols = { _progressControlAD } ;
            Control[] sccmcontrols = { _progressControlPackages, _progressControlApplications, _progressControlCollections, _progressControlSystems, _progressControlUsers, _progressControlRelationships };
            Control[] transferloadcontrols = { _progressControlTransfer, _progressControlLoad };
           
            switch (data.Wizardmode)
                {
                    case WizardMode.External:

                        if (data.ImportSource == ImportSources.AD)
                    {
                        flpProgressItems.Controls.Add(_progressControlAD);
                       
                    }
                        else if (data.ImportSource == ImportSources.SCCM)
                    {
                        flpProgressItems.Controls.AddRange(sccmcontrols);
                    }

                        break;

                    case WizardMode.Embedded:
                        if (data.ImportSource == ImportSources.AD)
                        {
                            flpProgressItems.Controls.AddRange(adcontrols);
                            flpProgressItems.Controls.AddRange(transferloadcontrols);
                        }

                        else if (data.ImportSource == ImportSources.SCCM)
                        {
                            flpProgressItems.Controls.AddRange(sccmcontrols);
                            flpProgressItems.Controls.AddRange(transferloadcontrols);
                        }

                        else if (data.ImportSource == ImportSources.Indirect)
                        {
                            flpProgressItems.Controls.AddRange(transferloadcontrols);
                        }

                    break;
            }

            if (!_bwWorker.IsBusy)
            {
                // When a Collector exists, its progress is also fed straight to
                // Collector_Callback.
                if (base.Data.Collector != null)
                {
                    base.Data.Collector.Callback += new Collector.ProgressCallback(Collector_Callback);
                }
                _bwWorker.RunWorkerAsync();
            }

            if (base.Data.Wizardmode == WizardMode.Embedded)
            {
                this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            }

            if (base.Data.Wizardmode == WizardMode.External)
            {
                this.BackColor = System.Drawing.SystemColors.Control;
            }

            base.Activate();
        }

        /// <summary>
        /// Entry point for progress from any thread. While the worker is busy, ReportProgress posts
        /// to the UI thread. Otherwise a call from another thread is re-queued with BeginInvoke and
        /// checked again on the UI thread, where it is dropped once the worker has stopped.
        /// InvalidOperationException, which ReportProgress or BeginInvoke can raise once the worker
        /// or window is unusable, is ignored so progress reporting never fails the run.
        /// </summary>
        public void Collector_Callback(int percentage, string message)
        {
            // sometimes collectors are multithreaded.
            // so to avoid concurrency issues in the background worker
            // we are checking whether the background worker is running before calling it.
            // and then checking if we need to call using invoke required.
            try
            {
                if (_bwWorker.IsBusy)
                {
                    _bwWorker.ReportProgress(percentage, message);
                }
                else if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Collector.ProgressCallback(Collector_Callback), new object[] { percentage, message });
                }
                else
                {
                    if (_bwWorker.IsBusy)
                    {
                        _bwWorker.ReportProgress(percentage, message);
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and text come from the page's resources through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IntegrationImportProgressPage));
            this.lblProgress = new Label();
            this.flpProgressItems = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            // 
            // flpProgressItems
            // 
            resources.ApplyResources(this.flpProgressItems, "flpProgressItems");
            this.flpProgressItems.Name = "flpProgressItems";
            // 
            // IntegrationImportProgressPage
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flpProgressItems);
            this.Controls.Add(this.lblProgress);
            this.Name = "IntegrationImportProgressPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

    /// <summary>
    /// Carries DoWork's outcome to the completion handler: success, plus the caught exception when
    /// it failed.
    /// </summary>
    public class WorkerResult
    {
        public bool success = false;
        public Exception ex = null;
        public string errormessage = null;
    }
}
