namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// A process (or job of processes) started in a virtual machine by the RemoteAdmin agent: the agent's own process
	/// monitor (the RemoteAdminLib interop), with what the capture task reads of it.
	/// </summary>
	public interface IProcessMonitor : RemoteAdminLib.IProcessMonitor
	{
		/// <summary>True when every process of the job has ended.</summary>
		bool IsJobComplete { get; }

		/// <summary>The process's exit code; 259 (STILL_ACTIVE) while it runs.</summary>
		uint ExitCode { get; }

		/// <summary>What the process wrote to its standard output, at most max_bytes of it.</summary>
		byte[] GetStdOutput( int max_bytes );
	}
}
