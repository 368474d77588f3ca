/*
 * Hosts a virtual machine console from an IVMManagement provider inside a panel, and lets a user
 * or an automated flow step through a list of profile commands. Configure must run first, because
 * connecting and disconnecting pass the stored provider and token to ShowVMConsole and
 * CloseVMConsole. The automated flow shares two AutoResetEvents with its caller: TriggerAction
 * records a command and sets ActionTriggeredEvent, and every mode change sets
 * ManualAutoChangeEvent. The caller then reports completion through NotifyActionComplete, which
 * returns the next command in the list. Public entry points re-run themselves on the UI thread
 * through Invoke, and debugging mode adds a remote admin path that launches command lines in the
 * VM over a pipe or TCP transport.
 */
#define RemoteAdmin

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using ASM_Common = BriveTor.ASM.Common;
using WMIWrapper = BriveTor.ASM.Common.WMIWrapper;

namespace TaskManager.Tasks {
	public class VMProviderExecutionTaskGui : UserControl , IVMExecutionTaskGuiInternal {

        /// <summary>
        /// These delegate types let Invoke re-enter the public methods with their argument on the
        /// UI thread; NotifyActionCompleteDelegate also carries the chosen next command back to the
        /// calling thread.
        /// </summary>
        private delegate VMExecutionProfile.Command NotifyActionCompleteDelegate(VMExecutionProfile.Command action);
        private delegate void EnableActionsDelegate(List<VMExecutionProfile.Command> actions);
        private delegate void TriggerActionDelegate(VMExecutionProfile.Command action);

        /// <summary>
        /// The provider and the token are set by Configure and passed unchanged to ShowVMConsole
        /// and CloseVMConsole; the token is not interpreted here.
        /// </summary>
        private IVMManagement _provider;
		private object _vm_token;
		/// <summary>
		/// Non-null while a console is hosted; btnConnect_Click, Connect and DisableVMRC decide
		/// between connecting and disconnecting from this field.
		/// </summary>
		private Control _vm_control;
		private VMExecutionTask.Config _cfg;
		/// <summary>
		/// Only EnableVMRC sets this, and nothing clears it; Connect does nothing until it is true,
		/// but btnConnect_Click does not check it.
		/// </summary>
		private bool _vmrc_enabled;

		private BriveTor.ASM.Common.WMIWrapper.IRemoteAdminTransport transport;
		private BriveTor.ASM.Common.WMIWrapper.IRemoteAdmin2 vm_admin;

		/// <summary>
		/// Set by TriggerAction; as an AutoResetEvent it releases one waiting thread per trigger
		/// and then resets itself.
		/// </summary>
		private AutoResetEvent _action_triggered_event;
		private AutoResetEvent _manual_auto_change_event;
        /// <summary>
        /// Cleared by Configure, so a reconfigured control reports no action until the next
        /// TriggerAction.
        /// </summary>
        private VMExecutionProfile.Command _last_triggered_action;

        private bool _manual_control = false;
        private bool _debugging = false;

        public VMProviderExecutionTaskGui() {
            InitializeComponent();
            _action_triggered_event = new AutoResetEvent(false);
            _manual_auto_change_event = new AutoResetEvent(false);
            this.ParentChanged += new EventHandler(VMWareExecutionTaskGui_ParentChanged);
        }

#region Interface IVMExecutionTaskGui implementation

		/// <summary>
		/// This is the only working overload; the other one throws.
		/// </summary>
		public void Configure(VMExecutionTask.Config cfg, IVMManagement provider, object vm_token) {
            _last_triggered_action = null;
			this.Config = cfg;
			_provider = provider;
			_vm_token = vm_token;
        }

        public void Configure(VMExecutionTask.Config cfg, string vm_name, ASM_Common.VMWrapper.IVirtualMachine vm, ASM_Common.VMWrapper.IVirtualMachineProvider provider) {
            throw new ApplicationException("This class does not implement IVMExecutionTaskGuiInternal.Configure");
        }

        private VMExecutionTask.Config Config {
			set {
				_cfg = value;
			}
		}

