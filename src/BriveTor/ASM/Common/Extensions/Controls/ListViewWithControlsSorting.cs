/*
 * Orders list items by the text of one column, comparing with String.Compare and negating the
 * result for descending order.
 */
using System;
using System.Collections;

using System.Windows.Forms;

namespace BriveTor.ASM.Common.Extensions.Controls
{
   class ListViewItemComparer : IComparer
   {
      private int columnIndex;
      private SortOrder order;
      public ListViewItemComparer(int columnIndex, SortOrder order)
      {
         this.columnIndex = columnIndex;
         this.order = order;
      }
      public int Compare(object x, object y)
      {
         int returnVal = String.Compare(GetText((ListViewItem)x), GetText((ListViewItem)y));

         if (order == SortOrder.Descending)
         {
            returnVal *= -1;
         }
         return returnVal;
      }
      private string GetText(ListViewItem item)
      {
         // Items without that subitem compare as empty text, so they come first when sorting
         // ascending.
         return columnIndex < item.SubItems.Count ? item.SubItems[columnIndex].Text : String.Empty;
      }
   }
}
