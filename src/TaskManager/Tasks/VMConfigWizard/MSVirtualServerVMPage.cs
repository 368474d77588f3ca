/*
 * Lets the user pick a Virtual Server VM, a folder for cloned VMs and optional run-as credentials,
 * then proves the choice works by running a full clone cycle in a task dialog before the wizard
 * may advance. Activate fills the VM list from the shared provider context and, on first display
 * only, loads saved settings. Every edit goes through ConfigChanged, which clears the validated
 * flag and gates the Test and Next buttons. Next runs the test if needed and writes the page
 * values into the shared Config only after it succeeds. A successful test leaves the base VM
 * started and records it in the context, and Cleanup later stops it through a second task dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper;
using System.Collections.Specialized;

namespace TaskManager.Tasks.VMConfigWizard {
	class MSVirtualServerVMPage : UserControl, IWizardPage {
		private VMConfigWizard _host;
		/// <summary>
		/// True only after a test dialog returned OK. Activation, any edit, Cleanup and each new
		/// test clear it, so Next reruns the test whenever the inputs may have changed.
		/// </summary>
		private bool _validated = false;

		private Config Config {
			get { return _host.Config; }
		}
		/// <summary>
		/// Uses an "as" cast, so this is null when the host holds another provider's context.
		/// </summary>
		private MSVirtualServerContext Context {
			get { return _host.ProviderContext as MSVirtualServerContext; }
		}

		/// <summary>
		/// Order must match TestTask, because each step reports progress by passing (int)task as
		/// the row index. There are nine labels for nine enum values.
		/// </summary>
		private static string[] TestTaskLabels = new string[]{
				"Checking access to the cloned VM folder...",
				"Stopping the VM...",
				"Merging VM undo disks...",
				"Cloning VM...",
				"Starting cloned VM...",
				"Saving cloned VM state...",
				"Reverting cloned VM...",
				"Deleting cloned VM...",
				"Starting base VM..."
			};
		/// <summary>
		/// Snapshot of the form values handed to Test as its argument, so the test body reads no
		/// controls.
		/// </summary>
		private class TestParams {
			public string vm_id;
			public string temp_path;
			public string username;
			public string password;
		}
		private enum TestTask {
			CheckTempFolder,
			StopBaseVM,
			MergeBaseUndoDisks,
			CloneVM,
			StartCloneVM,
			SaveCloneVM,
			RevertCloneVM,
			DeleteCloneVM,
			StartBaseVM
		}
		/// <summary>
		/// Runs each check in TestTask order. Before each risky call it sets error, so any failure
		/// is wrapped with the message of the step in progress and marks that row Failed.
		/// Cancellation is checked between steps by throwing TaskForm.Cancel.
		/// </summary>
		private void Test(TaskForm.IFunctionArgs e) {
			TestTask task = TestTask.CheckTempFolder;
			string error = "Task failed";
			// vm_clone_id, vm_clone_path and clone_vm record what the finally block must tear
			// down. Each is reset to null once a step has removed that item itself.
			string vm_clone_id = null;
			string vm_clone_path = null;
			IVirtualMachine clone_vm = null;
			try {
				TestParams p = e.Argument as TestParams;
				IVMTask vm_task = null;

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to create temporary directory";
				task = TestTask.CheckTempFolder;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				Directory.CreateDirectory(p.temp_path);
				if (e.CancelRequested)
					throw new TaskForm.Cancel();
				error = "Unable to write to temporary directory";
				// A GUID-named file is written and then deleted, which proves the folder is
				// writable before any VM is touched.
				string test_path = Path.Combine(p.temp_path, Guid.NewGuid().ToString());
				File.WriteAllText(test_path, "test");
				if (e.CancelRequested)
					throw new TaskForm.Cancel();
				error = "Unable to delete files from temporary directory";
				File.Delete(test_path);

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Unable to locate the virtual machine. Please select a virtual machine from the list.";
				task = TestTask.StopBaseVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				string vm_id = p.vm_id;
				IVirtualMachine vm = Context.provider.GetVM(vm_id);
				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to stop the VM";
				DateTime start = DateTime.Now;
				// Polls once a second while the VM is in a transitional state, for up to
				// Config.VMActionTimeout seconds. On timeout it goes on with whatever state the VM
				// is in.
				while (vm.State == VMState.Restoring || vm.State == VMState.Saving || vm.State == VMState.TurningOff || vm.State == VMState.TurningOn) {
					if (e.CancelRequested)
						throw new TaskForm.Cancel();
					if (DateTime.Now.Subtract(start).TotalSeconds > Config.VMActionTimeout)
						break;
					System.Threading.Thread.Sleep(1000);
				}

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				// Only a Running or Paused VM is saved. A VM in any other state is left as it is.
				if (vm.State == VMState.Running || vm.State == VMState.Paused) {
					vm_task = vm.SaveState(true);

					if (e.CancelRequested)
						throw new TaskForm.Cancel();

					// A false result from the wait is handled as a cancellation, not as a failure.
					if (!Context.provider.WaitForVMTaskCompletion(vm_task, "Unable to save the virtual machine state", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
						throw new TaskForm.Cancel();
				}

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = string.Format("Failed to merge the undo disks for virtual machine {0}", p.vm_id);
				task = TestTask.MergeBaseUndoDisks;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				// The cast throws if the provider returned another VM type, and the merge error
				// message reports it. A null task means there is nothing to wait for.
				vm_task = ((VSWVirtualMachine)vm).MergeUndoDisks();
				if (vm_task != null) {
					if (!Context.provider.WaitForVMTaskCompletion(vm_task, "The undo disks could not be merged", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
						throw new TaskForm.Cancel();
				}

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to clone the VM";
				task = TestTask.CloneVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				// Example: VM "Web01" becomes "Web01_BriveTor_" followed by a new GUID. The id is
				// stored before CloneVM runs, so if cloning throws, the finally block can still
				// find the clone by id.
				vm_clone_id = string.Format("{0}_BriveTor_{1}", vm_id, Guid.NewGuid().ToString());
				// temp_path has already been normalised by RunTest, so the clone folder sits
				// directly inside the chosen folder.
				vm_clone_path = Path.Combine(p.temp_path, vm_clone_id);
				clone_vm = Context.provider.CloneVM(vm, vm_clone_id, vm_clone_path, new TimeSpan(0, 0, Config.VMActionTimeout), p.username, p.password, new StringDictionary(), false);
				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to make VM disk undoable";
				// This step still counts as part of CloneVM for status and failure reporting.
				clone_vm.EnsureUndoable();

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to start the cloned VM";
				task = TestTask.StartCloneVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				vm_task = null;
				// Startup is retried once, after a one-second pause, only when the message
				// contains the given text. The first such error raises retries to 1 and loops
				// again. A second error, or any other error, is rethrown.
				int retries = 0;
				while (vm_task == null) {
					if (e.CancelRequested)
						throw new TaskForm.Cancel();
					try {
						vm_task = clone_vm.Startup();
					} catch (Exception underlyingex) {
						if (++retries < 2 && underlyingex.Message.Contains("An unknown error occurred"))
							System.Threading.Thread.Sleep(1000);
						else
							throw;
					}
				}
				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Unable to start the cloned VM";
				if (!Context.provider.WaitForVMTaskCompletion(vm_task, "The VM could not be started", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
					throw new TaskForm.Cancel();

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to save the clone VM state";
				task = TestTask.SaveCloneVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				vm_task = clone_vm.SaveState(true);
				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Unable to save the clone VM";
				if (!Context.provider.WaitForVMTaskCompletion(vm_task, "The VM could not be saved", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
					throw new TaskForm.Cancel();

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to revert the clone VM";
				task = TestTask.RevertCloneVM;
				// RevertVM returns a replacement clone object. It is stored so that the later
				// steps and the finally block act on it. This row is only ever marked Complete.
				clone_vm = Context.provider.RevertVM(vm, clone_vm, new StringDictionary());

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to discard the VM state";
				task = TestTask.DeleteCloneVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				// Failures to discard the saved state are ignored, and removal still goes ahead.
				try { clone_vm.DiscardSavedState(); }
				catch { }

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to remove the cloned VM";
				Context.provider.RemoveVM(clone_vm);
				// Clearing these stops the finally block from removing the clone a second time.
				// vm_clone_path stays set until its folder has been deleted.
				clone_vm = null;
				vm_clone_id = null;

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to delete the cloned VM";
				try { Directory.Delete(vm_clone_path, true); }
				catch { }
				vm_clone_path = null;

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = "Failed to start the base VM";
				task = TestTask.StartBaseVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);
				// The base VM is restarted only if it is not already running. The retry rule
				// matches the clone start, but the pause is five seconds.
				if (vm.State != VMState.Running) {
					retries = 0;
					vm_task = null;
					while (vm_task == null) {
						if (e.CancelRequested)
							throw new TaskForm.Cancel();
						try {
							vm_task = vm.Startup();
						} catch (Exception underlyingex) {
							if (++retries < 2 && underlyingex.Message.Contains("An unknown error occurred"))
								System.Threading.Thread.Sleep(5000);
							else
								throw;
						}
					}

					if (e.CancelRequested)
						throw new TaskForm.Cancel();

					error = "Unable to start the base VM";
					if (!Context.provider.WaitForVMTaskCompletion(vm_task, "The VM could not be started", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
						throw new TaskForm.Cancel();
				}

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				// Records the base VM so that Cleanup can stop it and RunTest can warn about it
				// later. This is null if the VM is not a VSWVirtualMachine.
				Context.vm = vm as VSWVirtualMachine;
			} catch (TaskForm.Cancel) {
				e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
				throw;
			} catch (Exception ex) {
				e.SetTaskStatus((int)task, TaskForm.Status.Failed);
				throw new Exception(error, ex);
			} finally {
				// If CloneVM threw after its id was recorded, the clone object is looked up by id
				// so it can still be removed.
				if (clone_vm == null && vm_clone_id != null) {
					try { clone_vm = Context.provider.GetVM(vm_clone_id); }
					catch { }
				}
				// Best-effort teardown: wait out transitions, turn off, discard the saved state,
				// remove. Each call swallows its own error so one failure neither blocks the rest
				// nor replaces the exception already in flight.
				if (clone_vm != null) {
					try {
						DateTime start = DateTime.Now;
						while (clone_vm.State == VMState.Restoring || clone_vm.State == VMState.Saving || clone_vm.State == VMState.TurningOff || clone_vm.State == VMState.TurningOn) {
							if (DateTime.Now.Subtract(start).TotalSeconds > Config.VMActionTimeout)
								break;
							System.Threading.Thread.Sleep(1000);
						}
					} catch { }
					try { Context.provider.WaitForVMTaskCompletion(clone_vm.TurnOff(), "", new TimeSpan(0, 0, Config.VMActionTimeout), null); }
					catch { }
					try { clone_vm.DiscardSavedState(); }
					catch { }
					try { Context.provider.RemoveVM(clone_vm); }
					catch { }
				}
				// Deletes the clone folder only when the main path did not already delete it.
				if (vm_clone_path != null) {
					try { Directory.Delete(vm_clone_path, true); }
					catch { }
				}
			}
		}
		/// <summary>
		/// Set after the first activation. From then on, returning to the page keeps the user's
		/// edits instead of reloading saved settings.
		/// </summary>
		private bool _activated = false;
		/// <summary>
		/// The start warning is shown until the user accepts it once on this page instance.
		/// </summary>
		private bool _seen_vm_start_warning = false;

		public MSVirtualServerVMPage(VMConfigWizard host) {
			_host = host;
			InitializeComponent();
		}

		/// <summary>
		/// Rebuilds the VM list on every activation and keeps the current selection if that VM
		/// still exists.
		/// </summary>
		public bool Activate(bool forward) {
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			string current_vm_id = cboVM.Text;
			cboVM.Items.Clear();
			foreach (string id in Context.vms.Keys) {
				cboVM.Items.Add(id);
			}

			if (!_activated) {
				// For a new configuration the first listed VM is preselected. For an existing one
				// on the same provider, the original VM is reselected, with a warning if it is
				// gone.
				if (Config.new_vm) {
					cboVM.SelectedIndex = 0;
				} else if (_host.OriginalProvider == Config.provider) {
					current_vm_id = _host.OriginalVMIdentifier;
					if (!Context.vms.ContainsKey(current_vm_id)) {
						MessageBox.Show(this, string.Format("This configuration previously used a VM called {0}, which is no longer available.\r\nPlease select an alternative VM or cancel the wizard to leave the existing configuration unchanged.", Config.vm_identifier), "Original VM Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}

				txtTempVMPath.Text = Config.virtual_server_temp_vm_path;
				// An empty saved username means Windows authentication, and the credential boxes
				// are blanked and disabled.
				chkWindowsAuth.Checked = string.IsNullOrEmpty(Config.virtual_server_hosting_username);
				txtUsername.Text = chkWindowsAuth.Checked ? "" : Config.virtual_server_hosting_username;
				txtPassword.Text = chkWindowsAuth.Checked ? "" : Config.virtual_server_hosting_password;
				txtUsername.Enabled = txtPassword.Enabled = !chkWindowsAuth.Checked;
			}

			if (Context.vms.ContainsKey(current_vm_id))
				cboVM.Text = current_vm_id;
			_activated = true;
			// Re-evaluates whether Test and Next are enabled for the restored values.
			ConfigChanged(null, null);

			return true;
		}
		/// <summary>
		/// Persists the values only after a successful test. Under Windows authentication, empty
		/// credentials are stored.
		/// </summary>
		public bool Next() {
			if (!_validated)
				RunTest();
			if (!_validated)
				return false;

			Config.vm_identifier = cboVM.Text;
			Config.virtual_server_temp_vm_path = txtTempVMPath.Text;
			Config.virtual_server_hosting_username = chkWindowsAuth.Checked ? "" : txtUsername.Text;
			Config.virtual_server_hosting_password = chkWindowsAuth.Checked ? "" : txtPassword.Text;
			return true;
		}
		/// <summary>
		/// Stops the VM started by a test before the wizard steps back.
		/// </summary>
		public bool Previous() {
			Cleanup();
			return true;
		}
		/// <summary>
		/// Builds the parameters for the cleanup worker. If no stop action was chosen yet and a
		/// test left a VM started, the user is asked. Any answer other than the first two options
		/// means leave it running.
		/// </summary>
		public void Cleanup() {
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			CleanupParams p = new CleanupParams();
			p.vm_id = cboVM.Text;
			p.stop_action = Context.stop_action;
			p.merge_undo_disks = true;

			// The labels are copied so that edits below never change the shared static array.
			string[] labels = new string[CleanupTaskLabels.Length];
			CleanupTaskLabels.CopyTo(labels, 0);

			if (p.stop_action == MSVirtualServerContext.StopAction.Undefined && Context.vm != null) {
				int option = OptionForm.Show("The VM must be stopped in order to be used by BriveTor.\r\nIn what state would you like the VM to be left?", "Stopping the VM", new string[] { "Power off the VM (recommended)", "Save the VM state", "Leave the VM running, I will stop it myself" }, MessageBoxIcon.Question);
				switch (option) {
					case 0:
						p.stop_action = MSVirtualServerContext.StopAction.PowerOff;
						break;
					case 1:
						p.stop_action = MSVirtualServerContext.StopAction.SaveState;
						break;
					default:
						p.stop_action = MSVirtualServerContext.StopAction.LeaveRunning;
						break;
				}
				// After asking the user, undo disks are not merged, and the merge row's label is
				// cleared.
				p.merge_undo_disks = false;
				labels[1] = null;
			}

			switch (p.stop_action) {
				case MSVirtualServerContext.StopAction.PowerOff:
					labels[0] = "Powering off the VM ...";
					break;
				case MSVirtualServerContext.StopAction.SaveState:
					labels[0] = "Saving the VM state ...";
					break;
				default:
					labels[0] = "Disconnecting from the VM ...";
					break;
			}

			// Runs the worker overload Cleanup(TaskForm.IFunctionArgs) in a modal task dialog with
			// p as its argument.
			using (TaskForm dlg = new TaskForm("Performing finalization tasks", labels, new TaskForm.Function(Cleanup), p)) {
				dlg.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
				dlg.ShowDialog(this);
			}
		}
		/// <summary>
		/// The VM id of the last test run. It is used to warn when the user switches to another VM
		/// after one was started.
		/// </summary>
		private string previous_vm_id;
		/// <summary>
		/// Checks the required fields and shows the one-time start warning. It then runs Test in a
		/// dialog and sets _validated only when the dialog returns OK.
		/// </summary>
		private void RunTest() {
			_validated = false;
			lblTestResult.Text = null;
			imgTestResult.Image = null;

			if (string.IsNullOrEmpty(cboVM.Text)) {
				MessageBox.Show(this, "Please select a virtual machine", "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (string.IsNullOrEmpty(txtTempVMPath.Text)) {
				MessageBox.Show(this, "Please specify a temporary VM folder", "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			TestParams p = new TestParams();
			p.vm_id = cboVM.Text;
			p.username = chkWindowsAuth.Checked ? "" : txtUsername.Text;
			p.password = chkWindowsAuth.Checked ? "" : txtPassword.Text;
            // A local path gets a trailing backslash: "D:\Temp" becomes "D:\Temp\". A path
            // starting with "\\" is used unchanged.
            p.temp_path = txtTempVMPath.Text.StartsWith("\\\\") ? txtTempVMPath.Text : txtTempVMPath.Text.EndsWith("\\") ? txtTempVMPath.Text : txtTempVMPath.Text + "\\";

			// The earlier VM is not stopped here. The user is told to stop it, and Context.vm is
			// then cleared so it is no longer tracked.
			if (Context.vm != null && !string.IsNullOrEmpty(previous_vm_id) && previous_vm_id != p.vm_id)
				MessageBox.Show(this, string.Format("The {0} VM was started previously. This VM must be stopped in order for it to be used by BriveTor. Please stop this VM manually.", previous_vm_id), "Stop Previous VM", MessageBoxButtons.OK, MessageBoxIcon.Information);
			Context.vm = null;

			// Cancelling the warning aborts before any work, and the flag is set only when the
			// user chooses OK.
			if (!_seen_vm_start_warning && MessageBox.Show(this, "The wizard will now merge any existing undo disks and start the virtual machine. If you make any changes to the virtual machine while using this wizard they will be incorporated into the virtual machine.", "Start the virtual machine?", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
				return;
			_seen_vm_start_warning = true;

			using (TaskForm dlg = new TaskForm("Testing access to the virtual machine", TestTaskLabels, new TaskForm.Function(Test), p)) {
				dlg.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					_validated = true;
					lblTestResult.Text = "Success";
					lblTestResult.ForeColor = Color.DarkGreen;
				}
			}

			// Recorded whatever the test outcome was.
			previous_vm_id = p.vm_id;
		}
		/// <summary>
		/// Order must match CleanupTask, because the rows are addressed by (int)task.
		/// </summary>
		private static string[] CleanupTaskLabels = new string[]{
				"Stopping VM...",
				"Merging undo disks..."
			};
		private class CleanupParams {
			public string vm_id;
			public MSVirtualServerContext.StopAction stop_action;
			public bool merge_undo_disks;
		}
		private enum CleanupTask {
			StopVM,
			MergeUndoDisks
		}
		/// <summary>
		/// Returns at once if no test left a VM started. With LeaveRunning, no stop task is issued,
		/// the stop row is marked Complete and no merge runs.
		/// </summary>
		private void Cleanup(TaskForm.IFunctionArgs e) {
			if (Context.vm == null)
				return;

			CleanupTask task = CleanupTask.StopVM;
			string error = "Task failed";
			try {
				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				CleanupParams p = e.Argument as CleanupParams;

				error = "Failed to stop the VM";
				task = CleanupTask.StopVM;
				e.SetTaskStatus((int)task, TaskForm.Status.InProgress);

				IVMTask vm_task = null;
				string action_type = null;
				switch (p.stop_action) {
					case MSVirtualServerContext.StopAction.PowerOff:
						if (Context.vm != null)
							vm_task = Context.vm.TurnOff();
						action_type = "turn off";
						break;
					case MSVirtualServerContext.StopAction.SaveState:
						if (Context.vm != null)
							vm_task = Context.vm.SaveState(true);
						action_type = "save";
						break;
				}

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				error = string.Format("Failed to {0} the virtual machine {1}", action_type, p.vm_id);
				if (vm_task != null) {
					if (!Context.provider.WaitForVMTaskCompletion(vm_task, "The VM could not be stopped", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
						throw new TaskForm.Cancel();
				}

				e.SetTaskStatus((int)task, TaskForm.Status.Complete);

				if (e.CancelRequested)
					throw new TaskForm.Cancel();

				// Merging happens only when a turn-off or save task was issued and merging was not
				// turned off by the stop prompt.
				if (vm_task != null && p.merge_undo_disks) {
					task = CleanupTask.MergeUndoDisks;
					e.SetTaskStatus((int)task, TaskForm.Status.InProgress);

					error = string.Format("Failed to merge the undo disks for virtual machine {0}", p.vm_id);
					vm_task = Context.vm.MergeUndoDisks();

					if (e.CancelRequested)
						throw new TaskForm.Cancel();

					if (vm_task != null) {
						if (!Context.provider.WaitForVMTaskCompletion(vm_task, "The undo disks could not be merged", new TimeSpan(0, 0, Config.VMActionTimeout), delegate { return e.CancelRequested; }))
							throw new TaskForm.Cancel();
					}
				}
				
				// Reached only on success, so after a failure or cancel Context.vm still points at
				// the VM.
				Context.vm = null;
				e.SetTaskStatus((int)task, TaskForm.Status.Complete);
			} catch (TaskForm.Cancel) {
				e.SetTaskStatus((int)task, TaskForm.Status.Cancelled);
				throw;
			} catch(Exception ex) {
				e.SetTaskStatus((int)task, TaskForm.Status.Failed);
				throw new Exception(error, ex);
			}
		}

		#region IWizardPage Members

		public int HelpContext {
			get { return 16270; }
		}
		public string Title {
			get { return "Virtual machine details"; }
		}
		public string SubTitle {
			get { return "Select the virtual machine "; }
		}

		#endregion

		/// <summary>
		/// Shows the selected VM's config file path, or blank if the text is not a known VM. It
		/// then re-evaluates the button state.
		/// </summary>
		private void cboVM_SelectedIndexChanged(object sender, EventArgs e) {
			lblPath.Text = null;
			if (cboVM.SelectedIndex != -1 && Context.vms.ContainsKey(cboVM.Text)) {
				lblPath.Text = Context.vms[cboVM.Text].ConfigFilePath;
			}
			ConfigChanged(sender, e);
		}
		/// <summary>
		/// Text edits follow the same path as a selection change.
		/// </summary>
		private void cboVM_TextChanged(object sender, EventArgs e) {
			cboVM_SelectedIndexChanged(sender, e);
		}
		/// <summary>
		/// Accepts a drop only when the first dropped item is an existing directory.
		/// </summary>
		private void txtTempVMPath_DragEnter(object sender, DragEventArgs e) {
			string[] filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (filenames != null && Directory.Exists(filenames[0]))
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}
		private void txtTempVMPath_DragDrop(object sender, DragEventArgs e) {
			TextBox tb = sender as TextBox;
			if (tb == null)
				return;
			string[] filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (filenames != null && Directory.Exists(filenames[0]))
				tb.Text = filenames[0];
		}
		/// <summary>
		/// A typed folder that does not exist can be created first, and creation errors are
		/// ignored. The browser then opens at the typed path, and any error from it is shown in a
		/// message box.
		/// </summary>
		private void btnBrowseTemp_Click(object sender, EventArgs e) {
			if (!string.IsNullOrEmpty(txtTempVMPath.Text) && !Directory.Exists(txtTempVMPath.Text) && MessageBox.Show(this, "Do you wish to create this folder?\r\n" + txtTempVMPath.Text, "Create folder", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				try { Directory.CreateDirectory(txtTempVMPath.Text); }
				catch { }
			}
			try {
				FolderBrowserDialog dlg = new FolderBrowserDialog();
				dlg.SelectedPath = txtTempVMPath.Text;
				dlg.Description = "Select the folder where the temporary VM files will be stored.";
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					txtTempVMPath.Text = dlg.SelectedPath;
				}
			} catch(Exception ex) {
				MessageBox.Show(this, "Failed to select temporary folder.\r\n" + ex.Message, "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void chkWindowsAuth_CheckedChanged(object sender, EventArgs e) {
			txtPassword.Enabled = txtUsername.Enabled = !chkWindowsAuth.Checked;
			ConfigChanged(sender, e);
		}
		
		/// <summary>
		/// Test and Next are enabled only when a VM and a folder are given and either Windows
		/// authentication is checked or a username is entered. The password may be empty.
		/// </summary>
		private void ConfigChanged(object sender, EventArgs e) {
			_validated = false;
			btnTest.Enabled = _host.NextEnabled =
				!string.IsNullOrEmpty(cboVM.Text)
				&& !string.IsNullOrEmpty(txtTempVMPath.Text)
				&& (chkWindowsAuth.Checked || !string.IsNullOrEmpty(txtUsername.Text))
				;
		}

		private void btnTest_Click(object sender, EventArgs e) {
			RunTest();
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cboVM;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtTempVMPath;
		private System.Windows.Forms.Button btnBrowseTemp;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkWindowsAuth;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.ToolTip tooltip;
		private System.Windows.Forms.Label lblTestResult;
		private System.Windows.Forms.PictureBox imgTestResult;
		private System.Windows.Forms.Label label1;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSVirtualServerVMPage));
			this.label2 = new System.Windows.Forms.Label();
			this.cboVM = new System.Windows.Forms.ComboBox();
			this.lblPath = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.txtTempVMPath = new System.Windows.Forms.TextBox();
			this.btnBrowseTemp = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.chkWindowsAuth = new System.Windows.Forms.CheckBox();
			this.btnTest = new System.Windows.Forms.Button();
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.lblTestResult = new System.Windows.Forms.Label();
			this.imgTestResult = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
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
			// cboVM
			// 
			this.cboVM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cboVM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboVM.FormattingEnabled = true;
			this.cboVM.Location = new System.Drawing.Point(2, 16);
			this.cboVM.Name = "cboVM";
			this.cboVM.Size = new System.Drawing.Size(447, 21);
			this.cboVM.TabIndex = 1;
			this.tooltip.SetToolTip(this.cboVM, "Select the VM to be used by BriveTor");
			this.cboVM.SelectedIndexChanged += new System.EventHandler(this.cboVM_SelectedIndexChanged);
			this.cboVM.TextChanged += new System.EventHandler(this.cboVM_TextChanged);
			// 
			// lblPath
			// 
			this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPath.Location = new System.Drawing.Point(60, 46);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(390, 26);
			this.lblPath.TabIndex = 3;
			this.tooltip.SetToolTip(this.lblPath, "The path to the VM .vmc file");
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(0, 77);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(99, 13);
			this.label10.TabIndex = 4;
			this.label10.Text = "Cloned VM &location";
			// 
			// txtTempVMPath
			// 
			this.txtTempVMPath.AllowDrop = true;
			this.txtTempVMPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTempVMPath.Location = new System.Drawing.Point(2, 93);
			this.txtTempVMPath.Name = "txtTempVMPath";
			this.txtTempVMPath.Size = new System.Drawing.Size(368, 20);
			this.txtTempVMPath.TabIndex = 5;
			this.tooltip.SetToolTip(this.txtTempVMPath, resources.GetString("txtTempVMPath.ToolTip"));
			this.txtTempVMPath.TextChanged += new System.EventHandler(this.ConfigChanged);
			this.txtTempVMPath.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtTempVMPath_DragEnter);
			this.txtTempVMPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtTempVMPath_DragDrop);
			// 
			// btnBrowseTemp
			// 
			this.btnBrowseTemp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseTemp.Image = Images.browse;
			this.btnBrowseTemp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnBrowseTemp.Location = new System.Drawing.Point(375, 91);
			this.btnBrowseTemp.Name = "btnBrowseTemp";
			this.btnBrowseTemp.Size = new System.Drawing.Size(75, 23);
			this.btnBrowseTemp.TabIndex = 6;
			this.btnBrowseTemp.Text = "Browse...";
			this.btnBrowseTemp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.tooltip.SetToolTip(this.btnBrowseTemp, "Browse for the temporary folder");
			this.btnBrowseTemp.UseVisualStyleBackColor = true;
			this.btnBrowseTemp.Click += new System.EventHandler(this.btnBrowseTemp_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(0, 211);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "&Password";
			// 
			// txtUsername
			// 
			this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtUsername.Location = new System.Drawing.Point(2, 177);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(447, 20);
			this.txtUsername.TabIndex = 9;
			this.tooltip.SetToolTip(this.txtUsername, "Specify the username under which the cloned VM will run.");
			this.txtUsername.TextChanged += new System.EventHandler(this.ConfigChanged);
			// 
			// txtPassword
			// 
			this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPassword.Location = new System.Drawing.Point(2, 227);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(447, 20);
			this.txtPassword.TabIndex = 11;
			this.tooltip.SetToolTip(this.txtPassword, resources.GetString("txtPassword.ToolTip"));
			this.txtPassword.UseSystemPasswordChar = true;
			this.txtPassword.TextChanged += new System.EventHandler(this.ConfigChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(0, 161);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(55, 13);
			this.label6.TabIndex = 8;
			this.label6.Text = "&Username";
			// 
			// chkWindowsAuth
			// 
			this.chkWindowsAuth.AutoSize = true;
			this.chkWindowsAuth.Location = new System.Drawing.Point(2, 137);
			this.chkWindowsAuth.Name = "chkWindowsAuth";
			this.chkWindowsAuth.Size = new System.Drawing.Size(162, 17);
			this.chkWindowsAuth.TabIndex = 7;
			this.chkWindowsAuth.Text = "Use &Windows authentication";
			this.tooltip.SetToolTip(this.chkWindowsAuth, "If this is checked then the cloned VM will run under the same account as BriveTor is running");
			this.chkWindowsAuth.UseVisualStyleBackColor = true;
			this.chkWindowsAuth.CheckedChanged += new System.EventHandler(this.chkWindowsAuth_CheckedChanged);
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.AutoSize = true;
			this.btnTest.Location = new System.Drawing.Point(375, 261);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(75, 23);
			this.btnTest.TabIndex = 13;
			this.btnTest.Text = "&Test";
			this.tooltip.SetToolTip(this.btnTest, "Confirm the selected VM is usable");
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// lblTestResult
			// 
			this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTestResult.Location = new System.Drawing.Point(0, 264);
			this.lblTestResult.Name = "lblTestResult";
			this.lblTestResult.Size = new System.Drawing.Size(345, 16);
			this.lblTestResult.TabIndex = 12;
			this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// imgTestResult
			// 
			this.imgTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.imgTestResult.Location = new System.Drawing.Point(353, 264);
			this.imgTestResult.Name = "imgTestResult";
			this.imgTestResult.Size = new System.Drawing.Size(16, 16);
			this.imgTestResult.TabIndex = 34;
			this.imgTestResult.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 46);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Config file:";
			// 
			// MSVirtualServerVMPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblTestResult);
			this.Controls.Add(this.imgTestResult);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.chkWindowsAuth);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtUsername);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnBrowseTemp);
			this.Controls.Add(this.txtTempVMPath);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.cboVM);
			this.Controls.Add(this.label2);
			this.Name = "MSVirtualServerVMPage";
			this.Size = new System.Drawing.Size(450, 400);
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
