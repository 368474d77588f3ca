/*
 * A wizard page for choosing which VM snapshot to use. It shows the VM's snapshots as a tree and
 * checks the chosen one by reverting the VM to it, starting the VM and, if wanted, opening the
 * VMware console. Going back runs a cleanup that powers off, suspends or reverts the VM, and may
 * take a new snapshot. Both jobs run in TaskForm dialogs, where each step label's position matches
 * a TestTask or CleanupTask value, and a null label hides that step. _validated is set only by a
 * successful test, and Next stores the selection only when it is set. _tested_snap_path and
 * Context.console carry state from the test to the cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;

using BriveTor.LanroNia;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper;
using VMWareVM = BriveTor.ASM.Common.VMWrapper.VMWareVM;

namespace TaskManager.Tasks.VMConfigWizard
{
  internal class VMwareWorkstationSnapshotPage : UserControl, IWizardPage
  {
    /// <summary>
    /// Windows Installer lookup used by ShowConsole; the install-state return code decides whether
    /// the located path is used.
    /// </summary>
    [DllImport("msi.dll", EntryPoint = "MsiLocateComponent", CharSet = CharSet.Auto)]
    private static extern UInt32 MsiLocateComponent(string component, StringBuilder path, ref int pathLength);

    /// <summary>
    /// Owning wizard; it supplies Config, the provider context, help, and the Next button's enabled
    /// state.
    /// </summary>
    VMConfigWizard _host;
    /// <summary>
    /// True only after a test succeeds; Activate, ConfigChanged, RunTest and Cleanup all clear it,
    /// so any change forces a new test before Next.
    /// </summary>
    bool _validated;
    /// <summary>
    /// Set at the end of the first Activate, so the missing-snapshot warning can appear only on the
    /// first visit.
    /// </summary>
    bool _activated;
    /// <summary>
    /// Once the user has accepted the revert-and-start prompt, RunTest does not ask again on this
    /// page.
    /// </summary>
    bool _seen_vm_start_warning;
    /// <summary>
    /// Snapshot passed to the latest test run; Cleanup prefers it over the saved config path and
    /// clears it after a successful cleanup.
    /// </summary>
    string _tested_snap_path;

    private IContainer components;
    private Label label2;
    private TreeView tvSnaps;
    private ToolTip tooltip;
    private Label lblTestResult;
    private PictureBox imgTestResult;
    private Button btnTest;
    private CheckBox chkSkipConsole;
    private Label label1;

    Config Config { get { return _host.Config; } }
    /// <summary>
    /// Uses an "as" cast, so this is null when the provider context is of another type.
    /// </summary>
    VMwareWorkstationContext Context { get { return _host.ProviderContext as VMwareWorkstationContext; } }

    /// <summary>
    /// Each value is an index into TestTaskLabels and the step number passed to SetTaskStatus, so
    /// the enum and the labels must stay in the same order.
    /// </summary>
    enum TestTask
    {
      RevertVM=0,
      StartVM,
      ShowVMConsole
    };
    /// <summary>
    /// RunTest works on a copy, so nulling an entry there never changes this shared array.
    /// </summary>
    static string[] TestTaskLabels = {"Reverting the VM to snapshot...",
                                      "Starting the VM...",
                                      "Showing the VM console..."};
    /// <summary>
    /// Step indexes for the cleanup dialog, kept in the same order as CleanupTaskLabels.
    /// </summary>
    enum CleanupTask
    {
      StopVM=0,
      SnapshotVM,
      CloseConsole
    };

    static string[] CleanupTaskLabels = {"Stopping the VM ...",
                                         "Taking a VM snapshot ...",
                                         "Closing the VM Console ..."};

    private class TestParams
    {
      public string snapshot_path;
      public bool skip_console;
    }

    /// <summary>
    /// The cleanup worker rewrites snapshot_path when it takes a new snapshot, and Cleanup() reads
    /// it back after the dialog closes.
    /// </summary>
    private class CleanupParams
    {
      public VMwareWorkstationContext.StopAction stop_action;
      public string snapshot_path;
    }

    public VMwareWorkstationSnapshotPage(VMConfigWizard host)
    {
      _host = host;
      InitializeComponent();

    }

    /// <summary>
    /// Rebuilds the tree from Context.snapshots on every visit and restores the earlier selection
    /// by its full path; always returns true.
    /// </summary>
    public bool Activate(bool forward)
    {
      _validated = false;
      lblTestResult.Text = null;
      imgTestResult.Image = null;

      // The current tree selection wins over the saved config path, so returning to the page keeps
      // what the user last picked.
      string old_selection = this.Config.vmware_wks_snap_path;
      if (tvSnaps.SelectedNode != null)
      {
        old_selection = tvSnaps.SelectedNode.FullPath;
      }

      tvSnaps.Nodes.Clear();
      // The children of the snapshot root become the top-level nodes; the root itself is not
      // shown.
      TreeNode[] root = new TreeNode[this.Context.snapshots.Children.Count];
      int index = 0;

      foreach (VMWareVM.VMWareVirtualMachine.Tree<string> child in this.Context.snapshots.Children)
      {
        root[index++] = BuildTreeNode(child);
      }

      tvSnaps.Nodes.AddRange(root);
      tvSnaps.ExpandAll();

      // Matching uses TreeNode.FullPath, which joins node texts with the tree's path separator, so
      // a snapshot "Clean" under "Base" matches "Base\Clean".
      TreeNode sel = FindNode(old_selection, tvSnaps.Nodes);

      if (sel != null)
      {
        tvSnaps.SelectedNode = sel;
      }
      else
      {
        // Warns only when editing an existing configuration on the first activation.
        if (!this.Config.new_vm && !_activated)
        {
          MessageBox.Show(this, String.Format("This configuration previously used a snapshot called {0}, which is no longer available.\r\nPlease select an alternative snapshot or cancel the wizard to leave the existing configuration unchanged.",old_selection), "Original Snapshot Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }

      _activated = true;
      // Resets the Test and Next buttons to match whether a node is now selected.
      ConfigChanged(null, null);
      return true;
    }

    /// <summary>
    /// RunTest can return without validating: no selection, a declined prompt, or a failed or
    /// cancelled task. In those cases Next returns false and the wizard stays on this page.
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

      // The selection is written to Config only after a successful test.
      this.Config.vmware_wks_snap_path = tvSnaps.SelectedNode.FullPath;
      
      return true;
    }

    /// <summary>
    /// Going back is always allowed, whatever the cleanup dialog's outcome.
    /// </summary>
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

      /* Ask the user what they want to do with the VM */
      CleanupParams args = new CleanupParams();
      // The snapshot actually tested takes priority, because the VM may already have been reverted
      // to it.
      args.snapshot_path = (_tested_snap_path != null) ? _tested_snap_path : this.Config.vmware_wks_snap_path;
      args.stop_action = this.Context.stop_action;

      bool is_running = false;
      // If reading the state throws, the VM is treated as not running and the user is not asked.
      try
      {
        is_running = (this.Context.vm.State == VMState.Powerd_On);
      }
      catch
      {
      }

      // The user is asked only when the context has no preset stop action and the VM is running;
      // the answer is kept in args only.
      if (args.stop_action == VMwareWorkstationContext.StopAction.Undefined)
      {
        if (is_running)
        {
          int choice = OptionForm.Show("The VM must be stopped in order to be used by BriveTor.\r\nIf changes have been made to the VM during this wizard a snapshot should be taken.\r\nAlternatively, the VM can be reverted to the original state discarding any changes.\r\n\r\nIn what state would you like the VM to be left?", "Stopping the VM", new string[] { "Turn the VM off then snapshot", "Suspend the VM then snapshot", "Revert the VM to original state", "Leave the VM running, I will stop it myself" }, MessageBoxIcon.Question);

          // Maps the button index to an action; any other result leaves Undefined, which takes the
          // default label branch below.
          switch (choice)
          {
            case 0:

              args.stop_action = VMwareWorkstationContext.StopAction.PowerOff;
              break;

            case 1:

              args.stop_action = VMwareWorkstationContext.StopAction.Suspend;
              break;

            case 2:

              args.stop_action = VMwareWorkstationContext.StopAction.Revert;
              break;

            case 3:

              args.stop_action = VMwareWorkstationContext.StopAction.LeaveRunning;
              break;
          }
        }
      }

      string[] labels = new string[CleanupTaskLabels.Length];
      CleanupTaskLabels.CopyTo(labels, 0);

      // The snapshot step is hidden for every action except PowerOff and Suspend, matching the
      // worker, which takes a snapshot only after a stop task.
      switch(args.stop_action)
      {
        case VMwareWorkstationContext.StopAction.PowerOff:
          labels[(int)CleanupTask.StopVM] = "Turning off the VM ...";
          break;

        case VMwareWorkstationContext.StopAction.Suspend:
          labels[(int)CleanupTask.StopVM] = "Suspending the VM ...";
          break;

        case VMwareWorkstationContext.StopAction.Revert:
          labels[(int)CleanupTask.StopVM] = "Reverting the VM ...";
          labels[(int)CleanupTask.SnapshotVM] = null;
          break;

        default:
          labels[(int)CleanupTask.StopVM] = "Disconnecting from the VM ...";
          labels[(int)CleanupTask.SnapshotVM] = null;
          break;
      }

      if (this.Context.console == null)
      {
        labels[(int)CleanupTask.CloseConsole] = null;
      }

      // The method group binds to the Cleanup(IFunctionArgs) overload. On OK, the possibly
      // extended snapshot path is saved, so Config names any snapshot just taken.
      using (TaskForm f = new TaskForm("Performing finalization tasks", labels, Cleanup, args))
      {
        f.OnShowHelp += delegate (object sender, EventArgs e) { _host.ShowHelp(sender, e); };

        if (f.ShowDialog(this) == DialogResult.OK)
        {
          this.Config.vmware_wks_snap_path = args.snapshot_path;
          _tested_snap_path = null;
        }
      }
    }

    public int HelpContext
    {
      get
      {
        return 16261;
      }
    }

    public string Title
    {
      get { return "Virtual machine snapshot"; }
    }

    public string SubTitle
    {
      get { return "Select the snapshot"; }
    }

    /// <summary>
    /// Depth-first, pre-order search by full path; returns the first match, or null when nothing
    /// matches or the collection is empty.
    /// </summary>
    private TreeNode FindNode(string path, TreeNodeCollection treeNodeCollection)
    {
      foreach (TreeNode tn in treeNodeCollection)
      {
        if (tn.FullPath == path)
        {
          return tn;
        }

        TreeNode child = FindNode(path, tn.Nodes);

        if (child != null)
        {
          return child;
        }
      }

      return null;
    }

    /// <summary>
    /// Builds each node's children recursively before creating the node itself, with the snapshot
    /// name as the node text.
    /// </summary>
    private TreeNode BuildTreeNode(VMWareVM.VMWareVirtualMachine.Tree<string> snap_name)
    {
      TreeNode[] root = new TreeNode[snap_name.Children.Count];
      int index = 0;

      foreach (VMWareVM.VMWareVirtualMachine.Tree<string> child in snap_name.Children)
      {
        root[index++] = BuildTreeNode(child);
      }

      return new TreeNode(snap_name.Value, root);
    }

    /// <summary>
    /// Test worker. `failure` follows the current step so the catch blocks mark the right step
    /// Cancelled or Failed, and user_msg is the message wrapped around any failure. Cancellation is
    /// checked between steps.
    /// </summary>
    private void Test(TaskForm.IFunctionArgs e)
    {
      TestTask failure = TestTask.RevertVM;
      string user_msg = "Task failed";

      try
      {
        TestParams args = (TestParams)e.Argument;

        user_msg = "Failed to revert VM to snapshot " + args.snapshot_path;
        failure = TestTask.RevertVM;
        e.SetTaskStatus((int)failure, TaskForm.Status.InProgress);
        this.Context.vm.RevertToSnapshot(args.snapshot_path);
        e.SetTaskStatus((int)failure, TaskForm.Status.Completed);

        if (e.CancelRequested)
        {
          throw new TaskForm.Cancel();
        }

        user_msg = "Starting the VM";
        failure = TestTask.StartVM;
        e.SetTaskStatus((int)failure, TaskForm.Status.InProgress);
        {
          //N.B. VIX sometimes returns an error when the VM is also powering on. Working around this by polling VMState.Powerd_On
          DateTime start = DateTime.Now;
          // Polls once a second while the VM is in a transitional state. It stops waiting on
          // cancel or after VMActionTimeout seconds, and after a timeout it carries on to the
          // state check below.
          while ( this.Context.vm.State == VMState.Powering_On
          ||      this.Context.vm.State == VMState.Resuming
          ||      this.Context.vm.State == VMState.Sleeping
          ||      this.Context.vm.State == VMState.Restarting
          )
          {
            if (e.CancelRequested)
            {
              throw new TaskForm.Cancel();
            }

            if (DateTime.Now.Subtract(start).TotalSeconds > this.Config.VMActionTimeout)
            {
              break;
            }

            Thread.Sleep(1000);
          }

          if (e.CancelRequested)
          {
            throw new TaskForm.Cancel();
          }


          
          // Startup is called only if the VM is not already on. The first failure whose message
          // contains "An unknown error occurred" sleeps a second and retries. The second failure,
          // or any other error, is rethrown, so at most two attempts are made.
          if (this.Context.vm.State != VMState.Powerd_On)
          {
            IVMTask start_result = null;
            int fails = 0;
            while (start_result == null)
            {
              if (e.CancelRequested)
              {
                throw new TaskForm.Cancel();
              }
              try
              {
                start_result = this.Context.vm.Startup();
              }
              catch(Exception vix_ex)
              {
                if (++fails < 2 && vix_ex.Message.Contains("An unknown error occurred"))
                {
                  //Race condition! VM change of state during VM::Startup() can cause VIX API failure
                  Thread.Sleep(1000);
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

            user_msg = "Unable to start the VM";
            // The delegate lets the wait see cancel requests; a false result is reported as a
            // cancellation, not a failure.
            if (!this.Context.provider.WaitForVMTaskCompletion(start_result,
                                                              "The VM could not be started",
                                                              new TimeSpan(0, 0, this.Config.VMActionTimeout),
                                                              delegate()
                                                              {
                                                                return e.CancelRequested;
                                                              }))
            {
              throw new TaskForm.Cancel();
            }
          }
        }

        e.SetTaskStatus((int)failure, TaskForm.Status.Completed);

        user_msg = "Failed to show the VM console";
        failure = TestTask.ShowVMConsole;
        e.SetTaskStatus((int)failure, TaskForm.Status.InProgress);

        // When the console is skipped the step is still marked Completed, but RunTest has hidden
        // its label.
        if (!args.skip_console)
        {
          ShowConsole();
        }

        e.SetTaskStatus((int)failure, TaskForm.Status.Completed);
      }
      catch (TaskForm.Cancel)
      {
        e.SetTaskStatus((int)failure, TaskForm.Status.Cancelled);
        // Rethrown unchanged so TaskForm can tell a cancellation from a failure; other errors are
        // wrapped with user_msg as the message and the original as the inner exception.
        throw;
      }
      catch (Exception ex)
      {
        e.SetTaskStatus((int)failure, TaskForm.Status.Failed);
        throw new Exception(user_msg, ex);
      }
    }

    private void RunTest()
    {
      _validated = false;
      lblTestResult.Text = null;
      imgTestResult.Image = null;

      /* Ask the user what they want to do with the VM */

      if (tvSnaps.SelectedNode == null)
      {
        MessageBox.Show(this, "Please select a snapshot", "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

      TestParams args = new TestParams();
      args.snapshot_path = tvSnaps.SelectedNode.FullPath;
      args.skip_console = chkSkipConsole.Checked;

      // If the user cancels the confirmation, the method returns before _seen_vm_start_warning is
      // set, so the prompt shows again next time.
      if (!_seen_vm_start_warning)
      {
        if (MessageBox.Show(this, "BriveTor will now revert the virtual machine to the selected snapshot and then start the virtual machine. If you make any changes to this virtual machine while using this wizard they can be incorporated into the Install Capture VM.", "Revert and start the virtual machine?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
        {
          return;
        }
      }

      _seen_vm_start_warning = true;

      string[] labels = new string[TestTaskLabels.Length];
      TestTaskLabels.CopyTo(labels, 0);

      if (args.skip_console)
      {
        labels[(int)TestTask.ShowVMConsole] = null;
      }

      // Recorded before the dialog runs, so a failed or cancelled test still makes Cleanup use
      // this snapshot.
      _tested_snap_path = args.snapshot_path;
      using (TaskForm f = new TaskForm("Testing access to the virtual machine", labels, Test, args))
      {
        f.OnShowHelp += delegate (object sender, EventArgs e) { _host.ShowHelp(sender, e); };

        // Only success is shown; on failure the result label stays empty.
        if (f.ShowDialog(this) == DialogResult.OK)
        {
          _validated = true;
          lblTestResult.Text = "Success";
          lblTestResult.ForeColor = Color.DarkGreen;
        }
      }
    }

    /// <summary>
    /// Cleanup worker. `failure` starts at CloseConsole so an immediate cancel marks that step.
    /// </summary>
    private void Cleanup(TaskForm.IFunctionArgs e)
    {
      CleanupTask failure = CleanupTask.CloseConsole;
      string user_msg = "Task failed";

      try
      {
        if (e.CancelRequested)
        {
          throw new TaskForm.Cancel();
        }

        CleanupParams args = (CleanupParams)e.Argument;

        user_msg = "Failed to stop the VM";
        failure = CleanupTask.StopVM;
        e.SetTaskStatus((int)failure, TaskForm.Status.InProgress);
        IVMTask stop_result = null;

        // Nothing is stopped unless the VM is powered on; LeaveRunning and Undefined have no case
        // and skip straight to closing the console.
        if (this.Context.vm.State == VMState.Powerd_On)
        {
          switch ( args.stop_action )
          {

            case VMwareWorkstationContext.StopAction.PowerOff:

              user_msg = "Failed to turn off the VM";
              stop_result = this.Context.vm.TurnOff();
              break;

            case VMwareWorkstationContext.StopAction.Suspend:

              user_msg = "Failed to suspend the VM";
              stop_result = this.Context.vm.SaveState(true);
              break;

            case VMwareWorkstationContext.StopAction.Revert:

              user_msg = "Failed to revert the VM";
              // The revert is synchronous and leaves stop_result null, so no new snapshot is taken
              // for Revert.
              this.Context.vm.RevertToSnapshot(args.snapshot_path);
              break;
          }
        }

        if (e.CancelRequested)
        {
          throw new TaskForm.Cancel();
        }
        
        // Only PowerOff and Suspend produce a task, so only they lead to the wait and the new
        // snapshot.
        if (stop_result != null)
        {
          if (!this.Context.provider.WaitForVMTaskCompletion(stop_result,
          "The VM could not be stopped",
          new TimeSpan(0, 0, this.Config.VMActionTimeout),
          delegate()
          {
            return e.CancelRequested;
          }))
          {
            throw new TaskForm.Cancel();
          }

          e.SetTaskStatus((int)failure, TaskForm.Status.Completed);

          if (e.CancelRequested)
          {
            throw new TaskForm.Cancel();
          }

          user_msg = "Failed to snapshot the VM";
          failure = CleanupTask.SnapshotVM;
          e.SetTaskStatus((int)failure, TaskForm.Status.InProgress);


          // The "s" format gives a sortable local timestamp (yyyy-MM-ddTHH:mm:ss), so snapshots
          // taken in different seconds get different names.
          string stop_snapshot_name = "BriveTor Snapshot: " + DateTime.Now.ToString("s");

          this.Context.vm.CreateSnapshot(stop_snapshot_name, "LanroNia Config Wizard snapshot");
          // Extends the stored path with a backslash and the new name, the same form FindNode
          // compares, so Activate can select the new snapshot.
          args.snapshot_path = args.snapshot_path + "\\" + stop_snapshot_name;
        }

        // When no snapshot was taken, this marks the StopVM step as Completed.
        e.SetTaskStatus((int)failure, TaskForm.Status.Completed);

        if (e.CancelRequested)
        {
          throw new TaskForm.Cancel();
        }

        user_msg = "Failed to close the VM console";
        failure = CleanupTask.CloseConsole;
        e.SetTaskStatus((int)failure, TaskForm.Status.InProgress);

        CloseConsole();

        e.SetTaskStatus((int)failure, TaskForm.Status.Completed);
      }
      catch (TaskForm.Cancel)
      {
        e.SetTaskStatus((int)failure, TaskForm.Status.Cancelled);
        throw;
      }
      catch (Exception ex)
      {
        e.SetTaskStatus((int)failure, TaskForm.Status.Failed);
        throw new Exception(user_msg, ex);
      }
    }

    /// <summary>
    /// Closes any existing console first, so at most one console process is tracked. It then finds
    /// the VMware executable through its installer component and starts it with -X and the VM's
    /// config file. The process is kept in Context.console for CloseConsole.
    /// </summary>
    private void ShowConsole()
    {
      CloseConsole();

      int pathlength = 1024;
      StringBuilder path = new StringBuilder(pathlength);

      uint rc = MsiLocateComponent("{C7FEDFD4-4A7B-4777-B28A-C7406A14A7B8}", path, ref pathlength);
      // Only the local and source install states give a path that is used; any other state stops
      // the console step with a hint to tick the skip box.
      if (rc != /*INSTALLSTATE_LOCAL*/3 && rc != /*INSTALLSTATE_SOURCE*/4)
      {
        throw new Exception(String.Format("Cannot locate vmware.exe.\r\nClick the \"{0}\" checkbox if you wish to manage the console manually.", chkSkipConsole.Text));
      }

      string vmware_path = path.ToString();

      Process proc = new Process();

      try
      {
        proc.StartInfo.FileName = vmware_path;
        proc.StartInfo.Arguments = String.Format("-X \"{0}\"", this.Context.vm.ConfigFilePath);
        proc.Start();
        this.Context.console = proc;
      }
      catch (Exception e)
      {
        // On a failed start the process is disposed and Context.console keeps the null that
        // CloseConsole left.
        proc.Dispose();
        throw new System.ApplicationException("Failed to execute: " + proc.StartInfo.FileName + " " + proc.StartInfo.Arguments + System.Environment.NewLine + "due to error: " + e.Message);
      }
    }

    /// <summary>
    /// Kills the console if it is still running and disposes it, ignoring any error. The reference
    /// is always cleared, even when those steps throw.
    /// </summary>
    public void CloseConsole()
    {
      if (this.Context.console == null)
      {
        return;
      }

      try
      {
        if (!this.Context.console.HasExited)
        {
          this.Context.console.Kill();
        }

        this.Context.console.Dispose();
      }
      catch
      {
      }

      this.Context.console = null;
    }

    private void btnTest_Click(object sender, EventArgs e)
    {
      RunTest();
    }

    /// <summary>
    /// Runs on every tree selection and from Activate. Any change invalidates the last test, and
    /// Test and Next are enabled only while a node is selected.
    /// </summary>
    private void ConfigChanged(object sender, EventArgs e)
    {
      _validated = false;
      btnTest.Enabled = _host.NextEnabled = (tvSnaps.SelectedNode != null);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; it also wires tree selection to ConfigChanged and the Test button to
    /// btnTest_Click.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(VMwareWorkstationSnapshotPage));
      this.label2 = new Label();
      this.tvSnaps = new TreeView();
      this.tooltip = new ToolTip(this.components);
      this.btnTest = new Button();
      this.chkSkipConsole = new CheckBox();
      this.lblTestResult = new Label();
      this.imgTestResult = new PictureBox();
      this.label1 = new Label();
      ((ISupportInitialize)(this.imgTestResult)).BeginInit();
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new Point(0, 0);
      this.label2.Name = "label2";
      this.label2.Size = new Size(125, 13);
      this.label2.TabIndex = 0;
      this.label2.Text = "Virtual machine &snapshot";
      // 
      // tvSnaps
      // 
      this.tvSnaps.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.tvSnaps.HideSelection = false;
      this.tvSnaps.Location = new Point(2, 16);
      this.tvSnaps.Name = "tvSnaps";
      this.tvSnaps.Size = new Size(447, 154);
      this.tvSnaps.TabIndex = 1;
      this.tooltip.SetToolTip(this.tvSnaps, "Select a snapshot that ndicates the base state of the VM for Install Capture");
      this.tvSnaps.AfterSelect += new TreeViewEventHandler(this.ConfigChanged);
      // 
      // btnTest
      // 
      this.btnTest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnTest.AutoSize = true;
      this.btnTest.Location = new Point(375, 267);
      this.btnTest.Name = "btnTest";
      this.btnTest.Size = new Size(74, 23);
      this.btnTest.TabIndex = 4;
      this.btnTest.Text = "&Test";
      this.tooltip.SetToolTip(this.btnTest, "Confirm the selected VM is usable");
      this.btnTest.UseVisualStyleBackColor = true;
      this.btnTest.Click += new EventHandler(this.btnTest_Click);
      // 
      // chkSkipConsole
      // 
      this.chkSkipConsole.AutoSize = true;
      this.chkSkipConsole.Location = new Point(2, 233);
      this.chkSkipConsole.Name = "chkSkipConsole";
      this.chkSkipConsole.Size = new Size(163, 17);
      this.chkSkipConsole.TabIndex = 2;
      this.chkSkipConsole.Text = "&Do not show the VM console";
      this.tooltip.SetToolTip(this.chkSkipConsole, resources.GetString("chkSkipConsole.ToolTip"));
      this.chkSkipConsole.UseVisualStyleBackColor = true;
      // 
      // lblTestResult
      // 
      this.lblTestResult.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lblTestResult.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.lblTestResult.Location = new Point(0, 271);
      this.lblTestResult.Name = "lblTestResult";
      this.lblTestResult.Size = new Size(347, 16);
      this.lblTestResult.TabIndex = 3;
      this.lblTestResult.TextAlign = ContentAlignment.MiddleRight;
      // 
      // imgTestResult
      // 
      this.imgTestResult.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.imgTestResult.Location = new Point(353, 271);
      this.imgTestResult.Name = "imgTestResult";
      this.imgTestResult.Size = new Size(16, 16);
      this.imgTestResult.TabIndex = 47;
      this.imgTestResult.TabStop = false;
      // 
      // label1
      // 
      this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.label1.Location = new Point(0, 182);
      this.label1.Name = "label1";
      this.label1.Size = new Size(450, 39);
      this.label1.TabIndex = 48;
      this.label1.Text = "The wizard can display the virtual machine console so that you can do any additional set up while you are using this wizard.";
      this.label1.TextAlign = ContentAlignment.BottomLeft;
      // 
      // VMwareWorkstationSnapshotPage
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = true;
      this.BackColor = Color.Transparent;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.chkSkipConsole);
      this.Controls.Add(this.lblTestResult);
      this.Controls.Add(this.imgTestResult);
      this.Controls.Add(this.btnTest);
      this.Controls.Add(this.tvSnaps);
      this.Controls.Add(this.label2);
      this.Name = "VMwareWorkstationSnapshotPage";
      this.Size = new Size(450, 400);
      ((ISupportInitialize)(this.imgTestResult)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
