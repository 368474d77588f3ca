/*
 * A wizard page where the user chooses a VMware Workstation .vmx file by typing, browsing or
 * dragging a file onto the text box, and proves it usable before moving on. The Test run executes
 * inside a TaskForm dialog and rebuilds the shared Workstation context: it disconnects any earlier
 * provider, connects a new VMWareWorkstation, opens the VM and enumerates its snapshots, requiring
 * at least one. _validated gates Next, and any edit to the path clears it. Next stores the path in
 * Config.vm_identifier only after a successful test. Cleanup disconnects the provider through a
 * second TaskForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


using BriveTor.LanroNia.VMManagement;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common.VMWrapper.VMWareVM;
using BriveTor.ASM.Common.Controls;

using VMProviders = BriveTor.ASM.Common.VMProviders;


namespace TaskManager.Tasks.VMConfigWizard
{
    internal class VMwareWorkstationVMPage : System.Windows.Forms.UserControl, IWizardPage
    {
        /// <summary>
        /// Config and ProviderContext are read through the host on every access, so they always
        /// reflect what the wizard currently holds.
        /// </summary>
        private VMConfigWizard _host;
        private Config Config { get { return _host.Config; } }

        /// <summary>
        /// Null whenever the wizard's ProviderContext is not a VMwareWorkstationContext; Activate
        /// with forward true installs a fresh one before any test can run.
        /// </summary>
        private VMwareWorkstationContext Context { get { return _host.ProviderContext as VMwareWorkstationContext; } }

        /// <summary>
        /// True only after a test succeeded for the current text; Activate, Cleanup, RunTest and
        /// every path edit reset it.
        /// </summary>
        private bool _validated = false;
        /// <summary>
        /// Makes the prefill from the original configuration happen once per page instance, so a
        /// path typed before going back and forth survives.
        /// </summary>
        private bool _activated = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtVMXPath;
        private System.Windows.Forms.ToolTip tooltip;
        private System.Windows.Forms.Label lblTestResult;
        private System.Windows.Forms.PictureBox imgTestResult;
        private System.Windows.Forms.Button btnTest;
       
        public VMwareWorkstationVMPage(VMConfigWizard host)
        {
            _host = host;             
            InitializeComponent();
        }

       
        #region IWizardPage Members

        public bool Activate(bool forward)
        {
            // A result from an earlier visit is discarded, so re-entering the page always requires
            // a new test.
            _validated = false;
            lblTestResult.Text = null;
            imgTestResult.Image = null;

            // Only forward entry replaces the context; coming back from a later page keeps the
            // provider and VM that were opened there.
            if (forward)
            {
                _host.ProviderContext = new VMwareWorkstationContext();
            }

            // Prefills only when editing a configuration that already used this provider, so
            // another provider's identifier is never shown as a .vmx path.
            if (!_activated && (Config.provider == _host.OriginalProvider))
            {
                txtVMXPath.Text = _host.OriginalVMIdentifier;
            }
            _activated = true;

            // Syncs the Test and wizard Next buttons with the current text even if the prefill did
            // not change it.
            ConfigChanged(null, null);

            return true;
        }

        /// <summary>
        /// Runs the test on demand if the user never pressed Test; a failed or cancelled test
        /// leaves _validated false and keeps the wizard on this page.
        /// </summary>
        public bool Next()
        {
            if (!_validated)
            {
                RunTest();
            }
            if (!_validated)
            {
                return false;
            }

            // Stored only here, after validation, so the config never holds an untested path.
            Config.vm_identifier = txtVMXPath.Text;
        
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
            imgTestResult.Image = null;
            
            CleanupParams args = new CleanupParams();
            // Passes the private Cleanup(IFunctionArgs) overload as the dialog's worker;
            // CleanupParams carries no data.
            using (TaskForm form = new TaskForm("Performing finalization tasks", CleanupTaskLabels, new TaskForm.Function(Cleanup), args))
            {
                form.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
                form.ShowDialog(this);
            }     
       }

        public int HelpContext { get { return 16260; } }

        public string Title { get { return "VMware Workstation virtual machine"; } }

        public string SubTitle { get { return "Select the virtual machine you want to use"; } }        
        #endregion

        #region Testing        
        /// <summary>
        /// Order must match TestTask, because each step reports progress by casting its enum value
        /// to the label index.
        /// </summary>
        private static string[] TestTaskLabels = 
        {
            "Disconnecting the previous VM...",            
            "Connecting to VMware Workstation...",
            "Opening the VM...",
            "List available snapshots...",            
        };

        private enum TestTask
        {
            Disconnect,           
            Connect,
            OpenVM,
            EnumSnapshots,            
        };
        private class TestParams
        {
            public string vmx_path;
        };        
        /// <summary>
        /// Worker run by the TaskForm dialog; it reads the path from e.Argument and leaves the
        /// opened provider, VM and snapshot tree in the shared context for later pages.
        /// </summary>
        private void Test(TaskForm.IFunctionArgs e)        
        {                
            TestTask task = TestTask.Disconnect;
            // Updated before each step so a failure is wrapped with the message for the step that
            // was running.
            string msgfail = "Task failed";            
            try
            {
                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                TestParams args= (TestParams)e.Argument;              

                // -------------------- Disconnect the previous VM           
                msgfail = "Failed to disconnect from the previous VM. Please restart the wizard.";
                task = TestTask.Disconnect;
                e.SetTaskStatus((int)task, TaskForm.Status.Started);

                // The old VM is dropped before its provider is disconnected, and the provider is
                // nulled even after a disconnect call, so a repeat test always starts from a new
                // connection.
                Context.vm = null;
                if (Context.provider != null)
                {
                    Context.provider.Disconnect();
                }
                Context.provider = null;

                e.SetTaskStatus((int)task, TaskForm.Status.Done);

                // -------------------- Connecting to VMware Workstation  
                msgfail = "Failed to connect to VMware Workstation";
                task = TestTask.Connect;
                e.SetTaskStatus((int)task, TaskForm.Status.Started);

                // The delegate lets the provider poll the dialog's cancel request during a long
                // connect.
                Context.provider = new VMWareWorkstation(delegate() { return e.CancelRequested; });
                e.SetTaskStatus((int)task, TaskForm.Status.Done);

                // -------------------- Opening the VM            
                msgfail = "Failed to open the VMX file";
                task = TestTask.OpenVM;
                e.SetTaskStatus((int)task, TaskForm.Status.Started);

                Context.vm = Context.provider.GetVM(args.vmx_path) as VMWareVirtualMachine;

                e.SetTaskStatus((int)task, TaskForm.Status.Done);

                // -------------------- Looking for available snapshots
                msgfail = "Failed to list available snapshots";
                task = TestTask.EnumSnapshots;
                e.SetTaskStatus((int)task, TaskForm.Status.Started);

                // Also fills Context.snapshot_path through the out parameter.
                Context.snapshots = Context.vm.EnumerateSnapshots(out Context.snapshot_path);

                msgfail = "The selected VM has no snapshot available. Please select a VM that already has at least one snapshot";
                // A VM with an empty snapshot tree counts as a failure; the plain exception is
                // caught below and wrapped with the message set just above.
                if (Context.snapshots.Children.Count == 0)
                {
                    throw new Exception();
                }

                e.SetTaskStatus((int)task, TaskForm.Status.Done);
            }
            catch (TaskForm.Cancel)
            {                
                // Cancellation is shown as Cancelled and rethrown unchanged, not wrapped as a
                // failure.
                e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
                throw;
            }
            catch (Exception x)
            {
                // Any other error marks the current step Failed and is rethrown with the step's
                // message and the original as the inner exception.
                e.SetTaskStatus((int)task, TaskForm.Status.Failed);
                throw new Exception(msgfail, x);
            }        
        }

        /// <summary>
        /// Shows the test dialog; only a DialogResult.OK sets _validated and the green Success
        /// label, while any other result leaves the label empty.
        /// </summary>
        private void RunTest()
        {
            _validated = false;
            lblTestResult.Text = null;
            imgTestResult.Image = null;

            // An empty path stops here with a message and no dialog, leaving _validated false.
            if (string.IsNullOrEmpty(txtVMXPath.Text))
            {
                MessageBox.Show(this, "Please specify a .vmx file", "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TestParams args = new TestParams();
            args.vmx_path = txtVMXPath.Text;

            // A copy is used so the shared static label array is never altered.
            string[] labels = new string[TestTaskLabels.Length];
            TestTaskLabels.CopyTo(labels, 0);
            // With no provider connected there is nothing to disconnect, so that step's label is
            // set to null.
            if (Context.provider == null)
            {
                labels[(int)TestTask.Disconnect] = null;
            }
            using (TaskForm form = new TaskForm("Opening the virtual machine", labels, new TaskForm.Function(Test), args))
            {
                form.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    lblTestResult.Text = "Success";
                    lblTestResult.ForeColor = Color.DarkGreen;

                    _validated = true;
                }          
            }
        }  
        #endregion

        #region Cleanup
        private static string[] CleanupTaskLabels = 
        { 
            "Disconnecting from VMware Workstation ..." 
        };
       
        private enum CleanupTask
        {
            Disconnect,
        };

        private class CleanupParams
        {
            public CleanupParams(){}
        };

        /// <summary>
        /// Worker for the cleanup dialog; it releases the VM and provider the same way the first
        /// test step does.
        /// </summary>
        private void Cleanup(TaskForm.IFunctionArgs e)
        {
            CleanupTask task = CleanupTask.Disconnect;
            string msgfail = "Task failed";
            try
            {
                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                CleanupParams args = (CleanupParams)e.Argument;              
                
                // -------------------- Disconnecting from VMware Workstation
                msgfail = "Failed to disconnect from VMware Workstation. You may need to restart the wizard.";
                task = CleanupTask.Disconnect;
                e.SetTaskStatus((int)task, TaskForm.Status.Started);

                Context.vm = null;
                if (Context.provider != null)
                {
                    Context.provider.Disconnect();
                }
                // Nulled even after Disconnect, so a later test never reuses a disconnected
                // provider.
                Context.provider = null;

                e.SetTaskStatus((int)task, TaskForm.Status.Done);
            }
            catch (TaskForm.Cancel)
            {                
                e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
                throw;
            }
            catch (Exception x)
            {
                e.SetTaskStatus((int)task, TaskForm.Status.Failed);
                throw new Exception(msgfail, x);
            } 
        }       
        #endregion

        #region Events
        #region File drag'n'drop        
        /// <summary>
        /// Only the first dropped item is checked; the drop is offered when it names an existing
        /// file, whatever its extension.
        /// </summary>
        private void txtVMXPath_DragEnter(object sender, DragEventArgs e)
        {
            string[] fileList = e.Data.GetData(DataFormats.FileDrop) as string[];
            if ((fileList != null) && File.Exists(fileList[0]))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void txtVMXPath_DragDrop(object sender, DragEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            string[] fileList = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Setting Text raises TextChanged, which calls ConfigChanged and invalidates any
            // earlier test.
            if ((fileList != null) && File.Exists(fileList[0]))
            {
                tb.Text = fileList[0];
            }
        }
#endregion

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // CheckFileExists means only an existing file can be returned.
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.CheckFileExists = true;
                ofd.ValidateNames = true;
                ofd.Multiselect = false;
                ofd.Filter = "vmx files (*.vmx)|*.vmx|All files (*.*)|*.*";
                ofd.Title = "Select the VM's vmx file";

                // Cancelling the dialog leaves the current path and validation state untouched.
                if (ofd.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                txtVMXPath.Text = ofd.FileName;

                ConfigChanged(sender, e);
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "Failed to browse for VMX file due to error " + x.Message, "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            RunTest();
        }

        /// <summary>
        /// Handler for TextChanged and also called directly; any change to the path invalidates the
        /// last test.
        /// </summary>
        private void ConfigChanged(object sender, EventArgs e)
        {
            _validated = false;

            // The wizard's Next and the Test button are enabled only for a non-empty path; whether
            // the file exists is checked by the test.
            btnTest.Enabled = _host.NextEnabled = !string.IsNullOrEmpty(txtVMXPath.Text);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label2 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtVMXPath = new System.Windows.Forms.TextBox();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.btnTest = new System.Windows.Forms.Button();
            this.lblTestResult = new System.Windows.Forms.Label();
            this.imgTestResult = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(187, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Path to &VMware Workstation .vmx File";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Image = Images.browse;
            this.btnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBrowse.Location = new System.Drawing.Point(375, 14);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tooltip.SetToolTip(this.btnBrowse, "Browse to the VMware Workstation .vmx file");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtVMXPath
            // 
            this.txtVMXPath.AllowDrop = true;
            this.txtVMXPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVMXPath.Location = new System.Drawing.Point(2, 16);
            this.txtVMXPath.Name = "txtVMXPath";
            this.txtVMXPath.Size = new System.Drawing.Size(368, 20);
            this.txtVMXPath.TabIndex = 1;
            this.tooltip.SetToolTip(this.txtVMXPath, "Specify the path to the VMware workstation .vmx file");
            this.txtVMXPath.TextChanged += new System.EventHandler(this.ConfigChanged);
            this.txtVMXPath.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtVMXPath_DragEnter);
            this.txtVMXPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtVMXPath_DragDrop);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.AutoSize = true;
            this.btnTest.Location = new System.Drawing.Point(375, 50);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 4;
            this.btnTest.Text = "&Test";
            this.tooltip.SetToolTip(this.btnTest, "Confirm the selected VM is usable");
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblTestResult
            // 
            this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTestResult.Location = new System.Drawing.Point(0, 54);
            this.lblTestResult.Name = "lblTestResult";
            this.lblTestResult.Size = new System.Drawing.Size(345, 16);
            this.lblTestResult.TabIndex = 3;
            this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // imgTestResult
            // 
            this.imgTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imgTestResult.Location = new System.Drawing.Point(351, 54);
            this.imgTestResult.Name = "imgTestResult";
            this.imgTestResult.Size = new System.Drawing.Size(16, 16);
            this.imgTestResult.TabIndex = 44;
            this.imgTestResult.TabStop = false;
            // 
            // VMwareWorkstationVMPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblTestResult);
            this.Controls.Add(this.imgTestResult);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtVMXPath);
            this.Controls.Add(this.label2);
            this.Name = "VMwareWorkstationVMPage";
            this.Size = new System.Drawing.Size(450, 400);
            ((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
