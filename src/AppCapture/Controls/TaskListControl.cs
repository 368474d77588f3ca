/*
 * Builds one TaskControl for each profile command that shows a page or waits for a process or job,
 * stacks them top-docked and maps each back to its command. It forwards their status changes
 * through CommandStatusChanged, and SetActiveCommand marks a command's control as running for
 * ActiveTaskControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TaskManager;
using TaskManager.Tasks;

namespace AppCapture.Controls
{
	public partial class TaskListControl : UserControl
	{
		private List<TaskControl> _task_ctrls = new List<TaskControl> ();
		private List<VMExecutionProfile.Command> _cmds;
		/// <summary>
		/// Keys are the controls made in SetProfile; status forwarding and GetCommand look commands
		/// up here.
		/// </summary>
		private Dictionary<TaskControl, VMExecutionProfile.Command> _ctrl_cmds = new Dictionary<TaskControl, VMExecutionProfile.Command> ();

		public TaskListControl ()
		{
			InitializeComponent ();
		}

		public event CommandStatusChangedDelegate CommandStatusChanged;
		private void RaiseCommandStatusChanged (VMExecutionProfile.Command cmd, TaskControl.CommandStatusEnum state)
		{
			if(CommandStatusChanged != null)
				CommandStatusChanged(cmd, state);
		}

		internal void SetProfile (VMExecutionProfile profile)
		{
			// Shown commands are collected newest-first; in this class only the count is read, as
			// the number of controls to add.
			_cmds = new List<VMExecutionProfile.Command>();
			int idx = 0;
			foreach(VMExecutionProfile.Command cmd in profile.Commands)
            {
				//no inline waiting commands unless necessary
				if (cmd.ShowPage || cmd.WaitType == VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess || cmd.WaitType == VMExecutionProfile.Command.WaitTypeEnum.WaitForJob)
				{
					TaskControl task_ctrl = new TaskControl(imgl48Task, imgl47x35Task, imgl100Task, cmd.Name, cmd.Description, cmd.Optional || cmd.AllowWizardEdit);
					task_ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					task_ctrl.Left = 20;
					task_ctrl.Width = this.Width - 21;
					_task_ctrls.Add(task_ctrl);
					task_ctrl.Index = idx++;
					task_ctrl.Dock = DockStyle.Top;
					_cmds.Insert(0, cmd);
					_ctrl_cmds.Add(task_ctrl, cmd);
					task_ctrl.StatusChanged += new EventHandler(ctrl_StatusChanged);
				}
			}
			this.SuspendLayout();
			// Controls go in last to first because, with top docking, the last control added sits
			// at the top, so the first command ends up uppermost.
			for (int i = _cmds.Count - 1; i >= 0; i--)
				this.Controls.Add(_task_ctrls[i]);
			this.ResumeLayout();
		}

		void ctrl_StatusChanged (object sender, EventArgs e)
		{
			TaskControl ctrl = (TaskControl)sender;
			RaiseCommandStatusChanged(_ctrl_cmds[ctrl], ctrl.CommandStatus);
		}

		/// <summary>
		/// Stays 0 until SetActiveCommand runs, and becomes -1 once it gets a command with no
		/// control.
		/// </summary>
		private int _active_idx;
		public TaskControl ActiveTaskControl
		{
			get {
				if(_active_idx != -1)
					return _task_ctrls[_active_idx];
				else
					return null;
			}
		}

		internal void SetActiveCommand (VMExecutionProfile.Command command)
		{
			// count ends at the match's position, or at the list length when nothing matches: with
			// three controls, matching the second gives 1 and no match gives 3, which becomes -1.
			int count = 0;
			foreach(TaskControl task_ctrl in _task_ctrls)
				if(_ctrl_cmds[task_ctrl] == command)
				{
					task_ctrl.SetStatus (TaskControl.CommandStatusEnum.Running);
					_active_idx = count;
					break;
				}
				else
					count++;
			if(count == _task_ctrls.Count)
				_active_idx = -1;
		}

		internal VMExecutionProfile.Command GetCommand (TaskControl task_ctrl)
		{
			return _ctrl_cmds[task_ctrl];
		}

		public delegate void CommandStatusChangedDelegate (VMExecutionProfile.Command cmd, TaskControl.CommandStatusEnum state);
	}
}
