using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.UAC8R2;

namespace BriveTor.ASM.Win7Logo.UAC7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_UAC_017, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_UAC_017 : W2K8R2_UAC_017
    {
        /// <summary>
        /// Only forwards the group to W2K8R2_UAC_017, and adds nothing of its own.
        /// </summary>
        public W7_UAC_017(RuleGroup rule_group) : base(rule_group) { }
    }
}
