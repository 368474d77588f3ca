namespace BriveTor.ASM.Applications.Controls
{
    #region

    using BriveTor.ASM;
    using BriveTor.ASM.Facades;
    using BriveTor.ASM.Properties;
    using Common;
    using Common.Interfaces;
    using Common.WebServices;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    #endregion

    public partial class UltraApplicationList: UserControl, ISelection, ICheckable
    {
        public static string selectedCellToken = "selected";
        public static string applicationTypeToken = "Application Type";

        public event SelectionChangedHandler SelectionChanged;

        public bool AllowDrag { get; set; }

        public bool AllowDrop { get; set; }

        /// <summary>
        /// Set by MouseDown on a row, cell or column and cleared by MouseUp; MouseMove reads it to
        /// decide whether to start a drag.
        /// </summary>
        public bool Dragging { get; set; }

        /// <summary>
        /// list of attribute to show in the datagrid
        /// </summary>
        List<SingleAttribute> _attributes;

        #region Constructor

        public UltraApplicationList()
        {
            InitializeComponent();
            this.ultraGridApplications.BeforeCustomRowFilterDialog +=new BeforeCustomRowFilterDialogEventHandler(ultraGridApplications_BeforeCustomRowFilterDialog);
        }
        #endregion

        #region Sort Change Event

        /// <summary>
        /// Sorting changed. Re-evaluate ID to still show numbers in order
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_AfterSortChange(object sender, BandEventArgs e)
        {
            renameIDColumnConsecutively();
        }

        /// <summary>
        /// Numbers the visible top-level rows 1..n in their current order. Filtered-out rows are
        /// skipped and keep their old ID, e.g. rows A, B (filtered), C become A=1, C=2, and B keeps
        /// whatever it had.
        /// </summary>
        private void renameIDColumnConsecutively()
        {
            int cnt = this.ultraGridApplications.Rows.Count;
            int visibleRowCounter = 0;
            for (int i = 0; i < cnt; i++)
            {
                if (!this.ultraGridApplications.Rows[i].IsFilteredOut) //only apply to rows that are visible
                {
                    visibleRowCounter++;
                    try
                    {
                        if (this.ultraGridApplications.Rows[i].Cells != null)
                        {
                            this.ultraGridApplications.Rows[i].Cells["ID"].SetValue(visibleRowCounter, false); //ID col value is the current position index
                        }
                    }
                    catch (Exception e) //rows could become empty between .count and .Cells[].value
                    {
                        throw new ApplicationException("Problem occured while reorganising row counts");
                    }
                }
            }
        }
        #endregion
        #region Filter Row Event

        /// <summary>
        /// A row was filtered. Re-evaluate ID to still show numbers in order
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_FilterRow(object sender, FilterRowEventArgs e)
        {
            // FilterRow fires once per row; renumbering only when it reaches the last index makes
            // it run once per filter pass instead of once per row.
            if (e.Row.Index == this.ultraGridApplications.Rows.Count - 1) //if is last row to filter then re-count rows
            {
                renameIDColumnConsecutively();
            }
        }
        #endregion
        #region Click Cell Event

        /// <summary>
        /// Clicking the selected column toggles the mark of the row and of its visible child rows
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_ClickCell(object sender, ClickCellEventArgs e)
        {
            // The column key is matched ignoring case here, while every other lookup of
            // selectedCellToken uses the key as it stands.
            if (!e.Cell.Column.Key.Equals(selectedCellToken, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }
            UltraDataRow udr = e.Cell.Row.ListObject as UltraDataRow;
            // The parent's data row is toggled first, so e.Cell.Value read in the loop below
            // already holds the new state and the visible children copy it.
            udr.SetCellValue(selectedCellToken, !(bool)udr.GetCellValue(selectedCellToken));
            if (e.Cell.Row.ChildBands != null)
            {
                foreach (UltraGridRow childRow in e.Cell.Row.ChildBands[0].Rows)
                {
                    // Filtered-out children keep their mark, so a collection can end with only
                    // part of its children checked.
                    if (childRow.Cells != null && !childRow.IsFilteredOut) //only apply to child rows that are visible
                    {
                        (childRow.ListObject as UltraDataRow).SetCellValue(selectedCellToken, (bool)e.Cell.Value);
                    }
                }
            }
            e.Cell.Row.Selected = true;
            e.Cell.Row.Activated = true;
            // The Edit click action set on this column in InitializeLayout leaves the checkbox
            // cell in edit mode; leaving it before the event fires makes listeners see the
            // finished state.
            this.ultraGridApplications.PerformAction(UltraGridAction.ExitEditMode);
            FireSelectionChanged();
        }
        #endregion
        #region Initialize Layout

        /// <summary>
        /// Initializing the grid layout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The attribute list is fetched again every time the layout is initialized.
            this._attributes = ApplicationFacade.GetAllAttributes();
            this.ultraGridApplications.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridApplications.AfterHeaderCheckStateChanged += new AfterHeaderCheckStateChangedEventHandler(ultraGridApplications_AfterHeaderCheckStateChanged); //Attach event to selected column heading - enables select all option
            e.Layout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.VisibleIndex; //Number rows 
            e.Layout.Override.RowSelectorWidth = 60;
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns["ID"].AllowGroupBy = DefaultableBoolean.False; //prevent grouping ID column
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns["State"].AllowGroupBy = DefaultableBoolean.False; //prevent grouping State column
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns["Package"].AllowGroupBy = DefaultableBoolean.False; //prevent grouping Package column ()
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns[selectedCellToken].Header.CheckBoxVisibility = HeaderCheckBoxVisibility.WhenUsingCheckEditor; //checkbox in header - enables checkall option
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns[selectedCellToken].SortIndicator = SortIndicator.None; //removes sorting ability from selected column
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns[selectedCellToken].CellClickAction = CellClickAction.Edit;
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns["ID"].AllowRowFiltering = DefaultableBoolean.False; //cannot filter by ID
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns["State"].AllowRowFiltering = DefaultableBoolean.False; //cannot filter by State
            this.ultraGridApplications.DisplayLayout.Bands[0].Columns["Package"].AllowRowFiltering = DefaultableBoolean.False; //cannot filter by Package
            //Rename columns to names in attributes
            foreach (var a in _attributes)
            {
                // Attributes with no matching column keep the column's default caption. The child
                // band, when present, is renamed the same way.
                if (this.ultraGridApplications.DisplayLayout.Bands[0].Columns.IndexOf(a.UniqueIdentifier) > -1)
                {
                    this.ultraGridApplications.DisplayLayout.Bands[0].Columns[a.UniqueIdentifier].Header.Caption = a.Name;
                }
                if (this.ultraGridApplications.DisplayLayout.Bands.Count > 1) //if child rows band
                {
                    if (this.ultraGridApplications.DisplayLayout.Bands[1].Columns.IndexOf(a.UniqueIdentifier) > -1)
                    {
                        this.ultraGridApplications.DisplayLayout.Bands[1].Columns[a.UniqueIdentifier].Header.Caption = a.Name;
                    }
                }
            }

            ColumnReorderer rowpos = new ColumnReorderer();
            {
                // The customer key column is moved to position 0. If it is not found, only a log
                // entry is written and the column order is left as it is.
                int? columnIndex = UltraApplicationsDataGridViewFormat.CustomerKeyColIndx(this.ultraGridApplications);

                if (columnIndex.HasValue)
                {
                    // Set the new column position
                    rowpos.AddColumnPosition(this.ultraGridApplications.DisplayLayout.Bands[0].Columns[columnIndex.Value], 0);
                    rowpos.ReOrder();
                }
                else
                {
                    Logger.Info("Unable to find customer_key while attempting to reorder columns");
                }

                // hide the applicationgroupid as this is only used for manipulation in the background
                if (this.ultraGridApplications.DisplayLayout.Bands[0].Columns.Exists("ApplicationGroupID"))
                {
                    this.ultraGridApplications.DisplayLayout.Bands[0].Columns["ApplicationGroupID"].Hidden = true;
                }
            }
        }

        /// <summary>
        /// Column heading for marking rows changed. Refire selection changed as number of selected might have changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_AfterHeaderCheckStateChanged(object sender, AfterHeaderCheckStateChangedEventArgs e)
        {
            FireSelectionChanged();
        }

        /// <summary>
        /// Mouse Down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_MouseDown(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            UIElement el;
            el = this.ultraGridApplications.DisplayLayout.UIElement.ElementFromPoint(pt);
            if (el != null)
            {
                // Exact type comparison: only a press whose context is a row, cell or column
                // counts. Presses on scrollbars or other elements never start a drag.
                if ((el.GetContext().GetType() == typeof(UltraGridRow)) || (el.GetContext().GetType() == typeof(UltraGridCell)) || (el.GetContext().GetType() == typeof(UltraGridColumn)))
                {
                    Dragging = true;
                }
            }
        }

        #endregion

        #region App Attribute Details

        /// <summary>
        /// Update All Application attributes to match the property form
        /// </summary>
        /// <param name="appPropsForm"></param>
        public void UpdateAllAppAttributes(PropertiesForm appPropsForm)
        {
            foreach (UltraGridRow row in this.ultraGridApplications.Rows)
            {
                // A collection row is never updated itself; only checked rows in its first child
                // band are. The match on "Collection" is case-sensitive.
                if (row.Cells[UltraApplicationList.applicationTypeToken].Value.ToString().Contains("Collection"))
                {
                    foreach (UltraGridRow childrow in row.ChildBands[0].Rows)
                    {
                        if ((bool)childrow.Cells[UltraApplicationList.selectedCellToken].Value) // only apply to checked rows
                            SetRowAttributes(childrow, appPropsForm);
                    }
                }
                else
                {
                    if ((bool)row.Cells[UltraApplicationList.selectedCellToken].Value) // only apply to checked rows
                        SetRowAttributes(row, appPropsForm);
                }
            }
        }

        #region UpdateRow

        /// <summary>
        /// UpdateRow
        /// </summary>
        /// <param name="row"></param>
        /// <param name="appPropsForm"></param>
        private void SetRowAttributes(UltraGridRow row, PropertiesForm appPropsForm)
        {
            // The Application object held in the cell is changed directly, and the same alias
            // values are written to the Name, Manufacturer and Version cells so the grid shows
            // them.
            BriveTor.ASM.Common.WebServices.Application app = (BriveTor.ASM.Common.WebServices.Application)row.Cells["Application"].Value;
            var udr = row.ListObject as UltraDataRow;

            if (appPropsForm.SingleAttributeDetails != null)
            {
                //update Alias out side the DS as there is a bind 
                app.ProductName = appPropsForm.SingleAttributeDetails.AliasName;
                app.Manufacturer = appPropsForm.SingleAttributeDetails.AliasManufacturer;
                app.VersionString = appPropsForm.SingleAttributeDetails.AliasVersion;
                udr.SetCellValue("Name", appPropsForm.SingleAttributeDetails.AliasName);
                udr.SetCellValue("Manufacturer", appPropsForm.SingleAttributeDetails.AliasManufacturer);
                udr.SetCellValue("Version", appPropsForm.SingleAttributeDetails.AliasVersion);
            }
            foreach (AttributeValue att in appPropsForm.AttributeValues)
            {
                // Attributes with no matching column in the row's band are skipped and leave no
                // trace.
                if (udr.Band.Columns.Exists(att.UniqueIdentifier))
                {
                    object data = null; //set to null so we delete any values we don't have right

                    switch (att.DataType)
                    {
                        case AttributeDataType.FLOAT: data = att.FloatValue; break;
                        case AttributeDataType.STRING: data = att.TextValue; break;
                        case AttributeDataType.DATE: data = att.DateValue; break;
                        // Booleans are stored as the Yes/No resource strings, not as bool. A
                        // missing value leaves data null and clears the cell.
                        case AttributeDataType.BOOLEAN: if (att.BoolValue != null) data = (att.BoolValue.Value) ? BriveTor.ASM.Properties.Resources.Yes : BriveTor.ASM.Properties.Resources.No; break;
                        // A negative pick id writes an empty string rather than null.
                        case AttributeDataType.LIST: data = (att.PickValueId < 0) ? "" : att.PickValue; break;
                        case AttributeDataType.RAG: data = UltraApplicationsHelper.GetRAGImage(att.RagValue); break;
                    }

                    udr.SetCellValue(att.UniqueIdentifier, data, false);
                }
            }
        }
        #endregion
        #endregion
        #region GridMouse Stuff (Move Event)

        private void ultraGridApplications_MouseUp(object sender, MouseEventArgs e)
        {
            Dragging = false;
        }

        /// <summary>
        /// GridMouse Move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held after a qualifying press, and only
            // if some row is selected. MouseUp clears Dragging, so one press gives at most one
            // drag.
            if ((e.Button == MouseButtons.Left) && Dragging)
            {
                if (ultraGridApplications.Selected.Rows.Count > 0)
                {
                    GridRowMoveData gridRowMoveData = new GridRowMoveData(this.ultraGridApplications);
                    this.ultraGridApplications.DoDragDrop(gridRowMoveData, DragDropEffects.Move);
                }
            }
        }

        private void ultraGridApplications_DragEnter(object sender, DragEventArgs e)
        {
            // Only payloads carrying GridRowMoveData are accepted; anything else shows no drop
            // effect.
            e.Effect = e.Data.GetDataPresent(typeof(GridRowMoveData)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// Clear the Blank... after search
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_BeforeCustomRowFilterDialog(object sender, BeforeCustomRowFilterDialogEventArgs e)
        {
            e.CustomRowFiltersDialog.Grid.BeforeCellListDropDown += new CancelableCellEventHandler(ultraGridApplications_BeforeCellListDropDown);
            //"trim" the (blank)
            if (e.CustomRowFiltersDialog.Grid.Rows[0].Cells[0].Value.ToString() == "")
            {
                e.CustomRowFiltersDialog.Grid.Rows[0].Cells[1].Value = "";
            }

            //subscribe event to remove (blanks) after clear is clicked:
            try
            {
                // The clear button is reached by fixed child indexes in the dialog's control tree.
                // If that lookup throws, the catch below ignores it, the dialog still opens, and
                // the clear hook is not added.
                Control but = e.CustomRowFiltersDialog.Controls[0].Controls[0].Controls[0].Controls[4]; //clear rows button
                but.Click += delegate
                {
                    // The last row of the dialog grid is the new-row line, which is the row the
                    // clear leaves behind.
                    int ix = e.CustomRowFiltersDialog.Grid.Rows.Count - 1; //for last row which is new row line
                    e.CustomRowFiltersDialog.Grid.Rows[ix].Cells[1].Value = "";
                };
            }
            catch (Exception err)
            {

            }
        }

        /// <summary>
        /// Remove (blanks) from drop down if exists
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridApplications_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            List<string> lStr = new List<string>();
            lStr.Add("(DBNull)");
            UltraGridCell filterCell = e.Cell;
            ValueList valList = filterCell.ValueListResolved as ValueList;
            if (valList == null)
                return;

            // Matches are gathered first and removed afterwards, because removing items inside the
            // foreach over ValueListItems would change the collection being enumerated.
            List<ValueListItem> toRemove = new List<ValueListItem>();

            foreach (ValueListItem item in valList.ValueListItems)
            {
                // Only an item whose display text is exactly "(DBNull)" is removed.
                if (lStr.Contains(item.DisplayText))
                    toRemove.Add(item);
            }
            foreach (ValueListItem item in toRemove)
            {
                valList.ValueListItems.Remove(item);
            }
        }
        #endregion

        /// <summary>
        /// using ISelectionChanged interface - returns the Ids of selected apps. Called externally if not using Select marked colums to check which are selected
        /// </summary>
        /// <returns></returns>
        public int[] GetCheckedApplications()
        {
            //populate incl multi from child bands
            List<int> apps = new List<int>();

            // This walks the data source, not the grid rows, so filtered-out rows that are checked
            // are returned too.
            UltraDataSource ds = ultraGridApplications.DataSource as UltraDataSource;
            foreach (UltraDataRow dr in ds.Rows)
            {
                // Rows whose type contains "Collection" never add their own id; only their checked
                // children under "ChildApps" do, whether or not the parent is checked.
                if ((bool)dr.GetCellValue(UltraApplicationList.selectedCellToken) && (!dr.GetCellValue(applicationTypeToken).ToString().Contains("Collection")))
                {
                    apps.Add((int)dr.GetCellValue("ApplicationId"));
                }
                if (dr.Band.ChildBands.IndexOf("ChildApps") != -1)
                {
                    foreach (UltraDataRow childRow in dr.GetChildRows("ChildApps"))
                    {
                        if ((bool)childRow.GetCellValue(UltraApplicationList.selectedCellToken))
                        {
                            // Nothing removes repeats, so an id found in more than one place is
                            // returned more than once.
                            apps.Add((int)childRow.GetCellValue("ApplicationId"));
                        }
                    }
                }
            }
            return apps.ToArray();
        }

        /// <summary>
        /// When the selected count changes
        /// </summary>
        public void FireSelectionChanged()
        {
            // With no subscribers the checked ids are not collected at all.
            if (SelectionChanged != null)
            {
                SelectionChanged(GetCheckedApplications()); //user defined delegate to send array of ints
            }
        }

        #region ISelected Members

        public void SelectAll()
        {
            // Selects all top-level rows and then the rows of each row's first child band. Deeper
            // bands are not selected.
            this.ultraGridApplications.Selected.Rows.AddRange((UltraGridRow[])ultraGridApplications.Rows.All);
            foreach (UltraGridRow row in ultraGridApplications.Rows.All)
            {
                if (row.HasChild()) //also select child rows
                {
                    this.ultraGridApplications.Selected.Rows.AddRange((UltraGridRow[])row.ChildBands[0].Rows.All);
                }
            }
        }

        public void DeselectAll()
        {
            this.ultraGridApplications.Selected.Rows.Clear();
        }
        public void InvertSelection()
        {
            // Only top-level rows are inverted; child row selection is left unchanged.
            foreach (UltraGridRow row in ultraGridApplications.Rows)
            {
                row.Selected = (row.Selected == true) ? false : true;
            }
        }
        #endregion

        #region ICheckable Members

        public void DeleteMarked()
        {
        }

        public void MarkSelection()
        {
            foreach (UltraGridRow row in ultraGridApplications.Selected.Rows)
            {
                (row.ListObject as UltraDataRow).SetCellValue(UltraApplicationList.selectedCellToken, true);
            }
            FireSelectionChanged();
        }

        public void UnmarkSelection()
        {
            foreach (UltraGridRow row in ultraGridApplications.Selected.Rows)
            {
                (row.ListObject as UltraDataRow).SetCellValue(UltraApplicationList.selectedCellToken, false);
            }
            FireSelectionChanged();
        }

        public void InvertMarked(bool fullSwitch)
        {
            if (fullSwitch)
            {
                // With more than one selected row and mixed marks, every selected row is first set
                // to the active row's mark and then inverted below. E.g. active row checked and
                // others mixed, so all end unchecked. If all marks already agree, they are just
                // inverted.
                if (ultraGridApplications.Selected.Rows.Count > 1) //if we have a multi-row selection then we want to set each to the opposite of the first selected row - dirty hack
                {
                    // This reads ActiveRow, which need not be the first row in Selected.Rows.
                    bool firstRowState = (bool)((ultraGridApplications.ActiveRow.ListObject as UltraDataRow).GetCellValue(UltraApplicationList.selectedCellToken));

                    foreach (UltraGridRow row in ultraGridApplications.Selected.Rows) // check if each row is the same as firstrowstate. If we find one then break out and go to inversion
                    {
                        UltraDataRow udr = (row.ListObject as UltraDataRow);
                        if (!udr.GetCellValue(UltraApplicationList.selectedCellToken).Equals(firstRowState))
                        {
                            foreach (UltraGridRow selectedrow in ultraGridApplications.Selected.Rows) // set all rows to first selected row
                            {
                                UltraDataRow selectedUdr = (selectedrow.ListObject as UltraDataRow);
                                selectedUdr.SetCellValue(UltraApplicationList.selectedCellToken, firstRowState);
                            }
                            break; //break out and just invert
                        }
                    }
                }
            }

            foreach (UltraGridRow row in ultraGridApplications.Selected.Rows)
            {
                UltraDataRow udr = row.ListObject as UltraDataRow;
                udr.SetCellValue(UltraApplicationList.selectedCellToken, !(bool)udr.GetCellValue(UltraApplicationList.selectedCellToken));
            }
            FireSelectionChanged();
        }
        #endregion

        #region Save and Load Filter Settings

        public bool TryExportFilter(string path, out string error)
        {
            error = null;

            try
            {
                // Saves the whole display layout, filters included. Any exception is turned into a
                // false result with its message in error.
                this.ultraGridApplications.DisplayLayout.SaveAsXml(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            return (error == null);
        }

        public bool TryImportFilter(string path, out string error)
        {
            error = null;

            try
            {
                // Loads a layout saved by TryExportFilter. On failure the message goes to error
                // and the method returns false.
                this.ultraGridApplications.DisplayLayout.LoadFromXml(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            return (error == null);
        }
        #endregion

    }
    #region RowMove
    public class GridRowMoveData
    {
        UltraGridRow[] rows;
        UltraGrid owningGrid;
        public UltraGridRow[] Rows { get { return this.rows; } }
        public UltraGrid OwningGrid { get { return this.owningGrid; } }
        public GridRowMoveData(UltraGrid owningGrid)
        {
            this.owningGrid = owningGrid;
            // The selected rows are copied into an array when the payload is built, so selection
            // changes during the drag do not alter it.
            this.rows = new UltraGridRow[owningGrid.Selected.Rows.Count];
            owningGrid.Selected.Rows.CopyTo(this.rows, 0);
        }
    }
    #endregion
}
