using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.ObrotroAppStreamModule.CASMHL;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    /// <summary>
    /// The XenApp Streamed module's CAS64_002, whose check is the same for App-V.
    /// </summary>
    internal class V64_002 : CAS64_002
    {
        /// <summary>
        /// Only forwards the rule group to the base, which supplies the whole check.
        /// </summary>
        public V64_002(RuleGroup rule_group) : base(rule_group) { }
    }
}
