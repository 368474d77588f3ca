using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using BriveTor.LanroNia.VMManagement;
using HyperVVMPlugin.Properties;

namespace HyperVVMPlugin
{
    /// <summary>
    /// A Hyper-V host's virtual machines and snapshots through WMI (root\virtualization): Msvm_ComputerSystem's state
    /// changes, Msvm_VirtualSystemManagementService's snapshots, and the jobs they start.
    /// </summary>
    internal class HyperVClient
    {
        public const string VirtualizationNamespace = @"root\virtualization";

        /// <summary>
        /// The ReturnValue meaning the method started an asynchronous job, to be waited on through
        /// its Job path.
        /// </summary>
        private const uint JobStarted = 4096;
        private readonly ManagementScope _scope;

        public HyperVClient(WmiConnection connection)
        {
            _scope = connection.GetManagementScope(VirtualizationNamespace);
        }

        private IEnumerable<ManagementObject> Query(string wql)
        {
            using (var searcher = new ManagementObjectSearcher(_scope, new ObjectQuery(wql)))
            {
                // Materialised before the searcher is disposed, so the objects outlive it.
                return searcher.Get().Cast<ManagementObject>().ToList();
            }
        }

        public List<HyperVVMReference> GetVirtualMachines()
        {
            // Caption 'Virtual Machine' leaves out the host's own Msvm_ComputerSystem.
            return Query("SELECT * FROM Msvm_ComputerSystem WHERE Caption = 'Virtual Machine'").Select(vm => new HyperVVMReference(vm)).ToList();
        }

        /// <summary>
        /// The virtual machine of the given id (Msvm_ComputerSystem.Name), or null.
        /// </summary>
        public HyperVVMReference GetVirtualMachine(string guid)
        {
            // Quotes in the id are backslash-escaped for the WQL string.
            var vm = Query("SELECT * FROM Msvm_ComputerSystem WHERE Name = '" + guid.Replace("'", "\\'") + "'").FirstOrDefault();
            return vm == null ? null : new HyperVVMReference(vm);
        }

        public void UpdateVMObject(HyperVVMReference vm)
        {
            // The VM must still exist on the host; the wrapper is given the freshly queried
            // object.
            vm.UpdateManagedObject(GetVirtualMachine(vm.guid).ManagmentObject);
        }

        public List<HyperVSnapshot> GetSnapshots(HyperVVMReference vm)
        {
            // SettingType 5 selects the VM's snapshot settings.
            return Query("SELECT * FROM Msvm_VirtualSystemSettingData WHERE SystemName = '" + vm.guid + "' AND SettingType = 5")
                .Select(snapshot => new HyperVSnapshot(snapshot)).ToList();
        }

        /// <summary>
        /// The snapshot of the given id (InstanceID), or null.
        /// </summary>
        public HyperVSnapshot GetSnapshot(HyperVVMReference vm, string id)
        {
            return GetSnapshots(vm).FirstOrDefault(snapshot => snapshot.ID == id);
        }

        public bool PowerOnVM(HyperVVMReference vm)
        {
            return RequestStateChange(vm, HyperVVMReference.EnabledState.Enabled);
        }

        public bool PowerOffVM(HyperVVMReference vm)
        {
            return RequestStateChange(vm, HyperVVMReference.EnabledState.Disabled);
        }

        public bool SuspendVM(HyperVVMReference vm)
        {
            return RequestStateChange(vm, HyperVVMReference.EnabledState.Suspended);
        }

        private bool RequestStateChange(HyperVVMReference vm, HyperVVMReference.EnabledState state)
        {
            // Already in the requested state: reported as success without calling WMI.
            if (vm.State == state)
            {
                return true;
            }

            var inParams = vm.ManagmentObject.GetMethodParameters("RequestStateChange");
            inParams["RequestedState"] = (ushort)state;
            return Succeeded(vm.ManagmentObject.InvokeMethod("RequestStateChange", inParams, null));
        }

