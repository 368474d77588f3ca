using System.Net.Sockets;

namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// A TCP connection to the RemoteAdmin agent of a virtual machine (its RemoteAdminTcpPort). The cancel
	/// callback is called before connecting; it throws to stop a caller's retries.
	/// </summary>
	public class TCPTransport : IRemoteAdminTransport
	{
		public delegate void CancelCallback();

		private TcpClient _client;

		public TCPTransport( string machine_name, int port, CancelCallback cancel_callback )
		{
			// Runs before connecting, so a throwing callback stops the attempt before any socket
			// is opened.
			if( cancel_callback != null )
				cancel_callback();
			// The TcpClient constructor connects at once and throws SocketException when nothing
			// accepts on that port.
			_client = new TcpClient( machine_name, port );
		}

		public void Dispose()
		{
			_client.Close();
		}
	}
}
