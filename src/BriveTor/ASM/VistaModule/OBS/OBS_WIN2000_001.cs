using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OBS8R2;

namespace BriveTor.ASM.VistaModule.OBS
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OBS_WIN2000_001, whose check is the same for Windows Vista.
    /// </summary>
    internal class OBS_WIN2000_001 : W2K8R2_OBS_WIN2000_001, IImageDeltaRule
    {
        public OBS_WIN2000_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Hidden with new, so only IImageDeltaRule or this type sees this value; a base-typed
        /// reference does not.
        /// </summary>
        public new string PreOSFamily
        {
            get { return "Windows 2000 Professional"; }
        }

        /// <summary>
        /// Also hidden with new, so the Vista name reaches callers only through the interface or
        /// this type.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows Vista"; }
        }
    }
}
