/*
 * Replaces the default row header painting of a DataGridView with a flat gray cell, white
 * separator lines and a one-based row number, and keeps that look when the grid clones its header
 * cells.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BriveTor.ASM.Controls
{
    class DataGridViewRowHeaderNumberCell : DataGridViewRowHeaderCell
    {
        public DataGridViewRowHeaderNumberCell() : base() { }

        //Method for painting the cell
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Paint never calls base.Paint, so this fill and the drawing below are all that
            // appears in the header.
            Brush brush = new System.Drawing.SolidBrush(Color.FromArgb(226, 226, 226));
            graphics.FillRectangle(brush, cellBounds);
            // Only row 0 gets a top line; every other boundary gets its line from the bottom edge
            // of the row above.
            if (this.RowIndex == 0)//for the first row
                graphics.DrawLine(Pens.White, new Point(0, cellBounds.Top), new Point(cellBounds.Width, cellBounds.Top));
            // The line sits at Top + Height - 1 so it stays inside the cell; the last row draws
            // none.
            if (this.RowIndex != this.DataGridView.Rows.Count - 1)//for the rest of rows
                graphics.DrawLine(Pens.White, new Point(0, cellBounds.Top + cellBounds.Height - 1), new Point(cellBounds.Width, cellBounds.Top + cellBounds.Height - 1));
            //Show row index only in case of a real row
            if (this.RowIndex != -1)
                graphics.DrawString((this.RowIndex + 1).ToString(), HeadersFont, Brushes.Black, new RectangleF(cellBounds.X, cellBounds.Y, cellBounds.Width, HeadersFont.Size + 10), TextFormat);
            brush.Dispose();
        }

       public static Font HeadersFont
        {
            // Paint sizes the text band from this font, 8.25 + 10 giving a band 18.25 units tall
            // in which row index 4 prints as 5.
            get { return new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular); }
        }

        public static StringFormat TextFormat
        {
            get { return new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far }; }
        }

        //Method for cloning this cell
        public override object Clone()
        {
            // The cast assumes base.Clone returns this type; a null result is returned as null.
            object obj = base.Clone();
            DataGridViewRowHeaderNumberCell cell = null;
            //Cast the object to this class type
            if (obj != null)
                cell = (DataGridViewRowHeaderNumberCell)obj;
            return cell;
        }
    }
}
