using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AppCapture.Controls
{
	/// <summary>
	/// Shows the progress, the status text and the log that a running task writes (Unicode text) to a stream
	/// </summary>
	public class LogControl : UserControl
	{
		public ProgressBar progressBar1;
		public Label lblStatusText;
		private TextBox txtLog;
		private Timer tmrUpdate;

		StreamReader _log_reader;

		public LogControl()
		{
			progressBar1 = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };
			lblStatusText = new Label { Dock = DockStyle.Top, Height = 20 };
			txtLog = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
			this.Controls.Add(txtLog);
			this.Controls.Add(lblStatusText);
			this.Controls.Add(progressBar1);

			// Polls every 500 ms, and only while visible; while hidden the text falls behind until
			// a visible tick or an UpdateLog call.
			tmrUpdate = new Timer { Interval = 500 };
			tmrUpdate.Tick += delegate { if (this.Visible) UpdateLog(); };
			tmrUpdate.Start();
		}

		public Stream Log
		{
			set
			{
				// The stream must hold UTF-16 little-endian text. A new stream clears the shown
				// log; null stops updates.
				_log_reader = value == null ? null : new StreamReader(value, Encoding.Unicode);
				txtLog.Clear();
			}
		}

		/// <summary>
		/// Appends what was written to the log since the last update
		/// </summary>
		public void UpdateLog()
		{
			if (_log_reader == null)
				return;

			// The reader keeps its position, so each call returns only text added since the last
			// one, or an empty string.
			string text = _log_reader.ReadToEnd();
			if (text.Length > 0)
				txtLog.AppendText(text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				tmrUpdate.Dispose();
			base.Dispose(disposing);
		}
	}
}
