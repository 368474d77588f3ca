/*
 * Paints a two-tone divider: the left half of the control is light grey at full height, the
 * bottom-right quarter is white, and this code leaves the top-right quarter unpainted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    public partial class Divider : PictureBox
    {
        protected override void OnPaint(PaintEventArgs pe)
        {
            var from_rect = new Rectangle(new System.Drawing.Point(0,0), new Size( this.Width / 2, this.Height ));
            // For a 200 by 10 control, the grey rectangle is (0,0,100,10) and the white one is
            // (100,5,100,5).
            var to_rect = new Rectangle(new System.Drawing.Point(this.Width / 2, this.Height / 2),  new Size( this.Width / 2, this.Height / 2 ));

            var from = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0xF5, 0xF5, 0xF5));
            var to = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            
            pe.Graphics.FillRectangle(from, from_rect);
            pe.Graphics.FillRectangle(to, to_rect);

            from.Dispose();
            to.Dispose();
        }
    }
}
