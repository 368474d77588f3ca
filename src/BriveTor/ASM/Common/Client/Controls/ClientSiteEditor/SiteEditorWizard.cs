using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    /// <summary>
    /// Adds a site to the client's site list, or edits one: first the url of its web site and its web server
    /// (WebsiteUrlPage, which asks the web site for its databases), then the site's name and the database the client
    /// logs in to.
    /// </summary>
    public class SiteEditorWizard : Form, ISiteEditorWizard, IWizardParent, IHasMoreWizardSteps
    {
        private readonly WebsiteUrlPage _urlPage;
        private readonly ConfigSettings _configSettings = new ConfigSettings();
        private bool _onUrlPage = true;

        /// <param name="siteList">the sites of the client</param>
        /// <param name="index">the site to edit, -1 for a new one</param>
        /// <param name="title">title of the window</param>
        public SiteEditorWizard(ClientSiteList siteList, int index, string title)
        {
            InitializeComponent();
            Text = title;
            SiteList = siteList;
            // Any negative index means a new site; otherwise index must lie within siteList.Sites.
            EditedSiteIsNewSite = index < 0;
            // The wizard edits a copy; the site in SiteList is not changed here.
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
            cbDatabase.Text = EditedSite.DatabaseIdentifier;

            // the url page reads the edited site when it is placed on the wizard
            _urlPage = new WebsiteUrlPage(this) { WizardParentControl = this, Location = new Point(0, 0) };
            Controls.Add(_urlPage);
            // This may call TriggerNext, which uses _urlPage, so the field is assigned first.
            _urlPage.FeatureEntryPoint();
        }

        #region ISiteEditorWizard Members

        public ClientSiteList SiteList { get; private set; }

        public ClientSite EditedSite { get; set; }

        public ClientSite EditedSiteOriginal { get; set; }

        public bool EditedSiteIsNewSite { get; set; }

        public string[] LastEnumeratedDatabases { get; set; }

        #endregion

        #region IWizardParent Members

        public ConfigSettings ConfigSettings
        {
            get { return _configSettings; }
        }

        public bool IsEvalInstall
        {
            // Always false, so the url page is never skipped as an evaluation install.
            get { return false; }
        }

        #endregion

        public void TriggerNext()
        {
            btnNext_Click(this, EventArgs.Empty);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (_onUrlPage)
            {
                // Next fills LastEnumeratedDatabases; on cancel, error or no databases it returns
                // false and the url page stays.
                if (!_urlPage.Next())
                    return;
                cbDatabase.Items.Clear();
                cbDatabase.Items.AddRange(LastEnumeratedDatabases);
                // The site's database is kept if the server still lists it, else the first is
                // picked; Next never lets an empty list through.
                if (cbDatabase.Text == "" || Array.IndexOf(LastEnumeratedDatabases, cbDatabase.Text) < 0)
                    cbDatabase.SelectedIndex = 0;
                ShowUrlPage(false);
                return;
            }

            // Both are required; whitespace alone counts as empty.
            if (txtName.Text.Trim() == "" || cbDatabase.Text.Trim() == "")
            {
                lblError.Text = "Please give the site a name and choose its database.";
                return;
            }
            EditedSite.Name = txtName.Text.Trim();
            EditedSite.DatabaseIdentifier = cbDatabase.Text.Trim();
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (_urlPage.Previous())
                ShowUrlPage(true);
        }

        /// <summary>
        /// Back works only on the second step, where Next becomes OK.
        /// </summary>
        private void ShowUrlPage(bool show)
        {
            _onUrlPage = show;
            _urlPage.Visible = show;
            pnlSite.Visible = !show;
            btnBack.Enabled = !show;
            btnNext.Text = show ? "Next" : "OK";
            lblError.Text = "";
        }

        #region Windows Form Designer generated code

        private Panel pnlSite;
        private Label lblName;
        private TextBox txtName;
        private Label lblDatabase;
        private ComboBox cbDatabase;
        private Label lblError;
        private Button btnBack;
        private Button btnNext;
        private Button btnCancel;

        private void InitializeComponent()
        {
            pnlSite = new Panel();
            lblName = new Label();
            txtName = new TextBox();
            lblDatabase = new Label();
            cbDatabase = new ComboBox();
            lblError = new Label();
            btnBack = new Button();
            btnNext = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // pnlSite
            // 
            pnlSite.BackColor = Color.White;
            pnlSite.Location = new Point(0, 0);
            pnlSite.Size = new Size(606, 410);
            pnlSite.Visible = false;
            pnlSite.Controls.AddRange(new Control[] { lblName, txtName, lblDatabase, cbDatabase, lblError });
            // 
            // lblName
            // 
            lblName.Location = new Point(28, 17);
            lblName.Size = new Size(90, 16);
            lblName.Text = "Site name";
            // 
            // txtName
            // 
            txtName.Location = new Point(126, 14);
            txtName.Size = new Size(436, 20);
            // 
            // lblDatabase
            // 
            lblDatabase.Location = new Point(28, 47);
            lblDatabase.Size = new Size(90, 16);
            lblDatabase.Text = "Database";
            // 
            // cbDatabase
            // 
            cbDatabase.Location = new Point(126, 44);
            cbDatabase.Size = new Size(436, 21);
            // 
            // lblError
            // 
            lblError.ForeColor = Color.DarkRed;
            lblError.Location = new Point(28, 80);
            lblError.Size = new Size(534, 45);
            // 
            // btnBack
            // 
            btnBack.Enabled = false;
            btnBack.Location = new Point(357, 418);
            btnBack.Size = new Size(75, 23);
            btnBack.Text = "Back";
            btnBack.Click += btnBack_Click;
            // 
            // btnNext
            // 
            btnNext.Location = new Point(438, 418);
            btnNext.Size = new Size(75, 23);
            btnNext.Text = "Next";
            btnNext.Click += btnNext_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(519, 418);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            // 
            // SiteEditorWizard
            // 
            AcceptButton = btnNext;
            CancelButton = btnCancel;
            ClientSize = new Size(606, 450);
            Controls.AddRange(new Control[] { pnlSite, btnBack, btnNext, btnCancel });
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
