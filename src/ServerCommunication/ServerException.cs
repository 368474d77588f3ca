using System;

namespace ServerCommunication
{
	/// <summary>
	/// An error answered by (or in reaching) the BriveTor server.
	/// </summary>
	public class ServerException : ApplicationException
	{
		public ServerException(string description) : this(description, null)
		{
		}

		/// <summary>
		/// details stays null when only a description is given; description is also the exception's
		/// Message.
		/// </summary>
		public ServerException(string description, string details) : base(description)
		{
			this.description = description;
			this.details = details;
		}

		public string description { get; private set; }

		public string details { get; private set; }
	}
}
