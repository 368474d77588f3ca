using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.HARDCODED8R2;

namespace BriveTor.ASM.Win7Logo.HARDCODED7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_HCP_SCUT_001, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_HCP_SCUT_001 : W2K8R2_HCP_SCUT_001
    {
        /// <summary>
        /// Only forwards the group, so the inherited check runs unchanged under this type name.
        /// </summary>
        public W7_HCP_SCUT_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
