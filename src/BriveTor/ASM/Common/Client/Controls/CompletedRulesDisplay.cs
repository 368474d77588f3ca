/*
 * User control that lists the completed rules of one or more tasks in a read-only grid and sums up
 * how many succeeded and failed. Each call to RefreshCompletedRules fetches rules per task from
 * RuleFacade, clears the data source, adds one row per rule and sets the summary labels and
 * failure icon from the counts. The grid columns are created lazily on the first refresh, guarded
 * by _rulesGridinitialised, so later refreshes reuse them. ShowFriendlyTotalTime works on its own
 * and only sets the time label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Controls;
using BriveTor.ASM.Facades;
using TaskRule = BriveTor.ASM.Common.WebServices.TaskRule;

namespace BriveTor.ASM.Common.Client.Controls
{
    /// <summary>
    /// Summary Description for CompletedRulesDisplay.
    /// </summary>
    public partial class CompletedRulesDisplay: UserControl
    {
        #region Declare Constants
        // declare text rows
        private const string ColumnNameAlgorithmSucceeded   = "Algorithm Succeeded"        ;
        /// <summary>
        /// Each name is both the data-source column key and the key later used to index the grid
        /// band's columns, so the two uses stay in step through these constants.
        /// </summary>
        private const string ColumnNameModule               = "Report"                     ;
        private const string ColumnNameRuleGroup            = "Algorithm Group"            ;
        private const string ColumnNameRuleIdentifier       = "Algorithm"                  ;
        private const string ColumnNameManifestation        = "Manifestation"              ;
        private const string ColumnNameTimeTaken            = "Time Taken"              ;
        private const string ColumnNameFailureReason        = "Failure Reason"             ;
        #endregion

        #region Declare Members
        /// <summary>
        /// Set after the columns are added so that a second refresh does not try to add the same
        /// columns again.
        /// </summary>
        private bool _rulesGridinitialised = false;
        #endregion

        public CompletedRulesDisplay()
        {
            InitializeComponent();
        }

        #region Public Properties

        public bool RulesGridVisible
        {
            get {   return this.gridRules.Visible;      }
            set {   this.gridRules.Visible = value;     }
        }

        public bool AnyRules
        {
            get
            {
                if (this.rulesDataSource == null)
                {
                    return false;
                }

                // Reflects the rows from the latest refresh; before any refresh no rows have been
                // added, so it returns false.
                return (rulesDataSource.Rows.Count > 0);
            }
        }

        /// <summary>
        /// The columns must be added to the data source before the grid band can be indexed by
        /// name, since the grid's band is built from the bound data source.
        /// </summary>
        private void InitialiseRulesGrid()
        {
            if (!_rulesGridinitialised)
            {
                this.rulesDataSource.Band.Columns.Add(ColumnNameAlgorithmSucceeded);
                this.rulesDataSource.Band.Columns.Add(ColumnNameModule);
                this.rulesDataSource.Band.Columns.Add(ColumnNameRuleGroup);
                this.rulesDataSource.Band.Columns.Add(ColumnNameRuleIdentifier);
                this.rulesDataSource.Band.Columns.Add(ColumnNameManifestation);
                // Typed as TimeSpan so values are stored and sorted as durations; the other
                // columns are added without a type.
                this.rulesDataSource.Band.Columns.Add(ColumnNameTimeTaken, typeof(TimeSpan));
                this.rulesDataSource.Band.Columns.Add(ColumnNameFailureReason);

                // Group-by is enabled explicitly on these four columns only.
                gridRules.DisplayLayout.Bands[0].Columns[ColumnNameRuleIdentifier].AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
                gridRules.DisplayLayout.Bands[0].Columns[ColumnNameManifestation].AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
                gridRules.DisplayLayout.Bands[0].Columns[ColumnNameTimeTaken].AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
                gridRules.DisplayLayout.Bands[0].Columns[ColumnNameFailureReason].AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;

                _rulesGridinitialised = true;
            }

        }

        /// <summary>
        /// Picks the two largest non-zero units: 1 day 3 h 20 min gives "1 days, 3 hours" and 2 h 5
        /// min gives "2 hours, 5 mins". Under a minute, TotalSeconds keeps the fraction, so 12.5 s
        /// gives "12.5 seconds"; a negative span also lands in this last branch.
        /// </summary>
        public void ShowFriendlyTotalTime(TimeSpan ts)
        {
            if (ts.Days > 0)
            {
                lblTotalAnalysisTime.Text = ts.Days.ToString() + " days, " + ts.Hours.ToString() + " hours";
            }
            else if (ts.Hours > 0)
            {
                lblTotalAnalysisTime.Text = ts.Hours.ToString() + " hours, " + ts.Minutes.ToString() + " mins";
            }
            else if (ts.Minutes > 0)
            {
                lblTotalAnalysisTime.Text = ts.Minutes.ToString() + " mins, " + ts.Seconds.ToString() + " secs";
            }
            else
            {
                lblTotalAnalysisTime.Text = ts.TotalSeconds.ToString() + " seconds";
            }
        }
        #endregion

        #region Public methods

        public void RefreshCompletedRules(int taskId)
        {
            // Wraps the single id so both overloads share one loading path.
            this.RefreshCompletedRules(new List<int>{taskId});
        }

        public void RefreshCompletedRules(List<int> taskIds)
        {
            // set up the rules grid if not done already
            if (!_rulesGridinitialised)
            {
                this.InitialiseRulesGrid();
            }

            int successCount = 0;
            int failureCount = 0;
            int totalCount = 0;

            // Rows are cleared first so repeated refreshes replace the list instead of appending
            // to it.
            this.rulesDataSource.Rows.Clear();

            // load completed rules from each task
            foreach (int taskid in taskIds)
            {
                TaskRule[] rules = RuleFacade.RetrieveCompletedRules(taskid);
                // A null result for a task is skipped and adds nothing to the totals.
                if (rules != null)
                {
                    totalCount += rules.Length;

                    for (int ruleCount = 0; ruleCount < rules.Length; ruleCount++)
                    {
                        Infragistics.Win.UltraWinDataSource.UltraDataRow row = rulesDataSource.Rows.Add();
                        row[ColumnNameAlgorithmSucceeded] = rules[ruleCount].RuleSuccess;
                        row[ColumnNameModule] = rules[ruleCount].ModuleIdentifier;
                        row[ColumnNameRuleGroup] = rules[ruleCount].RuleGroupName;
                        row[ColumnNameRuleIdentifier] = rules[ruleCount].RuleIdentifier;
                        // Leading spaces and newlines are stripped so the cell text starts with
                        // visible content.
                        row[ColumnNameManifestation] = rules[ruleCount].RuleManifestation.TrimStart(new char[] { ' ', '\n' });
                        // Time taken is the rule's end time minus its start time.
                        TimeSpan totalTime = rules[ruleCount].RuleEnded - rules[ruleCount].RuleStarted;
                        row[ColumnNameTimeTaken] = totalTime;
                        row[ColumnNameFailureReason] = rules[ruleCount].RuleFailureReason;

                        if (rules[ruleCount].RuleSuccess)
                        {
                            successCount++;
                        }
                        else
                        {
                            failureCount++;
                        }
                    }
                }
            }

            // The failure icon and label show only when at least one rule failed; the success
            // label is always shown.
            if(failureCount == 0)
            {
                this.pictureBox2.Visible=false;
                this.lblFailed.Visible=false;
            }
            else
            {
                this.pictureBox2.Visible=true;
                this.lblFailed.Visible=true;
            }

            // Sorts descending and groups by the success column, so succeeded rules are listed
            // before failed ones.
            gridRules.DisplayLayout.Bands[0].SortedColumns.Add(ColumnNameAlgorithmSucceeded,
                true, true);

            // For example 3 successes among 5 rules gives "3 out of 5 algorithms succeeded" and "2
            // out of 5 algorithms failed".
            this.lblSuceeded.Text = successCount.ToString() + " out of "
                + totalCount.ToString() + " algorithms succeeded";

            this.lblFailed.Text = failureCount.ToString() + " out of "
                + totalCount.ToString() + " algorithms failed";


        }

        #endregion
	}
}
