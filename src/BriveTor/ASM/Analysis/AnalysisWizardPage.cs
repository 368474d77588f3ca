using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Client.Tasks;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Properties;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Analysis
{
    /// <summary>
    /// Analysis wizard page showing the analysis progress
    /// </summary>
    internal partial class AnalysisWizardPage : DesignableAnalysisWizardPage
    {
        private string lastTaskResult;
        private AnalysisWizardData wizardData;
        /// <summary>
        /// Starts at TimeSpan.MaxValue and is passed by ref to
        /// AnalysisHelper.GetElapsedTimeFromTask. Nothing on this page resets it between runs.
        /// </summary>
        private TimeSpan _timeDifferenceWithServer = TimeSpan.MaxValue;
        private DateTime lastStatusUpdateTime;
        /// <summary>
        /// Guards cancelRequested and the assignment of wizardData.Tasks, which the UI thread and
        /// the background start task both touch.
        /// </summary>
        private readonly object tasksLock = new object();
        private bool cancelRequested;

        /// <summary>
        /// Gets or sets a value indicating whether to use the back to applications button.
        /// </summary>
        public bool UseBackToApplicationsButton { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisWizardPage" /> class.
        /// </summary>
        public AnalysisWizardPage()
        {
            this.InitializeComponent();
            this.InitializeExtraButtons();
        }

        #endregion

        #region DesignableAnalysisWizardPage derived methods

        /// <summary>
        /// Called just before a particular page is shown.
        /// </summary>
        /// <param name="data">The data.</param>
        public override void OnShown(AnalysisWizardData data)
        {
            this.wizardData = data;
            // Clears any cancel left over from an earlier run so it cannot cancel the new one.
            lock (this.tasksLock)
            {
                this.cancelRequested = false;
            }
            // Controls are reset and the wizard buttons locked before the analysis starts, so the
            // first status update lands on a clean page.
            this.ResetControls();
            this.SetBusyMode(true);
            this.LoadOverviewModulPanel(data.Info.GetAnalysisModuleIds());
            this.StartAnalysis();
        }

        /// <summary>
        /// Called when Previous wizard button is clicked.
        /// </summary>
        /// <param name="data">The wizard data.</param>
        public override void OnPrevious(AnalysisWizardData data)
        {
            if (data.Tasks != null)
            {
                // Unsubscribing stops the old task set from still raising into this page after the
                // user goes back and a new run subscribes again.
                data.Tasks.StatusUpdate -= this.OnAnalysisStatusUpdate;
                data.Tasks.Finished -= this.OnAnalysisFinished;
                data.Tasks.Failed -= this.OnAnalysisTaskFailed;
            }
            this.EnableWizardButton(EmbeddedWizard.WizardButtonType.Next, true);
        }

        /// <summary>
        /// Called when Next wizard button is clicked.
        /// </summary>
        /// <param name="data">The data.</param>
        public override void OnNext(AnalysisWizardData data)
        {
            this.SetFinalElapsedTime();
        }

        /// <summary>
        /// Gets the extra buttons.
        /// </summary>
        /// <returns></returns>
        public override List<ToolStripButton> GetExtraButtons()
        {
            return new List<ToolStripButton>()
            {
                this.btnBackToApps,
                this.btnCancel
            };
        }

        /// <summary>
        /// Gets the extra button actions.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<ToolStripButton, Action<AnalysisWizardData>> GetExtraButtonActions()
        {
            return new Dictionary<ToolStripButton, Action<AnalysisWizardData>>()
            {
                { this.btnBackToApps, this.OnBackToAppsClick },
                { this.btnCancel, this.OnCancelClick }
            };
        }

        #endregion

        #region Events Handling

        /// <summary>
        /// Called when [analysis status update].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void OnAnalysisStatusUpdate(object sender, AnalysisChangedEventArgs e)
        {
            this.UpdateStatus(sender, e);
        }

        /// <summary>
        /// Called when [analysis finished].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AnalysisFinishedEventArgs" /> instance containing the event data.</param>
        private void OnAnalysisFinished(object sender, AnalysisFinishedEventArgs e)
        {
            // lastTaskResult holds the Result of the latest status update, and stays null if none
            // arrived.
            if (e.Status == StatusEnum.FAILED)
            {
                new ThemedMessageBox(Resources.AnalysisTitleError, Resources.AnalysisMessageCaptionTaskFailure, string.Format(Resources.AnalysisMessageTaskFailed, this.lastTaskResult), false).ShowDialog();
                this.txtLog.AppendError(this.lastTaskResult);
            }

            // FAILED and CANCELLED both leave the page waiting for the user. Only CANCELLED
            // navigates back by itself. Any other status counts as success and moves on.
            if ((e.Status == StatusEnum.FAILED) || (e.Status == StatusEnum.CANCELLED))
            {
                this.SetButtonsForUncompletedAnalysis();

                if (e.Status == StatusEnum.CANCELLED)
                {
                    this.RaiseRequestBack();
                }
            }
            else
            {
                this.SetBusyMode(false);
                this.RaiseRequestNext();
            }
        }

        /// <summary>
        /// Called when [cancel button click].
        /// </summary>
        /// <param name="data">The data.</param>
        private void OnCancelClick(AnalysisWizardData data)
        {
            bool tasksAssigned;
            // The flag is set under the lock so StartAnalysis cancels the tasks itself if they
            // were not assigned yet. Between its assignment and its check, both sides call Cancel.
            lock (this.tasksLock)
            {
                this.cancelRequested = true;
                tasksAssigned = data.Tasks != null;
            }

            if (tasksAssigned)
            {
                data.Tasks.Cancel();
            }

            this.SetButtonsForUncompletedAnalysis();
        }

        /// <summary>
        /// Called when [analysis task failed].
        /// </summary>
        private void OnAnalysisTaskFailed(object sender, UnhandledExceptionEventArgs e)
        {
            // Assumes ExceptionObject is an Exception; anything else makes this cast throw.
            this.txtLog.AppendError(((Exception)e.ExceptionObject).Message);
        }

        /// <summary>
        /// Called when [back to apps click].
        /// </summary>
        /// <param name="data">The data.</param>
        private void OnBackToAppsClick(AnalysisWizardData data)
        {
            this.RaiseRequestBack();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Creates the extra toolbar buttons.
        /// </summary>
        private void InitializeExtraButtons()
        {
            this.btnBackToApps = new ToolStripButton();
            this.btnBackToApps.Image = Images.back;
            this.btnBackToApps.ImageTransparentColor = Color.Magenta;
            this.btnBackToApps.Name = "tsbBacktoApps";
            this.btnBackToApps.Size = new Size(135, 20);
            this.btnBackToApps.Text = "Back to Applications";
            this.btnBackToApps.Visible = false;

            this.btnCancel = new ToolStripButton();
            this.btnCancel.Alignment = ToolStripItemAlignment.Right;
            this.btnCancel.Image = Images.stop;
            this.btnCancel.ImageTransparentColor = Color.Magenta;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(63, 20);
            this.btnCancel.Text = "Cancel";
        }

        /// <summary>
        /// Starts the analysis.
        /// </summary>
        private void StartAnalysis()
        {
            // Runs off the UI thread, so errors are marshalled back with BeginInvoke before they
            // touch the log or buttons.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    List<AnalysisTask> tasks = this.wizardData.Info.GenerateAnalysisTasks();
                    lock (this.tasksLock)
                    {
                        // Assigned under the lock to pair with the check in OnCancelClick.
                        this.wizardData.Tasks = new SequentialAnalysisTasks(tasks, this.wizardData.Info.ForceReanalysis);
                    }
                    // Handlers are attached before Start so no early update is missed.
                    this.wizardData.Tasks.StatusUpdate += this.OnAnalysisStatusUpdate;
                    this.wizardData.Tasks.Finished += this.OnAnalysisFinished;
                    this.wizardData.Tasks.Failed += this.OnAnalysisTaskFailed;
                    this.wizardData.Tasks.Start();
                    // Baseline for SetFinalElapsedTime in case no status update ever arrives.
                    this.lastStatusUpdateTime = DateTime.Now;

                    bool cancel;
                    lock (this.tasksLock)
                    {
                        cancel = this.cancelRequested;
                    }

                    // Applies a cancel that was clicked before Tasks existed.
                    if (cancel)
                    {
                        this.wizardData.Tasks.Cancel();
                    }
                }
                catch (Exception ex)
                {
                    this.BeginInvoke(new System.Action(() =>
                    {
                        this.txtLog.AppendError(ex.Message);
                        this.SetButtonsForUncompletedAnalysis();
                    }));
                }
            });
        }

        /// <summary>
        /// Refreshes the details.
        /// </summary>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void RefreshDetails(AnalysisChangedEventArgs e)
        {
            bool dataAvailable = e.Task != null;

            if (dataAvailable)
            {
                this.RefreshModuleOverviewStatus(e);
                this.RefreshOutput(e);
                this.RefreshStatusInfo(e);
            }
            else
            {
                progressBar.Value = 1;
            }
        }

        /// <summary>
        /// Refreshes the status of the module overview.
        /// </summary>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void RefreshModuleOverviewStatus(AnalysisChangedEventArgs e)
        {
            foreach (RuleModule module in this.moduleOverviewPanel.GetModules())
            {
                // Counts are keyed by module name, not Id. A module missing from either dictionary
                // keeps its current display.
                if (e.RuleStatus.ActiveRuleCount.ContainsKey(module.Name) && e.RuleStatus.CompletedRuleCount.ContainsKey(module.Name))
                {
                    int activeRules = e.RuleStatus.ActiveRuleCount[module.Name];
                    int completedRules = e.RuleStatus.CompletedRuleCount[module.Name];

                    // Equal counts mark the module complete, including 0 of 0. A module with 0
                    // rules completed out of more than 0 keeps its current display.
                    if (activeRules == completedRules)
                    {
                        this.moduleOverviewPanel.MarkModuleAsCompleted(module.Id);
                    }
                    else if (completedRules > 0)
                    {

                        this.moduleOverviewPanel.SetModuleAsBusy(module.Id, string.Format(Resources.AnalysisStatusModuleRuleProceessed, completedRules, activeRules));
                    }
                }
            }
        }

        /// <summary>
        /// Appends the data to the generated Log.
        /// </summary>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void RefreshOutput(AnalysisChangedEventArgs e)
        {
            ProcessingTask currentTask = e.Task;

            // The start date is written only while the log is empty, i.e. once per run, since
            // ResetControls clears it.
            if (this.txtLog.Text == string.Empty)
            {
                this.txtLog.AppendStartDate(currentTask.DateStarted);
            }

            if (!string.IsNullOrEmpty(currentTask.CurrentAction))
            {
                this.txtLog.AppendCurrentAction(currentTask.CurrentAction);
            }

            this.AppendProcessedRulesToOutput(e);

            if (this.IsTaskFinished(currentTask.Status))
            {
                // Relies on DateEnded being set whenever the status is a finished one.
                this.txtLog.AppendEndDate(currentTask.DateEnded.Value);
            }
        }

        /// <summary>
        /// Refreshes the status information.
        /// </summary>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void RefreshStatusInfo(AnalysisChangedEventArgs e)
        {
            ProcessingTask currentTask = e.Task;
            this.txtStatus.Text = (currentTask.Status).ToString();
            this.wizardData.ElapsedTime = AnalysisHelper.GetElapsedTimeFromTask(currentTask, ref this._timeDifferenceWithServer);
            // Formatting through a DateTime shows 1h 2m 3s as "01:02:03". A span of 24 hours or
            // more wraps, so 25 hours shows "01:00:00".
            this.txtElapsed.Text = new DateTime(this.wizardData.ElapsedTime.Ticks).ToString("HH:mm:ss");
            this.lastTaskResult = currentTask.Result ?? string.Empty;
            // Lets SetFinalElapsedTime add only the time since this update.
            this.lastStatusUpdateTime = DateTime.Now;
            // TotalProgress covers all the sequential tasks, not just the current one.
            this.progressBar.Value = this.wizardData.Tasks.TotalProgress;
        }

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void UpdateStatus(object sender, AnalysisChangedEventArgs e)
        {
            this.RefreshDetails(e);
        }

        /// <summary>
        /// Sets the busy mode.
        /// </summary>
        /// <param name="isBusy">if set to <c>true</c> [is busy].</param>
        private void SetBusyMode(bool isBusy)
        {
            // While busy, Next and Previous are disabled, and Cancel is shown and enabled only
            // then.
            this.EnableWizardButton(EmbeddedWizard.WizardButtonType.Next, !isBusy);
            this.EnableWizardButton(EmbeddedWizard.WizardButtonType.Previous, !isBusy);
            this.btnCancel.Enabled = isBusy;
            this.btnCancel.Visible = isBusy;
        }

        /// <summary>
        /// After a failure or cancel, Cancel is disabled but stays visible and Next stays as it
        /// was. The user leaves either by Back to Applications, which replaces Previous, or by the
        /// re-enabled Previous.
        /// </summary>
        private void SetButtonsForUncompletedAnalysis()
        {
            this.btnCancel.Enabled = false;
            
            if (this.UseBackToApplicationsButton)
            {
                this.ShowWizardButton(EmbeddedWizard.WizardButtonType.Previous, false);
                this.btnBackToApps.Visible = true;
            }
            else
            {
                this.EnableWizardButton(EmbeddedWizard.WizardButtonType.Previous, true);
            }
        }
        

        /// <summary>
        /// Loads the overview modul panel.
        /// </summary>
        /// <param name="moduleIds">The module ids.</param>
        private void LoadOverviewModulPanel(List<int> moduleIds)
        {
            try
            {
                List<BriveTor.ASM.Common.WebServices.RuleModule> activeModules = AnalysisHelper.GetActiveModules();

                List<BriveTor.ASM.Common.WebServices.RuleModule> modules;
                // Ids that are not among the active modules are silently dropped.
                modules = activeModules.Where(m => moduleIds.Contains(m.Id)).ToList();

                // Product names must be applied before AddModules so the panel shows them.
                this.wizardData.Info.ApplyModuleTargetProducts(modules);

                this.moduleOverviewPanel.Clear();
                this.moduleOverviewPanel.ShowStatusMode = true;
                this.moduleOverviewPanel.AddModules(modules, null, this.wizardData.Info.GetDetailsForTargetModules(modules), true);
            }
            catch (Exception ex)
            {
                // OnShown still calls StartAnalysis after a failure here.
                this.txtLog.AppendError(ex.Message);
                this.SetButtonsForUncompletedAnalysis();
            }
        }

        /// <summary>
        /// Appends the processed rules to output.
        /// </summary>
        /// <param name="e">The <see cref="AnalysisChangedEventArgs" /> instance containing the event data.</param>
        private void AppendProcessedRulesToOutput(AnalysisChangedEventArgs e)
        {
            e.RuleStatus.CompletedRules.ForEach(r =>
            {
                this.txtLog.AppendProccessedRule(r);
            });
        }

        /// <summary>
        /// Determines whether this instance is task finished.
        /// </summary>
        /// <param name="taskStatus">The task status.</param>
        /// <returns></returns>
        private bool IsTaskFinished(StatusEnum taskStatus)
        {
            return taskStatus == StatusEnum.COMPLETED || taskStatus == StatusEnum.CANCELLED || taskStatus == StatusEnum.FAILED;
        }

        /// <summary>
        /// Resets the controls.
        /// </summary>
        private void ResetControls()
        {
            this.txtLog.Clear();
            this.txtStatus.Text = string.Empty;
            this.txtElapsed.Text = string.Empty;
            this.progressBar.Value = 0;
        }

        /// <summary>
        /// Sets the elapsed time.
        /// </summary>
        private void SetFinalElapsedTime()
        {
            // Adds wall-clock time since the last status update. For example, 00:00:40 elapsed at
            // 10:00:05 with Next pressed at 10:00:08 gives 00:00:43.
            this.wizardData.ElapsedTime += DateTime.Now - this.lastStatusUpdateTime;
        }
        #endregion
    }
}
