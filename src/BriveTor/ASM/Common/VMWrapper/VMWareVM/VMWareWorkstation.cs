/*
 * Connects to the local VMware Workstation and reverts a VM to a snapshot path set beforehand.
 */
using Interop.VixCOM;

namespace BriveTor.ASM.Common.VMWrapper.VMWareVM
{
	public class VMWareWorkstation: VMWareProvider
	{
		private string _base_snap_path;

		/// <summary>
		/// Passes no server, port, username or password, so the connection is local with the
		/// workstation service type.
		/// </summary>
		public VMWareWorkstation(check_for_cancelled cancelled):
			base(null, 0, (int)VixInterop.VixServiceProvider.VIX_SERVICEPROVIDER_VMWARE_WORKSTATION, null, null, cancelled)
		{
		}

		public static bool DetectLocal()
		{
			return (VMWareProvider.DetectLocal() == (int)VixInterop.VixServiceProvider.VIX_SERVICEPROVIDER_VMWARE_WORKSTATION);
		}

		public string SnapshotPath
		{
			get { return _base_snap_path; }
			set { _base_snap_path = value; }
		}

		public void RevertVM(IVirtualMachine vm, string snapshot_path)
		{
			VMWareVirtualMachine vmware_vm = (VMWareVirtualMachine)vm;
			vmware_vm.RevertToSnapshot(snapshot_path);
		}
		

		// Do not need to override the CloneVM or RemoveVM, because they don't work

		public override IVirtualMachine RevertVM(IVirtualMachine baseVM, IVirtualMachine clonedVM, System.Collections.Specialized.StringDictionary path_mappings)
		{
			// Uses SnapshotPath, so it must be set before this call; clonedVM and path_mappings
			// are ignored.
			RevertVM(baseVM, _base_snap_path);
			return baseVM;
		}
	}
}
