using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
    /// <summary>
    /// The connection to the RemoteAdmin agent inside the virtual machine: the VM's address and the agent's TCP port
    /// (the wizard supports TCP only); Next (or Test) connects, and the next pages talk to the agent over it.
    /// </summary>
    internal class VMConnectionPage : ConnectionTestPage
    {
        /// <summary>
        /// One label per TestTask value, in the same order, because the step number doubles as the
        /// label index.
        /// </summary>
        private static string[] TestTaskLabels = new string[]
        {
            "Connecting to the RemoteAdmin agent in the VM...",
        };
        private enum TestTask
        {
            Connect
        }
        private class TestParams
        {
            public string vm_address;
            public int port;
        }

        public VMConnectionPage(VMConfigWizard host)
            : base(host)
        {
            InitializeComponent();
        }

        #region IWizardPage Members
        protected override void LoadConfig()
        {
            txtAddress.Text = this.Config.vm_address;
            txtPort.Text = this.Config.remoteadmin_tcp_port;
        }

        protected override void SaveConfig()
        {
            this.Config.vm_address = txtAddress.Text;
            // The wizard always saves TCP as the transport, whatever the configuration held
            // before.
            this.Config.remote_admin_comms = VMExecutionTask.Config.RemoteAdminCommsEnum.TCP;
            this.Config.remoteadmin_tcp_port = txtPort.Text;
        }

        /// <summary>
        /// The transport is disposed and both host fields are cleared, so later pages never see a
        /// client whose transport has gone.
        /// </summary>
        protected override void Disconnect()
        {
            if (_host.RemoteAdminTransport != null)
            {
                _host.RemoteAdminTransport.Dispose();
            }
            _host.RemoteAdminTransport = null;
            _host.RemoteAdmin = null;
        }

        public override int HelpContext
        {
            get { return 16262; }
        }

        public override string Title
        {
            get { return "Virtual machine connection"; }
        }

        public override string SubTitle
        {
            get { return "Enter the address of the VM and the port its RemoteAdmin agent listens on"; }
        }
        #endregion

        protected override string TestTitle
        {
            get { return "Testing the connection to the virtual machine"; }
        }

        protected override string[] TestLabels()
        {
            return TestTaskLabels;
        }

        /// <summary>
        /// Test reads the address from this snapshot rather than from the text box.
        /// </summary>
        protected override object TestArgument(int port)
        {
            TestParams p = new TestParams();
            p.vm_address = txtAddress.Text;
            p.port = port;
            return p;
        }

        protected override void Test(TaskForm.IFunctionArgs e)
        {
            TestTask step = TestTask.Connect;
            string message = "Failed to connect to the RemoteAdmin agent. Please check the VM address and port, and that the agent runs in the VM.";

            try
            {
                if (e.CancelRequested) throw new TaskForm.Cancel();

                // Cleanup runs before the host's transport and client are replaced by a new pair.
                TestParams p = (TestParams)e.Argument;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                Cleanup();
                _host.RemoteAdminTransport = new TCPTransport(p.vm_address, p.port, null);
                _host.RemoteAdmin = new RemoteAdminClient(_host.RemoteAdminTransport);
                e.SetTaskStatus((int)step, TaskForm.Status.Success);
            }
            catch (TaskForm.Cancel)
            {
                e.SetTaskStatus((int)step, TaskForm.Status.Cancelled);
                throw;
            }
            catch (Exception ex)
            {
                e.SetTaskStatus((int)step, TaskForm.Status.Failure);
                // The user sees the fixed message; the real cause is kept as the inner exception.
                throw new Exception(message, ex);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txtAddress = AddField("VM &address", "The hostname or IP address of the virtual machine, e.g. 10.1.1.25", 0);
            this.txtPort = AddField("RemoteAdmin TCP &port", "The TCP port the RemoteAdmin agent in the virtual machine listens on", 42);
            this.txtPort.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.txtPort.Size = new System.Drawing.Size(100, 20);
            AddTest("Confirm the RemoteAdmin agent in the VM is reachable", 92, "VMConnectionPage");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
