using System.Collections.Generic;
using BriveTor.ASM.Common.WMIWrapper;

namespace TaskManager.Tasks
{
	/// <summary>
	/// The execution profiles a user starts with, before any are edited and saved in the preferences.
	/// </summary>
	public static class ExecutionProfilesEditor
	{
		/// <summary>
		/// "Snapshot" (the user installs by hand while the machine is captured) for everyone; with
		/// Production Manager also "Install", which runs the application's install command itself.
		/// </summary>
		public static List<VMExecutionProfile> GetDefaultExecutionProfiles(bool production_manager)
		{
			// "Snapshot" is always first. "Install" is added only when production_manager is true.
			// Both are stamped with CurrentVersion.
			List<VMExecutionProfile> profiles = new List<VMExecutionProfile>();
			VMExecutionProfile snapshot = new VMExecutionProfile("Snapshot", true);
			snapshot.Version = VMExecutionProfile.CurrentVersion;
			profiles.Add(snapshot);
			if (production_manager)
			{
				VMExecutionProfile install = new VMExecutionProfile("Install", false);
				install.Version = VMExecutionProfile.CurrentVersion;
				// The install command and working directory are stored as "$(App:...)" placeholder
				// text, not as concrete paths.
				install.Commands.Add(VMExecutionProfile.CanonicalBuildCommand("Install", "$(App:InstallCommand)", "$(App:InstallWrkDir)",
					VMExecutionProfile.Command.WaitTypeEnum.WaitForJob, ShowWindowFlags.SW_SHOWNORMAL, false, null));
				profiles.Add(install);
			}
			return profiles;
		}
	}
}
