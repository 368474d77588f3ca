using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    /// <summary>
    /// The wizard's last page: saves the solution as configured (the platforms removed, each new current platform
    /// built as its report module, the others and the target saved with the solution), then offers to analyse it.
    /// </summary>
    public class ProgressPage : WizardPageBase
    {
        private readonly ProgressBar progressBar;
        private readonly Label lblStatus;
        private readonly BackgroundWorker worker;
        private bool finished;

        public ProgressPage()
            : base(Strings.Progress, Strings.ConfigureSolution, Strings.LearnMore, UIHelper.HelpMapping.Solutions)
        {
            lblStatus = new Label { Location = new Point(20, 20), Size = new Size(440, 40) };
            progressBar = new ProgressBar { Location = new Point(20, 70), Size = new Size(440, 20) };
            Controls.Add(lblStatus);
            Controls.Add(progressBar);

            // ProgressChanged and RunWorkerCompleted are raised on the thread that started the
            // worker, so their handlers may touch controls.
            worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += Save;
            worker.ProgressChanged += (sender, e) =>
            {
                // ProgressBar.Value throws outside 0..100, so the reported value is clamped.
                progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                lblStatus.Text = (string)e.UserState;
            };
            worker.RunWorkerCompleted += SaveCompleted;
        }

        private ConfigurationData ConfigData
        {
            get { return (ConfigurationData)Data; }
        }

        private ConfigurationWizard Wizard
        {
            get { return (ConfigurationWizard)Host; }
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.Wait; }
        }

        public override void Activate()
        {
            base.Activate();

            // Guards against saving twice when the page is activated again during or after a save.
            if (!finished && !worker.IsBusy)
            {
                worker.RunWorkerAsync(ConfigData.SolutionConfig);
            }
        }

        /// <summary>
        /// Runs on the worker thread and must not touch controls; any exception ends the save and
        /// arrives as e.Error.
        /// </summary>
        private void Save(object sender, DoWorkEventArgs e)
        {
            var solution = (SolutionConfig)e.Argument;

            worker.ReportProgress(0, Strings.DeletingPlatforms);
            foreach (var platform in solution.RemovedPlatforms.Where(p => p.DoesExistInDb))
            {
                PlatformManager.DeletePlatform(platform.Identifier);
            }
            // Cleared so a later save does not delete the same platforms again.
            solution.RemovedPlatforms.Clear();

            var platforms = solution.CurrentPlatforms.ToList();
            for (int i = 0; i < platforms.Count; i++)
            {
                var platform = platforms[i];
                // Platforms share 0-90%, leaving the last tenth for the repository step; with 4
                // platforms the steps are 0, 22, 45, 67. With no platforms the loop does not run,
                // so there is no division by zero.
                var done = 90 * i / platforms.Count;
                if (platform.DoesExistInDb)
                {
                    worker.ReportProgress(done, Strings.UpdatingPlatforms);
                    PlatformManager.SavePlatfromParameters(platform, solution);
                }
                else if (PlatformManager.BuildCustomReport(solution, platform, true, (percent, text) => worker.ReportProgress(done, text)) == null)
                {
                    throw new Exception(Strings.ErrorCreating + " " + platform.Name);
                }
                // Marked so a later save updates the platform instead of building it again.
                platform.DoesExistInDb = true;
            }

            worker.ReportProgress(90, Strings.RefreshingRepository);
            // The solution record is created only if missing, then updated with the full
            // configuration in both cases.
            if (ASM.Common.Facades.Facades.SolutionFacade.GetSolution(solution.Identifier) == null)
            {
                ASM.Common.Facades.Facades.SolutionFacade.CreateSolution(new Solution
                {
                    Identifier = solution.Identifier,
                    Name = solution.Name,
                    Description = solution.Description,
                    TemplateId = new SolutionDataRetriever(null).GetSolutionTemplateId(solution.SolutionTemplate.Id),
                    Enable = true
                });
            }
            SolutionManager.UpdateSolution(solution);
        }

        private void SaveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            finished = true;
            Wizard.Success = e.Error == null;
            progressBar.Value = 100;
            // The error message is read only when there is an error.
            lblStatus.Text = e.Error == null ? Strings.ConfigurationComplete : Strings.ConfigurationFailed + ": " + e.Error.Message;

            ((WizardHostWorkFlowForm)Host).ForceClose = true;
            Host.SetButtonStates(e.Error == null ? ButtonConfiguration.NOBackVerbAnalyzeClose : ButtonConfiguration.Close);
        }

        /// <summary>
        /// Analyze Now: the solution is analysed as the wizard closes.
        /// </summary>
        public override bool OnNext()
        {
            // The analysis is requested before closing; false is returned because the close is
            // done here, not by the wizard's next step.
            if (finished)
            {
                Wizard.RunAnalysis = true;
                Wizard.Close();
            }
            return false;
        }

        public override bool OnCancel()
        {
            if (finished)
            {
                Wizard.Close();
            }
            // Cancel is refused while the save is still running.
            return !worker.IsBusy;
        }
    }
}
