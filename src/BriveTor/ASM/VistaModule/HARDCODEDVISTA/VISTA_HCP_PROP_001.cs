using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.HARDCODED8R2;

namespace BriveTor.ASM.VistaModule.HARDCODEDVISTA
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_HCP_PROP_001, whose check is the same for Windows Vista.
    /// </summary>
    internal class VISTA_HCP_PROP_001 : W2K8R2_HCP_PROP_001
    {
        /// <summary>
        /// Only forwards the rule group, so the inherited check runs without any change.
        /// </summary>
        public VISTA_HCP_PROP_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
