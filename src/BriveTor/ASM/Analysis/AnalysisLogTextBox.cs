using System.Linq;
using System;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Properties;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Analysis
{
	/// <summary>
	/// Specific kind of log text box providing convenience methods to formatting analysis log messages.
	/// </summary>
	public class AnalysisLogTextBox : LogTextBox
	{
		/// <summary>
		/// Matches text holding a parenthesised part followed by two "::"-separated segments and a
		/// final word. It is unanchored, so it also matches a rule line after
		/// AnalysisMessageRuleProcessing has wrapped it and dots have been added.
		/// </summary>
		readonly Regex currentRuleRegex = new Regex(@"\(.+?\)[\w-\s]+?::[\w\s]+?::\w+");

		/// <summary>
		/// Appends a start notification message.
		/// </summary>
		/// <param name="startDate">Analysis start time.</param>
		public void AppendStartDate(DateTime startDate)
		{
			AppendLine(string.Format(Resources.AnalysisMessageStartedAt, startDate.ToLocalTime().ToString()));
		}

		/// <summary>
		/// Appends a end notification message.
		/// </summary>
		/// <param name="endDate">Analysis end time.</param>
		public void AppendEndDate(DateTime endDate)
		{
			AppendLine(string.Format(Resources.AnalysisMessageFinishedAt, endDate.ToLocalTime().ToString()));
		}
		
		/// <summary>
		/// Appends a line describing the current analysis action.
		/// </summary>
		/// <param name="currentAction">Current analysis action.</param>
		public void AppendCurrentAction(string currentAction)
		{
			// Null when the box holds no complete line. Null is never treated as a rule line and
			// never equals an action, so the first action is always appended.
			var lastLine = GetLastLine();

			if (IsProcessedRuleActionDetail(currentAction))
			{
				if (IsProcessedRuleActionDetail(lastLine))
				{
					// Last line was a blocking rule
					if (!lastLine.Contains(currentAction))
					{
						// New rule being processed
						RemoveLastLine();
						AppendCurrentRuleLine(currentAction);
					}
					else
					{
						// Continue dots
						AppendProgressDot();
					}
				}
				else
				{
					// First rule in log
					AppendCurrentRuleLine(currentAction);
				}

				return;
			}

			// A non-rule action identical to the last line is dropped, so repeated reports add
			// nothing.
			if (!string.Equals(lastLine, currentAction))
			{
				if (IsProcessedRuleActionDetail(lastLine))	// Just an extra precaution
				{
					// Last line was a blocking rule and this isn't but something else
					RemoveLastLine();
				}

				AppendLine(currentAction);
			}
		}

		/// <summary>
		/// Appends a line providing details about a processed analysis rule.
		/// </summary>
		/// <param name="rule">Rule being processed.</param>
		public void AppendProccessedRule(TaskRule rule)
		{
			// Include the extra information going down the tree
			string fullRuleIdentifier = string.Format(Resources.AnalysisFormatFullRuleName, rule.ModuleIdentifier, rule.RuleGroupName, rule.RuleIdentifier, rule.RuleDescription);

			// Don't repeat messages occuring in parallel logic
			if (Lines.Any(l => l.Contains(fullRuleIdentifier))) { return; }

			// Goes above the last line so that the current progress line stays at the bottom.
			AppendBeforeLastLine(fullRuleIdentifier);
		}

		void AppendCurrentRuleLine(string currentRule)
		{
			AppendLine(string.Format(Resources.AnalysisMessageRuleProcessing, currentRule));
		}

		bool IsProcessedRuleActionDetail(string actionDetail)
		{
			// Null or empty never counts as a rule line.
			if (string.IsNullOrEmpty(actionDetail)) { return false; }
			return currentRuleRegex.IsMatch(actionDetail);
		}
	}
}
