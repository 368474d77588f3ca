using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common.VMWrapper.RDP;
using System.Management;
using System.Threading;
using System.Diagnostics;
using HyperVVMPlugin.Properties;
using System.Xml;

namespace HyperVVMPlugin
{
    class HyperVManagment : IVMManagement
    {
        String _virtualmachine = String.Empty;
        private HyperVVMReference _vm = null;
        private Dictionary<string, string> _config = null;

        #region IVMManagement Members

        public string Name
        {
            get { return Resources.Hyper_V_Management_Hyper_V; }
        }

        public string Description
        {
            get { return Resources.HHyper_V_Management_Plugin_to_allow_Hyper_V_virtual_machines_to_be_used_with_install_capture_; }
        }

        /// <summary>
        /// This function allows the auto detection of VMs of this nature. Currently for Hyper-V it has been disabled
        /// (must also consider that the auth, capture and machine may be separate).
        /// </summary>
        /// <returns></returns>
        public bool DetectLocal()
        {
            // no list options, so choose should not be shown
            return false;
        }

        public void Init()
        {
        }

        /// <summary>
        /// Gets the pages required in the implementation.
        /// The pages will provide the required API for a wizard similar to the one 
        /// used in the manager
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IWizardPage> GetWizardConfigPages(IWizard host)
        {
            List<IWizardPage> pages = new List<IWizardPage>();
            // Host details come first, then VM selection, then snapshot selection, and the wizard
            // receives them in that order.
            HostDetailsPage ws_page = new HostDetailsPage(host);
            VMSelectionPage vm_selector = new VMSelectionPage(host);
            SnapshotSelectionPage pages_page = new SnapshotSelectionPage(host);

            pages.Add(ws_page);
            pages.Add(vm_selector);
            pages.Add(pages_page);

            return pages;
        }

        /// <summary>
        /// Gets the pages required in the implementation.
        /// The pages will provide the required API for a wizard similar to the one 
        /// used in the manager
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IWizardPage> GetWizardFinalisePages(IWizard host)
        {
            List<IWizardPage> pages = new List<IWizardPage>();
            VMStateSelection page1 = new VMStateSelection(host);

            pages.Add(page1);

            return pages;
        }

        public Object PrepareVM(Dictionary<string, string> config)
        {
            _config = config;
            // A missing virtualmachine key throws before the lookup. The other members read
            // _config and _virtualmachine as set here, so this must run before them. The returned
            // token is always null, and the methods here ignore the token.
            _virtualmachine = config["virtualmachine"];

            // The following attempts to locate the VM
            try
            {
                _vm = HyperVCommon.Get(_config).GetVirtualMachine(_virtualmachine);
            }
            catch (Exception e)
            {
                // Wraps any lookup failure with its message and keeps the original as the inner
                // exception.
                throw new Exception(string.Format(Resources.Hyper_V_Management_Unable_to_prepare_the_virtual_machine_for_use___0_, e.Message), e);
            }

            return null;
        }

