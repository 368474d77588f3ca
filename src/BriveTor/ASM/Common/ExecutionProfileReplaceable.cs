/*
 * Describes one key/value substitution entry for an execution profile, with a flag for whether its
 * value may be overridden, and supplies the built-in set.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.Properties;

namespace BriveTor.ASM.Common
{
	public class ExecutionProfileReplaceable
	{
		/// <summary>
		/// Builds a new list on every read, so callers can change it without affecting later reads.
		/// The App: and Capture: entries are not overridable. AppToolsFolder and
		/// InstallPackageScript are, and the latter takes its value from the project's resources.
		/// </summary>
		public static List<ExecutionProfileReplaceable> DefaultReplaceables
		{
			get
			{
				return new List<ExecutionProfileReplaceable> {
					new ExecutionProfileReplaceable("App:InstallCommand","All", false),
					new ExecutionProfileReplaceable("App:InstallDriveLetter","Work", false),
					new ExecutionProfileReplaceable("App:InstallWrkDir","and", false),
					new ExecutionProfileReplaceable("App:Manufacturer","no", false),
					new ExecutionProfileReplaceable("App:Name","play", false),
					new ExecutionProfileReplaceable("App:Version","makes", false),
					new ExecutionProfileReplaceable("Capture:Mode","jack", false),
					new ExecutionProfileReplaceable("Capture:ImportInputFile","a", false),
					new ExecutionProfileReplaceable("Capture:InputFile","very", false),
					new ExecutionProfileReplaceable("Capture:OutputDirectory","dull", false),
					new ExecutionProfileReplaceable("Capture:OutputFile","boy", false),
					new ExecutionProfileReplaceable("AppToolsFolder",@"c:\program files\BriveTor\lanronia vm configuration", true),
					new ExecutionProfileReplaceable("InstallPackageScript", Resources.InstallPackageScript, true)
				};
			}
		}
		
		public ExecutionProfileReplaceable(string key, string value, bool overridable)
		{
			Key=key;
			Value=value;
			Overridable=overridable;
		}
		
		public string Key { get; set; }
		public string Value { get; set; }
		public bool Overridable{ get; set; }
	}
}
