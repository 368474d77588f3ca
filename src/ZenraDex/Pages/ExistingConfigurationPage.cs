/*
 * Offers four actions on an existing configuration as radio buttons: edit it, add a website, add a
 * new database or add an existing database. On activation it restores a choice stored under
 * PAGE_NAME in the ConfigurationDataDoer, or otherwise selects edit. Option and Context both read
 * the buttons, but the add-database button gives ADD_DATABASE through Option and CREATE_DATABASE
 * through Context. When a button becomes checked, its CheckedChanged handler asks the wizard
 * controller to refresh the side panel.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Interfaces;
using ZenraDex.DataClasses;
using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;

namespace ZenraDex.Pages
{
    public partial class ExistingConfigurationPage : WizardPageBase, IOption, IContext
    {
        private const string PAGE_NAME = "Existing configuration";

        public ExistingConfigurationPage()
            : base("Existing configuration", "Configure your existing BriveTor configuration", "Need help?", UIHelper.HelpMapping.wh_ch_ExistingConfigurationPage)
        {
            this.InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();
            // DataDoer must be a ConfigurationDataDoer. A stored option is applied through the
            // Option setter, which checks a button and so can fire that button's side-panel
            // handler during activation.
            PageOption pageConstant = (this.DataDoer as ConfigurationDataDoer).GetPageOption(PAGE_NAME);
            if (pageConstant != null)
            {
                this.Option = pageConstant.Option;
                return;
            }
            rdoEditConfiguration.Checked = true;
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                // Buttons are tested in this order. If none is checked, the getter falls through
                // to ADD_DATABASE.
                if (rdoEditConfiguration.Checked)
                {
                    return CONFIG_WIZARD_OPTION.EDIT_CONFIGURATION;
                }
                else if (rdoAddExistingDatabase.Checked)
                {
                    return CONFIG_WIZARD_OPTION.ADD_EXISTING_DATABASE;
                }
                else if (rdoAddWebsite.Checked)
                {
                    return CONFIG_WIZARD_OPTION.ADD_WEBSITE;
                }
                return CONFIG_WIZARD_OPTION.ADD_DATABASE;
            }
            set
            {
                // Values not matched here fall to the add-database button; for example,
                // CREATE_DATABASE read from Context and passed back in selects add-database.
                if (value == CONFIG_WIZARD_OPTION.EDIT_CONFIGURATION)
                {
                    rdoEditConfiguration.Checked = true;
                }
                else if (value == CONFIG_WIZARD_OPTION.ADD_EXISTING_DATABASE)
                {
                    rdoAddExistingDatabase.Checked = true;
                }
                else if (value == CONFIG_WIZARD_OPTION.ADD_WEBSITE)
                {
                    rdoAddWebsite.Checked = true;
                }
                else
                {
                    rdoAddDatabase.Checked = true;
                }
            }
        }

        public CONFIG_WIZARD_OPTION Context
        {
            get
            {
                // When no button is checked, this falls through to ADD_EXISTING_DATABASE, whereas
                // Option falls through to ADD_DATABASE, so the two can disagree in that state.
                if (rdoEditConfiguration.Checked)
                {
                    return CONFIG_WIZARD_OPTION.EDIT_CONFIGURATION;
                }
                else if (rdoAddDatabase.Checked)
                {
                    return CONFIG_WIZARD_OPTION.CREATE_DATABASE;
                }
                else if (rdoAddWebsite.Checked)
                {
                    return CONFIG_WIZARD_OPTION.ADD_WEBSITE;
                }
                return CONFIG_WIZARD_OPTION.ADD_EXISTING_DATABASE;
            }
        }

        /// <summary>
        /// CheckedChanged fires on both the button losing its check and the one gaining it. Testing
        /// Checked means only the newly selected button raises the update, so there is one raise
        /// per change.
        /// </summary>
        private void rdoAddDatabase_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoAddDatabase.Checked)
            {
                this.Host.WizardController.RaiseSidePanelUpdateEvent();
            }
        }

        private void rdoEditConfiguration_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoEditConfiguration.Checked)
            {
                this.Host.WizardController.RaiseSidePanelUpdateEvent();
            }
        }

        private void rdoAddExistingDatabase_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoAddExistingDatabase.Checked)
            {
                this.Host.WizardController.RaiseSidePanelUpdateEvent();
            }
        }

        private void rdoAddWebsite_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoAddWebsite.Checked)
            {
                this.Host.WizardController.RaiseSidePanelUpdateEvent();
            }
        }
    }
}
