using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.ENVIRO;

namespace BriveTor.ASM.XPModule.LEGACY
{
    /// <summary>
    /// The Vista module's VDEPNX_001, whose check is the same for Windows XP.
    /// </summary>
    internal class DEPNX_001 : VDEPNX_001
    {
        /// <summary>
        /// Only forwards the group, so the whole check is inherited.
        /// </summary>
        public DEPNX_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
