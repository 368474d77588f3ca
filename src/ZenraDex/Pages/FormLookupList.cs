using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenraDex.Pages
{
    /// <summary>
    /// What the wizard's look-up dialogs share (FormADUsers, FormFindSQLInstances): once shown, the look-up runs in
    /// the background while the status says so; then the list holds what it found and the status says what that is, or
    /// why nothing could be listed. OK and Cancel close the dialog.
    /// </summary>
    public abstract class FormLookupList : Form
    {
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        // failure: the start of the status when the look-up failed (the error's message follows)
        protected FormLookupList(string title, string looking, string failure)
        {
            InitializeComponent();
            this.Name = GetType().Name;
            this.Text = title;
            this.lblStatus.Text = looking;
            // LookUp runs on the worker thread and must not touch controls. Its return value
            // reaches the completed handler through e.Result.
            _worker.DoWork += (sender, e) => e.Result = LookUp();
            // RunWorkerCompleted is raised on the UI thread, so List may fill lstItems here. An
            // exception from LookUp arrives as e.Error, and List is then not called.
            _worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    lblStatus.Text = failure + e.Error.Message;
                    return;
                }
                lblStatus.Text = List(e.Result);
            };
            // The look-up starts on Shown, not in the constructor, so the dialog and its "looking"
            // status are visible while it runs.
            Shown += (sender, e) => _worker.RunWorkerAsync();
        }

        /// <summary>
        /// The look-up, on the worker's thread
        /// </summary>
        protected abstract object LookUp();

        /// <summary>
        /// Fills lstItems with what the look-up found; returns the status that says what it is
        /// </summary>
        protected abstract string List(object found);

        private System.Windows.Forms.Label lblStatus;
        protected System.Windows.Forms.ListBox lstItems;
        protected System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstItems = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(10, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(360, 30);
            // 
            // lstItems
            // 
            this.lstItems.Location = new System.Drawing.Point(10, 45);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(360, 160);
            this.lstItems.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(214, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 215);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FormLookupList
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 248);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
