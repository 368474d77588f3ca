/*
 * Defines the per-user profile contract: who is signed in, the session string, login details, a
 * database identifier and a read-only persistent data store.
 */
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Interfaces;

namespace BriveTor.ASM.Facades.Interfaces
{
	public interface IUserProfile
	{
		User UserInfo {get; set;}
		string Session{get; set;}
		bool AutoLogin{get; set;}
        string Username { get; set; }
        string Password { get; set; }
        string DatabaseIdentifier { get; set; }

		IPersistentData Data { get;}
	}
}
