/*
 * Declares the OBS8R2 rule group, which keeps no state and simply forwards its RuleModule to the
 * RuleGroupPropertiesImplementation base.
 */
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.OBS8R2
{
    public class OBS8R2 : RuleGroupPropertiesImplementation
    {
        public OBS8R2(RuleModule rule_module) : base(rule_module) {}
    }
}
