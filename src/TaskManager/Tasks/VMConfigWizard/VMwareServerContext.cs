/*
 * Plain mutable holder for VMware Server wizard state, reached through the host's ProviderContext;
 * VMwareServerFinalisePage.Next writes stop_action.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.VMWrapper;
using VMWareVM = BriveTor.ASM.Common.VMWrapper.VMWareVM;
using VMRCClientControlLib;
using System.Diagnostics;

namespace TaskManager.Tasks.VMConfigWizard {
	class VMwareServerContext {
		/// <summary>
		/// A new context's stop_action is Undefined until Next assigns one.
		/// </summary>
		public enum StopAction {
			Undefined,
			PowerOff,
			Suspend,
			Revert,
			LeaveRunning,
		}
		public VMWareVM.VMWareServer provider;
		public Dictionary<string, IVirtualMachine> vms;
		public IVirtualMachine vm;
		public Process console;
		public StopAction stop_action;
	}
}
