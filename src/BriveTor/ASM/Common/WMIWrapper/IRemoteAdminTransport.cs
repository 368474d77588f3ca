using System;

namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// A connection to the RemoteAdmin agent running inside a virtual machine (over a named pipe or TCP).
	/// </summary>
	public interface IRemoteAdminTransport : IDisposable
	{
	}
}
