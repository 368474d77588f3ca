using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Shows the search of dropped folders for files to import and the paths that could not be read.
    /// Closes with OK when the search is done (or, if paths could not be read, when the user has seen them).
    /// </summary>
    internal class FolderImportDialog : Form
    {
        public event EventHandler OnUserClosingForm;

        private Label lblDirectory;
        private Label lblCounts;
        private ListBox lstLog;
        private Button btnOK;
        private Button btnCancel;

        public FolderImportDialog()
        {
            InitializeComponent();
        }

        public BrowseProgress Progress
        {
            set
            {
                if (value.SearchDone)
                {
                    lblDirectory.Text = "Search done.";
                    btnOK.Enabled = true;
                    // With nothing logged the dialog closes itself as OK. Otherwise it stays open
                    // until the user has read the log and pressed OK.
                    if (lstLog.Items.Count == 0)
                        DialogResult = DialogResult.OK;
                    return;
                }
                lblDirectory.Text = value.CurrenDirectory;
                lblCounts.Text = string.Format("Folders searched: {0}  Files found: {1}", value.DirsCount, value.FilesCount);
            }
        }

        public void AddLogEntries(List<ErrorEntry> entries)
        {
            foreach (ErrorEntry entry in entries)
                lstLog.Items.Add(entry);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Every close other than OK (Cancel, Escape, the close box) raises OnUserClosingForm.
            // Closing as OK raises nothing.
            if (DialogResult != DialogResult.OK && OnUserClosingForm != null)
                OnUserClosingForm(this, EventArgs.Empty);
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            this.lblDirectory = new Label();
            this.lblCounts = new Label();
            this.lstLog = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblDirectory.AutoEllipsis = true;
            this.lblDirectory.Location = new Point(12, 12);
            this.lblDirectory.Size = new Size(460, 20);

            this.lblCounts.Location = new Point(12, 36);
            this.lblCounts.Size = new Size(460, 20);

            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.Location = new Point(12, 60);
            this.lstLog.Size = new Size(460, 160);

            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new Point(316, 228);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(397, 228);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(484, 262);
            this.Controls.Add(this.lblDirectory);
            this.Controls.Add(this.lblCounts);
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Searching folders";
            this.ResumeLayout(false);
        }
    }
}
