namespace ServerCommunication
{
	/// <summary>
	/// The client program as it names itself to a server: its name and the user agent of its requests.
	/// </summary>
	class ClientDefinition
	{
		/// <summary>
		/// user_agent becomes the UserAgent header of every ServerProxy post and of the login
		/// service calls.
		/// </summary>
		public ClientDefinition(string name, string user_agent)
		{
			this.name = name;
			this.user_agent = user_agent;
		}

		public string name;

		public string user_agent;
	}
}
