using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AppUtil;
using VSphereVMPlugin;
using VimApi;

namespace VSphereVMPlugin
{
	/// <summary>
	/// Remote desktop console for a vSphere VM. It waits in the background for the VM to boot and
	/// answer on RDP, then connects.
	/// </summary>
	public class RDPWindow : BriveTor.ASM.Common.VMWrapper.RDP.RDPWindow
	{
		VSphereVMReference _vm;
		private AppUtil.AppUtil _util;
		private System.ComponentModel.IContainer components;
			
		#region Constructors 
		
		public RDPWindow()
			: base()

		{
			// 
			// Required for Windows Form Designer support
			// 
			this.InitializeComponent();

		}

		/// <summary>
		/// Only this constructor sets _util and _vm, which every console method uses. UpdateSummary
		/// here fills the VM state before the first connect.
		/// </summary>
		public RDPWindow(AppUtil.AppUtil util, VSphereVMReference vm, Dictionary<String, String> config)
		{
			this.Powerstatetimermonitor = new System.Windows.Forms.Timer();

			// 
			// Required for Windows Form Designer support
			// 
			this.InitializeComponent();

			this.Icon = Properties.Resources.brivetor;

			this._util = util;
			_vm = vm;
			this.Config = config;

			this.axRDPWindow.Visible = false;
			this.axRDPWindow.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vm.UpdateSummary(this._util);
			this.ConnectionMode = Mode.VSphere;

		}

		#endregion

		/// <summary>
		/// Method that allows the UI to establish a connection with the VM
		/// </summary>
		public override void ConnectConsole()
		{
			this.VSphereConnectConsole();
		}

		/// <summary>
		/// Method for connecting to vSphere platform VMs
		/// </summary>
		private void VSphereConnectConsole()
		{
			this.Show();

			this.hideLabelsRestoreDefaultText();
			this.refreshConnectionSpecificControls();

			// Make sure _vim still has a good connection. If not, log back in.
			if ( _util._connection.State != AppUtil.SvcConnection.ConnectionState.Connected )
			{
				this._util.connect();
			}

			this._vm.UpdateSummary(this._util);

			// Without VMware Tools the wait worker is never started. The message stays up until
			// ConnectConsole is called again.
			if ( _vm.ToolsStatus == VimApi.VirtualMachineToolsStatus.toolsNotInstalled )
			{
				lblReconnecting.Text = Properties.Resources.VSphereManagement_The_RDP_connection_cannot_be_made_because_VMWare_tools_is_not_installed;
				lblReconnecting.Visible = true;
				this.Refresh();
				return;
			}

			if ( !_vm.IsBooted )
			{
				lblReconnecting.Text = Properties.Resources.VSphereManagement_Waiting_for_virtual_machine_to_boot__please_wait;
				lblReconnecting.Visible = true;
				this.Refresh();
			}

			// Only one wait runs at a time. A repeat call while it is busy leaves the running wait
			// in charge.
			if ( !bgWaitForVMBoot.IsBusy )
			{
				// thread for 5 minutes while we wait for boot (wait in one second intervals).
				// look for tools to be running or VM POWERED ON
				VSphereVMBootWaitEventArgs args = new VSphereVMBootWaitEventArgs();

				args.vm = _vm;
				args.util = this._util;
				this.bgWaitForVMBoot.RunWorkerAsync(args);
			}
		}

		/// <summary>
		///  handler called when bgWaitForVMBoot is started by the RunWorkerAsync method
		/// </summary>
		/// <param name="sender">the background worker object</param>
		/// <param name="e">the event arguments</param>
		protected override void bgWaitForVMBoot_DoWork(object sender, DoWorkEventArgs e)
		{
			var args2 = (VSphereVMBootWaitEventArgs)e.Argument;
			Exception connectException = null;

			// 300 passes of a one-second sleep, so about five minutes in total.
			for ( int i = 0 ; i < 300 ; i ++ )
			{
				int startTick = Environment.TickCount;

				System.Threading.Thread.Sleep(1000);
				args2.vm.UpdateSummary(args2.util);

				if ( args2.vm.IsBooted )
				{
					// The finally block adds the seconds spent since startTick, including the
					// sleep, to i. For example, 1000 ms of sleep plus a 2500 ms test add 3, so
					// with i++ that pass uses 4 of the 300.
					try
					{
						if ( BriveTor.ASM.Common.VMWrapper.RDP.Connection.TestRDPConnectivity(args2.vm.HostNameOrIPAddress) )
						{
							connectException = null;
							break;
						}
					}
					catch ( Exception e1 )
					{
						connectException = e1;
					}
					finally
					{
						// tricks to make for loop exit after enough seconds have passed
						i = i + ( ( Environment.TickCount - startTick ) / 1000 );
					}
				}
			}

			// Only the last test failure is rethrown, and only if no test succeeded. The
			// BackgroundWorker hands it to RunWorkerCompleted as e.Error. Running out of time
			// without the VM booting ends without an error.
			if ( connectException != null )
			{
				throw connectException;
			}
		}

		/// <summary>
		/// Handler that is called when background worker gets revoked or exits.  Used for 
		/// boot monitoring logic.
		/// </summary>
		/// <param name="sender">The background worker object</param>
		/// <param name="e">the event arguments</param>
		protected override void bgWaitForVMBoot_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Set before the base handler runs, so it uses the VM's current address.
			this.Host = _vm.HostNameOrIPAddress;

