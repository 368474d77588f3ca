using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Shows the log of an import; the user's close only hides it so that it can be shown again.
    /// </summary>
    internal class LogViewForm : Form
    {
        public event EventHandler OnFormClosingByUser;

        private TextBox txtLog;

        public LogViewForm()
        {
            InitializeComponent();
        }

        public string LogText
        {
            get { return txtLog.Text; }
            set
            {
                txtLog.Text = value;
                // Move the caret to the end and scroll there so the newest lines stay in view.
                txtLog.SelectionStart = txtLog.TextLength;
                txtLog.ScrollToCaret();
            }
        }

        /// <summary>
        /// Only a user close is cancelled and reported; closes for other reasons, such as
        /// application exit, go through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                if (OnFormClosingByUser != null)
                    OnFormClosingByUser(this, EventArgs.Empty);
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            this.txtLog = new TextBox();
            this.SuspendLayout();

            this.txtLog.Dock = DockStyle.Fill;
            this.txtLog.Font = new Font(FontFamily.GenericMonospace, 8.25F);
            this.txtLog.Multiline = true;
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = ScrollBars.Both;
            this.txtLog.WordWrap = false;

            this.ClientSize = new Size(600, 400);
            this.Controls.Add(this.txtLog);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Log";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
