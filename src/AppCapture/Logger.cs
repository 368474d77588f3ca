/*
 * Writes UTF-8 lines to a log file, adding a UTC timestamp line before a write whenever more than
 * 30 seconds have passed since the last one, and flushing after each write.
 */
using System;
using System.IO;

namespace AppCapture
{
	class Logger : IDisposable, ILogger
	{
		TextWriter _stream = null;
		DateTime _last_timestamp = DateTime.MinValue;

		/// <summary>
		/// Creates the log's folder first. Without append the file is truncated; with append the
		/// stream is moved to the end, because OpenOrCreate starts at the beginning.
		/// </summary>
		public Logger(string log_file, bool append_log)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(log_file));

			FileStream fs = new FileStream(log_file, append_log ? FileMode.OpenOrCreate : FileMode.Create, FileAccess.Write, FileShare.Read);
			if (append_log)
				fs.Seek(0, SeekOrigin.End);

			_stream = new StreamWriter(fs, System.Text.Encoding.UTF8);
		}

		public void LogTimestamp()
		{
			_last_timestamp = DateTime.UtcNow;
			_stream.WriteLine("Timestamp: " + _last_timestamp.ToString("s") + "Z");
		}

		private void LogTimestampIfRequired()
		{
			// _last_timestamp starts at MinValue, so the first write always gets a timestamp.
			if ((DateTime.UtcNow - _last_timestamp) > TimeSpan.FromSeconds(30))
				LogTimestamp();
		}

		public void LogLine(string text)
		{
			// Write errors are swallowed, so logging never interrupts the caller.
			try
			{
				LogTimestampIfRequired();
				_stream.WriteLine(text);
				_stream.Flush();
			}
			catch
			{
			}
		}

		public void LogText(string text)
		{
			try
			{
				LogTimestampIfRequired();
				_stream.Write(text);
				_stream.Flush();
			}
			catch
			{
			}
		}

		public void LogError(string text)
		{
			LogLine("------------------------------");
			LogLine("ERROR: " + text);
			LogLine("------------------------------");
		}

		public void LogWarning(string text)
		{
			LogLine("------------------------------");
			LogLine("Warning: " + text);
			LogLine("------------------------------");
		}

		public void Dispose()
		{
			if (_stream != null)
				_stream.Dispose();
		}
	}

}
