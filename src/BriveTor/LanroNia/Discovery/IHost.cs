/*
 * Declares how the host supplies lakeside settings, tests and shows its configuration, lists
 * execution profile names, and queues deployed packages for import.
 */
using System;
using System.Collections.Generic;

using BriveTor.ASM.Common.WebServices;
using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
	public interface IHostLakesideDiscovery
	{
		LakesideSettings GetConfig();
		void TestConfig();
		bool ShowConfig();
		List<String> GetExecutionProfileNames();
		void AddToImport(IEnumerable<DeployedPackage> packages, String execution_profile, bool direct_import);
	}
}
