using System;
using System.Reflection;
using System.Web.Services.Protocols;
using BriveTor.ASM.Common.WebServices;

namespace ServerCommunication
{
	/// <summary>
	/// The BriveTor server as the task manager's tasks reach it: its ASMX services under one base url, and the session.
	/// </summary>
	public class ASMServer
	{
		private readonly string _app_name;
		private readonly string _web_services;

		public ASMServer(string app_name, string web_services)
		{
			_app_name = app_name;
			_web_services = web_services.EndsWith("/") ? web_services : web_services + "/";
		}

		public string SessionId { get; set; }

		public string Username { get; private set; }

		/// <summary>
		/// Returns the proxy of the named service (e.g. ASMApplication) pointing at this server.
		/// </summary>
		public T OpenService<T>() where T : SoapHttpClientProtocol, new()
		{
			T service = new T();
			// The proxy class name is the .asmx file name, e.g. ASMAuthoriser maps to
			// <base>/ASMAuthoriser.asmx.
			service.Url = _web_services + typeof(T).Name + ".asmx";
			service.UserAgent = _app_name;
			return service;
		}

		/// <summary>
		/// Logs on through the authoriser service and keeps the session token.
		/// </summary>
		public void Login(string username, string password, string server, string database, string sqlusername, string sqlpassword)
		{
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			LoginResult result;
			try
			{
				// Sends the four parts of this assembly's version. The server, sqlusername and
				// sqlpassword arguments are not passed on.
				result = OpenService<ASMAuthoriser>().Login(username, password, database, false, version.Major, version.Minor, version.Build, version.Revision);
			}
			catch (Exception e)
			{
				// Any failure, SOAP fault or network error alike, surfaces as ServerException with
				// only the message kept.
				throw new ServerException(e.Message);
			}
			// Session and user are set only after a successful call, so a failed login leaves both
			// unchanged.
			SessionId = result.Token;
			Username = username;
		}
	}
}
