/*
 * Places child controls inside cells of a details-view list. AddControl records each control with
 * its item, column and pixel offset. Every paint message then moves the controls onto their cells
 * before the list draws, so they follow their rows after sorting or scrolling. Controls stay
 * hosted until RemoveListViewItemControls is called for their item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace BriveTor.ASM.Common.Extensions.Controls
{
   public class ListViewWithControls : ListView
   {
      private List<ListViewControl> listViewControls = new List<ListViewControl>();

      private class ListViewControl
      {
         public Control Control { get; set; }
         public Int32 Column { get; set; }
         public Int32 Row { get; set; }
         public ListViewItem Item { get; set; }
         public Point Location { get; set; }
      }

      public void AddControl(Control c, Int32 col, Int32 row, Point location = new Point())
      {
         if (c == null)
         {
            throw new ArgumentNullException();
         }

         if (col >= this.Columns.Count || row >= this.Items.Count)
         {
            throw new ArgumentOutOfRangeException();
         }

         // Painting finds the control's cell through the stored item, not the row number;
         // Invalidate makes the next paint place the new control.
         this.listViewControls.Add(new ListViewControl { Control = c, Column = col, Row = row, Item = this.Items[row], Location = location });
         this.Controls.Add(c);
         this.Invalidate();
      }

      public void RemoveListViewItemControls(ListViewItem lvi)
      {
         var controlsToRemove = this.listViewControls.Where(c => c.Item == lvi).ToList();
         controlsToRemove.ForEach(c => this.listViewControls.Remove(c));
         controlsToRemove.ForEach(c => this.Controls.Remove(c.Control));
      }

      private const Int32 WM_PAINT = 0xF;

      protected override void WndProc(ref Message m)
      {
         switch (m.Msg)
         {
            case WM_PAINT:
               if (this.View == View.Details)
               {
                  foreach (var c in this.listViewControls)
                  {
                     var rect = GetSubItemBounds(c.Item, c.Column);
                     rect.Size = c.Control.Size;
                     // Only the cell's position is used; the control keeps its own size and is
                     // shifted by its offset.
                     rect.X = rect.X + c.Location.X;
                     rect.Y = rect.Y + c.Location.Y;
                     c.Control.Bounds = rect;
                  }
               }
               break;
         }

         base.WndProc(ref m);
      }

      private Rectangle GetSubItemBounds(ListViewItem item, Int32 subItem)
      {
         if (item == null)
         {
            throw new System.ArgumentNullException("item");
         }

         if (subItem >= this.Columns.Count)
         {
            throw new System.IndexOutOfRangeException("subItem");
         }

         // Adds the widths of the columns before subItem, in collection order, to the item's left
         // edge. With widths 140, 140 and 40, column 2 starts 280 pixels in and is 40 wide.
         var r = item.GetBounds(ItemBoundsPortion.Entire);
         var subItemX = r.Left;

         Int32 i;
         for (i = 0; i < this.Columns.Count; i++)
         {
            var col = this.Columns[i];
            if (col.Index == subItem)
            {
               break;
            }
            subItemX += col.Width;
         }

         return new Rectangle(subItemX, r.Top, this.Columns[i].Width, r.Height);
      }
   }
}
