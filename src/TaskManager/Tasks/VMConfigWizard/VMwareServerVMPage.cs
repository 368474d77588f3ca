/*
 * Provides the wizard page where the user picks a virtual machine from the provider context's
 * list, proves it can be opened and started, and stops it again when moving back. Activate fills
 * the list, and RunTest (from the Test button or from Next) runs the Test worker in a TaskForm
 * dialog; the worker opens the VM into the shared context, starts it and may launch the remote
 * console process. Cleanup (from Previous) asks how to leave the VM, then runs the Cleanup worker,
 * which closes the console and powers off, suspends or reverts the VM, taking a snapshot after a
 * power-off or suspend. Any change of selection clears the validated flag, so Next re-runs the
 * test before it stores the chosen VM identifier.
 */
#region
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.LanroNia.VMManagement;
#endregion

namespace TaskManager.Tasks.VMConfigWizard
{
	internal class VMwareServerVMPage : UserControl, IWizardPage
	{
		/// <summary>
		/// Windows Installer lookup of an installed component's key path; pathLength carries the
		/// buffer size in characters on input and the length written on output.
		/// </summary>
		[DllImport("msi.dll", CharSet=CharSet.Auto)]
		private static extern uint MsiLocateComponent(string component, StringBuilder path, ref int pathLength);

        #region Worker thread and its parameters

        /// <summary>
        /// Test settings read from the controls in RunTest and handed to the Test worker as the
        /// TaskForm argument.
        /// </summary>
        private class TestParams
        {
            public string vm_id;
            public bool skip_console;
        }
        /// <summary>
        /// Values double as task indexes: they are cast to int for SetTaskStatus and index
        /// TestTaskLabels, so their order must match that array.
        /// </summary>
        private enum TestTask
        {
            OpenVM,
            StartVM,
            ShowVMConsole,
        }
        /// <summary>
        /// Copied per run; RunTest sets an entry to null when that task is not to be executed.
        /// </summary>
        private static string[] TestTaskLabels = new string[] {
            "Opening the VM ...",
            "Starting the VM ...",
            "Showing the VM console...",
        };

        /// <summary>
        /// Carries the stop action chosen in Cleanup() to the Cleanup worker.
        /// </summary>
        private class CleanupParams
        {
            public VMwareServerContext.StopAction stop_action;
        }
        /// <summary>
        /// Same index rule as TestTask: order must match CleanupTaskLabels.
        /// </summary>
        private enum CleanupTask
        {
            CloseConsole,
            StopVM,
            SnapshotVM,
        }
        private static string[] CleanupTaskLabels = new string[] {
            "Closing the VM Console ...",
            "Stopping the VM ...",
            "Taking a VM snapshot ...",
        };
        #endregion

		#region Fields
		
		/// <summary>
		/// Owning wizard; supplies Config, the provider context, the Next button state and help.
		/// </summary>
		private VMConfigWizard _host;

		/// <summary>
		/// True only after a test dialog closed with OK; cleared by Activate, Cleanup, RunTest and
		/// every selection change.
		/// </summary>
		private bool _validated = false;
		/// <summary>
		/// Lets the initial-selection rule in Activate run only on the first activation.
		/// </summary>
		private bool _activated = false;

		/// <summary>
		/// Set once the user accepts the start warning, so it appears once per page instance.
		/// </summary>
		private bool _seen_vm_start_warning = false;

		/// <summary>
		/// VM tested last; lets RunTest warn that a different, previously started VM is still
		/// running.
		/// </summary>
		private string previous_vm_id;

		#endregion

		#region Shortcuts

		private Config Config
		{
			get
			{
                return _host.Config;
			}
		}

		private VMwareServerContext Context
		{
			get
			{
				// The as cast yields null if the context is of another type.
				return _host.ProviderContext as VMwareServerContext;
			}
		}
		#endregion

		#region Constructors
		
		public VMwareServerVMPage(VMConfigWizard host)
		{
			_host = host;

			InitializeComponent();
		}
		#endregion

		#region IWizardPage implementations
		
