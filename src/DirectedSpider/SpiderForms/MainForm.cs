using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DirectedSpider.SpiderForms
{
    /// <summary>
    /// The Directed Spider's window: the spidering log, and the commands the user gives the spider while it runs
    /// (go on automatically from a manually navigated page, capture the page shown, cancel).
    /// </summary>
    public class MainForm : Form
    {
        private readonly Spider _spider;
        private readonly ThreadStart _run;
        private readonly bool _autoStart;
        private readonly bool _autoClose;
        private readonly ListBox _log = new ListBox { Location = new Point(12, 12), Size = new Size(560, 300), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, HorizontalScrollbar = true };
        private readonly Button _btnStart = new Button { Text = "Start", Location = new Point(12, 322), Size = new Size(100, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
        private readonly Button _btnAutomatic = new Button { Text = "Go automatic", Location = new Point(118, 322), Size = new Size(100, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Enabled = false };
        private readonly Button _btnCapture = new Button { Text = "Capture page", Location = new Point(224, 322), Size = new Size(100, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Enabled = false };
        private readonly Button _btnCancel = new Button { Text = "Cancel", Location = new Point(472, 322), Size = new Size(100, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

        /// <param name="run">spiders the sites; run on a thread of its own once the user (or, with autoStart, the window) starts it</param>
        public MainForm(Spider spider, ThreadStart run, bool autoStart, bool autoClose)
        {
            _spider = spider;
            _run = run;
            _autoStart = autoStart;
            _autoClose = autoClose;

            Text = "BriveTor Directed Spider";
            ClientSize = new Size(584, 362);
            Controls.AddRange(new Control[] { _log, _btnStart, _btnAutomatic, _btnCapture, _btnCancel });
            _btnStart.Click += (sender, e) => StartSpidering();
            _btnAutomatic.Click += (sender, e) => _spider.GoAutomatic();
            _btnCapture.Click += (sender, e) => _spider.CaptureCurrentPage();
            _btnCancel.Click += (sender, e) => Cancel();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Started only once the window is shown, so its handle exists for the BeginInvoke
            // calls that log lines and report the end of the run.
            if (_autoStart)
            {
                StartSpidering();
            }
        }

        /// <summary>
        /// Adds a line to the log (from any thread)
        /// </summary>
        public void AddLog(string message)
        {
            // Log lines come from the spider's thread; they are queued to the window's thread
            // without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AddLog), message);
                return;
            }
            _log.Items.Add(message);
            // Scrolls so the newest line is in view.
            _log.TopIndex = _log.Items.Count - 1;
        }

        private void StartSpidering()
        {
            _btnStart.Enabled = false;
            _btnAutomatic.Enabled = true;
            _btnCapture.Enabled = true;
            // The run ends by queuing Finished on the window's thread.
            var worker = new Thread(() =>
            {
                _run();
                BeginInvoke(new MethodInvoker(Finished));
            });
            // Single-threaded apartment, as browser automation over COM requires.
            worker.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive once the window closes.
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Runs on the window's thread once the run has returned, whether it ended or was
        /// cancelled.
        /// </summary>
        private void Finished()
        {
            _btnAutomatic.Enabled = false;
            _btnCapture.Enabled = false;
            _btnCancel.Text = "Close";
            if (_autoClose)
            {
                Close();
            }
        }

        private void Cancel()
        {
            // Before the start or after the end there is no run to stop, so the button just closes
            // the window.
            if (_btnCancel.Text == "Close" || _btnStart.Enabled)
            {
                Close();
                return;
            }
            // The flag is set before the event is signalled, so anything woken by the event
            // already sees it.
            SpiderCommands.CancelFlag = true;
            SpiderCommands.Cancel.Set();
            _spider.CloseIE();
        }
    }
}
