using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WebServices.Security;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM.ProcessingTasks
{
    /// <summary>
    /// Administration - Tasks: the tasks queued on the server, which can be cancelled, and whether the queue runs
    /// </summary>
    public partial class TasksForm : BaseForm
    {
        private bool _loading;

        public TasksForm() : base(UIHelper.HelpMapping.TasksForm)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            base.Activated();
            LoadTasks();
        }

        /// <summary>
        /// Reads the queued tasks and the state of the queue
        /// </summary>
        private void LoadTasks()
        {
            _loading = true;
            chkQueueEnabled.Checked = ProcessingQueueFacade.GetQueueEnabled();
            _loading = false;

            gridTasks.Rows.Clear();
            foreach (ProcessingQueueTask task in ProcessingQueueFacade.RetrieveAllQueuedItems() ?? new ProcessingQueueTask[0])
            {
                int index = gridTasks.Rows.Add(task.QueueItemID, task.TaskName, task.TaskPurpose, task.Username,
                                               task.QueueStatus, task.TaskStatus, task.TimeQueued, task.TaskResult);
                gridTasks.Rows[index].Tag = task;
            }
        }

        private void btnCancelTask_Click(object sender, EventArgs e)
        {
            if (gridTasks.CurrentRow == null)
                return;
            var task = (ProcessingQueueTask)gridTasks.CurrentRow.Tag;

            if (!RoleFacade.CheckRolePermission(UIPrivileges.Processing_Tasks_Administer) &&
                !string.Equals(task.Username, UserProfile.Instance.Username, StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("You do not have permission to cancel this task. You must be the owner or an Administrator to cancel this task.",
                                "Access is denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show("Are you sure you wish to Cancel the " + task.TaskName + " task?", "Are you sure?",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            ProcessingQueueFacade.CancelQueuedTask(task.QueueItemID);
            if (task.QueueStatus != null && task.QueueStatus.ToUpper().Contains("PROCESSING"))
                ProcessingTasksFacade.CancelTask(task.ItemTaskID);
            LoadTasks();
        }

        private void btnCancelAll_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you wish to Cancel all the queued tasks?", "Are you sure?",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            ProcessingQueueFacade.CancelAllQueuedTasks();
            LoadTasks();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadTasks();
        }

        private void chkQueueEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!_loading)
                ProcessingQueueFacade.SetQueueEnabled(chkQueueEnabled.Checked);
        }
    }
}