			base.bgWaitForVMBoot_RunWorkerCompleted(sender, e);
		}
			
		/// <summary>
		/// method for determining whether the console should try to download VMRC,
		/// from the vSphere server.  The RDPWindow relies on this logic while relaunching
		/// the console
		/// </summary>
		/// <returns>whether or not the virtual machine is currently running</returns>
		protected override bool VMRunning()
		{
			this._vm.UpdateSummary(this._util);
			// Only poweredOn counts as running. Suspended or powered-off states both return false.
			return this._vm.PowerState == VirtualMachinePowerState.poweredOn;
		}
			
		#region RDP connection event handlers

		protected override void rdpConnected(object sender, System.EventArgs e)
		{
			this.refreshConnectionSpecificControls();
			this.axRDPWindow.Visible = true;
			this.hideLabelsRestoreDefaultText();
			this.OnConnectionResult(new BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionEventArgs(BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionAttemptResult.Successful, _vm.HostNameOrIPAddress, null));
			this.Connectionsuccessful = true;

			// A fresh 2.5-second timer is made on each successful connect.
			this.Reconnectbuttondelay = new System.Windows.Forms.Timer();
			this.Reconnectbuttondelay.Interval = 2500;
			this.Reconnectbuttondelay.Tick += new System.EventHandler(this.reconnectButtonDelay_Tick);
			this.Reconnectbuttondelay.Enabled = true;
		}

		/// <summary>
		/// Handles the disconnected event of the axRDPWindow control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEvent"/> instance containing the event data.</param>
		protected override void rdpDisconnected(object sender, AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEvent e)
		{
			this.refreshConnectionSpecificControls();

			AxMSTSCLib.AxMsRdpClientNotSafeForScripting remote = (AxMSTSCLib.AxMsRdpClientNotSafeForScripting)sender;

			this.hideLabelsRestoreDefaultText();
			this.axRDPWindow.Visible = false;
			string discReasonDesc = this.translateDiscReason(e.discReason);

			// Reasons 1, 2 and 3 never start an automatic retry. Other reasons retry while
			// ReconnectionAttempt is below 4, then enable the reconnect button.
			if ( e.discReason != 1 &&
			     e.discReason != 2 &&
			     e.discReason != 3
				)
			{
				if (this.ReconnectionAttempt < 4)
				{
					lblDisconnected.Text = 
						String.Format(Properties.Resources.VSphereManagement_The_connection_attempt_failed__retrying_connection_in_5_seconds,
						              this.ReconnectionAttempt);
					lblDisconnected.Visible = true;
					this.Refresh();
					this.Reconnectionwait = new System.Windows.Forms.Timer();
					this.Reconnectionwait.Interval = 1500;
					this.Reconnectionwait.Tick += new System.EventHandler(base._reconnectionwait_Tick);
					this.Reconnectionwait.Enabled = true;
					this.btnReconnect.Enabled = false;
				}
				else
				{
					lblDisconnected.Text = 
						String.Format(Properties.Resources.VSphereManagement_The_remote_desktop_session_has_disconnected, discReasonDesc, e.discReason);
					lblDisconnected.Visible = true;
					this.Refresh();
					this.btnReconnect.Enabled = true;
				}
			}
			else
			{
				if ( !this.Reconnecting )
				{
					btnReconnect.Enabled = true;
				}
				else
				{
					lblDisconnected.Text = Properties.Resources.VSphereManagement_The_remote_desktop_connection_is_reconnecting__please_wait;
					lblDisconnected.Visible = true;
					this.Refresh();
				}
			}

			// The label is shown on every path, even when only the reconnect button was enabled.
			lblDisconnected.Visible = true;
			this.Refresh();
		}

		private string translateDiscReason(int discReason)
		{
			string discReasonDesc;
			string discReasonCodes = Properties.Resources.discReasonCodes;

			// Each resource line has the form "code::description", with lines split on CRLF. Every
			// line's first field must parse as an integer, and the first matching code wins.
			string[] lines = discReasonCodes.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			foreach ( string line in lines )
			{
				string[] words = line.Split(new string[] { "::" }, StringSplitOptions.None);
				if ( Convert.ToInt32(words[0]) == discReason )
				{
					discReasonDesc = String.Format(Properties.Resources.VSpheremanagement_The_following_error_was_reported, words[1]);
					return discReasonDesc;
				}
			}
			discReasonDesc = Properties.Resources.VSphereManagement_The_connection_failed_for_one_of_these_reasons;
			return discReasonDesc;
		}
		
		protected override void VMRCWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing before any successful connection reports Cancelled with an empty host, so
			// listeners always get a result.
			if ( !this.Connectionsuccessful )
			{
				this.OnConnectionResult(new BriveTor.ASM.Common.VMWrapper.RDP.Connection.
				                        RDPConnectionEventArgs(BriveTor.ASM.Common.VMWrapper.RDP.Connection.RDPConnectionAttemptResult.Cancelled,
				                                               string.Empty, null));
			}
			
			base.VMRCWindow_FormClosing(sender, e);
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RDPWindow));
		}
		
		#endregion

		/// <summary>
		/// Carries the VM and the connection helper into the worker thread through RunWorkerAsync.
		/// </summary>
		private class VSphereVMBootWaitEventArgs
		{
			public VSphereVMReference vm;
			public AppUtil.AppUtil util;
		}
	}
}
