using System;

namespace AppCapture
{
	/// <summary>
	/// A process started by a command of the execution profile (a managed Process or a raw process handle).
	/// </summary>
	internal interface IProcess : IDisposable
	{
		int ExitCode { get; }
		/// <summary>
		/// Ends the process, giving it exit_code as its exit code.
		/// </summary>
		void Terminate(uint exit_code);
	}
}
