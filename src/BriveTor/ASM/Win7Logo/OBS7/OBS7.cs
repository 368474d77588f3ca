using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win7Logo.OBS7
{
    /// <summary>
    /// Rule group for the OBS7 rules; every behaviour comes from its base.
    /// </summary>
    public class OBS7 : RuleGroupPropertiesImplementation
    {
        public OBS7(RuleModule rule_module)
            : base(rule_module)
        {
        }
    }
}
