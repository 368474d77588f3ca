/*
 * Adds a tri-state checkbox to grid column headers for bool columns, except in the band keyed
 * "ChildApps", and removes it from any other header. The checkbox state is kept in the header's
 * Tag so it survives each redraw. A click writes that state into the column's cells for the
 * header's rows and into the "Selected" column of each child band one level down, then raises the
 * events. A separate public method sets or flips the "Selected" cells across the whole grid.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Linq;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    class CheckBoxOnHeader_CreationFilter : IUIElementCreationFilter
    {
        public delegate void HeaderCheckBoxClicked(CheckState state, ColumnHeader columnHeader);

        /// <summary>
        /// Raised once after a header click has been pushed into all affected rows.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised once for every header whose cells were updated, including each child band's
        /// "Selected" header.
        /// </summary>
        public event HeaderCheckBoxClicked OnHeaderCheckBoxClicked;

        /// <summary>
        /// When invert is true, select is ignored and each value is flipped. Rows with no cells are
        /// treated as parents, and only their leaf child rows (rows without child bands) one level
        /// down are changed.
        /// </summary>
        public void aCheckBoxOnHeader_Select_Deselect(bool select, UltraGrid ug, bool invert)
        {
            var aFlg = false;
            if (!invert)
            {
                foreach (UltraGridRow aRow in ug.Rows)
                {
                    if (aRow.Cells != null)
                    {
                        aRow.Cells["Selected"].Value = select;
                    }
                    else
                    {
                        foreach (UltraGridChildBand aGridChildBand in aRow.ChildBands)
                        {
                            foreach (UltraGridRow aChildRow in aGridChildBand.Rows)
                            {
                                if (aChildRow.ChildBands == null)
                                {
                                    aChildRow.Cells["Selected"].Value = select;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Unlike the set path, flipping updates both a row's own cell and the leaf rows in
                // its child bands.
                foreach (UltraGridRow aRow in ug.Rows)
                {
                    if (aRow.Cells != null)
                    {
                       
                            aRow.Cells["Selected"].Value = !((bool)aRow.Cells["Selected"].Value);
                    }
                    if (aRow.ChildBands != null)
                    {
                        foreach (UltraGridChildBand aGridChildBand in aRow.ChildBands)
                        {
                            foreach (UltraGridRow aChildRow in aGridChildBand.Rows)
                            {
                                if (aChildRow.ChildBands == null)
                                {
                                    aFlg = !((bool)aChildRow.Cells["Selected"].Value);
                                    aChildRow.Cells["Selected"].Value = aFlg;
                                }
                            }
                        }
                    }
                    
                }
                
            }
        }

        void aCheckBoxUIElement_ElementClick(object sender, UIElementEventArgs e)
        {
            var aCheckBox = (CheckBoxUIElement)e.Element;
            // The header is found by walking up to the HeaderUIElement and asking it for its
            // ColumnHeader context.
            var aColumnHeader = (ColumnHeader)aCheckBox.GetAncestor(typeof(HeaderUIElement)).GetContext(typeof(ColumnHeader));

            // Keeping the state in Tag lets AfterCreateChildElements restore the checkbox when the
            // header is rebuilt.
            aColumnHeader.Tag = aCheckBox.CheckState;
            var aUiElement = aCheckBox.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement;
            // These are the rows under the clicked header, and the rows the new state is applied
            // to.
            var aRow = aUiElement.GetContext(typeof(RowsCollection)) as RowsCollection;
            aCheckBoxOnHeader_CreationFilter_HeaderCheckBoxClicked(aColumnHeader, aCheckBox.CheckState, aRow);
            // Each child band's "Selected" header takes the same state, and its rows are updated,
            // so the click reaches one level below.
            foreach (UltraGridRow aUltraGridRow in aRow)
            {
                if (aUltraGridRow.ChildBands != null)
                {
                    foreach (UltraGridChildBand aChildBand in aUltraGridRow.ChildBands)
                    {
                        aChildBand.Band.Columns["Selected"].Header.Tag = aCheckBox.CheckState;
                        aCheckBoxOnHeader_CreationFilter_HeaderCheckBoxClicked(aChildBand.Band.Columns["Selected"].Header, aCheckBox.CheckState, aChildBand.Rows);
                    }
                }
            }
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private void aCheckBoxOnHeader_CreationFilter_HeaderCheckBoxClicked(ColumnHeader columnHeader, CheckState checkState, RowsCollection rows)
        {
            // For non-bool columns no cells are written and OnHeaderCheckBoxClicked is not raised.
            if (columnHeader.Column.DataType != typeof(bool))
                return;

            // Rows with no cells are skipped.
            var aUltraGridRows = rows.Where(row => row.Cells != null);
            foreach (var aUltraGridRow in aUltraGridRows)
                aUltraGridRow.Cells[columnHeader.Column.Index].Value = checkState == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;

            if (OnHeaderCheckBoxClicked != null)
                OnHeaderCheckBoxClicked(checkState, columnHeader);
        }

        /// <summary>
        /// Returning false lets the grid create its default header children; the checkbox is placed
        /// afterwards.
        /// </summary>
        public bool BeforeCreateChildElements(UIElement parent)
        {
            return false;
        }

        public void AfterCreateChildElements(UIElement parent)
        {
            if (parent is HeaderUIElement)
            {
                var aHeader = ((HeaderUIElement)parent).Header;
                if (aHeader.Column.DataType == typeof(bool) && aHeader.Band.Key != "ChildApps")
                {
                    // An existing checkbox is reused so a header does not get a second one.
                    var aCheckBox = (CheckBoxUIElement)parent.GetDescendant(typeof(CheckBoxUIElement));
                    if (aCheckBox == null)
                        aCheckBox = new CheckBoxUIElement(parent);

                    var aText = (TextUIElement)parent.GetDescendant(typeof(TextUIElement));
                    // With no text element, the header keeps its default layout and a newly
                    // created checkbox is not added.
                    if (aText == null)
                    {
                        return;
                    }

                    var aColumnHeader = (ColumnHeader)aCheckBox.GetAncestor(typeof(HeaderUIElement)).GetContext(typeof(ColumnHeader));
                    // On the first pass Tag is seeded with Indeterminate. Later passes copy the
                    // stored state back into the checkbox.
                    if (aColumnHeader.Tag == null)
                    {
                        aColumnHeader.Tag = CheckState.Indeterminate;
                    }
                    else
                    {
                        aCheckBox.CheckState = (CheckState)aColumnHeader.Tag;
                    }

                    aCheckBox.ElementClick += new UIElementEventHandler(aCheckBoxUIElement_ElementClick);
                    parent.ChildElements.Add(aCheckBox);
                    // The checkbox sits 3 px from the left and is centred vertically. For example,
                    // a header at X=10, Y=0, height 20 with a 13x13 check gives the rectangle (13,
                    // 3, 13, 13), using integer division for (20-13)/2.
                    aCheckBox.Rect = new System.Drawing.Rectangle(parent.Rect.X + 3, parent.Rect.Y + (parent.Rect.Height - aCheckBox.CheckSize.Height) / 2, aCheckBox.CheckSize.Width, aCheckBox.CheckSize.Height);
                    // The text starts 3 px right of the checkbox. Its width is the header width
                    // less the distance from the header's left edge to the checkbox's right edge.
                    // With header X=10, width 100 and checkbox right 26, the text gets X=29 and
                    // width 84.
                    aText.Rect = new System.Drawing.Rectangle(aCheckBox.Rect.Right + 3, aText.Rect.Y, parent.Rect.Width - (aCheckBox.Rect.Right - parent.Rect.X), aText.Rect.Height);
                }
                else
                {
                    // Headers that do not qualify lose any checkbox left from an earlier pass.
                    var aCheckBox = (CheckBoxUIElement)parent.GetDescendant(typeof(CheckBoxUIElement));
                    if (aCheckBox != null)
                    {
                        parent.ChildElements.Remove(aCheckBox);
                        aCheckBox.Dispose();
                    }
                }

            }
        }
    }
}
