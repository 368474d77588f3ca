/*
 * Lists the snapshots of the vSphere virtual machine named in the host's VMConfig, lets the user
 * pick one or create one, and can test the pick by reverting to it, powering the VM on and opening
 * an RDP console. Slow vSphere calls run on BackgroundWorker instances (listing, snapshotting,
 * reverting, starting) or inside a modal TaskForm (testing and cleanup), and most of them open
 * their own AppUtil connection. Results come back through the shared VMConfig dictionary
 * ("snapshot", "vmaddress") and the flags _snapshotselected and _snapshottested, which Next checks
 * before the wizard may advance. The VM reference _vm is looked up by whichever operation first
 * needs it and is then reused by the others.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using VimApi;
using AppUtil;
using BriveTor.ASM.Common.VMWrapper;
using static BriveTor.ASM.Common.Controls.TaskForm;

namespace VSphereVMPlugin
{
    public partial class SnapshotSelectionPage : UserControl, IWizardPage
    {
        /// <summary>
        /// Wizard host. It supplies VMConfig, the settings dictionary that every operation here
        /// reads and writes, and ProviderContext, which this page treats as a VSphereContext.
        /// </summary>
        private IWizard _host;
        /// <summary>
        /// True once the combo box is bound and has a row selected. It gates Next and Test, and it
        /// decides whether SelectedIndexChanged writes back to VMConfig.
        /// </summary>
        private bool _snapshotselected;
        /// <summary>
        /// Looked up from VMConfig["virtualmachine"] on first need and then shared by the UI
        /// thread, the workers and the TaskForm jobs.
        /// </summary>
        private VSphereVMReference _vm;
        /// <summary>
        /// Flat list that becomes the combo box data source, so its order is the display order and
        /// index 0 is the default pick.
        /// </summary>
        private List<VimApi.VirtualMachineSnapshotTree> _snapshotlist = new List<VimApi.VirtualMachineSnapshotTree>();
        
        /// <summary>
        /// Set when a full test passes and cleared when a different snapshot name is picked or a
        /// new snapshot is taken. While it is true, Next advances without running the test again.
        /// </summary>
        private bool _snapshottested;
        /// <summary>
        /// Signature used to marshal ShowVMConsole onto the control's thread through Invoke.
        /// </summary>
        private delegate bool ShowConsoleCallback(AppUtil.AppUtil util);
        private BriveTor.ASM.Common.VMWrapper.RDP.RDPWindow _rdpwindow;
        /// <summary>
        /// Handshake between Test, which polls this flag, and the ConnectionResult handler, which
        /// sets it. Test resets it to false before each console attempt.
        /// </summary>
        private bool _resultobtained;
        /// <summary>
        /// Written by the ConnectionResult handler and read by Test once _resultobtained is true.
        /// </summary>
        private BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionAttemptResult _connectionresult;
        private Exception _connectionexception;

        public SnapshotSelectionPage(IWizard host)
        {
            InitializeComponent();
            _host = host;
        }

        /// <summary>
        /// Runs each time the page is shown. It makes sure a VSphereContext exists, hides the
        /// success label and starts listing snapshots again. It returns true even if the listing
        /// later fails, because that failure is only reported by the worker's completion handler.
        /// </summary>
        public bool Activate(bool forward)
        {

            if (_host.ProviderContext == null)
            {
                _host.ProviderContext = new VSphereContext();
            }

            //Re-initialize the flags for a new session
            _snapshotselected = false;
            // _snapshottested is not reset here, so a test that passed on an earlier visit still
            // lets Next skip the test for an unchanged pick.
            lblResult.Visible = false;

            ShowSnapshots();
            
            return true;
        }

        /// <summary>
        /// Runs on the bwSnapshotListWorker thread. On success it returns an empty string and the
        /// count. On any exception it returns "TypeName: message" with a count of 0. Unlike the
        /// other operations, it always looks the VM up again and replaces both _vm and
        /// _snapshotlist.
        /// </summary>
        private string TryPopulateSnapshotList(out int numsnapshotsfound)
        {
            try
            {
                AppUtil.AppUtil appUtil = new AppUtil.AppUtil("SnapshotListing", _host.VMConfig);

                appUtil.connect();
                _vm = VSphereCommon.FindVirtualMachineByName(_host.VMConfig["virtualmachine"], _host.VMConfig, appUtil);
                _snapshotlist = VSphereCommon.GetFlatSnapshotList(appUtil, _vm);
                appUtil.disConnect();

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
        /// Any failure, including a failed connection, is swallowed and reported as not running.
        /// Only poweredOn counts as running, so a suspended or powered-off VM gives false.
        /// </summary>
        private bool IsVMRunning()
        {
            bool running = false;
            try
            {
                AppUtil.AppUtil appUtil = new AppUtil.AppUtil("CheckVmPowerState", _host.VMConfig);
                appUtil.connect();
                if (_vm == null)
                {
                    _vm = VSphereCommon.FindVirtualMachineByName(_host.VMConfig["virtualmachine"], _host.VMConfig, appUtil);
                }
                // UpdateSummary refreshes PowerState from the server. Without it, a power state
                // read earlier on the cached _vm would be returned.
                _vm.UpdateSummary(appUtil);
                if (_vm.PowerState == VirtualMachinePowerState.poweredOn)
                {
                    running = true;
                }

                appUtil.disConnect();
            }
            catch
            { }

            return running;
        }

        /// <summary>
        /// Exceptions are not caught here. bwStartVMWorker_DoWork turns them into an error message,
        /// while Test lets them reach the TaskForm. The return value is whatever PowerOn reports.
        /// </summary>
        private bool StartVM()
        {
            bool started = false;
            AppUtil.AppUtil appUtil = new AppUtil.AppUtil("StartVM", _host.VMConfig);
            appUtil.connect();
            if (_vm == null)
            {
                _vm = VSphereCommon.FindVirtualMachineByName(_host.VMConfig["virtualmachine"], _host.VMConfig, appUtil);
            }
            started = _vm.PowerOn(appUtil);

            appUtil.disConnect();
            return started;
        }


        /// <summary>
        /// Only the listing worker blocks going back. Otherwise Cleanup runs, which may show a
        /// modal TaskForm, before the wizard moves back.
        /// </summary>
        public bool Previous()
        {

            if (bwSnapshotListWorker.IsBusy)
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagenent_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete, VSphereVMPlugin.Properties.Resources.VSphereManagement_Reading_snapshots, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            Cleanup();
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order: listing, snapshotting, testing (revert or start worker),
        /// then whether a row is selected. The first one that fails shows a message and keeps the
        /// wizard on this page.
        /// </summary>
        public bool Next()
        {
            if (bwSnapshotListWorker.IsBusy)
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagenent_Snapshots_are_being_retrieved__Please_wait_for_this_to_complete, VSphereVMPlugin.Properties.Resources.VSphereManagement_Reading_snapshots, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (bwSnapshotWorker.IsBusy)
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagement_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete, VSphereVMPlugin.Properties.Resources.VShpereManagement_Snapshot_in_progress, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (bwRevertWorker.IsBusy || bwStartVMWorker.IsBusy)
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagement_This_snapshot_is_currently_being_tested__Please_wait_for_this_to_complete, VSphereVMPlugin.Properties.Resources.VSphereManagement_Testing_in_progress, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (!_snapshotselected)
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagement_A_snapshot_must_be_selected_before_you_can_proceed__If_this_Virtual_Machine_does_not_have_any_snapshots_you_can_take_a_new_snapshot_by_clicking__Take_Snapshot__or_by_using_the_add_button, VSphereVMPlugin.Properties.Resources.VSphereManagement_Snapshot_required, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // SelectedIndex is valid here because _snapshotselected only becomes true after
            // binding a list with at least one item.
            _host.VMConfig["snapshot"] = (cmbSnapshots.Items[cmbSnapshots.SelectedIndex] as VimApi.VirtualMachineSnapshotTree).name;
            
            // If the current pick has not passed a test, the test dialog runs now, and the wizard
            // advances only if that dialog returns OK.
            return _snapshottested || DoRevertTest();
        }

        private VSphereContext Context
        {
            get
            {
                // Hard cast. Activate guarantees the value is not null, but a ProviderContext of
                // another type would throw InvalidCastException here.
                return (VSphereContext)_host.ProviderContext;
            }
        }

        /// <summary>
        /// Leaves the VM as the state page asks (a VM tested and nothing chosen yet is reverted).
        /// </summary>
        public void Cleanup()
        {
            // The switch maps CleanupState to a progress label. LeaveAlone returns before any
            // dialog is shown, and every state not listed falls through to the revert label.
            string label;
            switch (Context.CleanupState)
            {
                case VMState.PowerOffSnapshot:
                    label = VSphereVMPlugin.Properties.Resources.VSphereManagement_Powering_off_and_snapshotting_the_VM___;
                    break;
                case VMState.SuspendSnapshot:
                    label = VSphereVMPlugin.Properties.Resources.VSpheremanagement_Suspending_and_snapshotting_the_VM___;
                    break;
                case VMState.TakeSnapshot:
                    label = VSphereVMPlugin.Properties.Resources.VSphereManagement_Snapshotting_the_VM___;
                    break;
                case VMState.LeaveAlone:
                    return;
                default:
                    label = VSphereVMPlugin.Properties.Resources.VSphereManagement_Reverting_the_VM___;
                    break;
            }

            // A single-task TaskForm runs the Cleanup(IFunctionArgs) overload with no argument.
            // The dialog's result is not checked, so a failed cleanup does not stop Previous from
            // returning true.
            using (BriveTor.ASM.Common.Controls.TaskForm f = new BriveTor.ASM.Common.Controls.TaskForm(VSphereVMPlugin.Properties.Resources.VSphereManagement_Performing_finalization_tasks, new[] { label }, Cleanup, null))
            {
                f.ShowDialog(this);
            }
        }

        /// <summary>
        /// TaskForm job for task 0. The task is marked Completed only if PerformVMCleanup returns
        /// without throwing.
        /// </summary>
        private void Cleanup(IFunctionArgs e)
        {
            e.SetTaskStatus(0, Status.Working);
            PerformVMCleanup();
            e.SetTaskStatus(0, Status.Completed);
        }


        #region IWizardPage Members
        public int HelpContext
        {
            get { return 16306; }
        }

        public string Title
        {
            get { return VSphereVMPlugin.Properties.Resources.VSphereManagement_vSphere_Snapshot_selection; }
        }

        public string SubTitle
        {
            get { return VSphereVMPlugin.Properties.Resources.VSphereManagement_Select_the_snapshot_to_use_for_this_virtual_machine; }
        }
        #endregion





        /// <summary>
        /// A new NewSnapshotWindow and a new subscription are made on every click. The snapshot
        /// starts only if the window raises OnSnapshotNameProvided.
        /// </summary>
        private void DoSnapshot()
        {
            NewSnapshotWindow snapshotname = new NewSnapshotWindow();
            snapshotname.OnSnapshotNameProvided += new NewSnapshotWindow.SnapshotNameProvided(newsnapshotwindow_OnSnapshotNameProvided);
            snapshotname.ShowDialog();
        }

        private void btnTakesnapshot_Click(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        /// <summary>
        /// Refuses to start while another snapshot is being taken. Otherwise it swaps both content
        /// panels for the wait panel and passes the name to bwSnapshotWorker.
        /// </summary>
        void newsnapshotwindow_OnSnapshotNameProvided(string snapshotname)
        {
            if (bwSnapshotWorker.IsBusy)
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagement_A_snapshot_is_currently_being_taken__Please_wait_for_this_to_complete, VSphereVMPlugin.Properties.Resources.VShpereManagement_Snapshot_in_progress, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            // The wait panel stays up until the worker finishes, and ShowSnapshots then shows it
            // again while the list is reloaded.
            lblStatus.Text = VSphereVMPlugin.Properties.Resources.VSphereManagement_Snapshotting_the_VM___;
            pnlNewsnapshot.Visible = false;
            pnlExistingsnapshots.Visible = false;
            pnlWait.Visible = true;


            SnapshotArgs args = new SnapshotArgs();
            args.snapshotname = snapshotname;

            if (!bwSnapshotWorker.IsBusy)
            {
                bwSnapshotWorker.RunWorkerAsync(args);
            }
        }

        private void btnAddSnapshot_Click(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        /// <summary>
        /// Runs on a worker thread. Errors are stored in args.error instead of being thrown, so the
        /// completion handler always receives a SnapshotArgs in e.Result.
        /// </summary>
        private void bwSnapshotWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SnapshotArgs args = (SnapshotArgs)e.Argument;
            try
            {
                AppUtil.AppUtil appUtil = new AppUtil.AppUtil("TakingSnapshot", _host.VMConfig);
                appUtil.connect();

                if (_vm == null)
                {
                    _vm = VSphereCommon.FindVirtualMachineByName(_host.VMConfig["virtualmachine"], _host.VMConfig, appUtil);
                }
                // The snapshot description is taken from the resources.
                _vm.TakeSnapshot(appUtil, args.snapshotname, VSphereVMPlugin.Properties.Resources.VSphereManagement_Taken_automatically_by_BriveTor, true, false);
                appUtil.disConnect();
            }
            catch (Exception ex)
            {
                args.error = ex.Message;
            }
            e.Result = args;
        }

        private void bwSnapshotWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Both branches reload the list. On success the new name is stored in VMConfig so the
        /// reload selects it, and _snapshottested is cleared because the new snapshot has not been
        /// tested.
        /// </summary>
        private void bwSnapshotWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SnapshotArgs result = (SnapshotArgs)e.Result;
            pnlWait.Visible = false;
            if (string.IsNullOrEmpty(result.error))
            {
                _host.VMConfig["snapshot"] = result.snapshotname;
                _snapshottested = false;
                this.ShowSnapshots();
            }
            else
            {
                MessageBox.Show(string.Format(VSphereVMPlugin.Properties.Resources.VSphereManagement_Unable_to_take_the_new_snapshot, result.error), VSphereVMPlugin.Properties.Resources.VSphereManagement_Unable_to_snapshot, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.ShowSnapshots();
            }
        }


        /// <summary>
        /// Hides both content panels behind the wait panel. The list worker's completion handler
        /// decides which panel comes back. If a listing is already running, no second one is
        /// queued, and the running one restores the panels.
        /// </summary>
        public void ShowSnapshots()
        {
            //Show a wait panel while the snapshot list is retrieved
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            lblStatus.Text = VSphereVMPlugin.Properties.Resources.VSphereManagement_Retrieving_snapshots___;
            pnlExistingsnapshots.Visible = false;
            pnlNewsnapshot.Visible = false;

            if (!bwSnapshotListWorker.IsBusy)
            {
                bwSnapshotListWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Toggles every control on the existing-snapshots panel as a group. In this file it is
        /// only called with true, after a VM start finishes.
        /// </summary>
        private void SetSnapshotControlsEnabled(bool enabled)
        {
            label2.Enabled = enabled;
            cmbSnapshots.Enabled = enabled;
            btnAddSnapshot.Enabled = enabled;
            lblhelp1.Enabled = enabled;
            chkNoConsole.Enabled = enabled;
            btnTest.Enabled = enabled;
        }



        /// <summary>
        /// Maps CleanupState to VSphereCommon helpers, each of which returns "" on success or an
        /// error message. A chained snapshot runs only when the first step returned exactly "". For
        /// LeaveAlone, result stays null and passes the check below.
        /// </summary>
        private void PerformVMCleanup()
        {
            string result = null;

            switch (Context.CleanupState)
            {
                case VMState.PowerOffSnapshot:
                    result = VSphereCommon.TryPowerOffVM(_host);
                    if (result == "")
                    {
                        //Power off went ok, so take a snapshot
                        result = VSphereCommon.TrySnapshotWithNewName(_host);
                    }
                    break;

                case VMState.SuspendSnapshot:
                    result = VSphereCommon.TrySaveVM(_host);
                    if (result == "")
                    {
                        //Save went ok, so take a snapshot
                        result = VSphereCommon.TrySnapshotWithNewName(_host);
                    }
                    break;

                case VMState.TakeSnapshot:
                    result = VSphereCommon.TrySnapshotWithNewName(_host);
                    break;

                case VMState.LeaveAlone:
                    break;

                default:
                    result = VSphereCommon.TryRevertVM(_host);
                    break;
            }

            if (!string.IsNullOrEmpty(result))
            {
                // The failure is reported by throwing, so the TaskForm running this job sees the
                // error.
                throw new Exception(string.Format(VSphereVMPlugin.Properties.Resources.VSphereManagement_Failed_to_perform_the_cleanup_action_on_the_vm_, result));
            }
        }

        /// <summary>
        /// Runs on a worker thread and packs the count and error text for the UI thread. args.error
        /// is "" on success.
        /// </summary>
        private void bwSnapshotListWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            int numsnapshotsfound;

            string result = TryPopulateSnapshotList(out numsnapshotsfound);

            SnapshotListArgs args = new SnapshotListArgs();
            args.numsnapshotsfound = numsnapshotsfound;
            args.error = result;
            e.Result = args;
        }

        /// <summary>
        /// Runs on the UI thread. On error it shows the message and returns with both content
        /// panels still hidden.
        /// </summary>
        private void bwSnapshotListWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            pnlWait.Visible = false;
            picWaiticon.Visible = false;
            lblStatus.Visible = false;

            SnapshotListArgs args = (SnapshotListArgs)e.Result;
            if (args.error != "")
            {
                MessageBox.Show(string.Format(VSphereVMPlugin.Properties.Resources.VSphereManagement_Unable_to_retrieve_the_available_snapshots_, args.error), VSphereVMPlugin.Properties.Resources.VSphereManagement_Unable_to_retrieve_snapshots, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (args.numsnapshotsfound > 0)
            {
                // Held false while binding, because setting DataSource and SelectedIndex fires
                // SelectedIndexChanged, which would otherwise write to VMConfig. It becomes true
                // once a row is selected.
                _snapshotselected = false;
                cmbSnapshots.DataSource = _snapshotlist;
                cmbSnapshots.DisplayMember = "name";
                cmbSnapshots.SelectedIndex = 0;
                _snapshotselected = true;

                pnlNewsnapshot.Visible = false;
                pnlExistingsnapshots.Visible = true;
                // Both panels are placed at the top of the page (Y = 0) when shown, so whichever
                // one is visible takes the same space.
                pnlExistingsnapshots.Location = new Point(pnlExistingsnapshots.Location.X, 0);

                // Restores the earlier pick by a case-insensitive name match, and falls back to
                // index 0 when there is no match. Example: stored "base" with items "Clean",
                // "Base" gives ind 1. Because _snapshotselected is already true, that change fires
                // the handler, which writes "Base" back to VMConfig.
                if ((_host.VMConfig.ContainsKey("snapshot")) && (cmbSnapshots.Items.Count > 0))
                {

                    string snapname = _host.VMConfig["snapshot"];
                    int ind = 0;
                    bool found = false;

                    foreach (VirtualMachineSnapshotTree snap in cmbSnapshots.Items)
                    {

                        if (snap.name.Equals(snapname, StringComparison.CurrentCultureIgnoreCase))
                        {
                            found = true;
                            break;
                        }
                        ind++;
                    }
                    if (found)
                    {
                        cmbSnapshots.SelectedIndex = ind;
                    }
                    else
                    {
                        cmbSnapshots.SelectedIndex = 0;
                    }
                    _snapshotselected = true; ;
                }
            }
            else
            {
                // With no snapshots, only the panel offering Take Snapshot is shown.
                pnlNewsnapshot.Visible = true;
                pnlExistingsnapshots.Visible = false;
                pnlNewsnapshot.Location = new Point(pnlNewsnapshot.Location.X, 0);
            }
        }

        /// <summary>
        /// The outcome shows only through lblResult and _snapshottested, which DoRevertTest sets.
        /// The return value is not used here.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {

            if (_snapshotselected)
            {
                _host.VMConfig["snapshot"] = (cmbSnapshots.Items[cmbSnapshots.SelectedIndex] as VimApi.VirtualMachineSnapshotTree).name;

                //Save the snapshot name and go
                DoRevertTest();
            }
            else
            {
                MessageBox.Show(VSphereVMPlugin.Properties.Resources.VSphereManagement_A_snapshot_must_be_selected_before_you_can_proceed, VSphereVMPlugin.Properties.Resources.VSphereManagement_Snapshot_required, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Ignored while binding. The new name is compared case-sensitively with the stored one.
        /// Example: stored "Base" and picked "Clean" clears _snapshottested, while picking "Base"
        /// again keeps it.
        /// </summary>
        private void cmbSnapshots_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_snapshotselected)
            {
                string newsnapshot = (cmbSnapshots.Items[cmbSnapshots.SelectedIndex] as VimApi.VirtualMachineSnapshotTree).name;
                string oldsnapshot = "";
                if (_host.VMConfig.ContainsKey("snapshot"))
                {
                    oldsnapshot = _host.VMConfig["snapshot"];
                }

                if (newsnapshot != oldsnapshot)
                {
                    _snapshottested = false;
                }
                _host.VMConfig["snapshot"] = (cmbSnapshots.Items[cmbSnapshots.SelectedIndex] as VimApi.VirtualMachineSnapshotTree).name;
            }
        }

         

        /// <summary>
        /// Reverts the VM to the selected snapshot, starts it and (unless not wanted) shows its console; the snapshot
        /// counts as tested when all of that worked.
        /// </summary>
        private bool DoRevertTest()
        {
            TestParams args = new TestParams();
            args.skip_console = chkNoConsole.Checked;
            // Label positions match the task indices 0, 1 and 2 that Test uses. The third label is
            // null when the console step is skipped.
            string[] labels = { VSphereVMPlugin.Properties.Resources.VSphereManagement_Reverting_the_VM___, VSphereVMPlugin.Properties.Resources.VSphereManagement_Starting_the_VM___, args.skip_console ? null : VSphereVMPlugin.Properties.Resources.VSphereManagement_Showing_the_VM_console___ };

            using (BriveTor.ASM.Common.Controls.TaskForm f = new BriveTor.ASM.Common.Controls.TaskForm(VSphereVMPlugin.Properties.Resources.VSphereManagement_Testing_access_to_the_virtual_machine, labels, Test, args))
            {
                // _snapshottested becomes true only when the TaskForm returns OK. Any other result
                // clears it and hides the success label.
                _snapshottested = f.ShowDialog(this) == DialogResult.OK;
            }
            lblResult.Visible = _snapshottested;
            return _snapshottested;
        }

        /// <summary>
        /// TaskForm job. Each failure marks the current task Error, where set, and throws. A normal
        /// return means every chosen step finished.
        /// </summary>
        private void Test(IFunctionArgs e)
        {
            //The aggregate job to do this is as follows
            //0) Revert to snapshot
            //1) Start the VM
            //2) Launch the console

            //Monitor our progress
            e.SetTaskStatus(0, Status.Working);

            string result = string.Empty;
            
            // This connection serves the revert and the later power-state refresh. StartVM opens a
            // second connection of its own.
            AppUtil.AppUtil appUtil = new AppUtil.AppUtil("VMAccessTest", _host.VMConfig);
            appUtil.connect();

            if (_vm == null)
            {
                _vm = VSphereCommon.FindVirtualMachineByName(_host.VMConfig["virtualmachine"], _host.VMConfig, appUtil);
            }

            // A false result from Revert is turned into a message that the else branch below
            // throws after marking task 0 as Error.
            if (!_vm.Revert(appUtil, _host.VMConfig["snapshot"]))
            {
                result = VSphereVMPlugin.Properties.Resources.VSphereManagement_Revert_to_snapshot_failed;
            }

            TestParams args = (TestParams)e.Argument;

            if (string.IsNullOrEmpty(result))
            {

                e.SetTaskStatus(0, Status.Completed);
                e.SetTaskStatus(1, Status.Working);

                // StartVM's own exceptions also pass straight through to the TaskForm.
                if (!StartVM())
                {
                    result = VSphereVMPlugin.Properties.Resources.VSphereManagement_The_VM_was_in_an_unknown_power_state;
                    throw new Exception(result);
                }

                e.SetTaskStatus(1, Status.Completed);

                if (!args.skip_console)
                {
                    e.SetTaskStatus(2, Status.Working);
                    // Refreshes PowerState after the start so the console is attempted only on a
                    // VM reported as poweredOn.
                    _vm.UpdateSummary(appUtil);
                    if (_vm.PowerState == VirtualMachinePowerState.poweredOn)
                    {
                        //Bring up the console
                        try
                        {
                            string vmaddress = string.Empty;
                            // Removes the stored RDP credentials from VMConfig before the RDP
                            // window is created from that same dictionary.
                            if (_host.VMConfig.ContainsKey("rdpusername"))
                            {
                                _host.VMConfig.Remove("rdpusername");
                            }
                            if (_host.VMConfig.ContainsKey("rdppassword"))
                            {
                                _host.VMConfig.Remove("rdppassword");
                            }
                            _resultobtained = false;
                            // Invoke runs ShowVMConsole on the control's thread and waits only
                            // until it returns. The connection result arrives later through the
                            // ConnectionResult event.
                            Invoke(new ShowConsoleCallback(ShowVMConsole), appUtil);

                            // Polls every 100 ms until the handler sets _resultobtained. There is
                            // no time limit, so task 2 stays Working until ConnectionResult fires.
                            while (true)
                            {
                                if (!_resultobtained)
                                {
                                    if (_resultobtained)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        continue;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // Only a Successful result marks the console task Completed. Any other
                            // result marks it Error and throws the reported exception, if there is
                            // one.
                            if (_connectionresult == BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionAttemptResult.Successful)
                            {
                                e.SetTaskStatus(2, Status.Completed);
                            }
                            else
                            {
                                e.SetTaskStatus(2, Status.Error);
                                if (_connectionexception != null)
                                {
                                    throw _connectionexception;
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            e.SetTaskStatus(2, Status.Error);
                            throw ex;
                        }
                    }
                    else
                    {
                        e.SetTaskStatus(2, Status.Error);
                        throw new Exception(VSphereVMPlugin.Properties.Resources.VSphereManagement_Unable_to_show_the_console_because_the_virtual_machine_is_not_running);
                    }
                }
            }
            else
            {
                e.SetTaskStatus(0, Status.Error);
                throw new Exception(result);
            }
            appUtil.disConnect();
        }

        /// <summary>
        /// Show the VM console over RDP as a test that we can see into the guest
        /// </summary>
        private bool ShowVMConsole(AppUtil.AppUtil util)
        {
            // The window is kept in _rdpwindow so the handler can unsubscribe. The handler is
            // attached before ConnectConsole so an early result is not missed. The return value
            // exists only to fit ShowConsoleCallback.
            _rdpwindow = new RDPWindow(util, _vm, _host.VMConfig);
            _rdpwindow.ConnectionResult += new BriveTor.ASM.Common.VMWrapper.RDP.RDPWindow.RDPConnectionResult(_vmrcwindow_ConnectionResult);
            _rdpwindow.ConnectConsole();
            return true;
        }

        /// <summary>
        /// Copies the result, the exception and the reported host name or IP into the fields and
        /// VMConfig["vmaddress"]. It then detaches itself so later events cannot overwrite them.
        /// _resultobtained is set last, after the values Test reads.
        /// </summary>
        void _vmrcwindow_ConnectionResult(object sender, object e)
        {
            BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionEventArgs args = (BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionEventArgs)e;

            _connectionresult = args.Result;
            _connectionexception = args.Exception;
            _host.VMConfig["vmaddress"] = args.HostNameorIPAddress;
            _rdpwindow.ConnectionResult -= _vmrcwindow_ConnectionResult;
            _resultobtained = true;

        }

        /// <summary>
        /// Worker-thread revert to VMConfig["snapshot"]. Exceptions become args.error. On success,
        /// the completion handler chains to bwStartVMWorker.
        /// </summary>
        private void bwRevertWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RevertArgs args = new RevertArgs();

            try
            {
                AppUtil.AppUtil appUtil = new AppUtil.AppUtil("RevertVM", _host.VMConfig);
                appUtil.connect();
                _vm.Revert(appUtil, _host.VMConfig["snapshot"]);

                appUtil.disConnect();
            }
            catch (Exception ex)
            {
                args.error = ex.Message;
            }
            e.Result = args;
        }

        /// <summary>
        /// Revert and start run as two chained workers. The wait text depends on whether the
        /// console checkbox is ticked.
        /// </summary>
        private void bwRevertWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RevertArgs args = (RevertArgs)e.Result;
            if (args.error != "")
            {
                MessageBox.Show(string.Format(VSphereVMPlugin.Properties.Resources.VSpheremanagement_There_was_a_problem_reverting_the_VM_, args.error));
                return;
            }

            if (chkNoConsole.Checked)
            {
                lblStatus.Text = VSphereVMPlugin.Properties.Resources.VSphereManagement_Starting_VM___;
            }
            else
            {
                lblStatus.Text = VSphereVMPlugin.Properties.Resources.VSphereManagement_Starting_VM____showing_console___;
            }
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            if (!bwStartVMWorker.IsBusy)
            {
                bwStartVMWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// error starts as "", so the completion handler's check against "" means success. A false
        /// from StartVM is reported as an unknown power state.
        /// </summary>
        private void bwStartVMWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            StartVMArgs args = new StartVMArgs();
            args.error = string.Empty;
            try
            {
                if (!StartVM())
                {
                    args.error = VSphereVMPlugin.Properties.Resources.VSphereManagement_The_VM_was_in_an_unknown_power_state;
                }
            }
            catch (Exception ex)
            {
                args.error = ex.Message;
            }
            e.Result = args;
        }

        /// <summary>
        /// Hides the wait panel and re-enables the snapshot controls whether or not the start
        /// worked. Only a clean start marks the snapshot as tested, and lblResult is not changed
        /// here.
        /// </summary>
        private void bwStartVMWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            pnlWait.Visible = false;
            SetSnapshotControlsEnabled(true);
            StartVMArgs args = (StartVMArgs)e.Result;
            if (args.error != "")
            {
                MessageBox.Show(string.Format(VSphereVMPlugin.Properties.Resources.VSphereManagement_Unable_to_start_the_VM_, args.error));
                return;
            }


            //Flag that we've got a good snapshot to test the VM against
            _snapshottested = true;
        }

        private void lblhelp1_Click(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code

        private IContainer components = null;
        private ComboBox cmbSnapshots;
        private Label label2;
        private Panel pnlExistingsnapshots;
        private Button btnAddSnapshot;
        private Panel pnlNewsnapshot;
        private Button btnTakesnapshot;
        private Label label3;
        private PictureBox picWaiticon;
        private Panel pnlWait;
        private Label lblStatus;
        private BackgroundWorker bwSnapshotWorker;
        private BackgroundWorker bwSnapshotListWorker;
        private CheckBox chkNoConsole;
        private Button btnTest;
        private Label lblhelp1;
        private BackgroundWorker bwRevertWorker;
        private BackgroundWorker bwStartVMWorker;
        private Label lblResult;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. pnlWait is added to Controls first, which puts it at the front
        /// of the z-order above both content panels. The panel positions set here are moved at
        /// runtime to Y = 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbSnapshots = new ComboBox();
            this.label2 = new Label();
            this.pnlExistingsnapshots = new Panel();
            this.lblResult = new Label();
            this.chkNoConsole = new CheckBox();
            this.btnTest = new Button();
            this.lblhelp1 = new Label();
            this.btnAddSnapshot = new Button();
            this.pnlNewsnapshot = new Panel();
            this.btnTakesnapshot = new Button();
            this.label3 = new Label();
            this.pnlWait = new Panel();
            this.lblStatus = new Label();
            this.picWaiticon = new PictureBox();
            this.bwSnapshotWorker = new BackgroundWorker();
            this.bwSnapshotListWorker = new BackgroundWorker();
            this.bwRevertWorker = new BackgroundWorker();
            this.bwStartVMWorker = new BackgroundWorker();
            this.pnlExistingsnapshots.SuspendLayout();
            this.pnlNewsnapshot.SuspendLayout();
            this.pnlWait.SuspendLayout();
            ((ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSnapshots
            // 
            this.cmbSnapshots.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSnapshots.FormattingEnabled = true;
            this.cmbSnapshots.Location = new Point(8, 31);
            this.cmbSnapshots.Name = "cmbSnapshots";
            this.cmbSnapshots.Size = new Size(516, 21);
            this.cmbSnapshots.Sorted = false;
            this.cmbSnapshots.TabIndex = 5;
            this.cmbSnapshots.SelectedIndexChanged += new EventHandler(this.cmbSnapshots_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(5, 13);
            this.label2.Name = "label2";
            this.label2.Size = new Size(52, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Snapshot;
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
            this.pnlExistingsnapshots.Location = new Point(-1, 138);
            this.pnlExistingsnapshots.Name = "pnlExistingsnapshots";
            this.pnlExistingsnapshots.Size = new Size(648, 198);
            this.pnlExistingsnapshots.TabIndex = 6;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.ForeColor = Color.Green;
            this.lblResult.Location = new Point(465, 143);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new Size(55, 13);
            this.lblResult.TabIndex = 14;
            this.lblResult.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Success;
            this.lblResult.Visible = false;
            // 
            // chkNoConsole
            // 
            this.chkNoConsole.AutoSize = true;
            this.chkNoConsole.Location = new Point(8, 100);
            this.chkNoConsole.Name = "chkNoConsole";
            this.chkNoConsole.Size = new Size(163, 17);
            this.chkNoConsole.TabIndex = 13;
            this.chkNoConsole.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Do_not_show_the_VM_console;
            this.chkNoConsole.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            this.btnTest.Location = new Point(530, 137);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(75, 22);
            this.btnTest.TabIndex = 12;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // lblhelp1
            // 
            this.lblhelp1.Location = new Point(5, 70);
            this.lblhelp1.Name = "lblhelp1";
            this.lblhelp1.Size = new Size(600, 34);
            this.lblhelp1.TabIndex = 11;
            this.lblhelp1.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_The_wizard_can_display_the_virtual_machine_console_so_that_you_can_do_any_additional_set_up_while_you_are_using_this_wizard_;
            this.lblhelp1.Click += new EventHandler(this.lblhelp1_Click);
            // 
            // btnAddSnapshot
            // 
            this.btnAddSnapshot.Location = new Point(530, 31);
            this.btnAddSnapshot.Name = "btnAddSnapshot";
            this.btnAddSnapshot.Size = new Size(75, 21);
            this.btnAddSnapshot.TabIndex = 6;
            this.btnAddSnapshot.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Create;
            this.btnAddSnapshot.UseVisualStyleBackColor = true;
            this.btnAddSnapshot.Click += new EventHandler(this.btnAddSnapshot_Click);
            // 
            // pnlNewsnapshot
            // 
            this.pnlNewsnapshot.Controls.Add(this.btnTakesnapshot);
            this.pnlNewsnapshot.Controls.Add(this.label3);
            this.pnlNewsnapshot.Location = new Point(0, 6);
            this.pnlNewsnapshot.Name = "pnlNewsnapshot";
            this.pnlNewsnapshot.Size = new Size(648, 110);
            this.pnlNewsnapshot.TabIndex = 7;
            // 
            // btnTakesnapshot
            // 
            this.btnTakesnapshot.Location = new Point(481, 31);
            this.btnTakesnapshot.Name = "btnTakesnapshot";
            this.btnTakesnapshot.Size = new Size(123, 24);
            this.btnTakesnapshot.TabIndex = 5;
            this.btnTakesnapshot.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Take_Snapshot;
            this.btnTakesnapshot.UseVisualStyleBackColor = true;
            this.btnTakesnapshot.Click += new EventHandler(this.btnTakesnapshot_Click);
            // 
            // label3
            // 
            this.label3.Location = new Point(5, 7);
            this.label3.Name = "label3";
            this.label3.Size = new Size(611, 33);
            this.label3.TabIndex = 4;
            this.label3.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_There_are_currently_no_snapshots_of_this_virtual_machine__To_create_a_snapshot__click_Take_Snapshot_;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new Point(246, 253);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new Size(366, 39);
            this.pnlWait.TabIndex = 9;
            this.pnlWait.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = SystemColors.ControlDarkDark;
            this.lblStatus.Location = new Point(40, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(86, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = VSphereVMPlugin.Properties.Resources.SnapshotSelectionPage_InitializeComponent_Current_status;
            // 
            // picWaiticon
            // 
            this.picWaiticon.Image = VSphereVMPlugin.Properties.Resources.loading24;
            this.picWaiticon.Location = new Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // bwSnapshotWorker
            // 
            this.bwSnapshotWorker.WorkerReportsProgress = true;
            this.bwSnapshotWorker.DoWork += new DoWorkEventHandler(this.bwSnapshotWorker_DoWork);
            this.bwSnapshotWorker.ProgressChanged += new ProgressChangedEventHandler(this.bwSnapshotWorker_ProgressChanged);
            this.bwSnapshotWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwSnapshotWorker_RunWorkerCompleted);
            // 
            // bwSnapshotListWorker
            // 
            this.bwSnapshotListWorker.DoWork += new DoWorkEventHandler(this.bwSnapshotListWorker_DoWork);
            this.bwSnapshotListWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwSnapshotListWorker_RunWorkerCompleted);
            // 
            // bwRevertWorker
            // 
            this.bwRevertWorker.DoWork += new DoWorkEventHandler(this.bwRevertWorker_DoWork);
            this.bwRevertWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwRevertWorker_RunWorkerCompleted);
            // 
            // bwStartVMWorker
            // 
            this.bwStartVMWorker.DoWork += new DoWorkEventHandler(this.bwStartVMWorker_DoWork);
            this.bwStartVMWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwStartVMWorker_RunWorkerCompleted);
            // 
            // SnapshotSelectionPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.pnlNewsnapshot);
            this.Controls.Add(this.pnlExistingsnapshots);
            this.Name = "SnapshotSelectionPage";
            this.Size = new Size(657, 384);
            this.pnlExistingsnapshots.ResumeLayout(false);
            this.pnlExistingsnapshots.PerformLayout();
            this.pnlNewsnapshot.ResumeLayout(false);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
