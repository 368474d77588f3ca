using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.UAC8R2;

namespace BriveTor.ASM.VistaModule.UAC
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_UAC_015b, whose check is the same for Windows Vista; the manifests it writes
    /// elevate on Windows Vista.
    /// </summary>
    internal class UAC_015b : W2K8R2_UAC_015b
    {
        public UAC_015b(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// The Windows name the base rule uses in the manifests it writes, so that they elevate on
        /// Vista.
        /// </summary>
        protected override string ManifestWindows
        {
            get { return "Windows Vista"; }
        }
    }
}
