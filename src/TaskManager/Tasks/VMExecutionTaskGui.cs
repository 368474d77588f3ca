/*
 * Hosts a VMRC ActiveX console for one virtual machine, together with a small panel for stepping
 * through profile commands either by hand or automatically. Configure must run first, because
 * ConnectImpl reads the server, port, name and display size from the stored config and VM. Worker
 * threads drive the control through its public methods, and each of these re-invokes itself on the
 * UI thread when needed. Workers learn about user choices through two AutoResetEvents:
 * ActionTriggeredEvent is set when a command is triggered, which is then read through
 * LastTriggeredAction, and ManualAutoChangeEvent is set on every mode change. NotifyActionComplete
 * closes each cycle by re-enabling the controls and returning the next command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using AxVMRCClientControlLib;
using VMRCClientControlLib;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.ASM.Common.VMWrapper;


namespace TaskManager.Tasks
{
    /// <summary>
    /// A user control which controls the GUI portion of the VMExecutionTask
    /// </summary>
    internal class VMExecutionTaskGui : UserControl, IVMExecutionTaskGuiInternal, IVMExecutionTaskGui
    {
        private string _vm_name;

        private IVirtualMachine _vm;
        private VMExecutionTask.Config _cfg;
        private bool _hide_profile_controls;
        /// <summary>
        /// Only EnableVMRC sets this flag, and Connect does nothing until it is true.
        /// </summary>
        private bool _vmrc_enabled = false;

        private RemoteAdmin2 vm_admin;
        /// <summary>
        /// Both events are created unsignalled in the constructor but can be replaced through the
        /// property setters, so a caller can hand the control events that it also waits on.
        /// </summary>
        private AutoResetEvent _action_triggered_event;
        private AutoResetEvent _manual_auto_change_event;
        private VMExecutionProfile.Command _last_triggered_action = null;

        private bool _manual_control = false;
        private bool _debugging = false;

        private IContainer components = null;
        private AxVMRCClientControl VMRC;
        private Button btnConnect;
        private Label lblState;
        private Label lblStateValue;
        private Button btnRemoteAdmin;
        private TextBox txtCommandLine;
        private Button btnLaunch;
        private Panel panel1;
        private Label label1;
        private Button btnPerform;
        private ComboBox cboAction;
        private Button btnControlMode;
        private Label label2;
        private Label lblAction;

        public VMExecutionTaskGui()
        {
            this.InitializeComponent();
            _action_triggered_event = new AutoResetEvent(false);
            _manual_auto_change_event = new AutoResetEvent(false);
        }

        public void Configure(VMExecutionTask.Config cfg, string VMName, IVirtualMachine vm, IVirtualMachineProvider provider) 
        {
            Configure(cfg, VMName, vm, false);
        }

        /// <summary>
        /// Clears the last triggered action. When hide_profile_controls is true, it hides the mode,
        /// perform and action controls, and ConnectImpl checks the same flag so they stay hidden
        /// after connecting.
        /// </summary>
        public void Configure(VMExecutionTask.Config cfg, string VMName, IVirtualMachine vm, bool hide_profile_controls)
        {
            _last_triggered_action = null;
            this.Config = cfg;
            _vm_name = VMName;
            _vm = vm;
            _hide_profile_controls = hide_profile_controls;

            if (hide_profile_controls)
            {
                btnControlMode.Visible = false;
                btnPerform.Visible = false;
                cboAction.Visible = false;
                label2.Visible = false;
                lblAction.Visible = false;
            }
        }

        private VMExecutionTask.Config Config { set { _cfg = value; } }


        /// <summary>
        /// Hides every direct child except btnConnect, including panel1 and therefore the console
        /// inside it. The controls are kept, so ConnectImpl can show them all again.
        /// </summary>
        public void Disconnect()
        {
            VMRC.Disconnect();

            foreach (Control c in this.Controls)
            {
                if (c.Name != "btnConnect") c.Visible = false;
            }
        }


        public void EnableVMRC()
        {
            // Invoke blocks the calling thread until this method has run again on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(EnableVMRC));
                return;
            }
                      
            _vmrc_enabled = true;
            
            // If the control is not yet created or shown, only the flag is set, and a later
            // Connect call does the connecting.
            if (this.Created && this.Visible)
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


        public void DisableVMRC()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(DisableVMRC));
                return;
            }

            // Kill the VMRC client here if started
            if (VMRC != null)
            {
                this.Disconnect();
                btnConnect.Visible = false;
                VMRC.Visible = false;
                this.Controls.Remove(VMRC);
                VMRC.Dispose();
                // Once VMRC is null, later Connect calls do nothing.
                VMRC = null;
            }
        }
       
        public void Connect()
        {
            // Connects only when enabled, when the console still exists and when it is hidden, so
            // calls made while the console is shown do nothing.
            if (_vmrc_enabled && VMRC != null && VMRC.Visible == false)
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

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // The button toggles on the console's visibility: a shown console is disconnected
                // and the button is relabelled, otherwise a connection is made.
                if (VMRC.Visible)
                {
                    this.Disconnect();
                    VMRC.Visible = false;
                    btnConnect.Text = "Connect";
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

        private void ConnectImpl()
        {
            VMRC.ServerAddress = _cfg.VMServer;
            VMRC.ServerDisplayName = _vm_name;
            // The connecting handler is attached on each connect and removes itself once the state
            // reaches connected.
            VMRC.OnStateChanged += VMRC_OnConnectingStatus;
            VMRC.ServerPort = _cfg.VSPort;
            VMRC.Connect();

            if (_debugging) btnRemoteAdmin.Visible = true;

            panel1.Visible = true;
            VMRC.Visible = true;
            label1.Visible = false;
            btnConnect.Text = "Disconnect";
            btnConnect.Visible = true;
            btnPerform.Visible = !_hide_profile_controls;
            cboAction.Visible = !_hide_profile_controls;
            btnControlMode.Visible = !_hide_profile_controls;
            label2.Visible = !_hide_profile_controls;
            lblAction.Visible = !_hide_profile_controls;
        }

        private void VMRC_OnConnectingStatus(object sender, _IVMRCClientControlEvents_OnStateChangedEvent e)
        {
            lblStateValue.Text = e.state.ToString();
            // Only the connected state is acted on, while every state is still shown in
            // lblStateValue.
            switch (e.state)
            {
                case VMRCState.VMRC_STATE_CONNECTED:
                    {
                        // The handler is swapped so that later state changes only update the
                        // label. The console is then sized to the VM display, and panel1 scrolls
                        // if that size is larger than the panel.
                        _IVMRCClientControlEvents_OnStateChangedEventHandler ev = this.VMRC_OnConnectingStatus;
                        VMRC.OnStateChanged -= ev;
                        VMRC.OnStateChanged += VMRC_OnAfterConnectedStatus;
                        VMRC.Size = new System.Drawing.Size(_vm.DisplayWidth, _vm.DisplayHeight);
                        VMRC.Visible = true;
                        break;
                    }
            }
        }

        private void VMRC_OnAfterConnectedStatus(object sender, _IVMRCClientControlEvents_OnStateChangedEvent e)
        {
            lblStateValue.Text = e.state.ToString();
        }

        private void btnRemoteAdmin_Click(object sender, EventArgs e)
        {
            try
            {
                // Only reachable in debugging mode, because btnRemoteAdmin is shown only then. On
                // success the command line box and the Launch button appear.
                vm_admin = new RemoteAdmin2(_cfg.VMMachineName);
                txtCommandLine.Visible = true;
                btnLaunch.Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Failed to create the Remote Admin DCOM object on machine name {0} due to error:\r\n{1}", _cfg.VMMachineName, ex.Message));
            }
 
        }

        private void btnLaunch_Click(object sender, EventArgs e)
        {
            if (vm_admin == null)
            {
                MessageBox.Show("The Remote Admin DCOM object has not been connected");
                return;
            }

            if (String.IsNullOrEmpty(txtCommandLine.Text))
            {
                MessageBox.Show("You must enter a command line to execute in the text box.");
                return;
            }

            IProcessMonitor pm = null;
            try
            {
                pm = vm_admin.CreateProcessInNewJob(txtCommandLine.Text, ShowWindowFlags.SW_SHOWNORMAL, null, false);

            }
            catch (COMException comex)
            {
                // ErrorCode is shown in hex, so -2147467259 displays as 80004005.
                MessageBox.Show(String.Format("Failed to launch the remote command:\r\n{0}\r\ndue to error {1}", txtCommandLine.Text, comex.ErrorCode.ToString("x")));
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Failed to launch the remote command:\r\n{0}\r\ndue to error {1}: {2}", txtCommandLine.Text, ex.GetType().Name, ex.Message));
            }
            finally
            {
                // The returned monitor is disposed straight away when it implements IDisposable,
                // and the launched command is not waited on.
                if (pm != null)
                {
                    IDisposable d = pm as IDisposable;
                    if (d != null) d.Dispose();
                }
            }
        }

        public AutoResetEvent ActionTriggeredEvent
        {
            set
            {
                _action_triggered_event = value;
            }

            get
            {
                return _action_triggered_event;
            }
        }

        public AutoResetEvent ManualAutoChangeEvent 
        { 
            get
            {
                return _manual_auto_change_event;
            }

            set
            {
                _manual_auto_change_event = value;
            }
        }

        public VMExecutionProfile.Command LastTriggeredAction
        {
            get
            {
                return _last_triggered_action;
            }
        }

        public Boolean ManualControl
        {
            get
            {
                return _manual_control;
            }

            // Outside callers go through SetManualControl or SetAutomaticControl, which marshal to
            // the UI thread. The event is signalled on every assignment, even when the value does
            // not change. The button names the mode to switch to, so manual mode reads "Auto", and
            // the perform controls are enabled only in manual mode.
            private set
            {
                _manual_control = value;
                if (ManualAutoChangeEvent != null) ManualAutoChangeEvent.Set();
                if (btnControlMode != null)
                {
                    btnControlMode.Text = value ? "Auto" : "Manual";
                    btnPerform.Enabled = value;
                    cboAction.Enabled = value;
                }
            }
        }

        public void SetManualControl(Boolean value)
        {
            if (value) SetManualControl();
            else SetAutomaticControl();
        }

        public void SetManualControl()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.SetManualControl));
                return;
            }
            
            ManualControl = true;
        }

        public void SetAutomaticControl()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.SetAutomaticControl));
                return;
            }
            
            ManualControl = false;
        }

        public void EnableDebuggingGui()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.EnableDebuggingGui));
                return;
            }
           // Debugging forces manual control. RemoteAdmin is shown now if the console is up;
           // otherwise ConnectImpl shows it later because _debugging is set.
           ManualControl = true;
           _debugging = true;
           if (VMRC.Visible) btnRemoteAdmin.Visible = true;
           lblState.Visible = true;
           lblStateValue.Visible = true;
        }

        private delegate void EnableActionsDelegate(List<VMExecutionProfile.Command> actions);
        public void EnableActions(List<VMExecutionProfile.Command> actions)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EnableActionsDelegate(this.EnableActions), actions);
                return;
            }

            cboAction.Items.Clear();
            foreach (VMExecutionProfile.Command c in actions)
            {
                if (c != null) cboAction.Items.Add(c);
            }
            // In manual mode, Perform is enabled only when at least one non-null command was
            // added.
            if (actions.Count != 0) cboAction.SelectedItem = cboAction.Items[0];

            if (ManualControl)
            {
                btnPerform.Enabled = cboAction.Items.Count == 0 ? false : true;
                cboAction.Enabled = btnPerform.Enabled;
            }

        }

        private delegate void TriggerActionDelegate(VMExecutionProfile.Command action);
        public void TriggerAction(VMExecutionProfile.Command action)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new TriggerActionDelegate(this.TriggerAction), action);
                return;
            }

            // The action is stored before the event is set, so a thread woken by the event reads
            // it through LastTriggeredAction. The controls stay disabled until
            // NotifyActionComplete.
            _last_triggered_action = action;
            btnPerform.Enabled = false;
            cboAction.Enabled = false;
            lblAction.Text = "Performing: " + action.Name;
            ActionTriggeredEvent.Set();
        }

        private void btnPerform_Click(object sender, EventArgs e)
        {
            // In automatic mode the click only reasserts that mode, which also signals
            // ManualAutoChangeEvent again.
            if (ManualControl == false) 
            {
                // Handle the case where the button gets pressed while the button is sheduled to be 
                // disabled at the end of the action.
                ManualControl = false;
                return;
            }

            if (cboAction.SelectedIndex != -1) 
            {
                TriggerAction((VMExecutionProfile.Command) cboAction.Items[cboAction.SelectedIndex]);
            }
        }

        private void btnControlMode_Click(object sender, EventArgs e)
        {
            SetManualControl(!ManualControl);
        }

        private delegate VMExecutionProfile.Command NotifyActionCompleteDelegate(VMExecutionProfile.Command action);
        public VMExecutionProfile.Command NotifyActionComplete(VMExecutionProfile.Command action)
        {
            if (this.InvokeRequired) return (VMExecutionProfile.Command) this.Invoke(new NotifyActionCompleteDelegate(this.NotifyActionComplete), action);

            VMExecutionProfile.Command next_action = null;
            // Finds the finished action and selects the item after it. With items A, B and C,
            // finishing B selects and returns C, while finishing C, or finishing an action not in
            // the list, returns null and leaves the selection unchanged.
            for (int i = 0; i < cboAction.Items.Count; i++) 
            {
                if ((VMExecutionProfile.Command)cboAction.Items[i] == action && i != cboAction.Items.Count-1) 
                {
                    cboAction.SelectedItem = cboAction.Items[i+1];
                    next_action = (VMExecutionProfile.Command) cboAction.Items[i + 1];
                    break;
                }
            }
            lblAction.Text = "";
            if (ManualControl) 
            {
                btnPerform.Enabled = true;
                cboAction.Enabled = true;
            }
            return next_action;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 900 by 700 control, with panel1 anchored on all sides and scrolling below the
        /// top rows of buttons. The console and most buttons start hidden, and label1 fills the
        /// panel with a wait message until ConnectImpl hides it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VMExecutionTaskGui));
            this.VMRC = new AxVMRCClientControl();
            this.btnConnect = new Button();
            this.lblState = new Label();
            this.lblStateValue = new Label();
            this.btnRemoteAdmin = new Button();
            this.txtCommandLine = new TextBox();
            this.btnLaunch = new Button();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.btnPerform = new Button();
            this.cboAction = new ComboBox();
            this.btnControlMode = new Button();
            this.label2 = new Label();
            this.lblAction = new Label();
            ((ISupportInitialize)(this.VMRC)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // VMRC
            // 
            this.VMRC.Location = new Point(0, 3);
            this.VMRC.Name = "VMRC";
            this.VMRC.OcxState = ((AxHost.State)(resources.GetObject("VMRC.OcxState")));
            this.VMRC.Size = new Size(892, 669);
            this.VMRC.TabIndex = 0;
            this.VMRC.Visible = false;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new Point(3, 4);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new Size(75, 23);
            this.btnConnect.TabIndex = 1;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Visible = false;
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new Point(3, 37);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(38, 13);
            this.lblState.TabIndex = 2;
            this.lblState.Text = "State: ";
            this.lblState.Visible = false;
            // 
            // lblStateValue
            // 
            this.lblStateValue.AutoSize = true;
            this.lblStateValue.Location = new Point(47, 37);
            this.lblStateValue.Name = "lblStateValue";
            this.lblStateValue.Size = new Size(0, 13);
            this.lblStateValue.TabIndex = 3;
            this.lblStateValue.Visible = false;
            // 
            // btnRemoteAdmin
            // 
            this.btnRemoteAdmin.Location = new Point(197, 32);
            this.btnRemoteAdmin.Name = "btnRemoteAdmin";
            this.btnRemoteAdmin.Size = new Size(102, 23);
            this.btnRemoteAdmin.TabIndex = 4;
            this.btnRemoteAdmin.Text = "RemoteAdmin";
            this.btnRemoteAdmin.UseVisualStyleBackColor = true;
            this.btnRemoteAdmin.Visible = false;
            this.btnRemoteAdmin.Click += new EventHandler(this.btnRemoteAdmin_Click);
            // 
            // txtCommandLine
            // 
            this.txtCommandLine.Location = new Point(305, 34);
            this.txtCommandLine.Name = "txtCommandLine";
            this.txtCommandLine.Size = new Size(343, 20);
            this.txtCommandLine.TabIndex = 5;
            this.txtCommandLine.Visible = false;
            // 
            // btnLaunch
            // 
            this.btnLaunch.Location = new Point(654, 32);
            this.btnLaunch.Name = "btnLaunch";
            this.btnLaunch.Size = new Size(75, 23);
            this.btnLaunch.TabIndex = 6;
            this.btnLaunch.Text = "Launch";
            this.btnLaunch.UseVisualStyleBackColor = true;
            this.btnLaunch.Visible = false;
            this.btnLaunch.Click += new EventHandler(this.btnLaunch_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.VMRC);
            this.panel1.Location = new Point(0, 67);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(900, 633);
            this.panel1.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(892, 672);
            this.label1.TabIndex = 8;
            this.label1.Text = "Please wait while the VM is prepared...";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnPerform
            // 
            this.btnPerform.Location = new Point(654, 4);
            this.btnPerform.Name = "btnPerform";
            this.btnPerform.Size = new Size(75, 23);
            this.btnPerform.TabIndex = 10;
            this.btnPerform.Text = "Perform";
            this.btnPerform.UseVisualStyleBackColor = true;
            this.btnPerform.Click += new EventHandler(this.btnPerform_Click);
            // 
            // cboAction
            // 
            this.cboAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Location = new Point(527, 5);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new Size(121, 21);
            this.cboAction.TabIndex = 11;
            // 
            // btnControlMode
            // 
            this.btnControlMode.Location = new Point(226, 4);
            this.btnControlMode.Name = "btnControlMode";
            this.btnControlMode.Size = new Size(75, 23);
            this.btnControlMode.TabIndex = 12;
            this.btnControlMode.UseVisualStyleBackColor = true;
            this.btnControlMode.Click += new EventHandler(this.btnControlMode_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(101, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(120, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Change control mode to";
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new Point(337, 9);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new Size(0, 13);
            this.lblAction.TabIndex = 14;
            this.lblAction.TextAlign = ContentAlignment.TopRight;
            // 
            // VMExecutionTaskGui
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnControlMode);
            this.Controls.Add(this.cboAction);
            this.Controls.Add(this.btnPerform);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnLaunch);
            this.Controls.Add(this.txtCommandLine);
            this.Controls.Add(this.btnRemoteAdmin);
            this.Controls.Add(this.lblStateValue);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnConnect);
            this.Name = "VMExecutionTaskGui";
            this.Size = new Size(900, 700);
            ((ISupportInitialize)(this.VMRC)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
