/*
 * Plain mutable holder for VMware Workstation wizard state, reached through the host's
 * ProviderContext; VMwareWorkstationFinalisePage.Next writes stop_action.
 */
using BriveTor.ASM.Common.VMWrapper;
using VMWareVM = BriveTor.ASM.Common.VMWrapper.VMWareVM;
using VMRCClientControlLib;
using System.Diagnostics;

namespace TaskManager.Tasks.VMConfigWizard {
	class VMwareWorkstationContext {
		/// <summary>
		/// Undefined, the first member, is the field's default until Next assigns a choice.
		/// </summary>
		public enum StopAction {
			Undefined,
			PowerOff,
			Suspend,
			Revert,
			LeaveRunning,
		}
		public VMWareVM.VMWareWorkstation provider;
		public VMWareVM.VMWareVirtualMachine vm;
		public string snapshot_path;
		public VMWareVM.VMWareVirtualMachine.Tree<string> snapshots;
		public Process console;
		public StopAction stop_action;
	}
}
