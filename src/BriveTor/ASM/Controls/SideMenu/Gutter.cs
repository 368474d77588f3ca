using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using System.Drawing.Drawing2D;
using Infragistics.Win.Layout;
using BriveTor.ASM.Automation;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM.Controls.SideMenu
{
    /// <summary>
    /// This control is the full height control on the left of the assessment management UI which is always visible
    /// </summary>
	public class Gutter : Panel
	{
		#region SideMenuMaximized Event
		/// <summary>
		/// Handlers of this delegate have no return value, and are passed a reference to this control.
		/// </summary>
		public delegate void SideMenuMaximizedHandler(Gutter sender);

		/// <summary>
		/// This event is raised when the user clicks on the assessment list boundary bar (to the left of the assessment list, to the right of the 'Desktop' button).
		/// </summary>
		public event SideMenuMaximizedHandler SideMenuMaximized;
		#endregion

		public Gutter()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Padding is 3 pixels on every side except the left.
		/// </summary>
		private void InitializeComponent()
		{
			Dock = DockStyle.Fill;
			BackColor = SystemColors.Control;
			Padding = new Padding(0, 3, 3, 3);

			Click += new EventHandler(Gutter_Click);
			Paint += new PaintEventHandler(Gutter_Paint);
		}

        private void Gutter_Paint(object sender, PaintEventArgs e)
		{
			var font = new Font("Segoe UI", 10, FontStyle.Bold);

			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			// The vertical caption starts at y 40, below the arrow drawn from y 10 to 20.
			e.Graphics.DrawString("BriveTor Menu", font, new SolidBrush(BriveTorColours.TextDark), 3, 40, new StringFormat(StringFormatFlags.DirectionVertical));
			
			// Anti-aliasing is switched on after the text is drawn, so it applies only to the
			// arrow.
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			// A right-pointing arrow 5 pixels wide and 10 tall.
			e.Graphics.FillPolygon(new SolidBrush(Color.Black), new Point[] { new Point(12, 10), new Point(12, 20), new Point(17, 15) });

			// The etched border covers the top, right and bottom but leaves the left edge open.
			ControlPaint.DrawBorder3D(e.Graphics, ((Control)sender).ClientRectangle, Border3DStyle.Etched, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);

		}

		private void Gutter_Click(object sender, EventArgs e)
		{
			// A handler must be subscribed before the gutter is clicked, since the event is raised
			// without a null check.
			SideMenuMaximized(this);
		}
	}
}
