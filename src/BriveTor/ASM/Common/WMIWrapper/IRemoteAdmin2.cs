namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// What the capture task asks of the RemoteAdmin agent inside a virtual machine: writing files, starting
	/// processes and copying a folder of the VM to this machine.
	/// </summary>
	public interface IRemoteAdmin2
	{
		void WriteFile( string path, byte[] contents, bool overwrite );
		/// <summary>
		/// With capture_output the output is read later through the monitor's GetStdOutput.
		/// </summary>
		IProcessMonitor CreateProcess( string command_line, ShowWindowFlags show_window, string working_directory, bool capture_output );
		/// <summary>
		/// Starts the process in a job of its own, which the monitor's IsJobComplete reports on.
		/// </summary>
		IProcessMonitor CreateProcessInNewJob( string command_line, ShowWindowFlags show_window, string working_directory, bool capture_output );
		/// <summary>
		/// The local folder comes first, then the VM folder.
		/// </summary>
		void GetFolder( string local_folder, string vm_folder );
	}
}
