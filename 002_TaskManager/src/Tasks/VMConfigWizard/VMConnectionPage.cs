using System;
using System.Drawing;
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
    internal class VMConnectionPage : System.Windows.Forms.UserControl, IWizardPage
    {
        private VMConfigWizard _host;
        private bool _validated;
        private bool _activated;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblTestResult;
        private System.Windows.Forms.ToolTip tooltip;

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

        private Config Config
        {
            get { return _host.Config; }
        }

        public VMConnectionPage(VMConfigWizard host)
        {
            _host = host;
            InitializeComponent();
        }

        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            _validated = false;
            lblTestResult.Text = null;

            if (!_activated)
            {
                txtAddress.Text = this.Config.vm_address;
                txtPort.Text = this.Config.remoteadmin_tcp_port;
            }
            _activated = true;

            ConfigChanged(null, null);

            return true;
        }

        public bool Next()
        {
            if (!_validated) RunTest();
            if (!_validated) return false;

            this.Config.vm_address = txtAddress.Text;
            this.Config.remote_admin_comms = VMExecutionTask.Config.RemoteAdminCommsEnum.TCP;
            this.Config.remoteadmin_tcp_port = txtPort.Text;

            return true;
        }

        public bool Previous()
        {
            Cleanup();

            return true;
        }

        public void Cleanup()
        {
            _validated = false;
            lblTestResult.Text = null;

            if (_host.RemoteAdminTransport != null)
            {
                _host.RemoteAdminTransport.Dispose();
            }
            _host.RemoteAdminTransport = null;
            _host.RemoteAdmin = null;
        }

        public int HelpContext
        {
            get { return 16262; }
        }

        public string Title
        {
            get { return "Virtual machine connection"; }
        }

        public string SubTitle
        {
            get { return "Enter the address of the VM and the port its RemoteAdmin agent listens on"; }
        }
        #endregion

        private void Test(TaskForm.IFunctionArgs e)
        {
            TestTask step = TestTask.Connect;
            string message = "Failed to connect to the RemoteAdmin agent. Please check the VM address and port, and that the agent runs in the VM.";

            try
            {
                if (e.CancelRequested) throw new TaskForm.Cancel();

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
                throw new Exception(message, ex);
            }
        }

        private void RunTest()
        {
            _validated = false;
            lblTestResult.Text = null;

            int port;
            if (!Int32.TryParse(txtPort.Text, out port))
            {
                MessageBox.Show(this, "Please specify the port as a number.", "BriveTor VM Configuration",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TestParams p = new TestParams();
            p.vm_address = txtAddress.Text;
            p.port = port;

            using (TaskForm tf = new TaskForm("Testing the connection to the virtual machine", TestTaskLabels, Test, p))
            {
                tf.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
                if (tf.ShowDialog(this) == DialogResult.OK)
                {
                    lblTestResult.Text = "Success";
                    lblTestResult.ForeColor = Color.DarkGreen;
                    _validated = true;
                }
            }
        }

        private void ConfigChanged(object sender, EventArgs e)
        {
            _validated = false;

            btnTest.Enabled = _host.NextEnabled = !String.IsNullOrEmpty(txtAddress.Text) && !String.IsNullOrEmpty(txtPort.Text);
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            RunTest();
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblTestResult = new System.Windows.Forms.Label();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Text = "VM &address";
            // 
            // txtAddress
            // 
            this.txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAddress.Location = new System.Drawing.Point(2, 16);
            this.txtAddress.Size = new System.Drawing.Size(447, 20);
            this.tooltip.SetToolTip(this.txtAddress, "The hostname or IP address of the virtual machine, e.g. 10.1.1.25");
            this.txtAddress.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 42);
            this.label2.Text = "RemoteAdmin TCP &port";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(2, 58);
            this.txtPort.Size = new System.Drawing.Size(100, 20);
            this.tooltip.SetToolTip(this.txtPort, "The TCP port the RemoteAdmin agent in the virtual machine listens on");
            this.txtPort.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(375, 92);
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.Text = "&Test";
            this.tooltip.SetToolTip(this.btnTest, "Confirm the RemoteAdmin agent in the VM is reachable");
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblTestResult
            // 
            this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTestResult.Location = new System.Drawing.Point(0, 95);
            this.lblTestResult.Size = new System.Drawing.Size(347, 16);
            this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VMConnectionPage
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblTestResult);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.label1);
            this.Name = "VMConnectionPage";
            this.Size = new System.Drawing.Size(450, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
