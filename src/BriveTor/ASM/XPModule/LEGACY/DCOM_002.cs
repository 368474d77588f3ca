using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VirtualisationModule.VDCOM;

namespace BriveTor.ASM.XPModule.LEGACY
{
    /// <summary>
    /// The Virtualisation module's VDCOM_002, whose check is the same for Windows XP.
    /// </summary>
    internal class DCOM_002 : VDCOM_002
    {
        /// <summary>
        /// Only forwards the group, so the check and its results are entirely inherited.
        /// </summary>
        public DCOM_002(RuleGroup rule_group) : base(rule_group) { }
    }
}
