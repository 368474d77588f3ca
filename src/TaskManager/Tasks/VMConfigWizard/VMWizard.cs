/*
 * Banner is a header panel fixed at 55 pixels high. It paints a dark vertical gradient, docks a
 * logo to the right, shows white heading and subheading labels, and draws two dark lines along its
 * bottom edge as a border.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BriveTor.ASM.Common.Controls;

namespace TaskManager.Tasks.VMConfigWizard
{
	public class Banner : Panel
	{
		PictureBox image;
		Label heading, subHeading;

		public Banner()
		{
			// Double buffering together with ResizeRedraw repaints the whole gradient on every
			// resize without flicker.
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;

			this.image = new PictureBox();
			this.image.Image = Images.brivetor_header;
			// The logo height matches the forced 55-pixel panel height.
			this.image.Size = new Size(150, 55);
			this.image.Dock = DockStyle.Right;
			this.image.BackColor = System.Drawing.Color.Transparent;

			this.heading = new Label();
			this.heading.AutoSize = true;
			this.heading.Left = 20;
			this.heading.Top = 10;
			this.heading.Font = BriveTorFonts.Title;
			this.heading.ForeColor = Color.White;
			this.heading.BackColor = Color.Transparent;
			this.heading.Text = "Title";

			this.subHeading = new Label();
			this.subHeading.AutoSize = true;
			// The subheading sits below and further right than the heading, giving a two-level
			// title.
			this.subHeading.Left = 40;
			this.subHeading.Top = 30;
			this.subHeading.Font = BriveTorFonts.SubTitle;
			this.subHeading.ForeColor = Color.White;
			this.subHeading.BackColor = Color.Transparent;
			this.subHeading.Text = "SubTitle";

			this.Controls.Add(this.image);
			this.Controls.Add(this.heading);
			this.Controls.Add(this.subHeading);
		}

		public String Heading
		{
			get { return this.heading.Text; }
			set { this.heading.Text = value; }
		}

		public String SubHeading
		{
			get { return this.subHeading.Text; }
			set { this.subHeading.Text = value; }
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Any height asked for by layout or the designer is replaced with 55, while position
			// and width pass through.
			height = 55;
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			BriveTorGradient gradient = BriveTorGradients.Dark;
			// The 90-degree angle runs the gradient from gradient.From at the top to gradient.To
			// at the bottom.
			using (System.Drawing.Drawing2D.LinearGradientBrush linearbrush = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, gradient.From, gradient.To, 90f))
			{
				e.Graphics.FillRectangle(linearbrush, this.ClientRectangle);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Two one-pixel lines, at Bottom-2 and Bottom-1 in two dark greys, form the border
			// along the banner's bottom edge.
			e.Graphics.DrawLine(new Pen(new SolidBrush(ColorTranslator.FromHtml("#606265"))), this.ClientRectangle.Left, this.ClientRectangle.Bottom - 2, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 2);
			e.Graphics.DrawLine(new Pen(new SolidBrush(ColorTranslator.FromHtml("#323336"))), this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);
		}
	}

}
