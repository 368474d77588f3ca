using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VirtualisationModule.VRUNTIM;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM
{
    /// <summary>
    /// The Virtualisation module's VRTVB_001, whose check is the same for XenApp streaming.
    /// </summary>
    internal class CASRTVB_001 : VRTVB_001
    {
        /// <summary>
        /// Nothing is overridden; the check, query and output are all VRTVB_001's.
        /// </summary>
        public CASRTVB_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
