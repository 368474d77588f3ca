using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASSUR_003, whose check is the same for App-V.
    /// </summary>
    internal class VSUR_003 : CASSUR_003
    {
        /// <summary>
        /// Adds no behaviour; the inherited check runs unchanged under this rule group.
        /// </summary>
        public VSUR_003(RuleGroup rule_group) : base(rule_group) { }
    }
}
