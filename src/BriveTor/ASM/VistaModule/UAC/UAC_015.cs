using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.uac;

namespace BriveTor.ASM.VistaModule.UAC
{
    // Files that call functions which need administrator rights (shutdown, system time, other users' processes):
    // under UAC they fail unless the file runs elevated (UAC_015b writes the manifests that elevate them).
    internal class UAC_015 : admin_functions
    {
        /// <summary>
        /// Everything comes from admin_functions; the rule group is only handed on to its
        /// constructor.
        /// </summary>
        public UAC_015(RuleGroup rule_group)
            : base(rule_group)
        {
        }
    }
}
