using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OSV8R2;

namespace BriveTor.ASM.Win2003Module.OSV3
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OSV_001, whose check is the same for Windows Server 2003 (VersionNT 502).
    /// </summary>
    internal class OSV3_001 : W2K8R2_OSV_001
    {
        public OSV3_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// The only difference from the base check: the VersionNT the conditions are evaluated
        /// against.
        /// </summary>
        protected override string VersionNT
        {
            get { return "502"; }
        }
    }
}
