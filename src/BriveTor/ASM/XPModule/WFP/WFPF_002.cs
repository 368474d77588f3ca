using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2003Module.WRP3;

namespace BriveTor.ASM.XPModule.WFP
{
    /// <summary>
    /// The Server 2003 module's WRPF3_002 (protected files downgraded), whose check is the same
    /// for Windows XP's File Protection: with this module's query, without the fixes.
    /// </summary>
    internal class WFPF_002 : WRPF3_002, IImageRule
    {
        public WFPF_002(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Replaces the base class's query with this module's embedded SQL.
        /// </summary>
        protected override string SqlResource
        {
            get { return "BriveTor.ASM.XPModule.WFP.WFPF_002.sql"; }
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
