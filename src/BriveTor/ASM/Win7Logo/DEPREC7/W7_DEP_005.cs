using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.DEPREC;

namespace BriveTor.ASM.Win7Logo.DEPREC7
{
    /// <summary>
    /// The Vista module's DEP_005, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_DEP_005 : DEP_005
    {
        /// <summary>
        /// Only forwards the rule group. All checking is inherited unchanged.
        /// </summary>
        public W7_DEP_005(RuleGroup rule_group) : base(rule_group) { }
    }
}
