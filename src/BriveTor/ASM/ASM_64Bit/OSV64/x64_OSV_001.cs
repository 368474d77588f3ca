using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OSV8R2;

namespace BriveTor.ASM.ASM_64Bit.OSV64
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OSV_001, whose check is the same for 64 bit Windows (VersionNT and VersionNT64 601).
    /// </summary>
    internal class x64_OSV_001 : W2K8R2_OSV_001
    {
        public x64_OSV_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Only VersionNT64 is overridden. Everything else, and any later change to it, comes from
        /// W2K8R2_OSV_001.
        /// </summary>
        protected override string VersionNT64
        {
            get { return "601"; }
        }
    }
}
