// Stand-in for Infragistics.Win.UltraWinProgressBar (NetAdvantage WinForms), written from
// LanroNia's callers: a progress bar that draws its fill and its text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
    public enum ProgressBarStyle { Default, Segmented, Continuous, SegmentedPartial }

    public class UltraProgressBar : Control
    {
        private Appearance appearance = new Appearance();
        private Appearance fillAppearance = new Appearance();
        private int minimum;
        private int maximum = 100;
        private int value;

        public UltraProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Step = 10;
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); Invalidate(); }
        }

        public Appearance FillAppearance
        {
            get { return fillAppearance; }
            set { fillAppearance = value ?? new Appearance(); Invalidate(); }
        }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public int Value
        {
            get { return value; }
            set { this.value = Math.Max(minimum, Math.Min(maximum, value)); Invalidate(); }
        }

        public int Step { get; set; }

        /// <summary>
        /// Style, BorderStyle and UseOsThemes are only stored and never change how OnPaint draws
        /// here, unlike the Infragistics control, which draws by them.
        /// </summary>
        public ProgressBarStyle Style { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>Draws the filled part and the text; "[Formatted]" in the text stands for the percent done.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bounds = ClientRectangle;
            Color back = appearance.BackColor.IsEmpty ? SystemColors.Control : appearance.BackColor;
            using (var brush = new SolidBrush(back)) e.Graphics.FillRectangle(brush, bounds);
            int range = Math.Max(1, maximum - minimum);
            var fill = new Rectangle(bounds.X, bounds.Y, (int)((long)bounds.Width * (value - minimum) / range), bounds.Height);
            Color fillColor = fillAppearance.BackColor.IsEmpty ? SystemColors.Highlight : fillAppearance.BackColor;
            using (var brush = new SolidBrush(fillColor)) e.Graphics.FillRectangle(brush, fill);
            ControlPaint.DrawBorder(e.Graphics, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            string text = (Text ?? string.Empty).Replace("[Formatted]", (100 * (value - minimum) / range) + "%");
            Color fore = fillAppearance.ForeColor.IsEmpty ? ForeColor : fillAppearance.ForeColor;
            TextRenderer.DrawText(e.Graphics, text, Font, bounds, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
