/*
 * Lets the user choose between editing the website and editing credentials. Each time the page
 * activates, it restores a choice stored in the ConfigurationDataDoer, or otherwise selects
 * credentials. The website choice is enabled only when IIS is detected. Option and Context read
 * the same two buttons and map them to the same values.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Interfaces;
using ZenraDex.DataClasses;
using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.SystemCheck;

namespace ZenraDex.Pages
{
    public partial class EditConfigurationPage : WizardPageBase, IOption, IContext
    {
        /// <summary>
        /// Used both as the key for looking up the stored choice and as PageDescription, so
        /// changing it affects both.
        /// </summary>
        private const string PAGE_NAME = "Edit configuration";

        public EditConfigurationPage()
            : base("Edit configuration", "Choose the feature you wish to edit", "Need help?", UIHelper.HelpMapping.wh_ch_EditConfigurationPage)
        {
            this.InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();
            int version;
            int buildVersion;
            // Only the yes/no result is used; the version numbers reported through the out
            // parameters are ignored here.
            bool IISInstalled = IIS.IsIISInstalled(out version, out buildVersion);
            rdoWebsite.Enabled = IISInstalled;

            // DataDoer must be a ConfigurationDataDoer, otherwise the as-cast gives null and this
            // call throws; a stored choice takes precedence over the default.
            PageOption pageConstant = (this.DataDoer as ConfigurationDataDoer).GetPageOption(PAGE_NAME);
            if (pageConstant != null)
            {
                this.Option = pageConstant.Option;
                return;
            }
            // With no stored choice, every visit starts with credentials selected.
            rdoCredentials.Checked = true;
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                if (rdoWebsite.Checked)
                {
                    return CONFIG_WIZARD_OPTION.EDIT_WEBSITE;
                }
                return CONFIG_WIZARD_OPTION.EDIT_CREDENTIALS;
            }
            set
            {
                // Any value other than EDIT_WEBSITE, including options unrelated to this page,
                // selects credentials.
                if (value == CONFIG_WIZARD_OPTION.EDIT_WEBSITE)
                {
                    rdoWebsite.Checked = true;
                    return;
                }
                rdoCredentials.Checked = true;
            }
        }

        public CONFIG_WIZARD_OPTION Context
        {
            get
            {
                if (rdoWebsite.Checked)
                {
                    return CONFIG_WIZARD_OPTION.EDIT_WEBSITE;
                }
                return CONFIG_WIZARD_OPTION.EDIT_CREDENTIALS;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PAGE_NAME;
            }
        }
    }
}
