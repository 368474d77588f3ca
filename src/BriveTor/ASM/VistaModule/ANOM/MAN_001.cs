using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win7Logo.ANOM7;

namespace BriveTor.ASM.VistaModule.ANOM
{
    /// <summary>
    /// The Windows 7 module's MAN7_001, whose check is the same for Windows Vista.
    /// </summary>
    internal class MAN_001 : MAN7_001
    {
        /// <summary>
        /// Only forwards the rule group; all checking is inherited from MAN7_001.
        /// </summary>
        public MAN_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
