using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.WRP;

namespace BriveTor.ASM.Win7Logo.WRP7
{
    /// <summary>
    /// The Vista module's WRPR_002, whose check is the same for Windows 7.
    /// </summary>
    internal class WRP7R_002 : WRPR_002, IImageRule
    {
        public WRP7R_002(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Re-listing IImageRule makes this hiding property the interface's OSFamily. Callers
        /// through WRPR_002 still see its value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
