/*
 * Dialog window that hosts a CompletedRulesDisplay and a Close button. RefreshCompletedRules loads
 * a single task's rules into the display and then shows the given total time.
 */
using System;
using System.Windows.Forms;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Controls;
using BriveTor.ASM.Facades;
using TaskRule = BriveTor.ASM.Common.WebServices.TaskRule;

namespace BriveTor.ASM.Common.Client.Controls
{
    public partial class CompletedRulesWindow : Form
    {
        public CompletedRulesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The two calls set separate parts of the display: the rule grid and counts, then the time
        /// label.
        /// </summary>
        public void RefreshCompletedRules(int taskId, TimeSpan taskTime) {

            completedRulesDisplay1.RefreshCompletedRules(taskId);
            completedRulesDisplay1.ShowFriendlyTotalTime(taskTime);

        }

        /// <summary>
        /// Closes the window from the Close button.
        /// </summary>
        private void themeButtonOkay_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
