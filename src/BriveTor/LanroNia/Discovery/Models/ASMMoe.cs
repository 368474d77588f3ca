using System;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.LanroNia.Discovery.Models
{
	/// <summary>
	/// The ASMMoe web service at the given LanroNia base URL, called with the given user's session token.
	/// </summary>
	public class ASMMoe : BriveTor.ASM.Common.WebServices.ASMMoe
	{
		string _user_token;

		public ASMMoe(string lanronia_base_url, string user_token)
		{
			// Trailing '/' and '\' are trimmed, so a base of "x/" or "x" both give
			// "x/ASMMoe.asmx".
			Url = lanronia_base_url.TrimEnd(new char[] { '/', '\\' }) + "/ASMMoe.asmx";
			_user_token = user_token;
		}

		/// <summary>
		/// The stored session token is passed on every call.
		/// </summary>
		public DeployedPackage[] GetDeployedPackages()
		{
			return GetDeployedPackages(_user_token, null);
		}

		public DeployedPackage[] UpdateDiscoveredApplications(DeployedPackage[] changed_deployed_packages, DeployedPackage[] changed_discovered_packages)
		{
			return UpdateDiscoveredApplications(_user_token, changed_deployed_packages, changed_discovered_packages);
		}
	}
}
