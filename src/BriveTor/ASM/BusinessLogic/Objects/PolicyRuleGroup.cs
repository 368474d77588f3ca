/*
 * An internal entity that pairs an affected rule group id with a modification state.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    class PolicyRuleGroup : DefaultEntityBase
    {
        /// <summary>
        /// With these explicit values, default(ModificationEnum) is Unchanged, and Excluded is the
        /// only negative member.
        /// </summary>
        public enum ModificationEnum
        {
            Excluded = -1,
            Unchanged = 0,
            Customised = 1
        }

        private int _affected_rule_group_id;
        private ModificationEnum _modification;

        public int AffectedRuleGroupId
        {
            get { return _affected_rule_group_id; }
            set { _affected_rule_group_id = value; }
        }

        private ModificationEnum Modification
        {
            get { return _modification; }
            set { _modification = value; }
        }
    }
}
