/*
 * Puts a check box in the header of each grid column that is an editable bool not keyed "Chosen".
 * A click writes that box's state into the column's cells. The grid calls AfterCreateChildElements
 * each time it builds a header's elements. That step adds or removes the box and moves the header
 * text to its right. aCheckBoxUIElement_ElementClick saves the box state in the header's Tag, so
 * the next rebuild can restore it. The public marking methods act on a column keyed "Selected" and
 * do not use the header boxes.
 */
namespace BriveTor.LanroNia.Discovery
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using BriveTor.ASM.Common.Interfaces;
    using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

    internal class CheckBoxOnHeader_CreationFilter : IUIElementCreationFilter
    {
        public SelectionChangedHandler SelectionChanged;

        #region "General"

        /// <summary>
        /// Writes select into the "Selected" cell of every selected row and skips rows whose band
        /// has no such column. Update commits each edit at once instead of waiting for the row to
        /// lose focus.
        /// </summary>
        public void MarkSelected(bool select, UltraGrid grid)
        {
            foreach (UltraGridRow row in grid.Selected.Rows)
            {
                if (row.Cells != null && row.Band.Columns.Exists("Selected"))
                {
                    row.Cells["Selected"].Value = select;
                    row.Update();
                }
            }
        }

        /// <summary>
        /// Flips each selected row's "Selected" value. The unboxing cast throws if a cell holds
        /// null or a value that is not a bool.
        /// </summary>
        public void InvertMarked(UltraGrid grid)
        {
            foreach (UltraGridRow row in grid.Selected.Rows)
            {
                if (row.Cells != null && row.Band.Columns.Exists("Selected"))
                {
                    row.Cells["Selected"].Value = !(bool)row.Cells["Selected"].Value;
                    row.Update();
                }
            }
        }

        /// <summary>
        /// Does the same work as the two methods above, but over ug.Rows rather than the selection.
        /// With invert false, select goes into every row. With invert true, each row is flipped and
        /// select is ignored.
        /// </summary>
        public void aCheckBoxOnHeader_Select_Deselect(bool select, UltraGrid ug, bool invert)
        {
            if (!invert)
            {
                foreach (UltraGridRow row in ug.Rows)
                {
                    if (row.Cells != null && row.Band.Columns.Exists("Selected"))
                    {
                        row.Cells["Selected"].Value = select;
                        row.Update();
                    }
                }
            }
            else
            {
                foreach (UltraGridRow row in ug.Rows)
                {
                    if (row.Cells != null && row.Band.Columns.Exists("Selected"))
                    {
                        row.Cells["Selected"].Value = !((bool)row.Cells["Selected"].Value).Equals(true);
                        row.Update();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Only Checked and Unchecked change row values. An Indeterminate box has its state saved
        /// in the header Tag and nothing else.
        /// </summary>
        private void aCheckBoxUIElement_ElementClick(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            CheckBoxUIElement checkBoxElement = (CheckBoxUIElement)e.Element;
            var ColumnHeader = (ColumnHeader)checkBoxElement.GetAncestor(typeof(HeaderUIElement)).GetContext(typeof(ColumnHeader));
            
            if (checkBoxElement.CheckState == CheckState.Checked)
                SetSelectedRows(true, (UltraGrid)sender, ColumnHeader);
            if (checkBoxElement.CheckState == CheckState.Unchecked)
                SetSelectedRows(false, (UltraGrid)sender, ColumnHeader);

           // The grid creates header elements again when it rebuilds them, and
           // AfterCreateChildElements reads this Tag to restore the box state.
           ColumnHeader.Tag = checkBoxElement.CheckState;
        }

        /// <summary>
        /// Sets value in the clicked column for rows of that column's band.
        /// </summary>
        private void SetSelectedRows(bool value, UltraGrid ultraGrid, ColumnHeader ColumnHeader)
        {
            var selectedRows = new List<UltraGridRow>();

            foreach (UltraGridRow row in ultraGrid.Selected.Rows)
            {
                if (row.Band == ColumnHeader.Band)
                {
                    selectedRows.Add(row);
                }
            }
            
            // With zero or one row of this band selected, the value goes to every row of the band
            // in ultraGrid.Rows. Two or more selected rows limit the change to those rows.
            if (selectedRows.Count == 0 || selectedRows.Count == 1)
            {
               var x =  (from row in ultraGrid.Rows
                 where row.Band == ColumnHeader.Band
                 select row).ToList();

                selectedRows = x;
            }
         
            selectedRows.ForEach(row =>
            {
                row.Cells[ColumnHeader.Column.Key].Value = value;
                row.Update();
            });
        }

        /// <summary>
        /// Returning false lets the grid create the header's default children first, so
        /// AfterCreateChildElements can find the text element and move it.
        /// </summary>
        public bool BeforeCreateChildElements(UIElement parent)
        {
            return false;
        }

        public void AfterCreateChildElements(UIElement parent)
        {

            
            if (parent is HeaderUIElement)
            {
                HeaderBase hdr = ((HeaderUIElement)parent).Header;
                TextUIElement hdrTextElement;
                CheckBoxUIElement checkBoxElement;
                              
                if (hdr.Column != null && hdr.Column.DataType == typeof(bool) && hdr.Column.Key != "Chosen" && hdr.Column.IsReadOnly == false)
                {
                    // Reuses a check box the header already holds before creating a new one.
                    checkBoxElement = (CheckBoxUIElement)parent.GetDescendant(typeof(CheckBoxUIElement));

                    if (checkBoxElement == null)
                        checkBoxElement = new CheckBoxUIElement(parent);

                    hdrTextElement = (TextUIElement)parent.GetDescendant(typeof(TextUIElement));
                    // Without a text element there is nothing to lay the box out beside, so the
                    // box is not added.
                    if (hdrTextElement == null) return;

                    var header = (ColumnHeader)checkBoxElement.GetAncestor(typeof(HeaderUIElement)).GetContext(typeof(ColumnHeader));
                    
                    // On a header's first build the Tag is empty, so it is marked Indeterminate
                    // and the box keeps its default state. Later builds copy the saved state back
                    // into the box.
                    if (header.Tag == null)
                        header.Tag = CheckState.Indeterminate;
                    else
                        checkBoxElement.CheckState = (CheckState) header.Tag;

                    checkBoxElement.ElementClick += new UIElementEventHandler(aCheckBoxUIElement_ElementClick);
                    parent.ChildElements.Add(checkBoxElement);
                    // The box sits 3 pixels in from the left and is centred vertically. For a
                    // header at X 100, Y 20, height 20 with a 13×13 box, the box goes to (103,
                    // 23), since (20-13)/2 is 3 in integer maths. The text then starts at 119 and
                    // its width shrinks by 16.
                    checkBoxElement.Rect = new System.Drawing.Rectangle(parent.Rect.X + 3, parent.Rect.Y + (int)(parent.Rect.Height - checkBoxElement.CheckSize.Height) / 2, checkBoxElement.CheckSize.Width, checkBoxElement.CheckSize.Height);
                    hdrTextElement.Rect = new System.Drawing.Rectangle(checkBoxElement.Rect.Right + 3, hdrTextElement.Rect.Y, parent.Rect.Width - (checkBoxElement.Rect.Right - parent.Rect.X), hdrTextElement.Rect.Height);
                }
                else
                {
                    // Removes a box left by an earlier build once the column no longer qualifies,
                    // for example after it has become read-only.
                    checkBoxElement = (CheckBoxUIElement)parent.GetDescendant(typeof(CheckBoxUIElement));
                    if (checkBoxElement != null)
                    {
                        parent.ChildElements.Remove(checkBoxElement);
                        checkBoxElement.Dispose();
                    }
                }
            }
            return;
        }    
    }
}
