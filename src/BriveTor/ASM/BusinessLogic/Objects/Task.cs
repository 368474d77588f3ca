/*
 * Records the outcome of running one rule in a task. It holds the rule's identifier, description
 * and manifestation, its success and failure reason, start and end times, the rule group's name
 * and description, the module identifier and a duration. It only stores values. Nothing sets
 * RuleFailureReason from RuleSuccess, and nothing works out RuleDuration from the start and end
 * times.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class TaskRule
    {
        private String rule_identifier;
        private String rule_description;
	    private String rule_manifestation;
        /// <summary>
        /// Defaults to false, so a row reads as unsuccessful until RuleSuccess is set.
        /// </summary>
        private Boolean rule_success;
        private String rule_failure_reason;
        /// <summary>
        /// All three times, including the duration held as a DateTime, read DateTime.MinValue until
        /// assigned.
        /// </summary>
        private DateTime rule_started;
        private DateTime rule_ended;
        private String rulegroup_name;
        private String rulegroup_description;
        private String module_identifer;
        private DateTime rule_duration;

        public String RuleIdentifier
        {
            get { return rule_identifier; }
            set { rule_identifier = value; }
        }

        public String RuleDescription
        {
            get { return rule_description; }
            set { rule_description = value; }
        }

        public String RuleManifestation
        {
            get { return rule_manifestation; }
            set { rule_manifestation = value; }
        }

        public Boolean RuleSuccess
        {
            get { return rule_success; }
            set { rule_success = value; }
        }

        public String RuleFailureReason
        {
            get { return rule_failure_reason; }
            set { rule_failure_reason = value; }
        }

        public DateTime RuleStarted
        {
            get { return rule_started; }
            set { rule_started = value; }
        }

        public DateTime RuleEnded
        {
            get { return rule_ended; }
            set { rule_ended = value; }
        }

        public String RuleGroupName
        {
            get { return rulegroup_name; }
            set { rulegroup_name = value; }
        }

        public String RuleGroupDescription
        {
            get { return rulegroup_description; }
            set { rulegroup_description = value; }
        }

        public String ModuleIdentifier
        {
            get { return module_identifer; }
            set { module_identifer = value; }
        }

        public DateTime RuleDuration
        {
            get { return rule_duration; }
            set { rule_duration = value; }
        }
    }
}
