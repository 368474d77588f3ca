using System;
using System.Drawing;
using Size = System.Drawing.Size;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Tasks;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// Follows one processing task of the server (opened from the processing queue's task list): its
    /// description, status, current action and progress, polled until the task ends or the window closes.
    /// </summary>
    public class ProcessTaskWindow : Form
    {
        private readonly Label _description = new Label();
        private readonly Label _status = new Label();
        private readonly Label _action = new Label();
        private readonly ProgressBar _progress = new ProgressBar();
        private TasksController _controller;

        public ProcessTaskWindow()
        {
            Text = "Processing task";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(460, 130);
            _description.Location = new Point(12, 12);
            _description.Size = new Size(436, 20);
            _status.Location = new Point(12, 36);
            _status.Size = new Size(436, 20);
            _action.Location = new Point(12, 60);
            _action.Size = new Size(436, 20);
            _progress.Location = new Point(12, 92);
            _progress.Size = new Size(436, 23);
            // Marquee is shown until the task first reports a progress value; after that the bar
            // is continuous.
            _progress.Style = ProgressBarStyle.Marquee;
            Controls.AddRange(new Control[] { _description, _status, _action, _progress });
        }

        /// <summary>
        /// Starts following the task with this id.
        /// </summary>
        public void StartProcessingTask(int taskId)
        {
            // The window only shows status after this is called. Closing it without calling this
            // is allowed, since the controller is null-checked on close.
            _controller = new TasksController(taskId);
            _controller.OnStatusChanged += controller_OnStatusChanged;
            _controller.OnException += controller_OnException;
            _controller.StartProcessingTasks();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Polling stops when the window closes, even if the task is still running.
            if (_controller != null)
                _controller.StopProcessingTasks();
            base.OnFormClosed(e);
        }

        private void controller_OnStatusChanged(object sender, TaskChangedEventArgs e)
        {
            if (e.Task != null)
                UIHelper.SafeInvoke(this, () => ShowStatus(e.Task));
        }

        private void ShowStatus(ProcessingTask task)
        {
            _description.Text = task.Description;
            _status.Text = task.Status.ToString();
            _action.Text = task.CurrentAction;
            if (task.Progress.HasValue)
            {
                _progress.Style = ProgressBarStyle.Continuous;
                // ProgressBar.Value throws outside Minimum..Maximum, so the value is clamped; 120
                // shows as 100 with the default range.
                _progress.Value = Math.Max(_progress.Minimum, Math.Min(_progress.Maximum, task.Progress.Value));
            }
            // These three statuses are final: polling stops, and the task result replaces the
            // current action text.
            if (task.Status == StatusEnum.COMPLETED || task.Status == StatusEnum.FAILED || task.Status == StatusEnum.CANCELLED)
            {
                _controller.StopProcessingTasks();
                _action.Text = task.Result;
            }
        }

        private void controller_OnException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only the message is shown, and the task keeps being followed.
            UIHelper.SafeInvoke(this, () => _action.Text = ((Exception)e.ExceptionObject).Message);
        }
    }
}
