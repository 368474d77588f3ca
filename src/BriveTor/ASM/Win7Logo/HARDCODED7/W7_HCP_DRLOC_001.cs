using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win7Logo.GLOBAL7;

namespace BriveTor.ASM.Win7Logo.HARDCODED7
{
    /// <summary>
    /// The Windows 7 module's W7_GLOB_HCP_DRLOC_001, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_HCP_DRLOC_001 : W7_GLOB_HCP_DRLOC_001
    {
        /// <summary>
        /// Only forwards the group, so the inherited check runs unchanged under this type name.
        /// </summary>
        public W7_HCP_DRLOC_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
