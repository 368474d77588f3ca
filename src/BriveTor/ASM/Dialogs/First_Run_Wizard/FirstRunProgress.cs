using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// Last page of the configure modules wizard: applies the selections (FirstRunDataDoer.DoConfiguration)
    /// and lists what was changed, what the solutions kept, and the modules whose results change
    /// </summary>
    public class FirstRunProgress : WizardPageBase<FirstRunGlobalData>
    {
        private Label lblStatus;
        private ProgressBar progressBar;
        private ListBox lstActions;
        private BackgroundWorker worker;
        private int _importedApplications;

        public FirstRunProgress() : base("Configure", "Configuring the modules for your selections", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "Configuring Modules"; }
        }

        /// <summary>
        /// The buttons stay in the wait state until worker_RunWorkerCompleted sets them, so the
        /// wizard cannot move on while the configuration is running.
        /// </summary>
        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.Wait; }
        }

        private FirstRunDataDoer Doer
        {
            get { return (FirstRunDataDoer)DataDoer; }
        }

        public override void Activate()
        {
            // The list is cleared first so that coming back to this page does not list the
            // previous run's actions twice.
            lstActions.Items.Clear();
            lblStatus.Text = "Configuring the modules and algorithms, please wait...";
            progressBar.Visible = true;
            // RunWorkerAsync throws while the worker is busy, so activating the page again during
            // a run just waits for the current run.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(Data);

            base.Activate();
        }

        /// <summary>
        /// Runs on the worker thread. It gets the data as its argument and must not touch controls;
        /// the count it stores is read later in worker_RunWorkerCompleted on the UI thread.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Doer.DoConfiguration((FirstRunGlobalData)e.Argument);
            _importedApplications = Doer.ImportedApplicationsCount;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar.Visible = false;
            // On failure Back stays enabled, so the selections can be changed and the page run
            // again.
            if (e.Error != null)
            {
                lblStatus.Text = "The modules could not be configured.";
                Host.SetButtonStates(ButtonConfiguration.BackNONextCancel);
                Host.ShowError(e.Error.Message, e.Error.ToString());
                return;
            }

            lblStatus.Text = "The modules have been configured. Click Finish to close the wizard.";
            foreach (ConfigAction action in Doer.GetActionsToPerform())
                lstActions.Items.Add(Describe(action));
            foreach (ConfigAction action in Doer.GetBlockedActions())
                lstActions.Items.Add("Kept because a solution needs it: " + Describe(action));
            // The re-analysis hint appears only when applications were imported and at least one
            // module was changed.
            if (_importedApplications > 0 && Doer.ModifiedModuleTitles.Count > 0)
                lstActions.Items.Add("Analyze your applications again for these modules: " + String.Join(", ", Doer.ModifiedModuleTitles.ToArray()));
            Host.SetButtonStates(ButtonConfiguration.BackFinishCancel);
        }

        /// <summary>
        /// The line of the list saying what a configuration action does
        /// </summary>
        internal static string Describe(ConfigAction action)
        {
            string onOff = action.Action == Action.On ? "on" : "off";
            switch (action.Type)
            {
                case ActionType.ModuleOnOff:
                    return String.Format("Turn module {0} {1}", action.Value, onOff);
                case ActionType.RuleGroupOnOff:
                    return String.Format("Turn algorithm group {0} {1}", action.Value, onOff);
                case ActionType.RAGChange:
                    return String.Format("Set the RAG of algorithm {0} to {1}", action.Value, action.Setting);
                case ActionType.PreImageChange:
                    return String.Format("Set the prior image of module {0} to {1}", action.Value, action.Setting);
                case ActionType.ImageChange:
                    return String.Format("Set the image of module {0} to {1}", action.Value, action.Setting);
                // Any other action type is described as a single algorithm turned on or off.
                default:
                    return String.Format("Turn algorithm {0} {1}", action.Value, onOff);
            }
        }

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lstActions = new System.Windows.Forms.ListBox();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(20, 15);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(460, 18);
            this.lblStatus.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(20, 38);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(460, 16);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // lstActions
            // 
            this.lstActions.HorizontalScrollbar = true;
            this.lstActions.Location = new System.Drawing.Point(20, 62);
            this.lstActions.Name = "lstActions";
            this.lstActions.Size = new System.Drawing.Size(460, 225);
            this.lstActions.TabIndex = 2;
            // 
            // worker
            // 
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // FirstRunProgress
            // 
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lstActions);
            this.Name = "FirstRunProgress";
            this.ResumeLayout(false);
        }
    }
}
