namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    /// <summary>
    /// A Delegate to support the
    /// Self-Visitation of a pre-specified kind of Entity (e.g.
    /// Rule) within a Rule Module File.
    /// </summary>
    /// <param name="rule_group">
    /// Reference to the RuleGroup within the Rule Module File
    /// </param>
    /// <param name="rule">
    /// Reference to the Rule within the RuleModule of the
    /// RuleModuleFile
    /// </param>
    /// <param name="state">
    /// State to be managed around the visit.
    /// </param>
    public delegate void RuleVisitor(RuleGroup rule_group, Rule rule,
        object state);
}
