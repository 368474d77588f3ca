using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using ZenraDex.Interfaces;
using ZenraDex.Properties;

namespace ZenraDex.Pages
{
    /// <summary>
    /// The first page: one option per scenario (configure the server, upgrade its license, manage its licenses).
    /// Choosing an option shows its pages in the side panel; where an installation is configured already, the
    /// user may switch between changing it and configuring anew.
    /// </summary>
    public class WelcomePage : WizardPageBase<ConfigurationData>, IOption
    {
        private const string PAGE_NAME = "Welcome";

        private bool _isExistingInstallation;
        /// <summary>
        /// This stays as given at construction, while _isExistingInstallation flips with the switch
        /// link. The link is visible only when an installation exists.
        /// </summary>
        private readonly bool _hasExistingInstallation;
        private readonly bool _isUpgrade;

        public event UpdateSidePanelEventHandler UpdateSidePanelEvent;
        public event UpdateInstallationModeEventHandler UpdateInstallationModeEvent;

        public WelcomePage(bool isExistingInstallation, bool isUpgrade)
            : base(PAGE_NAME, "Welcome to the BriveTor Configuration Wizard", Resources.strWelcomePageNeedHelp, UIHelper.HelpMapping.WelcomePage)
        {
            InitializeComponent();
            _isUpgrade = isUpgrade;
            _hasExistingInstallation = isExistingInstallation;
            lnkSwitch.Visible = isExistingInstallation;
            // Set through the property so that the radio, label and link texts match the mode from
            // the start.
            IsExistingInstallation = isExistingInstallation;
        }

        /// <summary>
        /// Changing the mode only rewords the texts and decides which path Option returns. The
        /// checked button stays as it is.
        /// </summary>
        public bool IsExistingInstallation
        {
            get { return _isExistingInstallation; }
            set
            {
                _isExistingInstallation = value;
                rdoConfigure.Text = value ? Resources.strWelcomePageReconfigInstallation : Resources.strWelcomePageConfigNewInstall;
                lblConfigure.Text = value ? Resources.strWelcomePageReconfigInstallLabel : Resources.strWelcomePageConfigNewInstallLabel;
                lnkSwitch.Text = value ? Resources.strWelcomePageSwitchToNew : Resources.strWelcomePageSwitchToUpgrade;
            }
        }

        /// <summary>
        /// The path of the choice, whose pages the side panel names: a new installation's web server, or an existing
        /// one's configuration (UPDATE, which the controller reruns); the upgrade of a database with its license;
        /// a new installation's license activation, or an existing one's license management.
        /// </summary>
        public CONFIG_WIZARD_OPTION Option
        {
            // Upgrade takes precedence over licenses, which takes precedence over configure. For
            // example, with licenses checked, an existing installation gives MANAGE_LICENSES and a
            // new one gives ACTIVATE.
            get
            {
                if (rdoUpgrade.Checked)
                {
                    return CONFIG_WIZARD_OPTION.UPGRADE_LICENSE_DB;
                }
                if (rdoLicenses.Checked)
                {
                    return _isExistingInstallation ? CONFIG_WIZARD_OPTION.MANAGE_LICENSES : CONFIG_WIZARD_OPTION.ACTIVATE;
                }
                return _isExistingInstallation ? CONFIG_WIZARD_OPTION.UPDATE : CONFIG_WIZARD_OPTION.WEB_SERVER;
            }
            // Every value other than UPGRADE_LICENSE_DB, MANAGE_LICENSES and ACTIVATE checks
            // rdoConfigure. UPDATE and WEB_SERVER both land there, and the getter then picks
            // between them by the mode.
            set
            {
                rdoUpgrade.Checked = value == CONFIG_WIZARD_OPTION.UPGRADE_LICENSE_DB;
                rdoLicenses.Checked = value == CONFIG_WIZARD_OPTION.MANAGE_LICENSES || value == CONFIG_WIZARD_OPTION.ACTIVATE;
                rdoConfigure.Checked = !rdoUpgrade.Checked && !rdoLicenses.Checked;
            }
        }

        public override void Activate()
        {
            base.Activate();

            // A choice stored earlier under this page's name is restored on return. Only when none
            // is stored does an upgrade run preselect the upgrade option. DataDoer must be a
            // ConfigurationDataDoer; any other type gives null from the cast and the call then
            // throws.
            PageOption pageOption = (this.DataDoer as ConfigurationDataDoer).GetPageOption(PAGE_NAME);
            if (pageOption != null)
            {
                this.Option = pageOption.Option;
            }
            else if (_isUpgrade)
            {
                this.Option = CONFIG_WIZARD_OPTION.UPGRADE_LICENSE_DB;
            }
            // Raised on every activation, even with no change, so the side panel always matches
            // the checked option.
            RaiseUpdateSidePanelEvent();
        }

