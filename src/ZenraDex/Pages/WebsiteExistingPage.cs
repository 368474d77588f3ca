using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.SystemCheck;
using ZenraDex.DataClasses;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Chooses the web site BriveTor runs on: the one this server is configured with, or (when a new one may be
    /// made) a new one, named on the next page. With a single choice the wizard passes over the page.
    /// </summary>
    public class WebsiteExistingPage : WizardPageBase<ConfigurationData>, ISelection
    {
        private const string PAGE_NAME = "Web site";
        private const string NewWebsite = "Create a new web site";

        private readonly bool _allowNew;
        private List<string> _sites;

        public WebsiteExistingPage(bool allowNew)
            : base(PAGE_NAME, "Which web site do you want BriveTor to use?", "Need help?", UIHelper.HelpMapping.WebServerPage)
        {
            _allowNew = allowNew;
            InitializeComponent();
        }

        /// <summary>
        /// The web sites to choose from: the configured one (its base url) and the new one
        /// </summary>
        public int Count
        {
            // Reading Count builds the list on first use, which reads the server configuration.
            get { return Sites.Count; }
        }

        /// <summary>
        /// The list is built once and then cached, so Count and Activate see the same entries and
        /// IIS is read only once. The configured url comes first when it can be read; a read
        /// failure is logged and counts as no configured site. The new-site entry is added when
        /// allowed, or when nothing else was found, so the list is never empty.
        /// </summary>
        private List<string> Sites
        {
            get
            {
                if (_sites == null)
                {
                    _sites = new List<string>();
                    try
                    {
                        IIS.InitServerConfig(IIS.WebsiteDirectory);
                        string url = Singleton<ServerConfiguration>.Instance.ReportsBaseUrl;
                        if (!string.IsNullOrEmpty(url))
                        {
                            _sites.Add(url);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Exception("The configured web site could not be read", e);
                    }
                    if (_allowNew || _sites.Count == 0)
                    {
                        _sites.Add(NewWebsite);
                    }
                }
                return _sites;
            }
        }

        public override void Activate()
        {
            base.Activate();

            // The list box is filled only once, so on return the user's selection stays.
            if (lstSites.Items.Count == 0)
            {
                lstSites.Items.AddRange(Sites.ToArray());
                // Index 0 always exists, because Sites never returns an empty list.
                lstSites.SelectedIndex = 0;
            }
        }

        public override bool OnNext()
        {
            string site = (string)lstSites.SelectedItem;
            if (site == null)
            {
                return false;
            }
            // The new-site entry stores nothing here; the website data is set on the page that
            // names the new site.
            if (site != NewWebsite)
            {
                int port;
                // A port that does not parse leaves port at 0, since TryParse sets its out value
                // to 0 on failure.
                int.TryParse(IIS.GetPortFromBaseUrl(site), out port);
                Data.Website.ServerURL = site;
                Data.Website.WebsiteName = IIS.GetVirtualDirFromBaseUrl(site);
                Data.Website.WebsitePort = port;
                Data.Website.ServerType = IIS.GetServerTypeFromBaseUrl(site);
            }
            return true;
        }

        private System.Windows.Forms.ListBox lstSites;

        private void InitializeComponent()
        {
            this.lstSites = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstSites
            // 
            this.lstSites.Location = new System.Drawing.Point(10, 10);
            this.lstSites.Name = "lstSites";
            this.lstSites.Size = new System.Drawing.Size(460, 120);
            this.lstSites.TabIndex = 0;
            // 
            // WebsiteExistingPage
            // 
            this.Controls.Add(this.lstSites);
            this.Name = "WebsiteExistingPage";
            this.ResumeLayout(false);
        }
    }
}
