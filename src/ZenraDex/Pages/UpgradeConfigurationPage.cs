/*
 * Offers two upgrade paths, database or license, and reports the checked one as the page's wizard
 * option. Next is always allowed.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Interfaces;
using static BriveTor.ASM.Common.UIHelper;
using ZenraDex.DataClasses;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace ZenraDex.Pages
{
    public partial class UpgradeConfigurationPage : WizardPageBase, IOption
    {
        public UpgradeConfigurationPage()
            : base("Upgrade", "Your upgrade path", "", UIHelper.HelpMapping.No_Help)
        {
            this.InitializeComponent();
        }

        public override bool OnNext()
        {
            return true;
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                // Any state with the database button unchecked, including none checked at all,
                // reports UPGRADE_LICENSE.
                if (rdDatabase.Checked)
                {
                    return CONFIG_WIZARD_OPTION.UPGRADE_DATABASE;
                }
                else
                {
                    return CONFIG_WIZARD_OPTION.UPGRADE_LICENSE;
                }
            }
        }
    }
}
