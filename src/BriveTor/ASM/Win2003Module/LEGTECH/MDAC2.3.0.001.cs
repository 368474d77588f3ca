using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.LEGTECH
{
    /// <summary>
    /// MDAC 2.0 on Windows Server 2003: the check of MDAC23_1_001 over its own query.
    /// </summary>
    internal class MDAC23_0_001 : MDAC23_1_001
    {
        public MDAC23_0_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Swaps in the MDAC 2.0 query, whose rows must keep the column order MDAC23_1_001.MyView
        /// reads.
        /// </summary>
        protected override string SqlResource
        {
            get { return "BriveTor.ASM.Win2003Module.LEGTECH.MDAC2_0_001.sql"; }
        }
    }
}
