/*
 * Hosts a remote desktop client control in a window that connects to a host's console and handles
 * reconnecting, resizing, full screen and closing. ConnectConsole shows the form, resets the
 * status labels and the full-screen button, then RDPConnect configures and starts the session. The
 * reconnect button, the end of a resize and the reconnection-wait timer all go through
 * ReconnectStream, which drops any live session and calls the virtual ConnectConsole again. The
 * boot worker, VMRunning, rdpConnected and rdpDisconnected are virtual hooks, and the base
 * VMRunning always reports false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BriveTor.ASM.Common.VMWrapper;
using static BriveTor.ASM.Common.VMWrapper.RDP.Connection;
using AxMSTSCLib;

namespace BriveTor.ASM.Common.VMWrapper.RDP
{
	public class RDPWindow : System.Windows.Forms.Form
	{
		public delegate void RDPConnectionResult(object sender, object eventArgs);
		public event RDPConnectionResult ConnectionResult;

		protected Dictionary<string, string> Config { get; set; }

		/// <summary>
		/// Polls VMRunning every 2 seconds once the boot worker succeeds; of the two constructors,
		/// only the host/control one creates it.
		/// </summary>
		protected Timer Powerstatetimermonitor { get; set; }
		/// <summary>
		/// Created anew each time the VM is seen stopped, and fires once to close the form.
		/// </summary>
		protected Timer Closewindowtimer { get; set; }
		protected Timer Reconnectionwait { get; set; }
		protected Timer Reconnectbuttondelay { get; set; }

		protected enum Mode
		{
			VSphere, HyperV, Hostname
		}

		protected Mode ConnectionMode { get; set; }
		protected bool Connectionsuccessful { get; set; }
		protected bool Reconnecting { get; set; }
		private bool _resized = false; 
		protected string Host { get; set; }

		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.Panel pnlBackground;
		protected System.Windows.Forms.Label lblNotRunning;
		protected BriveTor.ASM.Common.Controls.NKCheckBox chkAlwaysontop;
		protected System.Windows.Forms.Button btnReconnect;
		protected System.Windows.Forms.Button btnFullScreen;
		protected System.Windows.Forms.Label lblDisconnected;
		protected System.Windows.Forms.Label lblReconnecting;
		protected System.ComponentModel.BackgroundWorker bgWaitForVMBoot;
		protected System.Windows.Forms.Label label1;
		protected AxMSTSCLib.AxMsRdpClient6 axRDPWindow;


		protected void OnConnectionResult(object eventArgs)
		{
			// Copies the delegate to a local so that a handler removed between the null check and
			// the call cannot cause a null reference.
			RDPConnectionResult handler = ConnectionResult;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}

		#region Constructors

		public RDPWindow()
		{

			InitializeComponent();
			// Makes the form's TopMost follow the always-on-top checkbox, which starts checked.
			this.DataBindings.Add("TopMost", chkAlwaysontop, "Checked");
		}

		public RDPWindow(string host, Control rdpWindow)
		{
			Powerstatetimermonitor = new Timer();

			InitializeComponent();

			// The given control is only hidden and made to fill its parent; connections go through
			// axRDPWindow and the host stored below.
			rdpWindow.Visible = false;
			rdpWindow.Dock = DockStyle.Fill;
			
			ConnectionMode = Mode.Hostname;
			Host = host;
		}
		#endregion

	

		#region connectConsole

		public virtual void ConnectConsole()
		{
			HostNameConnectConsole();
		}

		private void HostNameConnectConsole()
		{
			Show();
			hideLabelsRestoreDefaultText();
			refreshConnectionSpecificControls();
			RDPConnect(Host);
		}
		#endregion

	
		protected virtual void bgWaitForVMBoot_DoWork(object sender, DoWorkEventArgs e)
		{
			
		}


		protected virtual void bgWaitForVMBoot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (e.Error == null)
				{
					// Starts power-state polling only once the worker ends without error; an error
					// or any exception here is raised as a Failed ConnectionResult instead.
					Powerstatetimermonitor.Tick += new EventHandler(VMPowerStateMonitor_Tick);
					Powerstatetimermonitor.Interval = 2000;
					Powerstatetimermonitor.Enabled = true;

					RDPConnect(Host);
				}
				else
				{
					OnConnectionResult(new RDPConnectionEventArgs(RDPConnectionAttemptResult.Failed, Host, e.Error));
				}
			}
			catch (Exception exception)
			{
				OnConnectionResult(new RDPConnectionEventArgs(RDPConnectionAttemptResult.Failed, Host, exception));
			}
		}



		protected void VMPowerStateMonitor_Tick(object sender, EventArgs e)
		{
			// With the base VMRunning, the first tick already shows the not-running label and
			// schedules the close 3 seconds later.
			if (!VMRunning())
			{
				Powerstatetimermonitor.Enabled = false;
				lblNotRunning.Visible = true;
				
				Closewindowtimer = new Timer();
				Closewindowtimer.Tick += new EventHandler(_closewindowtimer_Tick);
				Closewindowtimer.Interval = 3000;
				Closewindowtimer.Enabled = true;
			}
		}


		protected virtual bool VMRunning()
		{
			return false;
		}   

		protected void RDPConnect(string host)
		{
			lblReconnecting.Text = "Connecting...";
			lblReconnecting.Visible = true;
			// Repaints so "Connecting..." shows before the connect setup runs on the UI thread.
			Refresh();
			
			try
			{
				axRDPWindow.Server = host;
				// Sizes the remote desktop to the control's current size, which is why a finished
				// resize reconnects.
				axRDPWindow.DesktopHeight = axRDPWindow.Height;
				axRDPWindow.DesktopWidth = axRDPWindow.Width;
				
				axRDPWindow.AdvancedSettings2.Compress = 1;
				axRDPWindow.AdvancedSettings2.DisableCtrlAltDel = 1;
				axRDPWindow.AdvancedSettings2.SmartSizing = true;

				axRDPWindow.AdvancedSettings2.ConnectToServerConsole = true;
				axRDPWindow.AdvancedSettings7.ConnectToAdministerServer = true;
				axRDPWindow.Connect();
			
			}
			catch (System.Runtime.InteropServices.COMException)
			{
			}
		}

		protected void _closewindowtimer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the close happens once.
			Closewindowtimer.Enabled = false;
			Close();
		}


		#region RDP component events

		private void ReconnectStream()
		{

			btnReconnect.Enabled = false;

			// Disconnects only a live session (Connected == 1) before connecting again through the
			// virtual ConnectConsole.
			if (axRDPWindow.Connected == 1)
			{
				axRDPWindow.Disconnect();
			}

			ConnectConsole();
		}

		private void btnReconnect_Click(object sender, EventArgs e)
		{
			btnReconnect.Enabled = false;
			Reconnecting = true;
			ReconnectStream();
		}

		 

		private void btnFullScreen_Click(object sender, EventArgs e)
		{
			// Turns TopMost off before full screen; exitFullscreen sets it back to true whatever
			// the checkbox shows.
			TopMost = false;
			axRDPWindow.FullScreen = true;
		}

		protected void exitFullscreen(object sender, EventArgs e)
		{
			TopMost = true;
		}


		protected virtual void rdpConnected(object sender, EventArgs e)
		{
			
		}


		protected void reconnectButtonDelay_Tick(object sender, EventArgs e)
		{
			// One-shot: clears Reconnecting and re-enables the button.
			Reconnectbuttondelay.Enabled = false;
			Reconnecting = false;
			btnReconnect.Enabled = true;
		}

		protected void refreshConnectionSpecificControls()
		{
			// Full screen is offered only while Connected == 1.
			btnFullScreen.Enabled = (axRDPWindow.Connected == 1);
			Refresh();
		}

		protected virtual void rdpDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
		{
			
		}
		#endregion


		#region reconnection

		protected void _reconnectionwait_Tick(object sender, EventArgs e)
		{
			Reconnectionwait.Enabled = false;
			// ReconnectionAttempt starts at 1 and this class never resets it.
			ReconnectionAttempt++;
			ReconnectStream();
		}

		protected void hideLabelsRestoreDefaultText()
		{
			// Restores the default text because RDPConnect overwrites this label with
			// "Connecting...".
			lblReconnecting.Text = "The remote desktop is reconnecting, please wait...";
			lblReconnecting.Visible = false;

			lblDisconnected.Text = "The remote desktop session has been disconnected.";
			lblDisconnected.Visible = false;

			lblNotRunning.Text = "The virtual machine is no longer running, this window will now close...";
			lblNotRunning.Visible = false;
		}


		#endregion

		#region other methods and events

		protected virtual void VMRCWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (axRDPWindow.Connected == 1)
			{
				axRDPWindow.Disconnect();
			}
		}

		private void VMRCWindow_ResizeEnd(object sender, EventArgs e)
		{
			// ResizeEnd also fires after a plain move, so the SizeChanged flag limits reconnects
			// to real size changes.
			if (_resized)
			{
				ReconnectStream();
				_resized = false;
			}

		}

		private void VMRCWindow_SizeChanged(object sender, EventArgs e)
		{
			_resized = true;
		}

		protected void rdpConnecting(object sender, EventArgs e)
		{
			btnReconnect.Enabled = false;
		}
		#endregion

		
		#region Reconnect Attempt Management
		public int ReconnectionAttempt {get{return _reconnectionAttempt;}set{_reconnectionAttempt = value;}}

		private int _reconnectionAttempt = 1;

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RDPWindow));
			this.pnlBackground = new System.Windows.Forms.Panel();
			this.axRDPWindow = new AxMSTSCLib.AxMsRdpClient6();
			this.lblNotRunning = new System.Windows.Forms.Label();
			this.lblDisconnected = new System.Windows.Forms.Label();
			this.lblReconnecting = new System.Windows.Forms.Label();
			this.btnReconnect = new System.Windows.Forms.Button();
			this.btnFullScreen = new System.Windows.Forms.Button();
			this.bgWaitForVMBoot = new System.ComponentModel.BackgroundWorker();
			this.chkAlwaysontop = new BriveTor.ASM.Common.Controls.NKCheckBox(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.pnlBackground.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axRDPWindow)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBackground
			// 
			this.pnlBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlBackground.AutoScroll = true;
			this.pnlBackground.Controls.Add(this.axRDPWindow);
			this.pnlBackground.Controls.Add(this.lblNotRunning);
			this.pnlBackground.Controls.Add(this.lblDisconnected);
			this.pnlBackground.Controls.Add(this.lblReconnecting);
			this.pnlBackground.Location = new System.Drawing.Point(0, 29);
			this.pnlBackground.Name = "pnlBackground";
			this.pnlBackground.Size = new System.Drawing.Size(733, 481);
			this.pnlBackground.TabIndex = 1;
			// 
			// axRDPWindow
			// 
			this.axRDPWindow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axRDPWindow.Enabled = true;
			this.axRDPWindow.Location = new System.Drawing.Point(0, 0);
			this.axRDPWindow.Name = "axRDPWindow";
			this.axRDPWindow.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axRDPWindow.OcxState")));
			this.axRDPWindow.Size = new System.Drawing.Size(733, 481);
			this.axRDPWindow.TabIndex = 0;
			this.axRDPWindow.OnConnecting += new System.EventHandler(this.rdpConnecting);
			this.axRDPWindow.OnConnected += new System.EventHandler(this.rdpConnected);
			this.axRDPWindow.OnDisconnected += new AxMSTSCLib.IMsTscAxEvents_OnDisconnectedEventHandler(this.rdpDisconnected);
			this.axRDPWindow.OnLeaveFullScreenMode += new System.EventHandler(this.exitFullscreen);
			// 
			// lblNotRunning
			// 
			this.lblNotRunning.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblNotRunning.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNotRunning.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblNotRunning.Location = new System.Drawing.Point(0, 0);
			this.lblNotRunning.Name = "lblNotRunning";
			this.lblNotRunning.Size = new System.Drawing.Size(733, 481);
			this.lblNotRunning.TabIndex = 1;
			this.lblNotRunning.Text = "The virtual machine is no longer running, this window will now close...";
			this.lblNotRunning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblNotRunning.Visible = false;
			// 
			// lblDisconnected
			// 
			this.lblDisconnected.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblDisconnected.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDisconnected.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblDisconnected.Location = new System.Drawing.Point(0, 0);
			this.lblDisconnected.Name = "lblDisconnected";
			this.lblDisconnected.Size = new System.Drawing.Size(733, 481);
			this.lblDisconnected.TabIndex = 3;
			this.lblDisconnected.Text = "The remote desktop session as been disconnected.";
			this.lblDisconnected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDisconnected.Visible = false;
			// 
			// lblReconnecting
			// 
			this.lblReconnecting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblReconnecting.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblReconnecting.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblReconnecting.Location = new System.Drawing.Point(0, 0);
			this.lblReconnecting.Name = "lblReconnecting";
			this.lblReconnecting.Size = new System.Drawing.Size(733, 481);
			this.lblReconnecting.TabIndex = 4;
			this.lblReconnecting.Text = "The remote desktop is reconnecting, please wait.";
			this.lblReconnecting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblReconnecting.Visible = false;
			// 
			// btnReconnect
			// 
			this.btnReconnect.Location = new System.Drawing.Point(213, 3);
			this.btnReconnect.Name = "btnReconnect";
			this.btnReconnect.Size = new System.Drawing.Size(101, 21);
			this.btnReconnect.TabIndex = 2;
			this.btnReconnect.Text = "Reconnect";
			this.btnReconnect.UseVisualStyleBackColor = true;
			this.btnReconnect.Click += new System.EventHandler(this.btnReconnect_Click);
			// 
			// btnFullScreen
			// 
			this.btnFullScreen.Location = new System.Drawing.Point(105, 3);
			this.btnFullScreen.Name = "btnFullScreen";
			this.btnFullScreen.Size = new System.Drawing.Size(101, 21);
			this.btnFullScreen.TabIndex = 1;
			this.btnFullScreen.Text = "Full Screen";
			this.btnFullScreen.UseVisualStyleBackColor = true;
			this.btnFullScreen.Click += new System.EventHandler(this.btnFullScreen_Click);
			// 
			// bgWaitForVMBoot
			// 
			this.bgWaitForVMBoot.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWaitForVMBoot_DoWork);
			this.bgWaitForVMBoot.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWaitForVMBoot_RunWorkerCompleted);
			// 
			// chkAlwaysontop
			// 
			this.chkAlwaysontop.AutoSize = true;
			this.chkAlwaysontop.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAlwaysontop.Location = new System.Drawing.Point(7, 6);
			this.chkAlwaysontop.Name = "chkAlwaysontop";
			this.chkAlwaysontop.Size = new System.Drawing.Size(99, 17);
			this.chkAlwaysontop.TabIndex = 0;
			this.chkAlwaysontop.Text = "Always on top";
			this.chkAlwaysontop.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(320, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(378, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "To send CTRL-ALT-DEL to the VM, use the key combination CTRL-ALT-END";
			// 
			// RDPWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(734, 512);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnFullScreen);
			this.Controls.Add(this.btnReconnect);
			this.Controls.Add(this.chkAlwaysontop);
			this.Controls.Add(this.pnlBackground);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(750, 550);
			this.Name = "RDPWindow";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Virtual Machine Console";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VMRCWindow_FormClosing);
			this.ResizeEnd += new System.EventHandler(this.VMRCWindow_ResizeEnd);
			this.SizeChanged += new System.EventHandler(this.VMRCWindow_SizeChanged);
			this.pnlBackground.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axRDPWindow)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
}
