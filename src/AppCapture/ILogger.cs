namespace AppCapture
{
	/// <summary>
	/// The capture log that the commands' output is written to.
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Writes text to the capture log as one whole line.
		/// </summary>
		void LogLine(string text);
	}
}
