using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.DEPREC;

namespace BriveTor.ASM.Win7Logo.DEPREC7
{
    /// <summary>
    /// The Vista module's DEP_009, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_DEP_009 : DEP_009, IImageRule
    {
        public W7_DEP_009(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// This hides rather than overrides. Re-listing IImageRule lets that interface map to this
        /// value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
