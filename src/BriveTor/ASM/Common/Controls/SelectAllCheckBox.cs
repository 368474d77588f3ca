/*
 * Adds a select-all checkbox to grid column headers of boolean columns by acting as an UltraGrid
 * creation filter, and takes it out of headers of other columns. After a header's default child
 * elements are built, AfterCreateChildElements places the checkbox left of the caption text and
 * restores its state from the column header's Tag. Clicking the checkbox stores the new state in
 * Tag and raises _CLICKED with the header, state and the header's rows. The constructor subscribes
 * the class's own handler, which writes that state into the column's cell for each row not
 * filtered out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;


namespace BriveTor.ASM.Common.Controls
{
	class SelectAllCheckBox: IUIElementCreationFilter
	{
        //Fire an event that we can use at the calling code
        public event SelectAllCheckBoxClickedHandler _CLICKED;
        public delegate void SelectAllCheckBoxClickedHandler(object sender, HeaderCheckBoxEventArgs e);

        //Constructor
        public SelectAllCheckBox()
		{
            // Being subscribed in the constructor, this handler is added before any caller's, so
            // it runs first when _CLICKED fires and the cells are already updated when later
            // handlers see the event.
            this._CLICKED += new SelectAllCheckBoxClickedHandler(SelectAllCheckBox_Clicked);
		}

        //Capture back the event that we fired from the checkbox click
        private void SelectAllCheckBox_Clicked(object sender, HeaderCheckBoxEventArgs e)
        {
            // Only boolean columns are changed; any other column leaves the rows as they are.
            if (e.Header.Column.DataType == typeof(bool))
            {
                foreach (UltraGridRow r in e.Rows)
                {
                    // Rows hidden by a filter are skipped, so select-all touches only rows the
                    // user can see; Checked sets every such cell, while Unchecked or Indeterminate
                    // both clear it.
                    if (r.Cells != null && r.IsFilteredOut == false)
                        r.Cells[e.Header.Column.Index].Value = e.CurrentCheckState == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;
                }
            }
        }

        public class HeaderCheckBoxEventArgs : EventArgs
        {
            private readonly ColumnHeader mvarColumnHeader;
            private readonly RowsCollection mvarRowsCollection;

            public HeaderCheckBoxEventArgs(ColumnHeader hdrColumnHeader, CheckState chkCheckState, RowsCollection Rows)
            {
                mvarColumnHeader = hdrColumnHeader;
                CurrentCheckState = chkCheckState;
                mvarRowsCollection = Rows;
            }

            public RowsCollection Rows
            {
                get { return mvarRowsCollection; }
            }

            public ColumnHeader Header
            {
                get { return mvarColumnHeader; }
            }

            public CheckState CurrentCheckState { get; set; }
        }

        //Allow user to change the checkstate of the checkbox
        private void CheckBox_Click(object sender, UIElementEventArgs e)
        {
            CheckBoxUIElement chkboxUIElement = (CheckBoxUIElement)e.Element;
            ColumnHeader columnHeader = (ColumnHeader)chkboxUIElement.GetAncestor(typeof(HeaderUIElement)).GetContext(typeof(ColumnHeader));
            // Tag keeps the state across element re-creation, since AfterCreateChildElements reads
            // it back each time the header is rebuilt.
            columnHeader.Tag = chkboxUIElement.CheckState;
            HeaderUIElement headerElement = chkboxUIElement.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement;
            RowsCollection rows = headerElement.GetContext(typeof(RowsCollection)) as RowsCollection;

            if (_CLICKED != null)
                _CLICKED.Invoke(this, new HeaderCheckBoxEventArgs(columnHeader, chkboxUIElement.CheckState, rows));
        }

        //Add new check box near the select all elements etc
        public bool BeforeCreateChildElements(UIElement parent)
        {
            // Returning false lets the grid build its default children first, which the after-pass
            // needs to find the caption TextUIElement.
            return false;
        }

        public void AfterCreateChildElements(UIElement parent)
        {
            if (parent is HeaderUIElement)
            {
                HeaderBase hdrBase = ((HeaderUIElement)(parent)).Header;
                if (hdrBase.Column.DataType == typeof(bool))
                {
                    // A checkbox left from an earlier pass is reused if found; otherwise a new one
                    // is made.
                    CheckBoxUIElement chkboxUIElement = ((CheckBoxUIElement)parent.GetDescendant(typeof(CheckBoxUIElement))) ?? new CheckBoxUIElement(parent);
                    TextUIElement textUIElement = (TextUIElement)parent.GetDescendant(typeof(TextUIElement));
                    // Without a caption element there is nothing to shift, so no checkbox is
                    // added.
                    if (textUIElement == null)
                    {
                        return;
                    }  

                    ColumnHeader columnHeader = (ColumnHeader)chkboxUIElement.GetAncestor(typeof(HeaderUIElement)).GetContext(typeof(ColumnHeader));
                    // On the first pass Tag is null, so Indeterminate is recorded and the checkbox
                    // keeps its default state.
                    if (columnHeader.Tag == null)
                        columnHeader.Tag = CheckState.Indeterminate;
                    else
                        chkboxUIElement.CheckState = (CheckState)columnHeader.Tag; 

                    chkboxUIElement.ElementClick += new UIElementEventHandler(CheckBox_Click);
                    parent.ChildElements.Add(chkboxUIElement);

                    // The box sits 3 pixels in and is centred vertically; for a header at Y=0 with
                    // height 20 and a check height of 13, Y = (20 - 13) / 2 = 3 by integer
                    // division.
                    chkboxUIElement.Rect = new Rectangle(parent.Rect.X + 3,
                                                         parent.Rect.Y + (parent.Rect.Height - chkboxUIElement.CheckSize.Height) / 2,
                                                         chkboxUIElement.CheckSize.Width,
                                                         chkboxUIElement.CheckSize.Height);

                    // The caption starts 3 pixels right of the box; with header X=0, width 100 and
                    // box right edge 16, the text gets X=19 and width 100 - 16 = 84.
                    textUIElement.Rect = new Rectangle(chkboxUIElement.Rect.Right + 3,
                                                       textUIElement.Rect.Y,
                                                       parent.Rect.Width - (chkboxUIElement.Rect.Right - parent.Rect.X),
                                                       textUIElement.Rect.Height);
                }
                else
                {
                    // For non-boolean headers any checkbox found is removed and disposed.
                    CheckBoxUIElement chkboxUIElement = (CheckBoxUIElement)parent.GetDescendant(typeof(CheckBoxUIElement));

                    if (chkboxUIElement != null)
                    {
                        parent.ChildElements.Remove(chkboxUIElement);
                        chkboxUIElement.Dispose();
                    }
                }
            }
        }
    }
}
