namespace BriveTor.ASM.ASM_64Bit.x64bit
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Win2008R2.SHELL8R2;

    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_SHELL32_001, whose check is the same for 64 bit Windows.
    /// </summary>
    class x64_SHELL32_001 : W2K8R2_SHELL32_001
    {
        /// <summary>
        /// Only forwards the rule group; the whole check is inherited unchanged.
        /// </summary>
        public x64_SHELL32_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
