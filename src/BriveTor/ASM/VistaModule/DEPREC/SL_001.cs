using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DEPREC8R2;

namespace BriveTor.ASM.VistaModule.DEPREC
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_SL_001, whose check is the same for Windows Vista.
    /// </summary>
    internal class SL_001 : W2K8R2_SL_001
    {
        /// <summary>
        /// Only forwards the rule group; all behaviour comes from the base class.
        /// </summary>
        public SL_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
