using System;
using System.Diagnostics;
namespace BriveTor.ASM.Common
{
	/// <summary>
	/// Provides diagnostic features that can be debugged.
	/// </summary>
	public class Debug
	{
		public delegate void DebugDelegate();
		/// <summary>
		/// Executes a debugging action.
		/// </summary>
		/// <param name="debugging_host">Host that can execute the debugging action,</param>
		/// <param name="debug_delegate">The debugging action</param>
		/// <remarks>
		/// The action is only executed in debug builds and only on the named host machine.
		/// </remarks>
		[Conditional("DEBUG")] public static void MyStuff(string debugging_host, DebugDelegate debug_delegate)
		{
			// The match is case-insensitive. Conditional("DEBUG") removes whole calls, including
			// argument evaluation, from other builds.
			if(string.Compare(System.Environment.GetEnvironmentVariable("COMPUTERNAME"),debugging_host,true)==0) 
			{
				debug_delegate(); 
			}
		}
	}
}
