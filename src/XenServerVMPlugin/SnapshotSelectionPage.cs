/*
 * Lets a wizard user pick a snapshot of the virtual machine named in the host's VMConfig, take a
 * new snapshot, and test a snapshot by reverting the VM, starting it and optionally opening its
 * console. Activate calls ShowSnapshots, which starts a background worker; the worker logs in to
 * the XenAPI host, collects snapshot names into _snapshotlist off the UI thread, and its
 * completion handler copies them into the combo box and chooses which panel to show. The chosen
 * name lives in VMConfig["snapshot"], and _snapshottested records whether that name has passed a
 * revert test, so Next runs the test only when it has not. Busy workers block Next and Previous so
 * the page is not left mid-operation. Previous runs Cleanup, which uses the context's CleanupState
 * to power off or suspend and then snapshot, or to revert, inside a modal task form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.VMWrapper;
using DotNetVnc;
using static BriveTor.ASM.Common.Controls.TaskForm;
using BriveTor.LanroNia.VMManagement;

namespace XenServerVMPlugin
{
    public partial class SnapshotSelectionPage : UserControl, IWizardPage
    {
        #region Fields

        /// <summary>
        /// Filled by TryPopulateSnapshotList on the list worker's thread and read only in that
        /// worker's completion handler, so the combo box itself is filled on the UI thread.
        /// </summary>
        private List<string> _snapshotlist = new List<string>();
        private IWizard _host;
        /// <summary>
        /// True only once the combo box holds real snapshot names with one selected; while false,
        /// Next and Test refuse to proceed and SelectedIndexChanged does nothing, so the "No
        /// snapshots found." placeholder is never saved as the snapshot.
        /// </summary>
        private bool _snapshotselected;
        /// <summary>
        /// The console window, its session and the VM reference are kept in fields so they stay
        /// referenced after the method that opened the console returns.
        /// </summary>
        private VNCViewWindow _vncwindow;
        private XenAPI.Session _session;
        private XenAPI.XenRef<XenAPI.VM> _xenvm;

        /// <summary>
        /// Says whether the name now in VMConfig["snapshot"] has passed a revert test. It is
        /// cleared when a new snapshot is taken or a different one is selected, and Next runs
        /// DoRevertTest while it is false.
        /// </summary>
        private bool _snapshottested;

        #endregion

        #region Constructor

        /// <summary>
        /// The host supplies VMConfig (hostname, credentials, VM name, chosen snapshot) and
        /// ProviderContext, which every XenAPI call on this page relies on.
        /// </summary>
        public SnapshotSelectionPage(IWizard host)
        {
            InitializeComponent();
            _host = host;
        }

        #endregion

        #region IWizardPage Members

        /// <summary>
        /// The forward flag is not used. The method returns true at once, so the page is shown
        /// while the snapshot list loads in the background.
        /// </summary>
        public bool Activate(bool forward)
        {
            // Created on first entry so that the cast in Context finds a XenServerContext when
            // Cleanup runs.
            if (_host.ProviderContext == null)
            {
                _host.ProviderContext = new XenServerContext();
            }

            _snapshotselected = false;

            lblResult.Visible = false;
            ShowSnapshots();

            return true;
        }

        /// <summary>
        /// Runs on the list worker's thread, so it writes only to _snapshotlist and never to
        /// controls. It returns "" on success or the exception message on any failure, with the
        /// count then 0. Each call opens a new session on port 443 with credentials decrypted from
        /// VMConfig. With zero snapshots the list holds only the placeholder, but the count stays
        /// 0, so the completion handler shows the Take Snapshot panel instead of the placeholder.
        /// </summary>
        private string TryPopulateSnapshotList(out int numsnapshotsfound)
        {
            try
            {
                XenAPI.Session session = new XenAPI.Session(_host.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]), TokenStore.Decrypt(_host.VMConfig["password"]));

                string virtualmachinename = _host.VMConfig["virtualmachine"];

                XenAPI.XenRef<XenAPI.VM> vm = XenCommon.FindVirtualMachine(virtualmachinename, session);

                // Thrown so the catch below turns it into the returned message, just like login or
                // lookup failures.
                if (vm == null)
                {
                    throw new Exception("Unable to find Virtual Machine with name: " + virtualmachinename);
                }
                else
                {
                    List<XenAPI.XenRef<XenAPI.VM>> snapshots = XenAPI.VM.get_snapshots(session, vm);

                    // Cleared first so repeated refreshes do not accumulate duplicate names.
                    _snapshotlist.Clear();
                    if (snapshots.Count > 0)
                    {
                        foreach (XenAPI.XenRef<XenAPI.VM> snapshot in snapshots)
                        {
                            string snapshotname = XenAPI.VM.get_name_label(session, snapshot);
                            _snapshotlist.Add(snapshotname);
                        }
                    }
                    else
                    {
                        _snapshotlist.Add("No snapshots found.");
                    }

                    numsnapshotsfound = snapshots.Count;
                    return "";
                }
            }
            catch (Exception ex)
            {
                numsnapshotsfound = 0;
                return ex.Message;
            }
        }

        /// <summary>
        /// Performs the same lookup as TryPopulateSnapshotList, but writes straight into the combo
        /// box and selects the first entry. Because it touches controls, it can only be called on
        /// the UI thread. The error and count contract is the same.
        /// </summary>
        private string TryPopulateSnapshots(out int numsnapshotsfound)
        {
            try
            {
                XenAPI.Session session = new XenAPI.Session(_host.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]), TokenStore.Decrypt(_host.VMConfig["password"]));

                string virtualmachinename = _host.VMConfig["virtualmachine"];

                XenAPI.XenRef<XenAPI.VM> vm = XenCommon.FindVirtualMachine(virtualmachinename, session);

                if (vm == null)
                {
                    throw new Exception("Unable to find Virtual Machine with name: " + virtualmachinename);
                }
                else
                {
                    List<XenAPI.XenRef<XenAPI.VM>> snapshots = XenAPI.VM.get_snapshots(session, vm);

                    cmbSnapshots.Items.Clear();
                    if (snapshots.Count > 0)
                    {
                        foreach (XenAPI.XenRef<XenAPI.VM> snapshot in snapshots)
                        {
                            string snapshotname = XenAPI.VM.get_name_label(session, snapshot);
                            cmbSnapshots.Items.Add(snapshotname);
                        }
                        cmbSnapshots.SelectedIndex = 0;
                        _snapshotselected = true;
                    }
                    else
                    {
                        cmbSnapshots.Items.Add("No snapshots found.");
                    }

                    numsnapshotsfound = snapshots.Count;
                    return "";
                }
            }
            catch (Exception ex)
            {
                numsnapshotsfound = 0;
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns true only when the power state is Running. Any failure in login, lookup or the
        /// state query is passed on to the caller; DoSnapshot reports it in a message box.
        /// </summary>
        private bool IsVMRunning()
        {
            try
            {
                XenAPI.Session session = new XenAPI.Session(_host.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]), TokenStore.Decrypt(_host.VMConfig["password"]));

                string virtualmachinename = _host.VMConfig["virtualmachine"];

                XenAPI.XenRef<XenAPI.VM> vm = XenCommon.FindVirtualMachine(virtualmachinename, session);

                if (XenAPI.VM.get_power_state(session, vm) != XenAPI.vm_power_state.Running)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Picks an action from the current power state: Suspended resumes, Paused unpauses, and
        /// Halted or unknown starts the VM. Any other state, such as Running, returns false without
        /// acting, and callers report that as an unknown state. The state is queried again for each
        /// branch test, and exceptions from the calls are passed on to the caller.
        /// </summary>
        private bool StartVM()
        {
            try
            {
                XenAPI.Session session = new XenAPI.Session(_host.VMConfig["hostname"], 443);
                session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]), TokenStore.Decrypt(_host.VMConfig["password"]));

                string virtualmachinename = _host.VMConfig["virtualmachine"];

                XenAPI.XenRef<XenAPI.VM> vm = XenCommon.FindVirtualMachine(virtualmachinename, session);

                if (XenAPI.VM.get_power_state(session, vm) == XenAPI.vm_power_state.Suspended)
                {
                    // Resume the VM
                    XenAPI.VM.resume(session, vm, false, true);
                    return true;
                }
                else if (XenAPI.VM.get_power_state(session, vm) == XenAPI.vm_power_state.Paused)
                {
                    // Unpause the VM
                    XenAPI.VM.unpause(session, vm);
                    return true;
                }
                else if (XenAPI.VM.get_power_state(session, vm) == XenAPI.vm_power_state.Halted
                    || XenAPI.VM.get_power_state(session, vm) == XenAPI.vm_power_state.unknown)
                {
                    // Start the VM
                    XenAPI.VM.start(session, vm, false, true);
                    return true;
                }
                else
                {
                    // We don't know how to start this VM reliably
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Blocks only while the list worker is busy. Otherwise it runs Cleanup's modal dialog
        /// before leaving, and the dialog's outcome does not change the return value.
        /// </summary>
        public bool Previous()
        {
            if (bwSnapshotListWorker.IsBusy)
            {
                MessageBox.Show("Snapshots are being retrieved. Please wait for this to complete."
                                        , "Reading snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            Cleanup();

            return true;
        }

        /// <summary>
        /// The checks run in order (list load, snapshot, test workers, selection), so the first
        /// busy operation decides the message. With a selection, the name is saved and a revert
        /// test runs unless it already passed; a test that does not end with OK keeps the user on
        /// this page.
        /// </summary>
        public bool Next()
        {
            if (bwSnapshotListWorker.IsBusy)
            {
                MessageBox.Show("Snapshots are being retrieved. Please wait for this to complete."
                                        , "Reading snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else if (bwSnapshotWorker.IsBusy)
            {
                MessageBox.Show("A snapshot is currently being taken. Please wait for this to complete."
                    , "Snapshot in progress", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else if (bwRevertWorker.IsBusy || bwStartVMWorker.IsBusy)
            {
                MessageBox.Show("This snapshot is currently being tested. Please wait for this to complete."
                    , "Testing in progress", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else if (_snapshotselected)
            {
                // SelectedIndex is valid here because _snapshotselected is set only after an index
                // has been assigned.
                _host.VMConfig["snapshot"] = cmbSnapshots.Items[cmbSnapshots.SelectedIndex].ToString();

                if (_snapshottested == false)
                {
                    if (DoRevertTest() == false)
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                MessageBox.Show("A snapshot must be selected before you can proceed. If this Virtual Machine does not have any snapshots you can take a new snapshot by clicking 'Take Snapshot' or by using the add button."
                    , "Snapshot required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// A plain cast: if ProviderContext holds any other type, this throws InvalidCastException.
        /// </summary>
        private XenServerContext Context
        {
            get
            {
                return (XenServerContext)_host.ProviderContext;
            }
        }

        /// <summary>
        /// Leaves the VM as the state page asks: turned off or suspended, then a snapshot, or reverted.
        /// </summary>
        public void Cleanup()
        {
            string[] labels;
            // Each label is one task row, and the order of the array matches the task indices that
            // Cleanup(IFunctionArgs) passes to SetTaskStatus.
            switch (Context.CleanupState)
            {
                case VMState.PowerOffSnapshot:
                    labels = new[] { "Turning off the VM ...", "Taking a snapshot ..." };
                    break;
                case VMState.SuspendSnapshot:
                    labels = new[] { "Suspending the VM ...", "Taking a snapshot ..." };
                    break;
                case VMState.Revert:
                    labels = new[] { "Reverting the VM ..." };
                    break;
                default:
                    // Any other CleanupState needs no work, so no dialog is shown.
                    return;
            }

            // The task form runs the Cleanup(IFunctionArgs) overload with no argument; its dialog
            // result is not checked.
            using (BriveTor.ASM.Common.Controls.TaskForm f = new BriveTor.ASM.Common.Controls.TaskForm("Performing finalization tasks", labels, Cleanup, null))
            {
                f.ShowDialog(this);
            }
        }

        /// <summary>
        /// Each step sets its task to Working, then to Failed and throws, or moves on. The snapshot
        /// step runs only after the power-off or suspend step returns "". For example, with
        /// PowerOffSnapshot and TryPowerOffVM returning "timeout", task 0 is marked Failed, the
        /// exception carries "timeout", and no snapshot is taken.
        /// </summary>
        private void Cleanup(IFunctionArgs e)
        {
            string error = "";
            if (Context.CleanupState == VMState.PowerOffSnapshot)
            {
                e.SetTaskStatus(0, Status.Working);

                error = XenCommon.TryPowerOffVM(_host);

                if (error != "")
                {
                    e.SetTaskStatus(0, Status.Failed);

                    throw new Exception(error);
                }
                else
                {
                    e.SetTaskStatus(0, Status.Completed);
                    e.SetTaskStatus(1, Status.Working);

                    error = XenCommon.TrySnapshotWithNewName(_host);

                    if (error != "")
                    {
                        e.SetTaskStatus(1, Status.Failed);

                        throw new Exception(error);
                    }
                }
            }
            else if (Context.CleanupState == VMState.SuspendSnapshot)
            {
                e.SetTaskStatus(0, Status.Working);

                error = XenCommon.TrySaveVM(_host);

                if (error != "")
                {
                    e.SetTaskStatus(0, Status.Failed);

                    throw new Exception(error);
                }
                else
                {
                    e.SetTaskStatus(0, Status.Completed);
                    e.SetTaskStatus(1, Status.Working);

                    error = XenCommon.TrySnapshotWithNewName(_host);

                    if (error != "")
                    {
                        e.SetTaskStatus(1, Status.Failed);

                        throw new Exception(error);
                    }
                }
            }
            else if (Context.CleanupState == VMState.Revert)
            {
                e.SetTaskStatus(0, Status.Working);

                error = XenCommon.TryRevertVM(_host);

                if (error != "")
                {
                    e.SetTaskStatus(0, Status.Failed);

                    throw new Exception(error);
                }
                else
                {
                    e.SetTaskStatus(0, Status.Completed);
                }
            }
        }

        public int HelpContext
        {
            // A fixed help topic id returned to the host.
            get { return 16275; }
        }

        public string Title
        {
            get { return "Snapshot selection"; }
        }

        public string SubTitle
        {
            get { return "Select the snapshot to use for this virtual machine"; }
        }

        #endregion

        /// <summary>
        /// Modal name dialog. The name comes back through OnSnapshotNameProvided, which starts the
        /// snapshot worker, so nothing further happens here after ShowDialog returns. A fresh
        /// window and a fresh subscription are created each time.
        /// </summary>
        private void ShowSnapshotWindow()
        {
            NewSnapshotWindow newsnapshotwindow = new NewSnapshotWindow();
            newsnapshotwindow.OnSnapshotNameProvided += new NewSnapshotWindow.SnapshotNameProvided(newsnapshotwindow_OnSnapshotNameProvided);
            newsnapshotwindow.ShowDialog();
        }

        /// <summary>
        /// A snapshot is only offered while the VM is running: first the state is checked, then the
        /// user may choose to start the VM, and only then is the name dialog shown.
        /// </summary>
        private void DoSnapshot()
        {
            bool running;
            try
            {
                running = IsVMRunning();
            }
            catch (Exception ex)
            {
                // A failure to check the state ends the action here without offering to start the
                // VM.
                MessageBox.Show("Unable to check whether the Virtual Machine is running. " + ex.Message
                    , "Unable to snapshot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (running)
            {
                ShowSnapshotWindow();
            }
            else
            {
                if (MessageBox.Show("This Virtual Machine currently is not running. Virtual Machines must be running before snapshots can be taken. Do you wish to attempt to start this Virtual Machine now?"
                    , "Virtual Machine not running", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // StartVM returns once the start, resume or unpause call is issued. False
                    // means the power state was one it does not handle.
                    if (StartVM())
                    {
                        ShowSnapshotWindow();
                    }
                    else
                    {
                        // For some reason we cannot start this VM
                        MessageBox.Show("This Virtual Machine could not be started because it was in an unknown state. Please use Obrotro XenCenter to diagnose the state of this virtual machine."
                            , "Unknown state", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void btnTakesnapshot_Click(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        private void newsnapshotwindow_OnSnapshotNameProvided(string snapshotname)
        {
            // Hide our other controls and show the wait-for-snapshot panel
            if (bwSnapshotWorker.IsBusy)
            {
                // A second request while a snapshot is being taken is refused rather than queued.
                MessageBox.Show("A snapshot is currently being taken. Please wait for this to complete."
                    , "Snapshot in progress", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                lblStatus.Text = "Taking snapshot...";
                pnlNewsnapshot.Visible = false;
                pnlExistingsnapshots.Visible = false;
                pnlWait.Visible = true;

                // SnapshotArgs carries the name into the worker and the error string back out
                // through e.Result.
                SnapshotArgs args = new SnapshotArgs();
                args.snapshotname = snapshotname;

                // Take the snapshot - we separate this into a background thread so that the form will repaint while this
                // potentially quite long operation is occuring
                if (bwSnapshotWorker.IsBusy == false)
                {
                    // The earlier IsBusy check already returned for a busy worker; this second
                    // test guards RunWorkerAsync, which throws if the worker is already running.
                    bwSnapshotWorker.RunWorkerAsync(args);
                }
            }
        }

        private void btnAddSnapshot_Click(object sender, EventArgs e)
        {
            DoSnapshot();
        }

        /// <summary>
        /// Runs on a pool thread and touches only the args object and _host. TryTakeSnapshot
        /// returns "" on success.
        /// </summary>
        private void bwSnapshotWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SnapshotArgs args = (SnapshotArgs)e.Argument;
            string error = XenCommon.TryTakeSnapshot(args.snapshotname, _host);

            args.error = error;
            e.Result = args;
        }

        private void bwSnapshotWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Both paths refresh the list, which brings back the hidden panels. On success the new
        /// name becomes the selected snapshot and is marked untested, so Next will test it. For
        /// example, after taking "Base2", VMConfig["snapshot"] is "Base2", and the list handler
        /// finds "Base2" and selects it.
        /// </summary>
        private void bwSnapshotWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SnapshotArgs args = (SnapshotArgs)e.Result;
            pnlWait.Visible = false;

            if (args.error == "")
            {
                _host.VMConfig["snapshot"] = args.snapshotname;
                _snapshottested = false;
                ShowSnapshots();
            }
            else
            {
                MessageBox.Show("Unable to take the new snapshot. " + args.error
                    , "Unable to snapshot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ShowSnapshots();
            }
        }

        /// <summary>
        /// Hides both panels and shows the wait panel. If the list worker is already running, no
        /// second run starts; the running worker's completion handler restores the panels.
        /// </summary>
        public void ShowSnapshots()
        {
            // Show our wait for snapshots list panel
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            lblStatus.Text = "Retrieving snapshots...";
            pnlExistingsnapshots.Visible = false;
            pnlNewsnapshot.Visible = false;

            // Retrieve the snapshots - we separate this into a background thread so that the form will repaint while this
            // potentially quite long operation is occuring
            if (bwSnapshotListWorker.IsBusy == false)
            {
                bwSnapshotListWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Turns on or off every control of the existing-snapshots panel together; the start
        /// worker's completion handler turns them back on.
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
        /// Only the count and error cross threads, in SnapshotListArgs; the names stay in
        /// _snapshotlist for the completion handler to read.
        /// </summary>
        private void bwSnapshotListWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            int numsnapshotsfound = 0;

            string error = TryPopulateSnapshotList(out numsnapshotsfound);

            SnapshotListArgs snapshotargs = new SnapshotListArgs();
            snapshotargs.numsnapshotsfound = numsnapshotsfound;
            snapshotargs.error = error;
            e.Result = snapshotargs;
        }

        /// <summary>
        /// On error only a message is shown; the wait panel hides, and both panels stay hidden as
        /// ShowSnapshots left them.
        /// </summary>
        private void bwSnapshotListWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pnlWait.Visible = false;
            picWaiticon.Visible = false;
            lblStatus.Visible = false;

            SnapshotListArgs snapshotargs = (SnapshotListArgs)e.Result;

            if (snapshotargs.error != "")
            {
                MessageBox.Show("Unable to retrieve the available snapshots. " + snapshotargs.error
                    , "Unable to retrieve snapshots", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (snapshotargs.numsnapshotsfound > 0)
                {
                    // Cleared while refilling, so the SelectedIndexChanged events raised by
                    // clearing and by selecting index 0 do not write the first item into
                    // VMConfig["snapshot"] before the saved name is searched for.
                    _snapshotselected = false;
                    cmbSnapshots.Items.Clear();
                    foreach (string snapshotname in _snapshotlist)
                    {
                        cmbSnapshots.Items.Add(snapshotname);
                    }
                    // The combo box is Sorted, so index 0 is the first name in sorted order, not
                    // the first snapshot returned by the host.
                    cmbSnapshots.SelectedIndex = 0;
                    _snapshotselected = true;

                    pnlNewsnapshot.Visible = false;
                    pnlExistingsnapshots.Visible = true;
                    // Moves the panel to the top; the designer places it at y 138, below the
                    // new-snapshot panel.
                    pnlExistingsnapshots.Location = new Point(pnlExistingsnapshots.Location.X, 0);

                    // See if this wizard page has been run previously, and if so if there's previously a snapshot selected
                    if (_host.VMConfig.ContainsKey("snapshot") && cmbSnapshots.Items.Count > 0)
                    {
                        string vmsnapshot = _host.VMConfig["snapshot"];

                        // See if this snapshot is in the list
                        int counter = 0;
                        bool snapshotfound = false;
                        foreach (string snapshotname in cmbSnapshots.Items)
                        {
                            // Compares without regard to case, and counter ends at the matching
                            // index. For example, with "BASE" saved and items ["alpha", "base"],
                            // counter is 1. Setting the index then raises SelectedIndexChanged
                            // with the flag true; because "base" != "BASE" in an ordinal
                            // comparison, _snapshottested is cleared and VMConfig becomes "base".
                            if (snapshotname.ToUpper() == vmsnapshot.ToUpper())
                            {
                                snapshotfound = true;
                                break;
                            }
                            counter++;
                        }

                        if (snapshotfound)
                        {
                            cmbSnapshots.SelectedIndex = counter;
                        }
                        else
                        {
                            // A saved name that no longer exists falls back to the first sorted
                            // snapshot.
                            cmbSnapshots.SelectedIndex = 0;
                        }

                        _snapshotselected = true;
                    }
                }
                else
                {
                    // Zero snapshots: only the Take Snapshot panel is shown, moved to the top.
                    pnlNewsnapshot.Visible = true;
                    pnlExistingsnapshots.Visible = false;
                    pnlNewsnapshot.Location = new Point(pnlNewsnapshot.Location.X, 0);
                }
            }
        }

        private void TaskFunction()
        {
        }

        /// <summary>
        /// Saves the current selection and then runs the test dialog; the outcome appears through
        /// lblResult, and the return value is not used.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            if (_snapshotselected)
            {
                _host.VMConfig["snapshot"] = cmbSnapshots.Items[cmbSnapshots.SelectedIndex].ToString();

                DoRevertTest();
            }
            else
            {
                MessageBox.Show("A snapshot must be selected before you can proceed."
                    , "Snapshot required", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Acts only when the flag is true, so refills and placeholder entries are ignored. The
        /// stored name is compared case-sensitively, and any difference clears the tested flag
        /// before the new name is saved.
        /// </summary>
        private void cmbSnapshots_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_snapshotselected)
            {
                // Get the current item and what we think the selected item is
                string selecteditem = cmbSnapshots.Items[cmbSnapshots.SelectedIndex].ToString();
                string lastcheckeditem = "";
                if (_host.VMConfig.ContainsKey("snapshot"))
                {
                    lastcheckeditem = _host.VMConfig["snapshot"];
                }

                // If we've changed the selected item, we need to test again
                if (selecteditem != lastcheckeditem)
                {
                    _snapshottested = false;
                }
                
                _host.VMConfig["snapshot"] = cmbSnapshots.Items[cmbSnapshots.SelectedIndex].ToString();
            }
        }

        /// <summary>
        /// Reverts the VM to the selected snapshot, starts it and (unless not wanted) shows its console; the snapshot
        /// counts as tested when all of that worked.
        /// </summary>
        private bool DoRevertTest()
        {
            TestParams args = new TestParams();
            // The checkbox is read once here. Test uses this copy, so toggling the box while the
            // dialog runs has no effect on it.
            args.skip_console = chkNoConsole.Checked;
            // With the console skipped, the third label is null; Test then never touches task 2.
            string[] labels = { "Reverting the VM ...", "Starting the VM ...", args.skip_console ? null : "Showing the VM console ..." };

            using (BriveTor.ASM.Common.Controls.TaskForm f = new BriveTor.ASM.Common.Controls.TaskForm("Testing access to the virtual machine", labels, Test, args))
            {
                // The snapshot counts as tested only when the dialog returns OK; any other result
                // leaves it untested, and Next then stays on the page.
                _snapshottested = f.ShowDialog(this) == DialogResult.OK;
            }
            // Shows the green "Success" label only after a passing test.
            lblResult.Visible = _snapshottested;
            return _snapshottested;
        }

        /// <summary>
        /// Runs under the task form, with e.Argument set to the TestParams built by DoRevertTest.
        /// Each failure marks its task Failed and throws, so the form does not report success. The
        /// steps are strictly ordered: the VM is started only after a revert returns "", and the
        /// console opens only after the start succeeds and the VM reports Running.
        /// </summary>
        private void Test(IFunctionArgs e)
        {
            e.SetTaskStatus(0, Status.Working);

            string error = "";

            // Revert to the snapshot
            error = XenCommon.TryRevertVM(_host);

            // The argument is read only after the revert, since it is needed only for the console
            // decision.
            TestParams args = (TestParams)e.Argument;

            if (error == "")
            {
                e.SetTaskStatus(0, Status.Completed);

                e.SetTaskStatus(1, Status.Working);
                // False from StartVM becomes an exception; exceptions thrown by StartVM itself
                // pass straight through to the form.
                if (StartVM() == false)
                {
                    error = "The VM was in an unknown power state.";
                    throw new Exception(error);
                }
                e.SetTaskStatus(1, Status.Completed);

                // Launch the VM console
                if (args.skip_console == false)
                {
                    // Connect up the console
                    e.SetTaskStatus(2, Status.Working);

                    // The session and VM reference go into fields because the console window keeps
                    // using them after Test returns.
                    _session = new XenAPI.Session(_host.VMConfig["hostname"], 443);
                    _session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]), TokenStore.Decrypt(_host.VMConfig["password"]));

                    string virtualmachinename = _host.VMConfig["virtualmachine"];

                    _xenvm = XenCommon.FindVirtualMachine(virtualmachinename, _session);

                    if (XenAPI.VM.get_power_state(_session, _xenvm) == XenAPI.vm_power_state.Running)
                    {
                        // Invoke runs the window creation on this control's UI thread, where
                        // WinForms requires windows to be created, instead of on the thread
                        // running Test.
                        Invoke((MethodInvoker)delegate
                        {
                            _vncwindow = new VNCViewWindow();
                            _vncwindow.ConnectConsole(_session, _xenvm);
                        });
                        e.SetTaskStatus(2, Status.Completed);
                    }
                    else
                    {
                        e.SetTaskStatus(2, Status.Failed);

                        throw new Exception("Unable to show the console because the virtual machine is not running.");
                    }
                }
            }
            else
            {
                e.SetTaskStatus(0, Status.Failed);

                throw new Exception(error);
            }
        }

        /// <summary>
        /// Reverts in the background and returns the error string in RevertArgs; the completion
        /// handler chains to the start worker.
        /// </summary>
        private void bwRevertWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RevertArgs args = new RevertArgs();

            // Revert to the snapshot
            args.error = XenCommon.TryRevertVM(_host);

            e.Result = args;
        }

        /// <summary>
        /// On success the page shows the wait panel and starts bwStartVMWorker, so revert and start
        /// run one after the other. Any failure only shows a message.
        /// </summary>
        private void bwRevertWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Check to see if the result was OK so the VM started and didn't have a driver problem
            RevertArgs args = (RevertArgs)e.Result;

            if (args.error != "")
            {
                MessageBox.Show("There was a problem reverting the VM. " + args.error);
            }
            else
            {
                if (chkNoConsole.Checked)
                {
                    lblStatus.Text = "Starting VM...";
                }
                else
                {
                    // The doubled ampersand shows as a single "&", because a Label treats a lone
                    // "&" as a mnemonic marker.
                    lblStatus.Text = "Starting VM && showing console...";
                }
                pnlWait.Visible = true;
                picWaiticon.Visible = true;
                lblStatus.Visible = true;

                // Guards RunWorkerAsync, which throws if this worker is still running.
                if (bwStartVMWorker.IsBusy == false)
                {
                    bwStartVMWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Unlike IsVMRunning, every exception is caught here and returned as text, because an
        /// exception thrown in DoWork would only surface as e.Error in the completion handler.
        /// </summary>
        private void bwStartVMWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            StartVMArgs args = new StartVMArgs();
            args.error = "";

            try
            {
                if (StartVM() == false)
                {
                    args.error = "The VM was in an unknown power state.";
                }
            }
            catch (Exception ex)
            {
                args.error = ex.Message;
            }

            e.Result = args;
        }

        /// <summary>
        /// Runs on the UI thread, so the console window is created here directly, without Invoke. A
        /// successful start marks the snapshot tested even if the console then cannot be shown.
        /// </summary>
        private void bwStartVMWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pnlWait.Visible = false;
            SetSnapshotControlsEnabled(true);

            StartVMArgs args = (StartVMArgs)e.Result;

            if (args.error != "")
            {
                MessageBox.Show("Unable to start the VM. " + args.error);
            }
            else
            {
                _snapshottested = true;

                // Launch the VM console
                if (!chkNoConsole.Checked)
                {
                    // Connect up the console
                    _session = new XenAPI.Session(_host.VMConfig["hostname"], 443);
                    _session.login_with_password(TokenStore.Decrypt(_host.VMConfig["username"]), TokenStore.Decrypt(_host.VMConfig["password"]));

                    string virtualmachinename = _host.VMConfig["virtualmachine"];

                    _xenvm = XenCommon.FindVirtualMachine(virtualmachinename, _session);

                    // The state is checked again, because the start calls can return before the VM
                    // reports Running.
                    if (XenAPI.VM.get_power_state(_session, _xenvm) == XenAPI.vm_power_state.Running)
                    {
                        _vncwindow = new VNCViewWindow();
                        _vncwindow.ConnectConsole(_session, _xenvm);
                    }
                    else
                    {
                        MessageBox.Show("Unable to show the console because the virtual machine is not running.");
                    }
                }
            }
        }

        private void lblhelp1_Click(object sender, EventArgs e)
        {

        }
    }
}
