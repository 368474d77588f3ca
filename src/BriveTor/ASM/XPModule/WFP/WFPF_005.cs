using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.WRP8R2;

namespace BriveTor.ASM.XPModule.WFP
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_WRPF_005 (private copies of protected files), whose check is the same
    /// for Windows XP's File Protection: with this module's query, without the fixes.
    /// </summary>
    internal class WFPF_005 : W2K8R2_WRPF_005, IImageRule
    {
        public WFPF_005(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Replaces the base class's query with this module's embedded SQL.
        /// </summary>
        protected override string SqlResource
        {
            get { return "BriveTor.ASM.XPModule.WFP.WFPF_005.sql"; }
        }

        protected override bool WithFixes
        {
            get { return false; }
        }

        /// <summary>
        /// Declared new, so it hides the base member. Callers holding a base-class reference still
        /// get the base value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows XP"; }
        }
    }
}
