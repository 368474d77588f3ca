using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win7Logo.BEST7;

namespace BriveTor.ASM.VistaModule.BEST
{
    /// <summary>
    /// The Windows 7 module's W7_BP_005, whose check is the same for Windows Vista.
    /// </summary>
    internal class BP_005 : W7_BP_005
    {
        /// <summary>
        /// Only forwards the rule group; all checking is inherited from W7_BP_005.
        /// </summary>
        public BP_005(RuleGroup rule_group) : base(rule_group) { }
    }
}
