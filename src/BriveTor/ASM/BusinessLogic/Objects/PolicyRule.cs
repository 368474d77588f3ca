/*
 * Holds one rule's modification state as a PolicyRuleGroup.ModificationEnum value.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class PolicyRule
    {
        private PolicyRuleGroup.ModificationEnum _modification;
        /// <summary>
        /// This must stay internal: PolicyRuleGroup is internal, and a public property of its
        /// nested enum would not compile.
        /// </summary>
        internal PolicyRuleGroup.ModificationEnum Modification
        {
            get { return _modification; }
            set { _modification = value; }
        }
    }
}
