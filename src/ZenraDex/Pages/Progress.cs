using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using ZenraDex.Properties;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Shows the configuration running: each step the data doers report, counted against their number of tasks,
    /// and at the end the summary or the error.
    /// </summary>
    public class Progress : WizardPageBase<ConfigurationData>
    {
        private const string PAGE_NAME = "Progress";

        public Progress()
            : base(PAGE_NAME, Resources.strProgressPageTitle, "Need help?", UIHelper.HelpMapping.Progress)
        {
            InitializeComponent();
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.Cancel; }
        }

        /// <summary>
        /// The number of steps the run reports
        /// </summary>
        public int NumberOfTasks
        {
            set
            {
                // The maximum is clamped to at least 1 so a count of zero or less still gives a
                // valid range.
                progressBar.Maximum = Math.Max(value, 1);
                progressBar.Value = 0;
            }
        }

        public override void Activate()
        {
            base.Activate();

            // Only the log is cleared here; NumberOfTasks resets the bar.
            txtLog.Clear();
        }

        /// <summary>
        /// Adds a step (or the summary) to the log and moves the progress on
        /// </summary>
        public void UpdateControl(string update)
        {
            if (InvokeRequired)
            {
                // The update is posted to the UI thread without waiting for it.
                BeginInvoke(new Action<string>(UpdateControl), update);
                return;
            }
            // An empty or null update still moves the bar on.
            if (!string.IsNullOrEmpty(update))
            {
                txtLog.AppendText(update + Environment.NewLine);
            }
            // Updates beyond the maximum are ignored, since a Value above Maximum would throw.
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.Value++;
            }
        }

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TextBox txtLog;

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(10, 10);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(460, 20);
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(10, 40);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(460, 240);
            this.txtLog.TabIndex = 0;
            // 
            // Progress
            // 
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.txtLog);
            this.Name = "Progress";
            this.ResumeLayout(false);
        }
    }
}
