using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.ProcessingTasks
{
    /// <summary>
    /// Administration - Tasks: the tasks queued on the server (QueueTaskDisplay, where they can be cancelled), and
    /// whether the queue runs
    /// </summary>
    public partial class TasksForm : BaseForm
    {
        private bool _loading;

        public TasksForm() : base(UIHelper.HelpMapping.TasksForm)
        {
            InitializeComponent();
            // Cancelling a task in the display is passed on to the server by the task's id.
            queueTaskDisplay.OnTaskCancelClicked += taskid => ProcessingTasksFacade.CancelTask(taskid);
        }

        public override void Activated()
        {
            base.Activated();
            // Setting Checked raises CheckedChanged; the flag stops the value just read from the
            // server being sent back to it.
            _loading = true;
            chkQueueEnabled.Checked = ProcessingQueueFacade.GetQueueEnabled();
            _loading = false;
            queueTaskDisplay.Initialise();
        }

        public override void Deactivated()
        {
            queueTaskDisplay.Deactivated();
            base.Deactivated();
        }

        private void chkQueueEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!_loading)
                ProcessingQueueFacade.SetQueueEnabled(chkQueueEnabled.Checked);
        }
    }
}
