namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// The RemoteAdmin agent of a virtual machine reached by its machine name, over the agent's named pipe
	/// as the current user.
	/// </summary>
	public class RemoteAdmin2 : RemoteAdminClient
	{
		/// <summary>
		/// Connects in the constructor, so creating one can block up to the pipe's connect timeout.
		/// </summary>
		public RemoteAdmin2( string machine_name )
			: base( new NamedPipeTransport( machine_name, "", "" ) )
		{
		}
	}
}
