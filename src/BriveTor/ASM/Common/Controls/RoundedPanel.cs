/*
 * Draws a Panel with a one-pixel anti-aliased outline inside its padding, with corners rounded by
 * a chosen radius. OnPaint builds the padded rectangle and asks GetRoundedRect for the outline.
 * GetRoundedRect returns a plain rectangle for a radius of zero or less, passes the work to
 * GetCapsule when the radius reaches half the shorter side, and otherwise joins four
 * quarter-circle arcs. BorderColor and RoundedRadius are read on each paint, and setting them does
 * not invalidate the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    public class RoundedPanel : Panel
    {
        private System.ComponentModel.IContainer components;
        private System.Drawing.Color _bordercolor = Color.Black;
        private int _roundedradius = 10;

        public RoundedPanel()
        {
            InitializeComponent();
        }

        public RoundedPanel(System.ComponentModel.IContainer container)
        {
            // Adding the panel to the container lets the container dispose it along with its other
            // components.
            container.Add(this);
            InitializeComponent();
        }

        public Color BorderColor
        {
            get
            {
                return _bordercolor;
            }

            set
            {
                _bordercolor = value;
            }
        }

        public int RoundedRadius
        {
            get
            {
                return _roundedradius;
            }
            set
            {
                _roundedradius = value;
            }
        }

        #region "Draw"

        protected override void OnPaint(PaintEventArgs e)
        {
            // The rectangle is inset by Padding and made one pixel narrower and shorter, so the
            // stroke's right and bottom edges fall inside the client area. For example, a Size of
            // 100x50 with no padding gives (0,0,99,49).
            RectangleF baseRect = new RectangleF(this.Padding.Left, this.Padding.Top, this.Size.Width - 1 - this.Padding.Left - this.Padding.Right, this.Size.Height - 1 - this.Padding.Top - this.Padding.Bottom);
            GraphicsPath rectPath = GetRoundedRect(baseRect, _roundedradius);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawPath(new System.Drawing.Pen(this._bordercolor), rectPath);
            // This runs after the border is drawn, so Paint handlers draw on top of it.
            base.OnPaint(e);
        }

        /// <summary>
        /// With rect (0,0,99,49), a radius of 10 stays below 49/2 = 24.5, so the outline gets four
        /// arcs of diameter 20. A radius of 25 or more goes to GetCapsule instead.
        /// </summary>
        private GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
        {
            // if corner radius is less than or equal to zero, return the original rectangle 
            if (radius <= 0.0F)
            {
                GraphicsPath mPath = new GraphicsPath();
                mPath.AddRectangle(baseRect);
                mPath.CloseFigure();
                return mPath;
            }

            // if the corner radius is greater than or equal to half the width, or height (whichever is shorter) 
            // then return a capsule instead of a lozenge 
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
            {
                return GetCapsule(baseRect);
            }
            // create the arc for the rectangle sides and declare a graphics path object for the drawing 
            float diameter = radius * 2.0F;
            System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
            System.Drawing.RectangleF arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);
            // The arc box moves clockwise from corner to corner, and AddArc joins each arc to the
            // previous one with a straight line, forming the sides. With (0,0,99,49) and diameter
            // 20, the box moves to X=79, then Y=29, then back to X=0.
            GraphicsPath path = new GraphicsPath();

            // top left arc 
            path.AddArc(arc, 180, 90);

            // top right arc 
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc 
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);

            // Closing the figure draws the left side, from the bottom-left arc back to the start
            // of the top-left arc.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Joins two half circles whose diameter is the shorter side, or uses an ellipse when the
        /// sides are equal. For (0,0,99,49), the diameter is 49, the left half circle sits at X=0
        /// and the right one at X=50.
        /// </summary>
        private GraphicsPath GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // return horizontal capsule 
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                // return vertical capsule 
                else if (baseRect.Width < baseRect.Height)
                {
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                // return circle 
                else
                {
                    path.AddEllipse(baseRect);
                }
            }
            catch (Exception)
            {
                // An exception while adding arcs falls back to an ellipse, and the finally block
                // closes the figure on both paths.
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }
        #endregion

        #region "Dispose"

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
