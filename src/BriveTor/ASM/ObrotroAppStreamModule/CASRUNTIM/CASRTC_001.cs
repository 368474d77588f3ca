using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VirtualisationModule.VRUNTIM;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM
{
    /// <summary>
    /// The Virtualisation module's VRTC_001, whose check is the same for XenApp streaming.
    /// </summary>
    internal class CASRTC_001 : VRTC_001
    {
        /// <summary>
        /// Nothing is overridden; the check, query and output are all VRTC_001's.
        /// </summary>
        public CASRTC_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
