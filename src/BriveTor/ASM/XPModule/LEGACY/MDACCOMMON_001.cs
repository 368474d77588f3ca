using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2003Module.LEGTECH;

namespace BriveTor.ASM.XPModule.LEGACY
{
    /// <summary>
    /// The Server 2003 module's MDACCOMMON3_001, whose check is the same for Windows XP.
    /// </summary>
    internal class MDACCOMMON_001 : MDACCOMMON3_001
    {
        /// <summary>
        /// Only forwards the group, so the check and its results are entirely inherited.
        /// </summary>
        public MDACCOMMON_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
