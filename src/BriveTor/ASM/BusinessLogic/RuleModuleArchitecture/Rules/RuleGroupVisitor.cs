/*
 * Callback type invoked for a RuleGroup with a caller-supplied state object.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public delegate void RuleGroupVisitor(RuleGroup rule_group, object state);
}
