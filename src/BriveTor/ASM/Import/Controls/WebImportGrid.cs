/*
 * Keeps a queue of web applications and web package files in an Infragistics UltraGrid that is
 * bound to one DataTable inside _importRecords. Each row stores the same ProcessingFile in its
 * Status, Progress and ProcessingFile columns, so the embedded editor controls draw it and the
 * lookups return it. Rows arrive through the AddRow overloads and LoadData, and all of them end in
 * AddWebCaptureRow or AddWebPackageRow; those rebind the grid and raise ItemAdded. Cell clicks
 * open the group, edit or log views, and the Selected boolean column is the checkbox state that
 * the count, selection and delete members read and write. OnTaskStatusChanged finds a row's
 * ProcessingFile by name and updates its tasks, progress and status image from broker status.
 * InitializeLayout reads widths from the editor controls that the Load handler creates, so rows
 * should only be bound after Load has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Import.Controls.EditorControls;
using BriveTor.ASM.Profiles;
using Path = System.IO.Path;


namespace BriveTor.ASM.Import.Controls
{
    /// <summary>
    /// A user control that owns both the grid and its bound DataSet. It exposes checkbox-style
    /// marking through ISelection and ICheckable and reports task progress per queued item.
    /// </summary>
    public class WebImportGrid : UserControl, ISelection, ICheckable
    {
        #region Column Style Strings
        /// <summary>
        /// The key of the only table in _importRecords. Every member looks the table up by this
        /// name, so it must match the name given in CreateColumnStyleRecordset.
        /// </summary>
        private const string WEB_APPLICATION_TABLE = "WebApplications";
        #endregion

        #region Event Handler Section
        /// <summary>
        /// One log window is reused for every row. When the user closes it, the handler routes
        /// through HideLogData so that CurrentLogRow is cleared as well.
        /// </summary>
        private readonly LogViewForm logViewForm;
        /// <summary>
        /// Backing delegate invoked with no arguments after AddWebPackageRow or AddWebCaptureRow
        /// has added and bound a row.
        /// </summary>
        private event ItemAddedHandler _itemAdded;

        public event ItemAddedHandler ItemAdded
        {
            add { _itemAdded += value; }
            remove { _itemAdded -= value; }
        }

        /// <summary>
        /// Raised from gridWebImport_DragDrop, but only when the dropped data carries a file list
        /// and a handler is attached. The handler receives the raw DragEventArgs and decides what
        /// to add.
        /// </summary>
        private event ItemDroppedHandler _itemDroppe;

        public event ItemDroppedHandler ItemDropped
        {
            add { _itemDroppe += value; }
            remove { _itemDroppe -= value; }
        }

        /// <summary>
        /// Raised at the end of every ClickCell call, whichever column or row was clicked. It
        /// receives the grid as sender and the ClickCellEventArgs.
        /// </summary>
        private event EventHandler _rowChanged;

        public event EventHandler RowChanged
        {
            add { _rowChanged += value; }
            remove { _rowChanged -= value; }
        }

        #endregion

        #region Editor Controls
        /// <summary>
        /// Each pair supplies the editing control (first) and the rendering control (second) for
        /// one UltraControlContainerEditor. All six stay null until WebImportGrid_Load creates
        /// them.
        /// </summary>
        private DirectImportGroupCtl groupCtl1;
        private DirectImportGroupCtl groupCtl2;
        private ImportProgressCtl importProgressCtl1;
        private ImportProgressCtl importProgressCtl2;
        private ImportStatusCtl importStatusCtl1;
        private ImportStatusCtl importStatusCtl2;
        #endregion

        #region Indiviual ProcessFile Data
        /// <summary>
        /// The data source the grid binds to. It holds a single table with one row per queued item,
        /// and that table is added in the constructor.
        /// </summary>
        private readonly DataSet _importRecords = new DataSet();
        #endregion Indiviual ProcessFile Data

        #region Construction and Initialsation
        public WebImportGrid()
        {
            // InitializeComponent must run first because the grid field it creates is used on the
            // next lines.
            InitializeComponent();
            // Replaces the OutlookGroupBy view style set in InitializeComponent, so the band is
            // shown as plain vertical rows.
            gridWebImport.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;

            // Boolean edits are committed as soon as the cell changes; see CellChange.
            gridWebImport.CellChange += CellChange;

            logViewForm = new LogViewForm();
            logViewForm.OnFormClosingByUser += (o, e) => HideLogData();

            // Builds the table last. Every counting, adding and selecting member indexes into it
            // and would fail before this call.
            CreateColumnStyleRecordset();
        }

        /// <summary>
        /// This is to ensure that our grid does contain Selected as its column for checkbox columns.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CellChange(object sender, CellEventArgs e)
        {
            var cell = e.Cell;
            // Only boolean columns are handled, which in practice means Selected. Parsing the cell
            // text and writing Value at once pushes a checkbox click into the DataRow immediately,
            // instead of when the cell leaves edit mode. Convert.ToBoolean accepts "True" or
            // "False" in any case.
            if (e.Cell.Column.DataType == Type.GetType("System.Boolean"))
            {
                cell.Value = (Convert.ToBoolean(cell.Text));
            }
        }

        #endregion Construction and Initialsation

        /// <summary>
        /// Backing field for MSIDisplay. It is read only while the layout and rows are being
        /// initialised, so set it before rows are bound for it to affect column visibility and
        /// captions.
        /// </summary>
        bool msiDisplay;

        #region Global Data
        /// <summary>
        /// When true, the Edit and URL columns are hidden and the ApplicationName and SourceFolder
        /// headers are renamed to Filename and Path.
        /// </summary>
        public bool MSIDisplay
        {
            get { return msiDisplay; }
            set { msiDisplay = value; }
        }

        /// <summary>
        /// The ProcessingFile whose log is currently shown in logViewForm, or null while the window
        /// is hidden. ShowLogData compares against it to decide between switching and hiding.
        /// </summary>
        private ProcessingFile CurrentLogRow { get; set; }
        #endregion Global Data

        #region Properties & Methods
        /// <summary>
        /// Gets the number of items in the queue.
        /// </summary>
        /// <value>The number of items in the queue.</value>
        public int Count
        {
            get
            {
                // Counts every row, checked or not.
                return _importRecords.Tables[WEB_APPLICATION_TABLE].Rows.Count;
            }
        }

        /// <summary>
        /// Returns the number of Selected Items.
        /// </summary>
        /// <value>The number of selected items in the queue.</value>
        public int SelectedCount
        {
            get
            {
                // Only rows whose Selected cell holds true are counted. Both row-adding methods
                // start a row at true, so a fresh queue of three rows gives 3.
                var count = 0;
                foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
                {
                    if ((bool)row["Selected"])
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// SourceFolder holds the lowercased full file name for package rows and the web
        /// application's source data for capture rows.
        /// </summary>
        public bool IsFileAdded(string fullName) { return IsAdded("SourceFolder", fullName); }

        /// <summary>
        /// Rows whose URL cell is DBNull are skipped inside IsAdded, so package rows never match
        /// here.
        /// </summary>
        public bool IsURLAdded(string URL) { return IsAdded("URL", URL); }
        
        private bool IsAdded(string columnName, string data)
        {
            // Stops at the first match. The result only tells whether a match exists, not how many
            // there are.
            var added = false;
            foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
            {
                // Comparison is invariant-culture and case-insensitive, so "C:\Sites\Shop" matches
                // "c:\sites\shop". The DBNull check keeps the string cast from throwing on empty
                // cells.
                if (row[columnName] != DBNull.Value && ((string)row[columnName]).Equals(data, StringComparison.InvariantCultureIgnoreCase))
                {
                    added = true;
                    break;
                }
            }
            return added;
        }

        /// <summary>
        /// Returns the set of selected Processing Files.
        /// </summary>
        /// <value>List Of Selected Processing Files</value>
        internal List<ProcessingFile> SelectedItems
        {
            get
            {
                // Items are returned in table order. Each entry is the ProcessingFile stored in
                // the hidden column, not a copy.
                var selectedItems = new List<ProcessingFile>();
                foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
                {
                    if ((bool)row["Selected"])
                        selectedItems.Add((ProcessingFile)row["ProcessingFile"]);
                }
                return selectedItems;
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns></returns>
        internal ProcessingFile GetItem(string identifier)
        {
            foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
            {
                // The hidden ProcessingFile column is the lookup source. Its object is the same
                // one held in the Status and Progress columns.
                ProcessingFile file = (ProcessingFile) row["ProcessingFile"];
                // A row's identifier is its web application name, or its FileFullName when that
                // name is null or empty. Package rows therefore match on their lowercased full
                // path.
                string fileIdentifier = string.IsNullOrEmpty(file.WebAppData.name) 
                    ? file.FileFullName : file.WebAppData.name;

                // The match is ordinal and case-sensitive. The first row whose identifier matches
                // is returned, and null means no row matched.
                if (fileIdentifier == identifier)
                    return file;
            }
            return null;
        }

        /// <summary>
        /// Returns the set of selected Processing Files.
        /// </summary>
        /// <value>List Of Selected Processing Files with URLs</value>
        internal List<ProcessingFile> SelectedUrls
        {
            get
            {
                var selectedItems = new List<ProcessingFile>();
                foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
                {
                    // A row must be checked and have a non-empty URL. A DBNull URL becomes an
                    // empty string through ToString, so package rows are left out.
                    if ((bool)row["Selected"] && row["URL"].ToString().Length > 0)
                        selectedItems.Add((ProcessingFile)row["ProcessingFile"]);
                }
                return selectedItems;
            }
        }

        /// <summary>
        /// Deletes the selected items.
        /// </summary>
        public void DeleteSelectedItems()
        {
            // Removes only rows whose Selected cell is true.
            DeleteItems(false);
        }

        /// <summary>
        /// Deletes all the items in the grid.
        /// </summary>
        public void DeleteAllItems()
        {
            // Removes every row whatever its checkbox state.
            DeleteItems(true);
        }

        /// <summary>
        /// Clears the import queue.
        /// </summary>
        private void DeleteItems(bool deleteAll)
        {
            gridWebImport.SuspendLayout();

            // Rows are collected first and removed afterwards, because removing from Rows while
            // enumerating it would throw InvalidOperationException.
            var itemsToRemove = new List<DataRow>();
            //Collect the rows to Remove
            foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
            {
                // With deleteAll true the Selected value is still cast, so every row must hold a
                // boolean there.
                if ((bool)row["Selected"] || deleteAll)
                    itemsToRemove.Add(row);
            }

            //Remove them
            foreach (DataRow row in itemsToRemove)
            {
                // Rows.Remove takes the row out of the table immediately rather than marking it
                // Deleted, so Count drops at once.
                _importRecords.Tables[WEB_APPLICATION_TABLE].Rows.Remove(row);
            }

            //reseat the ID Numbers to be sequnetial in the grid, 
            //otherwisse there can be a gap shown
            for (var loop = 0; loop < _importRecords.Tables[WEB_APPLICATION_TABLE].Rows.Count; loop++)
            {
                // Renumbers from 1. For example, with IDs 1, 2, 3, 4 and row 2 removed, the
                // remaining rows become 1, 2, 3, so the next added row again gets Count + 1 = 4.
                _importRecords.Tables[WEB_APPLICATION_TABLE].Rows[loop]["ID"] = loop + 1;
            }

            //Remember to refresh the grid containing our data so that it reflects the new Datatable.
            gridWebImport.ResumeLayout();
            // The grid is refreshed so it reflects the shortened table.
            gridWebImport.Refresh();

            // Hide the log window.
            this.HideLogData();
        }

        /// <summary>
        /// Adds a new item to be processed.
        /// </summary>
        /// <param name="data"></param>
        internal int AddRow(ProcessingFile.WebApplicationData data)
        {
            // Create
            ProcessingFile processingFile = new ProcessingFile(3, data) { SelectedGroupText = "None Selected" };
            // New rows start with colour mode None. CheckSelected matches on this value, so rows
            // that have not received status yet can be picked out by passing None.
            processingFile.ProgressInfo.ColourMode = ProgressColourModes.None;

            // Each AddRow overload attaches this handler before the row is added.
            processingFile.OnTasksProcessed += file_OnTasksProcessed;

            //Add to grid queue
            return AddWebCaptureRow(processingFile);
        }

        /// <summary>
        /// Adds a new item to be processed.
        /// </summary>
        /// <param name="data"></param>
        internal int AddRow(ProcessingFile data)
        {
            // Link events
            data.OnTasksProcessed += new ProcessingFile.TasksProcessedHandler(file_OnTasksProcessed);

            //Add to grid queue
            return AddWebCaptureRow(data);
        }

        /// <summary>
        /// Adds the file to the grid.
        /// </summary>
        /// <param name="f"></param>
        internal int AddRow(FileInfoEx f)
        {
            // Create
            ProcessingFile processingFile = new ProcessingFile(3, f.File.Name.ToLower());
            // Package rows also start in colour mode None, like web application rows.
            processingFile.ProgressInfo.ColourMode = ProgressColourModes.None;

            // A group text is filled in only when the file has no group name. AddWebPackageRow in
            // turn shows "None Selected" for any empty group text.
            if (string.IsNullOrEmpty(f.GroupName)) processingFile.SelectedGroupText = "None Selected";
            // The lowercased full path is what IsFileAdded compares against and what GetItem falls
            // back to when the item has no web application name.
            processingFile.FileFullName = f.File.FullName.ToLower();
            processingFile.ProductInfo = null;
            // The ProcessingFile is flagged as selected, and the grid row is separately checked
            // when AddWebPackageRow sets the Selected column to true.
            processingFile.Selected = true;
            processingFile.IsInstallCapture = false;

            processingFile.OnTasksProcessed += file_OnTasksProcessed;

            //Add to grid queue
            return AddWebPackageRow(processingFile);
        }

        /// <summary>
        /// Attached to OnTasksProcessed of every ProcessingFile added through the AddRow overloads.
        /// </summary>
        void file_OnTasksProcessed(object sender, ProcessingFileEventArgs args)
        {
        }

        /// <summary>
        /// Adds the Web Package row to the grid.
        /// </summary>
        /// <param name="file">The ProcessingFile data.</param>
        internal int AddWebPackageRow(ProcessingFile file)
        {
            //Keep the data we already have
            gridWebImport.SuspendLayout();

            DataTable dtImportRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
            DataRow nRow = dtImportRecords.NewRow();
            // Column indices follow the order in CreateColumnStyleRecordset: 0 ID, 1 Selected, 2
            // Status, 3 Edit, 4 ApplicationName, 5 URL, 6 SourceFolder, 7 Progress, 8 Group, 9
            // FullLog, 10 ProcessingFile, 11 StatusId. With three rows already present, the new ID
            // is 4.
            nRow[0] = dtImportRecords.Rows.Count + 1;
            nRow[1] = true;
            // The same ProcessingFile object goes into Status, Progress and ProcessingFile.
            // Updating its ProgressInfo in OnTaskStatusChanged is therefore visible in both editor
            // columns after a refresh.
            nRow[2] = file;
            // No edit image is set for package rows, so their Edit cell stays blank.
            nRow[3] = null;
            // A package row shows its file name as the application name and leaves URL empty.
            nRow[4] = file.FileName;
            nRow[5] = null;
            nRow[6] = file.FileFullName;
            nRow[7] = file;
            // An empty or null group text is shown as "None Selected", so the Group cell never
            // starts blank.
            nRow[8] = string.IsNullOrEmpty(file.SelectedGroupText) ? "None Selected" : file.SelectedGroupText;
            nRow[9] = Images.document_info_16;
            nRow[10] = file;
            nRow[11] = 0;
            dtImportRecords.Rows.Add(nRow);

            // Accepting changes marks both the row and the table as unchanged.
            nRow.AcceptChanges();
            dtImportRecords.AcceptChanges();

            // The grid is rebound on every add so it picks up the new row. Layout initialisation
            // reads the editor control widths, which exist only after the Load handler has run.
            gridWebImport.SetDataBinding(_importRecords, WEB_APPLICATION_TABLE);
            // The grid's visibility follows whether the bound grid has any rows.
            gridWebImport.Visible = gridWebImport.Rows.Count > 0;

            //Refresh the grid so that it displays the data that is available in the data table
            gridWebImport.Refresh();

            gridWebImport.ResumeLayout();
            // ItemAdded is raised only after layout resumes, so handlers see the grid already
            // showing the new row.
            if (_itemAdded != null) _itemAdded();
            
            // The returned count equals the new row's ID.
            return dtImportRecords.Rows.Count;
        }

        /// <summary>
        /// Adds the Web Capture row to the grid.
        /// </summary>
        /// <param name="data">The ProcessingFile data.</param>
        internal int AddWebCaptureRow(ProcessingFile data)
        {
            //Keep the data we already have
            gridWebImport.SuspendLayout();

            DataTable dtImportRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
            DataRow nRow = dtImportRecords.NewRow();

            nRow[0] = dtImportRecords.Rows.Count + 1;
            nRow[1] = true;
            nRow[2] = data;
            // Capture rows get an edit image. Clicking that cell in ClickCell opens the web
            // application editor.
            nRow[3] = Images.edit;
            nRow[4] = data.WebAppData.name;
            // The URL and source data come from the WebApplicationData. The source data fills
            // SourceFolder, which IsFileAdded compares against.
            nRow[5] = data.WebAppData.url;
            nRow[6] = data.WebAppData.sourceData;
            nRow[7] = data;
            // The same "None Selected" fallback as for package rows.
            nRow[8] = string.IsNullOrEmpty(data.SelectedGroupText) ? "None Selected" : data.SelectedGroupText;
            nRow[9] = Images.document_info_16;
            nRow[10] = data;
            // StatusId starts at 0 here, as in AddWebPackageRow.
            nRow[11] = 0;
            dtImportRecords.Rows.Add(nRow);

            nRow.AcceptChanges();
            dtImportRecords.AcceptChanges();

            // The same rebind, visibility, refresh and ItemAdded sequence as in AddWebPackageRow.
            gridWebImport.SetDataBinding(_importRecords, WEB_APPLICATION_TABLE);
            gridWebImport.Visible = gridWebImport.Rows.Count > 0;

            //Refresh the grid so that it displays the data that is available in the data table
            gridWebImport.Refresh();

            gridWebImport.ResumeLayout();
            if (_itemAdded != null) _itemAdded();

            return dtImportRecords.Rows.Count;
        }
        #endregion Properties & Methods

        #region Private Methods
        /// <summary>
        /// Creates the recordset for the application import grid.
        /// </summary>
        private void CreateColumnStyleRecordset()
        {
            // The column order defined here fixes the numeric indices used by both add methods, so
            // adding or reordering columns means updating those index assignments too.
            DataTable dtRecords = new DataTable(WEB_APPLICATION_TABLE);
            dtRecords.Columns.Add("ID", typeof(int));
            dtRecords.Columns.Add("Selected", typeof(bool));
            // Status, Progress and ProcessingFile are all typed ProcessingFile so each can hold
            // the same object. Status and Progress are drawn by container editors, while
            // ProcessingFile is hidden.
            dtRecords.Columns.Add("Status", typeof(ProcessingFile));
            // Edit and FullLog hold bitmaps shown as clickable icons.
            dtRecords.Columns.Add("Edit", typeof(System.Drawing.Bitmap));
            dtRecords.Columns.Add("ApplicationName", typeof(string));
            dtRecords.Columns.Add("URL", typeof(string));
            dtRecords.Columns.Add("SourceFolder", typeof(string));
            dtRecords.Columns.Add("Progress", typeof(ProcessingFile));
            dtRecords.Columns.Add("Group", typeof(string));
            dtRecords.Columns.Add("FullLog", typeof(System.Drawing.Bitmap));
            dtRecords.Columns.Add("ProcessingFile", typeof(ProcessingFile));
            // Both add methods set StatusId to 0, and the layout hides it.
            dtRecords.Columns.Add("StatusId", typeof(int));

            // After this the table is reachable through WEB_APPLICATION_TABLE.
            _importRecords.Tables.Add(dtRecords);
        }
        #endregion Private Methods

        #region Grid Events
        private void gridWebImport_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Columns are resized to fill the grid width, within each column's minimum and maximum
            // set below.
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            UltraGridBase ugb = (UltraGridBase)sender;
            // Pointer entry is hooked so that Group and Progress tooltips are computed fresh each
            // time the pointer enters a cell.
            ugb.MouseEnterElement += new UIElementEventHandler(gridWebImport_MouseEnterElement);

            e.Layout.Override.RowSelectors = DefaultableBoolean.Default;
            // Row selectors number rows by their position in the list, while the ID column itself
            // is hidden below.
            e.Layout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.ListIndex;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.UseAlphaLevel;
            e.Layout.Bands[0].Override.CellSpacing = 0;

            // The selector width matches the 35-pixel width given to the hidden ID column.
            e.Layout.Bands[0].Override.RowSelectorWidth = 35;

            // ID Column
            e.Layout.Bands[0].Columns["ID"].MinWidth = 35;
            e.Layout.Bands[0].Columns["ID"].MaxWidth = 35;
            e.Layout.Bands[0].Columns["ID"].CellAppearance.BackColor = Color.LightGray;
            // ID stays in the table for renumbering and selection events but is not shown.
            e.Layout.Bands[0].Columns["ID"].Hidden = true;
            e.Layout.Bands[0].Columns["ID"].CellActivation = Activation.NoEdit;

            // Check Group
            e.Layout.Bands[0].Columns["Selected"].MinWidth = 19;
            e.Layout.Bands[0].Columns["Selected"].MaxWidth = 25;
            e.Layout.Bands[0].Columns["Selected"].Header.Caption = "";
            // Selected is left editable so the checkbox toggles. CellChange then writes the new
            // value straight into the row.
            e.Layout.Bands[0].Columns["Selected"].CellActivation = Activation.AllowEdit;

            // Status Group
            e.Layout.Bands[0].Columns["Status"].MinWidth = 35;
            e.Layout.Bands[0].Columns["Status"].MaxWidth = 35;
            e.Layout.Bands[0].Columns["Status"].CellAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["Status"].CellActivation = Activation.NoEdit;
            // The status column displays its ProcessingFile through the status container editor.
            e.Layout.Bands[0].Columns["Status"].EditorComponent = importStatusEditor;
            // The cell values are ProcessingFile objects, so sorting uses SrtComparer instead of
            // the default comparison.
            e.Layout.Bands[0].Columns["Status"].SortComparer = new SrtComparer();

            // In MSI display the Edit icon column is hidden, since editing a web application does
            // not apply there.
            if (msiDisplay)
            {
                //No Edit Column
                e.Layout.Bands[0].Columns["Edit"].Hidden = true;
            }
            else
            {
                // Edit Group
                e.Layout.Bands[0].Columns["Edit"].MinWidth = 25;
                e.Layout.Bands[0].Columns["Edit"].MaxWidth = 25;
                // Filtering is turned off for columns that only hold images or dialogs.
                e.Layout.Bands[0].Columns["Edit"].AllowRowFiltering = DefaultableBoolean.False;
                e.Layout.Bands[0].Columns["Edit"].CellActivation = Activation.NoEdit;
            }
            // Application Name Group
            e.Layout.Bands[0].Columns["ApplicationName"].MinWidth = 100;
            e.Layout.Bands[0].Columns["ApplicationName"].MaxWidth = 200;
            // ApplicationName starts at its maximum width of 200 pixels.
            e.Layout.Bands[0].Columns["ApplicationName"].Width = 200;
            e.Layout.Bands[0].Columns["ApplicationName"].CellActivation = Activation.NoEdit;

            // URL
            if (msiDisplay)
            {
                // Set column to hide on isDownload
                e.Layout.Bands[0].Columns["URL"].Hidden = true;
            }
            else
            {
                // Otherwise keep the width and remove hidden attribute
                e.Layout.Bands[0].Columns["URL"].MinWidth = 200;
                e.Layout.Bands[0].Columns["URL"].MaxWidth = 1000;
                e.Layout.Bands[0].Columns["URL"].CellActivation = Activation.NoEdit;
            }

            // Source Folder
            e.Layout.Bands[0].Columns["SourceFolder"].MinWidth = 200;
            e.Layout.Bands[0].Columns["SourceFolder"].MaxWidth = 1000;
            e.Layout.Bands[0].Columns["SourceFolder"].CellActivation = Activation.NoEdit;

            //Progress Group
            e.Layout.Bands[0].Columns["Progress"].MinWidth = this.importProgressCtl1.Width;
            e.Layout.Bands[0].Columns["Progress"].MaxWidth = this.importProgressCtl1.Width;
            e.Layout.Bands[0].Columns["Progress"].EditorComponent = importProgressEditor;
            e.Layout.Bands[0].Columns["Progress"].SortComparer = new SrtComparer();

            // Group Column (this is the one that has the dropdown box embedded inside it)
            e.Layout.Bands[0].Columns["Group"].MinWidth = this.groupCtl1.Width;
            e.Layout.Bands[0].Columns["Group"].MaxWidth = this.groupCtl1.Width;
            e.Layout.Bands[0].Columns["Group"].EditorComponent = groupEditor;
            e.Layout.Bands[0].Columns["Group"].Layout.BorderStyle = UIElementBorderStyle.Solid;
            e.Layout.Bands[0].Columns["Group"].Layout.BorderStyleCaption = UIElementBorderStyle.Solid;
            e.Layout.Bands[0].Columns["Group"].AllowRowFiltering = DefaultableBoolean.False;

            // Log Group
            e.Layout.Bands[0].Columns["FullLog"].MinWidth = 35;
            e.Layout.Bands[0].Columns["FullLog"].MaxWidth = 35;
            e.Layout.Bands[0].Columns["FullLog"].CellAppearance.ImageHAlign = HAlign.Center;
            // The header reads "Log". Clicking the icon toggles the log window for that row.
            e.Layout.Bands[0].Columns["FullLog"].Header.Caption = "Log";
            e.Layout.Bands[0].Columns["FullLog"].AllowRowFiltering = DefaultableBoolean.False;
            e.Layout.Bands[0].Columns["FullLog"].CellActivation = Activation.NoEdit;

            // Hidden Columns
            e.Layout.Bands[0].Columns["ProcessingFile"].Hidden = true;
            e.Layout.Bands[0].Columns["StatusId"].Hidden = true;
        }

        void gridWebImport_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            // Tooltip text is set on the cell just before the grid would show it.
            HandleElementTooltip(e);
        }

        #region Tooltip code
        private void HandleElementTooltip(UIElementEventArgs e)
        {
            // SelectableItem may be null or a non-cell element. The type check below filters both
            // out.
            ISelectableItem item = e.Element.SelectableItem;
            if (item is UltraGridCell && IsCellTooltipable(item as UltraGridCell))
            {
                UltraGridCell cellItem = item as UltraGridCell;
                cellItem.ToolTipText = GenerateCellTooltip(cellItem);
            }
        }

        private bool IsCellTooltipable(UltraGridCell cellItem)
        {
            string key = cellItem.Column.Key;
            // Only Group and Progress cells receive computed tooltips; other cells keep their
            // default.
            if (key == "Group" || key == "Progress") return true;
            return false;
        }

        private string GenerateCellTooltip(UltraGridCell cellItem)
        {
            // Group cells hold a string, so their tooltip is the cell text, for example the group
            // name or "None Selected".
            var tooltipText = cellItem.Text;
            if (cellItem.Value is ProcessingFile)
            {
                var app = (ProcessingFile)cellItem.Value;
                // Progress cells hold a ProcessingFile, so their tooltip is its PartStatus text.
                // It is an empty string when ProgressInfo is null.
                tooltipText = (app.ProgressInfo != null
                    ? app.ProgressInfo.PartStatus
                    : "");
            }
            return tooltipText;
        }
        #endregion

        private void gridWebImport_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Cell 0 is ID, which stays read-only and keeps a grey selected background.
            e.Row.Cells[0].Activation = Activation.NoEdit;
            e.Row.Cells[0].ActiveAppearance = null;
            e.Row.Cells[0].SelectedAppearance.BackColor = Color.LightGray;

            if (e.Row.Cells.Exists("Group"))
            {
                // Each row gets a silver border on its Group cell.
                e.Row.Cells["Group"].Appearance.BorderColor = Color.Silver;
            }

            if (e.Row.Cells.Exists("ApplicationName") && msiDisplay)
            {
                // Header captions belong to the column, so setting them per row writes the same
                // caption each time.
                e.Row.Cells["ApplicationName"].Column.Header.Caption = "Filename";
            }

            if (e.Row.Cells.Exists("SourceFolder") && msiDisplay)
            {
                e.Row.Cells["SourceFolder"].Column.Header.Caption = "Path";
            }
        }

        /// <summary>
        /// Runs after construction, once the control is loading. It creates the editor controls and
        /// finishes wiring the grid.
        /// </summary>
        private void WebImportGrid_Load(object sender, EventArgs e)
        {
            try
            {
                this.groupCtl1 = new BriveTor.ASM.Import.Controls.EditorControls.DirectImportGroupCtl();
                this.groupCtl2 = new BriveTor.ASM.Import.Controls.EditorControls.DirectImportGroupCtl();
                // The controls are added to this control's collection so the container editors can
                // host them.
                this.Controls.Add(this.groupCtl1);
                this.Controls.Add(this.groupCtl2);

                this.importProgressCtl1 = new ImportProgressCtl();
                this.importProgressCtl2 = new ImportProgressCtl();
                this.Controls.Add(this.importProgressCtl1);
                this.Controls.Add(this.importProgressCtl2);

                this.importStatusCtl1 = new ImportStatusCtl();
                this.importStatusCtl2 = new ImportStatusCtl();
                this.Controls.Add(this.importStatusCtl1);
                this.Controls.Add(this.importStatusCtl2);

                // groupCtl1 is used while a Group cell is being edited and groupCtl2 when it is
                // only drawn. Both bind the cell value to their Group property.
                groupEditor.ContainingControl = this;
                groupEditor.EditingControl = this.groupCtl1;
                groupEditor.EditingControlPropertyName = "Group";
                groupEditor.Name = "groupEditor";
                groupEditor.RenderingControl = this.groupCtl2;
                groupEditor.RenderingControlPropertyName = "Group";
                //
                // importProgressEditor
                //
                importProgressEditor.ContainingControl = this;
                // Both progress controls take the cell's ProcessingFile through their
                // ProcessingFile property, which is why the Progress column stores the whole
                // object.
                importProgressEditor.EditingControl = this.importProgressCtl1;
                importProgressEditor.EditingControlPropertyName = "ProcessingFile";
                importProgressEditor.Name = "importProgressEditor";
                importProgressEditor.RenderingControl = this.importProgressCtl2;
                importProgressEditor.RenderingControlPropertyName = "ProcessingFile";
                //
                // importStatusEditor
                //
                importStatusEditor.ContainingControl = this;
                // The status controls bind the same way as the progress controls.
                importStatusEditor.EditingControl = this.importStatusCtl1;
                importStatusEditor.EditingControlPropertyName = "ProcessingFile";
                importStatusEditor.Name = "importStatusEditor";
                importStatusEditor.RenderingControl = this.importStatusCtl2;
                importStatusEditor.RenderingControlPropertyName = "ProcessingFile";


                // Column headers appear once for each island of rows rather than above every row.
                gridWebImport.DisplayLayout.Bands[0].Override.HeaderPlacement = HeaderPlacement.OncePerGroupedRowIsland;

                // The header checkbox is always shown, centred, and kept in step with all rows of
                // the band. For the Selected column this makes it a check-all or uncheck-all
                // control.
                gridWebImport.DisplayLayout.Override.HeaderCheckBoxVisibility = HeaderCheckBoxVisibility.Always;
                gridWebImport.DisplayLayout.Override.HeaderCheckBoxAlignment = HeaderCheckBoxAlignment.Center;
                gridWebImport.DisplayLayout.Override.HeaderCheckBoxSynchronization = HeaderCheckBoxSynchronization.Band;
                // Double-click editing is wired here rather than in InitializeComponent.
                gridWebImport.DoubleClickRow += new DoubleClickRowEventHandler(gridWebImport_DoubleClickRow);
                // collapsed by default.
                this.mainSplitter.Panel2Collapsed = true;
                this.mainSplitter.Panel2.Hide();
            }
            catch (Exception)
            {
            }
        }

        private void gridWebImport_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // This disabled double-clicking Source column.
            if (e.Row.Index < 0 || !e.Row.Cells.Exists("ProcessingFile"))
            {
                return;
            }
            // The same object is stored in Status and Progress, so updating it here updates what
            // those columns draw.
            var item = (ProcessingFile)e.Row.Cells["ProcessingFile"].Value;
            // Items without a web application name are not opened for editing.
            if (item.WebAppData.name == null) return;

            var selectWebAppDialog = new SelectWebApp();
            // The dialog starts from the item's current web application data. Nothing changes
            // unless it returns OK.
            selectWebAppDialog.Initialize(item.WebAppData);

            if (DialogResult.OK == selectWebAppDialog.ShowDialog(this))
            {
                gridWebImport.SuspendLayout();
                // The new data replaces the item's data, and the name, URL and source data are
                // copied into the visible cells. The three object cells are reassigned with the
                // same item so they repaint.
                item.WebAppData = selectWebAppDialog.WebApplication;
                e.Row.Cells["Status"].Value = item;
                e.Row.Cells["ApplicationName"].Value = selectWebAppDialog.WebApplication.name;
                e.Row.Cells["URL"].Value = selectWebAppDialog.WebApplication.url;
                e.Row.Cells["SourceFolder"].Value = selectWebAppDialog.WebApplication.sourceData;
                e.Row.Cells["Progress"].Value = item;
                e.Row.Cells["ProcessingFile"].Value = item;
                gridWebImport.ResumeLayout();
                gridWebImport.Refresh();
            }
        }

        private void gridWebImport_DragEnter(object sender, DragEventArgs e)
        {
            // Check if the Data format is a file. If so, allow the Copy action
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void gridWebImport_DragDrop(object sender, DragEventArgs e)
        {
            // Without a file list or a subscribed handler, the drop is ignored.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop)
                && _itemDroppe != null)
            {
                // Raise the event
                this._itemDroppe(this, e);
            }
        }

        /// <summary>
        /// Bulk import of the selected ASP folders
        /// </summary>
        /// <param name="filePaths">Paths to be added</param>
        public void LoadData(string[] filePaths)
        {
            // Each path is handled on its own, so a path repeated within filePaths is skipped the
            // second time because the first copy is already in the table.
            foreach (var filePath in filePaths)
            {
                var isNewRow = true;
                foreach (DataRow row in _importRecords.Tables[WEB_APPLICATION_TABLE].Rows)
                {
                    var file = (ProcessingFile) row["ProcessingFile"];
                    // Duplicate detection compares the path to each item's sourceData with an
                    // exact, case-sensitive match. This differs from IsFileAdded, which ignores
                    // case.
                    if (filePath == file.WebAppData.sourceData)
                    {
                        // Don't create a new row
                        isNewRow = false;
                        break;
                    }
                }
                // Paths that are not existing directories are skipped without any report.
                if (isNewRow && Directory.Exists(filePath))
                {
                    // The name is the last path segment. "C:\Web\Shop" gives "Shop", while
                    // "C:\Web\Shop\" gives an empty name, and GetItem then falls back to
                    // FileFullName for that row.
                    var webAppData = new ProcessingFile.WebApplicationData
                    {
                        sourceData = filePath,
                        name = Path.GetFileName(filePath)
                    };
                    AddRow(webAppData);   
                }
                   
            }
        }

        private void gridWebImport_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // The grid's highlight is copied into every top-level row's checkbox. Selecting one
            // row with a click therefore checks it and unchecks all others.
            foreach (var row in gridWebImport.Rows)
            {
                row.Cells["Selected"].Value = row.Selected;
            }
        }

        private void gridWebImport_ClickCell(object sender, ClickCellEventArgs e)
        {
            // Clicks on special rows, which have a negative index, skip the column handling but
            // still raise RowChanged and SelectionChanged.
            if (e.Cell != null && e.Cell.Row.Index > -1)
            {
                if (e.Cell.Column.Key == "Group" || e.Cell.Column.Key == "Selected" || e.Cell.Column.Key == "FullLog" || e.Cell.Column.Key == "Edit")
                {
                    var dtImportRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
                    // The DataRow is taken from the grid row's list object, so the right row is
                    // found even when the grid is sorted or filtered.
                    var row = ((DataRowView)e.Cell.Row.ListObject).Row;

                    var file = (ProcessingFile)row["ProcessingFile"];
                    if (e.Cell.Column.Key == "Group")
                    {
                        // The dialog title falls back to the file path only when the name is null;
                        // an empty name is passed through as it is.
                        var name = file.WebAppData.name ?? file.FileFullName;
                        var dialog = new AssignGroupDialog
                        {
                            ApplicationName = name,
                            SelectedGroupText = file.SelectedGroupText,
                            SelectedGroupIds = file.SelectedGroupIds
                        };
                        // Currently it only really shows the Group Assignment Editor for one group. 
                        // Any groups that may have been selected before will be lost
                        // if you select another set of groups
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // On OK, the group text and IDs are stored on the ProcessingFile and
                            // the Group cell shows the new text. The row is then accepted and the
                            // grid rebound. Cancelling leaves everything unchanged.
                            file.SelectedGroupText = dialog.SelectedGroupText;
                            file.SelectedGroupIds = dialog.SelectedGroupIds;
                            row["ProcessingFile"] = file;
                            row["Group"] = dialog.SelectedGroupText;
                            row.AcceptChanges();
                            gridWebImport.DataBind();
                        }
                    }
                    else if (e.Cell.Column.Key == "FullLog")
                    {
                        // The application name cell supplies the log window title. Clicking the
                        // same row's log icon again hides the window.
                        ShowLogData(file, e.Cell.Row.Cells["ApplicationName"].Value.ToString());
                    }
                    else if (e.Cell.Column.Key == "Edit")
                    {
                        // Editing opens for any row, including package rows, whose Edit cell has
                        // no image.
                        var selectWebAppDialog = new SelectWebApp();
                        selectWebAppDialog.Initialize(file.WebAppData);
                        if (DialogResult.OK == selectWebAppDialog.ShowDialog(this))
                        {
                            this.SuspendLayout();
                            // The same update as the double-click path, but written to the DataRow
                            // rather than to grid cells. The suspend and resume calls apply to
                            // this control rather than to the grid.
                            file.WebAppData = selectWebAppDialog.WebApplication;
                            row["Status"] = file;
                            row["ApplicationName"] = selectWebAppDialog.WebApplication.name;
                            row["URL"] = selectWebAppDialog.WebApplication.url;
                            row["SourceFolder"] = selectWebAppDialog.WebApplication.sourceData;
                            row["Progress"] = file;
                            row["ProcessingFile"] = file;
                            this.ResumeLayout();
                            this.Refresh();
                        }
                    }
                }
            }
            // Raised for every click, including clicks on the Selected checkbox, which otherwise
            // falls through without handling.
            if (_rowChanged != null) _rowChanged(sender, e);
            FireSelectionChanged();
        }

        /// <summary>
        /// Hide the current log file.
        /// </summary>
        void HideLogData()
        {
            // Clearing CurrentLogRow means the next ShowLogData call for any row opens the window
            // again instead of toggling it off.
            CurrentLogRow = null;
            this.logViewForm.Hide();
        }

        /// <summary>
        /// Show the log file window.
        /// </summary>
        void ShowLogData(ProcessingFile file, string appName)
        {
            // Acts as a toggle. Clicking row A shows A's log, clicking A again hides it, and
            // clicking B while A is shown switches to B. A null file only hides.
            if (file != null && file != CurrentLogRow)
            {
                CurrentLogRow = file;
                // The log text is loaded before the window is shown, so the window never opens
                // with stale content.
                SetLogData(file.LogFileFullName);
                this.logViewForm.Show();
                logViewForm.Text = appName;
                logViewForm.BringToFront();
            }
            else
            {
                HideLogData();
            }
        }

        // Used for setting a loog file to have a current reference point
        // (if you're looking at a log, you're probably gting a progress
        // update, so you want to update the log)
        private string _currentLogFile;

        /// <summary>
        /// Sets the log data.
        /// </summary>
        private void SetLogData(string logFilePath)
        {
            _currentLogFile = logFilePath;
            // A missing file shows an empty log rather than an error.
            if (File.Exists(_currentLogFile))
            {
                // FileShare.ReadWrite allows the log to be read while a running task still has it
                // open for writing.
                var streamLog = new FileStream(_currentLogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                var reader = new StreamReader(streamLog);
                // The whole file is read at once. Each reload replaces the text instead of
                // appending to it.
                this.logViewForm.LogText = reader.ReadToEnd();
                streamLog.Close();
                reader.Close();
            }
            else
            {
                this.logViewForm.LogText = "";
            }
        }

        /// <summary>
        /// Used for when the log is still updating.
        /// </summary>
        public void RefreshLogData()
        {
            // The log is reloaded from the last path passed to SetLogData, and only while the
            // splitter's lower panel is expanded.
            if (!this.mainSplitter.Panel2Collapsed)
            {
                SetLogData(_currentLogFile);
            }
        }
        #endregion

        #region Brokered Events

        /// <summary>
        /// Called when [task status changed].
        /// </summary>
        /// <param name="status">The task manager's task status.</param>
        public void OnTaskStatusChanged(TaskManager.GuiTaskBroker.TaskStatus status)
        {
            // The status is matched to a row by the broker file's name through GetItem. A status
            // for a file that is not in the queue is ignored.
            ProcessingFile file = GetItem(status.File.FileName);
            if (file == null) return;

            // The two status lines are joined with " : ". The branches below overwrite this
            // PartStatus for cancelled, completed and failed states.
            file.ProgressInfo.PartStatus = status.StatusLineOne + " : " + status.StatusLineTwo;
            file.LogFileFullName = status.LogFile;

            // The task list is updated first, so the GetTasksProcessedCount calls in the branches
            // below already include this status.
            UpdateProcessingFileTasks(file, status.Name, status.Status, status.StatusLineOne + " : " + status.StatusLineTwo,
                status.HasWarnings, status.TaskGui);

            switch (status.Status)
            {
                // A cancelled task is recorded with file status FAILED and the error colour, so
                // CheckSelected with Error picks up cancelled items too.
                case TaskManager.TaskStatus.CANCELLED:
                    file.StatusImage = Images.stop;
                    file.ProgressInfo.ColourMode = ProgressColourModes.Error;
                    file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
                    file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
                    file.ProgressInfo.PartBeingDone = false;
                    file.ProgressInfo.PartStatus = Resources.ImportFormTaskLoadingCancelled;
                    file.Status = TaskManager.TaskStatus.FAILED;
                    break;
                case TaskManager.TaskStatus.COMPLETE:
                    // A completed task with warnings shows the warning image and colour; otherwise
                    // it shows success.
                    if (status.HasWarnings)
                    {
                        file.StatusImage = Images.warning;
                        file.ProgressInfo.ColourMode = ProgressColourModes.Warning;
                    }
                    else
                    {
                        file.StatusImage = Images.check2;
                        file.ProgressInfo.ColourMode = ProgressColourModes.Success;
                    }
                    file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
                    file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
                    file.ProgressInfo.PartBeingDone = false;
                    file.ProgressInfo.PartStatus = Resources.Loading_Completed_Successfully;
                    file.Status = TaskManager.TaskStatus.COMPLETE;
                    break;
                case TaskManager.TaskStatus.FAILED:
                    file.ProgressInfo.ColourMode = ProgressColourModes.Error;
                    file.ProgressInfo.StatusMode = ProgressStatusModes.Complete;
                    file.ProgressInfo.PartStatus = Resources.ImportFormTaksLoadingFailed;
                    file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
                    file.ProgressInfo.PartBeingDone = false;
                    file.StatusImage = Images.extraction_failed_16x16_32;
                    file.Status = TaskManager.TaskStatus.FAILED;
                    break;
                // While running, progress switches to increment mode, and the processed count is
                // refreshed on every status update.
                case TaskManager.TaskStatus.RUNNING:
                    file.StatusImage = Images.importing_16x16_32;
                    file.ProgressInfo.PartBeingDone = true;
                    file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
                    file.ProgressInfo.StatusMode = ProgressStatusModes.Increment;
                    break;
                // NONE leaves the file as it is, apart from the PartStatus and log path set above.
                case TaskManager.TaskStatus.NONE:
                    break;
            }

            // This will overwrite a file that was set to Complete.
            if (status.HasWarnings && status.Status != TaskManager.TaskStatus.FAILED)
            {
                file.StatusImage = Images.warning;
                file.ProgressInfo.ColourMode = ProgressColourModes.Warning;
                file.ProgressInfo.PartsDone = file.Tasks.GetTasksProcessedCount();
                file.ProgressInfo.PartStatus = status.StatusLineOne + " : " + status.StatusLineTwo;
            }
            // A repaint lets the status and progress editors draw the changed ProcessingFile.
            this.Refresh();

            // Handle refresh of logging if it's up
            RefreshLogData();
        }

        /// <summary>
        /// Updates the file tasks.
        /// </summary>
        /// <param name="file">Processing File to update.</param>
        /// <param name="taskName">Task name.</param>
        /// <param name="taskStatus">Task Status.</param>
        /// <param name="taskDescription">The task description.</param>
        /// <param name="hasWarning">Has task got warnings.</param>
        /// <param name="taskGui">The Task's GUI.</param>
        private void UpdateProcessingFileTasks(ProcessingFile file, string taskName, TaskManager.TaskStatus taskStatus, string taskDescription,
            bool hasWarning, TaskManager.ISupportTaskGui taskGui)
        {
            // Nothing is recorded when the file has no task collection.
            if (file.Tasks != null)
            {
                // A FileTask is built from the status. Both Contains and the matching loop rely on
                // FileTask's own equality to find an existing entry.
                var fileTask = new FileTask(taskName)
                {
                    Description = taskDescription,
                    HasWarning = hasWarning,
                    Status = taskStatus,
                    TaskGui = taskGui
                };

                // Check if task is in collection (for files that have already been scanned, it won't be there).
                // If item is in collection, update that collections item.
                // Otherwise, add new task.
                if (!file.Tasks.Contains(fileTask))
                {
                    // Hook events
                    fileTask.OnTaskCancelled += file.task_OnTaskCancelled;
                    // New tasks are hooked to the file's cancel and change handlers and to a
                    // repaint of this grid before they are added.
                    fileTask.OnTaskChanged += file.task_OnTaskChanged;
                    //Hook event for the display of status
                    fileTask.OnTaskChanged += currentTask_OnTaskChanged;
                    // Add
                    file.Tasks.Add(fileTask);
                }
                else
                {
                    // Assume we've matched a task that already has the UI properties setup
                    foreach (var task in file.Tasks)
                    {
                        // The first equal task takes over the new values through CopyFrom, so
                        // handlers already attached to it stay in place.
                        if (task.Equals(fileTask))
                        {
                            task.CopyFrom(fileTask);
                            break;
                        }
                    }
                }
            }            
        }

        private void currentTask_OnTaskChanged(object sender, EventArgs e)
        {
            // Any task change repaints the whole control.
            this.Refresh();
        }
        #endregion Brokered Events

        #region Restort Data

        /// <summary>
        /// Saves the restart data.
        /// </summary>
        /// <param name="filePath">Path to save restart data</param>
        /// <returns></returns>
        internal bool SaveRestartData(string filePath)
        {
            var restartData = new RestartData();
            // Save runs only after the restart file was created, and the return value reports
            // whether creation succeeded.
            if (restartData.CreateRestartFile(filePath))
            {
                restartData.Save();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restores the restart data.
        /// </summary>
        /// <param name="filePath">The restart data file to retrieve.</param>
        /// <returns>Whether or not restore was successful.</returns>
        internal bool RestoreRestartData(string filePath)
        {
            // The queue is emptied before reading. SelectAll on the empty table then only
            // refreshes and raises SelectionChanged.
            DeleteAllItems();
            SelectAll();

            this.SuspendLayout();
            // The result of ReadRestartDetails is passed straight back to the caller.
            bool isOk = ReadRestartDetails(filePath);
            this.ResumeLayout();
            this.Refresh();

            return isOk;
        }

        /// <summary>
        /// Reads the restart details.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        public bool ReadRestartDetails(string filename)
        {
            // The file's content is read through RestartData and wrapped in a reader. No rows are
            // added here, and the method returns true whenever ReadRestartFile does not throw.
            var restartData = new RestartData();

            // Read in the restart data file
            var reader = new StringReader(restartData.ReadRestartFile(filename));

            // currently have no restart data to pull from; only webapps can be done at once
            reader.Close();

            return true;
        }

        #endregion Restart Data

        #region Selection Features

        /// <summary>
        /// Selects all the rows in the grid.
        /// </summary>
        public void SelectAll()
        {
            // Marks the checkboxes in the DataTable directly, then repaints and reports the
            // selection.
            DataTable dtIncomingRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
            foreach (DataRow row in dtIncomingRecords.Rows)
            {
                row["Selected"] = true;
            }
            this.Refresh();
            FireSelectionChanged();
        }

        /// <summary>
        /// Deselects all rows in the grid.
        /// </summary>
        public void DeselectAll()
        {
            // The active row is cleared before unchecking, so no row stays highlighted as active.
            gridWebImport.ActiveRow = null;
            DataTable dtIncomingRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
            foreach (DataRow row in dtIncomingRecords.Rows)
            {
                row["Selected"] = false;
            }
            this.Refresh();
            FireSelectionChanged();
        }

        /// <summary>
        /// Inverts the selection.
        /// </summary>
        public void InvertSelection()
        {
            DataTable dtIncomingRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
            foreach (DataRow row in dtIncomingRecords.Rows)
            {
                // Each row's checkbox is flipped: checked rows become unchecked and unchecked rows
                // become checked.
                row["Selected"] = !(bool)row["Selected"];
            }
            this.Refresh();
            FireSelectionChanged();
        }

        /// <summary>
        /// Marks the selection.
        /// </summary>
        public void MarkSelection()
        {
            // The rows come from the grid's selected cells, with duplicates removed. A row with
            // three selected cells is therefore set once. ToList fixes the set before any value
            // changes.
            foreach (var r in gridWebImport.Selected.Cells.OfType<UltraGridCell>().
                Select(c => c.Row).Distinct().ToList())
            {
                ((DataRowView)(r.ListObject)).Row["Selected"] = true;
            }
            FireSelectionChanged();
        }

        /// <summary>
        /// Unmarks the selection.
        /// </summary>
        public void UnmarkSelection()
        {
            // The same row set as MarkSelection, but the checkboxes are cleared.
            foreach (var r in gridWebImport.Selected.Cells.OfType<UltraGridCell>().
                Select(c => c.Row).Distinct().ToList())
            {
                ((DataRowView)(r.ListObject)).Row["Selected"] = false;
            }
            FireSelectionChanged();
        }

        /// <summary>
        /// Inverts marked Group.
        /// </summary>
        /// <param name="fullSwitch">if set to <c>true</c> [full switch].</param>
        public void InvertMarked(bool fullSwitch)
        {
            // Each distinct row that has a selected cell has its checkbox flipped.
            foreach (UltraGridRow r in gridWebImport.Selected.Cells.OfType<UltraGridCell>().
                Select(c => c.Row).Distinct().ToList())
            {
                ((DataRowView)(r.ListObject)).Row["Selected"] = !(bool)((DataRowView)(r.ListObject)).Row["Selected"];
            }
            FireSelectionChanged();
        }

        public void DeleteMarked()
        {
        }

        /// <summary>
        /// Fires the selection changed.
        /// </summary>
        private void FireSelectionChanged()
        {
            // Collects the IDs of rows that both contain a selected cell and are checked. With
            // selected cells in rows 2 and 5 and only row 5 checked, subscribers get [5].
            List<int> selectedIds = new List<int>();
            foreach (var r in gridWebImport.Selected.Cells.OfType<UltraGridCell>().
                Select(c => c.Row).Distinct().ToList())
            {
                if ((bool)r.Cells["Selected"].Value)
                {
                    selectedIds.Add((int)((DataRowView)(r.ListObject)).Row["ID"]);
                }
            }
            // Raised even when the array is empty, so listeners can react to a cleared selection.
            if (selectionChanged != null) selectionChanged(selectedIds.ToArray());
        }
        #endregion Selection Features

        #region ISelection Members
        /// <summary>
        /// Backing delegate for SelectionChanged. It receives the IDs built by
        /// FireSelectionChanged.
        /// </summary>
        private event SelectionChangedHandler selectionChanged;
        /// <summary>
        /// Occurs when the selection has changed.
        /// </summary>
        public event SelectionChangedHandler SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }
        #endregion

        #region ICheckable Members

        /// <summary>
        /// Checks the applications with check marks.
        /// </summary>
        /// <param name="select">The listing why the applications were checked.</param>
        internal void CheckSelected(List<ProgressColourModes> select)
        {
            // DeselectAll clears every mark and raises SelectionChanged before the new marks are
            // applied.
            DeselectAll();

            // Go through our data and mark the correct ones as selected.
            // Grid doesn't seem to update until you exit from it.
            DataTable dtIncomingRecords = _importRecords.Tables[WEB_APPLICATION_TABLE];
            foreach (DataRow row in dtIncomingRecords.Rows)
            {
                // A row is checked when its item's colour mode is in the list. For example,
                // passing Error and Warning checks failed, cancelled and warning rows, while
                // Success and None rows stay unchecked.
                if (select.Contains(((ProcessingFile)row["ProcessingFile"]).ProgressInfo.ColourMode))
                {
                    row["Selected"] = true;
                }
                else
                {
                    row["Selected"] = false;
                }
            }
            // Only a repaint follows. Unlike SelectAll, no SelectionChanged is raised for the new
            // marks.
            this.Refresh();
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The three container editors are created with this container, so disposing it disposes
        /// them as well.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer mainSplitter;
        private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor importProgressEditor;
        private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor importStatusEditor;
        private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor groupEditor;
        /// <summary>
        /// The grid sits in the splitter's upper panel. The lower panel is collapsed by the Load
        /// handler.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid gridWebImport;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes child controls, including the grid, the splitter and the
            // editor controls added in the Load handler.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.gridWebImport = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mainSplitter = new System.Windows.Forms.SplitContainer();
            this.importProgressEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.importStatusEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.groupEditor = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridWebImport)).BeginInit();
            this.mainSplitter.Panel1.SuspendLayout();
            this.mainSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.importProgressEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.importStatusEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // gridWebImport
            // 
            this.gridWebImport.AllowDrop = true;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridWebImport.DisplayLayout.Appearance = appearance1;
            this.gridWebImport.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridWebImport.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridWebImport.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridWebImport.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridWebImport.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridWebImport.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridWebImport.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridWebImport.DisplayLayout.MaxColScrollRegions = 1;
            this.gridWebImport.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridWebImport.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridWebImport.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridWebImport.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridWebImport.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridWebImport.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridWebImport.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridWebImport.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridWebImport.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridWebImport.DisplayLayout.Override.CellPadding = 0;
            this.gridWebImport.DisplayLayout.Override.DefaultRowHeight = 18;
            this.gridWebImport.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DropDownList;
            this.gridWebImport.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridWebImport.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.gridWebImport.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridWebImport.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            appearance10.TextVAlignAsString = "Middle";
            this.gridWebImport.DisplayLayout.Override.RowAppearance = appearance10;
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridWebImport.DisplayLayout.Override.RowSelectorAppearance = appearance11;
            this.gridWebImport.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridWebImport.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridWebImport.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridWebImport.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridWebImport.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridWebImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridWebImport.Location = new System.Drawing.Point(0, 0);
            this.gridWebImport.Name = "gridWebImport";
            this.gridWebImport.Size = new System.Drawing.Size(1129, 420);
            this.gridWebImport.TabIndex = 51;
            this.gridWebImport.Text = "ultraGrid1";
            this.gridWebImport.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridWebImport_InitializeLayout);
            this.gridWebImport.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridWebImport_InitializeRow);
            this.gridWebImport.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.gridWebImport_AfterSelectChange);
            this.gridWebImport.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.gridWebImport_ClickCell);
            this.gridWebImport.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridWebImport_DragDrop);
            this.gridWebImport.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridWebImport_DragEnter);
            // 
            // mainSplitter
            // 
            this.mainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitter.Location = new System.Drawing.Point(0, 0);
            this.mainSplitter.Name = "mainSplitter";
            this.mainSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitter.Panel1
            // 
            this.mainSplitter.Panel1.Controls.Add(this.gridWebImport);
            this.mainSplitter.Size = new System.Drawing.Size(1129, 573);
            this.mainSplitter.SplitterDistance = 420;
            this.mainSplitter.TabIndex = 53;
            // 
            // importProgressEditor
            // 
            this.importProgressEditor.ContainingControl = this;
            this.importProgressEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.importProgressEditor.Name = "importProgressEditor";
            // 
            // importStatusEditor
            // 
            this.importStatusEditor.ContainingControl = this;
            this.importStatusEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.importStatusEditor.Name = "importStatusEditor";
            // 
            // groupEditor
            // 
            this.groupEditor.ContainingControl = this;
            this.groupEditor.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.groupEditor.Name = "groupEditor";
            // 
            // WebImportGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainSplitter);
            this.Name = "WebImportGrid";
            this.Size = new System.Drawing.Size(1129, 573);
            this.Load += new System.EventHandler(this.WebImportGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridWebImport)).EndInit();
            this.mainSplitter.Panel1.ResumeLayout(false);
            this.mainSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.importProgressEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.importStatusEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupEditor)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
