/*
 * Draws a FlowLayoutPanel with a vertical grey gradient background and centres its Text on one
 * line over it, so the panel's child controls sit on the gradient. The constructor turns on user
 * painting with double buffering, then InitializeComponent creates the component container that
 * Dispose later releases.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A flow layout panel with gradient background and optional centred text.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(LinkLabel))]
    public class FlowRibbon : FlowLayoutPanel
    {
        private IContainer components;

        /// <summary>
        /// Default construction.
        /// </summary>
        public FlowRibbon()
        {

            // Together these flags paint background and foreground in one WM_PAINT pass into an
            // off-screen buffer, which keeps the gradient from flickering on resize.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            InitializeComponent();
        }

        /// <summary>
        /// The default background gradient is used.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // The gradient is filled after the base call so that it covers the plain BackColor.
            using (LinearGradientBrush brush = new LinearGradientBrush(this.ClientRectangle, BriveTorGradients.Off.From, BriveTorGradients.Off.To, 90F))
            {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

           // Centring on both axes spreads the text evenly around the midpoint, so a 300 by 30
           // ribbon anchors it at (150,15). NoWrap keeps long text on one line.
           var sf = new StringFormat(StringFormat.GenericDefault);
           sf.Alignment = StringAlignment.Center;
           sf.FormatFlags = StringFormatFlags.NoWrap;
           sf.LineAlignment = StringAlignment.Center;

           using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.ForeColor ))
           {
               e.Graphics.DrawString(this.Text, this.Font, brush, new Point(this.Width / 2, this.Height / 2), sf);
           }
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
