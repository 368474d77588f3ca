// Stand-in for VMware's vSphere SDK for .NET (VimApi, the vSphere web service's data objects, and the
// AppUtil sample helpers that log on to it). There is no vCenter or ESX server to reach here:
// AppUtil.connect fails, so the connection stays disconnected and no object is ever retrieved.
using System;
using System.Collections.Generic;

namespace VimApi
{
    public class ManagedObjectReference
    {
        public string type { get; set; }
        public string Value { get; set; }
    }

    public class DynamicProperty
    {
        public string name { get; set; }
        public object val { get; set; }
    }

    public class ObjectContent
    {
        public ManagedObjectReference obj { get; set; }
        public DynamicProperty[] propSet { get; set; }
    }

    public enum VirtualMachinePowerState
    {
        poweredOff,
        poweredOn,
        suspended
    }

    public enum VirtualMachineToolsStatus
    {
        toolsNotInstalled,
        toolsNotRunning,
        toolsOld,
        toolsOk
    }

    public class VirtualMachineSnapshotTree
    {
        public ManagedObjectReference snapshot { get; set; }
        public string name { get; set; }
        public VirtualMachineSnapshotTree[] childSnapshotList { get; set; }
    }

    public class VirtualMachineSnapshotInfo
    {
        public VirtualMachineSnapshotTree[] rootSnapshotList { get; set; }
    }

    public class VirtualMachineConfigInfo
    {
        public string name { get; set; }
        public string uuid { get; set; }
        public string guestFullName { get; set; }
    }

    public class VirtualMachineRuntimeInfo
    {
        public VirtualMachinePowerState powerState { get; set; }
    }

    public class VirtualMachineGuestSummary
    {
        public VirtualMachineToolsStatus toolsStatus { get; set; }
        public string hostName { get; set; }
        public string ipAddress { get; set; }
    }

    public class VirtualMachineConfigSummary
    {
        public string vmPathName { get; set; }
    }

    public class VirtualMachineSummary
    {
        public VirtualMachineRuntimeInfo runtime { get; set; }
        public VirtualMachineGuestSummary guest { get; set; }
        public VirtualMachineConfigSummary config { get; set; }
    }

    public interface VimService
    {
        ManagedObjectReference PowerOnVM_Task(ManagedObjectReference _this, ManagedObjectReference host);
        ManagedObjectReference PowerOffVM_Task(ManagedObjectReference _this);
        ManagedObjectReference SuspendVM_Task(ManagedObjectReference _this);
        void ShutdownGuest(ManagedObjectReference _this);
        ManagedObjectReference RevertToSnapshot_Task(ManagedObjectReference _this, ManagedObjectReference host);
        ManagedObjectReference CreateSnapshot_Task(ManagedObjectReference _this, string name, string description, bool memory, bool quiesce);
    }
}

namespace AppUtil
{
    using VimApi;

    public class SvcConnection
    {
        public enum ConnectionState
        {
            Connected,
            Disconnected,
            CS_Connected = Connected,
            CS_Disconnected = Disconnected
        }

        public ConnectionState State { get; internal set; } = ConnectionState.Disconnected;

        // Set only once logged on, which can't happen here.
        public VimService Service { get; internal set; }
    }

    public interface ServiceUtil
    {
        ManagedObjectReference GetDecendentMoRef(ManagedObjectReference root, string type, string name);
        object GetDynamicProperty(ManagedObjectReference mor, string propertyName);
        ObjectContent[] GetObjectProperties(ManagedObjectReference collector, ManagedObjectReference mobj, string[] properties);
        string WaitForTask(ManagedObjectReference taskmor);
    }

    public class AppUtil
    {
        public SvcConnection _connection = new SvcConnection();

        public AppUtil(string name, Dictionary<string, string> config)
        {
            Name = name;
            Config = config;
        }

        public string Name { get; private set; }
        public Dictionary<string, string> Config { get; private set; }

        public void connect()
        {
            string url;
            Config.TryGetValue("url", out url);
            throw new ApplicationException("Cannot connect to the vSphere server " + url + ": the VMware vSphere SDK is not available on this machine");
        }

        public void disConnect()
        {
            _connection.State = SvcConnection.ConnectionState.Disconnected;
        }

        public SvcConnection getConnection()
        {
            return _connection;
        }

        // The service utilities need a logged-on connection.
        public ServiceUtil getServiceUtil()
        {
            throw new InvalidOperationException("Not connected to a vSphere server");
        }
    }
}
