using System;
using System.Drawing;
using Size = System.Drawing.Size;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Client.Tasks;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Waits on a processing task of the server (e.g. deleting applications): shows what is being done and
    /// the task's progress, and closes when the task has completed, failed or been cancelled.
    /// </summary>
    public class LongRunningProcess : Form
    {
        private readonly ProgressBar _progress = new ProgressBar();
        private readonly TasksController _controller;

        /// <param name="task">the task the server runs</param>
        /// <param name="message">what the user waits for</param>
        /// <param name="caption">title of the window</param>
        public LongRunningProcess(ProcessingTask task, string message, string caption)
        {
            // Holds the caller's task until the first status update replaces it.
            Task = task;
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the user cannot close the wait. Only a final status or a
            // controller exception closes it.
            ControlBox = false;
            ShowInTaskbar = false;
            BackColor = BriveTorColours.ControlLight;
            ClientSize = new Size(420, 100);

            Label label = new Label { Text = message, Font = BriveTorFonts.Text, ForeColor = BriveTorColours.TextDark, Location = new Point(12, 12), Size = new Size(396, 40) };
            _progress.Location = new Point(12, 60);
            _progress.Size = new Size(396, 23);
            // Marquee until the server reports a progress value. After that the bar stays
            // Continuous.
            _progress.Style = ProgressBarStyle.Marquee;
            Controls.AddRange(new Control[] { label, _progress });

            _controller = new TasksController(task.Id);
            _controller.OnStatusChanged += controller_OnStatusChanged;
            _controller.OnException += controller_OnException;
        }

        /// <summary>
        /// The task as last read from the server
        /// </summary>
        public ProcessingTask Task { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Polling starts only once the window is shown, so the handlers' SafeInvoke and Close
            // act on a window that exists.
            _controller.StartProcessingTasks();
        }

        private void controller_OnStatusChanged(object sender, TaskChangedEventArgs e)
        {
            // Updates that carry no task are ignored, which leaves Task at its last value.
            if (e.Task != null)
                UIHelper.SafeInvoke(this, () => ShowStatus(e.Task));
        }

        private void ShowStatus(ProcessingTask task)
        {
            Task = task;
            if (task.Progress.HasValue)
            {
                _progress.Style = ProgressBarStyle.Continuous;
                _progress.Value = AnalysisHelper.GetProgressValueFromProcessingTask(task);
            }
            // Any other status keeps the window open and waiting for the next update.
            if (task.Status == StatusEnum.COMPLETED || task.Status == StatusEnum.FAILED || task.Status == StatusEnum.CANCELLED)
            {
                // Only COMPLETED gives OK. FAILED and CANCELLED both give Abort, so callers cannot
                // tell them apart except through Task.Status.
                DialogResult = task.Status == StatusEnum.COMPLETED ? DialogResult.OK : DialogResult.Abort;
                Close();
            }
        }

        private void controller_OnException(object sender, UnhandledExceptionEventArgs e)
        {
            // The controller may raise this off the UI thread, so the dialog and Close are
            // marshalled onto it.
            UIHelper.SafeInvoke(this, () =>
            {
                new ThemedMessageBox(Text, "Unable to follow the task", ((Exception)e.ExceptionObject).Message).ShowDialog(this);
                // A lost connection to the task ends the wait as Abort. Task keeps the last status
                // that was read.
                DialogResult = DialogResult.Abort;
                Close();
            });
        }
    }
}
