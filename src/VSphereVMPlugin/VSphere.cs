/*
 * Wraps vSphere virtual machines for a wizard plugin. It provides two wizard pages that choose a
 * VM and how it should be left afterwards. VSphereVMReference holds a managed object reference,
 * caches its config once and its summary on demand, and runs power and snapshot actions as vSphere
 * tasks that it waits on. VMSelectionPage loads the VM list on a BackgroundWorker, binds it to a
 * combo box once the worker completes, and writes the chosen VM's name into the host's VMConfig.
 * VMStateSelection reads and writes the cleanup choice in the VSphereContext that the wizard host
 * exposes as ProviderContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.LanroNia;
using BriveTor.LanroNia.VMManagement;
using System.Windows.Forms;
using BriveTor.ASM.Common.VMWrapper;
using AppUtil;
using AxMSTSCLib;
using Microsoft.Win32;
using VimApi;

namespace VSphereVMPlugin
{
    class CleanupParams
    {
        public StopAction stop_action;
    }

    class TestParams
    {
        public bool skip_console;
    }

    class StartVMArgs
    {
        public string error;
    }

    class RevertArgs
    {
        public string error;
    }

    class SnapshotArgs
    {
        public string snapshotname;
        public string error;
    }

    class SnapshotListArgs
    {
        public int numsnapshotsfound;
        public string error;
    }

    /// <summary>
    /// Every service call is made through the AppUtil passed in or kept at construction. TaskMor
    /// records the task most recently started by an action.
    /// </summary>
    public class VSphereVMReference : VimApi.ManagedObjectReference
    {
        /// <summary>
        /// The wrapped reference that every service call uses; the constructor passes nothing to
        /// base(), so the inherited ManagedObjectReference members keep their defaults.
        /// </summary>
        private VimApi.ManagedObjectReference _mor = null;
        /// <summary>
        /// Fetched once in the constructor and never refreshed, so Name, GuestOSFullName and Uuid
        /// describe the VM as it was when this object was built.
        /// </summary>
        private VimApi.VirtualMachineConfigInfo _config = null;
        /// <summary>
        /// Replaced only by UpdateSummary; PowerState and ToolsStatus reload it only when it is
        /// null, so otherwise they return whatever the last refresh stored.
        /// </summary>
        private VimApi.VirtualMachineSummary _summary = null;
        /// <summary>
        /// Kept so the PowerState and ToolsStatus getters can refresh the summary without being
        /// given a connection.
        /// </summary>
        private AppUtil.AppUtil _util;

        public VSphereVMReference(VimApi.ManagedObjectReference mor, AppUtil.AppUtil util)
            :
            base()
        {
            // The config read that follows does not check the connection state, so util must
            // already be connected; UpdateSummary, by contrast, connects on its own when needed.
            _mor = mor;
            // Grab the config

            _config = util.getServiceUtil().GetDynamicProperty(_mor, "config") as VimApi.VirtualMachineConfigInfo;
            _util = util;
            // The summary is loaded at once because HostName, IpAddress and DatastorePath read
            // _summary directly and never refresh it.
            UpdateSummary(_util);
        }

        //TaskMor - The TaskMor for the current action on the VM
        public VimApi.ManagedObjectReference TaskMor { get; set; }

        //PowerState - Return's the VM's current power State via the "Summary as currently stored on the object".
        public VimApi.VirtualMachinePowerState PowerState
        {
            get
            {
                // A cached summary is returned as is, so the state can be stale until something
                // calls UpdateSummary.
                if (_summary != null)
                {
                    return _summary.runtime.powerState;
                }
                else
                {
                    UpdateSummary(_util);
                    return _summary.runtime.powerState;
                }
            }
        }

        public VimApi.VirtualMachineToolsStatus ToolsStatus
        {
            get
            {
                if (_summary != null)
                {
                    return _summary.guest.toolsStatus;
                }
                else
                {
                    UpdateSummary(_util);
                    return _summary.guest.toolsStatus;
                }
            }
        }

        /// <summary>
        /// True only when VMware Tools reports toolsOk and the guest has reported a non-empty host
        /// name or IP address.
        /// </summary>
        public bool IsBooted
        {
            get
            {
                return (ToolsStatus == VimApi.VirtualMachineToolsStatus.toolsOk && !String.IsNullOrEmpty(this.HostNameOrIPAddress));
            }
        }

        public string HostName
        {
            get { return _summary.guest.hostName; }
        }

        public string IpAddress
        {
            get { return _summary.guest.ipAddress; }
        }

        public string HostNameOrIPAddress
        {
            get
            {   
                if (String.IsNullOrEmpty(this.HostName))
                {
                    return this.IpAddress;
                }
                else
                {
                    return this.HostName;
                }
            }
        }

        public string DatastorePath
        {
            get { return _summary.config.vmPathName; }
        }

        public string NameAndGuestOSCombined
        {
            get
            {
                // Example: Name "web01" with an empty guest name gives "web01 - Unknown OS"; with
                // a guest name of "Windows" it gives "web01 - Windows".
                string guestos = String.IsNullOrEmpty(this.GuestOSFullName) ? "Unknown OS" : this.GuestOSFullName;
                return String.Format("{0} - {1}", this.Name, guestos);
            }
        }
        
        public string Name
        {
            get
            {
                return _config.name;
            }
        }

        public string GuestOSFullName
        {
            get
            {
                return _config.guestFullName;
            }
        }

        public string Uuid
        {
            get
            {
                return _config.uuid;
            }
        }

        public VimApi.ManagedObjectReference Mor
        {
            get
            {
                return _mor;
            }
        }

        //Power's on the Virtual Machine.
        public bool PowerOn(AppUtil.AppUtil util)
        {   
            // The summary is refreshed first so that the already-on check sees the live state
            // rather than the cached one; an already running VM returns true without starting a
            // task.
            UpdateSummary(util);
            if (PowerState == VirtualMachinePowerState.poweredOn)
            {
                return true;
            }

            VimApi.ManagedObjectReference _TaskMor = util.getConnection().Service.PowerOnVM_Task(this.Mor, null);
            this.TaskMor = _TaskMor;
            // Blocks the calling thread until the task ends; the result is stored in TaskMor
            // first, so it stays readable after the call.
            bool returnValue = CheckTask(TaskMor, util);

            return returnValue;
        }

        //Gracefully shutsdown the Virtual Machine.
        public bool ShutdownGuest(AppUtil.AppUtil util)
        {
            // Only sends the guest shutdown request and returns without waiting for the guest to
            // stop. TaskMor is not changed, and any exception from the call is turned into false.
            try
            {
                util.getConnection().Service.ShutdownGuest(_mor);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        //Force power's off the Virtual Machine, must wait for result to be returned.
        public bool PowerOff(AppUtil.AppUtil util)
        {
            // Same pattern as PowerOn: refresh, return true at once if the VM is already off,
            // otherwise start the task and wait for it.
            UpdateSummary(util);
            if (PowerState == VirtualMachinePowerState.poweredOff)
            {
                return true;
            }

            VimApi.ManagedObjectReference _TaskMor = util.getConnection().Service.PowerOffVM_Task(this.Mor);
            this.TaskMor = _TaskMor;
            bool returnValue = CheckTask(TaskMor, util);

            return returnValue;
        }

        //Suspends the Virtual Machine, must wait for result to be returned.
        public bool Suspend(AppUtil.AppUtil util)
        {
            // An already suspended VM returns true without starting a task; any other state starts
            // SuspendVM_Task and waits for it.
            UpdateSummary(util);
            if (PowerState == VirtualMachinePowerState.suspended)
            {
                return true;
            }

            VimApi.ManagedObjectReference _TaskMor = util.getConnection().Service.SuspendVM_Task(this.Mor);
            this.TaskMor = _TaskMor;
            bool returnValue = CheckTask(TaskMor, util);

            return returnValue;
        }

        //Reverts the Virtual Machine to the reverttosnapshot specified, must wait for result to be returned.
        public bool Revert(AppUtil.AppUtil util, string snapshot)
        {
            // When no snapshot with this name is found, the method returns false without starting
            // a task and leaves TaskMor as it was.
            VimApi.ManagedObjectReference snapshotMor = VSphereCommon.FindSnapshot(util, this, snapshot);
            bool returnValue = false;

            if (snapshotMor != null)
            {
                VimApi.ManagedObjectReference _TaskMor = util.getConnection().Service.RevertToSnapshot_Task(snapshotMor, null);
                this.TaskMor = _TaskMor;
                returnValue = CheckTask(TaskMor, util);
            }

            return returnValue;
        }

        //Takes a snapshot, user can specify the quiesce disk and memory options, must wait for result to be returned.
        public bool TakeSnapshot(AppUtil.AppUtil util, string snapshotname, string snapshotdescription, bool snapmemory, bool quiescedisks)
        {
            bool returnValue = false;
            // Nothing checks the power state first; the memory and quiesce flags go to
            // CreateSnapshot_Task exactly as given.
            VimApi.ManagedObjectReference _TaskMor = util.getConnection().Service.CreateSnapshot_Task(this.Mor, snapshotname, snapshotdescription, snapmemory, quiescedisks);
            this.TaskMor = _TaskMor;
            returnValue = CheckTask(this.TaskMor, util);

            return returnValue;
        }

        //This section checks if a ManagedObjectReference (task) has completed successfully; a null taskmor counts as failure.
        private bool CheckTask(VimApi.ManagedObjectReference taskmor, AppUtil.AppUtil util)
        {
            // Every action method relies on this to turn a started task into a bool, so a false
            // result can mean either that no task was started or that the task did not succeed.
            if (taskmor == null)
            {
                return false;
            }
            //Wait for the task to finish.
            string returnValue = util.getServiceUtil().WaitForTask(taskmor);
            // Any result from WaitForTask other than this exact, case-sensitive literal counts as
            // failure.
            if(returnValue.Equals("sucess"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //This section provides the Summary section of the current ManagedObjectReference with updated information.
        public void UpdateSummary(AppUtil.AppUtil util)
        {
            // When the connection is disconnected, it connects only for the single summary read
            // and then disconnects again, restoring the state it found. When already connected, it
            // reads on the caller's connection and leaves it open.
            if (util.getConnection().State == SvcConnection.ConnectionState.Disconnected)
            {
                util.connect();
                _summary = util.getServiceUtil().GetDynamicProperty(_mor, "summary") as VimApi.VirtualMachineSummary;
                util.disConnect();
            }
            else
            {
                _summary = util.getServiceUtil().GetDynamicProperty(_mor, "summary") as VimApi.VirtualMachineSummary;
            }
        }
    }



    /// <summary>
    /// Let the user select which virtual machine to use from amongst those available on the target
    /// </summary>
    public class VMSelectionPage : UserControl, IWizardPage
    {
        private IWizard _host;
        /// <summary>
        /// Set by the worker's completion handler when loading the list fails; while it is true,
        /// Next refuses to move on.
        /// </summary>
        private bool _error;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblVM;
        private System.Windows.Forms.ComboBox cmbVirtualMachines;
        /// <summary>
        /// Filled on the worker thread by TryPopulateVirtualMachineList, then sorted and bound on
        /// the UI thread after the worker completes.
        /// </summary>
        private List<VSphereVMReference> _vmlist = new List<VSphereVMReference>();
        private System.Windows.Forms.Panel pnlWait;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picWaiticon;
        /// <summary>
        /// Runs the list retrieval off the UI thread; its DoWork and RunWorkerCompleted handlers
        /// are wired in InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwVMWorker;


        /// <summary>
        /// Constructor called by the UI designed to show this wizard page
        /// </summary>
        /// <param name="host">Wizard Host</param>
        public VMSelectionPage(IWizard host)
        {
            this.InitializeComponent();
            _host = host;
        }
        
        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            // RunWorkerAsync throws when the worker is already busy, so reactivating the page
            // during a load does not start a second one; the page always accepts activation.
            if (!bwVMWorker.IsBusy)
            {
                BeginPopulateVMSelection();
            }
            return true;
        }

        /// <summary>
        /// VM List needs refreshing because managed server information or credentials may have changed.
        /// </summary>
        /// <returns>Details of an error (or empty string if success)</returns>
        private string TryPopulateVirtualMachineList()
        {
            // Builds a separate AppUtil for this load, connects it, asks VSphereCommon for the
            // VMs, then disconnects. Any exception is turned into its message so the worker itself
            // does not fail.
            try
            {
                AppUtil.AppUtil util = new AppUtil.AppUtil("GettingVmList", this._host.VMConfig);
                util.connect();
                _vmlist = VSphereCommon.GetVirtualMachines( this._host.VMConfig, util);
                util.disConnect();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return String.Empty;
        }

        public bool Previous()
        {
            // Going back is blocked only while the list is still loading.
            if (this.bwVMWorker.IsBusy)
            {
                MessageBox.Show(Properties.Resources.VSphereManagement_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Please_wait_for_this_to_complete, Properties.Resources.VSphereManagement_Please_wait, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moving on requires three things: the load has finished, the last load did not fail, and
        /// an item is selected. Otherwise it returns false and stays on this page.
        /// </summary>
        public bool Next()
        {
            if (this.bwVMWorker.IsBusy)
            {
                MessageBox.Show(Properties.Resources.VSphereManagement_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Please_wait_for_this_to_complete, Properties.Resources.VSphereManagement_Please_wait, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (this._error)
            {
                MessageBox.Show(Properties.Resources.VSphereManagement_Unable_to_continue_due_to_a_previous_error__Please_go_back_and_try_again, Properties.Resources.VSphereManagement_Cannot_continue, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // User has selected a VM, so save it                
            VSphereVMReference selectedvm = cmbVirtualMachines.SelectedItem as VSphereVMReference;
            if (selectedvm == null)
            {
                return false;
            }
            // The VM's name, not its Uuid, is what gets saved; the completion handler later
            // matches it case-insensitively to restore the selection.
            _host.VMConfig["virtualmachine"] = selectedvm.Name;
            _host.VMIdentifier = selectedvm.Name;

            return true;

        }

        public void Cleanup()
        {
        }

        public int HelpContext
        {
            get
            {
                return 16307;
            }
        }

        public string Title
        {
            get
            {
                return Properties.Resources.VSphereManagement_vSphere_Virtual_Machine;            
            }
        }

        public string SubTitle
        {
            get
            {
                return Properties.Resources.VsphereManagement_Select_the_Virtual_Machine_to_use_for_this_configuration;
            }
        }

        #endregion

        /// <summary>
        /// Shows the wait panel and disables the combo, which stays disabled until the completion
        /// handler succeeds.
        /// </summary>
        private void BeginPopulateVMSelection()
        {
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            this.lblStatus.Text = Properties.Resources.VSphereManagement_Retrieving_Virtual_Machines___;
            this.lblVM.Enabled = false;
            this.cmbVirtualMachines.Enabled = false;
            this.bwVMWorker.RunWorkerAsync();
        }

        private void bwVMWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string error = "";
            // Runs on the worker thread, so the error text travels to the UI thread in e.Result
            // rather than through a control.
            error = TryPopulateVirtualMachineList();
            e.Result = new VMListArgs() { error = error };
        }

        /// <summary>
        /// Raised back on the UI thread after DoWork ends, so it can touch controls. It hides the
        /// wait panel whether the load succeeded or failed.
        /// </summary>
        private void bwVMWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.pnlWait.Visible = false;
            this.picWaiticon.Visible = false;
            this.lblStatus.Visible = false;
            VMListArgs a = (VMListArgs)e.Result;
            if (!String.IsNullOrEmpty(a.error))
            {
                // On failure the combo and its label stay disabled and the previous binding is
                // kept.
                this._error = true;
                MessageBox.Show(String.Format(Properties.Resources.VSphereManagement_There_was_a_problem_retrieving_the_virtual_machines_, a.error), Properties.Resources.VSphereManagement_Error_occurred, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _error = false;
            lblVM.Enabled = true;
            cmbVirtualMachines.Enabled = true;

            // Bind combo to the VM List repository.
            cmbVirtualMachines.Sorted = false;
            // The designer sets Sorted to true; here sorting is turned off and the list is ordered
            // with LINQ instead, so the display order follows NameAndGuestOSCombined.
            _vmlist = _vmlist.OrderBy(vm => vm.NameAndGuestOSCombined).ToList();
            cmbVirtualMachines.DataSource = _vmlist;
            cmbVirtualMachines.DisplayMember = "NameAndGuestOSCombined";

            // Select an item if there is a saved item, and it is in the new list.  Otherwise, select the
            // first item.
            if (_host.VMConfig.ContainsKey("virtualmachine") && cmbVirtualMachines.Items.Count > 0)
            {
                // Walks the bound items in display order, counting positions until a name matches
                // with the current culture and case ignored. For example, with items [alpha, Beta,
                // gamma] and a saved name "beta", ind ends at 1.
                string vmname = _host.VMConfig["virtualmachine"];
                int ind = 0;
                bool found = false;
                foreach (var vm in cmbVirtualMachines.Items.OfType<VSphereVMReference>())
                {
                    if (vm.Name.Equals(vmname, StringComparison.CurrentCultureIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                    ++ind;
                }
                // With no match, the selection stays on whichever item data binding chose.
                if (found)
                    cmbVirtualMachines.SelectedIndex = ind;
            }
        }


        #region Windows designer stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblVM = new System.Windows.Forms.Label();
            this.cmbVirtualMachines = new System.Windows.Forms.ComboBox();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picWaiticon = new System.Windows.Forms.PictureBox();
            this.bwVMWorker = new System.ComponentModel.BackgroundWorker();
            this.pnlWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblVM
            // 
            this.lblVM.AutoSize = true;
            this.lblVM.Location = new System.Drawing.Point(6, 12);
            this.lblVM.Name = "lblVM";
            this.lblVM.Size = new System.Drawing.Size(80, 13);
            this.lblVM.TabIndex = 1;
            this.lblVM.Text = VSphereVMPlugin.Properties.Resources.VMSelectionPage_InitializeComponent_Virtual_Machine;
            // 
            // cmbVirtualMachines
            // 
            this.cmbVirtualMachines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVirtualMachines.FormattingEnabled = true;
            this.cmbVirtualMachines.Location = new System.Drawing.Point(9, 28);
            this.cmbVirtualMachines.Name = "cmbVirtualMachines";
            this.cmbVirtualMachines.Size = new System.Drawing.Size(606, 21);
            this.cmbVirtualMachines.Sorted = true;
            this.cmbVirtualMachines.TabIndex = 2;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new System.Drawing.Point(246, 253);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(366, 39);
            this.pnlWait.TabIndex = 10;
            this.pnlWait.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblStatus.Location = new System.Drawing.Point(40, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(86, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = VSphereVMPlugin.Properties.Resources.VMSelectionPage_InitializeComponent_Current_status;
            // 
            // picWaiticon
            // 
            this.picWaiticon.Image = global::VSphereVMPlugin.Properties.Resources.loading24;
            this.picWaiticon.Location = new System.Drawing.Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new System.Drawing.Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // bwVMWorker
            // 
            this.bwVMWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwVMWorker_DoWork);
            this.bwVMWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwVMWorker_RunWorkerCompleted);
            // 
            // VMSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.cmbVirtualMachines);
            this.Controls.Add(this.lblVM);
            this.Name = "VMSelectionPage";
            this.Size = new System.Drawing.Size(657, 384);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

    }

    /// <summary>
    /// Result object passed from DoWork to RunWorkerCompleted; an empty error means the load
    /// succeeded.
    /// </summary>
    class VMListArgs
    {
        public string error;
    }

    /// <summary>
    /// User dialog to select what state we want to leave the VM Machine in after the
    /// wizard has run
    /// </summary>
    public class VMStateSelection : UserControl, IWizardPage
    {
        /// <summary>
        /// Gives access to the shared VSphereContext through ProviderContext.
        /// </summary>
        private IWizard _host;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton optPoweroffsnap;
        private System.Windows.Forms.RadioButton optSuspendsnap;
        private System.Windows.Forms.RadioButton optRevertsnap;
        private System.Windows.Forms.RadioButton optLeaverunning;
        private Panel pnlWait;
        private Label lblStatus;
        private PictureBox picWaiticon;
        private Label lblSuccess;
        private RadioButton optTakeSnapshot;

        public VMStateSelection(IWizard host)
        {
            this.InitializeComponent();

            _host = host;
        }

        /// <summary>
        /// The cast yields the context object that Activate, Previous and Next all read and write.
        /// </summary>
        private VSphereContext Context
        {
            get
            {
                return _host.ProviderContext as VSphereContext;
            }
        }

        public bool Activate(bool forward)
        {
            pnlWait.Visible = false;

            // Restores the radio button for the stored choice. Unspecified, PowerOffSnapshot and
            // any other value fall to the power-off option.
            switch (Context.CleanupState)
            {
                case VMState.LeaveAlone:
                    optLeaverunning.Checked = true;
                    break;
                case VMState.Revert:
                    optRevertsnap.Checked = true;
                    break;
                case VMState.SuspendSnapshot:
                    optSuspendsnap.Checked = true;
                    break;
                case VMState.TakeSnapshot:
                    optTakeSnapshot.Checked = true;
                    break;
                default:
                    optPoweroffsnap.Checked = true;
                    break;
            }
            return true;
        }

        public bool Previous()
        {
            // Going back clears the choice, so when the page is activated again the power-off
            // option is selected.
            Context.CleanupState = VMState.Unspecified;
            return true;
        }

        /// <summary>
        /// The checks run in a fixed order and the first checked option wins; if none is checked,
        /// the power-off choice is stored.
        /// </summary>
        public bool Next()
        {
            // User has selected a cleanup state, so save it
            if (optLeaverunning.Checked)
            {
                Context.CleanupState = VMState.LeaveAlone;
            }
            else if (optPoweroffsnap.Checked)
            {
                Context.CleanupState = VMState.PowerOffSnapshot;
            }
            else if (optRevertsnap.Checked)
            {
                Context.CleanupState = VMState.Revert;
            }
            else if (optSuspendsnap.Checked)
            {
                Context.CleanupState = VMState.SuspendSnapshot;
            }
            else if (optTakeSnapshot.Checked)
            {
                Context.CleanupState = VMState.TakeSnapshot;
            }
            else
            {
                Context.CleanupState = VMState.PowerOffSnapshot;  // default, always safe.
            }

            return true;
        }

        public void Cleanup()
        {
        }

        public int HelpContext
        {
            get
            {
                return 16308;
            }
        }

        public string Title
        {
            get
            {
                return VSphereVMPlugin.Properties.Resources.VShpereManagement_Virtual_machine_state;
            }
        }

        public string SubTitle
        {
            get
            {
                return VSphereVMPlugin.Properties.Resources.VSphereManagement_Specify_how_the_wizard_should_leave_the_virtual_machine;
            }
        }

        private void VMStateSelection_Load(object sender, EventArgs e)
        {

        }

        #region Windows designer stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.optPoweroffsnap = new System.Windows.Forms.RadioButton();
            this.optSuspendsnap = new System.Windows.Forms.RadioButton();
            this.optRevertsnap = new System.Windows.Forms.RadioButton();
            this.optLeaverunning = new System.Windows.Forms.RadioButton();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picWaiticon = new System.Windows.Forms.PictureBox();
            this.lblSuccess = new System.Windows.Forms.Label();
            this.optTakeSnapshot = new System.Windows.Forms.RadioButton();
            this.pnlWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // optPoweroffsnap
            // 
            this.optPoweroffsnap.AutoSize = true;
            this.optPoweroffsnap.Location = new System.Drawing.Point(46, 35);
            this.optPoweroffsnap.Name = "optPoweroffsnap";
            this.optPoweroffsnap.Size = new System.Drawing.Size(288, 17);
            this.optPoweroffsnap.TabIndex = 0;
            this.optPoweroffsnap.TabStop = true;
            this.optPoweroffsnap.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Power_off_the_VM_and_take_a_snapshot__Recommended_;
            this.optPoweroffsnap.UseVisualStyleBackColor = true;
            // 
            // optSuspendsnap
            // 
            this.optSuspendsnap.AutoSize = true;
            this.optSuspendsnap.Location = new System.Drawing.Point(46, 104);
            this.optSuspendsnap.Name = "optSuspendsnap";
            this.optSuspendsnap.Size = new System.Drawing.Size(204, 17);
            this.optSuspendsnap.TabIndex = 3;
            this.optSuspendsnap.TabStop = true;
            this.optSuspendsnap.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Suspend_the_VM_and_take_a_snapshot;
            this.optSuspendsnap.UseVisualStyleBackColor = true;
            // 
            // optRevertsnap
            // 
            this.optRevertsnap.AutoSize = true;
            this.optRevertsnap.Location = new System.Drawing.Point(46, 58);
            this.optRevertsnap.Name = "optRevertsnap";
            this.optRevertsnap.Size = new System.Drawing.Size(115, 17);
            this.optRevertsnap.TabIndex = 1;
            this.optRevertsnap.TabStop = true;
            this.optRevertsnap.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Revert_to_snapshot;
            this.optRevertsnap.UseVisualStyleBackColor = true;
            // 
            // optLeaverunning
            // 
            this.optLeaverunning.AutoSize = true;
            this.optLeaverunning.Location = new System.Drawing.Point(46, 81);
            this.optLeaverunning.Name = "optLeaverunning";
            this.optLeaverunning.Size = new System.Drawing.Size(182, 17);
            this.optLeaverunning.TabIndex = 2;
            this.optLeaverunning.TabStop = true;
            this.optLeaverunning.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Leave_running__I_will_stop_it_myself;
            this.optLeaverunning.UseVisualStyleBackColor = true;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new System.Drawing.Point(214, 166);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(366, 39);
            this.pnlWait.TabIndex = 11;
            this.pnlWait.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblStatus.Location = new System.Drawing.Point(40, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(86, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Current_status;
            // 
            // picWaiticon
            // 
            this.picWaiticon.Image = global::VSphereVMPlugin.Properties.Resources.loading24;
            this.picWaiticon.Location = new System.Drawing.Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new System.Drawing.Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // lblSuccess
            // 
            this.lblSuccess.AutoSize = true;
            this.lblSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSuccess.ForeColor = System.Drawing.Color.Green;
            this.lblSuccess.Location = new System.Drawing.Point(254, 208);
            this.lblSuccess.Name = "lblSuccess";
            this.lblSuccess.Size = new System.Drawing.Size(95, 13);
            this.lblSuccess.TabIndex = 12;
            this.lblSuccess.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Action_Success;
            this.lblSuccess.Visible = false;
            // 
            // optTakeSnapshot
            // 
            this.optTakeSnapshot.AutoSize = true;
            this.optTakeSnapshot.Location = new System.Drawing.Point(46, 127);
            this.optTakeSnapshot.Name = "optTakeSnapshot";
            this.optTakeSnapshot.Size = new System.Drawing.Size(250, 17);
            this.optTakeSnapshot.TabIndex = 4;
            this.optTakeSnapshot.TabStop = true;
            this.optTakeSnapshot.Text = VSphereVMPlugin.Properties.Resources.VMStateSelection_InitializeComponent_Take_a_snapshot_of_the_VM_and_leave_it_running;
            this.optTakeSnapshot.UseVisualStyleBackColor = true;
            // 
            // VMStateSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optTakeSnapshot);
            this.Controls.Add(this.lblSuccess);
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.optLeaverunning);
            this.Controls.Add(this.optRevertsnap);
            this.Controls.Add(this.optSuspendsnap);
            this.Controls.Add(this.optPoweroffsnap);
            this.Name = "VMStateSelection";
            this.Size = new System.Drawing.Size(657, 384);
            this.Load += new System.EventHandler(this.VMStateSelection_Load);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

    }

    /// <summary>
    /// Per-wizard state held in the host's ProviderContext; VMStateSelection is the only code shown
    /// that reads or writes it.
    /// </summary>
    class VSphereContext
    {
        /// <summary>
        /// Starts as Unspecified, which VMStateSelection displays as the power-off option until the
        /// user picks one.
        /// </summary>
        public VMState CleanupState = VMState.Unspecified;
    }

}
