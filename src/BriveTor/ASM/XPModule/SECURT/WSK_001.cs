using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2003Module.SEC;

namespace BriveTor.ASM.XPModule.SECURT
{
    /// <summary>
    /// The Server 2003 module's WSK3_001, whose check is the same for Windows XP.
    /// </summary>
    internal class WSK_001 : WSK3_001
    {
        /// <summary>
        /// Adds nothing; the inherited WSK3_001 check runs unchanged.
        /// </summary>
        public WSK_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
