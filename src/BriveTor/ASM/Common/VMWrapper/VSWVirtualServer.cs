using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VirtualServer.Interop;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Common.VMWrapper
{
    // Generic wrapper that is used by BriveTor... we can add any abstract behaviors
    // here that are common to all the VM implementations (or augment by delegating to the implentations)
    // such as RDP info and lifetimes


    public class VSWVirtualServer : IVirtualMachineProviderBaseImpl
    {
        // class level vars
        private VMVirtualServer virtualServerCOM;

        // this is cached above our API that talks to VSW
        // consumers should use our vm objects to mirror the state of the VM
        private Dictionary<string, VSWVirtualMachine> vmCollection = new Dictionary<string, VSWVirtualMachine>(16);
        /// <summary>
        /// Both caches are keyed by VM Name. vmCollection holds the VMs created, cloned or restored
        /// here, and ivmCollection is refreshed from the server by VMCollection.
        /// </summary>
        private Dictionary<string, IVirtualMachine> ivmCollection = new Dictionary<string, IVirtualMachine>(16);

        // constructor
        public VSWVirtualServer()
        {
            virtualServerCOM = new VMVirtualServerClass();
        }


        // alternate constructor, that can connect to a different instance of vsw on another machine
        public VSWVirtualServer(string server)
        {
            Type virtualServerCOMType = typeof(VMVirtualServerClass);
            // throwOnError is true, so a CLSID that cannot be resolved on that server throws here
            // instead of returning null.
            Type virtualServerType = Type.GetTypeFromCLSID(virtualServerCOMType.GUID, server, true);
            object virtualServerComInstance = Activator.CreateInstance(virtualServerType);
            // The raw remote COM object is wrapped in the interop class so it exposes the same
            // members as a local instance.
            virtualServerCOM = (VMVirtualServerClass)Marshal.CreateWrapperOfType(virtualServerComInstance, virtualServerCOMType);
        }

        public VMVirtualServer COMVirtualServer
        {
            get
            {
                return virtualServerCOM;
            }
        }

        public int MaxVirtualMachineMemory
        {  
            get
            {
                return this.COMVirtualServer.MaximumMemoryPerVM;
            }
        }

        public int SuggestedMaxVirtualMachineMemory
        {
            get
            {
                return this.COMVirtualServer.SuggestedMaximumMemoryPerVM;
            }
        }

        public override void Disconnect()
        {
            // not implemented in this version
        }

        public override IVirtualMachine GetVM(string vm_identifier)
        {
            // get the underlying COM object
            VMVirtualMachine comvm = this.virtualServerCOM.FindVirtualMachine(vm_identifier);
            // Each call returns a new wrapper, not the one held in either cache.
            if (comvm == null)
                throw new ApplicationException("Failed to find the VM: " + vm_identifier);

            return new VSWVirtualMachine(comvm);
        }

        public override Dictionary<String, IVirtualMachine> VMCollection
        {
            get
            {
                // remove any elements from cache that are no longer relevant
                StringCollection uidSet = new StringCollection();
                // Adds wrappers for VMs not seen before and keeps existing ones, so callers get
                // the same instance across reads.
                foreach (VMVirtualMachine vm in virtualServerCOM.VirtualMachines)
                {
                    uidSet.Add(vm.Name);
                    if (!ivmCollection.ContainsKey(vm.Name))
                        ivmCollection.Add(vm.Name, new VSWVirtualMachine(vm));
                }
                // The keys are copied into a list first, because removing from a dictionary while
                // enumerating its keys would throw InvalidOperationException.
                foreach (String vm_identifier in new List<string>(vmCollection.Keys.Union(ivmCollection.Keys)))
                {
                    if (!uidSet.Contains(vm_identifier))
                    {
                        vmCollection.Remove(vm_identifier);
                        ivmCollection.Remove(vm_identifier);
                    }
                }
                return ivmCollection;
            }
        }

        public override void RemoveVM(IVirtualMachine vm)
        {
            // Only VSWVirtualMachine is accepted; any other implementation throws
            // InvalidCastException.
            VSWVirtualMachine vsw_vm = (VSWVirtualMachine)vm;
            // do not delete virtual machine if it is powered on
            if (vsw_vm.COMVirtualMachine.State == VMVMState.vmVMState_Paused || vsw_vm.COMVirtualMachine.State == VMVMState.vmVMState_Running)
                throw new VirtualMachineException("Cannot Remove Vitual Machine while in a " + vsw_vm.State + " state.");
            // Deletion happens only after the state check. Paused counts as powered on as well as
            // Running, so any other state is deleted.
            COMVirtualServer.DeleteVirtualMachine(vsw_vm.COMVirtualMachine);
            vmCollection.Remove(vsw_vm.Name);
            ivmCollection.Remove(vsw_vm.Name);
        }

        public static bool DetectLocal()
        {
            // Hack attempt: create a local instance, and see if we can use it.
            // see: http://msdn2.microsoft.com/en-us/library/aa136276(VS.60).aspx

            try
            {
                // I AM A HACK
                VMVirtualServerClass virtualServer = new VMVirtualServerClass();
                // Any exception, such as the service or COM registration being absent, means
                // false. A non-null HostInfo.Memory means the server answered.
                return virtualServer.HostInfo.Memory != null;
            }
            catch
            {
                return false;
            }
        }

        // find a VM based on its config ID
        public IVirtualMachine GetVirtualMachineFromID(string configID)
        {
            // Searches only vmCollection, so only VMs created, cloned or restored through this
            // instance are found. Returns null when none matches.
            foreach (VSWVirtualMachine vm in vmCollection.Values)
            {
                if (vm.ConfigID == configID)
                {
                    return vm;
                }
            }
            return null;
        }

        public override IVirtualMachine CloneVM(IVirtualMachine origIVM, string newname, string backupPath, TimeSpan stateChangeTimeout, string username, string password, StringDictionary path_mappings, bool clone_hard_drives)
        {


            // origIVM must be a VSWVirtualMachine; any other type leaves origVM null.
            VSWVirtualMachine origVM = origIVM as VSWVirtualMachine;
            VMVirtualMachine sourceVM = origVM.COMVirtualMachine;
            // This flag drives both the save before copying and the restart in the finally block.
            bool sourceVMIsOn = (sourceVM.State == VMVMState.vmVMState_Paused || sourceVM.State == VMVMState.vmVMState_Running);

            //record original undoaction state and set to keep while saving
            VMUndoAction originalUndoAction = sourceVM.UndoAction;

            // The finally block restarts a source that was saved here even when copying or
            // registering fails.
            try
            {

            if (sourceVMIsOn)
            {
                //save the state of the vm, keeping the current undo disks
                sourceVM.UndoAction = VMUndoAction.vmUndoAction_Keep;
                // Keep is used so the undo disks survive the save and can be copied.
                VMTask saveTask = sourceVM.Save();
                // The timeout is truncated to whole milliseconds; for example, 5 minutes becomes
                // 300000.
                saveTask.WaitForCompletion((int)(stateChangeTimeout.TotalMilliseconds));
                // WaitForCompletion returns on timeout without throwing, so completion has to be
                // checked.
                if (!saveTask.IsComplete)
                    throw new Exception("Saving the state of the Virtual Machine before cloning took longer than the timout (s): " + stateChangeTimeout.TotalSeconds);
            }

            // check that the backup path exists, create it if not
            if (!System.IO.Directory.Exists(backupPath))
                System.IO.Directory.CreateDirectory(backupPath);

            // Backup and register new VM
            string sourceVMPath = sourceVM.File;                               // path of VM file for original vm
            // For example, newname "web01" gives "web01.vmc" inside backupPath.
            string newVMName = String.Format("{0}{1}", newname, ".vmc");       // name of VM file for new vm
            // The File.Copy calls here do not overwrite, so an existing file of the same name in
            // backupPath stops the clone.
            string newVMPath = System.IO.Path.Combine(backupPath, newVMName);  // path of new VM file for new vm
            // Backup VM; Copy Source VM to backup Destination path
            System.IO.File.Copy(replace_paths(sourceVMPath, path_mappings), newVMPath);

            // Register new VM
            VMVirtualMachine newVM = virtualServerCOM.RegisterVirtualMachine(newname, backupPath);
            // Without a username the account copied with the configuration is left as it is.
            if (!string.IsNullOrEmpty(username))
                newVM.SetAccountNameAndPassword(username, password);
            else
            {
                #pragma warning disable 168
                string currentaccount = newVM.AccountName;
                #pragma warning restore 168
            }
            // backup hard drives, unregister, attach new, clean undo disks
            foreach (IVMHardDiskConnection source_hd_conn in newVM.HardDiskConnections)
            {
                //back up normal hard disks
                string sourceHardDrivePath = source_hd_conn.HardDisk.File;                      // path of Hard Drive for original vm
                // Disk files keep their own file names in backupPath, so two disks with the same
                // file name from different folders would make File.Copy throw.
                string destinationFileName = System.IO.Path.GetFileName(sourceHardDrivePath);    // Original filename of hard drive
                string destinationHardDrivePath = System.IO.Path.Combine(backupPath, destinationFileName);     // Full path of hard drive for new vm
                if (clone_hard_drives)
                {
                    System.IO.File.Copy(replace_paths(sourceHardDrivePath, path_mappings), destinationHardDrivePath);//back up hard drive
                }
                else
                {
                    // Without clone_hard_drives the clone is attached to the source's own disk
                    // file.
                    destinationHardDrivePath = sourceHardDrivePath;
                }

                // Undoable is read from the source VM. If UndoHardDisk throws, the empty catch
                // treats that connection as having no undo disk.
                if (origVM.COMVirtualMachine.Undoable)
                {
                    #pragma warning disable 168
                    //find undo disks
                    string sourceUndoPath = null;
                    try
                    {
                        sourceUndoPath = source_hd_conn.UndoHardDisk.File;
                    }
                    catch{}
                    if (sourceUndoPath != null)
                    {
                        string destinationUndoName = System.IO.Path.GetFileName(sourceUndoPath);//undo hard drive name
                        string destinationUndoPath = System.IO.Path.Combine(backupPath, destinationUndoName);//undo hard drive full path
                        //copy undo disks to new destination
                        System.IO.File.Copy(replace_paths(sourceUndoPath, path_mappings), destinationUndoPath);
                    }
                    #pragma warning restore 168
                }
                // The connection is removed and added again at the same bus and device numbers, so
                // the clone uses destinationHardDrivePath instead of the path copied from the
                // source configuration.
                newVM.RemoveHardDiskConnection(source_hd_conn as VMHardDiskConnection);//unreigster hard drive
                newVM.AddHardDiskConnection(destinationHardDrivePath, source_hd_conn.busType, source_hd_conn.busNumber, source_hd_conn.deviceNumber);//add hard drives
                #pragma warning restore 168

            }
            //commit changes to machine and copy state if we have it

            #pragma warning disable 168
            string saveName = string.Format("{0}{1}", newname, ".vsv");  //new state file name    
            // The saved state is copied as newname plus ".vsv", and its absolute path is written
            // into the clone. If SavedStateFilePath throws, the VM is treated as having no saved
            // state.
            string backupSavePath = System.IO.Path.Combine(backupPath, saveName); //new state file full path
            string savedStatePath = null;
            try
            {
                savedStatePath = sourceVM.SavedStateFilePath;
            }
            catch {}
            if (savedStatePath != null)
            {
                System.IO.File.Copy(replace_paths(savedStatePath,path_mappings), backupSavePath);//copy state
                newVM.SetConfigurationValue("settings/configuration/saved_state/path/absolute", backupSavePath);
            }
            #pragma warning restore 168
            VSWVirtualMachine cloned_vm = new VSWVirtualMachine(newVM);
            // Add throws ArgumentException if a VM with this name is already cached.
            vmCollection.Add(cloned_vm.Name, cloned_vm);
            return cloned_vm;
            }
            finally
            {
                //restart suspended VM
                if (sourceVMIsOn)
                {
                    // Startup's task is not waited on.
                    sourceVM.Startup();
                    // The original UndoAction is restored only after Startup, so the resumed VM
                    // carries the caller's setting again.
                    sourceVM.UndoAction = originalUndoAction;
                }
            }
        }

        public override IVirtualMachine RevertVM(IVirtualMachine base_VM, IVirtualMachine cloned_VM, StringDictionary path_mappings)
        {
            VSWVirtualMachine base_vsw_vm = (VSWVirtualMachine)base_VM;
            VSWVirtualMachine cloned_vsw_vm = (VSWVirtualMachine)cloned_VM;



            string cloned_vm_path = cloned_vsw_vm.ConfigFilePath;
            string cloned_vm_name = cloned_vsw_vm.Name;

            // Get the Saved State Path, if any
            #pragma warning disable 168
            string sourceVMSavedStatePath = null;
            try
            {
                // This is read before the clone is touched. If it throws, the value stays null and
                // no saved state is copied back.
                sourceVMSavedStatePath = base_vsw_vm.COMVirtualMachine.SavedStateFilePath;
            }
            catch {}
            #pragma warning restore 168

            // Delete the cloned vm so that no undo disks are lost
            string originalSSPath = cloned_vsw_vm.COMVirtualMachine.SavedStateFilePath;
            // The clone's path, name and saved-state path were read above because the wrapper is
            // cleared once it is unregistered.
            cloned_vsw_vm.COMVirtualMachine.DiscardSavedState();
            cloned_vsw_vm.COMVirtualMachine.DiscardUndoDisks();
            this.COMVirtualServer.UnregisterVirtualMachine(cloned_vsw_vm.COMVirtualMachine);
            vmCollection.Remove(cloned_vm_name);
            ivmCollection.Remove(cloned_vm_name);
            cloned_VM = null;
            // The caller's wrapper is this same object, so it holds no COM machine after this and
            // must not be used again.
            cloned_vsw_vm.COMVirtualMachine = null;
            cloned_vsw_vm = null;

            // Copy the SS, saving it in the new VM's directory
            string ssFilePath = originalSSPath;//String source file path
            // copy the saved state (if there is one) back to the cloned / backup directory to overwrite the latest one
            if (!string.IsNullOrEmpty(sourceVMSavedStatePath))
            {
                
              
                string ssFileDir = System.IO.Path.GetDirectoryName(originalSSPath);//og flie name
                string ssname = System.IO.Path.GetFileNameWithoutExtension(originalSSPath);//actual name without extension
                Match match = Regex.Match(ssFilePath, @"(.*)_\d+$");
                if (match.Success)
                {
                    ssname = match.Groups[1].Value;
                }

                int index = 0;
                
                //must rename state file to get highest alphabetical order: this ensures
                // when we copy the new one here that it will be the latest one
                while (System.IO.File.Exists(ssFilePath))
                {
     
                    try
                    {
                        // An existing state file is deleted first. If deletion fails, the next
                        // numbered name is tried until one is free; for example, "web01.vsv"
                        // becomes "web01_1.vsv".
                        System.IO.File.Delete(ssFilePath);
                    }
                    catch
                    {
                  
                        ssFilePath = System.IO.Path.Combine(ssFileDir, ssname + "_" + ++index + System.IO.Path.GetExtension(originalSSPath));

                    }

                }
               

       

                // The loop above leaves no file at ssFilePath, so the overwrite flag only matters
                // if one appears in between.
                System.IO.File.Copy(replace_paths(sourceVMSavedStatePath, path_mappings), ssFilePath, true);

            }

            // revert undo disks
            foreach (IVMHardDiskConnection hd_conn in base_vsw_vm.COMVirtualMachine.HardDiskConnections)
            {
                // Undo disks are copied only when the base VM is undoable. A connection whose
                // UndoHardDisk throws is skipped.
                if (base_vsw_vm.COMVirtualMachine.Undoable)
                {
                    #pragma warning disable 168
                    string sourceUndoPath = null;
                    try
                    {
                        sourceUndoPath = hd_conn.UndoHardDisk.File;
                    }
                    catch{}
                    #pragma warning restore 168

                    // copy undo disks back to backup location
                    if (sourceUndoPath != null)
                    {
                        string undoName = System.IO.Path.GetFileName(sourceUndoPath);
                        // The undo disk lands next to the clone's .vmc and keeps its file name.
                        string undoPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(cloned_vm_path), undoName);
                        string sourcePath = replace_paths(sourceUndoPath, path_mappings);
                        // A mapped source that does not exist is skipped without error.
                        if (System.IO.File.Exists(sourcePath))
                        {
                            // overwrite the cloned / backup undo disks with the latest ones from the orig vm
                            System.IO.File.Copy(sourcePath, undoPath, true);
                        }
                    }
                }
            }

            // re-register the cloned vm with its parent state file
            VMVirtualMachine restored_vm = this.COMVirtualServer.RegisterVirtualMachine("", cloned_vm_path);
            // Without a base saved state, ssFilePath is still the clone's previous saved-state
            // path.
            restored_vm.SetConfigurationValue("settings/configuration/saved_state/path/absolute", ssFilePath);

            // remove the relative path so that the absolute one is used
            try
            {
                restored_vm.RemoveConfigurationValue("settings/configuration/saved_state/path/relative"); // this error is thrown if relative path not set
            }
            catch (COMException ex)
            {
                // Only this one error code is swallowed; any other COM failure propagates.
                if (ex.ErrorCode != -1610349824)
                    throw;
            }

            VSWVirtualMachine restored_vsw_vm = new VSWVirtualMachine(restored_vm);
            // The indexer replaces an entry with the same name, where Add would throw.
            // ivmCollection is refilled the next time VMCollection is read.
            vmCollection[restored_vsw_vm.Name] = restored_vsw_vm;
            return restored_vsw_vm;
        }

        public IVirtualMachine CreateVirtualMachine(string virtualMachineName, string hardDrivePath, int amountMemory)
        {
            // create and register the VM config file
            VMVirtualMachine vm = virtualServerCOM.CreateVirtualMachine(virtualMachineName, virtualServerCOM.DefaultVMConfigurationPath);
            // The disk and the DVD drive share IDE bus 1, so they must use different device
            // numbers (0 and 1).
            vm.AddHardDiskConnection(hardDrivePath, VMDriveBusType.vmDriveBusType_IDE, 1, 0);  // add the hard disk on IDE bus 1, device 0
            vm.AddDVDROMDrive(VMDriveBusType.vmDriveBusType_IDE, 1, 1);                      // add a DVD drive on the same bus, device 1
            vm.SetConfigurationValue("ram_size", amountMemory);     // mandatory - the default will be used otherwise, saving state will then fail without insufficient RAM error
            vm.Memory = amountMemory;

            VSWVirtualMachine vswMachine = new VSWVirtualMachine(vm);
            // Add throws ArgumentException when a VM with this name is already cached.
            vmCollection.Add(vswMachine.Name, vswMachine);
            return vswMachine;
        }

        private static string replace_paths(string input_path, StringDictionary path_mappings)
        {
            // StringDictionary returns its keys lowercased and Replace is case-sensitive, so only
            // lowercase occurrences in input_path match. Each replacement also sees the result of
            // the ones before it.
            foreach (string key in path_mappings.Keys) // path_mapping elements are 'target,from' which will be used as 'input.replace(from,target)'
            {
                input_path = input_path.Replace(key, path_mappings[key]);
            }
            return input_path;
        }


    }
}
