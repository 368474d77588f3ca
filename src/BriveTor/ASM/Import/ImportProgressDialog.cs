using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Shows how many of the dropped files have been added to the import grids; closing it cancels the adding.
    /// </summary>
    internal class ImportProgressDialog : Form
    {
        public event EventHandler OnUserClosingForm;

        private Label lblCurrent;
        private Label lblTimeLeft;
        private ProgressBar progressBar;

        public ImportProgressDialog()
        {
            InitializeComponent();
        }

        public ImportProgress Progress
        {
            set
            {
                // Maximum is kept at least 1 so a total of 0 still gives a valid bar. Value is
                // clamped to it, so 7 of 5 shows a full bar.
                progressBar.Maximum = Math.Max(value.TotalApps, 1);
                progressBar.Value = Math.Min(value.CurrentApps, progressBar.Maximum);
                lblCurrent.Text = string.Format("Adding {0} ({1} of {2})", value.CurrentAppName, value.CurrentApps, value.TotalApps);
                // "hh" is the hours part only; whole days are not shown, so 1 day 2 hours reads
                // 02:00:00.
                lblTimeLeft.Text = value.TimeLeft.HasValue ? "Time left: " + value.TimeLeft.Value.ToString(@"hh\:mm\:ss") : string.Empty;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user raises OnUserClosingForm; a close from code or from
            // shutdown does not.
            if (e.CloseReason == CloseReason.UserClosing && OnUserClosingForm != null)
                OnUserClosingForm(this, EventArgs.Empty);
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            this.lblCurrent = new Label();
            this.lblTimeLeft = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();

            this.lblCurrent.AutoEllipsis = true;
            this.lblCurrent.Location = new Point(12, 12);
            this.lblCurrent.Size = new Size(360, 20);

            this.progressBar.Location = new Point(12, 36);
            this.progressBar.Size = new Size(360, 20);

            this.lblTimeLeft.Location = new Point(12, 62);
            this.lblTimeLeft.Size = new Size(360, 20);

            this.ClientSize = new Size(384, 92);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblTimeLeft);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Importing files";
            this.ResumeLayout(false);
        }
    }
}
