using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OBS8R2;

namespace BriveTor.ASM.XPModule.OBS
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OBS_WIN2000_004, whose check is the same for Windows XP.
    /// </summary>
    internal class OBS_WIN2000X_004 : W2K8R2_OBS_WIN2000_004, IImageDeltaRule
    {
        public OBS_WIN2000X_004(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// These members hide the base ones rather than override them. A caller holding a
        /// base-class reference still gets the base values.
        /// </summary>
        public new string PreOSFamily
        {
            get { return "Windows 2000 Professional"; }
        }

        public new string OSFamily
        {
            get { return "Windows XP"; }
        }
    }
}
