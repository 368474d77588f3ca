using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DRV8R2;

namespace BriveTor.ASM.VistaModule.DRV
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_DRV_003, whose check is the same for Windows Vista.
    /// </summary>
    internal class DRV_003 : W2K8R2_DRV_003
    {
        /// <summary>
        /// Only forwards the rule group; any checking comes from the base class.
        /// </summary>
        public DRV_003(RuleGroup rule_group) : base(rule_group) { }
    }
}
