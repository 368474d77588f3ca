namespace TaskManager
{
	/// <summary>
	/// Logs the task manager on to the BriveTor server.
	/// </summary>
	public interface ILoginManager
	{
		/// <summary>
		/// The task manager login and the SQL login are passed as separate pairs of credentials.
		/// </summary>
		void login(string username, string password, string server, string database, string sqlusername, string sqlpassword);
	}
}
