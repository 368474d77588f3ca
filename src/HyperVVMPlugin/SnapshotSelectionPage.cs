/*
 * Runs a wizard page that lets the user pick a Hyper-V snapshot of the virtual machine named in
 * the host's VMConfig, take a new one, and test reverting to it. Activate starts a background
 * worker that reads the VM and its snapshots. That worker's completion handler fills the combo and
 * shows either the snapshot list or the take-snapshot panel, preselecting any snapshot ID already
 * stored under "snapshot". Next and the Test button store the chosen ID and run DoRevertTest,
 * whose TaskForm callback powers off, reverts and starts the VM and can open an RDP console, then
 * waits for that console's result event. Previous calls Cleanup, which acts on the VM according to
 * the shared HyperVContext's CleanupState, and _vm, _snapshotselected and _snapshottested are
 * shared across all these paths.
 */
using System;
using System.Collections.Generic;
using BriveTor.LanroNia.VMManagement;

using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

using BriveTor.ASM.Common.VMWrapper.RDP;
using static BriveTor.ASM.Common.VMWrapper.RDP.Connection;

namespace HyperVVMPlugin
{
    public  partial class SnapshotSelectionPage : UserControl, IWizardPage
    {
        //A list of client plugin snapshot objects
        private List<HyperVSnapshot> _snapshotlist = new List<HyperVSnapshot>();
        //The wizard this page belongs to
        private IWizard _host = null;

        /// <summary>
        /// Have we selected one of the snapshots for this virtual machine?
        /// </summary>
        private bool _snapshotselected = false;

        //The virtual machine we are dealing with
        private HyperVVMReference _vm = null;
        /// <summary>
        /// Set from DoRevertTest's dialog result and by the start-VM worker's completion, and
        /// cleared when the combo moves to a snapshot that differs from the stored value; while it
        /// is true, Next passes without rerunning the revert test.
        /// </summary>
        private bool _snapshottested = false;

        private RDPWindow _rdpwindow = null;
        /// <summary>
        /// Test sets this to false before opening the console and then polls it, while the
        /// connection result handler sets it to true only after writing _connectionresult and
        /// _connectionexception, so Test reads both of those fields only once they hold the new
        /// values.
        /// </summary>
        private bool _resultobtained = false;
        private RDPConnectionAttemptResult _connectionresult;
        private Exception _connectionexception;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cmbSnapshots;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlExistingsnapshots;
        private System.Windows.Forms.Button btnAddSnapshot;
        private System.Windows.Forms.Panel pnlNewsnapshot;
        private System.Windows.Forms.Button btnTakesnapshot;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox picWaiticon;
        private System.Windows.Forms.Panel pnlWait;
        private System.Windows.Forms.Label lblStatus;
        /// <summary>
        /// bwSnapshotWorker creates a snapshot and bwSnapshotListWorker reads the snapshot list;
        /// Next refuses to leave the page while either is busy, and Previous refuses only while the
        /// list worker is busy.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwSnapshotWorker;
        private System.ComponentModel.BackgroundWorker bwSnapshotListWorker;
        private System.Windows.Forms.CheckBox chkNoConsole;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblhelp1;
        private System.Windows.Forms.Label lblResult;

        public SnapshotSelectionPage(IWizard host)
            : base()
        {
            // The controls are built before the host is stored; every later VM call goes through
            // _host.VMConfig, so the host must be set before the page is activated.
            InitializeComponent();
            _host = host;
        }

        #region IWizardPage members

        public bool Activate(bool forward)
        {
            // A HyperVContext is created when none exists, because the Context property casts
            // ProviderContext to that type and Cleanup reads its CleanupState.
            if (_host.ProviderContext == null)
            {
                _host.ProviderContext = new HyperVContext();
            }
            // Clearing the flag makes Next refuse to proceed until the list worker has loaded at
            // least one snapshot for this activation.
            _snapshotselected = false;
            lblResult.Visible = false;
            ShowSnapshots();

            return true;
        }

