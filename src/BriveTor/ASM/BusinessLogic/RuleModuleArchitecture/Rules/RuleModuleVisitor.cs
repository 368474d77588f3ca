namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    /// <summary>
    /// A Delegate to support the
    /// Self-Visitation of a pre-specified kind of Entity (e.g.
    /// Rule) within a Rule Module File.
    /// </summary>
    /// <param name="rule_module">
    /// Reference to the RuleModule within the Rule Module File.
    /// </param>
    /// <param name="state">
    /// State to be managed around the visit.
    /// </param>
    /// <param name="licensed_active_only">
    /// Whether only licensed, active RuleModules are to be visited.
    /// </param>
    public delegate void RuleModuleVisitor(RuleModule rule_module,
        object state, bool licensed_active_only);
}
