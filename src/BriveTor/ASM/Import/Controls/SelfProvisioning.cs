/*
 * Shows self-provisioning packages in a grid backed by a two-table DataSet: a Packages row per
 * package and an Install Capture Detail row holding its InstallCaptureChild, joined on Id.
 * Packages come from chosen files, from published appcapture.desc manifests found by Load
 * Published or Load Results, or from the list saved under the user's application data folder,
 * which Load reads and most changes rewrite. _file_rows pairs each Packages row with its
 * SelfProvPackage for every handler. Status refreshes run on a BackgroundWorker behind a wait
 * dialog, and counts of auto-click profile values drive the tri-state Use Auto Click box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BriveTor.ASM.Profiles;
using System.IO;
using BriveTor.ASM.Common;
using Infragistics.Win.UltraWinGrid;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;
using System.Xml.Serialization;
using BriveTor.ASM.Import.Controls.EditorControls;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using System.Drawing.Imaging;
using Ionic.Zip;
using AppCapture;
using TaskManager.Tasks;
using System.Xml;

namespace BriveTor.ASM.Import.Controls
{
    public partial class SelfProvisioning : UserControl
    {
        /// <summary>
        /// Number of tracked execution profiles whose auto-click replaceable equals the configured
        /// value. It moves with UpdateUseAutoClickStatsOnAdd and UpdateUseAutoClickStatsOnDelete
        /// and is reset by UpdateAutoClickReplaceable.
        /// </summary>
        public int useAutoClickCount = 0;
        /// <summary>
        /// Number of tracked profiles that have the auto-click replaceable key but hold any other
        /// value, including an empty string.
        /// </summary>
        public int notUseAutoClickCount = 0;
        /// <summary>
        /// True only when both kinds are present. For example, 2 and 1 give true, while 3 and 0
        /// give false, which lets RefreshAutoClickOption choose the indeterminate state.
        /// </summary>
        public bool IsMixedAutoClick { get { return (useAutoClickCount > 0 && notUseAutoClickCount > 0); } }

        /// <summary>
        /// Editing control for the detail band's container editor. It is created and wired in
        /// InitGridControls during Load, so it is null before then.
        /// </summary>
        SelfProvEditorCtl installCaptureChildCtl1 = null;
        /// <summary>
        /// Rendering control for the same editor. It draws detail cells that are not being edited.
        /// </summary>
        SelfProvEditorCtl installCaptureChildCtl2 = null;

        /// <summary>
        /// Holds both tables. It is set only during Load, by InitFromSavedList or
        /// InitalizeDataSets, so PackagesTable and anything built on it are unusable before Load.
        /// </summary>
        private DataSet _packages_data;

        public event EventHandler FileRowChanged;

        /// <summary>
        /// Field&lt;bool&gt; throws on DBNull. This relies on every row having Selected set, which
        /// AddFiles and AddManifests do before adding a row.
        /// </summary>
        public bool HasSelectedPackages { get { return (from r in PackagesTable.AsEnumerable() where r.Field<bool>("Selected") select r).Any(); } }

        /// <summary>
        /// Replaceable key looked up in each package's execution profile. Profiles without this key
        /// are ignored by all the auto-click counting.
        /// </summary>
        private string _useAutoClickRepName = Properties.Settings.Default.UseAutoClickReplaceableName;
        /// <summary>
        /// A profile counts as using auto click only when its replaceable equals this exact value.
        /// Turning the box off writes an empty string.
        /// </summary>
        private string _useAutoClickRepValue = Properties.Settings.Default.UseAutoClickReplaceableValue;

        

        /// <summary>
        /// Maps each Packages DataRow to its package. Handlers index it directly with rows from
        /// PackagesTable, so every row in that table must have an entry here or a
        /// KeyNotFoundException follows.
        /// </summary>
        private Dictionary<System.Data.DataRow, SelfProvPackage> _file_rows = new System.Collections.Generic.Dictionary<System.Data.DataRow, SelfProvPackage>();
        private Dictionary<System.Data.DataRow, BriveTor.ASM.Import.Controls.EditorControls.SelfProvEditorCtl> _row_editors = new System.Collections.Generic.Dictionary<System.Data.DataRow, BriveTor.ASM.Import.Controls.EditorControls.SelfProvEditorCtl>();
        
        /// <summary>
        /// Receives the ImportTask list built by tspMoveImport_Click.
        /// </summary>
        private ISelfProvImport _importer;

        /// <summary>
        /// Only builds the designer controls. Data loading waits for the Load event.
        /// </summary>
        internal SelfProvisioning(ISelfProvImport importer)
        {
            _importer = importer;
            InitializeComponent();
        }

        /// <summary>
        /// Must run after the dataset and _file_rows are filled, since it counts the current
        /// packages and then sets the checkbox from those counts.
        /// </summary>
        private void InitializeAutoClick()
        {
            RefreshFileList();
            RefreshAutoClickOption();
        }

        /// <summary>
        /// Adds each package's profile onto the current counters without clearing them first. It
        /// returns early when nothing is loaded.
        /// </summary>
        private void RefreshFileList()
        {
            if (_file_rows == null || !_file_rows.Any()) return;

            foreach (var row_pkg in _file_rows.Values)
            {
                UpdateUseAutoClickStatsOnAdd(row_pkg.ExecutionProfile);
            }
        }

        /// <summary>
        /// Writes the checkbox state into every profile that has the replaceable: the configured
        /// value when Checked, an empty string otherwise. It then recounts from zero, so afterwards
        /// all counted profiles fall on one side. It returns true if at least one profile carried
        /// the key, which tells the caller a grid redraw is needed.
        /// </summary>
        private bool UpdateAutoClickReplaceable()
        {
            var update = false;
            useAutoClickCount = 0;
            notUseAutoClickCount = 0;
            foreach (var row_pkg in _file_rows.Values)
            {
                if (!row_pkg.ExecutionProfile.ProfileReplaceables.ContainsKey(_useAutoClickRepName)) continue;

                // In WinForms, CheckBox.Checked is true for both Checked and Indeterminate, so
                // clicking an indeterminate box applies the configured value here.
                row_pkg.ExecutionProfile.ProfileReplaceables[_useAutoClickRepName] = cbUseAutoClick.MyCheckBox.Checked ? _useAutoClickRepValue : "";
                UpdateUseAutoClickStatsOnAdd(row_pkg.ExecutionProfile);
                update = true;
            }
            return update;
        }

        /// <summary>
        /// Mixed counts show the indeterminate state. Otherwise the box follows whichever count is
        /// non-zero. When both counts are zero it keeps its current Checked value and is only
        /// forced back to two states.
        /// </summary>
        public void RefreshAutoClickOption()
        {
            if (IsMixedAutoClick)
            {
                cbUseAutoClick.MyCheckBox.ThreeState = true;
                cbUseAutoClick.MyCheckBox.CheckState = CheckState.Indeterminate;
            }
            else
            {
                // With useAutoClickCount 3 and notUseAutoClickCount 0, this ticks the box. With 0
                // and 0, neither branch runs.
                if (useAutoClickCount > 0) cbUseAutoClick.MyCheckBox.Checked = true;
                else if (notUseAutoClickCount > 0) cbUseAutoClick.MyCheckBox.Checked = false;

                cbUseAutoClick.MyCheckBox.ThreeState = false;
                // Resetting ThreadState alone does not clear an Indeterminate state, so CheckState
                // is set explicitly from Checked.
                cbUseAutoClick.MyCheckBox.CheckState = cbUseAutoClick.MyCheckBox.Checked ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Adds exactly one to one of the two counters when the profile has the key. For example, a
        /// value equal to the configured one raises useAutoClickCount from 2 to 3.
        /// </summary>
        private void UpdateUseAutoClickStatsOnAdd(VMExecutionProfile profile)
        {
            if (profile.ProfileReplaceables.ContainsKey(_useAutoClickRepName))
            {
                useAutoClickCount += profile.ProfileReplaceables[_useAutoClickRepName] == _useAutoClickRepValue ? 1 : 0;
                notUseAutoClickCount += profile.ProfileReplaceables[_useAutoClickRepName] != _useAutoClickRepValue ? 1 : 0;
            }
        }

        /// <summary>
        /// Mirror of the add method that takes one away from the matching counter. The flag makes
        /// it a no-op when false. Remove always passes true.
        /// </summary>
        private void UpdateUseAutoClickStatsOnDelete(VMExecutionProfile profile, bool isInstallCapture)
        {
            if (!isInstallCapture) return;

            if (profile.ProfileReplaceables.ContainsKey(_useAutoClickRepName))
            {
                useAutoClickCount -= profile.ProfileReplaceables[_useAutoClickRepName] == _useAutoClickRepValue ? 1 : 0;
                notUseAutoClickCount -= profile.ProfileReplaceables[_useAutoClickRepName] != _useAutoClickRepValue ? 1 : 0;
            }
        }

        /// <summary>
        /// Rebuilds the grid from XML written by SaveList. That file has no detail table and no
        /// package objects, so both are recreated here. A row is first rebuilt from its published
        /// file when that file still exists; otherwise, or if that fails, it is rebuilt from its
        /// source Path. Rows that fail both ways are dropped.
        /// </summary>
        public void InitFromSavedList(Stream data)
        {
            gridPackages.SuspendLayout();
            
            System.Data.DataSet in_import_data = new DataSet();
            in_import_data.ReadXml(data);
            // Any earlier row-to-package pairs belong to the old dataset, whose rows are no longer
            // shown.
            _file_rows.Clear();

            // Restores the detail table and the Id relation that SaveList stripped. The relation
            // requires unique Ids in Packages, so a saved file with repeated Ids throws here and
            // Load falls back to an empty list.
            AddSecondaryTables(in_import_data);

            // Rows cannot be removed while the Rows collection is being enumerated, so failures
            // are gathered and removed after the loop.
            List<DataRow> rows_to_remove = new List<DataRow>();
            foreach (DataRow in_row in in_import_data.Tables["Packages"].Rows)
            {
                bool added = false;

                object published_file_obj = in_row[ColPublishedFile];
                if (published_file_obj != DBNull.Value)
                {
                    string pub_file_name = (string)published_file_obj;

                    if (File.Exists(pub_file_name))
                    {
                        try
                        {
                            // Package built from the published manifest. The saved Guid is
                            // restored so later lookups by Guid match the published output.
                            SelfProvPackage pkg = new SelfProvPackage(pub_file_name, in_row);
                            in_row["SelfProvPackage"] = pkg;
                            pkg.Guid = new Guid((string)in_row["Guid"]);

                            // Each child gets its own copy of the configured execution profile
                            // list.
                            List<VMExecutionProfile> vm_execution_profiles = new List<VMExecutionProfile>(UserProfile.Instance.PersistentData.SelfProvisionConfig.ExecutionProfiles);

                            InstallCaptureChild child = new InstallCaptureChild(pkg, vm_execution_profiles);
                            System.Data.DataTable activities = in_import_data.Tables["Install Capture Detail"];
                            DataRow new_row = activities.NewRow();
                            new_row[0] = child;
                            // The child's Id must match an existing parent Id because of the
                            // relation's foreign-key constraint.
                            new_row[1] = in_row["Id"];

                            activities.Rows.Add(new_row);
                            // Marks the detail row Unchanged so it is not seen as a pending
                            // addition.
                            new_row.AcceptChanges();
                            activities.AcceptChanges();

                            _file_rows.Add(in_row, pkg);
                            added = true;
                        }
                        catch
                        {
                            // A failure leaves added false, so the code below retries the row from
                            // its source file.
                            ;//accept nothing
                        }
                    }                    
                }

                if (!added)
                {
                    //the published file has been deleted, add it as a new row to be saved
                    try
                    {
                        string path = (string)in_row["Path"];
                        // Same constructor call as AddFiles, using the configured default profile,
                        // so the row is treated like a freshly added file.
                        SelfProvPackage pkg = new SelfProvPackage(new FileInfoEx(new FileInfo(path)), in_row, UserProfile.Instance.PersistentData.SelfProvisionConfig.Profile, true);
                        
                        in_row["SelfProvPackage"] = pkg;
                        pkg.Guid = new Guid((string)in_row["Guid"]);

                        List<VMExecutionProfile> vm_execution_profiles = new List<VMExecutionProfile>(UserProfile.Instance.PersistentData.SelfProvisionConfig.ExecutionProfiles);
                        
                        InstallCaptureChild child = new InstallCaptureChild(pkg, vm_execution_profiles);
                        System.Data.DataTable activities = in_import_data.Tables["Install Capture Detail"];
                        DataRow new_row = activities.NewRow();
                        new_row[0] = child;
                        new_row[1] = in_row["Id"];

                        activities.Rows.Add(new_row);
                        new_row.AcceptChanges();
                        activities.AcceptChanges();

                        _file_rows.Add(in_row, pkg);
                    }
                    catch
                    {
                        // The row cannot be rebuilt either way and is removed after the loop.
                        rows_to_remove.Add(in_row);
                    }
                }                    
            }

            _packages_data = in_import_data; 
            // The handler is attached only now, so the rebuilding above raises no FileRowChanged
            // events.
            PackagesTable.RowChanged += new DataRowChangeEventHandler(PackagesTableRowChanged);

            foreach (DataRow row in rows_to_remove)
            {
                _packages_data.Tables["Packages"].Rows.Remove(row);
            }


            // Binding to the "Packages" member makes Packages band 0 and the relation's child rows
            // band 1.
            gridPackages.SetDataBinding(_packages_data, "Packages", true);
            gridPackages.Refresh();
            gridPackages.ResumeLayout();
        }

        /// <summary>
        /// Adds published manifests found on disk as rows with status Published. A manifest is
        /// skipped when its file is already some row's PublishedFile, when its package's source
        /// path is already some row's Path, or when the package cannot be built. These rows do not
        /// update the auto-click counters.
        /// </summary>
        private void AddManifests(IEnumerable<FileInfoEx> manifests)
        {
            gridPackages.SuspendLayout();

            foreach (var f in manifests)
            {
                var table = PackagesTable;
                bool add = true;
                foreach (DataRow existing in table.Rows)
                {
                    // Case-insensitive, so "C:\Out\a.desc" and "c:\out\A.DESC" count as the same
                    // manifest.
                    if (existing[ColPublishedFile] != DBNull.Value && string.Compare((string)existing[ColPublishedFile], f.File.FullName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        add = false;
                        break;
                    }
                }

                if (!add) continue;

                var row = table.NewRow();
                SelfProvPackage pkg;

                try
                {
                    pkg = new SelfProvPackage(f.File.FullName, row);

                    // Second duplicate check on the source file behind the manifest. This needs
                    // the package first, so it runs inside the try.
                    foreach (DataRow r in table.Rows)
                    {
                        if (string.Compare((string)r["Path"], pkg.FileInfo.File.FullName, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            add = false;
                            break;
                        }
                    }
                }
                catch
                {
                    // An unreadable manifest is skipped silently and the loop goes on to the next
                    // one.
                    continue;
                }

                // dup check
                if (!add) continue;                    
                
                // add file                
                _file_rows.Add(row, pkg);

                row["Selected"] = true;
                // Id is set before the row is added, so Count + 1 is the next 1-based number. With
                // 3 rows the new Id is 4. This keeps Ids unique as long as they run from 1 to
                // Count, which Remove restores.
                row["Id"] = table.Rows.Count + 1;
                row["Filename"] = pkg.FileInfo.File.Name;
                row["Path"] = pkg.FileInfo.File.FullName;
                row["Status"] = "Published";
                // The parent row must be in the table before its detail row is added, or the
                // foreign-key constraint rejects the child.
                table.Rows.Add(row);
                row["SelfProvPackage"] = pkg;
                row["Guid"] = pkg.Guid.ToString();
                row[ColPublishedFile] = f.File.FullName;

                var activities = _packages_data.Tables["Install Capture Detail"];
                DataRow new_row = activities.NewRow();
                List<VMExecutionProfile> vm_execution_profiles = new List<VMExecutionProfile>(UserProfile.Instance.PersistentData.SelfProvisionConfig.ExecutionProfiles);
                new_row[0] = new InstallCaptureChild(pkg, vm_execution_profiles);
                new_row[1] = row["Id"];
                activities.Rows.Add(new_row);
                new_row.AcceptChanges();
                activities.AcceptChanges();
            }

            gridPackages.Refresh();
            gridPackages.ResumeLayout();

            // Persisting is part of adding. A failure surfaces as an ApplicationException after
            // the rows are already in the grid.
            try
            {
                SaveListToDefault();
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to save the list for later use due to error: " + e.Message);
            }
        }

        /// <summary>
        /// Gathers the packages of ticked rows in table order and refreshes their status. It skips
        /// the wait dialog entirely when nothing is selected.
        /// </summary>
        private void RefreshSelectedStatus()
        {
            List<SelfProvPackage> pkgs = new List<SelfProvPackage>();
            foreach (DataRow row in PackagesTable.Rows)
            {
                if ((bool)row["Selected"])
                    pkgs.Add(_file_rows[row]);
            }
            if (pkgs.Count > 0)
                RefreshStatus(pkgs);
        }

        /// <summary>
        /// Throws before Load has assigned _packages_data.
        /// </summary>
        private DataTable PackagesTable { get { return _packages_data.Tables["Packages"]; } }

        /// <summary>
        /// Boxed into the worker's argument so DoWork reads the package list and output folder
        /// without touching UI objects.
        /// </summary>
        struct ThreadStatusRefreshArgs
        {
            public List<SelfProvPackage> packages;
            public string output_folder;
        }
        /// <summary>
        /// Shows a modal wait form that is given the worker and the arguments. If the form returns
        /// Cancel, the worker is asked to stop, and DoWork checks that request before each package.
        /// </summary>
        private void RefreshStatus(List<SelfProvPackage> pkgs)
        {
            ServiceCallForm waitform = new ServiceCallForm("Updating the status of self provisioned packages", true);
            waitform.Text = BriveTor.ASM.Properties.Resources.Updating_status;

            ThreadStatusRefreshArgs args = new ThreadStatusRefreshArgs();
            args.packages = pkgs;
            args.output_folder = UserProfile.Instance.PersistentData.SelfProvisionConfig.OutputRoot;

            if (waitform.ShowDialog(ParentForm, threadStatus, args) == DialogResult.Cancel)
                threadStatus.CancelAsync();
        }

        /// <summary>
        /// Opens the saved list read-only. A missing or unreadable file throws to the caller, which
        /// Load uses to fall back to an empty list.
        /// </summary>
        public void InitListFromDefault()
        {
            string p = DefaultSavePath;
            using (FileStream fs = new FileStream(p, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                InitFromSavedList(fs);
            }
        }

        /// <summary>
        /// Folder under the roaming application data directory that holds the saved list.
        /// </summary>
        public string DefaultSaveFolder
        {
            get
            { 
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"BriveTor\LanroNia"
                );
            }
        }
        /// <summary>
        /// Same folder as DefaultSaveFolder with appcapture.list appended. Both must change
        /// together.
        /// </summary>
        public string DefaultSavePath
        {
            get 
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"BriveTor\LanroNia"
                ) + @"\appcapture.list";
            }
        }

        /// <summary>
        /// Creates the folder if needed and overwrites the list file in UTF-8.
        /// </summary>
        public void SaveListToDefault()
        {
            Directory.CreateDirectory(DefaultSaveFolder);
            string p = DefaultSavePath;
            using (XmlTextWriter writer = new XmlTextWriter(p, System.Text.Encoding.UTF8))
            {
                SaveList(writer);
            }
        }

        /// <summary>
        /// Writes the Packages table with its schema. The package objects are nulled and the detail
        /// table is dropped in a copy so the live grid data stays intact. InitFromSavedList
        /// rebuilds both parts.
        /// </summary>
        public void SaveList(System.Xml.XmlWriter writer)
        {
            DataSet copy = _packages_data.Copy();
            foreach (DataRow row in copy.Tables["Packages"].Rows)
            {
                row["SelfProvPackage"] = null;
            }
            // A table that still takes part in a relation or a foreign-key constraint cannot be
            // removed from a DataSet. That is why the relation is removed first, then the child's
            // constraints are cleared, then the table is removed.
            copy.Relations.Remove("Install Capture_Detail");
            copy.Tables["Install Capture Detail"].Constraints.Clear();
            copy.Tables.Remove("Install Capture Detail");
            copy.WriteXml(writer, XmlWriteMode.WriteSchema);
            copy.Dispose();
        }

        /// <summary>
        /// Creates an empty Packages schema when no saved list could be loaded. Columns added
        /// without a type are strings.
        /// </summary>
        private void InitalizeDataSets()
        {
            _packages_data = new DataSet();
            DataTable pkgs_tbl = new System.Data.DataTable("Packages");
            pkgs_tbl.Columns.Add("Selected", typeof(bool));
            pkgs_tbl.Columns.Add("Id", typeof(int));
            pkgs_tbl.Columns.Add("Filename");
            pkgs_tbl.Columns.Add("Path");
            pkgs_tbl.Columns.Add("Status");
            pkgs_tbl.Columns.Add("SelfProvPackage");
            pkgs_tbl.Columns.Add(ColPublishedFile);
            pkgs_tbl.Columns.Add("Guid");
            _packages_data.Tables.Add(pkgs_tbl);

            AddSecondaryTables(_packages_data);   
            
            gridPackages.SetDataBinding(_packages_data, "Packages", true);           

            PackagesTable.RowChanged += new DataRowChangeEventHandler(PackagesTableRowChanged);
        }

        /// <summary>
        /// Forwards every Packages row change as FileRowChanged with no detail about which row
        /// changed.
        /// </summary>
        void PackagesTableRowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (FileRowChanged != null)
                FileRowChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the detail table and the relation named "Install Capture_Detail".
        /// gridPackages_InitializeLayout uses that name as the band key and SaveList removes the
        /// relation by it. By the default constraint rules, parent Ids must be unique, deleting a
        /// parent deletes its detail row, and changing a parent Id updates the child's Id.
        /// </summary>
        private void AddSecondaryTables(DataSet dataset)
        {
            System.Data.DataTable activities = new System.Data.DataTable("Install Capture Detail");
            activities.Columns.Add("InstallCaptureChild", typeof(InstallCaptureChild));
            activities.Columns.Add("Id", typeof(int));
            dataset.Tables.Add(activities);

            dataset.Relations.Add("Install Capture_Detail",
                dataset.Tables["Packages"].Columns["Id"],
                dataset.Tables["Install Capture Detail"].Columns["Id"]
                );
        }

        /// <summary>
        /// Adds source files as rows with status Added, skipping paths already listed
        /// (case-insensitive). Package construction is not caught here, so a file that fails stops
        /// the loop with earlier files already added. The includemstfiles flag is not read.
        /// </summary>
        internal void AddFiles(ICollection<FileInfoEx> files, bool includemstfiles)
        {
            gridPackages.SuspendLayout();

            foreach (var f in files)
            {
                var table = PackagesTable;
                bool add = true;
                foreach (DataRow existing in table.Rows)
                {
                    if (string.Compare((string)existing["Path"], f.File.FullName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        add = false;
                        break;
                    }
                }

                if (!add) continue;

                var row = table.NewRow();
                // New packages start from the configured default profile.
                var pkg = new SelfProvPackage(f, row, UserProfile.Instance.PersistentData.SelfProvisionConfig.Profile, true);

                // add file                
                _file_rows.Add(row, pkg);

                row["Selected"] = true;
                row["Id"] = table.Rows.Count + 1;
                row["Filename"] = f.File.Name;
                row["Path"] = f.File.FullName;
                row["Status"] = "Added";
                table.Rows.Add(row);

                row["SelfProvPackage"] = pkg;
                row["Guid"] = pkg.Guid.ToString();
                var activities = _packages_data.Tables["Install Capture Detail"];
                DataRow new_row = activities.NewRow();
                List<VMExecutionProfile> vm_execution_profiles = new List<VMExecutionProfile>(UserProfile.Instance.PersistentData.SelfProvisionConfig.ExecutionProfiles);
                new_row[0] = new InstallCaptureChild(pkg, vm_execution_profiles);
                new_row[1] = row["Id"];
                activities.Rows.Add(new_row);
                new_row.AcceptChanges();
                activities.AcceptChanges();

                // This count is superseded right after the loop, because
                // UpdateAutoClickReplaceable recounts from zero.
                UpdateUseAutoClickStatsOnAdd(pkg.ExecutionProfile);
            }
            // Pushes the current checkbox state into every package, new and existing. Added files
            // therefore take on the box's setting.
            UpdateAutoClickReplaceable();

            gridPackages.Refresh();
            gridPackages.ResumeLayout();

            try
            {
                SaveListToDefault();
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to save the list for later use due to error: " + e.Message);
            }
        }

        /// <summary>
        /// Applies the box to all profiles. The detail rows are redrawn only when some profile held
        /// the replaceable.
        /// </summary>
        private void cbAutoClick_Click(object sender, EventArgs e)
        {
            var autoClickUpdated = UpdateAutoClickReplaceable();
            if (autoClickUpdated)
            {
                UpdateGrid();
            }
        }

        /// <summary>
        /// Band 1 is the detail band, so firing InitializeRow there makes the child editors pick up
        /// the changed profile values.
        /// </summary>
        private void UpdateGrid()
        {
            foreach (UltraGridRow row in gridPackages.DisplayLayout.Bands[1].GetRowEnumerator(GridRowType.DataRow))
            {
                row.Refresh(RefreshRow.FireInitializeRow);
            }

            gridPackages.Refresh();
            gridPackages.ResumeLayout();
        }

        /// <summary>
        /// Runs when the grid binds. Only the Selected column is editable; other Packages columns
        /// can be activated but not edited.
        /// </summary>
        private void gridPackages_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].Columns["Selected"].MinWidth = 19;
            e.Layout.Bands[0].Columns["Selected"].MaxWidth = 25;
            // The header is left blank because the designer gives this band a header checkbox that
            // ticks every row of the band.
            e.Layout.Bands[0].Columns["Selected"].Header.Caption = "";

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
            {
                if (col.Key == "Selected") col.CellActivation = Activation.AllowEdit;
                else col.CellActivation = Activation.ActivateOnly;

                col.PerformAutoResize(PerformAutoSizeType.VisibleRows);
            }

            e.Layout.Bands["Install Capture_Detail"].Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands["Install Capture_Detail"].Override.RowSelectorNumberStyle = RowSelectorNumberStyle.None;
            e.Layout.Bands["Install Capture_Detail"].ColHeadersVisible = false;
            // Cells of the child column are drawn and edited through the container editor, whose
            // controls InitGridControls supplies.
            e.Layout.Bands["Install Capture_Detail"].Columns["InstallCaptureChild"].EditorComponent = installCaptureChildEditor;

            e.Layout.Bands["Install Capture_Detail"].Columns["Id"].Width = 10;
            e.Layout.Bands["Install Capture_Detail"].Columns["Id"].Hidden = true;
            e.Layout.Bands["Install Capture_Detail"].PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows);

            e.Layout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            e.Layout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, false);
        }

        /// <summary>
        /// Warns before publishing if any listed package, selected or not, is not yet Published.
        /// Answering No cancels. It then publishes ticked rows in table order and saves the list.
        /// An exception stops the loop, leaving earlier rows published and later ones untouched,
        /// and is shown in a message box.
        /// </summary>
        private void btnPublish_Click(object sender, EventArgs e)
        {
            bool unpublished_warning = false;

            foreach (var file in _file_rows.Values)
            {
                if (file.Status != SelfProvPackage.StatusEnum.Published)
                    unpublished_warning = true;
            }

            if (unpublished_warning && MessageBox.Show(this, BriveTor.ASM.Properties.Resources.SelfProvisioning_btnPublish_Click_Publishing_will_overwrite_the_existing_status_of_the_appcapture__Are_you_sure_you_want_to_do_this_,
                BriveTor.ASM.Properties.Resources.SelfProvisioning_btnPublish_Click_Overwrite_status_, MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            try
            {
                // The output root is created after the extended-length UNC prefix is stripped.
                Directory.CreateDirectory(usable_path(UserProfile.Instance.PersistentData.SelfProvisionConfig.OutputRoot));

                foreach (DataRow row in PackagesTable.Rows)
                {
                    if ((bool)row["Selected"])
                    {
                        _file_rows[row].Publish(UserProfile.Instance.PersistentData.SelfProvisionConfig);
                        row["Status"] = "Published";
                    }
                }

                SaveListToDefault();
            }
            catch (Exception ex)
            {
                string s = string.Format("Failed to publish to: {0}\r\ndue to error:\r\n{1}",
                    UserProfile.Instance.PersistentData.SelfProvisionConfig.OutputRoot, ex.Message);
                MessageBox.Show(s);
            }

            // Control.Refresh repaints the control and the grid after publishing.
            Refresh();
        }

        /// <summary>
        /// Replaces the Windows extended-length UNC prefix with a plain UNC prefix, so
        /// "\\?\UNC\host\share" becomes "\\host\share". Other paths pass through unchanged.
        /// </summary>
        public static string usable_path(string p)
        {
            p = p.Replace("\\\\?\\UNC\\", "\\\\");
            return p;
        }

        /// <summary>
        /// Removes ticked rows, or every row when all is true, and then updates the auto-click box
        /// from the reduced counts.
        /// </summary>
        internal void Remove(bool all)
        {
            List<DataRow> rows = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow row in PackagesTable.Rows)
            {
                if ((bool)row["Selected"] || all) rows.Add(row);
            }
            Remove(rows);
            RefreshAutoClickOption();
        }

        /// <summary>
        /// Each row's profile is taken out of the auto-click counts before the row leaves
        /// _file_rows, since the lookup needs the dictionary entry. Removing the parent row removes
        /// its detail row by the relation's delete rule.
        /// </summary>
        internal void Remove(IEnumerable<DataRow> rows)
        {
            gridPackages.SuspendLayout();

            foreach (DataRow row in rows)
            {
                UpdateUseAutoClickStatsOnDelete(_file_rows[row].ExecutionProfile, true);

                PackagesTable.Rows.Remove(row);
                _file_rows.Remove(row);
            }

            // Renumbers the remaining rows from 1 in table order so that AddFiles and AddManifests
            // can keep using Count + 1. For example, removing Id 2 from 1,2,3 leaves 1,2, and the
            // update rule carries each new Id into the matching detail row.
            int id = 1;
            foreach (DataRow row in PackagesTable.Rows)
            {
                row["Id"] = id++;
            }

            // Saving is not caught here, so a write failure reaches the caller after the rows are
            // already gone.
            SaveListToDefault();
            
            gridPackages.Refresh();
            gridPackages.ResumeLayout();
        }

        /// <summary>
        /// Runs on the worker thread. Cancellation is checked before each package, so the package
        /// being refreshed always finishes. Progress is a whole percentage: with 3 packages it
        /// reports 33, 66 and 100. The package travels as UserState so the UI thread can update its
        /// row.
        /// </summary>
        private void threadStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            ThreadStatusRefreshArgs args = (ThreadStatusRefreshArgs)e.Argument;
            int i = 0;
            foreach (SelfProvPackage pkg in args.packages)
            {
                if (threadStatus.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                pkg.RefreshStatus(args.output_folder);
                ++i;
                threadStatus.ReportProgress(i * 100 / args.packages.Count, pkg);
            }
        }

        /// <summary>
        /// Runs on the UI thread and copies the refreshed enum status into the package's row as
        /// text.
        /// </summary>
        private void threadStatus_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            SelfProvPackage pkg = (SelfProvPackage)e.UserState;
            pkg.Row["Status"] = pkg.Status.ToString();
            gridPackages.Refresh();
        }

        private void threadStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            gridPackages.Refresh();
        }

        /// <summary>
        /// Load sequence: load the saved list or fall back to an empty schema, build the editor
        /// controls, refresh the status of ticked rows, then count the auto-click values and set
        /// the box.
        /// </summary>
        private void SelfProvisioning_Load(object sender, EventArgs e)
        {
            try
            {
                InitListFromDefault();
            }
            catch { InitalizeDataSets(); }

            InitGridControls();
            RefreshSelectedStatus();
            InitializeAutoClick();
        }

        /// <summary>
        /// Creates two editor controls, one for editing and one for drawing, both bound through
        /// their InstallCaptureChild property. They are added to this control so they have a
        /// parent, and both share the same configuration.
        /// </summary>
        private void InitGridControls()
        {
            installCaptureChildCtl1 = new SelfProvEditorCtl();
            installCaptureChildCtl2 = new SelfProvEditorCtl();
            this.Controls.Add(installCaptureChildCtl1);
            this.Controls.Add(installCaptureChildCtl2);

            this.installCaptureChildEditor.ContainingControl = this;
            this.installCaptureChildEditor.EditingControl = installCaptureChildCtl1;
            this.installCaptureChildEditor.EditingControlPropertyName = "InstallCaptureChild";
            this.installCaptureChildEditor.Name = "installCaptureChildEditor";
            this.installCaptureChildEditor.RenderingControl = installCaptureChildCtl2;
            this.installCaptureChildEditor.RenderingControlPropertyName = "InstallCaptureChild";

            installCaptureChildCtl1.Config = UserProfile.Instance.PersistentData.SelfProvisionConfig;
            installCaptureChildCtl2.Config = UserProfile.Instance.PersistentData.SelfProvisionConfig;
        }

        /// <summary>
        /// Commits a Selected toggle immediately by leaving edit mode and updating the row, so the
        /// DataRow and RowChanged reflect the tick without the user moving to another cell.
        /// </summary>
        private void gridPackages_CellChange(object sender, CellEventArgs e)
        {
            if (e.Cell != null && e.Cell.Column.Key == "Selected")
            {
                gridPackages.PerformAction(UltraGridAction.ExitEditMode);
                e.Cell.Row.Update();
            }
        }

        /// <summary>
        /// Column name used in the schema, the saved XML and the manifest list export.
        /// </summary>
        private static string ColPublishedFile { get { return "PublishedFile"; } }



        /// <summary>
        /// Read-only set of values describing one package handed to the importer. It holds the
        /// source file, the file to import, install settings, the import manifest path or null, and
        /// the execution profile.
        /// </summary>
        public class ImportTask
        {
            public ImportTask(string source_file_name, string output_file_name, string install_command, string install_wrkdir, string install_drive_letter, string import_manifest_file_name, VMExecutionProfile execution_profile)
            {
                _source_file_name = source_file_name;
                _output_file_name = output_file_name;
                _install_command = install_command;
                _install_wrkdir = install_wrkdir;
                _install_drive_letter = install_drive_letter;
                _import_manifest_file_name = import_manifest_file_name;
                _execution_profile = execution_profile;
            }

            private string _source_file_name;
            public string SourceFileName { get { return _source_file_name; } }
            private string _output_file_name;
            public string OutputFileName { get { return _output_file_name; } }
            private string _install_command;
            public string InstallCommand { get { return _install_command; } }
            private string _install_wrkdir;
            public string InstallWrkDir { get { return _install_wrkdir; } }
            private string _install_drive_letter;
            public string InstallDriveLetter { get { return _install_drive_letter; } }

            private string _import_manifest_file_name;
            public string ImportManifestFileName { get { return _import_manifest_file_name; } }

            private VMExecutionProfile _execution_profile;
            public VMExecutionProfile ExecutionProfile { get { return _execution_profile; } }

        }

        /// <summary>
        /// Re-reads the status of every ticked row.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshSelectedStatus();
        }

        /// <summary>
        /// Starts the 300 ms timer set in the designer. Its tick stops it and repaints once, giving
        /// a one-shot delayed redraw after expansion.
        /// </summary>
        private void gridPackages_AfterRowExpanded(object sender, RowEventArgs e)
        {
            tmrRefresh.Start();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            tmrRefresh.Stop();
            Refresh();
        }

        /// <summary>
        /// Searches the output root for appcapture.desc files and adds any found. If the dialog is
        /// cancelled, AddManifests still runs with an empty list, which rewrites the saved list.
        /// Status is refreshed either way.
        /// </summary>
        private void btnLoadPublished_Click(object sender, EventArgs e)
        {            
            SearchForApplicationsDialog search = new SearchForApplicationsDialog();

            search.cbFilname.SelectedIndex = -1;
            search.cbFilname.Text = "appcapture.desc";
            search.tbDirectory.Text = UserProfile.Instance.PersistentData.SelfProvisionConfig.OutputRoot;
            search.SetSimpleSearchMode();

            List<FileInfoEx> packages = new List<FileInfoEx>();

            if (search.ShowDialog() == DialogResult.OK)
            {
                foreach (var f in search.FoundFiles) packages.Add(new FileInfoEx(f));
            }

            AddManifests(packages);

            RefreshSelectedStatus();
        }

        /// <summary>
        /// Builds an import task for each ticked package that is Complete and has a manifest, and
        /// whose import file exists. Missing files are listed in one message. Tasks are handed to
        /// the importer and their rows removed afterwards, because Remove changes _file_rows, which
        /// is being enumerated here.
        /// </summary>
        private void tspMoveImport_Click(object sender, EventArgs e)
        {
            List<ImportTask> toimport = new List<ImportTask>();
            List<DataRow> torem = new List<DataRow>();
            string missing = "";
            foreach (var p in _file_rows)
            {
                DataRow in_row = p.Key;
                // The file to import defaults to the manifest's output file name.
                if ((bool)in_row["Selected"] && p.Value.Status == SelfProvPackage.StatusEnum.Complete && p.Value.Manifest != null)
                {
                    string import_file = p.Value.Manifest.OutputFilename;

                    bool ImportInputFile = p.Value.SetOutputFileToInputFile;

                    // When a readable import manifest exists, its Capture:OutputFile replaceable
                    // overrides the output file, and its Capture:ImportInputFile replaceable
                    // overrides the package flag if it parses as a bool.
                    string manifest_filename = VMExecutionTask.ImportManifest.GetFileName(p.Value.Manifest.OutputFolder);
                    
                    if (File.Exists(manifest_filename))
                    {
                        VMExecutionTask.ImportManifest im = new VMExecutionTask.ImportManifest();
                        if (im.Load(manifest_filename))
                        {
                            if (im.Replaceables.ContainsKey("Capture:OutputFile"))
                                import_file = (string)im.Replaceables["Capture:OutputFile"];

                            bool imif;
                            if (im.Replaceables.ContainsKey("Capture:ImportInputFile") && bool.TryParse((string)im.Replaceables["Capture:ImportInputFile"], out imif))
                                ImportInputFile = imif;
                        }
                    }
                    else
                        manifest_filename = null;

                    // When the flag is set, the original source file is imported instead of the
                    // capture output.
                    if(ImportInputFile)
                        import_file = p.Value.FileFullName;
                    
                    if (File.Exists(import_file))
                    {
                        ImportTask task = new ImportTask(
                            p.Value.FileFullName,
                            import_file,
                            p.Value.InstallCommand,
                            p.Value.InstallWrkDir,
                            p.Value.InstallDriveLetter,
                            manifest_filename,
                            p.Value.ExecutionProfile
                            );
                        toimport.Add(task);
                        torem.Add(in_row);
                    }
                    else
                    {
                        missing += import_file + "\n";
                    }
                }
            }

            if (!String.IsNullOrEmpty(missing))
            {
                using (BriveTor.ASM.Common.Controls.ThemedMessageBox tmb = new BriveTor.ASM.Common.Controls.ThemedMessageBox("Self Provisioning", "Some tasks could not be moved to import due to missing files.",
                    "The following output files are inaccessible:\n" + missing))
                {
                    tmb.ShowDialog(this);
                }
            }
            // Runs even if some files were missing, so tasks that were found still move to import.
            _importer.AddImportTasks(toimport);
            Remove(torem);
        }

        /// <summary>
        /// Writes one "Path,PublishedFile" line per ticked row that has a published file. It
        /// follows the grid's top-level row order, so the current sort decides the file order. A
        /// write failure is shown in a message box.
        /// </summary>
        private void tspManifestList_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.ValidateNames = true;
            sfd.DefaultExt = ".txt";
            sfd.AddExtension = true;
            sfd.FileName = "SelfProvisioningList";
            sfd.OverwritePrompt = true;
            sfd.SupportMultiDottedExtensions = true;
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(sfd.FileName, false, Encoding.UTF8))
                    {
                        foreach (UltraGridRow grow in gridPackages.DisplayLayout.Rows)
                        {
                            DataRow row = ((System.Data.DataRowView)grow.ListObject).Row;
                            if ((bool)row["Selected"] && row[ColPublishedFile] != DBNull.Value)
                            {
                                sw.WriteLine(string.Format("{0},{1}", (string)row["Path"], (string)row[ColPublishedFile]));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        string.Format("Failed to save to file {0} due to error:\r\n {1}", sfd.FileName, ex.Message),
                        "Failed to save self provisioning list"
                        );                    
                }
            }
        }

        /// <summary>
        /// For each found *appcapture.result zip, reads the embedded fixup to learn the package
        /// Guid and extracts the whole archive into OutputRoot\Guid. It then rewrites the import
        /// manifest so paths point at that folder and queues appcapture.desc for AddManifests. Each
        /// archive is handled on its own; any exception, including non-zip files that fail later
        /// steps, skips that archive only.
        /// </summary>
        private void tspLoadResults_Click(object sender, EventArgs e)
        {
            SearchForApplicationsDialog search = new SearchForApplicationsDialog();

            search.cbFilname.SelectedIndex = -1;
            search.cbFilname.Text = "*appcapture.result";
            search.tbDirectory.Text = UserProfile.Instance.PersistentData.SelfProvisionConfig.OutputRoot;
            search.SetSimpleSearchMode();
            if (search.ShowDialog() == DialogResult.OK)
            {
                List<FileInfoEx> packages = new List<FileInfoEx>();

                foreach (var f in search.FoundFiles)
                {
                    try
                    {
                        if (ZipFile.IsZipFile(f.FullName))
                        {

                            using (ZipFile zip = new ZipFile(f.FullName))
                            {
                                // GetTempFileName creates a uniquely named file. Deleting it and
                                // creating a directory with the same name gives a private scratch
                                // folder.
                                string temp = Path.GetTempFileName();
                                File.Delete(temp);
                                Directory.CreateDirectory(temp);
                                try
                                {
                                    zip.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                                    // An archive with any entry that would land outside the target
                                    // folder is skipped whole. continue still runs the finally
                                    // block and disposes the zip.
                                    if (!EntriesStayInside(zip, temp)) continue;
                                    // Only the fixup file is extracted to the scratch folder,
                                    // since its Guid decides the real target folder.
                                    zip.ExtractSelectedEntries("name = appcapture.desc.fixup", "", temp);
                                    string fixupFile = Path.Combine(temp, "appcapture.desc.fixup");
                                    if (File.Exists(fixupFile))
                                    {
                                        ExportFixup fixup;
                                        using (FileStream fs = new FileStream(fixupFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                                        {
                                            XmlSerializer x = new XmlSerializer(typeof(ExportFixup));
                                            fixup = (ExportFixup)x.Deserialize(fs);
                                        }
                                        string targetfilesdir = Path.Combine(UserProfile.Instance.PersistentData.SelfProvisionConfig.OutputRoot, fixup.Guid.ToString());

                                        // The same containment check is repeated for the real
                                        // target, because the check depends on the destination
                                        // folder.
                                        if (!EntriesStayInside(zip, targetfilesdir)) continue;
                                        zip.ExtractAll(targetfilesdir);
                                        string descfile = Path.Combine(targetfilesdir, "appcapture.desc");
                                        // The description file is queued before the manifest is
                                        // rewritten, so a later failure in this archive still
                                        // lists the package.
                                        if (File.Exists(descfile))
                                        {
                                            packages.Add(new FileInfoEx(new FileInfo(descfile)));
                                        }

                                        VMExecutionTask.ImportManifest im = new VMExecutionTask.ImportManifest();
                                        if (im.Load(VMExecutionTask.ImportManifest.GetFileName(targetfilesdir)))
                                        {
                                            // A manifest without Capture:OutputDirectory throws
                                            // here. That exception is caught per archive and
                                            // leaves the manifest unsaved.
                                            string oldpath = (string)im.Replaceables["Capture:OutputDirectory"];
                                            // Trailing backslashes are trimmed from both paths so
                                            // the separator after the folder survives the swap.
                                            // For example, old "D:\cap\x\" and new "E:\out\g" turn
                                            // "D:\cap\x\setup.msi" into "E:\out\g\setup.msi".
                                            if (oldpath.EndsWith("\\")) oldpath = oldpath.Substring(0, oldpath.Length - 1);

                                            string newpath = targetfilesdir;
                                            if (newpath.EndsWith("\\")) newpath = newpath.Substring(0, newpath.Length - 1);

                                            // The keys are copied to a list first because values
                                            // are reassigned inside the loop.
                                            List<string> keys = new List<string>(im.Replaceables.Keys);
                                            foreach (string k in keys)
                                            {
                                                string value = (string)im.Replaceables[k];
                                                if (!String.IsNullOrEmpty(value))
                                                {
                                                    int idx = 0;
                                                    // Every occurrence is replaced, case-insensitively.
                                                    // The index moves past the inserted path, so a new
                                                    // path that contains the old one is never matched
                                                    // again.
                                                    while ((idx = value.IndexOf(oldpath, idx, StringComparison.OrdinalIgnoreCase)) >= 0)
                                                    {
                                                        value = string.Format("{0}{1}{2}", value.Substring(0, idx), newpath, value.Substring(idx + oldpath.Length));
                                                        idx += newpath.Length;
                                                    }
                                                    im.Replaceables[k] = value;
                                                }
                                            }

                                            im.Save();
                                        }
                                    }
                                }
                                finally
                                {
                                    // Cleanup failures are ignored so they do not hide the result
                                    // of the archive.
                                    try { Directory.Delete(temp, true); } catch { ;}
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        ;//accept nothing
                    }
                    

                }
                
                // AddManifests then drops descriptions already in the list and saves.
                AddManifests(packages);

                RefreshSelectedStatus();
            }
        }

        /// <summary>
        /// Normalizes the folder to a full path ending in exactly one separator, then resolves each
        /// entry against it. Resolving handles ".." and rooted names. Any entry that falls outside
        /// returns false: with root "C:\t\", entry "..\x" resolves to "C:\x" and fails. The
        /// trailing separator stops "C:\t2\a" from passing as inside "C:\t".
        /// </summary>
        private static bool EntriesStayInside(ZipFile zip, string folder)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (ZipEntry entry in zip)
            {
                string target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Assumes the hosting form is an ASMParent. Any other form makes the cast throw.
        /// </summary>
        private ASMParent ASMParent
        {
            get
            {
                return (ASMParent)ParentForm;
            }
        }

        /// <summary>
        /// After the settings dialog closes, the auto-click counts and the checkbox are rebuilt
        /// from the current packages.
        /// </summary>
        private void tspConfiguration_Click(object sender, EventArgs e)
        {
            ASMParent.ShowSettings(SettingsContext.SelfProvisioning);
            InitializeAutoClick();
        }

        /// <summary>
        /// A true or false value sets every row's Selected. Null flips each row, so ticked rows
        /// become unticked and the reverse.
        /// </summary>
        public void SelectAll(bool? selected, bool onlyHighlighted = false)
        {
            DataTable table = _packages_data.Tables["Packages"];
            foreach (DataRow row in table.Rows)
            {
                row["Selected"] = selected != null ? (bool)selected : !(bool)row["Selected"];
            }
            gridPackages.Refresh();
        }

        /// <summary>
        /// Collects rows whose grid Selected cell is ticked, looking only at top-level grid rows,
        /// and passes their DataRows to Remove. Unlike Remove(bool), it does not update the
        /// auto-click box afterwards.
        /// </summary>
        public void DeleteMarked()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (UltraGridRow row in gridPackages.Rows)
            {
                if ((bool)row.Cells["Selected"].Value)
                {
                    var dataRow = ((System.Data.DataRowView)row.ListObject).Row;
                    rows.Add(dataRow);
                }
            }
            Remove(rows);
        }

        private void bDelete_Click(object sender, EventArgs e)
        {
            DeleteMarked();
        }
    }
}
