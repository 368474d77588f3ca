using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.XenAppRuleModule.PERMS
{
    /// <summary>
    /// Identify registry keys whose permissions the package sets (LockPermissions on the Registry table): on a Terminal
    /// Server they apply to every user of the server. The check of TPERM_001 over its own query.
    /// </summary>
    internal class TPERM_002: TPERM_001
    {
            public TPERM_002 (RuleGroup rule_group):
                base(rule_group){}

            /// <summary>
            /// Both overrides must change together: the query decides what the first column holds
            /// and ObjectColumn names it in the report.
            /// </summary>
            protected override string QueryName { get { return "BriveTor.ASM.XenAppRuleModule.PERMS.TPERM_002.sql"; } }
            protected override string ObjectColumn { get { return "registry_key"; } }
    }
}
