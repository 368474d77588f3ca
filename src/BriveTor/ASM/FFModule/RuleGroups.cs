/*
 * Declares the seven rule group types that FFModule.Initialise creates, one per rule category.
 * Each type only forwards its module to the base implementation, so the distinct type is all that
 * separates one group from another.
 */
using System.Resources;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.FFModule
{
    /// <summary>
    /// Groups the plugin rules, which are SQL-only and take no file view.
    /// </summary>
    public class FF_PLUGINS : RuleGroupPropertiesImplementation
    {
        public FF_PLUGINS(RuleModule rule_module) : base(rule_module) { }
    }

    public class FF_ACTIVEX : RuleGroupPropertiesImplementation
    {
        public FF_ACTIVEX(RuleModule rule_module) : base(rule_module) { }
    }

    public class FF_x64 : RuleGroupPropertiesImplementation
    {
        public FF_x64(RuleModule rule_module) : base(rule_module) { }
    }

    /// <summary>
    /// Groups the page rules, which read captured files through the shared file view.
    /// </summary>
    public class FF_PAGE : RuleGroupPropertiesImplementation
    {
        public FF_PAGE(RuleModule rule_module) : base(rule_module) { }
    }    

    public class FF_SCRIPT : RuleGroupPropertiesImplementation
    {
        public FF_SCRIPT(RuleModule rule_module) : base(rule_module) { }
    }

    public class FF_OBS : RuleGroupPropertiesImplementation
    {
        public FF_OBS(RuleModule rule_module) : base(rule_module) { }
    }

    public class FF_CSS : RuleGroupPropertiesImplementation
    {
        public FF_CSS(RuleModule rule_module) : base(rule_module) { }
    }
}
