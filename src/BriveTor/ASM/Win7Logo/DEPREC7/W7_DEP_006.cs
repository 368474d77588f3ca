using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.DEPREC;

namespace BriveTor.ASM.Win7Logo.DEPREC7
{
    /// <summary>
    /// The Vista module's DEP_006, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_DEP_006 : DEP_006
    {
        /// <summary>
        /// Only forwards the rule group. All checking is inherited unchanged.
        /// </summary>
        public W7_DEP_006(RuleGroup rule_group) : base(rule_group) { }
    }
}
