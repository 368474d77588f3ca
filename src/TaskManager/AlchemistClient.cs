using ServerCommunication;

namespace TaskManager
{
	/// <summary>
	/// Summary description for AlchemistClient.
	/// </summary>
	internal class AlchemistClient : ClientDefinition
	{
		/// <summary>
		/// Adds nothing to ClientDefinition; name and user agent go straight to the base.
		/// </summary>
		public AlchemistClient(string name, string user_agent) : base(name, user_agent) {}
	}
}