		/// <summary>
		/// Rebuilds the VM list from the context each time the page is shown and chooses which
		/// entry to select.
		/// </summary>
		public bool Activate(bool forward)
		{
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			// Remember the current choice so returning to the page restores it after the list is
			// refilled.
			string select_item = listVM.Text;

			listVM.Items.Clear();

			foreach(string vm in this.Context.vms.Keys)
			{
				listVM.Items.Add(vm);
			}

			if(!_activated)
			{

				// A new configuration starts on the first listed VM; an existing one reselects its
				// original VM only when the provider is unchanged.
				if(this.Config.new_vm)
				{
					listVM.SelectedIndex = 0;
				}
				else
				{

					if(_host.OriginalProvider == this.Config.provider)
					{
						select_item = _host.OriginalVMIdentifier;

						if(!this.Context.vms.ContainsKey(select_item))
						{
							MessageBox.Show(this, string.Format("This configuration previously used a VM called {0}, which is no longer available.\r\nPlease select an alternative VM or cancel the wizard to leave the existing configuration unchanged.", this.Config.vm_identifier), "Original VM Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
			}

			// Only names present in the refreshed list are selected; otherwise nothing stays
			// selected after the clear.
			if(this.Context.vms.ContainsKey(select_item))
			{
				listVM.Text = select_item;
			}

			_activated = true;

			// Resets validation and enables Test and Next according to the selection.
			ConfigChanged(null, null);

			return true;
		}

		/// <summary>
		/// Runs the test if the current selection hasn't passed one; the second check keeps the
		/// page when the test failed, was cancelled or was declined.
		/// </summary>
		public bool Next()
		{
			if(!_validated)
			{
				RunTest();
			}
			if(!_validated)
			{
				return false;
			}

			this.Config.vm_identifier = listVM.SelectedItem as string;

			return true;
		}
		public bool Previous()
		{
			Cleanup();

			return true;
		}

		/// <summary>
		/// Brings the VM to a chosen state after testing: picks a stop action, builds the step
		/// labels and runs the Cleanup worker in a TaskForm.
		/// </summary>
		public void Cleanup()
		{
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

            CleanupParams args = new CleanupParams();

			args.stop_action = this.Context.stop_action;

			// The user is asked only when the context has no preset action and a VM was opened;
			// the answer goes into args and is not written back to the context.
			if(args.stop_action == VMwareServerContext.StopAction.Undefined && this.Context.vm != null)
			{
                int action_id = OptionForm.Show
                    ( "The VM must be stopped in order to be used by BriveTor."
                    + "\r\nIf changes have been made to the VM during this wizard a snapshot should be taken."
                    + "\r\nAlternatively, the VM can be reverted to the original state discarding any changes."
                    + "\r\n\r\nIn what state would you like the VM to be left?"
                    , "Stopping the VM"
                    , new string[]
                    {
                        "Turn the VM off then snapshot",
                        "Suspend the VM then snapshot",
                        "Revert the VM to original state",
                        "Leave the VM running, I will stop it myself"
                    }
                    , MessageBoxIcon.Question
                    );
				// Index follows the button order above; any other result, such as 3, leaves the VM
				// running.
				switch(action_id)
				{
					case 0:
						args.stop_action = VMwareServerContext.StopAction.PowerOff;
						break;
					case 1:
						args.stop_action = VMwareServerContext.StopAction.Suspend;
						break;
					case 2:
						args.stop_action = VMwareServerContext.StopAction.Revert;
						break;
					default:
						args.stop_action = VMwareServerContext.StopAction.LeaveRunning;
						break;
				}
			}

			// Copy so the per-call edits below don't alter the shared static labels.
			string[] task_labels = new string[CleanupTaskLabels.Length];
			CleanupTaskLabels.CopyTo(task_labels, 0);

            switch (args.stop_action)
            {
                case VMwareServerContext.StopAction.PowerOff:
                    task_labels[1] = "Turning off the VM ...";
                    break;
                case VMwareServerContext.StopAction.Suspend:
                    task_labels[1] = "Suspending the VM ...";
                    break;
                case VMwareServerContext.StopAction.Revert:
                    task_labels[1] = "Reverting the VM ...";
                    task_labels[2] = null; // no need to take a snapshot
                    break;
                default:
                    task_labels[1] = "Disconnecting from the VM ...";
                    task_labels[2] = null; // no need to take a snapshot
                    break;
            }

            // A null label marks the step as not to be run.
            if (this.Context.console == null)
            {
                task_labels[0] = null; // no need to close the console as we didn't show it
            }

            // Runs the Cleanup(IFunctionArgs) overload as the dialog's worker with args as its
            // argument.
            using (TaskForm form = new TaskForm("Performing finalization tasks", task_labels, Cleanup, args))
			{
                form.OnShowHelp += _host.ShowHelp;
                form.ShowDialog(this);
			}
		}


		public int HelpContext { get { return 16267; } }
        public string Title
        {
            get { return "VMware Server virtual machine"; }
        }
        public string SubTitle
        {
            get { return "Select the virtual machine"; }
        }

		#endregion

		#region Worker thread implementation
        /// <summary>
        /// Test worker: each step reports Running then Completed through e, and cancellation is
        /// checked between steps; task_error_text is switched per step so a failure names the
        /// stage.
        /// </summary>
        public void Test(TaskForm.IFunctionArgs e)
        {
            TestTask task = TestTask.OpenVM;
            string task_error_text = "Task failed";

            try
            {
                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                TestParams args = (TestParams)e.Argument;

                task_error_text = "Unable to open virtual machine. Please select a virtual machine from the list";

                task = TestTask.OpenVM;
                e.SetTaskStatus((int)task, TaskForm.Status.Running);

                // Stored in the shared context so ShowConsole, RunTest and the Cleanup worker act
                // on the same VM.
                this.Context.vm = this.Context.provider.GetVM(args.vm_id);

                e.SetTaskStatus((int)task, TaskForm.Status.Completed);

                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                task_error_text = "Failed to start virtual machine " + args.vm_id;

                task = TestTask.StartVM;
                e.SetTaskStatus((int)task, TaskForm.Status.Running);

                // Waits for a transitional state to settle, polling once a second; with a timeout
                // of 60 the loop gives up after about 61 polls and goes on with whatever state
                // remains.
                DateTime start_time = DateTime.Now;
                while (this.Context.vm.State == VMState.Locked
                    || this.Context.vm.State == VMState.Reconfiguring
                    || this.Context.vm.State == VMState.Starting
                    || this.Context.vm.State == VMState.Stopping
                    )
                {
                    if (e.CancelRequested)
                    {
                        throw new TaskForm.Cancel();
                    }

                    if (DateTime.Now.Subtract(start_time).TotalSeconds > this.Config.VMActionTimeout)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                }

                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                // A VM already running skips startup; any other state is started.
                if (this.Context.vm.State != VMState.Running)
                {
                    IVMTask task_ref = null;
                    int attempts = 0;

                    // Startup is retried once: the first failure whose message contains the
                    // unknown-error text sets attempts to 1 (< 2) and sleeps 1 s; a second failure
                    // makes attempts 2 and rethrows, as does any other message.
                    while (task_ref == null)
                    {
                        if (e.CancelRequested)
                        {
                            throw new TaskForm.Cancel();
                        }
                        try
                        {
                            task_ref = this.Context.vm.Startup();
                        }
                        catch (Exception x)
                        {
                            if ((++attempts) < 2 && x.Message.Contains("An unknown error occurred"))
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }

                    if (e.CancelRequested)
                    {
                        throw new TaskForm.Cancel();
                    }

                    task_error_text = "Unable to start the virtual machine";

                    // A false result is reported as cancellation rather than as an error.
                    if (!this.Context.provider.WaitForVMTaskCompletion(task_ref, "The VM could not be started", new System.TimeSpan(0, 0, this.Config.VMActionTimeout), () => { return e.CancelRequested; }))
                    {
                        throw new TaskForm.Cancel();
                    }
                }

                e.SetTaskStatus((int)task, TaskForm.Status.Completed);


                task_error_text = "Failed to show VM console";

                task = TestTask.ShowVMConsole;
                e.SetTaskStatus((int)task, TaskForm.Status.Running);

                // Status for this step is still reported when the console is skipped.
                if (!args.skip_console)
                {
                    ShowConsole(this.Context.vm);
                }

                e.SetTaskStatus((int)task, TaskForm.Status.Completed);
            }
            catch (TaskForm.Cancel)
            {
                // Marks the step that was running, then lets the cancel reach the TaskForm.
                e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
                throw;
            }
            catch (Exception x)
            {
                e.SetTaskStatus((int)task, TaskForm.Status.Error);
                // Wraps the failure with the current step's message, keeping the original as inner
                // exception.
                throw new Exception(task_error_text, x);
            }
        }

        /// <summary>
        /// Replaces any open console with a new console process pointed at the host, credentials
        /// and the VM's config file.
        /// </summary>
        private void ShowConsole(IVirtualMachine vm)
        {
            CloseConsole();

            int char_count = 1024;
            StringBuilder path_name = new StringBuilder(char_count);

            // char_count goes in as the 1024-character buffer capacity and is updated by the call.
            uint result = MsiLocateComponent("{56EF5099-385D-467A-BCB4-98B6E181E1BE}", path_name, ref char_count);

            if (result != 3 /* normally installed */
                && result != 4 /* running from source */
                )
            {
                throw new Exception(string.Format("Cannot locate vmware-vmrc.exe. Please browse to the VMware server from this machine using Internet Explorer and install the console plugin.\r\nClick the \"{0}\" checkbox if you wish to manage the console manually.", this.chkSkipConsole.Text));
            }

            string file_name = path_name.ToString();

            Process p = new Process();
            try
            {
                p.StartInfo.FileName = file_name;
                // Arguments map as -h host:port, -u user, -p password, then the quoted config
                // path; the password is quoted with inner quotes doubled, so ab"c becomes "ab""c".
                p.StartInfo.Arguments = string.Format( "-h {0}:{4} -u {1} -p {2} \"{3}\""
                                                     , this.Config.vmprovider_host_address
                                                     , this.Config.vmware_username
                                                     , "\"" + this.Config.vmware_password.Replace("\"", "\"\"") + "\""
                                                     , vm.ConfigFilePath
                                                     , this.Config.vmware_host_port);
                p.StartInfo.UseShellExecute = false;
                p.Start();

                // Kept in the context so CloseConsole and Cleanup can find the process later.
                this.Context.console = p;
            }
            catch (Exception x)
            {
                throw new ApplicationException("Failed to execute: " + p.StartInfo.FileName + Environment.NewLine + "due to error: " + x.Message);
            }
        }
        /// <summary>
        /// Asks a still-running console to close its main window, disposes the handle and clears
        /// the context entry; any exception is swallowed so the entry is cleared either way.
        /// </summary>
        public void CloseConsole()
        {
            if (this.Context.console != null)
            {
                try
                {
                    if (!this.Context.console.HasExited)
                    {
                        this.Context.console.CloseMainWindow();
                    }
                    this.Context.console.Dispose();
                }
                catch { }
                this.Context.console = null;
            }
        }

		/// <summary>
		/// Validates the selection, warns about earlier and upcoming VM starts, then runs the Test
		/// worker in a TaskForm; only an OK result marks the page validated.
		/// </summary>
		public void RunTest()
		{
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			if(listVM.SelectedItem == null)
			{
                MessageBox.Show( this
                    , "Please select a virtual machine from the list"
                    , "BriveTor VM COnfiguration"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error 
                    );
                return;
			}

            TestParams args = new TestParams();

            args.vm_id = listVM.SelectedItem as string;
            args.skip_console = this.chkSkipConsole.Checked;

            // Only a different VM than last time triggers the warning; retesting the same one does
            // not.
            if (this.Context.vm != null
                && !string.IsNullOrEmpty(previous_vm_id)
                && previous_vm_id != args.vm_id)
            {
                MessageBox.Show(this
                    , string.Format("The {0} VM was started previously. This VM must be stopped in order for it to be used by BriveTor. Please stop this VM manually.", previous_vm_id)
                    , "BriveTor VM Configuration"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Information
                    );
            }

            // Cleared before the run so a failed open leaves no earlier VM in the context.
            this.Context.vm = null;

			if(!_seen_vm_start_warning)
			{
				if(MessageBox.Show
				( 
					this
					,"The wizard will now start the virtual machine. If you make any changes to this virtual machine while using this wizard they will be incorporated into the Install Capture VM"
					,"Start the virtual machine?"
					,MessageBoxButtons.OKCancel
					,MessageBoxIcon.Information
				) == DialogResult.Cancel)
                {
                    return;
                }
                else
                {
                    _seen_vm_start_warning = true;
                }
            }

            // Copy so nulling the console label affects only this run.
            string[] task_labels = new string[TestTaskLabels.Length];
            TestTaskLabels.CopyTo(task_labels, 0);

			if(args.skip_console)
			{
                task_labels[(int)TestTask.ShowVMConsole] = null; // don't execute this task
			}

            // Any non-OK result, such as cancel or error, leaves _validated false and no result
            // text.
            using (TaskForm form = new TaskForm("Testing access to the virtual machine", task_labels, Test, args))
            {
                form.OnShowHelp += _host.ShowHelp;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    _validated = true;
                    lblTestResult.Text = "Success";
                    lblTestResult.ForeColor = Color.DarkGreen;
                }
            }

            // Recorded after every dialog run, successful or not.
            this.previous_vm_id = args.vm_id;
		}
		/// <summary>
		/// Cleanup worker: closes the console, carries out the stop action and, when that action
		/// returns a task, waits for it and then takes the snapshot.
		/// </summary>
		public void Cleanup(TaskForm.IFunctionArgs e)
		{
			CleanupTask task = CleanupTask.CloseConsole;
			string task_error_text = "Task failed";
			
			try
			{
				if(e.CancelRequested)
				{
                    throw new TaskForm.Cancel();
				}

                CleanupParams args = (CleanupParams)e.Argument;

                task_error_text = "Failed to close the VM console";

                task = CleanupTask.CloseConsole;
                e.SetTaskStatus((int)task, TaskForm.Status.Running);

                CloseConsole();

                e.SetTaskStatus((int)task, TaskForm.Status.Completed);

                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                task = CleanupTask.StopVM;
                e.SetTaskStatus((int)task, TaskForm.Status.Running);

                IVMTask task_ref = null;
				// LeaveRunning and Undefined fall through with no action and no task.
				switch(args.stop_action)
				{
					case VMwareServerContext.StopAction.PowerOff:
						task_error_text = "Failed to turn off the VM";
						if(this.Context.vm != null)
						{
							task_ref = this.Context.vm.TurnOff();
						}
						break;
					case VMwareServerContext.StopAction.Suspend:
						task_error_text = "Failed to suspend the VM";
						if(this.Context.vm != null)
						{
							task_ref = this.Context.vm.SaveState(false);
						}
						break;
					case VMwareServerContext.StopAction.Revert:
						task_error_text = "Failed to revert the VM";
						if(this.Context.vm != null)
						{
							// Revert returns no task here, so the wait and snapshot below are
							// skipped for it.
							this.Context.provider.RevertVM(this.Context.vm, this.Context.vm, null);
						}
						break;
				}

                if (e.CancelRequested)
                {
                    throw new TaskForm.Cancel();
                }

                if (task_ref != null)
				{
					// As in Test, a false wait result is treated as cancellation.
					if(!this.Context.provider.WaitForVMTaskCompletion(task_ref, "The VM could not be stopped", new System.TimeSpan(0, 0, this.Config.VMActionTimeout), () => { return e.CancelRequested; }))
					{
                        throw new TaskForm.Cancel();
                    }

				    e.SetTaskStatus((int)task, TaskForm.Status.Completed);
			
                    if (e.CancelRequested)
                    {
                        throw new TaskForm.Cancel();
                    }

                    task_error_text = "Failed to snapshot the VM";

                    task = CleanupTask.SnapshotVM;
                    e.SetTaskStatus((int)task, TaskForm.Status.Running);

                    // The snapshot step calls the provider's CloneVM on the current VM; its label
                    // exists only for PowerOff and Suspend.
                    this.Context.provider.CloneVM(this.Context.vm, "", "", new System.TimeSpan(0, 0, this.Config.VMActionTimeout), "", "", null, false);

				}
				// Dropping the VM means a later Cleanup() call with an Undefined action won't
				// prompt again.
				this.Context.vm = null;

                // Marks whichever step ran last: StopVM when no task was waited on, otherwise
                // SnapshotVM.
                e.SetTaskStatus((int)task, TaskForm.Status.Completed);
			}
			catch(TaskForm.Cancel)
			{
                e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
                throw;
			}
			catch(Exception x)
			{
                e.SetTaskStatus((int)task, TaskForm.Status.Error);
                throw new Exception(task_error_text, x);
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Shows the selected VM's config file path, or nothing when the entry isn't in the
		/// context.
		/// </summary>
		private void listVM_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			lblPath.Text = null;

			string item = listVM.SelectedItem as string;
			if(!string.IsNullOrEmpty(item) && this.Context.vms.ContainsKey(item))
			{
				lblPath.Text = this.Context.vms[item].ConfigFilePath;
			}

			ConfigChanged(sender, e);
		}
		/// <summary>
		/// Any change invalidates the last test; Test and Next are enabled only while an item is
		/// selected.
		/// </summary>
		private void ConfigChanged(object sender, System.EventArgs e)
		{
			_validated = false;
			btnTest.Enabled = _host.NextEnabled = (listVM==null || listVM.SelectedItem==null) ? false : true;
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			RunTest();
		}
		#endregion

		#region Windows form layout

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-created container owning the tooltip; released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label label2;
		private Label lblPath;
		private Label lblTestResult;
		private PictureBox imgTestResult;
		private Button btnTest;
		private ListBox listVM;
		private ToolTip tooltip;
		private Label label1;
		private CheckBox chkSkipConsole;
		private Label label3;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VMwareServerVMPage));
			this.label2 = new System.Windows.Forms.Label();
			this.lblPath = new System.Windows.Forms.Label();
			this.lblTestResult = new System.Windows.Forms.Label();
			this.imgTestResult = new System.Windows.Forms.PictureBox();
			this.btnTest = new System.Windows.Forms.Button();
			this.listVM = new System.Windows.Forms.ListBox();
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.chkSkipConsole = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(79, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "&Virtual machine";
			// 
			// lblPath
			// 
			this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPath.Location = new System.Drawing.Point(54, 120);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(396, 26);
			this.lblPath.TabIndex = 3;
			this.tooltip.SetToolTip(this.lblPath, "This is the path to the VMX file");
			// 
			// lblTestResult
			// 
			this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTestResult.Location = new System.Drawing.Point(0, 240);
			this.lblTestResult.Name = "lblTestResult";
			this.lblTestResult.Size = new System.Drawing.Size(345, 16);
			this.lblTestResult.TabIndex = 5;
			this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// imgTestResult
			// 
			this.imgTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.imgTestResult.Location = new System.Drawing.Point(353, 240);
			this.imgTestResult.Name = "imgTestResult";
			this.imgTestResult.Size = new System.Drawing.Size(16, 16);
			this.imgTestResult.TabIndex = 40;
			this.imgTestResult.TabStop = false;
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.AutoSize = true;
			this.btnTest.Location = new System.Drawing.Point(375, 237);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(75, 23);
			this.btnTest.TabIndex = 6;
			this.btnTest.Text = "&Test";
			this.tooltip.SetToolTip(this.btnTest, "Confirm the selected VM is accessible");
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// listVM
			// 
			this.listVM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listVM.FormattingEnabled = true;
			this.listVM.Location = new System.Drawing.Point(2, 16);
			this.listVM.Name = "listVM";
			this.listVM.Size = new System.Drawing.Size(447, 95);
			this.listVM.TabIndex = 1;
			this.tooltip.SetToolTip(this.listVM, "Available virtual machines");
			this.listVM.SelectedIndexChanged += new System.EventHandler(this.listVM_SelectedIndexChanged);
			// 
			// chkSkipConsole
			// 
			this.chkSkipConsole.AutoSize = true;
			this.chkSkipConsole.Location = new System.Drawing.Point(2, 202);
			this.chkSkipConsole.Name = "chkSkipConsole";
			this.chkSkipConsole.Size = new System.Drawing.Size(170, 17);
			this.chkSkipConsole.TabIndex = 4;
			this.chkSkipConsole.Text = "&Do not display the VM console";
			this.tooltip.SetToolTip(this.chkSkipConsole, resources.GetString("chkSkipConsole.ToolTip"));
			this.chkSkipConsole.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 120);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(50, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "VM path:";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.Location = new System.Drawing.Point(0, 155);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(450, 39);
			this.label3.TabIndex = 41;
			this.label3.Text = "The wizard can display the virtual machine console so that you can do any additio" +
				"nal set up while you are using this wizard.";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// VMwareServerVMPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.chkSkipConsole);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listVM);
			this.Controls.Add(this.lblTestResult);
			this.Controls.Add(this.imgTestResult);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.label2);
			this.Name = "VMwareServerVMPage";
			this.Size = new System.Drawing.Size(450, 400);
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
