using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.WRP;

namespace BriveTor.ASM.Win7Logo.WRP7
{
    /// <summary>
    /// The Vista module's WRPF_004, whose check is the same for Windows 7.
    /// </summary>
    internal class WRP7F_004 : WRPF_004, IImageRule
    {
        public WRP7F_004(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Re-listing IImageRule makes this hiding property the interface's OSFamily. Callers
        /// through WRPF_004 still see its value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
