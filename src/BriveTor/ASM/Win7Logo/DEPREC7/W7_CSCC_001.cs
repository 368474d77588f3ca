using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.DEPREC;

namespace BriveTor.ASM.Win7Logo.DEPREC7
{
    /// <summary>
    /// The Vista module's CSCC_001, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_CSCC_001 : CSCC_001
    {
        /// <summary>
        /// Only forwards the rule group. All checking is inherited unchanged.
        /// </summary>
        public W7_CSCC_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
