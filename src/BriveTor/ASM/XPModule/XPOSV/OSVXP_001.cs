using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OSV8R2;

namespace BriveTor.ASM.XPModule.XPOSV
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OSV_001, whose check is the same for Windows XP (VersionNT 501).
    /// </summary>
    internal class OSVXP_001 : W2K8R2_OSV_001
    {
        public OSVXP_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// The Windows XP VersionNT value; the only thing this rule changes in the inherited check.
        /// </summary>
        protected override string VersionNT
        {
            get { return "501"; }
        }
    }
}
