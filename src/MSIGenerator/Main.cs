/*
 * Lets the user build a list of folders and turn the selected ones into MSI packages through a
 * GuiTaskBroker. Folders come in four ways: the folder picker, the folder search dialog, a CSV
 * import, or drag and drop. All of them go through AddFile, which can fill in product name,
 * manufacturer and version by running a regex over the folder path. Entries are held in _files,
 * which is bound to grdFiles through _binding_source. btnStart_Click builds the task XML with
 * GenerateTaskConfigXML and starts the broker on the selected entries. OnTaskStatusChanged then
 * updates each row and unlocks the UI once no tasks are running, while RefreshLog shows the log
 * file of the selected row.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Xml;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;
using TaskManager;
using static TaskManager.Tasks.ASMFileSystemToMSITask.Config;

namespace MSIGenerator
{
    public partial class Main : UserControl
    {
        /// <summary>
        /// Passed as two of the broker's constructor arguments in btnStart_Click.
        /// </summary>
        const string AppName = "LanroNia MSI Generator";

        /// <summary>
        /// Backing list for the grid, walked for selection, removal, duplicate checks and status
        /// updates; its position index is what OnTaskStatusChanged passes to ResetItem.
        /// </summary>
        SortableBindingList<ProcessingFile> _files = new SortableBindingList<ProcessingFile>();
        /// <summary>
        /// Wraps _files so that rows added through it reach the grid; its Sort is set by the column
        /// header click handler.
        /// </summary>
        BindingSource _binding_source;
        /// <summary>
        /// Maps a display label to a regex whose named groups Product, Manufacturer and Version
        /// feed AddFile; the "&lt;no mapping&gt;" entry maps to an empty pattern, which AddFile
        /// treats as no parsing.
        /// </summary>
        private Dictionary<string, string> _mappings = new Dictionary<string, string>();
        /// <summary>
        /// Stored unexpanded, so it may hold %LOCALAPPDATA%; it is expanded only when the broker
        /// and the task XML are built.
        /// </summary>
        string _SFTToMSIOutputFolder;
        /// <summary>
        /// Null until the first Start click, and replaced by a new broker on every Start click;
        /// CanClose and Close both accept null.
        /// </summary>
        private GuiTaskBroker _tm;

        /// <summary>
        /// Display and value pair for the mapping combo boxes, which bind to its members by the
        /// names "Display" and "Value", so renaming either property breaks the combos.
        /// </summary>
        private class ComboItem
        {
            string _display;
            string _value;

            public ComboItem(string display, string value)
            {
                _display = display;
                _value = value;
            }
            public string Display
            {
                get { return _display; }
                set { _display = value; }
            }
            public string Value
            {
                get { return _value; }
                set { _value = value; }
            }
        }
        public Main()
        {
            InitializeComponent();
            // Sets LOCALAPPDATA in this process from the shell folder so that
            // ExpandEnvironmentVariables can resolve the %LOCALAPPDATA% held in the default
            // settings.
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            _SFTToMSIOutputFolder = Properties.Settings.Default.Config_GeneratedMSIFolder;
            // On major OS versions below 6, only the exact per-user default paths are swapped for
            // fixed c:\ paths; a custom value is kept, and settings are saved only when one of
            // them changed.
            if (Environment.OSVersion.Version.Major < 6)
            {
                bool bSetDefaults = false;
                if (_SFTToMSIOutputFolder == @"%LOCALAPPDATA%\AppTitude\MSIGenerator")
                {
                    _SFTToMSIOutputFolder = @"c:\LanroNia\MSIGenerator";
                    Properties.Settings.Default.Config_GeneratedMSIFolder = _SFTToMSIOutputFolder;
                    bSetDefaults = true;
                }

                if (Properties.Settings.Default.Config_LogFileLocation == @"%LOCALAPPDATA%\AppTitude\MSIGenerator\Logs")
                {
                    Properties.Settings.Default.Config_LogFileLocation = @"c:\LanroNia\MSIGenerator\Logs";
                    bSetDefaults = true;
                }

                if (bSetDefaults)
                {
                    Properties.Settings.Default.Save();
                }
            }

            // Columns are generated from ProcessingFile once the data source is set, so this has
            // to run before the column loop below.
            _binding_source = new BindingSource();
            _binding_source.DataSource = _files;
            grdFiles.DataSource = _binding_source;


            richLog.Text = "";
            foreach (DataGridViewColumn column in grdFiles.Columns)
            {
                // Programmatic mode stops the grid from sorting itself; header clicks go to
                // grdFiles_ColumnHeaderMouseClick, which sorts through the binding source.
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
                // Only HeaderText gets the suffix; Name stays as it is, and the sort handler
                // builds the sort string from Name.
                if (column.Name == "ProductName" || column.Name == "ProductVersion" || column.Name == "ManufacturerName")
                {
                    column.HeaderText = column.Name + " (Editable)";
                }
            }

            grdFiles.AutoResizeColumns( DataGridViewAutoSizeColumnsMode.ColumnHeader);

            // Patterns are anchored with $ so they match the last path segments; for example,
            // C:\Apps\VendorX\Tool\2.1 under the three-part mapping gives Manufacturer VendorX,
            // Product Tool and Version 2.1.
            _mappings.Add(@"...\Product", @"(?<Product>[^\\/]+)$");
            _mappings.Add(@"<no mapping>", "");
            _mappings.Add(@"...\Manufacture\Product\Version", @"(?<Manufacturer>[^\\/]+)[\\/](?<Product>[^\\/]+)[\\/](?<Version>[^\\/]+)$");
            _mappings.Add(@"...\Manufacture\Product", @"(?<Manufacturer>[^\\/]+)[\\/](?<Product>[^\\/]+)$");
            _mappings.Add(@"...\Product\Version", @"(?<Product>[^\\/]+)[\\/](?<Version>[^\\/]+)$");
        }

        /// <summary>
        /// Builds a ProcessingFile and, when a pattern is given, copies each named group that
        /// matched with a non-empty value; a group the pattern lacks yields an empty Value and is
        /// skipped. A bad pattern (such as free text typed in a combo) throws inside the try and is
        /// ignored, so the entry is still added. Callers do their own duplicate checks.
        /// </summary>
        void AddFile(string path, string mapping)
        {
                ProcessingFile pf = new ProcessingFile(path);
                if (!string.IsNullOrEmpty(mapping))
                {
                    try
                    {
                        Regex r = new Regex(mapping);
                        Match returnMatch = r.Match(path);
                        if (returnMatch.Success)
                        {
                            ProductInfo productInfo = pf.ProductInfo;
                            if (!string.IsNullOrEmpty(returnMatch.Groups["Product"].Value))
                            {
                                productInfo.ProductName = returnMatch.Groups["Product"].Value;
                            }

                            if (!string.IsNullOrEmpty(returnMatch.Groups["Manufacturer"].Value))
                            {
                                productInfo.CompanyName = returnMatch.Groups["Manufacturer"].Value;
                            }

                            if (!string.IsNullOrEmpty(returnMatch.Groups["Version"].Value))
                            {
                                productInfo.ProductVersion = returnMatch.Groups["Version"].Value;
                            }
                        }
                    }

                    catch (Exception)
                    {
                    }
                }
                // Adding through the binding source, not straight to _files, lets the grid pick up
                // the new row.
                _binding_source.Add(pf);
        }


        /// <summary>
        /// Runs on every status report from the broker. countFiles is the position in _files of
        /// each entry whose Filetasks equals status.File, and that row is repainted. When the
        /// broker reports that nothing is running, the controls disabled in btnStart_Click are
        /// restored and Close disposes the broker.
        /// </summary>
        private void OnTaskStatusChanged(GuiTaskBroker.TaskStatus status)
        {
            int countFiles = 0;
            foreach (ProcessingFile pf in _files)
            {
                if (status.File == pf.Filetasks)
                {
                    pf.TaskStatus = status;
                    _binding_source.ResetItem(countFiles);
                }
                countFiles++;
            }

            if (!_tm.TasksRunning())
            {
                btnStart.Enabled = true;
                btnSelectAll.Enabled = true;
                btnInvert.Enabled = true;
                btnRemove.Enabled = true;
                AllowDrop = true;
                btnCancel.Enabled = false;
                grdFiles.ReadOnly = false;
                grdFiles.AllowUserToDeleteRows = true;
                Close();
            }
        }
        /// <summary>
        /// Reading this has a side effect: when it returns true it also disposes the current
        /// broker, and when it returns false it shows a message box.
        /// </summary>
        public bool CanClose
        {
            get
            {
                if (_tm == null || _tm.CanClose())
                {
                    if (_tm != null)
                    {
                        _tm.Dispose();
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(this, "There are tasks running that prevent this form from being closed. Please cancel any pending application import before closing.");
                    return false;
                }
            }
        }
        /// <summary>
        /// Same check as CanClose: it disposes the broker when it may close, and otherwise warns
        /// the user and returns false.
        /// </summary>
        public bool Close()
        {
            if (_tm == null || _tm.CanClose())
            {
                if ( _tm != null )
                {
                    _tm.Dispose();
                }
                return true;
            }
            else
            {
                MessageBox.Show(this, "There are tasks running that prevent this form from being closed. Please cancel any pending application import before closing.");
                return false;
            }
        }
        /// <summary>
        /// The broker is created, configured and subscribed before the selection check, so with
        /// nothing selected _tm still holds a new broker that was never started.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            XmlDocument document = GenerateTaskConfigXML();
            _tm = new GuiTaskBroker(this, AppName, AppName, "","", document.DocumentElement.OuterXml, 3);
            _tm.Configuration.OutputLocation = TaskManager.Config.OutputLocationEnum.COMMON_FOLDER;
            // Expands environment variables and converts backslashes to the platform separator,
            // the same way the task XML does.
            _tm.Configuration.CommonFolder = Environment.ExpandEnvironmentVariables(SFTToMSIOutputFolder).Replace('\\', Path.DirectorySeparatorChar);
            // An empty log location setting gives an empty results directory.
            _tm.ResultsDir = Environment.ExpandEnvironmentVariables(string.IsNullOrEmpty(Properties.Settings.Default.Config_LogFileLocation) ? "" : Properties.Settings.Default.Config_LogFileLocation).Replace('\\', Path.DirectorySeparatorChar);
            _tm.TaskStatusChanged += new GuiTaskBroker.TaskStatusChangedDelegate (OnTaskStatusChanged);

            // Only the Filetasks of selected entries are started, while the XML from
            // GenerateTaskConfigXML lists every entry in _files.
            List<GuiTaskBroker.FileTasks> selected = new List<GuiTaskBroker.FileTasks>();
            foreach (ProcessingFile pf in _files)
            {
                if (pf.Selected)
                {
                    selected.Add(pf.Filetasks);
                }
            }

            if (selected.Count == 0)
            {
                MessageBox.Show(this, "No files selected", "");
                return;
            }

            // Locks editing, selection changes and drops while tasks run; OnTaskStatusChanged
            // unlocks the same set.
            btnStart.Enabled = false;
            btnSelectAll.Enabled = false;
            btnInvert.Enabled = false;
            btnRemove.Enabled = false;
            AllowDrop = false;
            btnCancel.Enabled = true;
            grdFiles.ReadOnly = true;
            grdFiles.AllowUserToDeleteRows = false;

            _tm.Start( selected );
        }

        /// <summary>
        /// Produces TaskConfig/WebToMSITask with the output folder, WIXPath and optional
        /// HeatOptions attributes. It holds one FileCommand per entry, each with file,
        /// WebSourcePath and an empty WebCapturePath, plus a ProductInfo element wrapping the
        /// serialized ProductInfo.
        /// </summary>
        XmlDocument GenerateTaskConfigXML()
        {
            XmlDocument document = new XmlDocument();
            XmlNode taskConfigNode = document.AppendChild(document.CreateElement("TaskConfig"));

            XmlElement msiTaskElement = ((XmlElement)taskConfigNode.AppendChild(document.CreateElement("WebToMSITask")));
            msiTaskElement.Attributes.Append(document.CreateAttribute("SFTToMSIOutputFolder")).InnerText = Environment.ExpandEnvironmentVariables(SFTToMSIOutputFolder).Replace('\\', Path.DirectorySeparatorChar);

            // WIXPath is the directory of the executing assembly, taken from its CodeBase URI.
            string path = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;            // Get the codebase of the assembly
            msiTaskElement.Attributes.Append(document.CreateAttribute("WIXPath")).InnerText = Path.GetDirectoryName(path);

            if ( !string.IsNullOrEmpty (Properties.Settings.Default.Config_HeatOptions))
            {
                msiTaskElement.Attributes.Append(document.CreateAttribute("HeatOptions")).InnerText = Properties.Settings.Default.Config_HeatOptions;
            }

            // On this freshly created element the lookup finds nothing, so a new FileCommands
            // element is appended; RemoveAll then clears its children and attributes.
            XmlNode fileCommandsNode = msiTaskElement.SelectSingleNode("FileCommands");
            if (fileCommandsNode == null)
            {
                fileCommandsNode = document.CreateElement("FileCommands");
                msiTaskElement.AppendChild(fileCommandsNode);
            }
            fileCommandsNode.RemoveAll();

            foreach (ProcessingFile pf in _files)
            {
                XmlElement fileCommand = document.CreateElement("FileCommand");
                fileCommand.SetAttribute("file", pf.Path);
                fileCommand.SetAttribute("WebSourcePath", pf.Path);
                fileCommand.SetAttribute("WebCapturePath", "");

                XmlElement productInfo = document.CreateElement("ProductInfo");

                ProductInfo info = pf.ProductInfo;
                // Entries without product info get fixed placeholder name, version and company.
                if ( info == null)
                {
                        info = new ProductInfo();
                        info.ProductVersion = "1.0.0.0";
                        info.ProductName = "unknown";
                        info.CompanyName = "Unknown Manufacturer";
                }

                // Serializing to a StringWriter writes an XML declaration; reparsing and taking
                // DocumentElement.OuterXml drops it, since InnerXml would reject a declaration
                // inside an element.
                XmlSerializer xMlSerializer = new XmlSerializer(typeof(ProductInfo));
                StringWriter sw = new StringWriter();
                xMlSerializer.Serialize(sw, info);
                XmlDocument newXml = new XmlDocument();
                newXml.LoadXml(sw.ToString());

                productInfo.InnerXml = newXml.DocumentElement.OuterXml;

                fileCommand.AppendChild(productInfo);
                fileCommandsNode.AppendChild(fileCommand);
            }

            return document;
        }
        /// <summary>
        /// Holds the unexpanded folder string; btnConfig_Click writes it together with the saved
        /// setting.
        /// </summary>
        public string SFTToMSIOutputFolder
        {
            get { return _SFTToMSIOutputFolder; }
            set { _SFTToMSIOutputFolder = value; }
        }

        /// <summary>
        /// Hosts FolderToMSIConfig in a Dialog sized to the control plus the dialog's panel1. On OK
        /// it saves the output folder, log folder and heat options to settings; on any other result
        /// nothing changes.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            Dialog dlg = new Dialog();
            dlg.Text = "Configuration";
            FolderToMSIConfig config = new FolderToMSIConfig();
            config.txtGeneratedMSILocation.Text = _SFTToMSIOutputFolder;
            config.txtLogFileFolder.Text = Properties.Settings.Default.Config_LogFileLocation;
            config.txtHeatOptions.Text = Properties.Settings.Default.Config_HeatOptions;
            dlg.ClientSize = new System.Drawing.Size(config.Width, config.Height + dlg.panel1.Height);
            dlg.Controls.Add(config);
            config.Dock = DockStyle.Top;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                SFTToMSIOutputFolder = config.txtGeneratedMSILocation.Text;
                Properties.Settings.Default.Config_GeneratedMSIFolder = SFTToMSIOutputFolder;
                Properties.Settings.Default.Config_LogFileLocation = config.txtLogFileFolder.Text;
                Properties.Settings.Default.Config_HeatOptions = config.txtHeatOptions.Text;
                Properties.Settings.Default.Save();

            }
        }

        /// <summary>
        /// Disables the button at once so that Cancel runs only once; the other controls come back
        /// when OnTaskStatusChanged sees no running tasks.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            btnCancel.Enabled = false;
            _tm.Cancel();
        }

        private void grdFiles_SelectionChanged(object sender, EventArgs e)
        {
            RefreshLog();
        }

        /// <summary>
        /// Selects the first row when none is selected so that RefreshLog has something to show.
        /// </summary>
        private void btnLogRefresh_Click(object sender, EventArgs e)
        {
            if (grdFiles.SelectedRows.Count == 0 && grdFiles.RowCount > 0)
            {
                grdFiles.Rows[0].Selected = true;
            }
            RefreshLog();
        }

        /// <summary>
        /// Shows the log of the first selected row and does nothing when no row is selected. A row
        /// without TaskStatus clears the pane. FileShare.ReadWrite lets the log be read while the
        /// task still has it open, and any read error is shown in the pane instead of being thrown.
        /// </summary>
        void RefreshLog()
        {
            if (grdFiles.SelectedRows.Count > 0)
            {
                string sLog = "";
                try
                {
                    ProcessingFile pf = (ProcessingFile)grdFiles.SelectedRows[0].DataBoundItem;

                    if (pf.TaskStatus != null)
                    {
                        using (FileStream fs = new FileStream(pf.TaskStatus.Value.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (StreamReader sr = new StreamReader(fs))
                            {
                                sLog = sr.ReadToEnd();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    sLog = "Failed to retrieve log due to error:\r\n" + ex.ToString();
                }



                richLog.Text = sLog;
            }
        }

        /// <summary>
        /// Saves the dialog's search settings, picks the regex, then adds every found item whose
        /// path is not already listed, comparing without regard to case.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Dialog dlg = new Dialog();
            dlg.Text = "Search for folders";
            SearchForFolders config = new SearchForFolders();
            config.txtPath.Text = Properties.Settings.Default.Search_Path;
            config.txtPattern.Text = Properties.Settings.Default.Search_Pattern;
            config.chkRecurse.Checked = Properties.Settings.Default.Search_Recurse;

            List< ComboItem > items = new List < ComboItem >();
            foreach ( KeyValuePair< string,string > pair in _mappings)
            {
                items.Add(new ComboItem(pair.Key, pair.Value));
            }
            config.cboPathDetails.DataSource = items;
            config.cboPathDetails.DisplayMember = "Display";
            config.cboPathDetails.ValueMember = "Value";
            // Setting Text selects the list entry whose display text matches; text that matches no
            // entry leaves SelectedIndex at -1.
            config.cboPathDetails.Text = Properties.Settings.Default.Search_DetailsMapping;

            dlg.ClientSize = new System.Drawing.Size(config.Width, config.Height + dlg.panel1.Height);
            dlg.Controls.Add(config);
            config.Dock = DockStyle.Top;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Properties.Settings.Default.Search_Path = config.txtPath.Text;
                Properties.Settings.Default.Search_Pattern = config.txtPattern.Text;
                Properties.Settings.Default.Search_Recurse = config.chkRecurse.Checked;
                Properties.Settings.Default.Search_DetailsMapping = config.cboPathDetails.Text;
                Properties.Settings.Default.Save();

                string mapping = "";
                // With no list entry selected, the typed text is used as the regex itself;
                // otherwise the selected entry's pattern is used.
                if (config.cboPathDetails.SelectedIndex == -1)
                {
                    mapping = config.cboPathDetails.Text;
                }
                else
                {
                    mapping = (string)config.cboPathDetails.SelectedValue;
                }


                IEnumerable<FileSystemInfo> files = config.FindFiles(this);
                foreach (FileSystemInfo fi in files )
                {
                    bool bAdd = true;
                    foreach (ProcessingFile pf in _files)
                    {
                        if (string.Compare(pf.Path, fi.FullName, true) == 0)
                        {
                            bAdd = false;
                            break;
                        }
                    }
                    if (bAdd)
                    {
                        AddFile(fi.FullName, mapping);
                    }
                }
                grdFiles.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            }

        }

        /// <summary>
        /// Entering any cell selects its whole row, which raises SelectionChanged and refreshes the
        /// log pane.
        /// </summary>
        private void grdFiles_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            grdFiles.Rows[e.RowIndex].Selected = true;
        }

        /// <summary>
        /// Remembers the selected rows by path, sorts ascending by the clicked column's Name and
        /// reselects the same paths afterwards. Every click sorts ascending; there is no toggle.
        /// Two selected rows with the same path would make Add throw.
        /// </summary>
        private void grdFiles_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            Dictionary<string, string> selectedItemsDictionary = new Dictionary<string, string>();
            DataGridViewSelectedRowCollection selectedItems = this.grdFiles.SelectedRows;
            foreach (DataGridViewRow row in selectedItems)
            {
                selectedItemsDictionary.Add(((ProcessingFile)(row.DataBoundItem)).Path, null);
            }

            
            _binding_source.Sort = this.grdFiles.Columns[e.ColumnIndex].Name.Replace (" (*)",  "") + " ASC";

            bool bDoneScroll = true;
            foreach (DataGridViewRow row in this.grdFiles.Rows)
            {
                row.Selected = selectedItemsDictionary.ContainsKey(((ProcessingFile)(row.DataBoundItem)).Path);
                // Only the first reselected row is handled: when it is inside the visible range,
                // it is scrolled to the top.
                if (bDoneScroll && row.Selected )
                {
                    if (row.Index >= this.grdFiles.FirstDisplayedScrollingRowIndex &&
                        row.Index < this.grdFiles.FirstDisplayedScrollingRowIndex + this.grdFiles.DisplayedRowCount(false))
                    {
                        this.grdFiles.FirstDisplayedScrollingRowIndex = row.Index;
                    }
                    bDoneScroll = false;
                }
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ProcessingFile pf in _files)
            {
                pf.Selected = true;
            }
        }

        /// <summary>
        /// Handler of the Invert button; it flips the Selected flag of every entry.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            foreach (ProcessingFile pf in _files)
            {
                pf.Selected = !pf.Selected;
            }

        }

        /// <summary>
        /// The index advances only when nothing is removed, because RemoveAt shifts the next entry
        /// into the current slot; for [A selected, B selected, C], A and then B are removed at
        /// index 0, and C is kept.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            int iNo = 0;
            while (iNo < _files.Count)
            {
                if ( _files[iNo].Selected)
                {
                    _files.RemoveAt(iNo);
                }
                else
                {
                    iNo++;
                }
            }
        }

        /// <summary>
        /// Adds one picked folder unless it is already listed. The saved mapping label is looked up
        /// in _mappings, and a label that is not a key is used as a regex as is. Columns are
        /// resized even when the dialog is cancelled.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = false;
            fbd.Description = "Select a folder from which to generate an msi.";
            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                string selectedPath = fbd.SelectedPath;
                bool bAdd = true;
                foreach (ProcessingFile pf in _files)
                {
                    if (string.Compare(pf.Path, selectedPath, true) == 0)
                    {
                        bAdd = false;
                        break;
                    }
                }

                string mapping;
                if ( !_mappings.TryGetValue (Properties.Settings.Default.Search_DetailsMapping, out mapping ))
                {
                    mapping = Properties.Settings.Default.Search_DetailsMapping;
                }

                if (bAdd)
                {
                    AddFile(selectedPath, mapping);
                }
            }
            grdFiles.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
        }

        /// <summary>
        /// Only dropped paths that exist as directories and are not already listed are added, so
        /// dropped files are skipped; each goes through the saved search mapping.
        /// </summary>
        private void Main_DragDrop(object sender, DragEventArgs e)
        {

            // Handle FileDrop data.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Assign the file names to a string array, in 
                // case the user has selected multiple files.
                String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
                foreach (String file in files)
                {
                    bool bAdd = true;
                    foreach (ProcessingFile pf in _files)
                    {
                        if (string.Compare(pf.Path, file, true) == 0)
                        {
                            bAdd = false;
                            break;
                        }
                    }

                    if (bAdd && Directory.Exists(file))
                    {
                        this.AddFile(file);
                    }
                }
                grdFiles.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            }
        }

        /// <summary>
        /// Resolves the saved search mapping the same way btnSelect_Click does: a known label
        /// becomes its pattern, and anything else is used directly as a regex.
        /// </summary>
        private void AddFile(string path)
        {
            string mapping;
            if (!_mappings.TryGetValue(Properties.Settings.Default.Search_DetailsMapping, out mapping))
            {
                mapping = Properties.Settings.Default.Search_DetailsMapping;
            }
            AddFile( path, mapping );
        }


        /// <summary>
        /// Offers Copy only for file drops; while tasks run AllowDrop is false, so no drop arrives
        /// at all.
        /// </summary>
        private void Main_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }    
        }

        /// <summary>
        /// Imports a comma-separated list whose first field is a directory. A row whose first field
        /// is exactly "Directory" is skipped as a header, and missing directories are collected and
        /// listed in a dialog afterwards. With a non-empty mapping selected, the path regex fills
        /// the details; otherwise the next fields give name, version and company. No duplicate
        /// check is made, and rows added before an error stay in the list.
        /// </summary>
        private void btnImportList_Click(object sender, EventArgs e)
        {
            Dialog dlg = new Dialog();
            dlg.Text = "Import List";
            ImportList instance = new ImportList();
            instance.txtPath.Text = Properties.Settings.Default.ImportList_Path;

            List<ComboItem> items = new List<ComboItem>();
            foreach (KeyValuePair<string, string> pair in _mappings)
            {
                items.Add(new ComboItem(pair.Key, pair.Value));
            }
            instance.cboPathDetails.DataSource = items;
            instance.cboPathDetails.DisplayMember = "Display";
            instance.cboPathDetails.ValueMember = "Value";
            instance.cboPathDetails.Text = Properties.Settings.Default.ImportList_DetailsMapping;

            dlg.ClientSize = new System.Drawing.Size(instance.Width, instance.Height + dlg.panel1.Height);
            dlg.Controls.Add(instance);
            instance.Dock = DockStyle.Top;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Properties.Settings.Default.ImportList_Path = instance.txtPath.Text;
                Properties.Settings.Default.ImportList_DetailsMapping = instance.cboPathDetails.Text;
                Properties.Settings.Default.Save();
                try
                {
                    Microsoft.VisualBasic.FileIO.TextFieldParser textFields = new Microsoft.VisualBasic.FileIO.TextFieldParser(instance.txtPath.Text);
                    textFields.SetDelimiters( new string[] { ","});
                    List<string> notFound = new List<string>();
                    while (!textFields.EndOfData)
                    {
                        string[] thisDir = textFields.ReadFields();
                        string directory = string.Empty;
                        if ( thisDir != null && thisDir.Length > 0)
                        {
                            directory = thisDir [0];
                            if (directory != "Directory" ) // Assume this is the header row.
                            {

                                if (!Directory.Exists(directory))
                                {
                                    notFound.Add(directory);
                                }
                                else if (instance.cboPathDetails.SelectedIndex != -1 &&
                                    !string.IsNullOrEmpty((string)instance.cboPathDetails.SelectedValue))
                                {
                                    AddFile(directory, (string)instance.cboPathDetails.SelectedValue);
                                }
                                else
                                {
                                    ProcessingFile pf = new ProcessingFile(directory);
                                    int iNo = 0;
                                    // Each pre-increment moves to the next field; for
                                    // "D:\App,Tool,2.0" the length is 3, so the name is Tool, the
                                    // version is 2.0 and the company stays unset.
                                    if (thisDir.Length > ++iNo)
                                    {
                                        pf.ProductInfo.ProductName = thisDir[iNo].ToString();
                                    }
                                    if (thisDir.Length > ++iNo)
                                    {
                                        pf.ProductInfo.ProductVersion = thisDir[iNo].ToString();
                                    }
                                    if (thisDir.Length > ++iNo)
                                    {
                                        pf.ProductInfo.CompanyName = thisDir[iNo].ToString();
                                    }
                                    _binding_source.Add(pf);
                                }
                            }
                        }
                    }
                    if (notFound.Count > 0)
                    {
                        Errors errorDlg = new Errors();
                        errorDlg.label1.Text = "These directories could not be found";
                        foreach (string err in notFound)
                        {
                            errorDlg.richTextBox1.Text += err + Environment.NewLine;
                        }
                        Dialog errorView = new Dialog();
                        errorView.ClientSize = new System.Drawing.Size(errorDlg.Width, errorDlg.Height + errorView.panel1.Height);
                        errorView.Controls.Add(errorDlg);
                        errorDlg.Dock = DockStyle.Top;
                        // With Cancel disabled, the error list can only be closed through the
                        // remaining button.
                        errorView.btnCancel.Enabled = false;
                        errorView.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Failed to import directory list due to error:\r\n" + ex.Message, "Failed to import list");
                }
            }
        }

        private void Main_Load(object sender, EventArgs e)
        {
            LicenseCheck check = new LicenseCheck();
            check.txtPath.Text = Properties.Settings.Default.LicensePath;
            string licCode = Properties.Settings.Default.LicensePath;
        }
    }
}
