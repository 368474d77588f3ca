namespace BriveTor.ASM.Common.RMA.ASM_VistaModule
{
    /// <summary>
    /// As a const, callers compiled against this value keep the old string until they are rebuilt.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// Vista Rule Module
        /// </summary>
        public const string VistaRuleModule = "VistaRuleModule";    
    }
}
