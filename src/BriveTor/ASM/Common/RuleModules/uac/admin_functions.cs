using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.files;

namespace BriveTor.ASM.Common.RuleModules.uac
{
    /// <summary>
    /// Files that call functions which need administrator rights (shutdown, system time, other users' processes): under
    /// UAC they fail unless the file runs elevated. The desktop modules' UAC_015 rules (Vista, Windows 7) are this rule.
    /// </summary>
    public abstract class admin_functions : file_list
    {
        /// <summary>
        /// Subclasses supply only the rule group; the query and the detail field are shared by all
        /// of them.
        /// </summary>
        protected admin_functions(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        protected override string Query
        {
            // Must be the full manifest name of the embedded .sql file, namespace path included.
            get { return Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.uac.admin_functions.sql"); }
        }

        protected override string DetailField
        {
            get { return "admin_functions"; }
        }
    }
}
