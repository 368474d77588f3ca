/*
 * Lets the user pick one of five license tasks by radio button: upgrade, activate, advanced
 * management, inspect or transfer. On activation it restores a choice stored under PAGE_NAME in
 * the ConfigurationDataDoer, or otherwise selects activation. The Option property maps the checked
 * button to a CONFIG_WIZARD_OPTION value, and maps a value back to a button.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common;
using ZenraDex.DataClasses;
using ZenraDex.Interfaces;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.BusinessLogic;
using System.Data.SqlClient;
using BriveTor.ASM.Common.WizardFramework;
using ASM_TestLicenseGui;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.SystemCheck;
using BriveTor.ASM.Common.WizardFramework.Controls;

namespace ZenraDex.Pages
{
    public partial class LicenseManagementPage : WizardPageBase, IOption
    {
        private const string PAGE_NAME = "License management";

        public LicenseManagementPage()
            : base("License management", "Manage your BriveTor database license", "Need help?", UIHelper.HelpMapping.wh_ch_LicenseManagementPage)
        {
            this.InitializeComponent();
        }

        public override void Activate()
        {
            // DataDoer must be a ConfigurationDataDoer. The stored option goes through the setter,
            // so a stored value this page does not list still ends with activation selected.
            PageOption pageConstant = (this.DataDoer as ConfigurationDataDoer).GetPageOption(PAGE_NAME);
            if (pageConstant != null)
            {
                this.Option = pageConstant.Option;
                return;
            }

            this.Option = CONFIG_WIZARD_OPTION.ACTIVATE_LICENSE;
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                // Buttons are tested in this order. With none checked the getter returns UNKNOWN,
                // which the setter maps back to activation.
                if (rdoUpgrade.Checked)
                {
                    return CONFIG_WIZARD_OPTION.UPGRADE_LICENSE;
                }
                else if (rdoActivate.Checked)
                {
                    return CONFIG_WIZARD_OPTION.ACTIVATE_LICENSE;
                }
                else if (rdoAdvanced.Checked)
                {
                    return CONFIG_WIZARD_OPTION.ADVANCED_LICENSE_MANAGEMENT;
                }
                else if (rdoInspect.Checked)
                {
                    return CONFIG_WIZARD_OPTION.INSPECT_LICENSE;
                }
                else if (rdoTransfer.Checked)
                {
                    return CONFIG_WIZARD_OPTION.TRANSFER_LICENSE;
                }
                return CONFIG_WIZARD_OPTION.UNKNOWN;
            }
            set
            {
                CONFIG_WIZARD_OPTION option = value;
                switch (option)
                {
                    case CONFIG_WIZARD_OPTION.UPGRADE_LICENSE:
                        rdoUpgrade.Checked = true;
                        break;

                    case CONFIG_WIZARD_OPTION.ACTIVATE_LICENSE:
                        rdoActivate.Checked = true;
                        break;

                    case CONFIG_WIZARD_OPTION.ADVANCED_LICENSE_MANAGEMENT:
                        rdoAdvanced.Checked = true;
                        break;

                    case CONFIG_WIZARD_OPTION.INSPECT_LICENSE:
                        rdoInspect.Checked = true;
                        break;

                    case CONFIG_WIZARD_OPTION.TRANSFER_LICENSE:
                        rdoTransfer.Checked = true;
                        break;

                    // UNKNOWN and every other unlisted value select activation, so assigning any
                    // value leaves a button checked.
                    default:
                        rdoActivate.Checked = true;
                        break;

                }
            }
        }
    }
}
