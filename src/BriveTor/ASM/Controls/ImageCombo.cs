using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A combo box that draws each ComboBoxImageItem with its image from imageList before its text
    /// </summary>
    public class ImageCombo : ComboBox
    {
        public ImageList imageList;

        public ImageCombo()
        {
            // Without OwnerDrawFixed the base combo draws the items itself and OnDrawItem is never
            // raised, so no images would appear.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index is -1 when the edit portion is drawn with nothing selected; background and
            // focus are still painted before returning.
            if (e.Index < 0 || e.Index >= Items.Count)
                return;

            object item = Items[e.Index];
            int left = e.Bounds.Left;
            ComboBoxImageItem imageItem = item as ComboBoxImageItem;
            if (imageItem != null && imageList != null && imageItem.image >= 0 && imageItem.image < imageList.Images.Count)
            {
                int size = e.Bounds.Height;
                e.Graphics.DrawImage(imageList.Images[imageItem.image], left, e.Bounds.Top, size, size);
                // The text starts after a square image as tall as the item, plus a 2 pixel gap;
                // for a 16 pixel item it starts at left + 18.
                left += size + 2;
            }
            TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, new Point(left, e.Bounds.Top), e.ForeColor);
            base.OnDrawItem(e);
        }
    }
}
