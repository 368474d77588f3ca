/*
 * Implements the VM-management plugin for vSphere: it supplies wizard pages, then runs start,
 * suspend, power-off, revert and console operations on one configured VM. PrepareVM must be called
 * first; it stores the config dictionary and VM name, opens the AppUtil connection and looks the
 * VM up. Later operations call CheckAppUtil and then CheckVM, which reuse the stored connection
 * and VM reference and create or reconnect them only when needed. The token arguments are not
 * read; all state lives in the fields. The console is shown by waiting for the VM to answer over
 * RDP and then starting mstsc with a generated connection file.
 */
using System;
using System.Collections.Generic;
using BriveTor.LanroNia.VMManagement;
using VimApi;
using VSphereVMPlugin.Properties;
using System.Windows.Forms;
using System.Diagnostics;
using BriveTor.ASM.Common.VMWrapper.RDP;
using BriveTor.ASM.Common;
using System.Threading;



namespace VSphereVMPlugin
{
    /// <summary>
    /// VSphereManagement is the Plugin interface class that connects to the plugin
    /// </summary>
    class VSphereManagement : IVMManagement
    {
        /// <summary>
        /// Name of the target VM from the "virtualmachine" key, set by PrepareVM; CheckVM looks the
        /// VM up by it, and the error messages quote it.
        /// </summary>
        private string _virtualmachine = string.Empty;

        /// <summary>
        /// Connection shared by all operations; it stays open between calls so repeated actions do
        /// not reconnect.
        /// </summary>
        private AppUtil.AppUtil _util ;
        /// <summary>
        /// Cached VM reference; once set, it is reused for the life of this instance.
        /// </summary>
        private VSphereVMReference _vm ;
        /// <summary>
        /// The dictionary passed to PrepareVM, held by reference; CheckAppUtil builds new
        /// connections from it, and RevertVM and ShowVMConsole read keys from it.
        /// </summary>
        private Dictionary<string, string> _config;

        public string Name
        {
            get { return Resources.VSphereManagement_vSphere; }
        }

        public string Description
        {
            get { return Resources.VSphereManagement_Plugin_to_allow_vSphere_virtual_machines_to_be_used_with_install_capture; }
        }

        /// <summary>
        /// Always reports that no local VM is present.
        /// </summary>
        public bool DetectLocal()
        {
            return false;            
        }

        public void Init()
        {
           
        }



        /// <summary>
        /// Returns the host, VM and snapshot selection pages in that order, each built around the
        /// same wizard host.
        /// </summary>
        public IEnumerable<IWizardPage> GetWizardConfigPages(BriveTor.LanroNia.VMManagement.IWizard host)
        {

            List<IWizardPage> pages = new List<IWizardPage>();
            HostDetailsPage hostPage = new HostDetailsPage(host);
            VMSelectionPage vmPage = new VMSelectionPage(host);
            SnapshotSelectionPage snapshotPage = new SnapshotSelectionPage(host);
            pages.Add(hostPage);
            pages.Add(vmPage);
            pages.Add(snapshotPage);
            return pages;
        }

        public IEnumerable<IWizardPage> GetWizardFinalisePages(BriveTor.LanroNia.VMManagement.IWizard host)
        {
            List<IWizardPage> pages = new List<IWizardPage>();
            VMStateSelection vmState = new VMStateSelection(host);
            pages.Add(vmState);
            return pages;
        }

        /// <summary>
        /// Reads the host name and VM name from config, connects, finds the VM and refreshes its
        /// summary. The returned token is always null, because the other methods work from the
        /// fields instead.
        /// </summary>
        public object PrepareVM(Dictionary<string, string> config)
        {
            string hostname = (string)config["hostname"];
            string username = TokenStore.Decrypt((string)config["username"]);          
            string password = TokenStore.Decrypt((string)config["password"]);         
            _virtualmachine = (string)config["virtualmachine"];

            _config = config;

            try
            {
                _util = new AppUtil.AppUtil("Util", config);
                _util.connect();
                _vm = VSphereCommon.FindVirtualMachineByName(_virtualmachine, config, _util);
                _vm.UpdateSummary(_util);
            }
            catch (Exception exc)
            {
                // Any failure is rethrown with a localized message containing the original text,
                // and the original exception is kept as InnerException.
                throw new Exception(string.Format(Resources.VSphereManagement_Unable_to_prepare_the_virtual_machine_for_use_, exc.Message), exc);
            }

            return null;

        }

