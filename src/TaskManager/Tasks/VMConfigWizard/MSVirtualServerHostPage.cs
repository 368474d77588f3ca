/*
 * Page where the user enters a Virtual Server address and the wizard proves it works by connecting
 * and listing VMs. Tests run inside a TaskForm dialog that calls Test as a stepwise task, storing
 * the connection and VM collection in the shared MSVirtualServerContext for later pages.
 * _validated records a passing test; Activate, Cleanup and any address edit clear it, and Next
 * runs the test itself when needed. A forward Activate creates a fresh context, while Previous
 * disconnects through a second TaskForm run of the Cleanup overload.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
    internal class MSVirtualServerHostPage : System.Windows.Forms.UserControl, IWizardPage
    {
        private VMConfigWizard _host;
        /// <summary>
        /// True only after a test run ends with the dialog returning OK for the current address.
        /// </summary>
        private bool _validated;
        /// <summary>
        /// Lets the address be loaded from Config on the first visit only, so later visits keep
        /// what the user typed.
        /// </summary>
        private bool _activated;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.PictureBox imgTestResult;
        private System.Windows.Forms.Label lblTestResult;
        private System.Windows.Forms.ToolTip tooltip;

        /// <summary>
        /// Indexed by the TestTask values passed to SetTaskStatus, so the order must match the
        /// enum.
        /// </summary>
        private static string[] TestTaskLabels = new string[]
        {
            "Disconnecting from the previous Virtual Server...",
            "Connecting to Virtual Server...",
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
        }

        private static string[] CleanupTaskLabels = new string[]
        {
            "Disconnecting from Virtual Server...",
        };

        private enum CleanupTask
        {
            Disconnect,
        }

        private class CleanupParams
        {
        }
        
        private Config Config
        {
            get { return _host.Config; }
        }
        private MSVirtualServerContext Context
        {
            get { return _host.ProviderContext as MSVirtualServerContext; }
        }

        public MSVirtualServerHostPage(VMConfigWizard host)
        {
            _host = host;
            InitializeComponent();
        }

        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            _validated = false;
            lblTestResult.Text = null;
            imgTestResult.Image = null;

            if (forward)
            {
                // Only a forward arrival replaces the shared context, dropping any earlier
                // connection and VM list; coming back from a later page keeps them.
                _host.ProviderContext = new MSVirtualServerContext();
            }

            if (!_activated)
            {
                txtAddress.Text = this.Config.vmprovider_host_address;
            }

            _activated = true;

            ConfigChanged(null, null);

            return true;
        }

        public bool Next()
        {
            // Next tests on demand, so the user need not press Test; the address reaches Config
            // only after a pass.
            if (!_validated) RunTest();
            if (!_validated) return false;

            this.Config.vmprovider_host_address = txtAddress.Text;

            return _validated;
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
            imgTestResult.Image = null;

            CleanupParams p = new CleanupParams();

            // The method group Cleanup here binds to the private Cleanup(TaskForm.IFunctionArgs)
            // overload, which does the disconnect inside the dialog.
            using (TaskForm tf = new TaskForm("Performing finalization tasks",
                CleanupTaskLabels, Cleanup, p))
            {
                tf.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
                tf.ShowDialog(this);
            }
        }
        
        public int HelpContext
        {
            get { return 16269; }
        }
        
        public string Title
        {
            get { return "Microsoft Virtual Server connection"; }
        }
        
        public string SubTitle
        {
            get { return "Enter the Virtual Server host machine name or IP address"; }
        }
        #endregion

        /// <summary>
        /// Each step first sets message and step, so a failure marks the right row and wraps the
        /// cause in that step's text; cancellation is checked between steps and marks the current
        /// row Cancelled.
        /// </summary>
        private void Test(TaskForm.IFunctionArgs e)
        {
            // steps, labels and max progress value must be kept in sync
            TestTask step = TestTask.Connect;
            string message = "Task failed";

            try
            {
                if (e.CancelRequested) throw new TaskForm.Cancel();

                TestParams p = (TestParams)e.Argument;

                message = "Failed to disconnect from the previous Virtual Server. Please restart the wizard.";
                step = TestTask.Disconnect;
                e.SetTaskStatus((int)step, TaskForm.Status.Busy);

                // Drops any connection from an earlier test before connecting to the possibly
                // changed address.
                if (Context.provider != null)
                    Context.provider.Disconnect();
                Context.provider = null;

                e.SetTaskStatus((int)step, TaskForm.Status.Success);

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "Failed to connect to the Virtual Server. Please check the server address.";
                step = TestTask.Connect;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                Context.provider = new VSWVirtualServer(p.server_address);
                e.SetTaskStatus((int)step, TaskForm.Status.Success);

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "Failed to retrieve a list of available VMs.";
                step = TestTask.EnumVMs;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                Context.vms = Context.provider.VMCollection;

                if (e.CancelRequested) throw new TaskForm.Cancel();

                message = "No VMs available. At least one VM is required to proceed.";
                // An empty or missing VM list is thrown as a plain exception so the catch below
                // marks EnumVMs failed with the no-VMs message.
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
                // The original error is kept as the inner exception under the step message.
                throw new Exception(message, ex);
            }
        }

        private void RunTest()
        {
            _validated = false;
            lblTestResult.Text = null;
            imgTestResult.Image = null;

            if (String.IsNullOrEmpty(txtAddress.Text))
            {
                MessageBox.Show(this, "Please specify a server address.", "BriveTor VM Configuration",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TestParams p = new TestParams();
            p.server_address = txtAddress.Text;

            // Works on a copy so the static labels stay intact between runs.
            string[] labels = new string[TestTaskLabels.Length];

            TestTaskLabels.CopyTo(labels, 0);

            // With no earlier connection there is nothing to disconnect, so that row's label is
            // passed as null.
            if (Context.provider == null)
                labels[0] = null;

            using (TaskForm tf = new TaskForm("Testing the connection to the Virtual Server", labels, Test, p))
            {
                tf.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
                // Only DialogResult.OK counts as a pass; any other result leaves _validated false
                // and the label empty.
                if (tf.ShowDialog(this) == DialogResult.OK)
                {
                    lblTestResult.Text = "Success";
                    lblTestResult.ForeColor = Color.DarkGreen;
                    _validated = true;
                }
            }
        }

        /// <summary>
        /// Runs inside the dialog opened by Cleanup(); disconnects and clears the provider,
        /// reporting its single step the same way Test does.
        /// </summary>
        private void Cleanup(TaskForm.IFunctionArgs e)
        {
            // steps, labels and max progress value must be kept in sync
            CleanupTask step = CleanupTask.Disconnect;
            string message = "Task failed";
            try
            {
                if (e.CancelRequested) throw new TaskForm.Cancel();

                CleanupParams p = (CleanupParams)e.Argument;

                message = "Failed to disconnect from Virtual Server. You may need to restart the wizard.";
                step = CleanupTask.Disconnect;

                e.SetTaskStatus((int)step, TaskForm.Status.Busy);
                if (Context.provider != null)
                    Context.provider.Disconnect();
                Context.provider = null;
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

        /// <summary>
        /// Any address edit discards the last test; Test and the wizard's Next are both enabled by
        /// a non-empty address, and Next then runs the test.
        /// </summary>
        private void ConfigChanged(object sender, EventArgs e)
        {
            _validated = false;

            btnTest.Enabled = _host.NextEnabled = !String.IsNullOrEmpty(txtAddress.Text);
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

        /// <summary>
        /// Designer layout; the address box's designer text is replaced by Config's address on the
        /// first Activate, and its TextChanged is wired to ConfigChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label5 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.imgTestResult = new System.Windows.Forms.PictureBox();
            this.lblTestResult = new System.Windows.Forms.Label();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Server &address";
            // 
            // txtAddress
            // 
            this.txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAddress.Location = new System.Drawing.Point(2, 16);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(447, 20);
            this.txtAddress.TabIndex = 1;
            this.txtAddress.Text = "127.0.0.1";
            this.tooltip.SetToolTip(this.txtAddress, "The hostname or IP address of the Virtual Server. Only locally installed Virtual Servers are supported so typically this should be localhost.");
            this.txtAddress.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.AutoSize = true;
            this.btnTest.Location = new System.Drawing.Point(375, 50);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 3;
            this.btnTest.Text = "&Test";
            this.tooltip.SetToolTip(this.btnTest, "Confirm the Virtual Server is accessible");
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // imgTestResult
            // 
            this.imgTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imgTestResult.Location = new System.Drawing.Point(353, 53);
            this.imgTestResult.Name = "imgTestResult";
            this.imgTestResult.Size = new System.Drawing.Size(16, 16);
            this.imgTestResult.TabIndex = 13;
            this.imgTestResult.TabStop = false;
            // 
            // lblTestResult
            // 
            this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTestResult.Location = new System.Drawing.Point(0, 53);
            this.lblTestResult.Name = "lblTestResult";
            this.lblTestResult.Size = new System.Drawing.Size(347, 16);
            this.lblTestResult.TabIndex = 2;
            this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MSVirtualServerHostPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblTestResult);
            this.Controls.Add(this.imgTestResult);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.label5);
            this.Name = "MSVirtualServerHostPage";
            this.Size = new System.Drawing.Size(450, 400);
            ((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
