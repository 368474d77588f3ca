// Stand-in for Microsoft.VirtualServer.Interop (Microsoft Virtual Server 2005's COM API, Windows only).
// Virtual Server is not on this machine: creating VMVirtualServerClass fails as COM does for a class
// that isn't registered (REGDB_E_CLASSNOTREG), so no virtual machine is ever handed out.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.VirtualServer.Interop
{
    public enum VMVMState
    {
        vmVMState_Invalid = 0,
        vmVMState_TurnedOff = 1,
        vmVMState_Saved = 2,
        vmVMState_TurningOn = 3,
        vmVMState_Restoring = 4,
        vmVMState_Running = 5,
        vmVMState_Paused = 6,
        vmVMState_Saving = 7,
        vmVMState_TurningOff = 8,
        vmVMState_MergingDrives = 9,
        vmVMState_DeleteMachine = 10
    }

    public enum VMUndoAction
    {
        vmUndoAction_Discard = 0,
        vmUndoAction_Keep = 1,
        vmUndoAction_Commit = 2
    }

    public enum VMDriveBusType
    {
        vmDriveBusType_IDE = 0,
        vmDriveBusType_SCSI = 1
    }

    public interface VMTask
    {
        bool IsComplete { get; }
        int PercentCompleted { get; }
        bool IsCancelable { get; }
        int Result { get; }
        void WaitForCompletion(int timeout);
        void Cancel();
    }

    public interface VMDisplay
    {
        int Height { get; }
        int Width { get; }
    }

    public interface VMHardDisk
    {
        string File { get; }
    }

    public interface IVMHardDiskConnection
    {
        VMHardDisk HardDisk { get; }
        VMHardDisk UndoHardDisk { get; }
        VMDriveBusType busType { get; }
        int busNumber { get; }
        int deviceNumber { get; }
    }

    public interface VMHardDiskConnection : IVMHardDiskConnection
    {
    }

    public interface VMVirtualMachine
    {
        string Name { get; }
        string File { get; }
        string ConfigID { get; }
        VMVMState State { get; }
        VMDisplay Display { get; }
        VMUndoAction UndoAction { get; set; }
        bool Undoable { get; set; }
        int Memory { get; set; }
        string AccountName { get; }
        string SavedStateFilePath { get; }
        IEnumerable HardDiskConnections { get; }
        VMTask Startup();
        VMTask Save();
        VMTask TurnOff();
        VMTask Reset();
        void Pause();
        void Resume();
        VMTask MergeUndoDisks();
        void DiscardSavedState();
        void DiscardUndoDisks();
        void SetAccountNameAndPassword(string accountName, string password);
        void SetConfigurationValue(string configurationPath, object configurationValue);
        void RemoveConfigurationValue(string configurationPath);
        VMHardDiskConnection AddHardDiskConnection(string diskPath, VMDriveBusType busType, int busNumber, int deviceNumber);
        void RemoveHardDiskConnection(VMHardDiskConnection hardDiskConnection);
        void AddDVDROMDrive(VMDriveBusType busType, int busNumber, int deviceNumber);
    }

    public interface VMHostInfo
    {
        int Memory { get; }
    }

    public interface VMVirtualServer
    {
        VMHostInfo HostInfo { get; }
        int MaximumMemoryPerVM { get; }
        int SuggestedMaximumMemoryPerVM { get; }
        string DefaultVMConfigurationPath { get; }
        IEnumerable VirtualMachines { get; }
        VMVirtualMachine FindVirtualMachine(string configurationName);
        VMVirtualMachine CreateVirtualMachine(string configurationName, string configurationPath);
        VMVirtualMachine RegisterVirtualMachine(string configurationName, string configurationPath);
        void UnregisterVirtualMachine(VMVirtualMachine virtualMachine);
        VMTask DeleteVirtualMachine(VMVirtualMachine virtualMachine);
    }

    [Guid("E0CC5F0E-9A81-4C3B-9BA6-56A5E5F7BDD9")]
    public class VMVirtualServerClass : VMVirtualServer
    {
        public VMVirtualServerClass()
        {
            throw NotRegistered();
        }

        private static COMException NotRegistered()
        {
            return new COMException("Microsoft Virtual Server is not installed on this machine: class not registered", unchecked((int)0x80040154));
        }

        public VMHostInfo HostInfo { get { throw NotRegistered(); } }
        public int MaximumMemoryPerVM { get { throw NotRegistered(); } }
        public int SuggestedMaximumMemoryPerVM { get { throw NotRegistered(); } }
        public string DefaultVMConfigurationPath { get { throw NotRegistered(); } }
        public IEnumerable VirtualMachines { get { throw NotRegistered(); } }
        public VMVirtualMachine FindVirtualMachine(string configurationName) { throw NotRegistered(); }
        public VMVirtualMachine CreateVirtualMachine(string configurationName, string configurationPath) { throw NotRegistered(); }
        public VMVirtualMachine RegisterVirtualMachine(string configurationName, string configurationPath) { throw NotRegistered(); }
        public void UnregisterVirtualMachine(VMVirtualMachine virtualMachine) { throw NotRegistered(); }
        public VMTask DeleteVirtualMachine(VMVirtualMachine virtualMachine) { throw NotRegistered(); }
    }
}