        /// <summary>
        /// Blocks the calling thread for up to about five minutes while waiting for RDP, then opens
        /// the console in mstsc and returns a label describing the outcome.
        /// </summary>
        public Control ShowVMConsole(object token, ConsoleDisconnectedFn call_when_vm_closes)
        {
            // Try and show the RDP connection
            CheckAppUtil();
        
            Label retval = new Label();
            retval.AutoSize = true;

            // wait 5 minutes for the host to respond
            int wait = 0;
            bool isAccessible = false;
            // Each pass refreshes the summary, tests boot state and RDP reachability, and sleeps
            // one second even on the pass that succeeds. With 300 passes the limit is about 300
            // seconds plus the time the checks take; for example, if the VM is reachable on pass
            // 3, wait is 3 and the loop ends after about 3 seconds.
            do
            {
                _vm.UpdateSummary(_util);
                isAccessible = _vm.IsBooted && Connection.TestRDPConnectivity(_vm.HostNameOrIPAddress);
                wait++;
                Thread.Sleep(1000);
            } while (wait != 300 && !isAccessible);

            if (isAccessible)
            {

            string filePath;

                // Waits five more seconds after RDP first answers before building the connection.
                Thread.Sleep(5000);

            // The desktop size is used only when both the width and height keys exist; otherwise
            // both are passed as null.
            if (_config.ContainsKey("desktopwidth") && _config.ContainsKey("desktopheight"))
            {
                filePath = Connection.BuildRDPFile(_vm.HostNameOrIPAddress, _config["desktopwidth"], _config["desktopheight"]);
            }
            else
            {
                filePath = Connection.BuildRDPFile(_vm.HostNameOrIPAddress, null, null);
            }


            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "mstsc.exe";
            // The file path is wrapped in quotes so a path containing spaces reaches mstsc as one
            // argument.
            info.Arguments = string.Format("\"{0}\"", filePath);
            info.UseShellExecute = false;
            Process.Start(info);
                retval.Text = Resources.VSphereManagement_The_Virtual_Machine_console_will_open_in_a_separate_window;
            }
            else
            {
                retval.Text = Resources.VSphereManagement_The_Virtual_machine_cannot_be_shown_because_it_did_not_respond_within_5_minutes;
            }

            // The label is returned on both paths, carrying either the opened message or the
            // timeout message.
            return retval;
      
        }

        public void ShowVMConsole(object token, Control control)
        {
      
        }

        public void CloseVMConsole(object token, Control control)
        {
			// Scans every running mstsc process on this machine; Kill ends matching ones at once
			// instead of letting them close normally.
			foreach(Process p in Process.GetProcessesByName("mstsc"))
			{              
                // ensure closure is bound to VMs or will KILL any REMOTE DESKTOP Session otherwise
                if (p.MainWindowTitle.Contains("BriveTor-Install-Capture - ")) // check to ensure that we are targetted towards briveTor
                {
                    p.Kill();
                }
			}
        }

        public void Init(ITCPMessageTransport transport)
        {
           
        }

        /// <summary>
        /// Powers on the VM in whatever state it is in, after making sure a connection and a VM
        /// reference exist.
        /// </summary>
        public void StartVM(object token)
        {
            CheckAppUtil();
            CheckVM();

            // Start the vm running in its current state
            if (_vm != null)
            {
                _vm.PowerOn(_util);
            }
            else
            {
                throw new Exception(string.Format(Resources.VSphereManagement_Cannot_start_the_virtual_machine___unable_to_find_virtual_machine_with_the_name______, _virtualmachine));
            }
        }

        /// <summary>
        /// Save State
        /// </summary>
        /// <param name="token"></param>
        public void SaveVM(object token)
        {
            // Same pattern as StartVM: ensure the connection, then the VM reference, then suspend.
            CheckAppUtil();
            CheckVM();
            // Suspend the vm 
            if (_vm != null)
            {
                _vm.Suspend(_util);
            }
            else
            {
                throw new Exception(string.Format(Resources.VSphereManagement_Cannot_save_the_virtual_machine___unable_to_find_virtual_machine_with_the_name______, _virtualmachine));
            }
        }

        public void PowerOffVM(object token)
        {
            CheckAppUtil();
            CheckVM();
            // PowerOff the machine
            if (_vm != null)
            {
                _vm.PowerOff(_util);
            }
            else
            {
                throw new Exception(string.Format(Resources.VSphereManagement_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name______, _virtualmachine));
            }
        }

        /// <summary>
        /// Reverts to the snapshot named by the "snapshot" key of the stored config; a missing key
        /// makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        public void RevertVM(object token)
        {
            CheckAppUtil();
            CheckVM();


  
                _vm.Revert(_util,_config["snapshot"]);
      
        }
        public void Disconnect(object token)
        {
            CheckAppUtil();
            // Closes the connection only when it reports CS_Connected. _util itself is kept, so
            // CheckAppUtil can reconnect it on the next operation.
            if (_util._connection.State == AppUtil.SvcConnection.ConnectionState.CS_Connected)
            {
                _util.disConnect();
            }
        }

        /// <summary>
        /// Use this version of the command in preference to the one with the token - it allows the util object to remain active and is much faster
        /// </summary>
        public void Disconnect()
        {
            CheckAppUtil();
            if (_util._connection.State == AppUtil.SvcConnection.ConnectionState.CS_Connected)
            {
                _util.disConnect();
            }
        }

        /// <summary>
        /// Requires _config from PrepareVM. It creates the connection if none exists and connects
        /// only when the state is CS_Disconnected, leaving any other state as it is.
        /// </summary>
        public void CheckAppUtil()
        {
            if (_util == null)
            {
                _util = new AppUtil.AppUtil("VSphere Management", _config);
            }
            if (_util._connection.State == AppUtil.SvcConnection.ConnectionState.CS_Disconnected)
            {
                _util.connect();
            }
        }

        /// <summary>
        /// Looks the VM up only when no reference is cached; call it after CheckAppUtil so _util is
        /// set.
        /// </summary>
        public void CheckVM()
        {
            if (_vm == null)
            {
                _vm = VSphereCommon.FindVirtualMachineByName(_virtualmachine, _config, _util);
            }
        }


        /// <summary>
        /// Always true for this plugin.
        /// </summary>
        public bool IsPluginImplementation
        {
            get { return true; }
        }
    }
}
