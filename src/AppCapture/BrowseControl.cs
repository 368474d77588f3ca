using System.Drawing;
using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// The wizard's first page: what to do, and the path of the capture manifest with a button to browse for it.
	/// </summary>
	public class BrowseControl : UserControl
	{
		public Label label1 = new Label { Location = new Point(12, 12), Size = new Size(460, 60) };
		/// <summary>
		/// The left and right anchors widen the box with the control. The margin to its right edge
		/// is 484 - 382 = 102 px, set by the size below.
		/// </summary>
		public TextBox txtPath = new TextBox { Location = new Point(12, 80), Size = new Size(370, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
		public Button btnBrowse = new Button { Text = "Browse...", Location = new Point(390, 78), Size = new Size(82, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };

		public BrowseControl()
		{
			// Set before the children are added, so their anchors measure from a width of 484.
			Size = new Size(484, 120);
			Controls.AddRange(new Control[] { label1, txtPath, btnBrowse });
		}
	}
}
