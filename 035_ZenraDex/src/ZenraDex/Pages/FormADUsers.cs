using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows.Forms;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Lists the user accounts of this machine's Active Directory domain; OK returns the chosen one
    /// (SelectedDomain, SelectedUser).
    /// </summary>
    public class FormADUsers : Form
    {
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public FormADUsers()
        {
            InitializeComponent();
            SelectedDomain = Environment.UserDomainName;
            _worker.DoWork += worker_DoWork;
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            Shown += (sender, e) => _worker.RunWorkerAsync();
        }

        public string SelectedDomain { get; private set; }

        public string SelectedUser
        {
            get { return (string)lstUsers.SelectedItem; }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            using (DirectorySearcher searcher = new DirectorySearcher("(&(objectCategory=person)(objectClass=user))"))
            {
                searcher.PropertiesToLoad.Add("samAccountName");
                searcher.Sort = new SortOption("samAccountName", SortDirection.Ascending);
                var users = new System.Collections.Generic.List<string>();
                foreach (SearchResult result in searcher.FindAll())
                {
                    users.Add((string)result.Properties["samAccountName"][0]);
                }
                e.Result = users;
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                lblStatus.Text = "The domain's users could not be listed: " + e.Error.Message;
                return;
            }
            foreach (string user in (System.Collections.Generic.List<string>)e.Result)
            {
                lstUsers.Items.Add(user);
            }
            lblStatus.Text = string.Format("Users of the domain {0}:", SelectedDomain);
        }

        private void lstUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = lstUsers.SelectedItem != null;
        }

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ListBox lstUsers;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstUsers = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(10, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(360, 30);
            this.lblStatus.Text = "Looking for the domain's users...";
            // 
            // lstUsers
            // 
            this.lstUsers.Location = new System.Drawing.Point(10, 45);
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.Size = new System.Drawing.Size(360, 160);
            this.lstUsers.TabIndex = 0;
            this.lstUsers.SelectedIndexChanged += new System.EventHandler(this.lstUsers_SelectedIndexChanged);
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
            // FormADUsers
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 248);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lstUsers);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormADUsers";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose a domain user";
            this.ResumeLayout(false);
        }
    }
}
