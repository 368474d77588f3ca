using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.WRP8R2;

namespace BriveTor.ASM.VistaModule.WRP
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_WRPR_001, whose check is the same for Windows Vista.
    /// </summary>
    internal class WRPR_001 : W2K8R2_WRPR_001, IImageRule
    {
        public WRPR_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Declared with new, so it hides the base OSFamily: a call through the W2K8R2 base type
        /// still gets the base value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows Vista"; }
        }
    }
}
