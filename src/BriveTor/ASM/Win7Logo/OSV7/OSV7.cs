using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.OSV7
{
    /// <summary>
    /// Rule group holding the OSV7 rules; adds nothing beyond its base.
    /// </summary>
    public class OSV7 : RuleGroupPropertiesImplementation
    {
        public OSV7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
