namespace BriveTor.ASM.ASM_64Bit.x64bit
{
    /// <summary>
    /// 32 bit shell extensions: in process servers that the application registers as shell extension handlers,
    /// which the 64 bit shell does not load. Reported as x64_SHELL32_001 reports its files.
    /// </summary>
    class x64_SHELL32_001b : x64_SHELL32_001
    {
        public x64_SHELL32_001b(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group) :
                base(rule_group)
        {
        }

        /// <summary>
        /// Only the query resource changes; everything else, including how files are reported,
        /// comes from x64_SHELL32_001.
        /// </summary>
        protected override string SqlResource
        {
            get { return "BriveTor.ASM.ASM_64Bit.SHELL.SHELL32_001b.sql"; }
        }
    }
}
