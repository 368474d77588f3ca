using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.ENVIRO8R2;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_APPINIT_001, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_APPINIT_001 : W2K8R2_APPINIT_001, IImageRule
    {
        public W7_APPINIT_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// This hides the base member rather than overriding it, so a reference typed as the base
        /// class still reads the base OSFamily.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
