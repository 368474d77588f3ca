using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;


namespace BriveTor.ASM.XenAppRuleModule.Groups
{
    /// <summary>
    /// Ensure that the properties of the compatibility rule group are accessible to the UI.
    /// </summary>
    public class COMPAT : RuleGroupPropertiesImplementation
    {
        /// <summary>
        /// Only forwards the given rule module to the base; this class holds nothing itself.
        /// </summary>
        public COMPAT(RuleModule rule_module) : base(rule_module) { }
    }
}
