using System.Drawing;
using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// Shown while a command runs: its description and the processes it is waiting on.
	/// </summary>
	public class WaitForCommandWizardControl : UserControl
	{
		/// <summary>
		/// The fields are public so code outside the control sets the description and the process
		/// rows.
		/// </summary>
		public Label lblDescription = new Label { Location = new Point(12, 12), Size = new Size(460, 40), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
		public ListView lvProcesses = new ListView { Location = new Point(12, 60), Size = new Size(460, 100), View = View.Details, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
		/// <summary>
		/// The timer is not in a components container, so Dispose below has to release it. Once
		/// started, it ticks every second.
		/// </summary>
		public Timer tmrJobEnum = new Timer { Interval = 1000 };

		public WaitForCommandWizardControl()
		{
			Size = new Size(484, 170);
			lvProcesses.Columns.Add("Process");
			lvProcesses.Columns.Add("Id");
			Controls.AddRange(new Control[] { lblDescription, lvProcesses });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				tmrJobEnum.Dispose();
			base.Dispose(disposing);
		}
	}
}
