using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASCPA_001, whose check is the same for App-V.
    /// </summary>
    internal class VCPA_001 : CASCPA_001
    {
        /// <summary>
        /// Only forwards the rule group; the base class performs the check.
        /// </summary>
        public VCPA_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
