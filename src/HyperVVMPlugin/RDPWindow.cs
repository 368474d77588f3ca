using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AxMSTSCLib;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common.VMWrapper.RDP;

namespace HyperVVMPlugin
{
    /// <summary>
    /// VMRCWindow (the window that displays the console) for Hyper-V image type
    /// </summary>
    public class RDPWindow : BriveTor.ASM.Common.VMWrapper.RDP.RDPWindow
    {

        //HyperVVMReference is our local reference to the VM ...
        HyperVVMReference _vm;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Boot the VM monitoring and wait (to give the OS fime to boot)
        /// </summary>
        private class HyperVBootWaitEventArgs
        {
            public HyperVVMReference vm;
        }

        //---------------------------------
        // DESIGN SPECIFIC FUNCTIONS SECTION
        //---------------------------------

        /// <summary>
        /// Designer Support - Empty constructor and Initializer
        /// </summary>
        public RDPWindow()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create new window enitly, with a VM
        /// </summary>
        /// <param name="vm"></param>
        public RDPWindow(HyperVVMReference vm, Dictionary<string, string> config )
            : base()
        {
            //Less overhead to create this now than every time it is needed
            Powerstatetimermonitor = new Timer();

            InitializeComponent();
            _vm = vm;
            // The address is resolved now, so the constructor throws when the guest reports none
            // and the config has no vmaddress.
            Host = _vm.GetHostNameOrIPAddress(config);
            Config = config;

            //////////////////////////////////////////////////
            //Configure (hidden) things on the RDP control
            axRDPWindow.Visible = false;
            axRDPWindow.Dock = DockStyle.Fill;
            ConnectionMode = Mode.HyperV;
        }

        //------------------------------
        // INDEPENDENT FUNCTION SECTION
        //------------------------------

        /// <summary>
        /// Connect to console using Hyper-V
        /// </summary>
        public override void ConnectConsole()
        {
            HyperVConnectConsole();
        }

        /// <summary>
        /// Connect to console using Hyper-V
        /// </summary>
        private void HyperVConnectConsole()
        {
            //Make the form visible - it is hidden most of the time
            Show();

            hideLabelsRestoreDefaultText();
            refreshConnectionSpecificControls();

            //Update the form
            if (!_vm.Running)
            {
                lblReconnecting.Text = Properties.Resources.Hyper_V_Management_Waiting_for_virtual_machine_to_boot__please_wait_;
                lblReconnecting.Visible = true;
                Refresh();
            }

            //This is done in a background worker because it takes a long time and should not hang the UI
            if (!bgWaitForVMBoot.IsBusy)
            {
                HyperVBootWaitEventArgs e = new HyperVBootWaitEventArgs();
                e.vm = _vm;
                bgWaitForVMBoot.RunWorkerAsync(e);
            }
        }

        //----------------------------
        // IDENTICAL FUNCTION SECTION
        //----------------------------

        /// <summary>
        /// Waits for an RDP connection on the VI client
        /// </summary>
        protected override void bgWaitForVMBoot_DoWork(object sender, DoWorkEventArgs e)
        {
            HyperVBootWaitEventArgs args = (HyperVBootWaitEventArgs)e.Argument;
            Exception connectionError = null;
            
            // A pass while the VM is not running adds only one, so that wait lasts about 300
            // seconds. Ending with neither a connection nor an exception still completes normally.
            for (int i = 0; i < 300; i++)
            {
                 int start = Environment.TickCount;

                //Wait a while before trying 
                System.Threading.Thread.Sleep(1000);

                //Allow early termination of the hard wait
                if (args.vm.Running)
                {
                    try
                    {
                        if (Connection.TestRDPConnectivity(Host))
                        {
                            connectionError = null;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Kept and rethrown after the loop unless a later pass succeeds.
                        // BackgroundWorker then hands it to the completed handler as e.Error.
                        connectionError = ex;
                    }
                    finally
                    {
                        // Adds the whole seconds this pass took, including the one-second sleep,
                        // on top of the loop's own increment, so the 300-pass limit tracks elapsed
                        // time. For example, a 4.2 s pass advances i by 5 in total.
                        i += (Environment.TickCount - start)/1000;
                    }                   
                }
            }

            if (connectionError != null)
                throw connectionError;
        }



        /// <summary>
        /// Connects the RDP client after an attempt to connect via socket is successful for HyperV
        /// </summary>
        protected override void bgWaitForVMBoot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //We need to refresh the host name here, because it may well have changed now the 
            //machine is up (i.e. we may now have an ip address)
            Host = _vm.GetHostNameOrIPAddress(Config);
            //Fire the call to the common component
            base.bgWaitForVMBoot_RunWorkerCompleted(sender, e);
        }

        /// <summary>
        /// Called by base component to find out if the VM is running
        /// </summary>
        /// <returns></returns>
        protected override bool VMRunning()
        {
            return _vm.Running;
        }

        //-----------------------------
        // MODIFIED FUNCTION SECTION
        //-----------------------------

