using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OBS8R2;

namespace BriveTor.ASM.Win7Logo.OBS7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OBS_WIN2000_004, whose check is the same for Windows 7.
    /// </summary>
    internal class OBS7_WINVISTA_004 : W2K8R2_OBS_WIN2000_004, IImageDeltaRule
    {
        public OBS7_WINVISTA_004(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// The base is the Windows 2000 rule; IImageDeltaRule is listed again here, so interface
        /// callers see Vista instead.
        /// </summary>
        public new string PreOSFamily
        {
            get { return "Windows Vista"; }
        }

        public new string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