        /// <summary>
        /// Try to populate the snapshot list for this virtual machine
        /// </summary>
        /// <param name="numsnapshotsfound"></param>
        /// <returns></returns>
        private string TryPopulateSnapshotList(out int numsnapshotsfound)
        {
            // Runs on the list worker thread and replaces _vm and _snapshotlist as side effects.
            // On success it returns the empty string and the real count, for example 3. Any
            // exception from the VM lookup or the listing becomes "TypeName: message" with a count
            // of 0, which the completed handler shows in a message box without touching the combo.
            try
            {
                //Get the virtual machine
                _vm = HyperVCommon.Get(_host.VMConfig).GetVirtualMachine(_host.VMConfig["virtualmachine"]);

                //Get the list of snapshots
                _snapshotlist = HyperVCommon.Get(_host.VMConfig).GetSnapshots(_vm);
                numsnapshotsfound = _snapshotlist.Count;
            }
            catch (Exception e)
            {
                numsnapshotsfound = 0;
                return string.Format("{0}: {1}", e.GetType().ToString(), e.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Are we running?
        /// </summary>
        /// <returns></returns>
        private bool IsVMRunning()
        {
            bool vmrunning = false;

            try
            {
                // Any exception here, including a failed lookup, is swallowed, and only the
                // Enabled state counts as running.
                _vm = HyperVCommon.Get(_host.VMConfig).GetVirtualMachine(_host.VMConfig["virtualmachine"]);
                if (_vm.State == HyperVVMReference.EnabledState.Enabled)
                {
                    vmrunning = true;
                }
            }
            catch
            {
            }
            return vmrunning;
        }

        /// <summary>
        /// Stop the VM
        /// </summary>
        private bool StopVM()
        {
            // _vm is fetched again before powering off so the call works on a fresh reference
            // rather than one read earlier.
            _vm = HyperVCommon.Get(_host.VMConfig).GetVirtualMachine(_host.VMConfig["virtualmachine"]);
            return HyperVCommon.Get(_host.VMConfig).PowerOffVM(_vm);
        }

        /// <summary>
        /// Start the VM
        /// </summary>
        private bool StartVM()
        {
            // The VM is looked up again here. Callers treat a false return from PowerOnVM as an
            // unknown power state and throw.
            _vm = HyperVCommon.Get(_host.VMConfig).GetVirtualMachine(_host.VMConfig["virtualmachine"]);
            return HyperVCommon.Get(_host.VMConfig).PowerOnVM(_vm);
        }

        /// <summary>
        /// Jump to the previous page...but only once the snapshot list has been read
        /// </summary>
        /// <returns></returns>
        public bool Previous()
        {
            //If the snapshot list worker is running, wait for it to complete first
            if (bwSnapshotListWorker.IsBusy == true)
            {
                // Returning false keeps the wizard on this page; otherwise Cleanup runs the
                // configured VM action before the wizard goes back.
                MessageBox.Show(Properties.Resources.Hyper_V_Management_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete_,
                    Properties.Resources.Hyper_V_Management_Reading_snapshots, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            Cleanup();

            return true;
        }

        /// <summary>
        /// Jump to the next page...but only if the configured snapshot can be reverted to...
        /// </summary>
        /// <returns></returns>
        public bool Next()
        {
            //If the snapshot list worker is running, wait for it to complete first
            if (bwSnapshotListWorker.IsBusy == true)
            {
                MessageBox.Show(Properties.Resources.Hyper_V_Management_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete_,
                    Properties.Resources.Hyper_V_Management_Reading_snapshots, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //Check that the snapshot worker isnt busy too
            if (bwSnapshotWorker.IsBusy == true)
            {
                // A snapshot still being created would later trigger ShowSnapshots and reload the
                // combo, so Next waits for it.
                MessageBox.Show(Properties.Resources.Hyper_V_Management_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete_,
                    Properties.Resources.Hyper_V_Management_Snapshot_in_progress, MessageBoxButtons.OK, MessageBoxIcon.Information);
              return false;
            }

            //Were we doing an in-task check for a snapshot selection
            if (_snapshotselected == false)
            {
                // _snapshotselected becomes true only in the list worker's completion handler, and
                // only when at least one snapshot was found.
                MessageBox.Show(Properties.Resources.Hyper_V_Management_A_snapshot_must_be_selected_before_you_can_proceed__If_this_Virtual_Machine_does_not_have_any_snapshots_you_can_take_a_new_snapshot_by_clicking__Take_Snapshot__or_by_using_the_add_button_,
                    Properties.Resources.Hyper_V_Management_Snapshot_required, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else
            {
                //Record in the host configuration which snapshot was selected
                _host.VMConfig["snapshot"] = ((HyperVSnapshot)cmbSnapshots.Items[cmbSnapshots.SelectedIndex]).ID;

                // The ID is stored first because Test reads the snapshot back from
                // VMConfig["snapshot"]. An untested snapshot must pass the revert test, meaning
                // its dialog returns OK, before the wizard moves on.
                if (_snapshottested == false)
                {
                    return DoRevertTest();

                }
                return true;
            }
        }

        /// <summary>
        /// Clean up the VM
        /// </summary>
        /// <param name="e"></param>
        /// <summary>
        /// Leave the VM as the state page asks (a VM tested and nothing chosen yet is reverted)
        /// </summary>
        public void Cleanup()
        {
            string label;
            // LeaveAlone returns before any dialog is shown. Any CleanupState other than the three
            // named ones falls to the revert label, matching the default branch of
            // PerformVMCleanupAction.
            switch (Context.CleanupState)
            {
                case VMState.PowerOffSnapshot:
                    label = Properties.Resources.Hyper_V_Management_Powering_off_the_VM___;
                    break;
                case VMState.SuspendSnapshot:
                    label = Properties.Resources.Hyper_V_Management_Suspending_the_VM___;
                    break;
                case VMState.TakeSnapshot:
                    label = Properties.Resources.Hyper_V_Management_Snapshotting_the_VM___;
                    break;
                case VMState.LeaveAlone:
                    return;
                default:
                    label = Properties.Resources.Hyper_V_Management_Reverting_the_VM___;
                    break;
            }

            // The single label becomes task 0 of the TaskForm, whose function is the private
            // Cleanup overload below and which receives no argument.
            using (BriveTor.ASM.Common.Controls.TaskForm f = new BriveTor.ASM.Common.Controls.TaskForm(Properties.Resources.Hyper_V_Management_Performing_finalization_tasks, new[] { label }, Cleanup, null))
            {
                f.ShowDialog(this);
            }
        }

        private void Cleanup(BriveTor.ASM.Common.Controls.TaskForm.IFunctionArgs e)
        {
            //Do the VM cleanup now
            e.SetTaskStatus((int)0, BriveTor.ASM.Common.Controls.TaskForm.Status.Running);
            // If PerformVMCleanupAction throws, the OK status is never set and the exception
            // leaves this callback for TaskForm to handle.
            PerformVMCleanupAction();
            e.SetTaskStatus((int)0, BriveTor.ASM.Common.Controls.TaskForm.Status.OK);
        }

        /// <summary>
        /// Get the help context for this page
        /// </summary>
        public int HelpContext
        {
            get
            {
                //This is the helcontext for Configuring the client plugin
                return 16314;
            }
        }

        /// <summary>
        /// Get the title for this page
        /// </summary>
        public string Title
        {
            get
            {
                return Properties.Resources.Hyper_V_Management_Hyper_V_Snapshot_selection;
            }
        }

        /// <summary>
        /// Get the subtitle for this page
        /// </summary>
        public string SubTitle
        {
            get
            {
                return Properties.Resources.Hyper_V_Management_Select_the_snapshot_to_use_for_this_virtual_machine;
            }
        }

        #endregion

        /// <summary>
        /// Do the manual snapshot process
        /// </summary>
        private void DoSnapshot()
        {
            //Check that the snapshot worker isnt busy too
            if (bwSnapshotWorker.IsBusy == true)
            {
                // A second click while a snapshot is being taken only shows this message, so two
                // snapshot creations never overlap from this page.
                MessageBox.Show(Properties.Resources.Hyper_V_Management_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete_,
                    Properties.Resources.Hyper_V_Management_Snapshot_in_progress, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //Start the background worker to take the snapshot
            bwSnapshotWorker.RunWorkerAsync();

            //Show the busy thingo here
            lblStatus.Text = Properties.Resources.Hyper_V_Management_Taking_snapshot___;
            // The worker is started before the wait panel is shown, but its completion handler
            // runs on the UI thread only after this click handler returns, so these settings are
            // in place before that handler hides the panel again.
            lblStatus.Visible = true;
            picWaiticon.Visible = true;
            pnlNewsnapshot.Visible = false;
            pnlExistingsnapshots.Visible = false;
            pnlWait.Visible = true;
        }

        /// <summary>
        /// Take a snapshot via a manual route
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTakesnapshot_Click(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        private void btnAddSnapshot_Click(object sender, EventArgs e)
        {
            // The Create button on the list panel and the Take Snapshot button on the empty panel
            // share the same path.
            DoSnapshot();
        }

        /// <summary>
        /// The background worker to take the snapshot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwSnapshotWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // _vm is still null if the list worker failed before the lookup, so it is fetched
            // here. Any exception from CreateSnapshot reaches the completed handler as e.Error.
            if (_vm == null)
            {
                _vm = HyperVCommon.Get(_host.VMConfig).GetVirtualMachine(_host.VMConfig["virtualmachine"]);
            }
            //Try to create a snapshot of that virutal machine
            HyperVCommon.Get(_host.VMConfig).CreateSnapshot(_vm);
        }

        /// <summary>
        /// Called when the snapshot worker has completed its job
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwSnapshotWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The list is reloaded whether or not the snapshot succeeded, so a new snapshot
            // appears in the combo and, as the last item, is selected unless a stored ID is found.
            pnlWait.Visible = false;

            if (e.Error != null)
            {
                MessageBox.Show(string.Format(Properties.Resources.Hyper_V_Management_Unable_to_take_the_new_snapshot___0_, e.Error.Message), 
                    Properties.Resources.Hyper_V_Management_Unable_to_snapshot, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            ShowSnapshots();
        }

        /// <summary>
        /// Choose between the snapshot list view and the take-a-snapshot view
        /// </summary>
        public void ShowSnapshots()
        {
            // Both content panels are hidden until the list worker's completion handler shows one
            // of them. If the worker is already busy, no new run starts and the running one's
            // completion restores the panels.
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            lblStatus.Text = Properties.Resources.Hyper_V_Management_Retrieving_snapshots___;
            pnlExistingsnapshots.Visible = false;
            pnlNewsnapshot.Visible = false;

            if (bwSnapshotListWorker.IsBusy == false)
            {
                bwSnapshotListWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sets enabled flag for snapshot related controls
        /// </summary>
        /// <param name="enabled"></param>
        private void SetSnapshotControlsEnabled(bool enabled)
        {
            // Toggles every control on the existing-snapshot panel; bwStartVMWorker's completion
            // handler calls it with true.
            label2.Enabled = enabled;
            cmbSnapshots.Enabled = enabled;
            btnAddSnapshot.Enabled = enabled;
            lblhelp1.Enabled = enabled;
            chkNoConsole.Enabled = enabled;
            btnTest.Enabled = enabled;
        }

        /// <summary>
        /// Start the snapsht list worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwSnapshotListWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork cannot touch controls, so the count and error travel to the completed handler
            // in e.Result. TryPopulateSnapshotList catches every exception, so e.Error stays null
            // and e.Result is always set.
            int numsnaps = 0;
            string error = TryPopulateSnapshotList(out numsnaps);

            //Construct the result object
            SnapshotListArgs result = new SnapshotListArgs();
            result.numsnapshotsfound = numsnaps;
            result.error = error;
            e.Result = result;
        }

        /// <summary>
        /// Called when the snapshotlist worker has completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwSnapshotListWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Hide the wait panels
            pnlWait.Visible = false;
            picWaiticon.Visible = false;
            lblStatus.Visible = false;

            // The cast depends on DoWork always setting e.Result. An empty error string means
            // success, and any other value is shown in the message box.
            SnapshotListArgs result = (SnapshotListArgs)e.Result;

            //Check if there was an error while trying to retrevie the snapshot list
            if (result.error != "")
            {
                //Show the snapshot pannel but with an error attached to it...
                MessageBox.Show(
                    string.Format(Properties.Resources.Hyper_V_Management_Unable_to_retrieve_the_available_snapshots___0_, result.error),
                    Properties.Resources.Hyper_V_Management_Unable_to_retrieve_snapshots, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                //Did we find any snapshots for this virtual machine?
                if (result.numsnapshotsfound > 0)
                {
                    //Add each of the snapshots to the combo...
                    cmbSnapshots.DataSource = _snapshotlist;
                    // Binding the data source and setting the index raise SelectedIndexChanged;
                    // while _snapshotselected is false that handler leaves VMConfig untouched.
                    cmbSnapshots.DisplayMember = "name";

                    //Pick the lastest snapshot...
                    cmbSnapshots.SelectedIndex = cmbSnapshots.Items.Count - 1;

                    // The latest pick is the last item in the order GetSnapshots returned; with 3
                    // snapshots that is index 2.
                    _snapshotselected = true;

                    //Show the snapshot selection panel...
                    pnlNewsnapshot.Visible = false;
                    pnlExistingsnapshots.Visible = true;
                    // The panel is moved to the top of the page, since the designer places it
                    // lower at Y 138.
                    pnlExistingsnapshots.Location = new System.Drawing.Point(pnlExistingsnapshots.Location.X, 0);

                    //Is there a stored snapshot for this VM? ...
                    if (_host.VMConfig.ContainsKey("snapshot"))
                    {
                        //if so, does that snapshot exist? ...
                        if (cmbSnapshots.Items.Count > 0)
                        {
                            // IDs are compared without regard to case, and index counts the items
                            // passed before a match: for IDs A, B and C and a stored "b", index is
                            // 1. A stored ID that matches nothing selects the first item,
                            // replacing the latest-snapshot choice made above.
                            string storedsnapshot = _host.VMConfig["snapshot"];
                            //And select that
                            int index = 0;
                            bool found = false;
                            foreach (HyperVSnapshot item in cmbSnapshots.Items)
                            {
                                if (item.ID.Equals(storedsnapshot, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    found = true;
                                    break;
                                }
                                index+=1;
                            }
                            if (found == true)
                            {
                                cmbSnapshots.SelectedIndex = index;
                            }
                            else
                            {
                                //Else select the first item
                                cmbSnapshots.SelectedIndex = 0;
                            }
                            _snapshotselected = true;
                        }
                    }
                }
                else
                {
                    //Show the create new snapshot view..
                    pnlNewsnapshot.Visible = true;
                    pnlExistingsnapshots.Visible = false;
                    // With no snapshots, _snapshotselected stays false, so Next refuses to proceed
                    // until a snapshot is taken and the list reloads.
                    pnlNewsnapshot.Location = new System.Drawing.Point(pnlNewsnapshot.Location.X, 0);
                }
            }
        }

        private void TaskFunction()
        {
        }

        /// <summary>
        /// Test the VM by setting up the virtual machine as it would be in your production configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // The test needs a loaded list because it stores the selected item's ID before
            // reverting. Its outcome is kept in _snapshottested and shown through lblResult by
            // DoRevertTest.
            if (_snapshotselected == true)
            {
                //Record the selected snapshot in the host configuration
                _host.VMConfig["snapshot"] = ((HyperVSnapshot)cmbSnapshots.Items[cmbSnapshots.SelectedIndex]).ID;

                DoRevertTest();
            }
            else
            {
                //Error in task if not validate (dont signal success)
                MessageBox.Show(Properties.Resources.Hyper_V_Management_A_snapshot_must_be_selected_before_you_can_proceed_,
                    Properties.Resources.Hyper_V_Management_Snapshot_required, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void cmbSnapshots_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only after a list has loaded. It compares the selected item's text with the
            // stored value and clears the tested flag when they differ, then stores the selected
            // item's ID.
            if (_snapshotselected == true)
            {
                //Check that it isnt the same as the stored snapshot...
                //If not, the snapshot has to be tested again
                string old = cmbSnapshots.Items[cmbSnapshots.SelectedIndex].ToString();
                string snap = "";

                if (_host.VMConfig.ContainsKey("snapshot"))
                {
                    snap = _host.VMConfig["snapshot"];
                }
                if (old != snap)
                {
                    _snapshottested = false;
                }
                _host.VMConfig["snapshot"] = ((HyperVSnapshot)cmbSnapshots.Items[cmbSnapshots.SelectedIndex]).ID;
            }
        }

        /// <summary>
        /// Reverts the VM to the selected snapshot, starts it and (unless not wanted) shows its console; the snapshot
        /// counts as tested when all of that worked.
        /// </summary>
        private bool DoRevertTest()
        {
            // TestParams reaches Test through the TaskForm argument. When the console is skipped,
            // the third task label is null.
            TestParams args = new TestParams();
            args.skip_console = chkNoConsole.Checked;
            string[] labels = { Properties.Resources.Hyper_V_Management_Reverting_the_VM_to_snapshot___, Properties.Resources.Hyper_V_Management_Starting_the_VM___, args.skip_console ? null : Properties.Resources.Hyper_V_Management_Showing_the_VM_console___ };

            using (BriveTor.ASM.Common.Controls.TaskForm f = new BriveTor.ASM.Common.Controls.TaskForm(Properties.Resources.Hyper_V_Management_Testing_access_to_the_virtual_machine, labels, Test, args))
            {
                // The snapshot counts as tested only if the task dialog closes with OK; lblResult
                // then shows the success label, and any other result hides it.
                _snapshottested = f.ShowDialog(this) == DialogResult.OK;
            }
            lblResult.Visible = _snapshottested;
            return _snapshottested;
        }

        private void Test(BriveTor.ASM.Common.Controls.TaskForm.IFunctionArgs e)
        {
            // Tasks 0, 1 and 2 match the three labels built in DoRevertTest.
            e.SetTaskStatus((int)0, BriveTor.ASM.Common.Controls.TaskForm.Status.Running);
            string error = string.Empty;

            if (_vm == null)
            {
                _vm = HyperVCommon.Get(_host.VMConfig).GetVirtualMachine(_host.VMConfig["virtualmachine"]);
            }

            // The snapshot is looked up by the ID stored in VMConfig before the dialog opened.
            HyperVSnapshot sn = HyperVCommon.Get(_host.VMConfig).GetSnapshot(_vm, _host.VMConfig["snapshot"]);

            #region Stage 1 - revert the VM to a snapshot
            // The VM is powered off before it is reverted. An exception from either call is turned
            // into a new Exception carrying only its message, after task 0 is marked Error.
            try
            {
                HyperVCommon.Get(_host.VMConfig).PowerOffVM(_vm);
                HyperVCommon.Get(_host.VMConfig).RevertSnapshot(_vm, sn);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            TestParams p = (TestParams)e.Argument;
            if (string.IsNullOrEmpty(error) == false)
            {
                //VM Failed to revert
                e.SetTaskStatus((int)0, BriveTor.ASM.Common.Controls.TaskForm.Status.Error);
                throw new Exception(error);
            }
            //VM Reverted without a hitch!
            e.SetTaskStatus((int)0, BriveTor.ASM.Common.Controls.TaskForm.Status.OK);
            #endregion

            #region Stage 2 - Start the VM
            // StartVM fetches _vm again, so the later running check uses that newer reference.
            e.SetTaskStatus((int)1, BriveTor.ASM.Common.Controls.TaskForm.Status.Running);
            if (StartVM() == false)
            {
                //Success has to be passed to the calling object
                error = Properties.Resources.Hyper_V_Management_The_VM_was_in_an_unknown_power_state_;
                throw new Exception(error);
            }
            e.SetTaskStatus((int)1, BriveTor.ASM.Common.Controls.TaskForm.Status.OK);
            #endregion

            //If we were told to miss the console test out, miss it out!
            if (p.skip_console == true)
            {
                // With the console skipped, the test ends after two stages, matching the null
                // third label.
                return;
            }
            #region Skip this stage if the user doesnt want the console window to be shown...
            #region Stage 3 - Show VM console and test username and password (if present) any way we can
            e.SetTaskStatus((int)2, BriveTor.ASM.Common.Controls.TaskForm.Status.Running);

            // _vm is refreshed so that Running reflects the state after the start.
            HyperVCommon.Get(_host.VMConfig).UpdateVMObject(_vm);
            //Are we running yet? ...
            if (_vm.Running == false)
            {
                e.SetTaskStatus((int)2, BriveTor.ASM.Common.Controls.TaskForm.Status.Error);
                throw new Exception(Properties.Resources.Hyper_V_Management_Unable_to_show_the_console_because_the_virtual_machine_is_not_running_);
            }
            //OK, Fire up the console
            try
            {
                // Any stored RDP user name and password are removed from VMConfig before the
                // RDPWindow is built from that same configuration.
                _host.VMConfig.Remove("rdpusername");
                _host.VMConfig.Remove("rdppassword");

                //Reset when to wait for
                _resultobtained = false;

                ShowConsoleCallback s = new ShowConsoleCallback(this.ShowVMConsole);
                // Invoke runs ShowVMConsole on the control's UI thread and blocks until it
                // returns, but the connection result arrives later through the ConnectionResult
                // event.
                this.Invoke(s, new object[] { HyperVCommon.Get(_host.VMConfig) });
                
                //Wait for VMRC object to fire and event (strictly while the VMRC object is running/connecting)
                while (_resultobtained == false)
                {
                    // There is no timeout, so the test waits in 100 ms steps until the console's
                    // handler reports a result.
                    Thread.Sleep(100);
                }

                // A failed connection that carries no exception marks task 2 as Error but does not
                // throw, so the callback returns normally.
                if (_connectionresult == RDPConnectionAttemptResult.Successful)
                {
                    e.SetTaskStatus((int)2, BriveTor.ASM.Common.Controls.TaskForm.Status.OK);
                }
                else
                {
                    e.SetTaskStatus((int)2, BriveTor.ASM.Common.Controls.TaskForm.Status.Error);
                    if (_connectionexception != null)
                    {
                        throw _connectionexception;
                    }
                }
            }
            catch (Exception)
            {
                //"Fail" this test stage and then throw the exception for the app to log in the test log...
                e.SetTaskStatus((int)2, BriveTor.ASM.Common.Controls.TaskForm.Status.Error);
                // The bare throw keeps the original stack trace after task 2 is marked Error.
                throw;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// This delegate matches ShowVMConsole's signature so that Invoke can call it with an
        /// object array.
        /// </summary>
        private delegate bool ShowConsoleCallback(HyperVClient client);

        private bool ShowVMConsole(HyperVClient client)
        {
            // A new console window is made for each test, and the handler is attached before
            // ConnectConsole so that a result raised during the connect is caught.
            _rdpwindow = new RDPWindow(_vm, _host.VMConfig);
            _rdpwindow.ConnectionResult += new RDPWindow.RDPConnectionResult(_vmrcwindow_ConnectionResult);

            _rdpwindow.ConnectConsole();

            return true;
        }

        private void _vmrcwindow_ConnectionResult(object sender, object eventArgs)
        {
            // A non-empty host name or IP address from the connection replaces
            // VMConfig["vmaddress"]. The handler then detaches itself, and removing it with a new
            // delegate instance for the same method works. The flag is set last so Test sees the
            // result and exception already written.
            RDPConnectionEventArgs e = (RDPConnectionEventArgs)eventArgs;
            _connectionresult = e.Result;
            _connectionexception = e.Exception;
            string newipaddress = e.HostNameorIPAddress;
            if (string.IsNullOrEmpty(newipaddress) == false)
            {
                _host.VMConfig["vmaddress"] = newipaddress;
            }
            _rdpwindow.ConnectionResult -= new RDPWindow.RDPConnectionResult(_vmrcwindow_ConnectionResult);
            _resultobtained = true;
        }
        private void bwStartVMWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // An exception thrown here reaches the completed handler as e.Error.
            if (StartVM() == false)
            {
                //Success has to be passed to the calling object
                throw new Exception(Properties.Resources.Hyper_V_Management_The_VM_was_in_an_unknown_power_state_);
            }
        }

        private void bwStartVMWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Whatever the outcome, the wait panel is hidden and the snapshot controls are enabled
            // again. On error the message is shown and the tested flag is left unchanged, and only
            // success marks the snapshot as tested.
            pnlWait.Visible = false;
            SetSnapshotControlsEnabled(true);
            if (e.Error != null)
            {
                MessageBox.Show(string.Format(Properties.Resources.Hyper_V_Management_Unable_to_start_the_VM___0_, e.Error.Message));
                return;
            }
            _snapshottested = true;
        }

        private void lblhelp1_Click(object sender, EventArgs e)
        {

        }

        #region property members

        private HyperVContext Context
        {
            get
            {
                // The cast needs the ProviderContext that Activate ensures exists to be a
                // HyperVContext.
                return (HyperVContext)_host.ProviderContext;
            }
        }

        #endregion

        #region Helper Procs

        /// <summary>
        /// Each Try call returns "" on success and a message otherwise. The two-step states take
        /// the snapshot only when the power-off or save returned "", so a power-off message of "x"
        /// skips the snapshot and raises an exception containing "x". A null result, from
        /// LeaveAlone, is also treated as success.
        /// </summary>
        private void PerformVMCleanupAction()
        {
            string result = null;

            switch (Context.CleanupState)
            {
                case VMState.PowerOffSnapshot:
                    result = HyperVCommon.Get(_host.VMConfig).TryPowerOffVM(_host);
                    if (result == "")
                    {
                        result = HyperVCommon.Get(_host.VMConfig).TrySnapshotWithNewName(_host);
                    }
                    break;
                case VMState.SuspendSnapshot:
                    result = HyperVCommon.Get(_host.VMConfig).TrySaveVM(_host);
                    if (result == "")
                    {
                        result = HyperVCommon.Get(_host.VMConfig).TrySnapshotWithNewName(_host);
                    }
                    break;
                case VMState.TakeSnapshot:
                    result = HyperVCommon.Get(_host.VMConfig).TrySnapshotWithNewName(_host);
                    break;
                case VMState.LeaveAlone:
                    break;
                default:
                    result = HyperVCommon.Get(_host.VMConfig).TryRevertVM(_host);
                    break;
                
            }
            if (string.IsNullOrEmpty(result) == false)
            {
                throw new Exception(string.Format(Properties.Resources.Hyper_V_Management_Failed_to_perform_the_cleanup_action_on_the_vm___0_, result));
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when disposing managed resources, then the base
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three overlapping panels: the snapshot list at Y 138, the empty-list panel at Y
        /// 6, and a hidden wait panel at (150, 150). The code moves whichever content panel it
        /// shows to Y 0. Each worker has only DoWork and RunWorkerCompleted attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbSnapshots = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlExistingsnapshots = new System.Windows.Forms.Panel();
            this.lblResult = new System.Windows.Forms.Label();
            this.chkNoConsole = new System.Windows.Forms.CheckBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblhelp1 = new System.Windows.Forms.Label();
            this.btnAddSnapshot = new System.Windows.Forms.Button();
            this.pnlNewsnapshot = new System.Windows.Forms.Panel();
            this.btnTakesnapshot = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picWaiticon = new System.Windows.Forms.PictureBox();
            this.bwSnapshotWorker = new System.ComponentModel.BackgroundWorker();
            this.bwSnapshotListWorker = new System.ComponentModel.BackgroundWorker();
            this.pnlExistingsnapshots.SuspendLayout();
            this.pnlNewsnapshot.SuspendLayout();
            this.pnlWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSnapshots
            // 
            this.cmbSnapshots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSnapshots.FormattingEnabled = true;
            this.cmbSnapshots.Location = new System.Drawing.Point(8, 31);
            this.cmbSnapshots.Name = "cmbSnapshots";
            this.cmbSnapshots.Size = new System.Drawing.Size(516, 21);
            this.cmbSnapshots.Sorted = false;
            this.cmbSnapshots.TabIndex = 5;
            this.cmbSnapshots.SelectedIndexChanged += new System.EventHandler(this.cmbSnapshots_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Snapshot;
            // 
            // pnlExistingsnapshots
            // 
            this.pnlExistingsnapshots.Controls.Add(this.lblResult);
            this.pnlExistingsnapshots.Controls.Add(this.chkNoConsole);
            this.pnlExistingsnapshots.Controls.Add(this.btnTest);
            this.pnlExistingsnapshots.Controls.Add(this.lblhelp1);
            this.pnlExistingsnapshots.Controls.Add(this.btnAddSnapshot);
            this.pnlExistingsnapshots.Controls.Add(this.cmbSnapshots);
            this.pnlExistingsnapshots.Controls.Add(this.label2);
            this.pnlExistingsnapshots.Location = new System.Drawing.Point(-1, 138);
            this.pnlExistingsnapshots.Name = "pnlExistingsnapshots";
            this.pnlExistingsnapshots.Size = new System.Drawing.Size(648, 198);
            this.pnlExistingsnapshots.TabIndex = 6;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.ForeColor = System.Drawing.Color.Green;
            this.lblResult.Location = new System.Drawing.Point(465, 143);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(55, 13);
            this.lblResult.TabIndex = 14;
            this.lblResult.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Success;
            this.lblResult.Visible = false;
            // 
            // chkNoConsole
            // 
            this.chkNoConsole.AutoSize = true;
            this.chkNoConsole.Location = new System.Drawing.Point(8, 100);
            this.chkNoConsole.Name = "chkNoConsole";
            this.chkNoConsole.Size = new System.Drawing.Size(163, 17);
            this.chkNoConsole.TabIndex = 13;
            this.chkNoConsole.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Do_not_show_the_VM_console;
            this.chkNoConsole.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(530, 137);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 22);
            this.btnTest.TabIndex = 12;
            this.btnTest.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Test;
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblhelp1
            // 
            this.lblhelp1.Location = new System.Drawing.Point(5, 70);
            this.lblhelp1.Name = "lblhelp1";
            this.lblhelp1.Size = new System.Drawing.Size(600, 34);
            this.lblhelp1.TabIndex = 11;
            this.lblhelp1.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_The_wizard_can_display_the_virtual_machine_console_so_that_you_can_do_any_additional_set_up_while_you_are_using_this_wizard_;
            this.lblhelp1.Click += new System.EventHandler(this.lblhelp1_Click);
            // 
            // btnAddSnapshot
            // 
            this.btnAddSnapshot.Location = new System.Drawing.Point(530, 31);
            this.btnAddSnapshot.Name = "btnAddSnapshot";
            this.btnAddSnapshot.Size = new System.Drawing.Size(75, 21);
            this.btnAddSnapshot.TabIndex = 6;
            this.btnAddSnapshot.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Create;
            this.btnAddSnapshot.UseVisualStyleBackColor = true;
            this.btnAddSnapshot.Click += new System.EventHandler(this.btnAddSnapshot_Click);
            // 
            // pnlNewsnapshot
            // 
            this.pnlNewsnapshot.Controls.Add(this.btnTakesnapshot);
            this.pnlNewsnapshot.Controls.Add(this.label3);
            this.pnlNewsnapshot.Location = new System.Drawing.Point(0, 6);
            this.pnlNewsnapshot.Name = "pnlNewsnapshot";
            this.pnlNewsnapshot.Size = new System.Drawing.Size(648, 110);
            this.pnlNewsnapshot.TabIndex = 7;
            // 
            // btnTakesnapshot
            // 
            this.btnTakesnapshot.Location = new System.Drawing.Point(481, 31);
            this.btnTakesnapshot.Name = "btnTakesnapshot";
            this.btnTakesnapshot.Size = new System.Drawing.Size(123, 24);
            this.btnTakesnapshot.TabIndex = 5;
            this.btnTakesnapshot.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Take_Snapshot;
            this.btnTakesnapshot.UseVisualStyleBackColor = true;
            this.btnTakesnapshot.Click += new System.EventHandler(this.btnTakesnapshot_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(611, 33);
            this.label3.TabIndex = 4;
            this.label3.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_There_are_currently_no_snapshots_of_this_virtual_machine__To_create_a_snapshot__click_Take_Snapshot_;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new System.Drawing.Point(150, 150);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(366, 39);
            this.pnlWait.TabIndex = 9;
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
            this.lblStatus.Text = global::HyperVVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Current_status;
            // 
            // picWaiticon
            // 
            this.picWaiticon.Location = new System.Drawing.Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new System.Drawing.Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // bwSnapshotWorker
            // 
            this.bwSnapshotWorker.WorkerReportsProgress = true;
            this.bwSnapshotWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSnapshotWorker_DoWork);
            this.bwSnapshotWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSnapshotWorker_RunWorkerCompleted);
            // 
            // bwSnapshotListWorker
            // 
            this.bwSnapshotListWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSnapshotListWorker_DoWork);
            this.bwSnapshotListWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSnapshotListWorker_RunWorkerCompleted);
            // 
            // SnapshotSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.pnlNewsnapshot);
            this.Controls.Add(this.pnlExistingsnapshots);
            this.Name = "SnapshotSelectionPage";
            this.Size = new System.Drawing.Size(657, 384);
            this.pnlExistingsnapshots.ResumeLayout(false);
            this.pnlExistingsnapshots.PerformLayout();
            this.pnlNewsnapshot.ResumeLayout(false);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Carries the no-console choice from DoRevertTest to Test through the TaskForm argument.
    /// </summary>
    internal class TestParams
    {
        public bool skip_console;
    }

    /// <summary>
    /// Result of the list worker, where an empty error means the count is valid and any other text
    /// is shown to the user.
    /// </summary>
    internal class SnapshotListArgs
    {
        public int numsnapshotsfound;
        public string error;
    }
}
