using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.XenAppRuleModule.Groups
{
    /// <summary>
    /// Ensure that the properties of the runtime analysis group are accessible to the UI.
    /// </summary>
    public class RUNTIME : RuleGroupPropertiesImplementation
    {
        /// <summary>
        /// Same pattern as the other groups: only the base constructor receives the module.
        /// </summary>
        public RUNTIME(RuleModule rule_module) : base(rule_module) { }
    }
}
