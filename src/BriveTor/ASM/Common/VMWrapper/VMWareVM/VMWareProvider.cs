using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using Interop.VixCOM;

namespace BriveTor.ASM.Common.VMWrapper.VMWareVM
{
	/// <summary>
	/// Provider over VMware's VIX COM API. It holds one host connection, and VMs are opened by
	/// their configuration path. A clone is a snapshot taken on the original VM.
	/// </summary>
	public class VMWareProvider: IVirtualMachineProviderBaseImpl
	{

		protected VixLibClass _vixcom;
		private IHost _host;

		internal IHost Host
		{
			get { return _host; }
		}

		internal VixLibClass VixCOMServer
		{
			get { return _vixcom; }
		}

		/// <summary>
		/// Returns 10 for VMware Server and 3 for VMware Workstation. It returns 0 for any other
		/// product, a missing install folder or any error.
		/// </summary>
		public static int DetectLocal()
		{
			try
			{
				// OpenSubKey gives null when the key is absent. The NullReferenceException that
				// follows lands in the catch-all, so the result is 0.
				using (Microsoft.Win32.RegistryKey vmware_reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\VMware, Inc."))
				{
					string core_product_key = vmware_reg.GetValue("Core") as string;
					if (core_product_key == null) return 0;
					using (Microsoft.Win32.RegistryKey product_key_reg = vmware_reg.OpenSubKey(core_product_key))
					{
						string install_path = product_key_reg.GetValue("InstallPath") as string;
						if (install_path == null) return 0;
						if (!Directory.Exists(install_path)) return 0;

						switch (core_product_key)
						{
							case "VMware Server":
								return 10;
							case "VMware Workstation":
								return 3;
						}
					}
				}
			}
			catch {}
			return 0;
		}


		public VMWareProvider(string server, int port, int server_type, string username, string password, check_for_cancelled cancelled)
		{
			_vixcom = new VixLibClass();
			IJob host_conn_job = _vixcom.Connect(VixInterop.VixApiVersion,
			                                     server_type, server, port,
			                                     username, password,
			                                     0, null, null);
			object prop2 = null;
			VMTaskWrapper task;
			try
			{
				task = new VMTaskWrapper(_vixcom, host_conn_job,
				                         "Connecting to server");
				// Polls a second at a time with no overall limit; only the cancel callback ends it
				// early.
				while (!task.IsComplete)
				{
					task.WaitForCompletion(1000);
					// After a cancelled connect, _host stays null.
					if (cancelled != null && cancelled())
					{
						// Cancelled, don't resume, and then don't assume we are connected at all
						return;
					}
				}
			} 
			catch (VixCOMError ex)
			{
				// Only this VIX error is turned into a clearer message. Any other VixCOMError is
				// dropped here, and the job result below decides instead.
				if (ex.ErrorCode == 22006)
				{
					throw new ApplicationException("The VMWare VIX API does not support connecting to both VMWare Server, and VMWare Workstation in the same process. You will need to restart the process to use the new provider.");
				}
			}
			ulong err = host_conn_job.Wait(new int[] { (int)VixInterop.VixJobPropertyID.VIX_PROPERTY_JOB_RESULT_HANDLE },
			                               ref prop2);
			if (_vixcom.ErrorIndicatesFailure(err))
			{
				throw new VixCOMError(_vixcom, err, "Failed to connect to VMWare host instance");
			}
			// The result is an array of the requested properties in order; index 0 is the host
			// handle.
			_host = (IHost)((object[])prop2)[0];
		}

		public override void Disconnect()
		{
			// need to clean up in order to disconnect, because the async callback 
			// associated with the job handle in the connection job has a reference
			// to the VMWareVirtualMachine's (well the underlying VixCOM API's object's)
			// co-created class factory from com and until that is released the 
			// actual remote RPC interface to vmware server doesn't close down.
			// As such we need to cleanup all associated jobs so they properly dereference.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			// A second call, or one after a cancelled connect, finds _host null and only collects.
			if (_host != null)
			{
				_host.Disconnect();
				_host = null;
			}
		}

		/// <summary>
		/// Takes a snapshot named newname on the original VM and returns that same VM.
		/// </summary>
		public override IVirtualMachine CloneVM(IVirtualMachine origIVM, string newname, string backupPath, TimeSpan stateChangeTimeout, string username, string password, StringDictionary path_mappings, bool clone_hard_drives)
		{
			VMWareVirtualMachine origVM = (VMWareVirtualMachine)origIVM;
			// The snapshot captures the VM's memory as well as its disks.
			IJob snapshot_job = origVM.CreateSnapshot(newname, "Undoable snapshot",
			                                          (int)VixCreateSnapshotOptions.VIX_CREATESNAPSHOT_INCLUDE_MEMORY,
			                                          null, null);
			VMTaskWrapper task = new VMTaskWrapper(_vixcom, snapshot_job, "Creating a snapshot");
			// One wait of up to stateChangeTimeout, with no cancellation check.
			task.WaitForCompletion((int)stateChangeTimeout.TotalMilliseconds);
			if (task.Result != VMTaskResult.Success && snapshot_job.GetError() != 1)
			{
				throw task.BuildExceptionIfNotSuccess();
			}

			// we don't bother returning anything, because we just use a snapshot to revert everytime
			return origIVM;
		}

		public override IVirtualMachine RevertVM(IVirtualMachine baseVM, IVirtualMachine clonedVM, StringDictionary path_mappings)
		{
			VMWareVirtualMachine origvm = (VMWareVirtualMachine)baseVM;
			IJob revert_job = origvm.RevertToSnapshot(0, 0, null, null);
			VMTaskWrapper task = new VMTaskWrapper(_vixcom, revert_job, "Reverting a snapshot");
			// 10 * 60 * 1000 ms is ten minutes.
			task.WaitForCompletion(10 * 60 * 1000);
			if (task.Result != VMTaskResult.Success)
			{
				throw task.BuildExceptionIfNotSuccess();
			}
			return baseVM;
		}

		public override void RemoveVM(IVirtualMachine vm)
		{
			VMWareVirtualMachine vmware_vm = (VMWareVirtualMachine)vm;
			// Deletes the VM's disk files as well, and waits up to a minute.
			IJob job = vmware_vm.Delete((int)VixInterop.VixVMDeleteOptions.VIX_VMDELETE_DISK_FILES, null);
			VMTaskWrapper task = new VMTaskWrapper(_vixcom, job, "Reverting a snapshot");
			task.WaitForCompletion(60*1000);
			if (task.Result != VMTaskResult.Success)
			{
				throw task.BuildExceptionIfNotSuccess();
			}
		}

		public override IVirtualMachine GetVM(string vm_identifier)
		{
			return connect_virtual_machine(vm_identifier);
		}

		public override Dictionary<string, IVirtualMachine> VMCollection
		{
			get
			{
				// Failing to find any one VM item is not fatal. Continue to search for those
				// that are open and enumerable.
				List<string> requested_vms = new List<string>();
				// The callback collects each registered VM's path into requested_vms while the job
				// runs.
				IJob job = Host.FindItems((int)VixInterop.VixFindItemType.VIX_FIND_REGISTERED_VMS, null,
				                          -1,
				                          new EnumVMsCallback(this, requested_vms));
				ulong err = job.WaitWithoutResults();
				if (_vixcom.ErrorIndicatesFailure(err))
				{
					// Interestingly, we could have no VMs, and inspecting this output
					// specifically shows it to be one of the following error conditions:
					// VIX_E_INVALID_XML
					// VIX_E_HOSTD_L5_NOT_FOUND
					// VIX_E_HOSTD_L5_NOT_A_FILE (IE: only directories)
					// This is because there are no VM records, but vix will try to search them,
					// and parse it anyway, and it hits an error.
					throw new VixCOMError(_vixcom, err, "Failed to enumerate the registered vm's");
				}
				// connect to the VM's
				Dictionary<string, IVirtualMachine> vms = new Dictionary<string, IVirtualMachine>();
				foreach (string name in requested_vms)
				{
					string[] path_components = name.Split(new char[] { '\\' });
					// "C:\VMs\xp\xp.vmx" becomes "xp".
					string base_name = Path.GetFileNameWithoutExtension(path_components[path_components.Length - 1]);
					string final_name = base_name;
					int item_number = 0;
					// Duplicate names are numbered: a second "xp" becomes "xp0", a third "xp1".
					while (vms.ContainsKey(final_name))
					{
						final_name = base_name + item_number.ToString();
						item_number++;
					}
					// A VM that fails to open is left out, and the rest are still returned.
					try
					{
						vms.Add(final_name, connect_virtual_machine(name));
					}
					catch
					{
					} // Exception messages have no value to the user since these are meant to be hidden  
				}
				return vms;
			}
		}

		private IVirtualMachine connect_virtual_machine(string path)
		{
			IJob job = _host.OpenVM(path, null);
			object tmp = null;
			ulong err = job.Wait(new int[] { (int)VixInterop.VixJobPropertyID.VIX_PROPERTY_JOB_RESULT_HANDLE },
			                     ref tmp);
			if (_vixcom.ErrorIndicatesFailure(err))
			{
				throw new VixCOMError(_vixcom, err, "Failed to open the VMWare Virtual Machine instance");
			}
			// As with the host, index 0 of the result array is the VM handle.
			IVM2 vm = (IVM2)((object[])tmp)[0];
			return new VMWareVirtualMachine(_vixcom, vm);
		}   


		/// <summary>
		/// Called by VIX for each event of the find job; only find-item events carry a path.
		/// </summary>
		private class EnumVMsCallback :
			ICallback
		{

			private VMWareProvider _server;
			private IList<string> _vm_paths;

			public EnumVMsCallback(VMWareProvider server, IList<string> vm_paths)
			{
				_server = server;
				_vm_paths = vm_paths;
			}


			public void OnVixEvent(IJob job, int eventType, IVixHandle moreEventInfo)
			{
				if (eventType != (int)VixInterop.VixEvent.VIX_EVENTTYPE_FIND_ITEM)
				{
					return;
				}

				ulong err;
				object tmp = null;

				err = moreEventInfo.GetProperties(new int[] { (int)VixInterop.VixPropertyID.VIX_PROPERTY_FOUND_ITEM_LOCATION },
				                                  ref tmp);
				// An item whose location cannot be read is skipped rather than failing the whole
				// enumeration.
				if (_server.VixCOMServer.ErrorIndicatesFailure(err))
				{
					// skip adding this one.
					return;
				}
				string item_name = (string)((object[])tmp)[0];
				_vm_paths.Add(item_name);
			}
		}
	}
}
