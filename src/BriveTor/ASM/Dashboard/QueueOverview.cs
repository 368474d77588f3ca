using System;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Dashboard
{
	/// <summary>
	/// Process queue overview: whether the server queues imports, and how many items of its processing
	/// queue are in each state; read again every 30 seconds while the Dashboard is shown.
	/// </summary>
	public class QueueOverview : BaseDashboardControl
	{
		/// <summary>
		/// A WinForms timer, so Tick runs on the UI thread.
		/// </summary>
		private readonly Timer _timer = new Timer { Interval = 30000 };
		private ProcessingQueueTask[] _items;
		private bool _queueEnabled;

		public QueueOverview()
		{
			InitializeComponent();
			// Each tick re-reads the queue through Refresh, which also keeps the timer running.
			_timer.Tick += (sender, e) => Refresh();
		}

		public override void Refresh()
		{
			base.Refresh();
			// Starting the timer here means any Refresh resumes the 30-second reads, including the
			// one after the Dashboard is shown again following Deactivated.
			_timer.Start();
		}

		/// <summary>
		/// The Dashboard is no longer shown: stop reading the queue
		/// </summary>
		public void Deactivated()
		{
			_timer.Stop();
		}

		public override void DoThings()
		{
			_queueEnabled = ProcessingQueueFacade.GetQueueEnabled();
			_items = ProcessingQueueFacade.RetrieveAllQueuedItems() ?? new ProcessingQueueTask[0];
		}

		public override void ThingsDone()
		{
			lblQueueState.Text = (_queueEnabled ? "Queuing is on: " : "Queuing is off: ") + _items.Length + " items in the queue";
			lvQueue.Items.Clear();
			// One row per distinct QueueStatus with its item count; a state with no items gets no
			// row.
			foreach (var state in _items.GroupBy(item => item.QueueStatus))
				lvQueue.Items.Add(new ListViewItem(new[] { state.Key, state.Count().ToString() }));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_timer.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private Label lblQueueState;
		private ListView lvQueue;

		private void InitializeComponent()
		{
			this.lblQueueState = new Label();
			this.lvQueue = new ListView();
			this.pContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblQueueState
			// 
			this.lblQueueState.Dock = DockStyle.Top;
			this.lblQueueState.Name = "lblQueueState";
			this.lblQueueState.Size = new System.Drawing.Size(300, 20);
			// 
			// lvQueue
			// 
			this.lvQueue.Columns.Add("State", 180);
			this.lvQueue.Columns.Add("Items", 80);
			this.lvQueue.Dock = DockStyle.Fill;
			this.lvQueue.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.lvQueue.Name = "lvQueue";
			this.lvQueue.View = View.Details;
			// 
			// pContent
			// 
			this.pContent.Controls.Add(this.lvQueue);
			this.pContent.Controls.Add(this.lblQueueState);
			// 
			// QueueOverview
			// 
			this.Name = "QueueOverview";
			this.pContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
