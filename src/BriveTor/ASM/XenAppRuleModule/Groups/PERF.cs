using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.XenAppRuleModule.Groups
{
    /// <summary>
    /// Ensure that the properties of the performance rule group are accessible to the UI.
    /// </summary>
    public class PERF : RuleGroupPropertiesImplementation
    {
        /// <summary>
        /// Declares no fields, so all group behaviour comes from the base class.
        /// </summary>
        public PERF(RuleModule rule_module) : base(rule_module) { }
    }
}
