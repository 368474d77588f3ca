/*
 * Drives a XenServer virtual machine through the XenAPI for a VM-management host. Wizard pages
 * collect the settings, and PrepareVM turns that configuration into a logged-in session plus the
 * stored names of the target VM and snapshot. The start, save, power-off, revert and console
 * methods all depend on that session and those names, so PrepareVM must run first. Start, save and
 * power-off look the VM up again by name on each call, while the console uses the reference cached
 * at prepare time and opens in a separate VNC window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common;
using XenAPI;
using DotNetVnc;

namespace XenServerVMPlugin
{
    class XenServerManagement : IVMManagement
    {
        /// <summary>
        /// Null until PrepareVM succeeds; the VM operations below pass it to every XenAPI call they
        /// make.
        /// </summary>
        private Session _session = null;

        private string _virtualmachine;
        private string _snapshot;
        /// <summary>
        /// Resolved once in PrepareVM; only ShowVMConsole reads it, the other operations look the
        /// VM up again from _virtualmachine.
        /// </summary>
        private XenRef<VM> _xenvm;

        /// <summary>
        /// Set only when a console is opened for a running VM; each new console overwrites it.
        /// </summary>
        private VNCViewWindow _vncwindow;

        #region IPlugin

        public string Name
        {
            get { return "XenServer"; }
        }

        public string Description
        {
            get { return "VM provider for Obrotro XenServer"; }
        }

        public bool DetectLocal()
        {
            return false;
        }

        public void Init(ITCPMessageTransport transport)
        {
        }

        #endregion

        #region IVMManagement

        /// <summary>
        /// Returns the three configuration pages in host details, VM, snapshot order.
        /// </summary>
        public IEnumerable<IWizardPage> GetWizardConfigPages(IWizard host)
        {
            List<IWizardPage> all_pages = new List<IWizardPage>();

            HostDetailsPage hdp = new HostDetailsPage(host);
            VMSelectionPage vmp = new VMSelectionPage(host);
            SnapshotSelectionPage sp = new SnapshotSelectionPage(host);

            all_pages.Add(hdp);
            all_pages.Add(vmp);
            all_pages.Add(sp);

            return all_pages;
        }

        public IEnumerable<IWizardPage> GetWizardFinalisePages(IWizard host)
        {
            List<IWizardPage> all_pages = new List<IWizardPage>();

            VMStateSelection sp = new VMStateSelection(host);

            all_pages.Add(sp);

            return all_pages;
        }

        /// <summary>
        /// Reads the keys hostname, username, password, virtualmachine and snapshot; a missing key
        /// throws KeyNotFoundException here, before the try block, so it is not rewrapped. The
        /// credentials arrive encrypted and are decrypted before login.
        /// </summary>
        public object PrepareVM(Dictionary<string, string> config)
        {
            string hostname = config["hostname"];
            // The port is fixed at 443 rather than read from the configuration.
            int port = 443;
            string username = TokenStore.Decrypt(config["username"]);
            string password = TokenStore.Decrypt(config["password"]);
            _virtualmachine = config["virtualmachine"];
            _snapshot = config["snapshot"];

            try
            {
                _session = new Session(hostname, port);

                _session.login_with_password(username, password, API_Version.API_1_3);

                _xenvm = XenCommon.FindVirtualMachine(_virtualmachine, _session);
            }
            catch (Exception ex)
            {
                // Any failure while connecting, logging in or finding the VM gets a localized
                // prefix, with the original kept as the inner exception.
                throw new Exception(Properties.Resources.XenServerManagement_PrepareVM_Unable_to_prepare_the_virtual_machine_for_use__ + ex.Message, ex);
            }

            // Returns null, so the token later handed to the other methods carries nothing; all
            // state lives in the fields.
            return null; //No state information here
        }

        public void StartVM(object token)
        {
            XenRef<VM> xenvm = XenCommon.FindVirtualMachine(_virtualmachine, _session);

            if (xenvm != null)
            {
                // The flags are XenAPI's start_paused=false and force=true.
                VM.start(_session, xenvm, false, true);
            }
            else
            {
                // A VM that cannot be found is reported in a dialog rather than thrown, so the
                // call returns normally.
                MessageBox.Show(Properties.Resources.XenServerManagement_StartVM_Cannot_start_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ + _virtualmachine);
            }
        }

        public void SaveVM(object token)
        {
            XenRef<VM> xenvm = XenCommon.FindVirtualMachine(_virtualmachine, _session);

            if (xenvm != null)
            {
                try
                {
                    // Saving is done by pausing the VM in place.
                    VM.pause(_session, xenvm);
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to Save the VM state. Pause operation failed - " + ex.Message);
                }
                
            }
            else
            {
                MessageBox.Show(Properties.Resources.XenServerManagement_SaveVM_Cannot_save_the_virtual_machine_state___unable_to_find_virtual_machine_with_the_name__ + _virtualmachine);
            }
        }

        public void PowerOffVM(object token)
        {
            XenRef<VM> xenvm = XenCommon.FindVirtualMachine(_virtualmachine, _session);

            if (xenvm != null)
            {
                VM.hard_shutdown(_session, xenvm);
            }
            else
            {
                MessageBox.Show(Properties.Resources.XenServerManagement_PowerOffVM_Cannot_power_off_the_virtual_machine___unable_to_find_virtual_machine_with_the_name__ + _virtualmachine);
            }
        }

        public void RevertVM(object token)
        {
            XenRef<VM> snapshot = XenCommon.FindSnapshot(_virtualmachine, _snapshot, _session);

            if (snapshot != null)
            {
                try
                {
                VM.revert(_session, snapshot);
                }
                catch (Exception ex)
                {
                    //Return a more informative message if the reason for failure is insufficient privileges:
                    if (ex.Message.ToUpper().Contains("YOUR CURRENT ROLE IS NOT AUTHORIZED TO PERFORM THIS ACTION"))
                    {
                        throw new Exception("BriveTor is unable to revert the virtual machine to the selected snapshot. This is because the user account provided for accessing XenServer is not authorized to perform the operation.");
                    }
                    else
                    {
                        // Failures other than the authorization error are rethrown as they are.
                        throw ex;
                    }
                }
            }
            else
            {
                // Unlike the other operations, a snapshot that cannot be found throws instead of
                // showing a dialog.
                throw new Exception(Properties.Resources.XenServerManagement_RevertVM_Unable_to_revert_the_virtual_machine__Cannot_find_the_snapshot_with_the_name__ + _snapshot);
            }
        }

        public void Disconnect(object token)
        {
        }

        public void Disconnect()
        {
        }

        /// <summary>
        /// Returns a label for the host to display in both cases; when the VM is running, the
        /// console itself opens in its own VNC window.
        /// </summary>
        public Control ShowVMConsole(object token, ConsoleDisconnectedFn call_when_console_closes)
        {
            Label consoleLabel = new Label();
            consoleLabel.AutoSize = true;

            // Uses the VM reference cached by PrepareVM, so PrepareVM must have succeeded first.
            if (VM.get_power_state(_session, _xenvm) == vm_power_state.Running)
            {
                _vncwindow = new VNCViewWindow();
                _vncwindow.ConnectConsole(_session, _xenvm);
                
                consoleLabel.Text = Properties.Resources.XenServerManagement_ShowVMConsole_The_Virtual_Machine_console_will_open_in_a_separate_window_;
            }
            else
            {
                consoleLabel.Text = Properties.Resources.XenServerManagement_ShowVMConsole_The_Virtual_Machine_console_cannot_be_shown_because_the_Virtual_Machine_is_not_running_;
            }


            return consoleLabel;
        }

        public void CloseVMConsole(object token, Control console_control)
        {
            if (_vncwindow != null)
            {
                // Only the window from the most recent ShowVMConsole call is closed, since each
                // call replaces _vncwindow.
                _vncwindow.Close();
            }
        }

        public bool IsPluginImplementation
        {
            get { return true; }
        }

        #endregion
    }
}
