using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASDRV_007, whose check is the same for App-V.
    /// </summary>
    internal class VDRV_007 : CASDRV_007
    {
        /// <summary>
        /// Only forwards the rule group; the base class performs the check.
        /// </summary>
        public VDRV_007(RuleGroup rule_group) : base(rule_group) { }
    }
}
