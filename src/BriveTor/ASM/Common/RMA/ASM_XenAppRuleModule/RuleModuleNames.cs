namespace BriveTor.ASM.Common.RMA.ASM_XenAppRuleModule
{
    /// <summary>
    /// The value places Rule between XenApp and Module, unlike DesktopWebAppModule.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// XenAppRuleModule Rule Module
        /// </summary>
        public const string XenAppRuleModule = "XenAppRuleModule";    
    }
}
