using System;

namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// Stand-in for the client of the RemoteAdmin agent that runs inside a capture virtual machine (a host the
	/// product drives, not part of this build): it holds the transport its callers connected, and each request
	/// fails with a NotSupportedException, as a VM without the agent would.
	/// </summary>
	public class RemoteAdminClient : IRemoteAdmin2
	{
		private IRemoteAdminTransport _transport;

		public RemoteAdminClient( IRemoteAdminTransport transport )
		{
			_transport = transport;
		}

		/// <summary>
		/// Every request of this client throws NotSupportedException, so callers have to expect it
		/// from each of them.
		/// </summary>
		public void WriteFile( string path, byte[] contents, bool overwrite )
		{
			throw NotAvailable();
		}

		public IProcessMonitor CreateProcess( string command_line, ShowWindowFlags show_window, string working_directory, bool capture_output )
		{
			throw NotAvailable();
		}

		public IProcessMonitor CreateProcessInNewJob( string command_line, ShowWindowFlags show_window, string working_directory, bool capture_output )
		{
			throw NotAvailable();
		}

		public void GetFolder( string local_folder, string vm_folder )
		{
			throw NotAvailable();
		}

		/// <summary>
		/// A new exception for each call, so every throw gets its own stack trace.
		/// </summary>
		private static Exception NotAvailable()
		{
			return new NotSupportedException( "The RemoteAdmin agent of the virtual machine is not available in this build." );
		}
	}
}
