/*
 * Event data for an analysis status update: the task snapshot plus an optional rule-completion
 * summary, which stays null when the single-argument constructor is used.
 */
using BriveTor.ASM.Common.Client.Tasks;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class AnalysisChangedEventArgs : TaskChangedEventArgs
    {
        public AnalysisChangedEventArgs(ProcessingTask task)
            : this(task, null)
        {
        }

        public AnalysisChangedEventArgs(ProcessingTask task, AnalysisCompletedRuleStatus ruleStatus)
            : base(task)
        {
            RuleStatus = ruleStatus;
        }

        public AnalysisCompletedRuleStatus RuleStatus { get; private set; }
    }
}
