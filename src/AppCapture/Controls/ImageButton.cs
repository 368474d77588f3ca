using System;
using System.Drawing;
using System.Windows.Forms;

namespace AppCapture.Controls
{
	/// <summary>
	/// A picture that acts as a button: it shows its inactive image, and its active one while the mouse is over it.
	/// </summary>
	public class ImageButton : UserControl
	{
		public PictureBox pictureBox1;

		/// <summary>
		/// With no inactive image the button takes a 48 x 48 size.
		/// </summary>
		public ImageButton(Image inactive, Image active)
		{
			Inactive = inactive;
			Active = active;
			pictureBox1 = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage, Image = inactive, Cursor = Cursors.Hand };
			pictureBox1.MouseEnter += delegate { Refresh(true); };
			pictureBox1.MouseLeave += delegate { Refresh(false); };
			Size = inactive != null ? inactive.Size : new Size(48, 48);
			Controls.Add(pictureBox1);
		}

		/// <summary>
		/// Setting Inactive or Active does not repaint; the new image shows on the next
		/// Refresh(bool) or mouse enter or leave.
		/// </summary>
		public Image Inactive { get; set; }

		public Image Active { get; set; }

		/// <summary>
		/// Shows the active image, or the inactive one
		/// </summary>
		public void Refresh(bool active)
		{
			pictureBox1.Image = active ? Active : Inactive;
		}
	}
}
