using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.UAC8R2;

namespace BriveTor.ASM.VistaModule.UAC
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_UAC_003b, whose check is the same for Windows Vista.
    /// </summary>
    internal class UAC_003b : W2K8R2_UAC_003b, IImageRule
    {
        public UAC_003b(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Hidden with new, so IImageRule calls see Windows Vista while base-typed references do
        /// not.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows Vista"; }
        }
    }
}
