/*
 * Holds the state shared between Virtual Server wizard steps: the console GUI, the chosen VM and
 * server provider, a string-keyed map of machines, and what to do with the VM when a run stops.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.VMWrapper;
using VMExecutionTaskGui = TaskManager.Tasks.VMExecutionTaskGui;

namespace TaskManager.Tasks.VMConfigWizard
{
	///*******************************************************
	/// Virtual Server Stuff 
	///*******************************************************
	class MSVirtualServerContext
	{
		/// <summary>
		/// Undefined is member 0, so a new context reads Undefined until a stop action is chosen.
		/// </summary>
		public enum StopAction : int {
			Undefined,
			PowerOff,
			SaveState,
			LeaveRunning,
		}

		internal VMExecutionTaskGui console;
		public VSWVirtualMachine vm;
		public VSWVirtualServer provider;
		public Dictionary<string, IVirtualMachine> vms;
		public StopAction stop_action;
	}

}