        /// <summary>
        /// Processes the connected event
        /// </summary>
        protected override void rdpConnected(object sender, EventArgs e)
        {
            //Report connection is complete
            refreshConnectionSpecificControls();
            axRDPWindow.Visible = true;
            hideLabelsRestoreDefaultText();
            OnConnectionResult(new Connection.RDPConnectionEventArgs(Connection.RDPConnectionAttemptResult.Successful, _vm.GetHostNameOrIPAddress(Config), null));
            Connectionsuccessful = true;

            //Start the button delay timer
            //Can't start the delay to early for the button, otherwise we might get spowned reconnect events in the VM
            Reconnectbuttondelay = new Timer();
            // A new timer is created on each connection, with a 2.5-second delay.
            Reconnectbuttondelay.Interval = 2500;
            Reconnectbuttondelay.Tick += new EventHandler(reconnectButtonDelay_Tick);
            Reconnectbuttondelay.Enabled = true;
        }

        /// <summary>
        /// Processes the disconnected event
        /// </summary>
        protected override void rdpDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
        {
            //See Reference http://msdn.microsoft.com/en-us/library/aa383799.aspx RDP Disconnection Codes
            refreshConnectionSpecificControls();
            hideLabelsRestoreDefaultText();

            axRDPWindow.Visible = false;
            string discStr = translateDiscReason(e.discReason);

            //Try to auto reconnect only if this is not a timeout (1), explicit disconnect (2) or didn't connect nicely (3), 
            //otherwise user is asking for disconnect so just display disconnected label and wait for reconnect    
            if (e.discReason != 1 && e.discReason != 2 && e.discReason != 3)
            {
                //Count a failed attempt
                ReconnectionAttempt++;

                //Reconnectionattempt is the number of makes so far (it inceases at the end of a read) ... 
                if (ReconnectionAttempt < 4)
                {
                    lblDisconnected.Text = String.Format(Properties.Resources.Hyper_V_Management_The_connection_attempt_failed__retrying_connection_in_5_seconds__Attempt__0__of_3_,  ReconnectionAttempt);
                    lblDisconnected.Visible = true;
                    Refresh();

                    Reconnectionwait = new Timer();
                    Reconnectionwait.Interval = 1500;
                    Reconnectionwait.Tick += new EventHandler(_reconnectionwait_Tick);
                    Reconnectionwait.Enabled = true;
                    btnReconnect.Enabled = false; 
                }
                else
                {
                    lblDisconnected.Text = String.Format(Properties.Resources.RDPWindow_rdpDisconnected_The_remote_desktop_session_has_disconnected___, discStr, e.discReason.ToString());
                    lblDisconnected.Visible = true;
                    Refresh();
                    btnReconnect.Enabled = true; 
                }
            }
            else
            {
                //Don't need to explicitly wait for reconnect, the button is already showing next to label
                if (!Reconnecting)
                {
                    btnReconnect.Enabled = true;
                }
                else
                {
                    lblDisconnected.Text = Properties.Resources.Hyper_V_Management_The_remote_desktop_connection_is_reconnecting__please_wait_;
                    lblDisconnected.Visible = true;
                    Refresh();
                }
            }

            // Shown in every branch, including the one that only enables the Reconnect button;
            // there the label keeps the default text restored above.
            lblDisconnected.Visible = true;
            Refresh();
        }

        /// <summary>
        /// Interprets disconnectReason code, if there is one ...
        /// </summary>
        /// <param name="discReason"></param>
        /// <returns></returns>
        private string translateDiscReason(int discReason)
        {
            string reasonCodes = Properties.Resources.discReasonCodes;

            string[] reasonTransition = reasonCodes.Split(new String[] { "\r\n" }, StringSplitOptions.None);

            foreach (string str in reasonTransition)
            {
                string[] reasonParts = str.Split(new String[] { "::" }, StringSplitOptions.None);

                // Every line of discReasonCodes must be code::text. A blank line, including one
                // left by a trailing CRLF, makes Convert.ToInt32 throw. A matching line without ::
                // fails on reasonParts[1].
                if (Convert.ToInt32(reasonParts[0]) == discReason)
                { 
                    return String.Format(Properties.Resources.Hyper_V_Management_The_following_error_was_reported___0_,reasonParts[1]);
                }
            }

            // Returned when no line's code matches.
            return Properties.Resources.Hyper_V_Management_The_connection_failed_for_one_of_these_reasons___;
        }

        /// <summary>
        /// Window is closed, inherits behavior from base class and adds behavior specific to this type
        /// </summary>
        protected override void VMRCWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Housekeeping
            if (!Connectionsuccessful)
            {
                // Reported as cancelled only when no connection ever succeeded. The host is empty
                // because none was connected.
                OnConnectionResult(new Connection.RDPConnectionEventArgs(Connection.RDPConnectionAttemptResult.Cancelled, String.Empty, null));
            }

            //Run the base behavior
            base.VMRCWindow_FormClosing(sender, e);
        }

        //-------------------

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RDPWindow));
        }
    }
}