        /// <summary>
        /// Closes the console only if one is open, but always resets the controls, so calling it
        /// while disconnected still hides everything except btnConnect.
        /// </summary>
        public void Disconnect() {
			if (_vm_control != null) {
				_provider.CloseVMConsole(_vm_token, _vm_control);
			}
			SetDisconnectedControls();
		}

        /// <summary>
        /// Hides every direct child except the control named "btnConnect", including panel1;
        /// ConnectImpl makes them visible again.
        /// </summary>
        private void SetDisconnectedControls() {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(SetDisconnectedControls));
            } else {
                panel1.Controls.Clear();
                if (_vm_control != null) {
                    _vm_control = null;
                }
                foreach (Control ctrl in this.Controls) {
                    if ( ctrl.Name != "btnConnect" ) ctrl.Visible = false;
                }
                btnConnect.Text = "Connect";
            }
		}

        #region VM console related code
            /// <summary>
            /// Connects at once only when the control is created and visible; otherwise only the
            /// flag is set, and a later Connect or button click opens the console. Errors go to a
            /// message box instead of the caller.
            /// </summary>
            public void EnableVMRC() {
                if ( this.InvokeRequired ) {
                    this.Invoke(new MethodInvoker(EnableVMRC));
                } else {
                    _vmrc_enabled = true;
                    if (this.Created && this.Visible) {
                        try {
                            ConnectImpl();
                        } catch (Exception e) {
                            MessageBox.Show(e.Message);
                        }
                    }
                }
            }

            /// <summary>
            /// Does not clear _vmrc_enabled; with no open console nothing changes, otherwise the
            /// console is closed and btnConnect is hidden as well.
            /// </summary>
            public void DisableVMRC() {
                if ( this.InvokeRequired ) {
                    this.Invoke(new MethodInvoker(DisableVMRC));
                } else {
                    if (_vm_control != null) {
                        Disconnect();
                        btnConnect.Visible = false;
                    }
                }
            }

            /// <summary>
            /// Unlike the other public methods, this does not marshal to the UI thread and runs
            /// ConnectImpl on the caller's thread.
            /// </summary>
            public void Connect() {
                if (_vmrc_enabled && _vm_control == null) {
                    try {
                        ConnectImpl();
                    } catch (Exception e) {
                        MessageBox.Show(e.Message);
                    }
                }
            }

            private void btnConnect_Click(object sender, EventArgs e) {
                try {
                    if (_vm_control != null) {
                        Disconnect();
                    } else {
                        ConnectImpl();
                    }
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                }
            }

