/*
 * Holds per-key counts of active and completed rules and the list of completed rules, and exposes
 * each count dictionary's total as a sum of its values.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class AnalysisCompletedRuleStatus
    {
        public Dictionary<string, int> ActiveRuleCount { get; internal set; }

        public Dictionary<string, int> CompletedRuleCount { get; internal set; }

        public int TotalActiveRuleCount
        {
            get { return GetTotalCountForRules(ActiveRuleCount); }
        }

        public int TotalCompletedRuleCount
        {
            get { return GetTotalCountForRules(CompletedRuleCount); }
        }

        public List<TaskRule> CompletedRules { get; internal set; }

        private int GetTotalCountForRules(Dictionary<string, int> rules)
        {
            // A null or empty dictionary gives 0 instead of failing; for example {"a": 3, "b": 4}
            // sums to 7.
            if (rules == null || !rules.Any())
            {
                return 0;
            }
            return rules.Select(kv => kv.Value).Sum();
        }
    }
}
