namespace BriveTor.ASM.Common.RMA.ASM_CustomModule
{
    /// <summary>
    /// As a const, a changed value reaches callers only when they are rebuilt.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// Custom Rule Module
        /// </summary>
        public const string CustomRuleModule = "CustomRuleModule";    
    }
}
