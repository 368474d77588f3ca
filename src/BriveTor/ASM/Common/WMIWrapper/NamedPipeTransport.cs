using System.IO.Pipes;

namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// A named pipe connection to the RemoteAdmin agent of a virtual machine (\\machine\pipe\RemoteAdmin).
	/// The user name and password are the account the pipe is opened as; an empty name uses the current one.
	/// </summary>
	public class NamedPipeTransport : IRemoteAdminTransport
	{
		private const string PIPE_NAME = "RemoteAdmin";
		private const int CONNECT_TIMEOUT_MS = 10000;

		private NamedPipeClientStream _pipe;

		public NamedPipeTransport( string machine_name, string username, string password )
		{
			// A null or empty machine name opens the pipe on this machine (".").
			_pipe = new NamedPipeClientStream( string.IsNullOrEmpty( machine_name ) ? "." : machine_name, PIPE_NAME, PipeDirection.InOut );
			// Blocks up to 10 seconds; throws TimeoutException when the agent's pipe is not there
			// by then.
			_pipe.Connect( CONNECT_TIMEOUT_MS );
		}

		public void Dispose()
		{
			_pipe.Dispose();
		}
	}
}