#endregion

            /// <summary>
            /// Handed to ShowVMConsole as the disconnect callback; off the UI thread it re-enters
            /// itself through Invoke, then resets the controls without calling CloseVMConsole.
            /// </summary>
            private void ConsoleDisconnected() {
                if (this.InvokeRequired) {
                    this.Invoke(new ConsoleDisconnectedFn(ConsoleDisconnected));
                } else {
                    SetDisconnectedControls();
                }
            }

            /// <summary>
            /// Clears the panel first so that only one console control is hosted, then reveals the
            /// controls that SetDisconnectedControls hid; btnRemoteAdmin appears only after
            /// EnableDebuggingGui has run.
            /// </summary>
            private void ConnectImpl() {
                panel1.Controls.Clear();
                _vm_control = _provider.ShowVMConsole(_vm_token, ConsoleDisconnected);
                _vm_control.Left = 0;
                _vm_control.Top = 0;
                if (_vm_control != null) {
                    panel1.Controls.Add(_vm_control);
                }
                if (_debugging) { 
                    btnRemoteAdmin.Visible = true;
                }
                btnConnect.Text = "Disconnect";
                panel1.Visible = true;
                btnConnect.Visible = true;
                btnPerform.Visible = true;
                cboAction.Visible = true;
                btnControlMode.Visible = true;
                label2.Visible = true;
                lblAction.Visible = true;
            }

            
		#region Launch Process code
			/// <summary>
			/// Forces the parent to 750 by 67 at the origin; it is also called from VisibleChanged
			/// with null arguments, which it never reads.
			/// </summary>
			private void VMWareExecutionTaskGui_ParentChanged(object sender, EventArgs e) {
                if ( Parent != null ) { 
				    Parent.Width = 750;
				    Parent.Height = 67;
				    Parent.Location = new Point(0, 0);
				}
			}

            /// <summary>
            /// Each click builds a new transport and client that replace the previous ones; a comms
            /// value other than Pipe or TCP throws and ends in the message box, leaving the launch
            /// controls hidden.
            /// </summary>
            private void btnRemoteAdmin_Click(object sender, EventArgs e) {
				try {
					switch (_cfg.RemoteAdminComms) {
						case VMExecutionTask.Config.RemoteAdminCommsEnum.Pipe:
							transport = new WMIWrapper.NamedPipeTransport(_cfg.VMMachineName, _cfg.PipeUsername, _cfg.PipePassword);
							break;
						case VMExecutionTask.Config.RemoteAdminCommsEnum.TCP:
							transport = new WMIWrapper.TCPTransport(_cfg.VMMachineName, _cfg.RemoteAdminTcpPort, delegate() { return; });
							break; 
						default:
							throw new ApplicationException("Unexpected RemoteAdminCommsEnum value");
					}
					vm_admin = new WMIWrapper.RemoteAdminClient(transport);

					txtCommandLine.Visible = true;
					btnLaunch.Visible = true;
				} catch (Exception ex) {		
					MessageBox.Show(string.Format("Failed to create the Remote Admin DCOM object on machine name {0} due to error:\r\n{1}", _cfg.VMMachineName, ex.Message));
				}
			}

			/// <summary>
			/// Needs a client from btnRemoteAdmin_Click and a non-empty command line. COM failures
			/// are reported by their HRESULT in hex, and other failures by exception type name and
			/// message.
			/// </summary>
			private void btnLaunch_Click(object sender, EventArgs e) {
				if (vm_admin == null) {
					MessageBox.Show("The Remote Admin DCOM object has not been connected");
					return;
				}
				if (string.IsNullOrEmpty(txtCommandLine.Text)) {
					MessageBox.Show("You must enter a command line to execute in the text box.");
					return;
				}

				WMIWrapper.IProcessMonitor rch = null;
				try {
					rch = vm_admin.CreateProcessInNewJob(txtCommandLine.Text, WMIWrapper.ShowWindowFlags.ShowNormal, null, false);
				} catch (System.Runtime.InteropServices.COMException ex) {
					MessageBox.Show(string.Format("Failed to launch the remote command:\r\n{0}\r\ndue to error {1}", txtCommandLine.Text, ex.ErrorCode.ToString("x")));
				} catch (Exception ex) {
					MessageBox.Show(string.Format("Failed to launch the remote command:\r\n{0}\r\ndue to error {1}: {2}", txtCommandLine.Text, ex.GetType().Name, ex.Message));
				} finally {
					if (rch != null) {
						IDisposable disp = rch as IDisposable;
						if (disp != null) {
							disp.Dispose();
						}
					}
				}
			}
		#endregion

		#region Automated flow related code
			/// <summary>
			/// The setter can replace the event made in the constructor; TriggerAction calls Set on
			/// it without a null check.
			/// </summary>
			public AutoResetEvent ActionTriggeredEvent {
				get { return _action_triggered_event; }
				set { _action_triggered_event = value; }
			}

			public AutoResetEvent ManualAutoChangeEvent {
				get { return _manual_auto_change_event; }
				set { _manual_auto_change_event = value; }
			}

            public VMExecutionProfile.Command LastTriggeredAction {
                get { return _last_triggered_action; }
            }

            /// <summary>
            /// Every assignment, even of the same value, signals ManualAutoChangeEvent. The button
            /// shows the mode a click switches to, so it reads "Auto" while manual control is on.
            /// </summary>
            public bool ManualControl {
				get { return _manual_control; }
				private set {
					_manual_control = value;
                    if (ManualAutoChangeEvent != null) {
                        ManualAutoChangeEvent.Set();
                    }
                    if ( btnControlMode != null) { 
					    btnControlMode.Text = (value == true) ? "Auto" : "Manual"; 
					    btnPerform.Enabled = value;
					    cboAction.Enabled = value;
					}
				}
			}
            
            public void SetManualControl(bool value) {
                if (value) {
                    SetManualControl();
                } else {
                    SetAutomaticControl();
                }
            }

            public void SetManualControl() {
				if ( this.InvokeRequired ) { 
					this.Invoke(new MethodInvoker(SetManualControl));
				} else { 
					ManualControl = true;
				}
			}

			public void SetAutomaticControl() {
				if ( this.InvokeRequired ) { 
					this.Invoke(new MethodInvoker(SetAutomaticControl));
				} else { 
					ManualControl = false;
				}
			}

            /// <summary>
            /// Forces manual mode and swaps lblAction for the state labels; btnRemoteAdmin is shown
            /// now if a console is open, otherwise ConnectImpl shows it later.
            /// </summary>
            public void EnableDebuggingGui() {
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(EnableDebuggingGui));
                } else {
                    ManualControl = true;
                    _debugging = true;
                    if (_vm_control != null) {
                        btnRemoteAdmin.Visible = true;
                    }
                    lblState.Visible = true;
                    lblStateValue.Visible = true;
                    lblAction.Visible = false;
                }
            }

            /// <summary>
            /// Replaces the list, skipping null commands, and selects the first entry. In manual
            /// mode Perform and the list are enabled only if some command was added; in automatic
            /// mode their enabled state is left as it is.
            /// </summary>
            public void EnableActions(List<VMExecutionProfile.Command> actions) {
				if ( this.InvokeRequired ) { 
					this.Invoke(new EnableActionsDelegate(EnableActions), new object[] {actions} );
				} else { 					
					cboAction.Items.Clear();
					foreach(VMExecutionProfile.Command cmd in actions) {
						if (cmd != null) { 
							cboAction.Items.Add(cmd);
						}
					}
					if (actions.Count > 0 ) { 
						cboAction.SelectedItem = cboAction.Items[0];
					}
					if (ManualControl) {
						btnPerform.Enabled = cboAction.Items.Count > 0;
						cboAction.Enabled = btnPerform.Enabled;
					}
				}
			}

			/// <summary>
			/// The command is stored before the event is set, so a thread woken by
			/// ActionTriggeredEvent can read it from LastTriggeredAction. Manual controls stay
			/// disabled until NotifyActionComplete.
			/// </summary>
			public void TriggerAction(VMExecutionProfile.Command action) {
				if ( this.InvokeRequired ) { 
					this.Invoke(new TriggerActionDelegate(TriggerAction), new object[] {action} );
				} else { 					
                    _last_triggered_action = action;
					btnPerform.Enabled = false;
					cboAction.Enabled = false;
					lblAction.Text = "Performing: " + action.Name;
					ActionTriggeredEvent.Set();
				}
			}

			/// <summary>
			/// In manual mode this triggers the selected command, or does nothing when nothing is
			/// selected (-1). In automatic mode it assigns false again, which only re-signals
			/// ManualAutoChangeEvent and refreshes the buttons.
			/// </summary>
			private void btnPerform_Click(object sender, EventArgs e) {
                if (!ManualControl) {
                    ManualControl = false;
                } else if (cboAction.SelectedIndex != -1) {
                    TriggerAction((VMExecutionProfile.Command)cboAction.Items[cboAction.SelectedIndex]);
                }
            }

			private void btnControlMode_Click(object sender, EventArgs e) {
                SetManualControl(!ManualControl);
			}

			/// <summary>
			/// Looks up the finished command with == and advances the selection. With items [A, B,
			/// C], completing B selects C and returns C; completing C, or a command not in the
			/// list, returns null and leaves the selection unchanged.
			/// </summary>
			public VMExecutionProfile.Command NotifyActionComplete(VMExecutionProfile.Command action) {
				if (this.InvokeRequired) { 
					return (VMExecutionProfile.Command) this.Invoke(new NotifyActionCompleteDelegate(NotifyActionComplete), new object[] {action} );
				} else { 
					VMExecutionProfile.Command next_cmd = null;
					for (int i = 0; i < cboAction.Items.Count; i++) {
						// find the action we've just performed
						if ( ((VMExecutionProfile.Command) cboAction.Items[i]) == action ) { 
							if (i != cboAction.Items.Count - 1) { 
								cboAction.SelectedItem = cboAction.Items[i + 1];
								next_cmd = (VMExecutionProfile.Command) cboAction.Items[i + 1];
							}
							break;
						}
					}
					// The status text is cleared in both modes, but the controls are re-enabled
					// only under manual control.
					lblAction.Text = "";
					if (ManualControl) {
						btnPerform.Enabled = true;
						cboAction.Enabled = true;
					}
                    return next_cmd;
				}
			}		
		#endregion // Automated flow related code

            /// <summary>
            /// Reapplies the parent sizing each time visibility changes.
            /// </summary>
            private void VMWareExecutionTaskGui_VisibleChanged(object sender, EventArgs e) {
                VMWareExecutionTaskGui_ParentChanged(null, null);
            }

		#endregion // IVMExecutionTaskGui implementation

        

		#region Designer's generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private Button btnConnect;
		
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
            base.Dispose( disposing );
		}
		
		/// <summary>
		/// Most controls start hidden. btnPerform, cboAction, btnControlMode, label2 and lblAction
		/// start visible, and btnControlMode has no text until ManualControl is first assigned. The
		/// name "btnConnect" must match the filter in SetDisconnectedControls.
		/// </summary>
		private void InitializeComponent() {
            btnConnect = new System.Windows.Forms.Button();
            lblState = new System.Windows.Forms.Label();
            lblStateValue = new System.Windows.Forms.Label();
            btnRemoteAdmin = new System.Windows.Forms.Button();
            txtCommandLine = new System.Windows.Forms.TextBox();
            btnLaunch = new System.Windows.Forms.Button();
            btnPerform = new System.Windows.Forms.Button();
            cboAction = new System.Windows.Forms.ComboBox();
            btnControlMode = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            lblAction = new System.Windows.Forms.Label();
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            panel1 = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // btnConnect
            // 
            btnConnect.Location = new System.Drawing.Point(3, 4);
            btnConnect.Name = "btnConnect";
            btnConnect.Size = new System.Drawing.Size(75, 23);
            btnConnect.TabIndex = 1;
            btnConnect.Text = "Connect";
            btnConnect.UseVisualStyleBackColor = true;
            btnConnect.Visible = false;
            btnConnect.Click += new System.EventHandler(btnConnect_Click);
            // 
            // lblState
            // 
            lblState.AutoSize = true;
            lblState.Location = new System.Drawing.Point(3, 37);
            lblState.Name = "lblState";
            lblState.Size = new System.Drawing.Size(38, 13);
            lblState.TabIndex = 2;
            lblState.Text = "State: ";
            lblState.Visible = false;
            // 
            // lblStateValue
            // 
            lblStateValue.AutoSize = true;
            lblStateValue.Location = new System.Drawing.Point(47, 37);
            lblStateValue.Name = "lblStateValue";
            lblStateValue.Size = new System.Drawing.Size(0, 13);
            lblStateValue.TabIndex = 3;
            lblStateValue.Visible = false;
            // 
            // btnRemoteAdmin
            // 
            btnRemoteAdmin.Location = new System.Drawing.Point(218, 32);
            btnRemoteAdmin.Name = "btnRemoteAdmin";
            btnRemoteAdmin.Size = new System.Drawing.Size(102, 23);
            btnRemoteAdmin.TabIndex = 4;
            btnRemoteAdmin.Text = "RemoteAdmin";
            btnRemoteAdmin.UseVisualStyleBackColor = true;
            btnRemoteAdmin.Visible = false;
            btnRemoteAdmin.Click += new System.EventHandler(btnRemoteAdmin_Click);
            // 
            // txtCommandLine
            // 
            txtCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            txtCommandLine.Location = new System.Drawing.Point(326, 34);
            txtCommandLine.Name = "txtCommandLine";
            txtCommandLine.Size = new System.Drawing.Size(448, 20);
            txtCommandLine.TabIndex = 5;
            txtCommandLine.Visible = false;
            // 
            // btnLaunch
            // 
            btnLaunch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnLaunch.Location = new System.Drawing.Point(780, 32);
            btnLaunch.Name = "btnLaunch";
            btnLaunch.Size = new System.Drawing.Size(75, 23);
            btnLaunch.TabIndex = 6;
            btnLaunch.Text = "Launch";
            btnLaunch.UseVisualStyleBackColor = true;
            btnLaunch.Visible = false;
            btnLaunch.Click += new System.EventHandler(btnLaunch_Click);
            // 
            // btnPerform
            // 
            btnPerform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnPerform.Location = new System.Drawing.Point(780, 4);
            btnPerform.Name = "btnPerform";
            btnPerform.Size = new System.Drawing.Size(75, 23);
            btnPerform.TabIndex = 10;
            btnPerform.Text = "Perform";
            btnPerform.UseVisualStyleBackColor = true;
            btnPerform.Click += new System.EventHandler(btnPerform_Click);
            // 
            // cboAction
            // 
            cboAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboAction.FormattingEnabled = true;
            cboAction.Location = new System.Drawing.Point(582, 5);
            cboAction.Name = "cboAction";
            cboAction.Size = new System.Drawing.Size(192, 21);
            cboAction.TabIndex = 11;
            // 
            // btnControlMode
            // 
            btnControlMode.Location = new System.Drawing.Point(242, 3);
            btnControlMode.Name = "btnControlMode";
            btnControlMode.Size = new System.Drawing.Size(75, 23);
            btnControlMode.TabIndex = 12;
            btnControlMode.UseVisualStyleBackColor = true;
            btnControlMode.Click += new System.EventHandler(btnControlMode_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(101, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(120, 13);
            label2.TabIndex = 13;
            label2.Text = "Change control mode to";
            // 
            // lblAction
            // 
            lblAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblAction.Location = new System.Drawing.Point(582, 34);
            lblAction.Name = "lblAction";
            lblAction.Size = new System.Drawing.Size(273, 13);
            lblAction.TabIndex = 14;
            lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panel1.Location = new System.Drawing.Point(6, 86);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(0, 0);
            panel1.TabIndex = 15;
            // 
            // VMProviderExecutionTaskGui
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.Color.White;
            Controls.Add(panel1);
            Controls.Add(label2);
            Controls.Add(btnControlMode);
            Controls.Add(cboAction);
            Controls.Add(btnPerform);
            Controls.Add(btnLaunch);
            Controls.Add(txtCommandLine);
            Controls.Add(btnRemoteAdmin);
            Controls.Add(lblStateValue);
            Controls.Add(lblState);
            Controls.Add(btnConnect);
            Controls.Add(lblAction);
            MinimumSize = new System.Drawing.Size(876, 67);
            Name = "VMProviderExecutionTaskGui";
            Size = new System.Drawing.Size(876, 89);
            VisibleChanged += new System.EventHandler(VMWareExecutionTaskGui_VisibleChanged);
            ResumeLayout(false);
            PerformLayout();

		}
        private Label lblState;
        private Label lblStateValue;
        private System.Windows.Forms.Button btnRemoteAdmin;
        private System.Windows.Forms.TextBox txtCommandLine;
        private System.Windows.Forms.Button btnLaunch;
        private System.Windows.Forms.Button btnPerform;
        private System.Windows.Forms.ComboBox cboAction;
        private System.Windows.Forms.Button btnControlMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAction;
		#endregion // Designers generated code.

        /// <summary>
        /// Windows Installer call that writes a component's path into the buffer; pathLength gives
        /// the buffer size in characters on input and the path length on return.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        private static extern uint MsiLocateComponent(
            string component,
            StringBuilder path,
            ref Int32 pathLength);

        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Holds the console control; it is emptied on every connect and disconnect.
        /// </summary>
        private Panel panel1;
    }
}
