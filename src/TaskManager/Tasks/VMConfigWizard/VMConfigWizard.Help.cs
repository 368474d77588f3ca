using System;
using System.Windows.Forms;

namespace TaskManager.Tasks.VMConfigWizard {
    public partial class VMConfigWizard {
        /// <summary>
        /// Activate the help function of the page from a dialog's help button (TaskForm.ShowHelp).
        /// </summary>
        public void ShowHelp(object sender, EventArgs e) {
            // Has the EventHandler signature so it can be attached directly to a Click event.
            ShowHelp();
        }
    }
}
