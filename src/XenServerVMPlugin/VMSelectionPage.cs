/*
 * Wizard page that lets the user pick a XenServer virtual machine by name. Activate starts a
 * background worker that logs in to the host using the wizard's VMConfig. The worker collects the
 * names of all non-template VMs into _vmlist and reports failure as an error string. The
 * completion handler runs on the UI thread, fills the combo box from _vmlist and reselects any
 * name saved earlier. While the worker runs, a wait panel is shown, the combo is disabled, and
 * Previous and Next refuse to move.
 */
using System;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using System.ComponentModel;
using BriveTor.ASM.Common;
using XenAPI;
using System.Collections.Generic;

namespace XenServerVMPlugin
{
    public partial class VMSelectionPage : UserControl, IWizardPage
    {
        #region "Module Scope Variables"
        /// <summary>
        /// Supplies VMConfig (hostname, encrypted username and password, any saved VM name) and
        /// receives the chosen VMIdentifier.
        /// </summary>
        IWizard _host;
        /// <summary>
        /// Set when the last retrieval failed; Next refuses to continue until a later retrieval
        /// succeeds and clears it.
        /// </summary>
        bool _error;
        /// <summary>
        /// Written on the worker thread and read only in RunWorkerCompleted, which runs after
        /// DoWork has finished, so the two never use it at the same time.
        /// </summary>
        List<string> _vmlist = new List<string>();

        #endregion

        #region "Constructor"
        public VMSelectionPage(IWizard host)
        {
            InitializeComponent();

            _host = host;
        }
        #endregion

        #region "IWizardPage Impelementation"
        /// <summary>
        /// Reloads the list every time the page is shown, in either direction, and returns true
        /// even before the list arrives.
        /// </summary>
        public bool Activate(bool forward)
        {
            // RunWorkerAsync throws if the worker is already running, so a second activation
            // during a load lets the current load finish.
            if (!bwVMWorker.IsBusy)
            {
                // Only execute if we are not busy.
                BeginPopulateVMSelection();
            }

            return true;

        }

        private string TryPopulateVirtualMachines()
        {


            try
            {

                // Create a Session to the XML server
                Session session = new Session(_host.VMConfig["hostname"], 443);
                // Login. The parameters of this method are Username and password.
                session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]),
                    TokenStore.Decrypt(_host.VMConfig["password"]));


                // Get all VM records
                Dictionary<XenRef<VM>, VM> records = VM.get_all_records(session);

                cmbVirtualMachines.Items.Clear();

                foreach (KeyValuePair<XenRef<VM>, VM> vmPair in records)
                {
                    VM guest_vm = vmPair.Value;

                    if (!guest_vm.is_a_template)
                    {
                        cmbVirtualMachines.Items.Add(guest_vm.name_label);
                    }
                }