        public Control ShowVMConsole(Object token, ConsoleDisconnectedFn call_when_vm_closes)
        {
            CheckAppUtil();

            // This creates the info label, but initially has no text.
            Label infotext = new Label { AutoSize = true };
            Boolean vmRunning = false;

            // This block waits until the VM is running.
            for (int i = 0; !vmRunning && i < 300; i++)
            {
                PrepareVM(_config);
                try
                {
                    string server = _vm.GetHostNameOrIPAddress(_config);
                    vmRunning = _vm.State == HyperVVMReference.EnabledState.Enabled && Connection.TestRDPConnectivity(server);
                }
                catch { }
                Thread.Sleep(1000);
            }

            // ref to RDP file used to launch
            string RDPFileName;

            if (vmRunning)
            {
                // Give it a few more seconds to come up (fully)
                Thread.Sleep(2000);

                // Both desktopwidth and desktopheight must be present. If either is missing, both
                // are passed as null.
                if (_config.ContainsKey("desktopwidth") && _config.ContainsKey("desktopheight"))
                {
                    RDPFileName = Connection.BuildRDPFile(_vm.GetHostNameOrIPAddress(_config), _config["desktopwidth"], _config["desktopheight"]);
                }
                else
                {
                    RDPFileName = Connection.BuildRDPFile(_vm.GetHostNameOrIPAddress(_config), null, null);
                }

                // now, fire off the process to start the rdp client program with the auto-generated .rdp
                Process mstsc = new Process();
                ProcessStartInfo info = new ProcessStartInfo
                {
                    FileName = "mstsc.exe",
                    Arguments = string.Format("\"{0}\"", RDPFileName),
                    UseShellExecute = false
                };
                mstsc.StartInfo = info;
                mstsc.Start();

                infotext.Text = Resources.Hyper_V_Management_The_Virtual_Machine_console_will_open_in_a_separate_window_;
            }
            else
            {
                infotext.Text = Resources.Hyper_V_Management_The_Virtual_machine_cannot_be_shown_because_it_did_not_respond_within_5_minutes_;
            }
            // The console runs in a separate mstsc window. The returned label only tells the user
            // so, or says that the wait timed out.
            return infotext;
        }

        public void ShowVMConsole(Object token, Control control)
        {
            // nothing to do here as we returned the control in the other ShowVMConsole
        }

        public void CloseVMConsole(Object token, Control control)
        {
            //Finds all the open rdp connections and closes those whose window title marks them as install capture consoles.
            foreach (Process myProcess in Process.GetProcessesByName("mstsc"))
            {
                // Only mstsc windows whose title contains this text are killed. A process with no
                // main window has an empty title and is left running.
                if (myProcess.MainWindowTitle.Contains("BriveTor-Install-Capture - "))
                {
                    myProcess.Kill();
                }
            }
        }

        public void Init(ITCPMessageTransport transport)
        {
        }

        /// <summary>
        /// This instructs the implementation to start the virtual machine
        /// </summary>
        /// <param name="token">This refered virtual machine object</param>
        public void StartVM(Object token)
        {
            // Looked up afresh before the null check, so the decision uses the VM as it is now.
            RefreshVM();
            CheckAppUtil();

            if (_vm != null)
            {
                // Polls every two seconds until the freshly read state is no longer transitional.
                // There is no limit on the number of passes.
                do
                {
                    RefreshVM();

                    // HV can't do multiple concurrent tasks on the same VM, so we need to make sure we give the previous VM time to finish
                    // e.g. deleting snapshots can take a couple of secs.
                    if (!_vm.IsBusy)
                        break;

                    Thread.Sleep(2000);
                } while (_vm.IsBusy);

                HyperVCommon.Get(_config).PowerOnVM(_vm);
            }
            else
            {
                throw new Exception(string.Format(Resources.Hyper_V_Management_Cannot_start_the_virtual_machine___unable_to_find_the_configured_virtual_machine_));
            }
        }

        /// <summary>
        /// This instructs the implementation to save the virtual machine
        /// </summary>
        /// <param name="token">This refered virtual machine object</param>
        public void SaveVM(Object token)
        {
            CheckAppUtil();
            RefreshVM();
            if (_vm != null)
            {
                // A false return from the client is turned into an exception.
                if (!HyperVCommon.Get(_config).SuspendVM(_vm))
                    throw new Exception(Resources.Hyper_V_Management_There_was_an_error_attempting_to_change_the_state_of_the_VM);
            }
            else
                throw new Exception(Resources.Hyper_V_Management_Cannot_save_the_virtual_machine___unable_to_find_virtual_machine_with_the_ID__ + _virtualmachine);

        }

        /// <summary>
        /// This instructs the implementation to power off the virtual machine
        /// </summary>
        /// <param name="token">This refered virtual machine object</param>
        public void PowerOffVM(Object token)
        {
            CheckAppUtil();
            RefreshVM();
            if (_vm != null)
            {
                // A false return from the client is turned into an exception.
                if (!HyperVCommon.Get(_config).PowerOffVM(_vm))
                    throw new Exception(Resources.Hyper_V_Management_There_was_an_error_attempting_to_change_the_state_of_the_VM);
            }
            else
                throw new Exception(Resources.Hyper_V_Management_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ + _virtualmachine);
        }

