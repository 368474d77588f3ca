using System;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper.VMWareVM;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
    /// <summary>
    /// The VMware Server connection page: the host, its port and the account to log on with; Next (or Test) connects
    /// and lists the host's virtual machines for the next page.
    /// </summary>
    internal class VMwareServerHostPage : ConnectionTestPage
    {
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;

        /// <summary>
        /// Order must match TestTask, since labels are indexed by (int)step; a null entry hides
        /// that step.
        /// </summary>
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

        private VMwareServerContext Context
        {
            get { return _host.ProviderContext as VMwareServerContext; }
        }

        public VMwareServerHostPage(VMConfigWizard host)
            : base(host)
        {
            InitializeComponent();
        }

        #region IWizardPage Members
        protected override void NewContext()
        {
            _host.ProviderContext = new VMwareServerContext();
        }

        protected override void LoadConfig()
        {
            txtAddress.Text = this.Config.vmprovider_host_address;
            // Falls back to 8333 when nothing is saved, the default given in the port field's
            // hint.
            txtPort.Text = String.IsNullOrEmpty(this.Config.vmware_host_port) ? "8333" : this.Config.vmware_host_port;
            txtUsername.Text = this.Config.vmware_username;
            txtPassword.Text = this.Config.vmware_password;
        }

        protected override void SaveConfig()
        {
            this.Config.vmprovider_host_address = txtAddress.Text;
            this.Config.vmware_host_port = txtPort.Text;
            this.Config.vmware_username = txtUsername.Text;
            this.Config.vmware_password = txtPassword.Text;
        }

        /// <summary>
        /// Only the connection is dropped; the VM list stays in the context.
        /// </summary>
        protected override void Disconnect()
        {
            if (Context != null && Context.provider != null)
            {
                Context.provider.Disconnect();
                Context.provider = null;
            }
        }

        public override int HelpContext
        {
            get { return 16266; }
        }

        public override string Title
        {
            get { return "VMware Server connection"; }
        }

        public override string SubTitle
        {
            get { return "Enter the VMware Server host, its port and the account to connect with"; }
        }
        #endregion

        protected override string TestTitle
        {
            get { return "Testing the connection to the VMware Server"; }
        }

        protected override string[] TestLabels()
        {
            string[] labels = new string[TestTaskLabels.Length];
            TestTaskLabels.CopyTo(labels, 0);
            // The Disconnect row is hidden when there is no earlier connection. The static array
            // is copied so it is never changed.
            if (Context.provider == null)
                labels[0] = null;
            return labels;
        }

        protected override object TestArgument(int port)
        {
            TestParams p = new TestParams();
            p.server_address = txtAddress.Text;
            p.port = port;
            p.username = txtUsername.Text;
            p.password = txtPassword.Text;
            return p;
        }

        protected override void Test(TaskForm.IFunctionArgs e)
        {
            // steps, labels and max progress value must be kept in sync
            TestTask step = TestTask.Connect;
            // Replaced before each step, so a failure reports what that step was doing.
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
                // Cleared even when there was no provider, so a failed connect below leaves null
                // rather than the old connection.
                Context.provider = null;

                e.SetTaskStatus((int)step, TaskForm.Status.Success);

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "Failed to connect to the VMware Server. Please check the server address, port and account.";
                step = TestTask.Connect;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                // The cancel callback lets a slow connect stop when the user cancels.
                Context.provider = new VMWareServer(p.server_address, p.port, p.username, p.password, () => e.CancelRequested);
                e.SetTaskStatus((int)step, TaskForm.Status.Success);

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "Failed to retrieve a list of available VMs.";
                step = TestTask.EnumVMs;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                Context.vms = Context.provider.VMCollection;

                // An empty or missing list fails this step. The bare exception is wrapped below
                // with this message.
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txtAddress = AddField("Server &address", "The hostname or IP address of the VMware Server.", 0);
            this.txtPort = AddField("&Port", "The port of the VMware Server's web service (8333 by default).", 42);
            this.txtUsername = AddField("&User name", "The account that manages the virtual machines on the VMware Server.", 84);
            this.txtPassword = AddField("Pass&word", "The password of the account.", 126);
            this.txtPassword.UseSystemPasswordChar = true;
            AddTest("Confirm the VMware Server is accessible", 176, "VMwareServerHostPage");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
