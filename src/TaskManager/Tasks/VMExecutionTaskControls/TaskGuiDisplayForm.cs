using System.Windows.Forms;

namespace TaskManager.Tasks.VMExecutionTaskControls
{
    // this is a form that contains a graphic overlay that can be displayed to obstruct the VM buffer
    public partial class TaskGuiDisplayForm : Form
    {
        public TaskGuiDisplayForm()
        {
            InitializeComponent();
        }

        private void TaskGuiDisplayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the form so it can be shown again. Other close reasons still
            // close it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
