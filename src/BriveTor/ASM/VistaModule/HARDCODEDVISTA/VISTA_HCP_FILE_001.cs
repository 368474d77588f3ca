using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win7Logo.GLOBAL7;

namespace BriveTor.ASM.VistaModule.HARDCODEDVISTA
{
    /// <summary>
    /// The Windows 7 module's W7_GLOB_HCP_FILE_001, whose check is the same for Windows Vista.
    /// </summary>
    internal class VISTA_HCP_FILE_001 : W7_GLOB_HCP_FILE_001
    {
        /// <summary>
        /// Only forwards the rule group, so the inherited check runs without any change.
        /// </summary>
        public VISTA_HCP_FILE_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
