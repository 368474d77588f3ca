using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using ZenraDex.Interfaces;

namespace ZenraDex.Pages
{
    /// <summary>
    /// The first page: one option per scenario (configure the server, upgrade its license, manage its licenses).
    /// Choosing an option shows its pages in the side panel; on an installation that is configured already,
    /// the user says whether to change that configuration.
    /// </summary>
    public class WelcomePage : WizardPageBase<ConfigurationData>, IOption
    {
        private const string PAGE_NAME = "Welcome";

        private bool _isExistingInstallation;
        private readonly bool _isUpgrade;

        public event UpdateSidePanelEventHandler UpdateSidePanelEvent;
        public event UpdateInstallationModeEventHandler UpdateInstallationModeEvent;

        public WelcomePage(bool isExistingInstallation, bool isUpgrade)
            : base(PAGE_NAME, "Welcome to the BriveTor Configuration Wizard", "Need help?", UIHelper.HelpMapping.WelcomePage)
        {
            InitializeComponent();
            _isUpgrade = isUpgrade;
            IsExistingInstallation = isExistingInstallation;
        }

        public bool IsExistingInstallation
        {
            get { return _isExistingInstallation; }
            set
            {
                _isExistingInstallation = value;
                chkExisting.Visible = value;
                rdoConfigure.Text = value ? "Change the configuration of this BriveTor server" : "Configure this BriveTor server: its database, web site and license";
            }
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                if (rdoUpgrade.Checked)
                {
                    return CONFIG_WIZARD_OPTION.UPGRADE_LICENSE;
                }
                return rdoLicenses.Checked ? CONFIG_WIZARD_OPTION.MANAGE_LICENSES : CONFIG_WIZARD_OPTION.WEB_SERVER;
            }
            set
            {
                rdoUpgrade.Checked = value == CONFIG_WIZARD_OPTION.UPGRADE_LICENSE;
                rdoLicenses.Checked = value == CONFIG_WIZARD_OPTION.MANAGE_LICENSES;
                rdoConfigure.Checked = !rdoUpgrade.Checked && !rdoLicenses.Checked;
            }
        }

        public override void Activate()
        {
            base.Activate();

            PageOption pageOption = (this.DataDoer as ConfigurationDataDoer).GetPageOption(PAGE_NAME);
            if (pageOption != null)
            {
                this.Option = pageOption.Option;
            }
            else if (_isUpgrade)
            {
                this.Option = CONFIG_WIZARD_OPTION.UPGRADE_LICENSE;
            }
            RaiseUpdateSidePanelEvent();
        }

        private void RaiseUpdateSidePanelEvent()
        {
            if (UpdateSidePanelEvent != null)
            {
                UpdateSidePanelEvent(this, new UpdateSidePanelEventArgs(this.Option));
            }
        }

        private void rdoOption_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked && Host != null)
            {
                RaiseUpdateSidePanelEvent();
            }
        }

        private void chkExisting_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateInstallationModeEvent != null)
            {
                UpdateInstallationModeEvent(this, new UpdateInstallationModeEventArgs(chkExisting.Checked));
            }
        }

        private System.Windows.Forms.Label lblIntro;
        private System.Windows.Forms.RadioButton rdoConfigure;
        private System.Windows.Forms.RadioButton rdoUpgrade;
        private System.Windows.Forms.RadioButton rdoLicenses;
        private System.Windows.Forms.CheckBox chkExisting;

        private void InitializeComponent()
        {
            this.lblIntro = new System.Windows.Forms.Label();
            this.rdoConfigure = new System.Windows.Forms.RadioButton();
            this.rdoUpgrade = new System.Windows.Forms.RadioButton();
            this.rdoLicenses = new System.Windows.Forms.RadioButton();
            this.chkExisting = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.Location = new System.Drawing.Point(10, 10);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(460, 40);
            this.lblIntro.Text = "This wizard configures the BriveTor server on this machine. What do you want to do?";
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
            // rdoUpgrade
            // 
            this.rdoUpgrade.Location = new System.Drawing.Point(20, 90);
            this.rdoUpgrade.Name = "rdoUpgrade";
            this.rdoUpgrade.Size = new System.Drawing.Size(450, 24);
            this.rdoUpgrade.TabIndex = 1;
            this.rdoUpgrade.Text = "Upgrade the license of a BriveTor database";
            this.rdoUpgrade.CheckedChanged += new System.EventHandler(this.rdoOption_CheckedChanged);
            // 
            // rdoLicenses
            // 
            this.rdoLicenses.Location = new System.Drawing.Point(20, 120);
            this.rdoLicenses.Name = "rdoLicenses";
            this.rdoLicenses.Size = new System.Drawing.Size(450, 24);
            this.rdoLicenses.TabIndex = 2;
            this.rdoLicenses.Text = "Manage the licenses of a BriveTor database";
            this.rdoLicenses.CheckedChanged += new System.EventHandler(this.rdoOption_CheckedChanged);
            // 
            // chkExisting
            // 
            this.chkExisting.Checked = true;
            this.chkExisting.Location = new System.Drawing.Point(20, 170);
            this.chkExisting.Name = "chkExisting";
            this.chkExisting.Size = new System.Drawing.Size(450, 24);
            this.chkExisting.TabIndex = 3;
            this.chkExisting.Text = "Keep the existing installation's configuration";
            this.chkExisting.CheckedChanged += new System.EventHandler(this.chkExisting_CheckedChanged);
            // 
            // WelcomePage
            // 
            this.Controls.Add(this.lblIntro);
            this.Controls.Add(this.rdoConfigure);
            this.Controls.Add(this.rdoUpgrade);
            this.Controls.Add(this.rdoLicenses);
            this.Controls.Add(this.chkExisting);
            this.Name = "WelcomePage";
            this.ResumeLayout(false);
        }
    }
}
