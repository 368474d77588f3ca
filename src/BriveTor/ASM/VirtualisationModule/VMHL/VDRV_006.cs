using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASDRV_006, whose check is the same for App-V.
    /// </summary>
    internal class VDRV_006 : CASDRV_006
    {
        /// <summary>
        /// Only forwards the rule group; the base class performs the check.
        /// </summary>
        public VDRV_006(RuleGroup rule_group) : base(rule_group) { }
    }
}
