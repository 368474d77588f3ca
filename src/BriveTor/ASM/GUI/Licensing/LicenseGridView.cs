/*
 * Shows a grid of applications against licensable modules and lets the user tick licence cells,
 * keeping those ticks as pending changes until they are read back. The constructor wires the grid
 * events and assigns the data source last, which raises OnInitializeLayout and OnInitializeRow.
 * OnInitializeLayout builds header groups and column tags from column keys of the form
 * "Group.Title", and OnInitializeRow gives every cell a tag. The draw filter paints images for
 * licence and RAG cells from those tags. OnClick and the header checkbox handler flip
 * PendingLicensed, adjust the column's Pending count, keep _changedCells in step, recompute
 * availability through SetAllCellStyles and raise StateChanged; GetUseDelta turns _changedCells
 * into Use records.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Appearance = Infragistics.Win.Appearance;
using Size = System.Drawing.Size;

using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;

using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Gui.Licensing {
    /// <summary>
    /// The grid is its own draw filter, so licence and RAG cells are painted as images from their
    /// cell tags rather than as text.
    /// </summary>
    internal class LicenseGridView : UltraGrid, IUIElementDrawFilter {
        #region Delegate Definition

        /// <summary>
        /// Event Delegate fired when the license data changes
        /// </summary>
        public delegate void StateChangeDelegate(object sender);

        /// <summary>
        /// Raised after a click or a header checkbox change, but only while at least one pending
        /// change is held.
        /// </summary>
        public event StateChangeDelegate StateChanged;

        /// <summary>
        /// A cell that is ticked and then unticked again is removed from _changedCells, so going
        /// back to the stored state reads as no changes.
        /// </summary>
        public bool HasChanges {
            get {
                return _changedCells.Count > 0;
            }
        }

        #endregion

        #region Private Variables
        //Store all changed cells so we know which columns were changed
        private List<LicenseGridCellTag> _changedCells = new List<LicenseGridCellTag>();
        /// <summary>
        /// Searched by module name in OnInitializeLayout to fill each licence column's Used and
        /// Limit counts.
        /// </summary>
        private LicenseEntitlement[] _entitlements;
        //Pens and Brushes used for drawing
        private Color _gray_background = Color.FromArgb(240, 240, 240);
        #endregion

        public LicenseGridView(LicenseGridData license_grid_source, LicenseEntitlement[] entitlements) {
            _entitlements = entitlements;
            //Default Properties
            Dock = DockStyle.Fill;

            // The handlers are attached before DataSource is set, because assigning it raises
            // InitializeLayout and InitializeRow, and those must already be hooked to build the
            // tags.
            InitializeLayout += new InitializeLayoutEventHandler(OnInitializeLayout);
            InitializeRow += new InitializeRowEventHandler(OnInitializeRow);
            Click += new EventHandler(OnClick);
            AfterHeaderCheckStateChanged += new AfterHeaderCheckStateChangedEventHandler(LicenseGridView_AfterHeaderCheckStateChanged);

            // Registering the grid as its own filter makes GetPhasesToFilter and DrawElement run
            // for every UI element the grid paints.
            DrawFilter = this;

            //Set the data source last as it can trigger events
            DataSource = license_grid_source;

        }

        /// <summary>
        /// Occurs when the layout is initialized
        /// </summary>
        private void OnInitializeLayout(object sender, InitializeLayoutEventArgs args) {

            #region Headers Appearance
            //Headers
            Appearance grid_appearance = new Appearance();
            grid_appearance.FontData.ResetName();
            grid_appearance.FontData.ResetBold();
            grid_appearance.FontData.ResetSizeInPoints();
            grid_appearance.ForeColor = BriveTorColours.Text;
            grid_appearance.BackColor = BriveTorColours.ControlLight;
            #endregion

            // The layout reads Band and Rows from this object, so the data source must be a
            // LicenseGridData.
            LicenseGridData grid_source = this.DataSource as LicenseGridData;

            Name = DisplayLayout.Key = grid_source.Band.Key;
            // Group layout with two header lines and two levels: level 0 holds the main cells and
            // level 1 holds only the Source column. Every Origin and Span value below is in
            // row-layout grid units, not pixels.
            DisplayLayout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            DisplayLayout.Bands[0].GroupHeaderLines = 2;
            DisplayLayout.Bands[0].LevelCount = 2;
            DisplayLayout.Appearance = grid_appearance;
            DisplayLayout.MaxColScrollRegions = 1;
            DisplayLayout.MaxRowScrollRegions = 1;
            
            //Override the default placeholder properties
            DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            DisplayLayout.Override.CellPadding = 0;
            DisplayLayout.Override.HeaderAppearance = grid_appearance;
            DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            DisplayLayout.Override.SelectTypeCell = SelectType.Single;
            DisplayLayout.Override.SelectTypeCol = SelectType.None;
            DisplayLayout.Override.SelectTypeRow = SelectType.None;
            DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            DisplayLayout.ScrollStyle = ScrollStyle.Deferred;
            DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            Name = "_ultra_grid";
            Font = BriveTorFonts.Title;

            // column_index_pos counts every column in data order across all groups and drives
            // OriginX. columns_per_group counts the columns of the group being filled and sets its
            // SpanX once the next group starts. license_column and user_license_column hold the
            // most recent licence column, so the RAG columns that follow it link to that module.
            int column_index_pos = 0, columns_per_group = 0;
            Infragistics.Win.UltraWinDataSource.UltraDataColumn license_column = null;
            UltraGridColumn user_license_column = null;
            UltraGridGroup current_group = null;

            // Every key must contain a dot; the text before the first dot names the group and the
            // text after it names the column title.
            foreach (Infragistics.Win.UltraWinDataSource.UltraDataColumn column in grid_source.Band.Columns) {
                string[] column_split = column.Key.Split('.');
                string group_name = column_split[0];
                string column_title = column_split[1];

                // The group match is exact and case-sensitive, while the Source and licensed title
                // checks ignore case.
                bool is_application = group_name.Equals(LicenseGridData.APPLICATION_TOKEN);
                bool is_source_column = string.Compare(column_title, "Source", true) == 0;
                bool is_licence_column = string.Compare(column_title, "licensed", true) == 0;

                #region Header Appearance

                //Top Level Header Appearance
                Appearance header_group_appearance = new Appearance();
                header_group_appearance.FontData.Name = BriveTorFonts.Text.Name;
                header_group_appearance.FontData.SizeInPoints = BriveTorFonts.Text.SizeInPoints + 1;
                header_group_appearance.FontData.Bold = DefaultableBoolean.False;
                header_group_appearance.BackColor = Color.White;
                header_group_appearance.BackColor2 = _gray_background;
                header_group_appearance.BorderColor = Color.LightGray;

                //Code to allow each caption to grow
                Appearance header_appearance = header_group_appearance.Clone() as Appearance;
                header_appearance.FontData.SizeInPoints = BriveTorFonts.Text.SizeInPoints;
                header_appearance.ForeColor = BriveTorColours.TextLight;

                #endregion

                #region Create Group

                UltraGridGroup column_group = null;
                // Columns that share a group prefix reuse the group already created. SpanX is
                // counted over consecutive columns, so it matches a group only when that group's
                // columns sit next to each other in the band.
                foreach (UltraGridGroup grp in DisplayLayout.Bands[0].Groups) {
                    if (grp.Key == group_name) {
                        column_group = grp;
                        break;
                    }
                }
                if (column_group == null) {

                    column_group = new UltraGridGroup(group_name, DisplayLayout.Bands[0].Groups.Count);

                    // Every "Manage" in the group name gets a line break inserted before it, so
                    // such titles wrap onto the second of the two header lines.
                    column_group.Header.Caption = group_name.Replace("Manage", "\r\nManage");
                    DisplayLayout.Bands[0].Groups.Add(column_group);
                    column_group.RowLayoutGroupInfo.LabelPosition = LabelPosition.LabelOnly;

                    if (is_application) {
                        // The application group sits at the left edge and spans six units wide and
                        // two units tall.
                        column_group.RowLayoutGroupInfo.OriginX = 0;
                        column_group.RowLayoutGroupInfo.OriginY = 0;
                        column_group.RowLayoutGroupInfo.SpanX = 6;
                        column_group.RowLayoutGroupInfo.SpanY = 2;
                        column_group.RowLayoutGroupInfo.MinimumLabelSize = new System.Drawing.Size(100, 24);


                    } else {
                        // For a module group the start is worked out from the running column
                        // index; for example, position 5 gives (5 - 2) * 2 = 6, the unit just past
                        // the application group's width.
                        column_group.RowLayoutGroupInfo.OriginX = (column_index_pos - 2) * 2;
                        column_group.RowLayoutGroupInfo.OriginY = 0;
                        column_group.RowLayoutGroupInfo.SpanY = 2;
                        column_group.RowLayoutGroupInfo.MinimumLabelSize = new System.Drawing.Size(32, 32);

                    }

                    //Update the prev group's columnspan
                    if (current_group != null) {
                        // The previous group's width is only known once a new group begins; for
                        // example, three columns give SpanX 3 * 2 = 6.
                        current_group.RowLayoutGroupInfo.SpanX = columns_per_group * 2;
                    }
                    current_group = column_group; //Just Another name to make it easier to track
                    columns_per_group = 0;

                }

                #endregion

                #region Create Column
                // Column keys are shared between the data band and the grid band, so the grid
                // column is found by the same key. Only the Source column goes on level 1.
                UltraGridColumn column_grid = DisplayLayout.Bands[0].Columns[column.Key];
                column_grid.Group = column_group;
                column_grid.Level = is_source_column ? 1 : 0;

                if (!is_application) {
                    // A licence column records its module name and becomes the link target for the
                    // RAG columns after it. A RAG column seen before any licence column gets null
                    // links.
                    if (is_licence_column) {
                        column_title = "Licences";
                        column_grid.Tag = new LicenseGridColumnTag(ColType.Licensed, null, null) { ModuleName = group_name };
                        license_column = column;
                        user_license_column = column_grid;
                    } else {

                        //Tags only for the rag cells
                        LicenseGridColumnTag column_tag = new LicenseGridColumnTag(ColType.RAG, license_column, user_license_column);
                        column_grid.Tag = column_tag;
                    }
                } else {

                    LicenseGridColumnTag column_tag = new LicenseGridColumnTag(ColType.Static, null, null);
                    column_grid.Tag = column_tag;
                }


                if (!is_application) {
                    // Module columns show an ascending sort indicator and cannot be dragged into
                    // the group-by area.
                    column_grid.SortIndicator = SortIndicator.Ascending;
                    column_grid.AllowGroupBy = DefaultableBoolean.False;
                }

                //Hide Sids always
                column_grid.Hidden = column_title.Equals("sid");

                //Set Headers
                column_grid.Header.Caption = column_title;
                if (!is_licence_column) {
                    column_grid.Header.Appearance = header_appearance;
                } else {
                    column_grid.Header.Appearance = header_group_appearance;
                }

                //Turn off filtering
                column_grid.AllowRowFiltering = DefaultableBoolean.False;
                // Cells never enter edit mode. Clicks are resolved in OnClick by hit-testing the
                // element under the mouse.
                column_grid.CellActivation = Activation.Disabled;
                column_grid.CellClickAction = CellClickAction.CellSelect;
                column_grid.FilterClearButtonVisible = DefaultableBoolean.False;

                // Application columns start at 100 pixels wide and module columns at 32.
                column_grid.Width = is_application ? 100 : 32;

                if (is_application) {
                    int height = 22;
                    // Application cells are 22 pixels high; the Name column gets 200 pixels and
                    // every other application column gets 100.
                    int width = string.Compare(column_title, "Name", true) == 0 ? 200 : 100;

                    column_grid.RowLayoutColumnInfo.PreferredCellSize = new Size(width, height);
                    column_grid.RowLayoutColumnInfo.MinimumCellSize = new Size(width, height);

                    if (column_title.Equals("sid")) {
                        // The sid column is pushed out of the layout with zero spans and no label.
                        column_grid.RowLayoutColumnInfo.LabelSpan = 0;
                        column_grid.RowLayoutColumnInfo.OriginX = 0;
                        column_grid.RowLayoutColumnInfo.OriginY = 2;
                        column_grid.RowLayoutColumnInfo.SpanX = 0;
                        column_grid.RowLayoutColumnInfo.SpanY = 0;

                        column_grid.Header.Appearance.TextVAlign = VAlign.Middle;
                        column_grid.Header.Appearance.TextHAlign = HAlign.Center;

                    } else {

                        if (column_grid.Level == 0) {
                            // Level 0 application columns are two units wide, placed by index; for
                            // example, position 1 gives OriginX 0 and position 2 gives OriginX 2.
                            // They start at row 2, below the group header.
                            column_grid.RowLayoutColumnInfo.OriginX = (column_index_pos - 1) * 2;
                            column_grid.RowLayoutColumnInfo.OriginY = 2;
                            column_grid.RowLayoutColumnInfo.SpanX = 2;
                            column_grid.RowLayoutColumnInfo.SpanY = 2;
                            column_grid.RowLayoutColumnInfo.LabelSpan = 2;

                            column_grid.Header.Appearance.TextVAlign = VAlign.Middle;
                            column_grid.Header.Appearance.TextHAlign = HAlign.Center;

                        } else if (column_grid.Level == 1) {
                            //The source label
                            column_grid.RowLayoutColumnInfo.OriginX = 0;
                            // The Source column fills a row of its own at row 4, across the full
                            // six-unit width of the application group, at 300 by 16 pixels.
                            column_grid.RowLayoutColumnInfo.OriginY = 4;
                            column_grid.RowLayoutColumnInfo.SpanX = 6;
                            column_grid.RowLayoutColumnInfo.SpanY = 2;
                            column_grid.RowLayoutColumnInfo.LabelSpan = 1;
                            column_grid.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(300, 16);
                            column_grid.RowLayoutColumnInfo.MinimumCellSize = new System.Drawing.Size(300, 16);
                            column_grid.Header.Appearance.TextVAlign = VAlign.Middle;
                            column_grid.Header.Appearance.TextHAlign = HAlign.Center;

                        }
                    }
                    column_grid.Header.TextOrientation = TextOrientationInfo.Horizontal;
                } else {
                    //RAG Columns
                    column_grid.ColSpan = 2;
                    // Module columns start after the application area; for example, position 5
                    // gives 6 + 0 = 6 and position 6 gives 8. SpanY 4 covers both the level 0 row
                    // and the Source row, and the header text is rotated.
                    column_grid.RowLayoutColumnInfo.OriginX = 6 + (column_index_pos - 5) * 2;
                    column_grid.RowLayoutColumnInfo.OriginY = 2;
                    column_grid.RowLayoutColumnInfo.SpanX = 2;
                    column_grid.RowLayoutColumnInfo.SpanY = 4;
                    column_grid.RowLayoutColumnInfo.PreferredCellSize = new Size(32, 32);
                    column_grid.RowLayoutColumnInfo.MinimumCellSize = new Size(32, 32);

                    column_grid.Header.TextOrientation = TextOrientationInfo.Horizontal90Degrees;

                }

                if (is_licence_column) {

                    LicenseGridColumnTag column_tag = column_grid.Tag as LicenseGridColumnTag;
                    // The first entitlement for this module is used. It counts only when its End
                    // equals its Start or is not yet past in UTC; otherwise the header reads none
                    // available.
                    LicenseEntitlement entitlement = _entitlements.FirstOrDefault(ent => ent.Module == group_name);
                    if (entitlement != null && (entitlement.End == entitlement.Start || entitlement.End >= DateTime.UtcNow)) {
                        column_tag.Used = (int)entitlement.CurrentUsage;
                        column_tag.Limit = (int)entitlement.UsageLimit;
                        // The caption shows Limit minus Used; for example, a limit of 10 with 4
                        // used reads as 6 available. The tooltip instead uses the tag's
                        // AvailableLicenses.
                        column_grid.Header.Caption = string.Format(Resources.x_Available, column_tag.Limit - column_tag.Used);
                        column_grid.Header.ToolTipText = string.Format(Resources.Licensing_You_have_x_licenses_available, column_tag.AvailableLicenses);
                    }
                    else {
                        column_grid.Header.Caption = Resources.NoneAvailable;
                        column_grid.Header.ToolTipText = string.Format(Resources.Licensing_There_are_no_licences_for_x, column_tag.ModuleName);
                    }
                    
                    column_grid.Header.CheckBoxAlignment = HeaderCheckBoxAlignment.Center;

                    // The header checkbox appears only while licences remain and fewer are used
                    // than there are rows. For example, limit 10, used 4 and 3 rows shows it,
                    // while used 3 with 3 rows hides it. When no valid entitlement matched, Used
                    // and Limit keep the tag's starting values.
                    if (column_tag.Used < column_tag.Limit && column_tag.Used < grid_source.Rows.Count) {
                        column_grid.Header.CheckBoxVisibility = HeaderCheckBoxVisibility.AlwaysVisible;
                    }
                    else {
                        column_grid.Header.CheckBoxVisibility = HeaderCheckBoxVisibility.Never;
                    }

                    //Overdraft Acc
                    if (column_tag.IsInOverdraft && column_tag.AvailableOverdraught > 0) {
                        column_grid.Header.Caption = Resources.AllUnlocked;
                        column_grid.Header.ToolTipText = string.Format(Resources.Licensing_x_available_in_your_overdraft, column_tag.AvailableOverdraught);
                    }
                    if (column_tag.AvailableOverdraught <= 0) {
                        column_grid.Header.Caption = Resources.NoneAvailable;
                        column_grid.Header.ToolTipText = Resources.Licensing_You_have_no_remaining_licences_available;
                    }
                }
                #endregion
                // Both counters advance for every column, hidden ones included, so every later
                // OriginX stays in step with the column's position in the band.
                column_index_pos++;
                columns_per_group++;
            }

            // The last group has no following group to close it, so its width is set once the loop
            // ends.
            if (current_group != null) {
                current_group.RowLayoutGroupInfo.SpanX = columns_per_group * 2;
            }
        }

        /// <summary>
        /// Each row must reach its licence cell before that module's RAG cells, because a RAG cell
        /// reads the most recent licence cell's tag.
        /// </summary>
        private void OnInitializeRow(object sender, InitializeRowEventArgs args) {
            Infragistics.Win.UltraWinDataSource.UltraDataRow row = (Infragistics.Win.UltraWinDataSource.UltraDataRow)args.Row.ListObject;
            UltraGridCell license_cell = null;
            LicenseGridCellTag license_cell_tag = null;
            UltraGridRow grid_row = args.Row;

            #region Appearances
            Appearance tmp_appearance = new Appearance();
            tmp_appearance.BackColor = Color.White;
            tmp_appearance.BorderColor = Color.LightGray;
            tmp_appearance.TextVAlign = VAlign.Middle;
            tmp_appearance.TextHAlign = HAlign.Left;
            // name_appearance is the same object as tmp_appearance. The two clones are taken after
            // its font is set, so they inherit that font.
            Appearance name_appearance = tmp_appearance;
            name_appearance.FontData.Name = BriveTorFonts.Text.Name;
            name_appearance.FontData.SizeInPoints = BriveTorFonts.Text.SizeInPoints;
            name_appearance.FontData.Bold = DefaultableBoolean.False;
            Appearance source_appearance = name_appearance.Clone() as Appearance; //Yes this can contain multiple lines but not too big
            source_appearance.FontData.SizeInPoints = BriveTorFonts.Text.SizeInPoints - 1;
            Appearance manufacturer_appearance = name_appearance.Clone() as Appearance;
            manufacturer_appearance.FontData.Bold = DefaultableBoolean.True;
            manufacturer_appearance.ForeColor = BriveTorColours.Text;
            #endregion

            // Values are copied by index, so the order of grid cells must match the order of
            // columns in the data row.
            for (int i = 0; i < grid_row.Cells.Count; i++) {
                UltraGridCell cell = grid_row.Cells[i];

                //Assign the value
                cell.Value = row.GetCellValue(i);

                //Now we process special tags for special cells
                LicenseGridColumnTag tag = (LicenseGridColumnTag)cell.Column.Tag;
                LicenseGridCellTag cell_tag = null;

                switch (tag.ColumnType) {
                    case ColType.Static:
                        cell_tag = new LicenseGridCellTag(ColType.Static, cell, null);
                        cell.ToolTipText = null;
                        cell.Appearance = name_appearance;
                        if (cell.Column.Key == "Application.Source") {
                            cell.Appearance = source_appearance;
                        } else if (cell.Column.Key == "Application.Name" || cell.Column.Key == "Application.Manufacturer") {
                            cell.Appearance = manufacturer_appearance;
                        }
                        break;
                    case ColType.Licensed:
                        cell_tag = new LicenseGridCellTag(ColType.Licensed, cell, cell);
                        // The stored licence value comes from the cell value; Convert.ToBoolean
                        // maps it to the DBLicensed state, which locks the cell against toggling.
                        cell_tag.DBLicensed = Convert.ToBoolean(cell.Value);

                        // A cell can be ticked when free licences remain, when ticks are already
                        // pending, or when the module is in overdraft. Licensed cells get the
                        // licensed tooltip, cells that cannot be ticked are marked Unavailable,
                        // and the rest get the invitation tooltip.
                        bool can_tick = tag.AvailableLicenses > 0 || tag.Pending > 0 || tag.IsInOverdraft;

                        license_cell_tag = cell_tag;
                        license_cell = cell;
                        if (cell_tag.DBLicensed) {
                            cell.ToolTipText = Resources.Licensing_Licensed;
                        } else if (!can_tick) {
                            cell_tag.Unavailable = true;
                            cell.ToolTipText = string.Format(Resources.Licensing_NoMore, tag.ModuleName);
                        } else if (!cell_tag.DBLicensed) {
                            if (can_tick) {
                                cell.ToolTipText = Resources.Licensing_LicenseApplication;
                            }
                        }

                        break;
                    case ColType.RAG:
                        cell_tag = new LicenseGridCellTag(ColType.RAG, cell, license_cell);
                        // A RAG cell keeps its status string only when its row's licence is stored
                        // as granted; otherwise it is marked Unavailable and drawn from that
                        // state.
                        if (license_cell_tag.DBLicensed) {
                            cell_tag.RAG = (string)cell.Value;
                            cell.ToolTipText = null;

                        } else {
                            cell_tag.Unavailable = true;
                        }
                        cell.Appearance = source_appearance;
                        break;
                }

                // Every cell gets a tag, which DrawElement, OnClick, SetAllCellStyles and the
                // header handler all cast and read.
                cell.Tag = cell_tag;
            }

        }

        /// <summary>
        /// Only cell elements are filtered, and only before they draw, so headers and everything
        /// else paint normally.
        /// </summary>
        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams) {
            if (drawParams.Element is CellUIElement) {
                return DrawPhase.BeforeDrawElement;
            }
            return DrawPhase.None;
        }

        /// <summary>
        /// Returning true skips the grid's own drawing of the cell; returning false, for static or
        /// untagged cells, lets the grid paint the text as usual.
        /// </summary>
        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams) {
            CellUIElement cellElement = (CellUIElement)drawParams.Element;

            LicenseGridCellTag cell_tag = (LicenseGridCellTag)cellElement.Cell.Tag;
            if (cell_tag == null) {
                return false;
            }

            if (cell_tag.CellType != ColType.Static) {

                Bitmap image = cell_tag.DisplayImage;

                Rectangle r = cellElement.RectInsideBorders;

                // RAG cells get a white background and licence cells a slightly grey one.
                Brush hightlightbrush = cell_tag.CellType == ColType.RAG ? Brushes.White : Brushes.WhiteSmoke;
                drawParams.Graphics.FillRectangle(hightlightbrush, r);

                //bonkers this needs to be handled differently by the band depending on the layout style
                Rectangle borderRect = cellElement.Rect;
                // The border rectangle is made one pixel shorter so that its bottom edge stays
                // inside the cell.
                borderRect.Height = borderRect.Height - 1;
                drawParams.Graphics.DrawRectangle(Pens.LightGray, borderRect);

                //Code to draw so that the image is centered in the middle of the band
                r.X = r.X + (r.Width - image.Size.Width) / 2;
                r.Y = r.Y + (r.Height - image.Size.Height) / 2;
                r.Width = image.Size.Width;
                r.Height = image.Size.Height;

                drawParams.Graphics.DrawImage(image, r);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Event fired when you select the header to toggle between columns
        /// </summary>
        private void LicenseGridView_AfterHeaderCheckStateChanged(object sender, AfterHeaderCheckStateChangedEventArgs e) {
            bool is_changed = false;

            CheckState check_state = e.Column.GetHeaderCheckedState(this.Rows);
            if (check_state == CheckState.Indeterminate) {
                return;
            }

            bool update_head_cell = true;
            
            // The column tag holds the shared Pending count that both this handler and OnClick
            // raise and lower.
            LicenseGridColumnTag tag = (LicenseGridColumnTag)e.Column.Tag;

            //Figure out whats happening by the number of rows selected
            foreach (UltraGridRow r in e.Rows) {
                LicenseGridCellTag cell_tag = (LicenseGridCellTag)r.Cells[e.Column].Tag;

                //If the cell is licensing and is in the pile of us
                if (cell_tag.CellType == ColType.Licensed) {
                    if (check_state == CheckState.Checked) {
                        // Available licences are checked before each row. Once none are reported,
                        // the remaining rows are left unticked.
                        if (tag.AvailableLicenses <= 0) {
                            break;
                        }
                        if (!cell_tag.DBLicensed && !cell_tag.Unavailable) {
                            cell_tag.PendingLicensed = true;
                            // The Contains guard stops a cell already ticked by a click, or by an
                            // earlier header tick, from being counted twice in Pending.
                            if (!_changedCells.Contains(cell_tag)) {
                                _changedCells.Add(cell_tag);
                                tag.Pending++;
                            }
                            is_changed = true;
                        }

                    }
                    else {
                        // Unticking undoes only changes still pending. Stored licences and
                        // unavailable cells are left as they are.
                        if (!cell_tag.DBLicensed && !cell_tag.Unavailable) {
                            cell_tag.PendingLicensed = false;
                            if (_changedCells.Contains(cell_tag)) {
                                _changedCells.Remove(cell_tag);
                                tag.Pending--;
                            }
                            is_changed = true;
                        }
                    }
                }
            }


            //Disable a band if necessary to show licences have been used up
            SetAllCellStyles(tag, e.Column.Index);


            if (update_head_cell) {
                // The whole control is repainted so the header caption, the checkbox and every
                // cell image reflect the new counts.
                Invalidate();
            } else if (is_changed) {
                //Only invalidate the cells from the row
                foreach (UltraGridRow row in e.Rows) {
                    UltraGridCell ultra_grid_cell = row.Cells[e.Column.Index];
                    if (ultra_grid_cell != null) {
                        Infragistics.Win.UIElement cell_ui = ultra_grid_cell.GetUIElement();
                        if (cell_ui != null) {
                            Rectangle rect = cell_ui.Rect;
                            rect.Height = rect.Height * 2; //Invalidate the whole row and 
                            Invalidate(rect);
                        }
                    }
                }
            }

            //Notify that we have changed data
            if (_changedCells.Count > 0) {
                StateChanged(this);
            }
        }

        /// <summary>
        /// Clears Unavailable on every cell of the column, then disables each cell that is not
        /// pending whenever no licences remain, or no overdraft remains when in overdraft. Pending
        /// cells stay enabled so they can still be unticked. For example, at zero available, one
        /// pending cell stays live and every other cell greys out.
        /// </summary>
        private void SetAllCellStyles(LicenseGridColumnTag tag, int cellindex) {
            foreach (UltraGridRow _r in Rows) {
                LicenseGridCellTag cur_tag = (LicenseGridCellTag)_r.Cells[cellindex].Tag;

                cur_tag.Unavailable = false;

                if (tag.IsInOverdraft) {
                    if (tag.AvailableOverdraught <= 0) {
                        cur_tag.Unavailable = !cur_tag.PendingLicensed; //Disable unless we are already unlicensed and can thus still remove
                    }
                } else if (tag.AvailableLicenses <= 0) {
                    cur_tag.Unavailable = !cur_tag.PendingLicensed; //Disable unless we are already unlicensed and can thus still remove
                }
            }
        }

        private void OnClick(object sender, EventArgs e) {
            bool single_cell_invalidate = false, row_external_update = false;
            // The click is hit-tested at the mouse location, so the grid's Click event must carry
            // MouseEventArgs.
            MouseEventArgs mouse_ev = (MouseEventArgs)e;
            UIElement element = DisplayLayout.UIElement.ElementFromPoint(mouse_ev.Location);
            UltraGridCell clicked_cell = (UltraGridCell)element.GetContext(typeof(UltraGridCell));
            if (clicked_cell != null) {

                LicenseGridColumnTag column_tag = (LicenseGridColumnTag)clicked_cell.Column.Tag;
                LicenseGridCellTag cell_tag = (LicenseGridCellTag)clicked_cell.Tag;

                // Stored licences and unavailable cells ignore clicks, so neither Pending nor
                // _changedCells change for them.
                if (cell_tag.DBLicensed || cell_tag.Unavailable) {
                    return;
                }
                if (cell_tag.CellType == ColType.Licensed) {
                    // Toggling adds the cell to _changedCells when it becomes pending and removes
                    // it when it stops, keeping Pending equal to the list size for this column's
                    // changes.
                    cell_tag.PendingLicensed = !cell_tag.PendingLicensed;
                    if (!cell_tag.PendingLicensed) {
                        column_tag.Pending--;
                        _changedCells.Remove(cell_tag);
                    } else {
                        column_tag.Pending++;
                        _changedCells.Add(cell_tag);
                    }
                    single_cell_invalidate = true;
                }
                // Availability is recomputed for any accepted click, using the clicked cell's
                // column index.
                SetAllCellStyles(column_tag, clicked_cell.Column.Index);
                row_external_update = true;
            }

            //Invaldiate only the cell
            if (single_cell_invalidate && !row_external_update) {
                Rectangle rect = clicked_cell.GetUIElement().Rect;
                rect.Height = rect.Height * 2; //Invalidate the whole row and 
                Invalidate(rect);
            }
            if (row_external_update) {
                // Repaints a strip the width of the clicked column and the full height of the
                // control, so the header and every cell in that column redraw with the new
                // availability.
                Rectangle invrect = new Rectangle(clicked_cell.GetUIElement().Rect.X, 0, clicked_cell.GetUIElement().Rect.Width, this.Height);
                Invalidate(invrect);
            }
            //Notify that we have changed data
            if (_changedCells.Count > 0) {
                StateChanged(this);
            }
        }

        /// <summary>
        /// Builds one Use per pending licence cell. As the handlers keep it, every entry in
        /// _changedCells is a newly ticked cell, so each Use stands for granting a licence.
        /// </summary>
        public Use[] GetUseDelta() {
            List<Use> uses = new List<Use>();
            foreach (LicenseGridCellTag _t in _changedCells) {
                Use u = new Use();
                Infragistics.Win.UltraWinDataSource.UltraDataRow row = (Infragistics.Win.UltraWinDataSource.UltraDataRow)_t.AssessmentCell.Row.ListObject;
                // The application id comes from the Application.sid value of the row behind the
                // tag's AssessmentCell; the module name is the column key's prefix before the
                // first dot.
                u.AppSID = (int)row["Application.sid"];
                string[] col = _t.Cell.Column.Key.Split('.');
                u.ProductIdentifier = col[0];
                // The handlers add only licence cells to _changedCells, so any other cell type
                // here stops the export with an exception.
                if (_t.CellType != ColType.Licensed) {
                    throw new InvalidProgramException();
                }
                uses.Add(u);
            }
            return uses.ToArray();
        }
    }
}
