using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Dashboard
{
	/// <summary>
	/// A panel of the Dashboard: a title and subtitle over its content. Refresh reads the panel's data
	/// from the server in the background (DoThings) and then shows it (ThingsDone); when the reading
	/// fails, the panel says so.
	/// </summary>
	public abstract class BaseDashboardControl : UserControl, IDashboardControl
	{
		private readonly BackgroundWorker _worker = new BackgroundWorker();

		protected BaseDashboardControl()
		{
			InitializeComponent();
			_worker.DoWork += (sender, e) => DoThings();
			// The worker is started from the UI thread, so this handler runs there and may touch
			// the labels.
			_worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
		}

		/// <summary>
		/// Title of the panel
		/// </summary>
		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		/// <summary>
		/// Line shown under the title
		/// </summary>
		public string SubTitle
		{
			get { return lblSubTitle.Text; }
			set
			{
				lblSubTitle.Text = value;
				// An empty subtitle hides its line, and the docked content moves up.
				lblSubTitle.Visible = !string.IsNullOrEmpty(value);
			}
		}

		/// <summary>
		/// Reads the panel's data again and shows it
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			// A refresh while a reading is running is dropped, not queued, because RunWorkerAsync
			// throws while busy.
			if (_worker.IsBusy)
				return;
			// Clears the previous failure before the new reading.
			lblError.Visible = false;
			_worker.RunWorkerAsync();
		}

		/// <summary>
		/// Reads the panel's data (runs in the background: no controls here)
		/// </summary>
		public abstract void DoThings();

		/// <summary>
		/// Shows the data DoThings read
		/// </summary>
		public abstract void ThingsDone();

		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The panel may be closed while the reading runs; its labels must not be touched after
			// that.
			if (IsDisposed)
				return;
			if (e.Error != null)
			{
				Logger.Exception(GetType().Name + ".DoThings", e.Error);
				lblError.Text = "Unable to read the data: " + e.Error.Message;
				lblError.Visible = true;
				// ThingsDone is skipped, so data from the last good reading stays shown.
				return;
			}
			ThingsDone();
		}

		#region Component Designer generated code

		private Label lblTitle;
		private Label lblSubTitle;
		private Label lblError;

		/// <summary>
		/// Where the panel shows its data
		/// </summary>
		protected Panel pContent;

		/// <summary>
		/// Docking follows the reverse of the add order: lblTitle is added last and sits at the
		/// very top, and pContent fills what is left.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblSubTitle = new Label();
			this.lblError = new Label();
			this.pContent = new Panel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = DockStyle.Top;
			this.lblTitle.Font = BriveTorFonts.Title;
			this.lblTitle.ForeColor = BriveTorColours.TextDark;
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(300, 22);
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.Dock = DockStyle.Top;
			this.lblSubTitle.Font = BriveTorFonts.SubTitle;
			this.lblSubTitle.ForeColor = BriveTorColours.Text;
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.Size = new System.Drawing.Size(300, 18);
			this.lblSubTitle.Visible = false;
			// 
			// lblError
			// 
			this.lblError.Dock = DockStyle.Top;
			this.lblError.ForeColor = BriveTorColours.RAGRed;
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(300, 32);
			this.lblError.Visible = false;
			// 
			// pContent
			// 
			this.pContent.Dock = DockStyle.Fill;
			this.pContent.Name = "pContent";
			// 
			// BaseDashboardControl
			// 
			this.BackColor = BriveTorColours.ControlLight;
			this.Controls.Add(this.pContent);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.lblSubTitle);
			this.Controls.Add(this.lblTitle);
			this.Name = "BaseDashboardControl";
			this.Padding = new Padding(6);
			this.Size = new System.Drawing.Size(300, 200);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
