namespace BriveTor.ASM.Common.RMA.ASM_DesktopWebAppModule
{
    /// <summary>
    /// The value is spelled the same as the member name and has no Rule segment, unlike
    /// CustomRuleModule.
    /// </summary>
    public class RuleModuleNames
    {
        /// <summary>
        /// Desktop Web App Rule Module
        /// </summary>
        public const string DesktopWebAppModule = "DesktopWebAppModule";     
   
    }
}
