using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A tab control (owner drawn) whose tabs each show a close cross after their text:
    /// clicking the cross closes the tab.
    /// </summary>
    public class TabControlEx : TabControl
    {
        private const int CloseSize = 8;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Raises DrawItem for any subscribers before the tab text and cross are drawn.
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= TabPages.Count)
                return;

            Rectangle bounds = GetTabRect(e.Index);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, bounds, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);

            Rectangle cross = GetCloseRectangle(bounds);
            using (Pen pen = new Pen(ForeColor, 2))
            {
                e.Graphics.DrawLine(pen, cross.Left, cross.Top, cross.Right, cross.Bottom);
                e.Graphics.DrawLine(pen, cross.Right, cross.Top, cross.Left, cross.Bottom);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < TabPages.Count; i++)
            {
                if (GetCloseRectangle(GetTabRect(i)).Contains(e.Location))
                {
                    TabPage page = TabPages[i];
                    // The page is removed before it is disposed, and disposing it also disposes
                    // the controls it holds.
                    TabPages.Remove(page);
                    page.Dispose();
                    // Removing a page shifts the indexes of the later pages, so the search stops
                    // at the first match.
                    break;
                }
            }
        }

        private static Rectangle GetCloseRectangle(Rectangle tab)
        {
            // An 8x8 box whose right edge sits 6 px inside the tab, centred vertically: a tab with
            // Right=100, Top=0 and Height=20 gives (86, 6, 8, 8).
            return new Rectangle(tab.Right - CloseSize - 6, tab.Top + (tab.Height - CloseSize) / 2, CloseSize, CloseSize);
        }
    }
}