        /// <summary>
        /// This instructs the implementation to revery the virtual machine
        /// </summary>
        /// <param name="token">This refered virtual machine object</param>
        public void RevertVM(Object token)
        {
            CheckAppUtil();
            RefreshVM();
            if (_vm != null)
            {
                // Requires a snapshot key in the config. The snapshot is looked up first, then the
                // VM is powered off and reverted. Each step uses its own new client.
                HyperVSnapshot s = HyperVCommon.Get(_config).GetSnapshot(_vm, _config["snapshot"]);
                HyperVCommon.Get(_config).PowerOffVM(_vm);
                HyperVCommon.Get(_config).RevertSnapshot(_vm, s);
            }
            else
                throw new Exception(Resources.Hyper_V_Management_Cannot_revert_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ + _virtualmachine);
        }

        /// <summary>
        /// This is called for a thread that is interacting with this plugin. 
        /// This will allow the plugin to release any net-work resources for the calling thread.
        /// </summary>
        /// <param name="token"></param>
        public void Disconnect(Object token)
        {
        }

        /// <summary>
        /// This function allows the disconnection of this plugin to be able to use net-work resources.
        /// </summary>
        public void Disconnect()
        {
        }

        public void CheckAppUtil()
        {
        }

        /// <summary>
        /// Replaces the held object. State, Health, Running and IsBusy read the property values
        /// fetched with that object, so they change only after another refresh.
        /// </summary>
        public void RefreshVM()
        {
            _vm = HyperVCommon.Get(_config).GetVirtualMachine(_virtualmachine);
        }

        public bool IsPluginImplementation { get { return true; } }

        #endregion
    }

    public class HyperVSnapshot
    {
        private readonly ManagementObject _snap;

        public HyperVSnapshot(ManagementObject snap)
        {
            _snap = snap;
        }

        public ManagementObject ManagementObject
        {
            get { return _snap; }
        }

        public String Path
        {
            get { return _snap.Path.Path; }
        }

        public String ID
        {
            get { return _snap["InstanceID"].ToString(); }
        }

        public String Name
        {
            get { return _snap["ElementName"].ToString(); }
        }

        public DateTime? CreatedDate
        {
            get
            {
                DateTime temp = DateTime.Now;
                string raw = _snap["CreationTime"].ToString();
                int dot = raw.IndexOf(".");
                // CreationTime is a CIM datetime string. Only the 14 digits before the '.' are
                // parsed, to the second. A value with no '.', or one that doesn't match
                // yyyyMMddHHmmss, gives null.
                return dot >= 0 && DateTime.TryParseExact(raw.Substring(0, dot), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out temp) ? temp : (DateTime?)null;
            }
        }
    }
    public class HyperVVMReference
    {
        private ManagementObject _vm;

        public HyperVVMReference(ManagementObject vm)
        {
            _vm = vm;
        }

        public String Path
        {
            get { return _vm.Path.Path; }
        }

        public ManagementObject ManagmentObject
        {
            get { return _vm; }
        }

