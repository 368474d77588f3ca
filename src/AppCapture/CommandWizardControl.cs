using System.Drawing;
using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// The page of a command the user starts: what it does, its command line, and the button that runs it.
	/// </summary>
	public class CommandWizardControl : UserControl
	{
		/// <summary>
		/// Each field sits 12 px in from both edges of the 484 px page (12 + 460 + 12) and
		/// stretches with the page through its anchors.
		/// </summary>
		public Label lblDescription = new Label { Location = new Point(12, 12), Size = new Size(460, 60), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
		/// <summary>
		/// Read-only, so the user can select the command line here but not change it.
		/// </summary>
		public TextBox txtCommandLine = new TextBox { Location = new Point(12, 80), Size = new Size(460, 20), ReadOnly = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
		public Button btnExecute = new Button { Text = "Execute", Location = new Point(12, 110), Size = new Size(90, 26) };

		public CommandWizardControl()
		{
			Size = new Size(484, 150);
			Controls.AddRange(new Control[] { lblDescription, txtCommandLine, btnExecute });
		}
	}
}
