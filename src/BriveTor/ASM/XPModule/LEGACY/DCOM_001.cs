using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VirtualisationModule.VDCOM;

namespace BriveTor.ASM.XPModule.LEGACY
{
    /// <summary>
    /// The Virtualisation module's VDCOM_001, whose check is the same for Windows XP.
    /// </summary>
    internal class DCOM_001 : VDCOM_001
    {
        /// <summary>
        /// Only forwards the group, so the check and its results are entirely inherited.
        /// </summary>
        public DCOM_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