        public bool Running
        {
            get
            {
                foreach (ushort i in (ushort[])_vm["OperationalStatus"])
                {
                    // True if any entry of the OperationalStatus array is 2. An empty array gives
                    // false.
                    if (i == 2)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The value is read straight from EnabledState with Convert.ToInt32. A number not listed
        /// here still casts; it then matches none of these names.
        /// </summary>
        public enum EnabledState
        {
            Unknown = 0,
            Enabled = 2,
            Disabled = 3,
            Paused = 32768,
            Suspended = 32769,
            Starting = 32770,
            Snapshotting = 32771,
            Saving = 32773,
            Stopping = 32774,
            Pausing = 32776,
            Resuming = 32777,
        }

        public enum HealthState
        {
            Ok = 5,
            MajorFailure = 20,
            CriticalFailure = 25,
        }

        /// <summary>
        /// State of the virtual machine
        /// </summary>
        public EnabledState State
        {
            get { return (EnabledState)Convert.ToInt32(_vm["EnabledState"]); }
        }

        /// <summary>
        /// The health state of the virtual machine
        /// </summary>
        public HealthState Health
        {
            get { return (HealthState)Convert.ToInt32(_vm["HealthState"]); }
        }

        public String Name
        {
            get { return _vm["ElementName"].ToString(); }
        }

        public String guid
        {
            get { return _vm["Name"].ToString(); }
        }

        public String Description
        {
            get { return _vm["Description"].ToString(); }
        }

        /// <summary>
        /// Is the VM in a busy state?
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Only the transitional states count as busy. Enabled, Disabled, Paused,
                // Suspended, Unknown and unlisted values do not.
                switch (State)
                {
                    case EnabledState.Starting:
                    case EnabledState.Snapshotting:
                    case EnabledState.Saving:
                    case EnabledState.Stopping:
                    case EnabledState.Pausing:
                    case EnabledState.Resuming:
                        return true;
                }
                return false;
            }
        }

        public string GetHostNameOrIPAddress(IDictionary<string, string> config)
        {
            // This requires IC to be upgrade-to-date
            // "Msvm_KvpExchangeComponent" instances holds key-value pairs
            ManagementObjectCollection collection = _vm.GetRelated("Msvm_KvpExchangeComponent");
            // Exactly one exchange component must be related to the VM. Zero or several throws,
            // and the message reports the count.
            if (collection.Count != 1)
            {
                throw new Exception(string.Format(Resources.Hyper_V_Management___0__instance_s__of_Msvm_KvpExchangeComponent_was_found, collection.Count));
            }

            ManagementObject instance = collection.Cast<ManagementObject>().Single();
            String[] kvps = (string[])instance["GuestIntrinsicExchangeItems"];


            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // each item in kvps is an XML structure containing 2 properties - 'Name' and 'Data'
            // we parse it out into a dictionary, so we can get at the data later
            foreach (var kvp_xml in kvps ?? new string[0])
            {
                var document = new XmlDocument();
                // With no resolver set, loading the item XML fetches no external DTDs or entities.
                document.XmlResolver = null;
                document.LoadXml(kvp_xml);

                var nameNode = (XmlElement)document.SelectSingleNode("/INSTANCE/PROPERTY[@NAME='Name']");
                if (nameNode != null && !String.IsNullOrEmpty(nameNode.InnerText))
                {
                    var dataNode = (XmlElement)document.SelectSingleNode("/INSTANCE/PROPERTY[@NAME='Data']");
                    if (dataNode != null)
                    {
                        dict[nameNode.InnerText] = dataNode.InnerText;
                    }
                }
            }

            string ret = null;
            // The first of these names present in the guest data wins, even when its value is
            // empty. An empty winner goes to the vmaddress fallback; the later names are not
            // tried.
            foreach (var name in new[] { "NetworkAddressIPv4", "FullyQualifiedDomainName", "NetworkAddressIPv6" })
            {
                // this location has standard name/value pairs for where we might find the IP address
                // some VMs (e.g. ESXi) use hashtables ( NetworkAddressIPv4[0], NetworkAddressIPv4[1] . . . )
                // this code may not handle these cases.
                if (dict.TryGetValue(name, out ret))
                    break;
            }

            if (String.IsNullOrEmpty(ret))
            {
                // Didn't find a NetworkAddress/FQDN, check if a static address was set in the config, use that as a last resort
                if (config == null || !config.TryGetValue("vmaddress", out ret))
                    throw new Exception(string.Format(HyperVVMPlugin.Properties.Resources.HyperVNoDNSNameFoundForVM, Name));
            }

            return ret;
        }

        public void UpdateManagedObject(ManagementObject obj)
        {
            _vm = obj;
        }
    }
}
