using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASDRV_008, whose check is the same for App-V.
    /// </summary>
    internal class VDRV_008 : CASDRV_008
    {
        /// <summary>
        /// Only forwards the rule group; the base class performs the check.
        /// </summary>
        public VDRV_008(RuleGroup rule_group) : base(rule_group) { }
    }
}
