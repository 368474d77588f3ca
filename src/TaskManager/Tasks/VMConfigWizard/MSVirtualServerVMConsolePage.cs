using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common.Controls;

namespace TaskManager.Tasks.VMConfigWizard {
	/// <summary>
	/// A wizard page to read the VM console for the MS Virtual Server provider
	/// </summary>
	internal partial class MSVirtualServerVMConsolePage : UserControl, IWizardPage {
		private VMConfigWizard _host;
		private bool _validated;
		private bool _activated;
		#region Constructor
		/// <summary>
		/// Initialise a new instance of the MSVirtualServerVMConsolePage class
		/// </summary>
		/// <param name="host"></param>
		public MSVirtualServerVMConsolePage(VMConfigWizard host) {
			_host = host;
			InitializeComponent();
		}
		#endregion
		#region Interface IWizardPage

		public bool Activate(bool forward) {
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;
			// The port is read from Config only on the first activation, so going back and forth
			// keeps the user's edits.
			if (!_activated) {
				int vmrc_port = 5900;
				// TryParse writes 0 on failure, so the 5900 above is lost; the range check
				// restores it. For example, an empty setting gives 0, then 5900.
				int.TryParse(Config.virtual_server_vmrc_port, out vmrc_port);
				if (vmrc_port <= 0 || vmrc_port > 65535)
					vmrc_port = 5900;
				//Don't use our web port by default
				if (vmrc_port == 8333)
					vmrc_port = 5900;
				numVmrcPort.Value = vmrc_port;
			}
			_activated = true;
			// This clears any earlier pass and syncs the Test button with the skip box.
			ConfigChanged(null, null);
			return true;
		}

		public bool Next() {
			if (!_validated && !chkSkip.Checked)
				RunTest();
			// Run the test once, then check again: a failed or cancelled test keeps the wizard on
			// this page unless skip is checked.
			if (!_validated && !chkSkip.Checked)
				return false;
			// The port is saved only after a passing test or when the test is skipped.
			Config.virtual_server_vmrc_port = numVmrcPort.Value.ToString();
			return true;
		}

		public bool Previous() {
			Cleanup();
			return true;
		}

		public void Cleanup() {
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;
			if (Context.console == null)
				return;
			// Errors while closing the old console are ignored so the reference is always cleared.
			try {
				Context.console.DisableVMRC();
				Context.console.ParentForm.Close();
			}
			catch { }
			Context.console = null;
		}

		public int HelpContext {
			get { return 16271/*@HelpContext*/; }
		}

		public string Title {
			get { return "Virtual machine remote console"; }
		}

		public string SubTitle {
			get { return "Enter the VMRC port number"; }
		}
		#endregion

		#region Testing
		/// <summary>
		/// This is shared between the task thread and the console thread. The console thread
		/// reports back through exception and wait_event.
		/// </summary>
		private class TestParams {
			public string vm_id;
			public int vmrc_port;
			public Exception exception;
			public System.Threading.AutoResetEvent wait_event;
		}

		private enum TestTask {
			CloseConsole,
			PrepareConsole,
			ShowConsole,
		}

		private static string[] TestTaskLabels = new string[] { 
			"Closing the previous console...",
			"Preparing the VM console...",
			"Showing the VM console..."
		};

		/// <summary>
		/// STA thread entry point which creates a new VM console and shows it 
		/// in a new form. The function keeps the thread alive until the user 
		/// closes the a form. This can only be called from a STA thread, so 
		/// it is not very useful in production. 
		/// </summary>
		/// <param name="arg"></param>
		[STAThread]
		private void ShowConsole(object arg) {
			TestParams p = arg as TestParams;
			try {
				Context.console = new VMExecutionTaskGui();
				VMExecutionTask.Config vtconfig = new VMExecutionTask.Config();
				vtconfig.VMMachineName = p.vm_id;
				vtconfig.VSPort = p.vmrc_port;
				Context.console.Configure(vtconfig, p.vm_id, Context.vm, true);
				Form form = new Form();
				form.Text = "Virtual Server VMRC";
				form.Icon = ParentForm.Icon;
				form.Controls.Add(Context.console);
				Context.console.Dock = DockStyle.Fill;
				form.Height = 700;
				form.Width = 900;

				// Signalled once the form is built, before ShowDialog blocks until the user closes
				// it. The catch also signals, so a failure does not leave the waiter hanging.
				p.wait_event.Set();

				form.Load += delegate(object sender, EventArgs e) {
					Context.console.EnableVMRC();
				};
				form.ShowDialog();
				Context.console = null;
			}
			catch (Exception x) {
				p.exception = x;
				p.wait_event.Set();
			}
		}

