using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OSV8R2;

namespace BriveTor.ASM.VistaModule.OSV
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_OSV_002, whose check is the same for Windows Vista (VersionNT 600).
    /// </summary>
    internal class OSV_002 : W2K8R2_OSV_002
    {
        public OSV_002(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// This is an override, so inherited code that reads VersionNT gets "600" as text.
        /// </summary>
        protected override string VersionNT
        {
            get { return "600"; }
        }
    }
}
