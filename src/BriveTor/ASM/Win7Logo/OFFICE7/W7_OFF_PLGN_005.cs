using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VirtualisationModule.VPLGN;

namespace BriveTor.ASM.Win7Logo.OFFICE7
{
    /// <summary>
    /// The Virtualisation module's VPLGNOFF_005, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_OFF_PLGN_005 : VPLGNOFF_005
    {
        /// <summary>
        /// Only forwards the group to VPLGNOFF_005, and adds nothing of its own.
        /// </summary>
        public W7_OFF_PLGN_005(RuleGroup rule_group) : base(rule_group) { }
    }
}
