using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// Names one rule by its module, group and rule ids (the key of a sub-action suggestion).
    /// </summary>
    [Serializable]
    public struct RuleModuleGroupRuleId
    {
        /// <summary>
        /// All three ids together name the rule; a default value has all three set to zero.
        /// </summary>
        public int RuleModuleId;
        public int RuleGroupId;
        public int RuleId;
    }
}
