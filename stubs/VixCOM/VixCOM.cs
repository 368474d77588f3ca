// Stand-in for Interop.VixCOM (VMware's VIX COM API, which needs VMware Workstation or Server on the
// machine). There is no VMware host here: connecting fails as VIX does when it can't reach one
// (VIX_E_CANNOT_CONNECT_TO_HOST), so no host, virtual machine or snapshot is ever handed out.
namespace Interop.VixCOM
{
    public interface ICallback
    {
        void OnVixEvent(IJob job, int eventType, IVixHandle moreEventInfo);
    }

    public interface IVixHandle
    {
        ulong GetProperties(object propertyIDs, ref object propertiesArray);
    }

    public interface IJob
    {
        ulong CheckCompletion(out bool isComplete);
        ulong GetError();
        ulong Wait(object propertyIDs, ref object propertiesArray);
        ulong WaitWithoutResults();
    }

    public interface IHost
    {
        IJob FindItems(int searchType, IVixHandle searchCriteria, int timeout, ICallback jobDoneCallback);
        IJob OpenVM(string vmxFilePathName, ICallback jobDoneCallback);
        void Disconnect();
    }

    public interface ISnapshot
    {
        ulong GetParent(ref ISnapshot parentSnapshot);
        ulong GetNumChildren(ref int numChildSnapshots);
        ulong GetChild(int index, ref ISnapshot childSnapshot);
    }

    public interface IVM2
    {
        IJob PowerOn(int powerOnOptions, IVixHandle propertyList, ICallback jobDoneCallback);
        IJob PowerOff(int powerOffOptions, ICallback jobDoneCallback);
        IJob Pause(int options, IVixHandle propertyList, ICallback jobDoneCallback);
        IJob Unpause(int options, IVixHandle propertyList, ICallback jobDoneCallback);
        IJob Reset(int resetOptions, ICallback jobDoneCallback);
        IJob Suspend(int suspendOptions, ICallback jobDoneCallback);
        IJob Delete(int deleteOptions, ICallback jobDoneCallback);
        ulong GetNumRootSnapshots(ref int result);
        ulong GetRootSnapshot(int index, out ISnapshot snapshot);
        ulong GetCurrentSnapshot(out ISnapshot snapshot);
        IJob CreateSnapshot(string name, string description, int options, IVixHandle propertyList, ICallback jobDoneCallback);
        IJob RemoveSnapshot(ISnapshot snapshot, int options, ICallback jobDoneCallback);
        IJob RevertToSnapshot(ISnapshot snapshot, int options, IVixHandle propertyList, ICallback jobDoneCallback);
    }

    public enum VixVMPowerOpOptions
    {
        VIX_VMPOWEROP_NORMAL = 0
    }

    public enum VixSnapshotOpOptions
    {
        VIX_SNAPSHOT_INCLUDE_MEMORY = 0x0002
    }

    public enum VixCreateSnapshotOptions
    {
        VIX_CREATESNAPSHOT_INCLUDE_MEMORY = 0x0002
    }

    public enum VixPropertyID
    {
        VIX_PROPERTY_VM_VMX_PATHNAME = 103,
        VIX_PROPERTY_VM_POWER_STATE = 129,
        VIX_PROPERTY_FOUND_ITEM_LOCATION = 4010,
        VIX_PROPERTY_SNAPSHOT_DISPLAYNAME = 4200
    }

    public enum VixPowerState
    {
        VIX_POWERSTATE_POWERING_OFF = 0x0001,
        VIX_POWERSTATE_POWERED_OFF = 0x0002,
        VIX_POWERSTATE_POWERING_ON = 0x0004,
        VIX_POWERSTATE_POWERED_ON = 0x0008,
        VIX_POWERSTATE_SUSPENDING = 0x0010,
        VIX_POWERSTATE_SUSPENDED = 0x0020,
        VIX_POWERSTATE_TOOLS_RUNNING = 0x0040,
        VIX_POWERSTATE_RESETTING = 0x0080,
        VIX_POWERSTATE_BLOCKED_ON_MSG = 0x0100,
        VIX_POWERSTATE_PAUSED = 0x0200,
        VIX_POWERSTATE_RESUMING = 0x0800
    }

    // The VIX constants as VMWareProvider names them.
    public static class VixInterop
    {
        public const int VixApiVersion = -1;

        public enum VixServiceProvider
        {
            VIX_SERVICEPROVIDER_VMWARE_WORKSTATION = 3
        }

        public enum VixJobPropertyID
        {
            VIX_PROPERTY_JOB_RESULT_HANDLE = 3010
        }

        public enum VixFindItemType
        {
            VIX_FIND_REGISTERED_VMS = 4
        }

        public enum VixEvent
        {
            VIX_EVENTTYPE_FIND_ITEM = 8
        }

        public enum VixPropertyID
        {
            VIX_PROPERTY_FOUND_ITEM_LOCATION = 4010
        }

        public enum VixVMDeleteOptions
        {
            VIX_VMDELETE_DISK_FILES = 0x0002
        }
    }

    public class VixLibClass
    {
        private const ulong VIX_E_CANNOT_CONNECT_TO_HOST = 18000;

        public IJob Connect(int apiVersion, int hostType, string hostName, int hostPort, string userName, string password,
                            int options, IVixHandle propertyList, ICallback jobDoneCallback)
        {
            return new FailedJob(VIX_E_CANNOT_CONNECT_TO_HOST);
        }

        public bool ErrorIndicatesFailure(ulong err)
        {
            return (err & 0xFFFF) != 0;
        }

        public short ErrorCode(ulong err)
        {
            return (short)(err & 0xFFFF);
        }

        public string GetErrorText(ulong err, string locale)
        {
            return ErrorCode(err) == (short)VIX_E_CANNOT_CONNECT_TO_HOST
                ? "Cannot connect to host: no VMware host is installed on this machine"
                : "VIX error " + ErrorCode(err);
        }

        // A job that has ended with an error.
        private class FailedJob : IJob
        {
            private readonly ulong error;

            public FailedJob(ulong error)
            {
                this.error = error;
            }

            public ulong CheckCompletion(out bool isComplete)
            {
                isComplete = true;
                return 0;
            }

            public ulong GetError()
            {
                return error;
            }

            public ulong Wait(object propertyIDs, ref object propertiesArray)
            {
                return error;
            }

            public ulong WaitWithoutResults()
            {
                return error;
            }
        }
    }
}
