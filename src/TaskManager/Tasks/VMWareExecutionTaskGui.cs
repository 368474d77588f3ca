/*
 * Hosts a VMware console for one virtual machine and lets a person step through a list of
 * commands, either by hand in manual mode or by leaving an outside driver to run them. Configure
 * stores the settings, VM and provider, and ConnectImpl then picks the server or workstation
 * launcher by the provider's runtime type. That launcher starts the console process plus a
 * BackgroundWorker that watches it until it exits or is cancelled. Other threads drive the action
 * list through EnableActions, TriggerAction and NotifyActionComplete, each of which re-enters on
 * the UI thread with Invoke. Two AutoResetEvents tell outside waiters when an action is triggered
 * or the control mode changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common.WMIWrapper;
using static TaskManager.Tasks.VMExecutionProfile;

namespace TaskManager.Tasks
{
    /// <summary>
    /// The console process handle _vm_console is the state that decides whether the control counts
    /// as connected, and both the UI thread and the monitor worker read and clear it.
    /// </summary>
    public class VMWareExecutionTaskGui : UserControl, IVMExecutionTaskGuiInternal, IVMExecutionTaskGui
    {
        /// <summary>
        /// Windows Installer call that writes an installed component's key path into the buffer and
        /// returns an install-state code. pathLength goes in as the buffer capacity in characters
        /// and may be updated by the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("msi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern UInt32 MsiLocateComponent(string component,				// component ID
				StringBuilder path, ref int pathLength);

        /// <summary>
        /// Its runtime type, server or workstation, decides which launcher ConnectImpl uses.
        /// </summary>
        IVirtualMachineProvider _provider;

        string _vm_name;
        IVirtualMachine _vm;
        VMExecutionTask.Config _cfg;
        /// <summary>
        /// Non-null means a console is running. The connect methods set it, and monitor_process
        /// clears it when the process exits or is cancelled.
        /// </summary>
        System.Diagnostics.Process _vm_console;
        /// <summary>
        /// Set by EnableVMRC; Connect does nothing until it is true.
        /// </summary>
        bool _vmrc_enabled;
        IRemoteAdminTransport transport;
        IRemoteAdmin2 vm_admin;
        /// <summary>
        /// Signalled by TriggerAction. Being auto-reset, each Set releases one waiter, which can
        /// then read LastTriggeredAction.
        /// </summary>
        AutoResetEvent _action_triggered_event;
        /// <summary>
        /// Signalled on every assignment to ManualControl.
        /// </summary>
        AutoResetEvent _manual_auto_change_event;
        Command _last_triggered_action;
        bool _manual_control;
        /// <summary>
        /// Set by EnableDebuggingGui; once set, ConnectImpl also shows the RemoteAdmin button.
        /// </summary>
        bool _debugging;

        /// <summary>
        /// Both events start unsignalled, and the ParentChanged hook sizes the host as soon as the
        /// control is placed in a parent.
        /// </summary>
        public VMWareExecutionTaskGui()
        {
            InitializeComponent();
            _action_triggered_event = new AutoResetEvent(false);
            _manual_auto_change_event = new AutoResetEvent(false);

            ParentChanged += new EventHandler(VMWareExecutionTaskGui_ParentChanged);
        }
        /// <summary>
        /// Only stores references and does not connect. It clears the last triggered action so a
        /// reused control does not report a stale command.
        /// </summary>
        public void Configure(VMExecutionTask.Config cfg, string VMName, IVirtualMachine vm, IVirtualMachineProvider provider)
        {
            _last_triggered_action = null;
            Config = cfg;
            this._vm_name = VMName;
            this._vm = vm;
            this._provider = provider;
        }

        VMExecutionTask.Config Config
        {
            set { _cfg = value; }
        }

        /// <summary>
        /// Cancellation is cooperative: monitor_process sees CancellationPending within its 500 ms
        /// poll, closes or kills the console and clears _vm_console. This loop polls at most 40
        /// times at 500 ms, so it waits about 20 seconds at most before hiding the controls. That
        /// covers the worker's own 10 second close wait.
        /// </summary>
        public void Disconnect()
        {
            if (_vm_console != null)
            {
                if (backgroundWorker1.IsBusy)
                {
                    backgroundWorker1.CancelAsync();
                }
                //Wait for the monitor to stop and set the _vm_console to null;
                int count = 0;
                while (_vm_console != null && count++ < 40)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }

            // Runs whether or not a console existed, so calling Disconnect while unconnected still
            // resets the controls.
            SetDisconnectedControls();
        }

        /// <summary>
        /// Hides every child except the one whose Name is "btnConnect", matched by string. It
        /// re-invokes itself on the UI thread because monitor_process calls it from the worker
        /// thread.
        /// </summary>
        void SetDisconnectedControls()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)SetDisconnectedControls);
                return;
            }

            foreach (System.Windows.Forms.Control c in Controls)
            {
                if (c.Name != "btnConnect")
                {
                    c.Visible = false;
                }
            }
            btnConnect.Text = "Connect";
        }

        /// <summary>
        /// Connects at once only when the control is created and visible; otherwise only the flag
        /// is recorded. Errors are shown in a message box instead of being thrown to the caller.
        /// </summary>
        public void EnableVMRC()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)EnableVMRC);
                return;
            }

            _vmrc_enabled = true;

            if (Created && Visible)
            {
                try
                {
                    ConnectImpl();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Acts only while a console is running. Disconnect leaves the connect button as the single
        /// visible control, and this then hides that too; _vmrc_enabled stays set.
        /// </summary>
        public void DisableVMRC()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)DisableVMRC);
                return;
            }

            if (_vm_console != null)
            {
                Disconnect();
                btnConnect.Visible = false;
            }
        }

        /// <summary>
        /// Runs ConnectImpl only when VMRC is enabled and a console already exists. The launchers
        /// then skip starting a process and only reapply the parent layout and the visible
        /// controls.
        /// </summary>
        public void Connect()
        {
            if (_vmrc_enabled)
            {
                if (_vm_console != null)
                {
                    try
                    {
                        ConnectImpl();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the connection: while a console runs, this button reads Disconnect and stops it.
        /// </summary>
        void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if (_vm_console != null)
                {
                    Disconnect();
                }
                else
                {
                    ConnectImpl();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The two type checks are independent. A provider matching neither throws before any
        /// control changes. The controls are revealed only after a launcher has returned without
        /// throwing.
        /// </summary>
        void ConnectImpl()
        {
            bool unknown_provider = true;

            BriveTor.ASM.Common.VMWrapper.VMWareVM.VMWareServer vm_svr = _provider as BriveTor.ASM.Common.VMWrapper.VMWareVM.VMWareServer;
            if (vm_svr != null)
            {
                ConnectToServer();
                unknown_provider = false;
            }

            BriveTor.ASM.Common.VMWrapper.VMWareVM.VMWareWorkstation vm_ws = _provider as BriveTor.ASM.Common.VMWrapper.VMWareVM.VMWareWorkstation;
            if (vm_ws != null)
            {
                ConnectToWorkstation();
                unknown_provider = false;
            }

            if (unknown_provider)
                throw new System.ApplicationException("Unknown provider type");

            // The RemoteAdmin button needs both debugging mode and a successful connect;
            // EnableDebuggingGui covers the other order.
            if (_debugging)
                btnRemoteAdmin.Visible = true;
            
            btnConnect.Text = "Disconnect";

            //Expose manual controls
            btnConnect.Visible = true;
            btnPerform.Visible = true;
            cboAction.Visible = true;
            btnControlMode.Visible = true;
            label2.Visible = true;
            lblAction.Visible = true;
        }

        /// <summary>
        /// Finds the workstation executable through its installer component code, accepting only
        /// the local or run-from-source states. Any other state throws before a process is created,
        /// and the VM's configuration file path is passed as the single quoted argument.
        /// </summary>
        void ConnectToWorkstation()
        {
            String path;

            int length = 1024;
            StringBuilder pathBuf = new System.Text.StringBuilder(length);
            uint cr = MsiLocateComponent("{C7FEDFD4-4A7B-4777-B28A-C7406A14A7B8}", pathBuf, ref length);
            if (cr != (UInt32)MsiLocateComponentRetVal.INSTALLSTATE_LOCAL &&
                cr != (UInt32)MsiLocateComponentRetVal.INSTALLSTATE_SOURCE)
            {
                throw new System.ApplicationException("Cannot locate vmware.exe from its Windows Installer component code.");
            }

            path = pathBuf.ToString();
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            try
            {
                // Reuses a running console instead of starting a second one when connect is
                // repeated.
                if (_vm_console == null)
                {
                    process.StartInfo.FileName = path;
                    process.StartInfo.Arguments = "\"" + _vm.ConfigFilePath + "\"";
                    process.Start();
                    _vm_console = process;

                    // A fresh worker is created per launch, so monitor_process is the only DoWork
                    // handler on the instance that Disconnect later cancels.
                    backgroundWorker1 = new BackgroundWorker();
                    backgroundWorker1.WorkerSupportsCancellation = true;
                    backgroundWorker1.DoWork += new DoWorkEventHandler(monitor_process);
                    backgroundWorker1.RunWorkerAsync();
                }

                // Same fixed layout as VMWareExecutionTaskGui_ParentChanged: the host becomes 750
                // by 67 at its origin.
                if (Parent != null)
                {
                    Parent.Width = 750;
                    Parent.Height = 67;
                    Parent.Location = new System.Drawing.Point(0, 0);
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the full command line so the caller's message box shows what was
                // run.
                throw new System.ApplicationException(
                    "Failed to start the command: " + process.StartInfo.FileName + " " + process.StartInfo.Arguments +
                    System.Environment.NewLine + "due to error: " + ex.Message);
            }
        }

        /// <summary>
        /// Finds the remote console executable and points it at the configured server. Example:
        /// VMServer srv, VSPort 902, VSAdminUsername admin and password a"b give -h srv:902 -u
        /// admin -p "a""b" followed by the quoted config path. The password is wrapped in quotes
        /// with each inner quote doubled.
        /// </summary>
        void ConnectToServer()
        {
            String path;

            int length = 1024;
            StringBuilder pathBuf = new System.Text.StringBuilder(length);
            uint cr = MsiLocateComponent("{56EF5099-385D-467A-BCB4-98B6E181E1BE}", pathBuf, ref length);
            if (cr != (UInt32)MsiLocateComponentRetVal.INSTALLSTATE_LOCAL &&
                cr != (UInt32)MsiLocateComponentRetVal.INSTALLSTATE_SOURCE)
            {
                throw new System.ApplicationException("Cannot locate vmware-vmrc.exe from its Windows Installer component code. Please browse to the vmware server from this machine using Internet Explorer and install the console plugin.");
            }

            path = pathBuf.ToString();
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            try
            {
                if (_vm_console == null)
                {
                    process.StartInfo.FileName = path;
                    process.StartInfo.Arguments = String.Format("-h {0}:{4} -u {1} -p {2} \"{3}\"",
                        _cfg.VMServer, _cfg.VSAdminUsername, "\"" + _cfg.VSAdminPassword.Replace("\"", "\"\"") + "\"", _vm.ConfigFilePath, _cfg.VSPort);
                    process.Start();
                    _vm_console = process;

                    backgroundWorker1 = new BackgroundWorker();
                    backgroundWorker1.WorkerSupportsCancellation = true;
                    backgroundWorker1.DoWork += new DoWorkEventHandler(monitor_process);
                    backgroundWorker1.RunWorkerAsync();
                }

                if (Parent != null)
                {
                    Parent.Width = 750;
                    Parent.Height = 67;
                    Parent.Location = new System.Drawing.Point(0, 0);
                }
            }
            catch (Exception ex)
            {
                // Unlike the workstation launcher, this message lists only the executable and not
                // its arguments.
                throw new System.ApplicationException(
                    "Failed to start the command: " + process.StartInfo.FileName +
                    System.Environment.NewLine + "due to error: " + ex.Message);
            }
        }

        void ConnectImpl(BriveTor.ASM.Common.VMWrapper.VMWareVM.VMWareWorkstation _provider)
        {
            String path;

            int length = 1024;
            StringBuilder pathBuf = new System.Text.StringBuilder(length);
            uint cr = MsiLocateComponent("{C7FEDFD4-4A7B-4777-B28A-C7406A14A7B8}", pathBuf, ref length);
            if (cr != (UInt32)MsiLocateComponentRetVal.INSTALLSTATE_LOCAL &&
                cr != (UInt32)MsiLocateComponentRetVal.INSTALLSTATE_SOURCE)
            {
                throw new System.ApplicationException("Cannot locate vmware.exe from its Windows Installer component code.");
            }

            path = pathBuf.ToString();
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            try
            {
                if (_vm_console == null)
                {
                    process.StartInfo.FileName = path;
                    process.StartInfo.Arguments = String.Format("-X \"{0}\"",
                        _vm.ConfigFilePath);
                    process.Start();
                    _vm_console = process;

                    backgroundWorker1 = new BackgroundWorker();
                    backgroundWorker1.WorkerSupportsCancellation = true;
                    backgroundWorker1.DoWork += new DoWorkEventHandler(monitor_process);
                    backgroundWorker1.RunWorkerAsync();
                }

                if (Parent != null)
                {
                    Parent.Width = 750;
                    Parent.Height = 67;
                    Parent.Location = new System.Drawing.Point(0, 0);
                }
            }
            catch (Exception ex)
            {
                throw new System.ApplicationException(
                    "Failed to start the command: " + process.StartInfo.FileName + " " + process.StartInfo.Arguments +
                    System.Environment.NewLine + "due to error: " + ex.Message);
            }
        }

        /// <summary>
        /// Forces the host container to 750 by 67 at its origin. It also runs from VisibleChanged
        /// with null arguments, which it does not read.
        /// </summary>
        void VMWareExecutionTaskGui_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                Parent.Width = 750;
                Parent.Height = 67;
                Parent.Location = new System.Drawing.Point(0, 0);
            }
        }

        /// <summary>
        /// Runs on the worker thread and polls the console every 500 ms. If the console exits by
        /// itself, it clears the handle and resets the controls through SetDisconnectedControls. On
        /// cancellation it asks the window to close, waits up to 10 seconds, kills the process if
        /// needed, disposes it and clears the handle so Disconnect's wait loop can end.
        /// </summary>
        void monitor_process(object sender, DoWorkEventArgs e)
        {
            while (!backgroundWorker1.CancellationPending)
            {
                bool exited = _vm_console.WaitForExit(500);
                if (exited)
                {
                    _vm_console = null;
                    SetDisconnectedControls();
                    // Returns so the cancellation steps below never run on the handle just
                    // cleared.
                    return;
                }
            }

            //cancelling
            try
            {
                _vm_console.CloseMainWindow();
            }
            catch
            {
                //.CloseMainWindow can fail with an access denied if the process has already exited.
            }

            // Failures here, such as the process having already gone, are swallowed so the handle
            // is still cleared below.
            try
            {
                if (!_vm_console.WaitForExit(10000))
                {
                    _vm_console.Kill();
                }

                _vm_console.Dispose(); 
            }
            catch
            {
            }

            _vm_console = null;
        }

        /// <summary>
        /// Builds the transport chosen by RemoteAdminComms, either a named pipe with its own
        /// credentials or TCP on the configured port, and wraps it in a RemoteAdminClient. The
        /// command box and Launch button are shown only on success. Any failure, including an
        /// unexpected enum value, ends in a message box.
        /// </summary>
        void btnRemoteAdmin_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_cfg.RemoteAdminComms)
                {
                    case VMExecutionTask.Config.RemoteAdminCommsEnum.Pipe:
                        transport = new NamedPipeTransport(_cfg.VMMachineName, _cfg.PipeUsername, _cfg.PipePassword);
                        break;

                    case VMExecutionTask.Config.RemoteAdminCommsEnum.TCP:
                        // The callback given to the transport just returns.
                        TCPTransport.CancelCallback cancel_cb = delegate() { return; };
                        transport = new TCPTransport(_cfg.VMMachineName, _cfg.RemoteAdminTcpPort, cancel_cb);
                        break;

                    default:
                        throw new System.ApplicationException("Unexpected RemoteAdminCommsEnum value");
                }

                vm_admin = new RemoteAdminClient(transport);
                txtCommandLine.Visible = true;
                btnLaunch.Visible = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(String.Format("Failed to create the Remote Admin DCOM object on machine name {0} due to error:\r\n{1}", _cfg.VMMachineName, ex.Message));
            }
        }

        /// <summary>
        /// Starts the typed command line in a new job on the remote machine with a normal window.
        /// COM failures show their error code in hex; other failures show the exception type and
        /// message.
        /// </summary>
        void btnLaunch_Click(object sender, EventArgs e)
        {
            if (vm_admin == null)
            {
                MessageBox.Show("The Remote Admin DCOM object has not been connected");
                return;
            }
            if (string.IsNullOrEmpty(txtCommandLine.Text))
            {
                MessageBox.Show("You must enter a command line to execute in the text box.");
                return;
            }

            IProcessMonitor _p = null;
            try
            {
                _p = vm_admin.CreateProcessInNewJob(txtCommandLine.Text, ShowWindowFlags.SW_SHOWNORMAL, null, false);
            }
            catch (System.Runtime.InteropServices.COMException COMex)
            {
                MessageBox.Show(String.Format("Failed to launch the remote command:\r\n{0}\r\ndue to error {1}", txtCommandLine.Text, COMex.ErrorCode.ToString("x")));
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Failed to launch the remote command:\r\n{0}\r\ndue to error {1}: {2}", txtCommandLine.Text, ex.GetType().Name, ex.Message));
            }
            finally
            {
                // The returned monitor is disposed straight away when it is IDisposable; nothing
                // here waits on the started process.
                if (_p != null)
                {
                    IDisposable dis = _p as IDisposable;
                    if (dis != null)
                        dis.Dispose();
                }
            }
        }

        /// <summary>
        /// Settable, so outside code can hand in event objects it already waits on.
        /// </summary>
        public AutoResetEvent ActionTriggeredEvent 
        {
            get { return _action_triggered_event; }
            set { _action_triggered_event = value; }
        }
        public AutoResetEvent ManualAutoChangeEvent 
        {
            get { return _manual_auto_change_event; }
            set { _manual_auto_change_event = value; }
        }

        /// <summary>
        /// Read after ActionTriggeredEvent fires; it is null from Configure until the first
        /// trigger.
        /// </summary>
        public Command LastTriggeredAction
        {
            get { return _last_triggered_action; }
        }

        /// <summary>
        /// The setter signals ManualAutoChangeEvent on every assignment, even when the value is
        /// unchanged. Manual mode enables Perform and the action list, and auto mode disables them.
        /// The mode button is labelled with the mode a click would switch to.
        /// </summary>
        public bool ManualControl
        {
            get
            {
                return _manual_control;
            }
            private set
            {
                _manual_control = value;
                if (ManualAutoChangeEvent != null)
                    ManualAutoChangeEvent.Set();

                if (btnControlMode != null)
                {
                    btnControlMode.Text = (value ? "Auto" : "Manual");
                    btnPerform.Enabled = value;
                    cboAction.Enabled = value;
                }
            }
        }
        public void SetManualControl(bool value)
        {
            if (value)
                SetManualControl();
            else
                SetAutomaticControl();
        }
        /// <summary>
        /// Re-enters on the UI thread because the ManualControl setter touches controls;
        /// SetAutomaticControl works the same way.
        /// </summary>
        public void SetManualControl()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)SetManualControl);
                return;
            }
            ManualControl = true;
        }
        public void SetAutomaticControl()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)SetAutomaticControl);
                return;
            }
            ManualControl = false;
        }
        /// <summary>
        /// Turns on manual mode as well as debugging. The RemoteAdmin button appears now only if a
        /// console is already running; otherwise ConnectImpl shows it later.
        /// </summary>
        public void EnableDebuggingGui()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)EnableDebuggingGui);
                return;
            }
            ManualControl = true;
            _debugging = true;
            if (_vm_console != null)
                btnRemoteAdmin.Visible = true;

            lblState.Visible = true;
            lblStateValue.Visible = true;
        }

        private delegate void EnableActionsDelegate(List<Command> actions);
        /// <summary>
        /// Replaces the list with the non-null commands in their given order and selects the first.
        /// Example: [a, null, b] gives items a and b with a selected. In manual mode Perform and
        /// the list are enabled only if at least one item was added.
        /// </summary>
        public void EnableActions(List<Command> actions)
        {
            if (InvokeRequired)
            {
                Invoke(new EnableActionsDelegate(EnableActions), new object[] { actions });
                return;
            }

            cboAction.Items.Clear();
            foreach (Command action in actions)
            {
                if (action != null)
                    cboAction.Items.Add(action);
            }

            if (actions.Count != 0)
            {
                cboAction.SelectedItem = cboAction.Items[0];
            }

            if (ManualControl)
            {
                btnPerform.Enabled = cboAction.Items.Count != 0;
                cboAction.Enabled = btnPerform.Enabled;
            }
        }

        private delegate void TriggerActionDelegate(Command action);
        /// <summary>
        /// Records the action and shows its name, then signals the waiting side. It locks the
        /// manual controls until NotifyActionComplete re-enables them. action must not be null,
        /// since its Name is read.
        /// </summary>
        public void TriggerAction(Command action)
        {
            if (InvokeRequired)
            {
                Invoke(new TriggerActionDelegate(TriggerAction), new object[] { action });
                return;
            }

            _last_triggered_action = action;
            btnPerform.Enabled = false;
            cboAction.Enabled = false;
            lblAction.Text = "Performing: " + action.Name;
            ActionTriggeredEvent.Set();
        }

        /// <summary>
        /// Triggers the selected item only in manual mode; with no selection (index -1) nothing
        /// happens.
        /// </summary>
        private void btnPerform_Click(object sender, EventArgs e)
        {
            if (!ManualControl)
            {
                ManualControl = false;
                return;
            }
            if (cboAction.SelectedIndex != -1)
            {
                TriggerAction((Command)cboAction.Items[cboAction.SelectedIndex]);
            }
        }

        /// <summary>
        /// Flips between manual and automatic mode through the thread-safe setters.
        /// </summary>
        private void btnControlMode_Click(object sender, EventArgs e)
        {
            SetManualControl(!ManualControl);
        }

        private delegate Command NotifyActionCompleteDelegate(Command action);
        /// <summary>
        /// Moves the selection past the finished action and returns the next command. It returns
        /// null when the action is the last item or is not in the list, comparing by reference.
        /// Example: with items a, b, c, action b selects and returns c, while action c returns null
        /// and leaves the selection. Called from another thread, Invoke hands the UI-thread result
        /// back.
        /// </summary>
        public Command NotifyActionComplete(Command action)
        {
            //Set appropriate action for drop down
            if (InvokeRequired)
            {
                return (Command)Invoke(new NotifyActionCompleteDelegate(NotifyActionComplete), new object[] { action });
            }

            Command ret = null;
            for (int i = 0; i < cboAction.Items.Count; i++)
            {
                if (((Command)cboAction.Items[i]) == action && i != (cboAction.Items.Count - 1))
                {
                    cboAction.SelectedItem = cboAction.Items[i + 1];
                    ret = (Command)cboAction.Items[i + 1];
                    break;
                }
            }
            // The status label is cleared, and the manual controls re-enabled, whether or not a
            // next action was found.
            lblAction.Text = "";

            //Allow the GUI to progress through the actions;
            if (ManualControl)
            {
                btnPerform.Enabled = true;
                cboAction.Enabled = true;
            }

            return ret;
        }

        /// <summary>
        /// Reapplies the fixed host layout whenever visibility changes.
        /// </summary>
        private void VMWareExecutionTaskGui_VisibleChanged(object sender, EventArgs e)
        {
            VMWareExecutionTaskGui_ParentChanged(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starting state: the connect button, the state labels, the RemoteAdmin button, the
        /// command box and Launch are hidden. Perform, the action list, the mode button and the two
        /// action labels start visible. The mode button has no text until ManualControl is first
        /// assigned.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.lblStateValue = new System.Windows.Forms.Label();
            this.btnRemoteAdmin = new System.Windows.Forms.Button();
            this.txtCommandLine = new System.Windows.Forms.TextBox();
            this.btnLaunch = new System.Windows.Forms.Button();
            this.btnPerform = new System.Windows.Forms.Button();
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.btnControlMode = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAction = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(3, 4);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 1;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Visible = false;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(3, 37);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(38, 13);
            this.lblState.TabIndex = 2;
            this.lblState.Text = "State: ";
            this.lblState.Visible = false;
            // 
            // lblStateValue
            // 
            this.lblStateValue.AutoSize = true;
            this.lblStateValue.Location = new System.Drawing.Point(47, 37);
            this.lblStateValue.Name = "lblStateValue";
            this.lblStateValue.Size = new System.Drawing.Size(0, 13);
            this.lblStateValue.TabIndex = 3;
            this.lblStateValue.Visible = false;
            // 
            // btnRemoteAdmin
            // 
            this.btnRemoteAdmin.Location = new System.Drawing.Point(218, 32);
            this.btnRemoteAdmin.Name = "btnRemoteAdmin";
            this.btnRemoteAdmin.Size = new System.Drawing.Size(102, 23);
            this.btnRemoteAdmin.TabIndex = 4;
            this.btnRemoteAdmin.Text = "RemoteAdmin";
            this.btnRemoteAdmin.UseVisualStyleBackColor = true;
            this.btnRemoteAdmin.Visible = false;
            this.btnRemoteAdmin.Click += new System.EventHandler(this.btnRemoteAdmin_Click);
            // 
            // txtCommandLine
            // 
            this.txtCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommandLine.Location = new System.Drawing.Point(326, 34);
            this.txtCommandLine.Name = "txtCommandLine";
            this.txtCommandLine.Size = new System.Drawing.Size(448, 20);
            this.txtCommandLine.TabIndex = 5;
            this.txtCommandLine.Visible = false;
            // 
            // btnLaunch
            // 
            this.btnLaunch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLaunch.Location = new System.Drawing.Point(780, 32);
            this.btnLaunch.Name = "btnLaunch";
            this.btnLaunch.Size = new System.Drawing.Size(75, 23);
            this.btnLaunch.TabIndex = 6;
            this.btnLaunch.Text = "Launch";
            this.btnLaunch.UseVisualStyleBackColor = true;
            this.btnLaunch.Visible = false;
            this.btnLaunch.Click += new System.EventHandler(this.btnLaunch_Click);
            // 
            // btnPerform
            // 
            this.btnPerform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPerform.Location = new System.Drawing.Point(780, 4);
            this.btnPerform.Name = "btnPerform";
            this.btnPerform.Size = new System.Drawing.Size(75, 23);
            this.btnPerform.TabIndex = 10;
            this.btnPerform.Text = "Perform";
            this.btnPerform.UseVisualStyleBackColor = true;
            this.btnPerform.Click += new System.EventHandler(this.btnPerform_Click);
            // 
            // cboAction
            // 
            this.cboAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Location = new System.Drawing.Point(582, 5);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(192, 21);
            this.cboAction.TabIndex = 11;
            // 
            // btnControlMode
            // 
            this.btnControlMode.Location = new System.Drawing.Point(242, 3);
            this.btnControlMode.Name = "btnControlMode";
            this.btnControlMode.Size = new System.Drawing.Size(75, 23);
            this.btnControlMode.TabIndex = 12;
            this.btnControlMode.UseVisualStyleBackColor = true;
            this.btnControlMode.Click += new System.EventHandler(this.btnControlMode_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(101, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Change control mode to";
            // 
            // lblAction
            // 
            this.lblAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAction.Location = new System.Drawing.Point(323, 9);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(253, 13);
            this.lblAction.TabIndex = 14;
            this.lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VMWareExecutionTaskGui
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnControlMode);
            this.Controls.Add(this.cboAction);
            this.Controls.Add(this.btnPerform);
            this.Controls.Add(this.btnLaunch);
            this.Controls.Add(this.txtCommandLine);
            this.Controls.Add(this.btnRemoteAdmin);
            this.Controls.Add(this.lblStateValue);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnConnect);
            this.Name = "VMWareExecutionTaskGui";
            this.Size = new System.Drawing.Size(876, 67);
            this.VisibleChanged += new System.EventHandler(this.VMWareExecutionTaskGui_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblStateValue;
        private System.Windows.Forms.Button btnRemoteAdmin;
        private System.Windows.Forms.TextBox txtCommandLine;
        private System.Windows.Forms.Button btnLaunch;
        private System.Windows.Forms.Button btnPerform;
        private System.Windows.Forms.ComboBox cboAction;
        private System.Windows.Forms.Button btnControlMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAction;
        /// <summary>
        /// Replaced by a new instance on each console launch; Disconnect and monitor_process use
        /// whichever instance is current.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
