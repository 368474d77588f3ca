/*
 * Provides the wizard's diagnostics page: it shows its controls and reports the fixed option
 * DIAGNOSTICS, whatever the state of its radio buttons, and offers no help topic.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Interfaces;
using static BriveTor.ASM.Common.UIHelper;

namespace ZenraDex.Pages
{
    public partial class DiagnosticsPage : WizardPageBase, IOption
    {
        public DiagnosticsPage()
            : base("Diagnostics", "Run diagnostics on your BriveTor configuration", "", UIHelper.HelpMapping.No_Help)
        {
            this.InitializeComponent();
        }

        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                return CONFIG_WIZARD_OPTION.DIAGNOSTICS;
            }
        }
    }
}
