namespace BriveTor.ASM.Common.RMA.ASM_XenAppRuleModule
{
    /// <summary>
    /// None of these five group values matches a group code in the Windows modules.
    /// </summary>
    public class RuleGroupNames
    {
        /// <summary>
        /// Compatibility RuleGroup  
        /// </summary>
        public const string COMPAT = "COMPAT";

        /// <summary>
        /// Co-Existence RuleGroup  
        /// </summary>
        public const string COEXIST = "COEXIST";

        /// <summary>
        /// Permissions RuleGroup  
        /// </summary>
        public const string PERMS = "PERMS";

        /// <summary>
        /// Performance   RuleGroup  
        /// </summary>
        public const string PERF = "PERF";

        /// <summary>
        /// RunTime Monitoring  RuleGroup  
        /// </summary>
        public const string RUNTIME = "RUNTIME";

    }
}
