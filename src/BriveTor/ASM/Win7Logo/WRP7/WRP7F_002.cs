using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.WRP8R2;

namespace BriveTor.ASM.Win7Logo.WRP7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_WRPF_002, whose check is the same for Windows 7.
    /// </summary>
    internal class WRP7F_002 : W2K8R2_WRPF_002, IImageRule
    {
        public WRP7F_002(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Re-listing IImageRule makes this hiding property the interface's OSFamily. Base-typed
        /// callers still see the base value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
