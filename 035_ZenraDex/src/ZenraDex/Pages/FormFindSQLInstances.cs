using System;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Windows.Forms;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Looks for the SQL Server instances on the network (SQL Browser) and lists them; OK returns them
    /// in SQLInstances (server name, instance name, ...).
    /// </summary>
    public class FormFindSQLInstances : Form
    {
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public FormFindSQLInstances()
        {
            InitializeComponent();
            _worker.DoWork += (sender, e) => e.Result = SqlDataSourceEnumerator.Instance.GetDataSources();
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            Shown += (sender, e) => _worker.RunWorkerAsync();
        }

        /// <summary>
        /// The instances found
        /// </summary>
        public DataTable SQLInstances { get; private set; }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                lblStatus.Text = "The SQL Server instances could not be listed: " + e.Error.Message;
                return;
            }
            SQLInstances = (DataTable)e.Result;
            foreach (DataRow row in SQLInstances.Rows)
            {
                lstInstances.Items.Add(DBNull.Value == row[1] ? row[0] : row[0] + "\\" + row[1]);
            }
            lblStatus.Text = string.Format("{0} SQL Server instance(s) found", SQLInstances.Rows.Count);
            btnOK.Enabled = true;
        }

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ListBox lstInstances;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstInstances = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(10, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(360, 30);
            this.lblStatus.Text = "Looking for SQL Server instances...";
            // 
            // lstInstances
            // 
            this.lstInstances.Location = new System.Drawing.Point(10, 45);
            this.lstInstances.Name = "lstInstances";
            this.lstInstances.Size = new System.Drawing.Size(360, 160);
            this.lstInstances.TabIndex = 0;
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
            // FormFindSQLInstances
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 248);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lstInstances);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFindSQLInstances";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find SQL Server instances";
            this.ResumeLayout(false);
        }
    }
}
