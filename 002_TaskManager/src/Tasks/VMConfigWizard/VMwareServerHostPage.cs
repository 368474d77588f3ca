using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper.VMWareVM;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
    /// <summary>
    /// The VMware Server connection page: the host, its port and the account to log on with; Next (or Test) connects
    /// and lists the host's virtual machines for the next page.
    /// </summary>
    internal class VMwareServerHostPage : System.Windows.Forms.UserControl, IWizardPage
    {
        private VMConfigWizard _host;
        private bool _validated;
        private bool _activated;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblTestResult;
        private System.Windows.Forms.ToolTip tooltip;

        private static string[] TestTaskLabels = new string[]
        {
            "Disconnecting from the previous VMware Server...",
            "Connecting to VMware Server...",
            "Retrieving the list of virtual machines...",
        };
        private enum TestTask
        {
            Disconnect,
            Connect,
            EnumVMs
        }
        private class TestParams
        {
            public string server_address;
            public int port;
            public string username;
            public string password;
        }

        private Config Config
        {
            get { return _host.Config; }
        }
        private VMwareServerContext Context
        {
            get { return _host.ProviderContext as VMwareServerContext; }
        }

        public VMwareServerHostPage(VMConfigWizard host)
        {
            _host = host;
            InitializeComponent();
        }

        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            _validated = false;
            lblTestResult.Text = null;

            if (forward)
            {
                _host.ProviderContext = new VMwareServerContext();
            }

            if (!_activated)
            {
                txtAddress.Text = this.Config.vmprovider_host_address;
                txtPort.Text = String.IsNullOrEmpty(this.Config.vmware_host_port) ? "8333" : this.Config.vmware_host_port;
                txtUsername.Text = this.Config.vmware_username;
                txtPassword.Text = this.Config.vmware_password;
            }

            _activated = true;

            ConfigChanged(null, null);

            return true;
        }

        public bool Next()
        {
            if (!_validated) RunTest();
            if (!_validated) return false;

            this.Config.vmprovider_host_address = txtAddress.Text;
            this.Config.vmware_host_port = txtPort.Text;
            this.Config.vmware_username = txtUsername.Text;
            this.Config.vmware_password = txtPassword.Text;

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

            if (Context != null && Context.provider != null)
            {
                Context.provider.Disconnect();
                Context.provider = null;
            }
        }

        public int HelpContext
        {
            get { return 16266; }
        }

        public string Title
        {
            get { return "VMware Server connection"; }
        }

        public string SubTitle
        {
            get { return "Enter the VMware Server host, its port and the account to connect with"; }
        }
        #endregion

        private void Test(TaskForm.IFunctionArgs e)
        {
            // steps, labels and max progress value must be kept in sync
            TestTask step = TestTask.Connect;
            string message = "Task failed";

            try
            {
                if (e.CancelRequested) throw new TaskForm.Cancel();

                TestParams p = (TestParams)e.Argument;

                message = "Failed to disconnect from the previous VMware Server. Please restart the wizard.";
                step = TestTask.Disconnect;
                e.SetTaskStatus((int)step, TaskForm.Status.Busy);

                if (Context.provider != null)
                    Context.provider.Disconnect();
                Context.provider = null;

                e.SetTaskStatus((int)step, TaskForm.Status.Success);

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "Failed to connect to the VMware Server. Please check the server address, port and account.";
                step = TestTask.Connect;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                Context.provider = new VMWareServer(p.server_address, p.port, p.username, p.password, () => e.CancelRequested);
                e.SetTaskStatus((int)step, TaskForm.Status.Success);

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "Failed to retrieve a list of available VMs.";
                step = TestTask.EnumVMs;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                Context.vms = Context.provider.VMCollection;

                message = "No VMs available. At least one VM is required to proceed.";
                if (Context.vms == null || Context.vms.Count == 0) throw new Exception();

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
            p.server_address = txtAddress.Text;
            p.port = port;
            p.username = txtUsername.Text;
            p.password = txtPassword.Text;

            string[] labels = new string[TestTaskLabels.Length];
            TestTaskLabels.CopyTo(labels, 0);
            if (Context.provider == null)
                labels[0] = null;

            using (TaskForm tf = new TaskForm("Testing the connection to the VMware Server", labels, Test, p))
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

        // a label above its text box, at the given height
        private TextBox AddField(string label, string tip, int top)
        {
            Label caption = new Label();
            caption.AutoSize = true;
            caption.Location = new Point(0, top);
            caption.Text = label;
            TextBox box = new TextBox();
            box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            box.Location = new Point(2, top + 16);
            box.Size = new Size(447, 20);
            box.TextChanged += new System.EventHandler(this.ConfigChanged);
            this.tooltip.SetToolTip(box, tip);
            this.Controls.Add(caption);
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.btnTest = new System.Windows.Forms.Button();
            this.lblTestResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.txtAddress = AddField("Server &address", "The hostname or IP address of the VMware Server.", 0);
            this.txtPort = AddField("&Port", "The port of the VMware Server's web service (8333 by default).", 42);
            this.txtUsername = AddField("&User name", "The account that manages the virtual machines on the VMware Server.", 84);
            this.txtPassword = AddField("Pass&word", "The password of the account.", 126);
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(375, 176);
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.Text = "&Test";
            this.tooltip.SetToolTip(this.btnTest, "Confirm the VMware Server is accessible");
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblTestResult
            // 
            this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTestResult.Location = new System.Drawing.Point(0, 179);
            this.lblTestResult.Size = new System.Drawing.Size(347, 16);
            this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VMwareServerHostPage
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblTestResult);
            this.Controls.Add(this.btnTest);
            this.Name = "VMwareServerHostPage";
            this.Size = new System.Drawing.Size(450, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
