/*
 * Builds and runs the two import grids on this form: the Direct and InstallCapture tables in
 * importDataSet, each with a child table joined on ID, and the container editors that draw a row's
 * ProcessingFile as status, progress and group controls. On form load the self-provisioning tab is
 * set up first. Then, only while loading is set, both grids' editors, tables and relations are
 * built, before the task manager and file map are created. Rows added to either table, and each
 * later commit, raise RowChanged, which re-runs SetImportRemoveButtonsVisibility to decide whether
 * analysis can start. The grid layout, row and click handlers style cells, set tooltips and
 * sort-arrow flags on transform rows, and let group and selection be changed in place. Browsed
 * files are passed, with the current grid's group selection, to FilterValidFiles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.XPath;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Import.Controls.EditorControls;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Utilities;
using AppVPackage;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using TaskManager.Tasks;
using Bitmap = System.Drawing.Bitmap;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Import.Controls;
using TaskManager;


namespace BriveTor.ASM.Import
{
    internal partial class ImportForm : BaseForm, ISelection, ISelfProvImport, IAnalysisContext, ICheckable
    {
        #region Run

        /// <summary>
        /// Moves one count between useAutoClickCount and notUseAutoClickCount when the checkbox
        /// disagrees with the profile's auto-click replaceable, so the two counters keep the same
        /// total. Example: counts 3 and 5, box checked, profile value not equal to
        /// _useAutoClickRepValue gives 4 and 4. When box and profile already agree, neither branch
        /// runs and both counts stay as they were. The profile is only read here, never changed.
        /// </summary>
        private void UpdateUseAutoClickStatsOnEdit(VMExecutionProfile execProfile)
        {
            if (cbUseAutoClick.MyCheckBox.Checked && execProfile.ProfileReplaceables[_useAutoClickRepName] != _useAutoClickRepValue)
            {
                // update auto click stats
                useAutoClickCount++;
                notUseAutoClickCount--;
            }
            else if (!cbUseAutoClick.MyCheckBox.Checked && execProfile.ProfileReplaceables[_useAutoClickRepName] == _useAutoClickRepValue)
            {
                useAutoClickCount--;
                notUseAutoClickCount++;
            }
        }

        #endregion

        #region Browse

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Multiselect lets one pick return several files, and each path becomes a FileInfoEx.
            var ofd = new OpenFileDialog { Multiselect = true };

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                var files = ofd.FileNames.Select(filename => new FileInfoEx(new FileInfo(filename))).ToList();
                // Starts empty, so when currentGrid is neither grid the files are filtered with no
                // group ids.
                var groupSelection = new List<int>();

                if (currentGrid == gridDirectImport)
                    groupSelection = directImportGroupSelection.SelectedGroupIds;

                if (currentGrid == gridInstallCapture)
                    groupSelection = installCaptureGroupSelection.SelectedGroupIds;

                FilterValidFiles(files, groupSelection, true);
            }
        }

        #endregion 
        #region Main

        private void ImportFormRevamp_Load(object sender, EventArgs e)
        {
            _self_prov = new SelfProvisioning(this);

            // The tab starts disabled, with a licensing hint as its tooltip, and is enabled only
            // when the Production Manager check returns true.
            tpSelfProvision.Enabled = false;
            tabImport.TabPages["tpSelfProvision"].ToolTipText = Resources.ImportFormRevamp_ImportFormRevamp_Load_Enable_Self_Provisioning_with_a_Production_Manager_license__Contact_BriveTor_or_your_service_provider;

            // Any exception from the license check is swallowed, which leaves the tab disabled
            // with the licensing tooltip.
            try
            {
                if (UserProfile.Instance.IsProductionManagerEnabled())
                {
                    tpSelfProvision.Enabled = true;
                    tabImport.TabPages["tpSelfProvision"].ToolTipText = Resources.ImportFormRevamp_ImportFormRevamp_Load_Self_Provisioning_allows_for_application_capture_by_expert_users__independent_of_the_LanroNia_software;
                }
            }
            catch { }

            // The control is added whether or not the tab is enabled, so its FileRowChanged hookup
            // below always happens.
            tpSelfProvision.Controls.Add(_self_prov);
            _self_prov.Dock = DockStyle.Fill;

            // Guards one-time setup: checkbox defaults from the user profile, then both grids'
            // editors, tables and relations. InitDirectImport and InitInstallCapture add named
            // tables and relations to importDataSet, and adding the same names a second time would
            // throw.
            if (loading)
            {
                cbSelectMSTs.MyCheckBox.Checked = UserProfile.Instance.SelectAllMSTsOnLoadingMSIs;
                cbExpandMSTs.MyCheckBox.Checked = UserProfile.Instance.ExpandAllMSTsOnLoadingMSIs;


                InitDirectImport();
                InitInstallCapture();

                loading = false;
            }

            CreateTaskManager();

            // A new, empty file map is created on every load.
            m_filemap = new Dictionary<string, ProcessingFile>();
            // Row changes in the self-provisioning control run the same button check that the two
            // grid tables use.
            _self_prov.FileRowChanged += SetImportRemoveButtonsVisibility;
            UpdateGrids();
        }

        /// <summary>
        /// Each container editor gets a pair of hosted controls: the EditingControl serves the
        /// active cell and the RenderingControl paints the other cells. Both are added to the
        /// form's Controls so they have a parent. The status and progress editors bind the property
        /// named by processingfileToken, so both read the ProcessingFile object stored in the row.
        /// </summary>
        private void InitDirectImport()
        {
            groupCtl1 = new DirectImportGroupCtl();
            groupCtl2 = new DirectImportGroupCtl();
            Controls.Add(groupCtl1);
            Controls.Add(groupCtl2);

            directImportChildCtl1 = new DirectImportChildCtl();
            directImportChildCtl2 = new DirectImportChildCtl();

            Controls.Add(directImportChildCtl1);
            Controls.Add(directImportChildCtl2);

            directImportProgressCtl1 = new ImportProgressCtl();
            directImportProgressCtl2 = new ImportProgressCtl();
            Controls.Add(directImportProgressCtl1);
            Controls.Add(directImportProgressCtl2);


            directImportStatusCtl1 = new ImportStatusCtl();
            directImportStatusCtl2 = new ImportStatusCtl();
            Controls.Add(directImportStatusCtl1);
            Controls.Add(directImportStatusCtl2);

            groupEditor.ContainingControl = this;
            groupEditor.EditingControl = groupCtl1;
            groupEditor.EditingControlPropertyName = "Group";
            groupEditor.Name = "groupEditor";

            groupEditor.RenderingControl = groupCtl2;
            groupEditor.RenderingControlPropertyName = "Group";

            directImportChildEditor.ContainingControl = this;
            directImportChildEditor.EditingControl = directImportChildCtl1;
            directImportChildEditor.EditingControlPropertyName = "DirectImportChild";
            directImportChildEditor.Name = "directImportChildEditor";

            directImportChildEditor.RenderingControl = directImportChildCtl2;
            directImportChildEditor.RenderingControlPropertyName = "DirectImportChild";

            directImportProgressEditor.ContainingControl = this;
            directImportProgressEditor.EditingControl = directImportProgressCtl1;
            directImportProgressEditor.EditingControlPropertyName = processingfileToken;
            directImportProgressEditor.Name = "directImportProgressEditor";

            directImportProgressEditor.RenderingControl = directImportProgressCtl2;
            directImportProgressEditor.RenderingControlPropertyName = processingfileToken;

            directImportStatusEditor.ContainingControl = this;
            directImportStatusEditor.EditingControl = directImportStatusCtl1;
            directImportStatusEditor.EditingControlPropertyName = processingfileToken;
            directImportStatusEditor.Name = "directImportStatusEditor";

            directImportStatusEditor.RenderingControl = directImportStatusCtl2;
            directImportStatusEditor.RenderingControlPropertyName = processingfileToken;

            CreateDirectColumnStyleRecordset();
            // FixedOnTop keeps the top band's column headers pinned to the top of the grid.
            gridDirectImport.DisplayLayout.Bands[0].Override.HeaderPlacement = HeaderPlacement.FixedOnTop;

        }

        /// <summary>
        /// Returns at once while an import runs or the self-provisioning tab is shown. Otherwise it
        /// gathers live rows from both tables whose selected flag is true. If any of them holds a
        /// ProcessingFile with COMPLETE status, the analyse button's Enabled takes the license
        /// server's availability. With no completed selected row, the button is left as it is.
        /// </summary>
        private void SetImportRemoveButtonsVisibility(object sender, EventArgs e)
        {
            if (importInProgress == true || tabImport.SelectedTab.Equals(tpSelfProvision))
                return;

            var allRows = TableDirect.Rows.OfType<DataRow>()
                                    .Concat(TableInstallCapture.Rows.OfType<DataRow>());
            // Deleted rows are skipped because reading their current values throws. Field<bool>
            // also needs a non-null selected value in every live row; AddDirectImportRow always
            // sets it to true.
            var selectedRows = allRows.Where(r => r.RowState != DataRowState.Deleted &&
                                                r.Field<bool>(selectedToken)).ToArray();
            var completedRows = selectedRows.Any(r => r.Field<ProcessingFile>(processingfileToken).Status == TaskStatus.COMPLETE);

            if (completedRows)
            {
                btnWizardGoToAnalyse.Enabled = TopParent.IsLicenseServerAvailable;
            }
        }

        /// <summary>
        /// The Status, Progress and processingfileToken columns all hold the same ProcessingFile
        /// for a row, and each is drawn by a different editor. ID is the key that MST rows point
        /// at.
        /// </summary>
        private void CreateDirectColumnStyleRecordset()
        {
            //Create the columns used by 'Direct' table
            var dtDirect = new DataTable("Direct");
            dtDirect.Columns.Add(selectedToken, typeof(bool));
            dtDirect.Columns.Add("ID", typeof(int));
            dtDirect.Columns.Add("Status", typeof(ProcessingFile));
            dtDirect.Columns.Add("Filename", typeof(string));
            dtDirect.Columns.Add("Path", typeof(string));
            dtDirect.Columns.Add("Progress", typeof(ProcessingFile));
            dtDirect.Columns.Add("Group", typeof(string));

            dtDirect.Columns.Add("FullLog", typeof(Bitmap));
            dtDirect.Columns.Add(processingfileToken, typeof(ProcessingFile));
            dtDirect.Columns.Add("StatusId", typeof(int));
            // RowChanged fires on add, change and commit, and RowDeleted on delete, so each edit
            // or AcceptChanges re-runs the button check.
            dtDirect.RowChanged += SetImportRemoveButtonsVisibility;
            dtDirect.RowDeleted += SetImportRemoveButtonsVisibility;
            importDataSet.Tables.Add(dtDirect);

            // Holds one row per transform of a Direct file: Temp2 carries the DirectImportChild
            // and ID carries the parent row's ID.
            var dtDirectMst = new DataTable("MST");
            dtDirectMst.Columns.Add("Temp2", typeof(DirectImportChild));
            dtDirectMst.Columns.Add("ID", typeof(int));
            importDataSet.Tables.Add(dtDirectMst);

            // With default constraints, the relation puts a unique constraint on Direct.ID and a
            // foreign key on MST.ID. Direct IDs must therefore not repeat, and each MST row must
            // name an existing Direct ID. The relation name Direct_MST is also the child band key
            // used in gridDirectImport_InitializeLayout.
            importDataSet.Relations.Add("Direct_MST", TableDirect.Columns["ID"],
                                        importDataSet.Tables["MST"].Columns["ID"]);
        }

        /// <summary>
        /// Linear scan that returns the index in Rows of the first row whose processing-file cell
        /// holds this very object. The cell is read as object, so == compares references, not
        /// contents. It returns -1 when there is no match, and for any table other than
        /// InstallCapture or Direct, because the inner check never passes for those.
        /// </summary>
        private int IsFileInTable(ProcessingFile file, string tableName)
        {
            var index = -1;

            var rows = importDataSet.Tables[tableName].Rows;
            for (var i = 0; i < rows.Count; i++)
            {
                if ((tableName == "InstallCapture") || (tableName == "Direct"))
                {
                    if (rows[i][processingfileToken] == file)
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Adds one Direct row for the file and one MST child row per transform. Each row is
        /// committed with AcceptChanges, so it ends Unchanged rather than Added.
        /// </summary>
        private void AddDirectImportRow(ProcessingFile file, STATUS taskStatusId)
        {
            firstRunInformation.Visible = false;

            var dtDirect = TableDirect;
            // The new ID is one above the current maximum. DefaultIfEmpty yields a single null for
            // an empty table, which maps to 0, so the first row gets ID 1. Example: IDs 1, 2 and 5
            // give 6, so gaps left by removed rows are not reused.
            var rowId = TableDirect.Rows.Cast<DataRow>().DefaultIfEmpty().Max(r => r != null ? (int)r["ID"] : 0);

            var dr = dtDirect.NewRow();
            // After the pre-increment, rowId equals this row's ID, and the child rows below reuse
            // it as their foreign key.
            dr["ID"] = ++rowId;
            dr[selectedToken] = true;
            dr["Status"] = file;
            dr["Filename"] = file.FileName;
            dr["Path"] = file.FileFullName;
            dr["Progress"] = file;
            dr["Group"] = file.SelectedGroupText;
            dr["FullLog"] = ApplicationHelper.GetDocumentInfoImage(); //Icon to open InstallCaptre full log
            dr[processingfileToken] = file;
            dr["StatusId"] = (int)taskStatusId;
            dtDirect.Rows.Add(dr);
            dr.AcceptChanges();

            var dtMst = importDataSet.Tables["MST"];
            // A file with zero transforms gets no child rows, so its row has nothing to expand.
            for (var i = 0; i < file.Transforms.Count; i++)
            {
                var drMst = dtMst.NewRow();

                // IsSingle is true only with exactly one transform. Every child gets SortID 99 and
                // the full transform count as GroupCount, and i is its position among the
                // transforms.
                var directImportChild = new DirectImportChild(file, i, rowId)
                {
                    IsSingle = (file.Transforms.Count == 1),
                    SortID = 99,
                    IsLastSelected = false,
                    GroupCount = file.Transforms.Count
                };
            
                // Cells are set by position: 0 is Temp2 and 1 is ID. The MST table must keep that
                // column order.
                drMst[0] = directImportChild;
                drMst[1] = rowId;
                dtMst.Rows.Add(drMst);
                // AcceptChanges on the whole table commits every pending change in MST, not just
                // the row added in this pass.
                dtMst.AcceptChanges();
            }

        }
        #endregion

        private void gridDirectImport_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // CheckOnExpand shows the expansion indicator until a row is expanded and then keeps
            // it only if child rows exist.
            gridDirectImport.DisplayLayout.Bands[0].Override.ExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            gridDirectImport.MouseEnterElement += gridDirectImport_MouseEnterElement;

            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            e.Layout.Override.RowSelectors = DefaultableBoolean.Default;
            // Row selectors are numbered by visible position, and the 35-pixel width below leaves
            // room for the number.
            e.Layout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.VisibleIndex;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.UseAlphaLevel;

            e.Layout.Bands[0].Override.CellSpacing = 0;
            e.Layout.Bands[0].Override.RowSelectorWidth = 35;
            e.Layout.Bands[0].Columns["ID"].MinWidth = 35;
            e.Layout.Bands[0].Columns["ID"].MaxWidth = 35;
            e.Layout.Bands[0].Columns["ID"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns[selectedToken].MinWidth = 19;
            e.Layout.Bands[0].Columns[selectedToken].MaxWidth = 25;
            e.Layout.Bands[0].Columns[selectedToken].Header.Caption = "";
            e.Layout.Bands[0].Columns[selectedToken].Header.ToolTipText = Resources.Selected_for_Import;
            // The Edit click action lets the checkbox column respond to a single click.
            e.Layout.Bands[0].Columns[selectedToken].CellClickAction = CellClickAction.Edit;
            e.Layout.Bands[0].Columns["Status"].MinWidth = 45;
            e.Layout.Bands[0].Columns["Status"].MaxWidth = 45;
            e.Layout.Bands[0].Columns["Status"].CellAppearance.ImageHAlign = HAlign.Center;
            
            // The Status cell holds a ProcessingFile, so it is drawn by directImportStatusEditor,
            // sorted by SrtComparer and excluded from row filtering.
            e.Layout.Bands[0].Columns["Status"].EditorComponent = directImportStatusEditor;
            e.Layout.Bands[0].Columns["Status"].SortComparer = new SrtComparer();
            e.Layout.Bands[0].Columns["Status"].AllowRowFiltering = DefaultableBoolean.False;
            e.Layout.Bands[0].Columns["Filename"].MinWidth = 100;
            e.Layout.Bands[0].Columns["Filename"].MaxWidth = 500;

            e.Layout.Bands[0].Columns["Path"].MinWidth = 200;
            e.Layout.Bands[0].Columns["Path"].MaxWidth = GRID_REFRESH_INTERVAL_MAX;

            // Progress and Group widths are pinned to the hosted control's width, so the control
            // is neither clipped nor stretched.
            e.Layout.Bands[0].Columns["Progress"].MinWidth = directImportProgressCtl1.Width;
            e.Layout.Bands[0].Columns["Progress"].MaxWidth = directImportProgressCtl1.Width;
            e.Layout.Bands[0].Columns["Progress"].EditorComponent = directImportProgressEditor;
            e.Layout.Bands[0].Columns["Progress"].SortComparer = new SrtComparer();
            e.Layout.Bands[0].Columns["Progress"].AllowRowFiltering = DefaultableBoolean.False;

            e.Layout.Bands[0].Columns["Group"].MinWidth = groupCtl1.Width;
            e.Layout.Bands[0].Columns["Group"].MaxWidth = groupCtl1.Width;
            e.Layout.Bands[0].Columns["Group"].EditorComponent = groupEditor;

            e.Layout.Bands[0].Columns["Group"].Layout.BorderStyle = UIElementBorderStyle.Solid;
            e.Layout.Bands[0].Columns["Group"].Layout.BorderStyleCaption= UIElementBorderStyle.Solid;
            e.Layout.Bands[0].Columns["Group"].AllowRowFiltering = DefaultableBoolean.False;

            e.Layout.Bands[0].Columns["FullLog"].MinWidth = 20;
            e.Layout.Bands[0].Columns["FullLog"].MaxWidth = 35;
            e.Layout.Bands[0].Columns["FullLog"].CellAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["FullLog"].Header.Caption = Resources.ImportForm_gridInstallCapture_InitializeLayout_Log;
            e.Layout.Bands[0].Columns["FullLog"].AllowRowFiltering = DefaultableBoolean.False;

            // ID, the ProcessingFile column and StatusId stay in the table for code to use but are
            // not shown.
            e.Layout.Bands[0].Columns["ID"].Hidden = true;
            e.Layout.Bands[0].Columns[processingfileToken].Hidden = true;
            e.Layout.Bands[0].Columns["StatusId"].Hidden = true;

            // Only the selected column allows editing; the log icon is handled in
            // gridDirectImport_ClickCell.
            e.Layout.Bands[0].Columns["ID"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns[selectedToken].CellActivation = Activation.AllowEdit;
            e.Layout.Bands[0].Columns["Status"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["Filename"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["Path"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["FullLog"].CellActivation = Activation.NoEdit; //icon click event takes care of load

            //MST grid
            e.Layout.Bands["Direct_MST"].Override.RowSelectors = DefaultableBoolean.False;
            // The child band key must match the relation name from
            // CreateDirectColumnStyleRecordset. Its selectors and headers are hidden so each
            // transform row shows only its DirectImportChild control.
            e.Layout.Bands["Direct_MST"].Override.RowSelectorNumberStyle = RowSelectorNumberStyle.None;
            e.Layout.Bands["Direct_MST"].ColHeadersVisible = false;
            e.Layout.CaptionVisible = DefaultableBoolean.False;

            e.Layout.Bands["Direct_MST"].Columns["Temp2"].EditorComponent = directImportChildEditor;
            e.Layout.Bands["Direct_MST"].Columns["Temp2"].AllowRowFiltering = DefaultableBoolean.False;

            e.Layout.Bands["Direct_MST"].Columns["ID"].Hidden = true;
            e.Layout.Bands["Direct_MST"].Columns["ID"].Width = 20;
            e.Layout.Bands["Direct_MST"].Columns["ID"].AllowRowFiltering = DefaultableBoolean.False;

            // AutoFree lets each row take the height its content needs.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
        }

        void gridDirectImport_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            HandleElementTooltip(e);
        }

        private void HandleElementTooltip(UIElementEventArgs e)
        {
            // Only cells in the Group or Progress columns get a tooltip. The text is set on the
            // cell as the mouse enters it.
            ISelectableItem selectableItem = e.Element.SelectableItem;
            if (selectableItem is UltraGridCell && IsCellTooltipable(selectableItem as UltraGridCell))
            {
                UltraGridCell uC = (selectableItem as UltraGridCell);
                uC.ToolTipText = GenerateCellTooltip(uC);
            }
        }

        private bool IsCellTooltipable(UltraGridCell cellItem)
        {
            string cellKey = cellItem.Column.Key;

            return (cellKey == "Group" || cellKey == "Progress");
        }

        private string GenerateCellTooltip(UltraGridCell cellItem)
        {
            // Defaults to the cell text, which for Group is the group string. A Progress cell
            // holds a ProcessingFile, so its tooltip becomes PartStatus, or empty before
            // ProgressInfo exists.
            string tooltip = cellItem.Text;

            ProcessingFile pf = cellItem.Value as ProcessingFile;
          
            if (pf != null)
            {
                ProcessingFile proFile = pf;


                tooltip = proFile.ProgressInfo != null
                              ? proFile.ProgressInfo.PartStatus
                              : ""; //if not started yet then avoid the status description
            }

            return tooltip;
        }

        private void gridDirectImport_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Runs for rows of both bands. Cells[0] is the selected checkbox in the parent band
            // and Temp2 in the MST band. Setting it NoEdit overrides the column's AllowEdit, so
            // the checkbox flag is toggled by gridDirectImport_ClickCell rather than by cell
            // editing.
            e.Row.Cells[0].Activation = Activation.NoEdit;
            e.Row.Cells[0].ActiveAppearance = null;
            e.Row.Cells[0].SelectedAppearance.BackColor = Color.LightGray;

            // The Exists checks separate the bands: Group and the ProcessingFile column exist only
            // in the parent band, and Temp2 only in the child band.
            if (e.Row.Cells.Exists("Group"))
            {
                e.Row.Cells["Group"].Appearance.BorderColor = Color.Silver;
            }

            if (e.Row.Cells.Exists(processingfileToken))
            {
                var pf = e.Row.Cells[processingfileToken].Value as ProcessingFile;
                
                // Path is bold when _source_app_lookup has the file's full path as a key.
                e.Row.Cells["Path"].Appearance.FontData.Bold = _source_app_lookup.ContainsKey(pf.FileFullName) ? DefaultableBoolean.True : DefaultableBoolean.False;
            }

            if (e.Row.Cells.Exists("Temp2"))
            {
                DirectImportChild item = e.Row.Cells["Temp2"].Value as DirectImportChild;
                // The first sibling hides ascending, and the last hides descending unless it is at
                // index 0. Example: with three transforms, row 0 hides ascending, row 2 hides
                // descending and row 1 shows both. A single transform hides ascending only.
                item.HideSortAscending = !e.Row.HasPrevSibling();

                if (!e.Row.HasNextSibling() && e.Row.Index != 0) // last layer
                {
                    item.HideSortDescending = true;
                    // Returning here keeps the descending flag from being reset to false just
                    // below.
                    return;
                }
                item.HideSortDescending = false;
            }
        }

        private void gridDirectImport_ClickCell(object sender, ClickCellEventArgs e)
        {
            // Null cells and filter-row cells are ignored.
            if (e.Cell == null)
                return;
            if (e.Cell.IsFilterRowCell)
                return;
           
            // Ctrl-click flips the row's activation before the column-specific handling below.
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                    e.Cell.Row.Activated = !e.Cell.Row.Activated;
            }

            // Maps the grid row back to its DataRow through the bound DataRowView.
            var row = (e.Cell.Row.ListObject as DataRowView).Row;
            if (row == null)
                return;

            // Opens the assign dialog prefilled from the ProcessingFile. Cancel leaves everything
            // unchanged. On OK, both the ProcessingFile and the Group cell are updated and
            // committed, which raises RowChanged.
            if (e.Cell.Column.Key == "Group")
            {
                var processingFile = row[processingfileToken] as ProcessingFile;
                if (processingFile == null)
                    return;

                _assigndialog.ApplicationName = processingFile.FileName;
                _assigndialog.SelectedGroupText = processingFile.SelectedGroupText;
                _assigndialog.SelectedGroupIds = processingFile.SelectedGroupIds;
                if (_assigndialog.ShowDialog() != DialogResult.OK)
                    return;

                processingFile.SelectedGroupText = _assigndialog.SelectedGroupText;
                processingFile.SelectedGroupIds = _assigndialog.SelectedGroupIds;

                row["Group"] = processingFile.SelectedGroupText;
                row.AcceptChanges();
                TableDirect.AcceptChanges();
            }

            if (e.Cell.Column.Key == "FullLog")
            {
                var pf = row[processingfileToken] as ProcessingFile;
                if (pf == null) return;
                DisplayLogView(pf);
            }

            // Flips the stored flag, then selects and activates the row so ToggleCheckSelectedRow
            // acts on it. FireSelectionChanged runs after the flag holds its new value.
            if (e.Cell.Column.Key == selectedToken)
            {
                row[selectedToken] = !(bool)row[selectedToken];
                e.Cell.Row.Selected = true;
                e.Cell.Row.Activated = true;
                gridDirectImport.PerformAction(UltraGridAction.ToggleCheckSelectedRow);
                FireSelectionChanged();
            }
        }

        /// <summary>
        /// Follows the same pairing pattern as InitDirectImport. The child control is built with
        /// true for the editing instance and false for the rendering one. The VM status editor
        /// binds the controls' RequiresInput property instead of the processing file.
        /// </summary>
        private void InitInstallCapture()
        {
            installCaptureChildCtl1 = new InstallCaptureChildCtl(true);
            installCaptureChildCtl2 = new InstallCaptureChildCtl(false);

            Controls.Add(installCaptureChildCtl1);
            Controls.Add(installCaptureChildCtl2);

            installCaptureChildEditor.ContainingControl = this;
            installCaptureChildEditor.EditingControl = installCaptureChildCtl1;
            installCaptureChildEditor.EditingControlPropertyName = "InstallCaptureChild";
            installCaptureChildEditor.Name = "installCaptureChildEditor";

            installCaptureChildEditor.RenderingControl = installCaptureChildCtl2;
            installCaptureChildEditor.RenderingControlPropertyName = "InstallCaptureChild";

            installCaptureProgressCtl1 = new ImportProgressCtl();
            installCaptureProgressCtl2 = new ImportProgressCtl();

            Controls.Add(installCaptureProgressCtl1);
            Controls.Add(installCaptureProgressCtl2);

            installCaptureProgressEditor.ContainingControl = this;
            installCaptureProgressEditor.EditingControl = installCaptureProgressCtl1;
            installCaptureProgressEditor.EditingControlPropertyName = processingfileToken;
            installCaptureProgressEditor.Name = "installCaptureProgressEditor";

            installCaptureProgressEditor.RenderingControl = installCaptureProgressCtl2;
            installCaptureProgressEditor.RenderingControlPropertyName = processingfileToken;

            installCaptureStatusCtl1 = new ImportStatusCtl();
            installCaptureStatusCtl2 = new ImportStatusCtl();

            Controls.Add(installCaptureStatusCtl1);
            Controls.Add(installCaptureStatusCtl2);

            installCaptureStatusEditor.ContainingControl = this;
            installCaptureStatusEditor.EditingControl = installCaptureStatusCtl1;
            installCaptureStatusEditor.EditingControlPropertyName = processingfileToken;
            installCaptureStatusEditor.Name = "installCaptureStatusEditor";

            installCaptureStatusEditor.RenderingControl = installCaptureStatusCtl2;
            installCaptureStatusEditor.RenderingControlPropertyName = processingfileToken;

            installCaptureVMStatusCtl1 = new InstallCaptureVMStatusCtl();
            installCaptureVMStatusCtl2 = new InstallCaptureVMStatusCtl();

            Controls.Add(installCaptureVMStatusCtl1);
            Controls.Add(installCaptureVMStatusCtl2);

            installCaptureVMStatusEditor.ContainingControl = this;
            installCaptureVMStatusEditor.EditingControl = installCaptureVMStatusCtl1;
            installCaptureVMStatusEditor.EditingControlPropertyName = "RequiresInput";
            installCaptureVMStatusEditor.Name = "installCaptureVMStatusEditor";

            installCaptureVMStatusEditor.RenderingControl = installCaptureVMStatusCtl2;
            installCaptureVMStatusEditor.RenderingControlPropertyName = "RequiresInput";

            CreateInstallCaptureColumnStyleRecordset();

            gridInstallCapture.DisplayLayout.Bands[0].Override.HeaderPlacement =
                HeaderPlacement.FixedOnTop;
        }

        /// <summary>
        /// Unlike the Direct table, ID comes first and the selected flag second, and the table adds
        /// Type and VM columns. Any code indexing cells by position must allow for this order.
        /// </summary>
        private void CreateInstallCaptureColumnStyleRecordset()
        {
            //Create the columns used by 'Install Capture' table

            var dtInstallCapture = new DataTable("InstallCapture");
            dtInstallCapture.Columns.Add("ID", typeof(int));
            dtInstallCapture.Columns.Add(selectedToken, typeof(bool));
            dtInstallCapture.Columns.Add("Status", typeof(ProcessingFile));
            dtInstallCapture.Columns.Add("Filename", typeof(string));
            dtInstallCapture.Columns.Add("Path", typeof(string));
            dtInstallCapture.Columns.Add("Type", typeof(string));
            dtInstallCapture.Columns.Add("Progress", typeof(ProcessingFile));
            dtInstallCapture.Columns.Add("Group", typeof(string));

            dtInstallCapture.Columns.Add("FullLog", typeof(Bitmap));
            dtInstallCapture.Columns.Add("VM", typeof(bool));
            dtInstallCapture.Columns.Add(processingfileToken, typeof(ProcessingFile));
            dtInstallCapture.Columns.Add("StatusId", typeof(int));
            // Both tables share this handler, so the button check sees changes in either grid.
            dtInstallCapture.RowChanged += SetImportRemoveButtonsVisibility;
            dtInstallCapture.RowDeleted += SetImportRemoveButtonsVisibility;
            importDataSet.Tables.Add(dtInstallCapture);

            // Its name contains spaces and must be spelled exactly where it is looked up by name.
            var dtInstallCaptureDetail = new DataTable("Install Capture Detail");
            dtInstallCaptureDetail.Columns.Add("InstallCaptureChild", typeof(InstallCaptureChild));
            dtInstallCaptureDetail.Columns.Add("ID", typeof(int));
            importDataSet.Tables.Add(dtInstallCaptureDetail);

            // This relation has the same default constraints as Direct_MST: InstallCapture IDs
            // must be unique, and each detail row must name an existing InstallCapture ID.
            importDataSet.Relations.Add("Install Capture_Detail", TableInstallCapture.Columns["ID"],
                                        importDataSet.Tables["Install Capture Detail"].Columns["ID"]);
        }
    }
}