		private void Test(TaskForm.IFunctionArgs e) {
			TestTask task = TestTask.CloseConsole;
			string desc = "Task failed";
			try {
				TestParams tp = e.Argument as TestParams;

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				// Prepare

				desc = "Failed to prepare the VM console";
				task = TestTask.PrepareConsole;
				e.SetTaskStatus((int)task, TaskForm.Status.Started);

				Cleanup();

				e.SetTaskStatus((int)task, TaskForm.Status.Success);

				// Prepare

				desc = "Failed to prepare the VM console";
				task = TestTask.PrepareConsole;
				e.SetTaskStatus((int)task, TaskForm.Status.Started);
				tp.wait_event = new System.Threading.AutoResetEvent(false);

				// A new thread is started with @ShowConsole. This will stay
				// alive until the console window is closed.

				System.Threading.Thread w = new System.Threading.Thread(ShowConsole);
				// The console form runs on its own STA thread.
				w.SetApartmentState(System.Threading.ApartmentState.STA);
				w.Start(tp);

				e.SetTaskStatus((int)task, TaskForm.Status.Success);

				// Wait for the console

				desc = "Failed to show the VM console";
				task = TestTask.ShowConsole;
				e.SetTaskStatus((int)task, TaskForm.Status.Started);

				DateTime from = DateTime.Now;
				bool complete = false;
				// Wait in one-second steps so a cancel is noticed within about a second. With a
				// timeout of 60, that is about 60 waits.
				while (!complete && DateTime.Now.Subtract(from).TotalSeconds < Config.VMActionTimeout) {
					if (e.CancelRequested)
						throw new TaskForm.Cancel();
					complete = tp.wait_event.WaitOne(1000);
				}
				if (!complete)
					throw new Exception("Timeout while waiting for console to start");
				// An error from the console thread is rethrown here, where the catch wraps it with
				// the failing step's text.
				if (tp.exception != null)
					throw tp.exception;

				e.SetTaskStatus((int)task, TaskForm.Status.Success);

			}
			catch (TaskForm.Cancel) {
				e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
				throw;
			}
			catch (Exception x) {
				e.SetTaskStatus((int)task, TaskForm.Status.Failed);
				throw new Exception(desc, x);
			}
		}

		private void RunTest() {
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;
			TestParams tp = new TestParams();
			tp.vm_id = Config.vm_identifier;
			tp.vmrc_port = (int)numVmrcPort.Value;

			string[] tasks = new string[TestTaskLabels.Length];
			TestTaskLabels.CopyTo(tasks, 0);
			// A null label hides that task in the TaskForm.
			if (Context.console == null)
				tasks[0] = null;//Don't show the close task if we haven't got a previous console
			using (TaskForm form = new TaskForm("Showing the VM console", tasks, new TaskForm.Function(Test), tp)) {
				form.OnShowHelp += _host.ShowHelp;
				// Only an OK result marks the page as validated.
				if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
					_validated = true;
					lblTestResult.Text = "Success";
					lblTestResult.ForeColor = Color.DarkGreen;
				}
			}
		}
		#endregion

		#region Event handling
		private void btnTest_Click(object sender, EventArgs e) {
			RunTest();
		}

		private void ConfigChanged(object sender, EventArgs e) {
			_validated = false;
			btnTest.Enabled = !chkSkip.Checked;
			_host.NextEnabled = true;
		}
		#endregion
	}
}
