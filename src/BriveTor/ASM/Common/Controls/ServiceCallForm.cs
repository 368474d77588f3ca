using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// The wait dialog the facades show while an asynchronous web service call runs: it closes
    /// when the call finishes (ServiceFinished) and, when cancelling is allowed, its Cancel button
    /// ends it with DialogResult.Cancel.
    /// </summary>
    public class ServiceCallForm : Form
    {
        /// <summary>
        /// Thrown by a facade when the user cancelled the call.
        /// </summary>
        public class CancelledException : Exception
        {
            public CancelledException()
                : base("The service call was cancelled.")
            {
            }
        }

        private IAsyncResult _result;

        public ServiceCallForm(string message, bool allow_cancel)
        {
            Text = "Please wait";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The extra 30 px, used only when cancelling is allowed, hold the Cancel button at y
            // 55.
            ClientSize = new Size(320, allow_cancel ? 90 : 60);
            Controls.Add(new Label { Text = message, Location = new Point(12, 12), Size = new Size(296, 36) });
            if (allow_cancel)
            {
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 55) };
                Controls.Add(cancel);
                CancelButton = cancel;
            }
        }

        /// <summary>
        /// The call's AsyncCallback: closes the dialog once the call has finished.
        /// </summary>
        public void ServiceFinished(IAsyncResult result)
        {
            // This runs on the call's thread, and BeginInvoke moves the close onto the UI thread.
            // Before the handle exists the notice is dropped, and OnShown closes the form instead.
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(CloseFinished));
            }
        }

        /// <summary>
        /// Shows the dialog until the call of <paramref name="result"/> finishes (or is cancelled).
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, IAsyncResult result)
        {
            _result = result;
            // A call that has already finished returns OK at once, without showing the dialog.
            if (result.IsCompleted)
            {
                DialogResult = DialogResult.OK;
                return DialogResult;
            }
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        /// <summary>
        /// Runs <paramref name="worker"/> (with <paramref name="argument"/>) while the dialog shows, and
        /// closes the dialog when it completes (or is cancelled).
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, BackgroundWorker worker, object argument = null)
        {
            // Error is recorded before closing, so the caller can read it after ShowDialog
            // returns.
            worker.RunWorkerCompleted += (sender, e) => { Error = e.Error; CloseFinished(); };
            // The worker starts only once the dialog is shown, so its completion finds the form
            // visible and can close it.
            Shown += delegate { worker.RunWorkerAsync(argument); };
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        /// <summary>
        /// The error the worker of ShowDialog(owner, worker) ended with, if any.
        /// </summary>
        public Exception Error { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // the call may have finished before the window had a handle to be told of it
            if (_result != null && _result.IsCompleted)
            {
                CloseFinished();
            }
        }

        private void CloseFinished()
        {
            // A cancelled dialog stays cancelled, because a late finish does not turn it into OK.
            // A form that is no longer visible is not closed again.
            if (Visible && DialogResult != DialogResult.Cancel)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
