using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASSTARTUP_002, whose check is the same for App-V.
    /// </summary>
    internal class VSTARTUP_002 : CASSTARTUP_002
    {
        /// <summary>
        /// Adds no behaviour; the inherited check runs unchanged under this rule group.
        /// </summary>
        public VSTARTUP_002(RuleGroup rule_group) : base(rule_group) { }
    }
}
