using System;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Dashboard
{
	/// <summary>
	/// Failed tasks: the tasks that failed and that nobody has acknowledged yet. Opening one shows what it
	/// reported; Acknowledge clears them from the list.
	/// </summary>
	public class TaskErrorPopup : BaseDashboardControl
	{
		private ProcessingTask[] _failed = new ProcessingTask[0];

		public TaskErrorPopup()
		{
			InitializeComponent();
		}

		public override void DoThings()
		{
			_failed = ProcessingTasksFacade.GetFailedTasks() ?? new ProcessingTask[0];
		}

		public override void ThingsDone()
		{
			lvTasks.Items.Clear();
			foreach (ProcessingTask task in _failed)
				lvTasks.Items.Add(new ListViewItem(new[] { task.Description, task.DateStarted.ToString("g"), task.Result }) { Tag = task });
			// Acknowledge is enabled only when there is something to acknowledge.
			btnAcknowledge.Enabled = _failed.Any();
		}

		private void lvTasks_ItemActivate(object sender, EventArgs e)
		{
			// MultiSelect is off, so the activated item is the single selected one.
			ProcessingTask task = (ProcessingTask)lvTasks.SelectedItems[0].Tag;
			new ThemedMessageBox(Title, task.Description, task.Result + Environment.NewLine + task.CurrentActionDetail).ShowDialog(this);
		}

		private void btnAcknowledge_Click(object sender, EventArgs e)
		{
			// Acknowledges the tasks loaded at the last read, not any that failed since; Refresh
			// then reloads the list.
			ProcessingTasksFacade.AcknowledgeFailedTasks(_failed.Select(task => task.Id).ToArray());
			Refresh();
		}

		#region Component Designer generated code

		private ListView lvTasks;
		private Button btnAcknowledge;

		private void InitializeComponent()
		{
			this.lvTasks = new ListView();
			this.btnAcknowledge = new Button();
			this.pContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvTasks
			// 
			this.lvTasks.Columns.Add("Task", 160);
			this.lvTasks.Columns.Add("Started", 110);
			this.lvTasks.Columns.Add("Result", 200);
			this.lvTasks.Dock = DockStyle.Fill;
			this.lvTasks.FullRowSelect = true;
			this.lvTasks.MultiSelect = false;
			this.lvTasks.Name = "lvTasks";
			this.lvTasks.View = View.Details;
			this.lvTasks.ItemActivate += new EventHandler(this.lvTasks_ItemActivate);
			// 
			// btnAcknowledge
			// 
			this.btnAcknowledge.Dock = DockStyle.Bottom;
			this.btnAcknowledge.Enabled = false;
			this.btnAcknowledge.Name = "btnAcknowledge";
			this.btnAcknowledge.Size = new System.Drawing.Size(300, 25);
			this.btnAcknowledge.Text = "Acknowledge";
			this.btnAcknowledge.Click += new EventHandler(this.btnAcknowledge_Click);
			// 
			// pContent
			// 
			this.pContent.Controls.Add(this.lvTasks);
			this.pContent.Controls.Add(this.btnAcknowledge);
			// 
			// TaskErrorPopup
			// 
			this.Name = "TaskErrorPopup";
			this.pContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
