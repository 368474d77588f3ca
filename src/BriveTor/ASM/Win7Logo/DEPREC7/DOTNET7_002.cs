using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DEPREC8R2;

namespace BriveTor.ASM.Win7Logo.DEPREC7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_DOTNET_002, whose check is the same for Windows 7.
    /// </summary>
    internal class DOTNET7_002 : W2K8R2_DOTNET_002
    {
        /// <summary>
        /// Only forwards the rule group. All checking is inherited unchanged.
        /// </summary>
        public DOTNET7_002(RuleGroup rule_group) : base(rule_group) { }
    }
}