        /// <summary>
        /// Takes a snapshot of the VM; the new snapshot.
        /// </summary>
        public HyperVSnapshot CreateSnapshot(HyperVVMReference vm)
        {
            // IDs are taken before the call. Afterwards the new snapshot is the one not among
            // them, and First throws if none appears.
            var before = GetSnapshots(vm).Select(snapshot => snapshot.ID).ToList();
            var service = ManagementService();
            var inParams = service.GetMethodParameters("CreateVirtualSystemSnapshot");
            inParams["SourceSystem"] = vm.Path;
            var outParams = service.InvokeMethod("CreateVirtualSystemSnapshot", inParams, null);
            if (!Succeeded(outParams))
            {
                throw new Exception(string.Format(Resources.Hyper_V_Management_Create_snapshot_failed_with_and_error_of_type___0_, outParams["ReturnValue"]));
            }
            return GetSnapshots(vm).First(snapshot => !before.Contains(snapshot.ID));
        }

        public void RevertSnapshot(HyperVVMReference vm, HyperVSnapshot snapshot)
        {
            var service = ManagementService();
            var inParams = service.GetMethodParameters("ApplyVirtualSystemSnapshot");
            inParams["ComputerSystem"] = vm.Path;
            inParams["SnapshotSettingData"] = snapshot.Path;
            var outParams = service.InvokeMethod("ApplyVirtualSystemSnapshot", inParams, null);
            if (!Succeeded(outParams))
            {
                throw new Exception(string.Format(Resources.Hyper_V_Management_Revert_to_snapshot_failed_with_and_error___0_, outParams["ReturnValue"]));
            }
        }

        private ManagementObject ManagementService()
        {
            return Query("SELECT * FROM Msvm_VirtualSystemManagementService").First();
        }

        /// <summary>
        /// Whether a method call succeeded, waiting for the job it started (failed jobs throw their error).
        /// </summary>
        private bool Succeeded(ManagementBaseObject outParams)
        {
            uint result = Convert.ToUInt32(outParams["ReturnValue"]);
            if (result != JobStarted)
            {
                // A call that started no job succeeded only with 0.
                return result == 0;
            }

            var job = new ManagementObject(_scope, new ManagementPath((string)outParams["Job"]), null);
            job.Get();
            // Polled once a second for as long as the job is starting or running.
            while ((JobState)Convert.ToUInt16(job["JobState"]) == JobState.Starting || (JobState)Convert.ToUInt16(job["JobState"]) == JobState.Running)
            {
                Thread.Sleep(1000);
                job.Get();
            }
            // Any other end state throws with the job's description and code.
            if ((JobState)Convert.ToUInt16(job["JobState"]) != JobState.Completed)
            {
                throw new Exception(string.Format(Resources.Hyper_V_Management_Task_Failed_due_to_error___0____Error_Code___1_, job["ErrorDescription"], job["ErrorCode"]));
            }
            return true;
        }

        /// <summary>
        /// Empty string on success, else a message: a missing VM, or any exception's text.
        /// </summary>
        private string Try(IWizard wizardhost, Action<HyperVVMReference> action)
        {
            try
            {
                // The VM is looked up afresh by the id stored in the configuration.
                var vm = GetVirtualMachine(wizardhost.VMConfig["virtualmachine"]);
                if (vm == null)
                {
                    return Resources.Hyper_V_Management_Cannot_start_the_virtual_machine___unable_to_find_the_configured_virtual_machine_;
                }
                action(vm);
                return string.Empty;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public string TryPowerOffVM(IWizard wizardhost)
        {
            return Try(wizardhost, vm => { if (!PowerOffVM(vm)) throw new Exception(Resources.Hyper_V_Management_There_was_an_error_attempting_to_change_the_state_of_the_VM); });
        }

        public string TrySaveVM(IWizard wizardhost)
        {
            return Try(wizardhost, vm => { if (!SuspendVM(vm)) throw new Exception(Resources.Hyper_V_Management_There_was_an_error_attempting_to_change_the_state_of_the_VM); });
        }

        /// <summary>
        /// Takes a snapshot and makes it the configuration's snapshot.
        /// </summary>
        public string TrySnapshotWithNewName(IWizard wizardhost)
        {
            // The new snapshot's ID is written back into the configuration.
            return Try(wizardhost, vm => wizardhost.VMConfig["snapshot"] = CreateSnapshot(vm).ID);
        }

        public string TryRevertVM(IWizard wizardhost)
        {
            return Try(wizardhost, vm => RevertSnapshot(vm, GetSnapshot(vm, wizardhost.VMConfig["snapshot"])));
        }
    }
}
