namespace BriveTor.ASM.Common.RMA.ASM_XPModule
{
    /// <summary>
    /// Changing the value requires rebuilding every caller that reads this const.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// XP Rule Module
        /// </summary>
        public const string XPRuleModule = "XPRuleModule";    
    }
}
