using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASSRV_003, whose check is the same for App-V.
    /// </summary>
    internal class VSRV_003 : CASSRV_003
    {
        /// <summary>
        /// Adds no behaviour; the inherited check runs unchanged under this rule group.
        /// </summary>
        public VSRV_003(RuleGroup rule_group) : base(rule_group) { }
    }
}