        private void RaiseUpdateSidePanelEvent()
        {
            if (UpdateSidePanelEvent != null)
            {
                // the side panel's paths are named after the choice
                CONFIG_WIZARD_OPTION choice = rdoUpgrade.Checked ? CONFIG_WIZARD_OPTION.UPGRADE_LICENSE
                    : rdoLicenses.Checked ? CONFIG_WIZARD_OPTION.MANAGE_LICENSES : CONFIG_WIZARD_OPTION.WEB_SERVER;
                // The panel gets UPGRADE_LICENSE, MANAGE_LICENSES or WEB_SERVER whatever the mode.
                // These differ from the values Option returns, for example UPGRADE_LICENSE_DB,
                // ACTIVATE or UPDATE.
                UpdateSidePanelEvent(this, new UpdateSidePanelEventArgs(choice));
            }
        }

        private void rdoOption_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking a button also fires CheckedChanged, so only the newly checked one raises,
            // giving one event per change. No event is raised while the page has no Host.
            if (((RadioButton)sender).Checked && Host != null)
            {
                RaiseUpdateSidePanelEvent();
            }
        }

        private void lnkSwitch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_hasExistingInstallation && UpdateInstallationModeEvent != null)
            {
                // Asks for the opposite mode. This page does not change its own mode here; only a
                // handler of the event can.
                UpdateInstallationModeEvent(this, new UpdateInstallationModeEventArgs(!_isExistingInstallation));
            }
        }

        private System.Windows.Forms.Label lblIntro;
        private System.Windows.Forms.RadioButton rdoConfigure;
        private System.Windows.Forms.Label lblConfigure;
        private System.Windows.Forms.RadioButton rdoUpgrade;
        private System.Windows.Forms.RadioButton rdoLicenses;
        private System.Windows.Forms.LinkLabel lnkSwitch;

        private void InitializeComponent()
        {
            this.lblIntro = new System.Windows.Forms.Label();
            this.rdoConfigure = new System.Windows.Forms.RadioButton();
            this.lblConfigure = new System.Windows.Forms.Label();
            this.rdoUpgrade = new System.Windows.Forms.RadioButton();
            this.rdoLicenses = new System.Windows.Forms.RadioButton();
            this.lnkSwitch = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.Location = new System.Drawing.Point(10, 10);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(460, 40);
            this.lblIntro.Text = Resources.strWelcomePageWhatDo;
            // 
            // rdoConfigure
            // 
            this.rdoConfigure.Checked = true;
            this.rdoConfigure.Location = new System.Drawing.Point(20, 60);
            this.rdoConfigure.Name = "rdoConfigure";
            this.rdoConfigure.Size = new System.Drawing.Size(450, 24);
            this.rdoConfigure.TabIndex = 0;
            this.rdoConfigure.TabStop = true;
            this.rdoConfigure.CheckedChanged += new System.EventHandler(this.rdoOption_CheckedChanged);
            // 
            // lblConfigure
            // 
            this.lblConfigure.Location = new System.Drawing.Point(38, 84);
            this.lblConfigure.Name = "lblConfigure";
            this.lblConfigure.Size = new System.Drawing.Size(432, 30);
            // 
            // rdoUpgrade
            // 
            this.rdoUpgrade.Location = new System.Drawing.Point(20, 120);
            this.rdoUpgrade.Name = "rdoUpgrade";
            this.rdoUpgrade.Size = new System.Drawing.Size(450, 24);
            this.rdoUpgrade.TabIndex = 1;
            this.rdoUpgrade.Text = "Upgrade the license of a BriveTor database";
            this.rdoUpgrade.CheckedChanged += new System.EventHandler(this.rdoOption_CheckedChanged);
            // 
            // rdoLicenses
            // 
            this.rdoLicenses.Location = new System.Drawing.Point(20, 150);
            this.rdoLicenses.Name = "rdoLicenses";
            this.rdoLicenses.Size = new System.Drawing.Size(450, 24);
            this.rdoLicenses.TabIndex = 2;
            this.rdoLicenses.Text = "Manage the licenses of a BriveTor database";
            this.rdoLicenses.CheckedChanged += new System.EventHandler(this.rdoOption_CheckedChanged);
            // 
            // lnkSwitch
            // 
            this.lnkSwitch.Location = new System.Drawing.Point(20, 200);
            this.lnkSwitch.Name = "lnkSwitch";
            this.lnkSwitch.Size = new System.Drawing.Size(450, 20);
            this.lnkSwitch.TabIndex = 3;
            this.lnkSwitch.TabStop = true;
            this.lnkSwitch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSwitch_LinkClicked);
            // 
            // WelcomePage
            // 
            this.Controls.Add(this.lblIntro);
            this.Controls.Add(this.rdoConfigure);
            this.Controls.Add(this.lblConfigure);
            this.Controls.Add(this.rdoUpgrade);
            this.Controls.Add(this.rdoLicenses);
            this.Controls.Add(this.lnkSwitch);
            this.Name = "WelcomePage";
            this.ResumeLayout(false);
        }
    }
}
