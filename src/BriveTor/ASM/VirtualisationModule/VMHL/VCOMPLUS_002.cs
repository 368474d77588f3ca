using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CASCOMPLUS_002, whose check is the same for App-V.
    /// </summary>
    internal class VCOMPLUS_002 : CASCOMPLUS_002
    {
        /// <summary>
        /// Only forwards the rule group; the base class performs the check.
        /// </summary>
        public VCOMPLUS_002(RuleGroup rule_group) : base(rule_group) { }
    }
}
