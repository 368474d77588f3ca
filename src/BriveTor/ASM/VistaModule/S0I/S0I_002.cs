using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.S0I8R2;

namespace BriveTor.ASM.VistaModule.S0I
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_S0I_002, whose check is the same for Windows Vista.
    /// </summary>
    internal class S0I_002 : W2K8R2_S0I_002
    {
        /// <summary>
        /// Only forwards the rule group; the inherited check runs unchanged.
        /// </summary>
        public S0I_002(RuleGroup rule_group) : base(rule_group) { }
    }
}
