/*
 * Defines the contract for a discovery source and the applications it reports. A source is
 * disposable, has a name and an untyped settings object, and hands out applications through
 * repeated GetNextApplications calls. Each application carries its identity, counts and
 * percentages of machines and users, usage frequency, first and last use dates and a source name.
 * It can also build a Windows Forms details control under a given parent.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.LanroNia.Discovery.Models
{
	public interface IDiscoveredApplication
	{
		string Manufacturer { get; }
		string Name { get; }
		string Version { get; }

		int DiscoveredMachines { get; }
		int InstalledMachines { get; }
		int InstalledMachinesPercent { get; }
		int DiscoveredUsers { get; }

		int ActiveMachines { get; }
		int ActiveMachinesPercent { get; }
		int ActiveUsers { get; }
		int ActiveUsersPercent { get; }

		int TotalUses { get; }
		int UsesPerYear { get; }
		int UsesPerMonth { get; }
		int UsesPerDay { get; }

        DateTime? FirstUse { get; }
        DateTime? LastUse { get; }

        string UniqueIdentifier { get; }
		string Source { get; }

		System.Windows.Forms.Control GetDetailsControl(System.Windows.Forms.Control parent_control, object settings);
	}

	public interface IDiscoverApplications : IDisposable
	{
		IList<IDiscoveredApplication> GetNextApplications(int count);

		string SourceName { get; }
		object Settings { get; }
	}
}