                if (cmbVirtualMachines.Items.Count > 0)
                {
                    cmbVirtualMachines.SelectedIndex = 0;
                }

                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// Runs on the worker thread and touches no controls. It returns an empty string on
        /// success, or the message of any exception from the session, login or API call, so the
        /// caller never sees an exception. Templates are skipped.
        /// </summary>
        private string TryPopulateVirtualMachineList()
        {
          


            try
            {

                // Create a Session to the XML server
                Session session = new Session(_host.VMConfig["hostname"], 443);
                // Login. The parameters of this method are Username and password.
                session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]),
                    TokenStore.Decrypt(_host.VMConfig["password"]));


                // Get all VM records
                Dictionary<XenRef<VM>, VM> records = VM.get_all_records(session);

                // Cleared first so that repeated activations replace the names instead of adding
                // to them.
                _vmlist.Clear();

                foreach (KeyValuePair<XenRef<VM>, VM> vmPair in records)
                {
                    VM guest_vm = vmPair.Value;

                    if (!guest_vm.is_a_template)
                    {
               
                        _vmlist.Add(guest_vm.name_label);
                    }
                }

            

                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Only a running load blocks going back; an earlier error does not, so the user can go
        /// back and fix the settings.
        /// </summary>
        public bool Previous()
        {

            // cannot press previous while processing
            if (bwVMWorker.IsBusy)
            {
                MessageBox.Show("The wizard is currently retrieving a list of Virtual Machines. Please wait for this to complete.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        public bool Next()
        {
            // cannot press next while processing
            if (bwVMWorker.IsBusy)
            {
                MessageBox.Show("The wizard is currently retrieving a list of Virtual Machines. Please wait for this to complete.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (_error)
            {
                MessageBox.Show("Unable to continue due to a previous error. Please go back and try again.", "Cannot continue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // This is -1 when no VMs came back, because the completion handler selects index 0
            // only when there is at least one item.
            if (cmbVirtualMachines.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a virtual machine.", "Cannot continue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The name label text is stored, not a XenAPI reference.
            _host.VMConfig["virtualmachine"] = cmbVirtualMachines.Items[cmbVirtualMachines.SelectedIndex].ToString();
            _host.VMIdentifier = cmbVirtualMachines.Items[cmbVirtualMachines.SelectedIndex].ToString();

            return true;
        }

        public void Cleanup()
        {
      
        }

        public int HelpContext { get { return 16274; } }

        public string Title { get { return "XenServer Virtual Machine"; } }

        public string SubTitle { get { return "Select the Virtual Machine to use for this configuration"; } }

        #endregion

        #region "Implementation"
        /// <summary>
        /// Disables the label and combo so nothing can be picked from a stale list until
        /// RunWorkerCompleted enables them again on success.
        /// </summary>
        private void BeginPopulateVMSelection()
        {
            // Pass to the background worker to do the work
            // Change the UI appropriately
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            lblStatus.Text = "Retrieving Virtual Machines...";
            lblVM.Enabled = false;
            cmbVirtualMachines.Enabled = false;

            // Start the worker
            bwVMWorker.RunWorkerAsync();
            
        }
        #endregion

        #region "Background Worker"

        /// <summary>
        /// Because TryPopulateVirtualMachineList catches every exception, DoWork completes normally
        /// and always sets e.Result, which the completion handler casts directly.
        /// </summary>
        private void bwVMWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string error = "";
            
            error = TryPopulateVirtualMachineList();

            VMListArgs args = new VMListArgs();
            args.error = error;
            e.Result = args;
        }

        private void bwVMWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Change the UI appropriately
            pnlWait.Visible = false;
            picWaiticon.Visible = false;
            lblStatus.Visible = false;

            VMListArgs args = (VMListArgs)e.Result;

            // An empty string means success. On failure the combo stays disabled and _error stays
            // set, so the user must go back and return to retry.
            if (args.error != "")
            {
                // Display this error to the user
                _error = true;

                MessageBox.Show("There was a problem retrieving the virtual machines. " + args.error, "Error occurred", MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
            else
            {
                // Success - enable this page again
                _error = false;

                lblVM.Enabled = true;
                cmbVirtualMachines.Enabled = true;

                // The combo is Sorted, so names appear alphabetically whatever their order in
                // _vmlist.
                cmbVirtualMachines.Items.Clear();

                foreach (string vmName in this._vmlist)
                {
                    cmbVirtualMachines.Items.Add(vmName);
                }

                if (cmbVirtualMachines.Items.Count > 0)
                {                    
                    cmbVirtualMachines.SelectedIndex = 0;
                }

                // Restores a saved choice without regard to case. For example, a saved "web01"
                // with items "DB01" and "WEB01" matches at k = 1. With duplicate names the first
                // match wins. With no match, index 0 stays selected.
                if (_host.VMConfig.ContainsKey("virtualmachine") && cmbVirtualMachines.Items.Count > 0)
                {

                    string vm = _host.VMConfig["virtualmachine"];
                    int k = 0;
                    bool found = false;

                    foreach (string vmName in cmbVirtualMachines.Items)
                    {
                        if (vmName.ToUpper() == vm.ToUpper())
                        {
                            // Got a winner
                            found = true;
                            break;
                        }

                        k++;
                    }

                    if (found)
                    {
                        cmbVirtualMachines.SelectedIndex = k;
                    }
                    

                }

            }
           
        }

        #endregion
    }
}
