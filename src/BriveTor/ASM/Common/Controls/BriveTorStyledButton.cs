using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
	/// <summary>
	/// A flat button in the BriveTor style, drawing its image at ImageSize.
	/// </summary>
	public class BriveTorStyledButton : Button
	{
		private Size _imageSize = new Size(16, 16);

		public BriveTorStyledButton()
		{
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
			BackColor = Color.Transparent;
		}

		/// <summary>
		/// The size the image is drawn at.
		/// </summary>
		public Size ImageSize
		{
			get { return _imageSize; }
			set
			{
				_imageSize = value;
				if (Image != null)
				{
					// Rescales the image already shown, not the one first assigned, so each resize
					// resamples the last result.
					Image = new Bitmap(Image, value);
				}
			}
		}

		/// <summary>
		/// Hides Button.Image: setting the image through a Button reference skips the scaling.
		/// </summary>
		public new Image Image
		{
			get { return base.Image; }
			// Keeps a copy scaled to ImageSize, not the caller's image.
			set { base.Image = value == null ? null : new Bitmap(value, _imageSize); }
		}

		/// <summary>
		/// Width of the border (0: none).
		/// </summary>
		public int BorderSize
		{
			get { return FlatAppearance.BorderSize; }
			set { FlatAppearance.BorderSize = value; }
		}
	}
}
