using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A dialog with a banner across its top showing its title; the dialogs built on it lay their controls out below the banner
    /// </summary>
    public class BannerForm : Form
    {
        /// <summary>
        /// Controls of derived forms must sit below this height or they cover the banner.
        /// </summary>
        private const int BANNER_HEIGHT = 60;

        public BannerForm()
        {
            // Redraws the whole form on resize so the banner spans the new width.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Painted after base.OnPaint, over the form background.
            Rectangle banner = new Rectangle(0, 0, ClientSize.Width, BANNER_HEIGHT);
            e.Graphics.FillRectangle(Brushes.White, banner);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, BANNER_HEIGHT - 1, ClientSize.Width, BANNER_HEIGHT - 1);
            using (Font font = new Font(Font.FontFamily, 12F, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, Text, font, new Rectangle(12, 0, ClientSize.Width - 24, BANNER_HEIGHT), SystemColors.ControlText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            // A title change repaints only the banner strip.
            Invalidate(new Rectangle(0, 0, ClientSize.Width, BANNER_HEIGHT));
        }
    }
}
