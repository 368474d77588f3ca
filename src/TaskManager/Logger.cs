using System;
using System.IO;

namespace TaskManager
{
	/// <summary>
	/// The log and the status of one task on one file; status changes are raised to the broker.
	/// </summary>
	public class Logger
	{
		public delegate void StatusChangedDelegate(Logger logger);

		public event StatusChangedDelegate StatusChanged;

		private TaskStatus _status;
		private string _status_line_one;
		private string _status_line_two;

		/// <summary>
		/// Opens log_file for appending, so earlier entries are kept. Only this constructor sets
		/// LogFile.
		/// </summary>
		public Logger(string log_file)
		{
			LogFile = log_file;
			LogStream = new StreamWriter(log_file, true);
		}

		/// <summary>
		/// Writes to a stream the caller supplies. LogFile stays null.
		/// </summary>
		public Logger(StreamWriter log_stream)
		{
			LogStream = log_stream;
		}

		public StreamWriter LogStream { get; private set; }

		public string LogFile { get; private set; }

		public bool HasWarnings { get; set; }

		public TaskStatus Status
		{
			get { return _status; }
			// Each status setter raises StatusChanged, even when the new value equals the old one.
			set { _status = value; on_status_changed(); }
		}

		public string StatusLineOne
		{
			get { return _status_line_one; }
			set { _status_line_one = value; on_status_changed(); }
		}

		public string StatusLineTwo
		{
			get { return _status_line_two; }
			set { _status_line_two = value; on_status_changed(); }
		}

		/// <summary>
		/// Writes the time to the log and flushes it.
		/// </summary>
		public void LogTimestamp()
		{
			// The flush puts each timestamp in the file at once, not when the stream is closed.
			LogStream.WriteLine("[{0}]", DateTime.Now);
			LogStream.Flush();
		}

		private void on_status_changed()
		{
			if (StatusChanged != null)
			{
				StatusChanged(this);
			}
		}
	}
}
