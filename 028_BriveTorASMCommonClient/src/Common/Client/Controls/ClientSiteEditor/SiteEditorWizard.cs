using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    /// <summary>
    /// Adds a site to the client's site list, or edits one: its name, the url of its web site and the
    /// database (asked of the web site) the client logs in to.
    /// </summary>
    public class SiteEditorWizard : Form, ISiteEditorWizard
    {
        /// <param name="siteList">the sites of the client</param>
        /// <param name="index">the site to edit, -1 for a new one</param>
        /// <param name="title">title of the window</param>
        public SiteEditorWizard(ClientSiteList siteList, int index, string title)
        {
            InitializeComponent();
            Text = title;
            SiteList = siteList;
            EditedSiteIsNewSite = index < 0;
            EditedSite = new ClientSite();
            if (EditedSiteIsNewSite)
            {
                EditedSite.Name = "LanroNia";
                EditedSite.Url = WebServicesOptions.DefaultUrl;
                EditedSite.WebServerType = ClientSite.WebServerTypeEnum.IIS;
            }
            else
            {
                EditedSiteOriginal = siteList.Sites[index];
                EditedSite.Name = EditedSiteOriginal.Name;
                EditedSite.Description = EditedSiteOriginal.Description;
                EditedSite.Url = EditedSiteOriginal.Url;
                EditedSite.DatabaseIdentifier = EditedSiteOriginal.DatabaseIdentifier;
                EditedSite.AWSPath = EditedSiteOriginal.AWSPath;
                EditedSite.WebServerType = EditedSiteOriginal.WebServerType;
            }
            txtName.Text = EditedSite.Name;
            txtUrl.Text = EditedSite.Url;
            cbDatabase.Text = EditedSite.DatabaseIdentifier;
        }

        #region ISiteEditorWizard Members

        public ClientSiteList SiteList { get; private set; }

        public ClientSite EditedSite { get; set; }

        public ClientSite EditedSiteOriginal { get; set; }

        public bool EditedSiteIsNewSite { get; set; }

        public string[] LastEnumeratedDatabases { get; set; }

        #endregion

        private void btnDatabases_Click(object sender, EventArgs e)
        {
            lblError.Text = "";
            Cursor = Cursors.WaitCursor;
            try
            {
                string url = txtUrl.Text.Trim();
                if (!url.EndsWith("/"))
                    url += "/";
                WebServices.ASMConfig asm = new WebServices.ASMConfig();
                asm.Url = url + "ASMConfig.asmx";
                LastEnumeratedDatabases = asm.GetDBIdentifiers();
                cbDatabase.Items.Clear();
                cbDatabase.Items.AddRange(LastEnumeratedDatabases);
                if (LastEnumeratedDatabases.Length == 0)
                    lblError.Text = "No databases have been configured for that server.";
                else
                    cbDatabase.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                lblError.Text = "Failed to retrieve the list of available databases from the server due to error: " + ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == "" || txtUrl.Text.Trim() == "" || cbDatabase.Text.Trim() == "")
            {
                lblError.Text = "Please give the site a name, the url of its web site and its database.";
                return;
            }
            EditedSite.Name = txtName.Text.Trim();
            EditedSite.Url = txtUrl.Text.Trim();
            EditedSite.DatabaseIdentifier = cbDatabase.Text.Trim();
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private Label lblName;
        private TextBox txtName;
        private Label lblUrl;
        private TextBox txtUrl;
        private Label lblDatabase;
        private ComboBox cbDatabase;
        private Button btnDatabases;
        private Label lblError;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            lblName = new Label();
            txtName = new TextBox();
            lblUrl = new Label();
            txtUrl = new TextBox();
            lblDatabase = new Label();
            cbDatabase = new ComboBox();
            btnDatabases = new Button();
            lblError = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblName
            // 
            lblName.Location = new Point(12, 15);
            lblName.Size = new Size(90, 16);
            lblName.Text = "Site name";
            // 
            // txtName
            // 
            txtName.Location = new Point(110, 12);
            txtName.Size = new Size(330, 20);
            // 
            // lblUrl
            // 
            lblUrl.Location = new Point(12, 45);
            lblUrl.Size = new Size(90, 16);
            lblUrl.Text = "Server Url";
            // 
            // txtUrl
            // 
            txtUrl.Location = new Point(110, 42);
            txtUrl.Size = new Size(330, 20);
            // 
            // lblDatabase
            // 
            lblDatabase.Location = new Point(12, 75);
            lblDatabase.Size = new Size(90, 16);
            lblDatabase.Text = "Database";
            // 
            // cbDatabase
            // 
            cbDatabase.Location = new Point(110, 72);
            cbDatabase.Size = new Size(230, 21);
            // 
            // btnDatabases
            // 
            btnDatabases.Location = new Point(345, 71);
            btnDatabases.Size = new Size(95, 23);
            btnDatabases.Text = "Find databases";
            btnDatabases.Click += btnDatabases_Click;
            // 
            // lblError
            // 
            lblError.ForeColor = Color.DarkRed;
            lblError.Location = new Point(12, 105);
            lblError.Size = new Size(428, 45);
            // 
            // btnOK
            // 
            btnOK.Location = new Point(284, 158);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(365, 158);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            // 
            // SiteEditorWizard
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(452, 193);
            Controls.AddRange(new Control[] { lblName, txtName, lblUrl, txtUrl, lblDatabase, cbDatabase, btnDatabases, lblError, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SiteEditorWizard";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
