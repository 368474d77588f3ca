using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASSRV_001, whose check is the same for App-V.
    /// </summary>
    internal class VSRV_001 : CASSRV_001
    {
        /// <summary>
        /// Adds no behaviour; the inherited check runs unchanged under this rule group.
        /// </summary>
        public VSRV_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
