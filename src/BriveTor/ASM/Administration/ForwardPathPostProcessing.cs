/*
 * Loads forward path results for the applications into a checkbox grid and runs the task script
 * linked to each selected application's outcome, one application at a time. GenerateForwardPath
 * starts forwardPathWorker, which reloads the user-defined scripts into _scripts_by_outcome,
 * fetches applications and deployed-package details, and adds grid rows through the UI
 * SynchronizationContext while a modal wait form blocks the screen. Start takes the checked rows
 * into _selections and calls StartPostProcessing, which runs the current row's script on
 * actionScriptworker. That worker's completion handler calls NextApplication, so scripts chain
 * until the list ends, an error dialog is cancelled or Cancel is pressed. SetGUI keeps the button
 * states, _cancelrequested and _currentapplicationindex in step with whether a chain is running.
 */
namespace BriveTor.ASM.Administration {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Threading;
    using Infragistics.Win.UltraWinGrid;
    using System.ComponentModel;
    using Infragistics.Win.UltraWinDataSource;

    using BriveTor.ASM.Profiles;
    using BriveTor.ASM.Facades;
    using BriveTor.LanroNia.Scripting;
    using BriveTor.ASM.Automation;
    using BriveTor.ASM.Common.WebServices;
    using BriveTor.ASM.Common.Controls;
    using BriveTor.ASM.Common.Interfaces;
    using BriveTor.ASM.Controls;
    using static BriveTor.ASM.Common.UIHelper;
    using BriveTor.ASM.Common.Properties;

    /// <summary>
    /// Implements ISelection; the public selection helpers near the end act on the Selected column
    /// of every data source row, which the grid shows as checkboxes.
    /// </summary>
    public class ForwardPathPostProcessing : BaseForm, BriveTor.ASM.Common.Interfaces.ISelection {
        /// <summary>
        /// Key of the checkbox column, shared by the data source definition, the grid layout, the
        /// click handler and every selection helper, so they must all use this one value.
        /// </summary>
        private const string Column_Selected = "Selected";

        /// <summary>
        /// Lets InitialiseApplicationGrid add the columns only once, because GenerateForwardPath
        /// runs on construction, on each activation and on each refresh.
        /// </summary>
        private bool _applicationgridinitialised;
        /// <summary>
        /// Position in _selections of the row whose script is running or about to run; CurrentLog
        /// and SetStatus write to that row, and SetGUI puts it back to 0 whenever processing stops.
        /// </summary>
        private int _currentapplicationindex;
        /// <summary>
        /// Number of loaded rows, selected or not, whose outcome matched a script at the last load;
        /// StartPostProcessing refuses to start when it is zero.
        /// </summary>
        private int _numassociatedactionscripts;
        /// <summary>
        /// Checked rows captured by GetSelectedApps when Start is pressed; it stays null until the
        /// first Start.
        /// </summary>
        private List<UltraDataRow> _selections;
        private BasicWaitForm _waitform;
        /// <summary>
        /// Set by Cancel and read by the script completion handler before it advances; SetGUI
        /// clears it when the chain ends.
        /// </summary>
        private bool _cancelrequested;
        /// <summary>
        /// Maps a script name to its definition; the name is matched against a row's Outcome, and
        /// because of the case-insensitive comparer an outcome "Repackage" finds a script named
        /// "repackage".
        /// </summary>
        private readonly Dictionary<string, ForwardPathItem> _scripts_by_outcome = new Dictionary<string, ForwardPathItem>(StringComparer.InvariantCultureIgnoreCase);

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridSampleoutput;
        internal System.Windows.Forms.TextBox txtLog;
        internal System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource applicationDatasource;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.BackgroundWorker actionScriptworker;
        private System.ComponentModel.BackgroundWorker forwardPathWorker;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnCancel;
        private System.Windows.Forms.ToolStripButton btnBegin;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnTestReportExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// The constructor loads the grid at once; the wait form's ShowDialog keeps the UI message
        /// loop running, so the worker's Send calls can add rows before it returns.
        /// </summary>
        public ForwardPathPostProcessing()
            : base(HelpMapping.ForwardPathPostProcessing) {
            InitializeComponent();
            this.GenerateForwardPath();
            this.btnTestReportExport.Visible = false;
        }

        /// <summary>
        /// Set up the in-memory applications list defined as an Infragistics DataSource.
        /// A DataSource is used because Infragistics allow for synchronising a checkbox header
        /// with checkbox controls within a DataSource based grid. This allows us to select
        /// or deselect all at once.
        /// </summary>
        private void InitialiseApplicationGrid() {
            // Selected is typed bool so the grid draws checkboxes, and MapUNCPathDriveLetter is
            // char? so a package without a drive letter can hold null.
            if (!_applicationgridinitialised) {
                applicationDatasource.Band.Columns.Add("app_sid");
                applicationDatasource.Band.Columns.Add(Column_Selected, typeof(bool));
                applicationDatasource.Band.Columns.Add("Name");
                applicationDatasource.Band.Columns.Add("Manufacturer");
                applicationDatasource.Band.Columns.Add("Version");
                applicationDatasource.Band.Columns.Add("Outcome");
                applicationDatasource.Band.Columns.Add("Associated Task Script");
                applicationDatasource.Band.Columns.Add("Status");
                applicationDatasource.Band.Columns.Add("Sourcepath");
                applicationDatasource.Band.Columns.Add("Task Description");
                applicationDatasource.Band.Columns.Add("MapUNCPathDriveLetter", typeof(char?));
                applicationDatasource.Band.Columns.Add("InstallCommand");
                applicationDatasource.Band.Columns.Add("InstallWrkDir");
                applicationDatasource.Band.Columns.Add("Log");
                _applicationgridinitialised = true;
                // Header checkbox synchronised with RowsCollection lets the single header box
                // check or uncheck every row at once.
                gridSampleoutput.DisplayLayout.Override.HeaderCheckBoxVisibility = HeaderCheckBoxVisibility.WhenUsingCheckEditor;
                gridSampleoutput.DisplayLayout.Override.HeaderCheckBoxAlignment = HeaderCheckBoxAlignment.Left;
                gridSampleoutput.DisplayLayout.Override.HeaderCheckBoxSynchronization = HeaderCheckBoxSynchronization.RowsCollection;
            }
        }

        /// <summary>
        /// Mirrors the Status label on the screen.
        /// </summary>
        public string StatusText {
            get {
                return this.lblStatus.Text;
            }
            set {
                this.lblStatus.Text = value;
            }
        }

        /// <summary>
        /// Stores the current output log against a particular application row.
        /// </summary>
        public string CurrentLog {
            set {
                // Writes are dropped before the first Start, when _selections is null, and when
                // the index is past the end of the list.
                if ((_selections != null) && (_currentapplicationindex < _selections.Count)) {
                    UltraDataRow ds = _selections[_currentapplicationindex];
                    ds["Log"] = value;
                }
            }
        }

        /// <summary>
        /// Toggles all selection checkboxes to be unchecked.
        /// </summary>
        private void ClearAppSelection() {
            foreach (UltraDataRow row in applicationDatasource.Rows) {
                row[Column_Selected] = false;
            }
        }

        /// <summary>
        /// Based on the application SID, find an application and check its associated selection checkbox.
        /// </summary>
        /// <param name="appid"></param>
        private void SelectSingleApp(string appid) {
            foreach (UltraDataRow row in applicationDatasource.Rows) {
                // The stored int is compared through its text, so the id must match exactly: "42"
                // matches, but " 42" does not, because the split below does not trim. Only the
                // first matching row is checked.
                if ((row["app_sid"]).ToString() == appid) {
                    row[Column_Selected] = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Each activation rebuilds the rows from the server before the base handling runs, and
        /// then re-applies the cached selection.
        /// </summary>
        public override void Activated() {
            this.GenerateForwardPath();
            base.Activated();
        }

        /// <summary>
        /// Uses the supplied string of appids to select one or more applications.
        /// </summary>
        /// <param name="selectedapps">Apps (sticky ids) separated by commas.</param>
        public void SelectApps(string selectedapps) {
            // Null, empty or blank input leaves both the grid selection and the cached selection
            // unchanged.
            if (selectedapps == null) {
                return;
            }
            if (selectedapps.Trim( ) == "") {
                return;
            }
            // Example: "3,7" clears every checkbox and then checks the rows with ids 3 and 7; ",,"
            // splits into no entries, so nothing changes.
            string[] apps = selectedapps.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (apps.Length > 0) {
                // Cached so forwardPathWorker_RunWorkerCompleted can apply the same selection
                // again after a reload, which leaves every new row checked.
                _cachedappselection = selectedapps;
                ClearAppSelection();
                foreach (string appid in apps) {
                    SelectSingleApp(appid);
                }
            }
        }

        private string _cachedappselection;

        /// <summary>
        /// Get all of the available action scripts associated with outcomes. This is
        /// done so that we can find the associated script that correlates with an outcome
        /// from the actual forward path results.
        /// </summary>
        private void GetActionScripts() {

            // Clearing first means scripts deleted since the last load are dropped. Only
            // UserDefinedAction items are kept, and a duplicate name (case-insensitive) throws; on
            // the load worker that becomes e.Error, and under Start it becomes the error dialog in
            // btnBegin_Click.
            _scripts_by_outcome.Clear();
            List<ForwardPathItem> scripts = ReportFacade.RetrieveForwardPathLogicDefinitons();
            if (scripts != null) {
                foreach (var s in scripts) {
                    if (s.Type == ForwardPathType.UserDefinedAction) {
                        if (_scripts_by_outcome.ContainsKey(s.Name) ) {
                            throw new ApplicationException("Cannot continue while there are duplicate scripts with the name: " + s.Name );
                        }
                        // remember the script and the outcome for which it can be used (associated)
                        _scripts_by_outcome[s.Name] = s;
                    }
                }
            }
        }

        /// <summary>
        /// Reset all rows/apps to a status that indicates they are not started.
        /// </summary>
        private void ResetAllRowsStatus() {
            // A failure here is reported but does not stop btnBegin_Click from going on to select
            // and start.
            try {
                foreach (UltraDataRow row in applicationDatasource.Rows) {
                    row["Status"] = "Not Started";
                }
            } catch (Exception e) {
                var msg = new ThemedMessageBox("Post Processing Error", "Failed to reset the status of each item.", Resources.Error__ + e.Message);
                msg.ShowDialog(this);
            }
        }

        /// <summary>
        /// From the collection of "generic fields" (which represent columns with key/pair values)
        /// obtain the value for the column with the given name. If the column cannot be found, 
        /// then returns string.empty.
        /// </summary>
        /// <param name="fieldname"></param>
        /// <param name="singleapplication"></param>
        /// <returns></returns>
        private string GetGenericObjectFieldValue(string fieldname, IEnumerable<ForwardPathGenericObject> singleapplication) {
            // The first field whose name matches without regard to case wins. A missing field
            // gives string.Empty, so the int.Parse calls on sticky_application_id throw for an
            // application without that field, and the load ends in the error dialog.
            var match = singleapplication.FirstOrDefault(item => string.Compare(fieldname, item.FieldName, StringComparison.OrdinalIgnoreCase) == 0);
			return match != null ? match.FieldValue : string.Empty;
        }

        /// <summary>
        /// Run the forwardpath in the background, meanwhile while displaying a busy
        /// wait form to the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void forwardPathWorker_DoWork( object sender, DoWorkEventArgs e )
        {
            // Runs on the worker thread. Scripts are loaded before any row is built, so each
            // outcome can be matched as its row is added.
            GetActionScripts();

            // Get the background apps
            ForwardPathGenericObject[][] applications = ReportFacade.RetrieveForwardPathApplications() ;
            // Build the in-memory cache of applications with all fields required.
            var uicontext = (SynchronizationContext)e.Argument;
            // Grid data is only touched inside Send, which blocks until the UI thread has run the
            // delegate. e.Argument is the UI context that GenerateForwardPath captured.
            uicontext.Send(state => applicationDatasource.Rows.Clear(), null);
            // Zeroed here and incremented inside the row-building delegates, so it counts only the
            // rows from this load.
            _numassociatedactionscripts = 0;

            // we need to obtain specific sticky application deployed properties (install dir etc.) for each app
            List<int> sids = new List<int>( applications.Length );
            // Ids are collected first so the deployed-package details come back in one web service
            // call, not one call per application.
            foreach( var app in applications ) {
                sids.Add( int.Parse(GetGenericObjectFieldValue("sticky_application_id", app)) );
            }

            // call the webservice for the batch of details
            Dictionary<int, DeployedPackage> stickypackagesbyId = new Dictionary<int, DeployedPackage>();
            using (var moe = new BriveTor.ASM.Facades.ASMMoe()) {
                var stickypackages = moe.GetDeployedPackages(UserProfile.Instance.Session, sids.ToArray());
                foreach (var pkg in stickypackages) {
                    // Keyed by sticky id; if two packages share an id, the later one replaces the
                    // earlier.
                    stickypackagesbyId[pkg.StickyApplicationId.Value] = pkg;
                } 
            }
            
            // Each application's forward path result is computed on the worker thread. When no
            // package was returned for its id, pkg stays null and the row gets a default install
            // command, an empty working directory and no drive letter.
            foreach (ForwardPathGenericObject[] app in applications) {
                ForwardPathReportOutput fpro = ReportFacade.GetForwardPathResult(app);
                DeployedPackage pkg;
                stickypackagesbyId.TryGetValue(int.Parse(GetGenericObjectFieldValue("sticky_application_id", app)), out pkg );
                // Because Send is synchronous, each row is complete before the next application's
                // result is fetched.
                uicontext.Send(state => {
                UltraDataRow row = applicationDatasource.Rows.Add();

                // Every new row starts checked; SelectApps narrows this afterwards if a selection
                // was cached.
                row[Column_Selected] = true;
                row["app_sid"] = int.Parse(GetGenericObjectFieldValue("sticky_application_id", app));
                row["Name"] = GetGenericObjectFieldValue("Application", app);
                row["Manufacturer"] = GetGenericObjectFieldValue("Manufacturer", app);
                row["Version"] = GetGenericObjectFieldValue("Version", app);
                row["InstallCommand"] =  pkg == null ? BuildDefaultInstallCommand(app) : pkg.Command;
                row["Sourcepath"] = GetGenericObjectFieldValue("original source file", app);
                row["InstallWrkDir"] = pkg == null ? "" : pkg.Path;
                row["MapUNCPathDriveLetter"] = pkg == null ? null : (char?) pkg.DriveLetter;
                row["Outcome"] = fpro.Outcome;
                row["Status"] = "Not Started";

                // A null outcome, or an outcome with no script of that name, marks the row "No"
                // and leaves Task Description empty.
                if (fpro.Outcome != null) {
                    ForwardPathItem fpi;
                    if (_scripts_by_outcome.TryGetValue(fpro.Outcome, out fpi)) {
                        row["Associated Task Script"] = "Yes";
                        _numassociatedactionscripts++;
                        row["Task Description"] = fpi.Description;
                    } else {
                        row["Associated Task Script"] = "No";
                    }
                } else {
                    row["Associated Task Script"] = "No";
                }
                }, null);
            }
        }

        /// <summary>
        /// Builds a default install command from the application's source path.
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        private string BuildDefaultInstallCommand( ForwardPathGenericObject[] app) {
            // Examples: original file "setup.exe" gives "\"setup.exe\""; "app.msi" with Source
            // Path "app.msi" gives msiexec /i "app.msi"; Source Path "app.msi <- a.mst <- b.mst"
            // gives msiexec.exe /i "app.msi" TRANSFORMS="a.mst;b.mst".
            string source_path = GetGenericObjectFieldValue("Source Path", app);
            // The ?? fallback applies only when the field exists with a null value; a missing
            // field gives string.Empty, not null.
            string orig_source_file = GetGenericObjectFieldValue("original source file", app) ?? source_path;
            if( ! orig_source_file.EndsWith( ".MSI", StringComparison.InvariantCultureIgnoreCase )) {
                return string.Format("\"{0}\"", orig_source_file);
            }
            if( ! source_path.Contains("<-")){
                return "msiexec /i \"" + orig_source_file  + '"';
            }
            // foo.msi <- bar1.mst <- bar2.mst
            string[] parts = source_path.Split(new string[] { "<-" }, StringSplitOptions.None);
            if( parts.Length == 1) {
                return "msiexec /i \"" + orig_source_file + '"';
            }
            // if transforms are used use the original source file and return the transform string
            ForwardPathGenericObject source = app.First(item => string.Compare("Source Path", item.FieldName, StringComparison.OrdinalIgnoreCase) == 0);
            // Writes the bare MSI path back into the caller's Source Path entry, so later reads of
            // that field for this application see it without the transforms.
            source.FieldValue = parts[0].Trim();
            
            var result =  "msiexec.exe /i \"" + source.FieldValue + "\"";

            var transforms = "";
            // Transforms after the first part are trimmed and joined with semicolons, in the order
            // they appeared.
            for( int i = 1; i < parts.Length; i++ ) {
                if( transforms.Length != 0 ) {
                    transforms += ";";
                }
                transforms += parts[i].Trim();
            }
            // if we have transforms then return that string
            if( transforms.Length > 0) {
                result = result + ' ' + "TRANSFORMS=\"" + transforms + '"';
            }
            return result;
        }

        /// <summary>
        /// Background call is complete. Do any clean up e.g. hide the waiting
        /// form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void forwardPathWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // Closing the wait form ends the ShowDialog in GenerateForwardPath, and must happen
            // before the error dialog so that dialog is not hidden behind it.
            _waitform.Close();
            if (e.Error != null) {
                ThemedMessageBox tmb = new ThemedMessageBox("Forward Path Error", "Failed to initialise the forward path details", Resources.Error__ + e.Error.Message);
                tmb.ShowDialog(this);
                // On error the cached selection is not re-applied, so any rows already added stay
                // checked.
                return;
            }
            // Restores the user's earlier selection on top of the all-checked rows; with nothing
            // cached, SelectApps returns at once and every row stays checked.
            SelectApps(_cachedappselection);
        }

        /// <summary>
        /// Refreshes the forward path results in the background while showing a wait form.
        /// </summary>
        private void GenerateForwardPath() {
            InitialiseApplicationGrid();
            // A new wait form is built on each call, but it is shown only when the worker is idle;
            // a refresh while a load is running does nothing visible.
            _waitform = new BasicWaitForm("Executing Forward Path Logic....");
            
            if (forwardPathWorker.IsBusy == false) { 
                // Called on the UI thread, so SynchronizationContext.Current is the Windows Forms
                // context that the worker posts row updates back to.
                forwardPathWorker.RunWorkerAsync(SynchronizationContext.Current);
                _waitform.ShowDialog();
            }
        }

        public void SetStatus(string status) {
            // Writes into the same row as CurrentLog; _selections is only set once Start has run
            // GetSelectedApps.
            if (_currentapplicationindex < _selections.Count) {
                UltraDataRow ds = _selections[_currentapplicationindex];
                ds["Status"] = status;
            }
        }

        /// <summary>
        /// Move to the next selected application in the grid and initiate its associated
        /// action script if present.
        /// </summary>
        /// <returns></returns>
        public bool NextApplication() {
            // With 3 selections, index 0 moves to 1 and 1 moves to 2; at index 2 the test 2 < 2
            // fails, false is returned and the chain ends.
            if (_currentapplicationindex < (_selections.Count - 1)) {
                _currentapplicationindex++;
                return StartPostProcessing();
            }
            return false;
        }
        
        /// <summary>
        /// In a Forward Path Application row, inspect the Outcome column and use it to look up the 
        /// post processing script that should be associated with this application. If found, compile
        /// the script, populate its properties and execute it.
        /// 
        /// Otherwise just move on.
        /// </summary>
        /// <returns></returns>
        public bool StartPostProcessing() {

            // Both early returns give false, so btnBegin_Click keeps the buttons in the idle
            // state.
            if (_selections.Count == 0) {
                MessageBox.Show(this, Resources.You_do_not_have_any_applications_selected_, Resources.No_applications_selected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The count covers all loaded rows. If only unselected rows have scripts, this check
            // passes, the recursion below walks every selection without running anything, and the
            // result is false with no message.
            if (_numassociatedactionscripts == 0) {
                MessageBox.Show(this, Resources.There_are_no_associated_task_scripts_with_any_of_the_outcomes__To_create_a_task_script__use_the_Forward_Path_Editor_to_create_a_task_script_that_is_associated_to_an_outcome_, Resources.No_associated_task_scripts, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            var row = _selections[_currentapplicationindex];
            var outcome = row["Outcome"].ToString();
            ForwardPathItem fpi;

            // A row without a script moves straight on through NextApplication, so a run of such
            // rows recurses once per row until a script starts or the list ends.
            if (_scripts_by_outcome.TryGetValue(outcome, out fpi)) {
                // Enabled here because a script is about to start; SetGUI sets the same state once
                // btnBegin_Click or the completion handler gets true.
                btnCancel.Enabled = true;
                // we have a script associated with this row. Run it
                ActionScriptParams thread_param = new ActionScriptParams();
                // All row values are copied into the parameters on the UI thread, so the worker
                // never reads the grid.
                thread_param.BaseURL = WebServiceFactory.WebServicesBaseUrl;
                thread_param.SourceCode = fpi.Sourcecode;
                thread_param.app_details.SourcePath = row["Sourcepath"].ToString();
                thread_param.app_details.InstallCommand = row["InstallCommand"].ToString();
                thread_param.app_details.InstallWrkDir = row["InstallWrkDir"].ToString();
                // A missing drive letter is read back as DBNull.Value and is passed on as null.
                thread_param.app_details.MapUNCPath = row["MapUNCPathDriveLetter"] == DBNull.Value ? null : (char?)row["MapUNCPathDriveLetter"];
                thread_param.app_details.Id = Convert.ToInt32(row["app_sid"]);
                thread_param.app_details.Name = row["Name"].ToString();
                thread_param.app_details.Manufacturer = row["Manufacturer"].ToString();
                thread_param.app_details.Version = row["Version"].ToString();
                // Only one script runs at a time: the next is started from
                // actionScriptworker_RunWorkerCompleted, when the worker is no longer busy.
                actionScriptworker.RunWorkerAsync(thread_param);
                return true;
            }
            return this.NextApplication();
        }

        /// <summary>
        /// Creates a copy of the selected application rows for post processing. This prevents the chance of another
        /// thread editing the selections while we are accessing them here to do the post processing.
        /// </summary>
        private void GetSelectedApps() {
            // Rows are taken in data source order. The list holds the same row objects, so status
            // and log writes to them show in the grid.
            _selections = new List<UltraDataRow>();
            foreach (UltraDataRow r in applicationDatasource.Rows) {
                if (Convert.ToBoolean(r[Column_Selected])) {
                    _selections.Add(r);
                }
            }
        }

        /// <summary>
        /// On start scripting, by setting the current application index to 0 it begins the cascade
        /// of associated scripts executions for each app row, culminating in the setting of this index
        /// to its maximum value when the last script has finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBegin_Click(object sender, EventArgs e) {
            // Scripts are reloaded before starting so edits made since the last load are used,
            // then statuses are reset and the checked rows are captured. _currentapplicationindex
            // is already 0 here, from its default or from the last SetGUI(false).
            if (applicationDatasource.Rows.Count == 0) {
                MessageBox.Show(this, Resources.There_are_no_rows_to_process, Resources.Nothing_to_process);
                return;
            }
            try {
                GetActionScripts();
                ResetAllRowsStatus();
                GetSelectedApps();
                bool ok = this.StartPostProcessing();
                // true means a script was started, so the buttons switch to the running state; if
                // this block throws, the buttons are left as they were.
                SetGUI(ok);
            } catch (Exception ex) {
                ThemedMessageBox tmb = new ThemedMessageBox( Resources.Error, Resources.There_was_an_error_while_starting_the_processing, Resources.Error__ + ex.Message);
                tmb.ShowDialog();
            }
        }
        
        /// <summary>
        /// Runs the script in a background thread while the UI is accessible for control (apart from editting!)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void actionScriptworker_DoWork(object sender, DoWorkEventArgs e) {
            // Runs on the worker thread and reads only the prepared parameters. The executor
            // compiles the source and is disposed once the script returns, and an exception ends
            // up in e.Error for the completion handler.
            ActionScriptParams myparams = (ActionScriptParams)e.Argument;
            ScriptExecutor.CompileParams cp = new ScriptExecutor.CompileParams {
                Script = myparams.SourceCode
            };

            using (ScriptExecutor sexec = new ScriptExecutor(cp)) { 

            // The form itself is handed to HandlesStatusChange, which is how the running script
            // can reach this screen.
            var asmfns = new ScriptingCallback();
            ScriptParams sp = new ScriptParams {
                WebToken = UserProfile.Instance.Session,
                WebServicesBaseUrl = myparams.BaseURL,
                ApplicationDetails = myparams.app_details,
                LanroNiaFunctions = asmfns,
                AcceptsStatus = new HandlesStatusChange(this),
            };

                // this will run the script (synchronously)
                sexec.RunScript(sp);
            }
        }

        /// <summary>
        /// The script has completed so move to the next selected application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void actionScriptworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Starts false so the finally block returns the screen to idle unless a next script
            // really started. Choosing Cancel in the error dialog or a pending cancel request both
            // end the chain this way.
            bool scriptsrunning = false;
            try {
                if (e.Error != null) {
                    ThemedMessageBox tmb = new ThemedMessageBox("Error while running script", "There was an error while running the script for an application. Click OK to continue, or Cancel to abort the remaining application scripts", Resources.Error__ + e.Error.Message, boolShowCancel: true);
                    DialogResult dr = tmb.ShowDialog();
                    if (dr == DialogResult.Cancel) {
                        return;
                    }
                }
                try {
                    if (!this._cancelrequested) { 
                        scriptsrunning = NextApplication();
                    }
                } catch (Exception ex) {
                    ThemedMessageBox tmb = new ThemedMessageBox(Resources.Error, "There was an error while starting the next file's processing", Resources.Error__ + ex.Message);
                    tmb.ShowDialog();
                }
            } finally {
                SetGUI(scriptsrunning);
            }
        }

        /// <summary>
        /// Sets the start/cancel state of the buttons.
        /// </summary>
        /// <param name="scripts_running"></param>
        private void SetGUI(bool scripts_running) {
            // Begin and Cancel are always opposite, and Refresh is blocked while running because a
            // reload would rebuild rows that _selections still points to. ScriptsRunning reads
            // btnBegin.Enabled, so this method is what defines the running state.
            btnBegin.Enabled = ! scripts_running;
            btnCancel.Enabled = scripts_running;
            btnRefresh.Enabled = !scripts_running;
            if( ! scripts_running ) {
                // Clearing the flag and the index here lets the next Start begin from the first
                // selection without a stale cancel.
                _cancelrequested = false;
                _currentapplicationindex = 0;
            }
        }

        /// <summary>
        /// Hide certain fields from the user and set up the checkbox column.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridSampleoutput_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            // RowSelect replaces the designer's EditAndSelectText; together with the designer's
            // AllowUpdate False, the checkbox is toggled only by the ClickCell handler.
            this.gridSampleoutput.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            // app_sid and Log stay in the data for processing but are hidden; the Log text is
            // shown in txtLog when a row is clicked.
            if (gridSampleoutput.Rows.Band.Columns.Exists("app_sid")) {
                gridSampleoutput.Rows.Band.Columns["app_sid"].Hidden = true;
            }
            if (gridSampleoutput.Rows.Band.Columns.Exists("Log")) {
                gridSampleoutput.Rows.Band.Columns["Log"].Hidden = true;
            }
            if (gridSampleoutput.Rows.Band.Columns.Exists(Column_Selected)) {
                gridSampleoutput.Rows.Band.Columns[Column_Selected].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                // The caption is blanked so the header shows only the checkbox that selects all
                // rows.
                gridSampleoutput.Rows.Band.Columns[Column_Selected].Header.Caption = "";
                gridSampleoutput.EventManager.AllEventsEnabled = true;
                gridSampleoutput.EventManager.SetEnabled(GridEventIds.CheckStateChanged, true);
                e.Layout.Bands[0].Columns[Column_Selected].CellActivation = Activation.AllowEdit;
                // Keeps the checkbox column narrow, between 19 and 25 pixels.
                e.Layout.Bands[0].Columns[Column_Selected].MinWidth = 19;
                e.Layout.Bands[0].Columns[Column_Selected].MaxWidth = 25;
            }
        }

        /// <summary>
        /// Handles the case of clicking a checkbox and also the case of displaying the associated log file
        /// for a given app row. Logs are always captured in the Log column but only visible when shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridSampleoutput_ClickCell(object sender, ClickCellEventArgs e) {
            // Clicking any cell shows that row's stored log, before the checkbox test below.
            txtLog.Text = e.Cell.Row.Cells["Log"].Text;
            if (e.Cell.Column.Key == Column_Selected) {
                // Rows without a bound data object, such as group-by rows, are skipped.
                if (e.Cell.Row.ListObject == null) {
                    return;
                }
                var dr = (UltraDataRow)e.Cell.Row.ListObject;
                // Flips the bound value directly, because grid editing is switched off.
                dr[Column_Selected] = !(bool)dr[Column_Selected];
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e) {
            // The log box is cleared because the rows, and their logs, are about to be rebuilt.
            this.txtLog.Text = "";
            this.GenerateForwardPath();
        }

        /// <summary>
        /// Requests that no further application scripts are started while scripts are running.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e) {
            // Cancel only stops further scripts from starting; the running one finishes, and the
            // button is disabled so the request is made once.
            if( this.ScriptsRunning) {
                _cancelrequested = true;
                this.btnCancel.Enabled = false;
            }
        }

        /// <summary>
        /// Action buttons are opposite to each other so if one is enabled,
        /// start is not.
        /// </summary>
        private bool ScriptsRunning {
            get {
                // Derived from btnBegin rather than stored, so it is only correct while SetGUI is
                // what sets that button.
                return ! btnBegin.Enabled;
            }
        }

        /// <summary>
        /// Verify if we can close the screen, e.g. if post processing is underway then it should
        /// not be permitted.
        /// </summary>
        /// <returns></returns>
        public override bool CanClose()
        {
            // Closing is refused while a chain is running, since the workers and rows would still
            // be in use.
            if( ! this.ScriptsRunning ) {
                return true;
            }
            MessageBox.Show(this, Resources.ForwardPathPostProcessing_CanClose_, Resources.Cannot_Close);
            return false;
        }
        /// <summary>
        /// Sets every app as selected.
        /// </summary>
        public void SelectAll() {
            // Setting the column on each row also updates the synchronised header checkbox.
            applicationDatasource.Rows.OfType<UltraDataRow>().ToList().ForEach(r => r[Column_Selected] = true);
        }
        /// <summary>
        /// Sets every app as not selected.
        /// </summary>
        public void DeselectAll() {
            applicationDatasource.Rows.OfType<UltraDataRow>().ToList().ForEach(r => r[Column_Selected] = false);
        }

        public void InvertSelection() {
            // Both lists are built before anything changes, so no row is flipped twice; a checked
            // row becomes unchecked and the reverse.
            var selrows = applicationDatasource.Rows.OfType<UltraDataRow>().Where(r => (bool)r[Column_Selected]).ToList();
            var unselrows = applicationDatasource.Rows.OfType<UltraDataRow>().Where(r => !(bool)r[Column_Selected]).ToList();
            selrows.ForEach(r => r[Column_Selected] = false);
            unselrows.ForEach(r => r[Column_Selected] = true);
        }

        protected override void Dispose(bool disposing) {
            // applicationDatasource was created with components, so it is disposed here along with
            // the other members of that container.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the button clicks, the grid's InitializeLayout and
        /// ClickCell, and both workers' DoWork and RunWorkerCompleted to the methods above; those
        /// handlers are the only link between the controls and the processing logic.
        /// </summary>
        private void InitializeComponent() {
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
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.btnBegin = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnTestReportExport = new System.Windows.Forms.ToolStripButton();
            this.gridSampleoutput = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.applicationDatasource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.txtLog = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblStatus = new System.Windows.Forms.Label();
            this.actionScriptworker = new System.ComponentModel.BackgroundWorker();
            this.forwardPathWorker = new System.ComponentModel.BackgroundWorker();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.galnorioToolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSampleoutput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationDatasource)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCancel,
            this.btnBegin,
            this.toolStripSeparator1,
            this.btnRefresh,
            this.btnTestReportExport});
            this.galnorioToolStrip1.Location = new System.Drawing.Point(3, 3);
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.galnorioToolStrip1.Size = new System.Drawing.Size(954, 27);
            this.galnorioToolStrip1.TabIndex = 10;
            this.galnorioToolStrip1.Text = "galnorioToolStrip1";
            // 
            // btnCancel
            // 
            this.btnCancel.Image = Images.stop;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(63, 20);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBegin
            // 
            this.btnBegin.Image = Images.media_play_16;
            this.btnBegin.Name = "btnBegin";
            this.btnBegin.Size = new System.Drawing.Size(51, 20);
            this.btnBegin.Text = "Start";
            this.btnBegin.Click += new System.EventHandler(this.btnBegin_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = Images.refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(66, 20);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnTestReportExport
            // 
            this.btnTestReportExport.Image = Images.gears_run;
            this.btnTestReportExport.Name = "btnTestReportExport";
            this.btnTestReportExport.Size = new System.Drawing.Size(123, 20);
            this.btnTestReportExport.Text = "Test Report Export";
            // 
            // gridSampleoutput
            // 
            this.gridSampleoutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSampleoutput.DataSource = this.applicationDatasource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridSampleoutput.DisplayLayout.Appearance = appearance1;
            this.gridSampleoutput.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridSampleoutput.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridSampleoutput.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridSampleoutput.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridSampleoutput.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridSampleoutput.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridSampleoutput.DisplayLayout.MaxColScrollRegions = 1;
            this.gridSampleoutput.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridSampleoutput.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridSampleoutput.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridSampleoutput.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.gridSampleoutput.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.gridSampleoutput.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gridSampleoutput.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridSampleoutput.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridSampleoutput.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridSampleoutput.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridSampleoutput.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridSampleoutput.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridSampleoutput.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.gridSampleoutput.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.gridSampleoutput.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridSampleoutput.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.gridSampleoutput.DisplayLayout.Override.RowAppearance = appearance11;
            this.gridSampleoutput.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridSampleoutput.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridSampleoutput.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
            this.gridSampleoutput.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridSampleoutput.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridSampleoutput.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridSampleoutput.Location = new System.Drawing.Point(2, 2);
            this.gridSampleoutput.Name = "gridSampleoutput";
            this.gridSampleoutput.Size = new System.Drawing.Size(952, 424);
            this.gridSampleoutput.TabIndex = 19;
            this.gridSampleoutput.Text = "ErrorView";
            this.gridSampleoutput.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridSampleoutput_InitializeLayout);
            this.gridSampleoutput.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.gridSampleoutput_ClickCell);
            // 
            // txtLog
            // 
            this.txtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLog.BackColor = System.Drawing.Color.White;
            this.txtLog.Location = new System.Drawing.Point(99, 59);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLog.Size = new System.Drawing.Size(852, 261);
            this.txtLog.TabIndex = 21;
            this.txtLog.WordWrap = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(99, 23);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(852, 23);
            this.progressBar1.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(25, 13);
            this.label6.TabIndex = 24;
            this.label6.Text = "Log";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Progress";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Status";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 30);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gridSampleoutput);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblStatus);
            this.splitContainer1.Panel2.Controls.Add(this.txtLog);
            this.splitContainer1.Panel2.Controls.Add(this.label6);
            this.splitContainer1.Panel2.Controls.Add(this.progressBar1);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.label4);
            this.splitContainer1.Size = new System.Drawing.Size(954, 756);
            this.splitContainer1.SplitterDistance = 429;
            this.splitContainer1.TabIndex = 26;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(96, 5);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(37, 13);
            this.lblStatus.TabIndex = 26;
            this.lblStatus.Text = "Status";
            // 
            // actionScriptworker
            // 
            this.actionScriptworker.WorkerReportsProgress = true;
            this.actionScriptworker.WorkerSupportsCancellation = true;
            this.actionScriptworker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.actionScriptworker_DoWork);
            this.actionScriptworker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.actionScriptworker_RunWorkerCompleted);
            // 
            // forwardPathWorker
            // 
            this.forwardPathWorker.WorkerReportsProgress = true;
            this.forwardPathWorker.WorkerSupportsCancellation = true;
            this.forwardPathWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.forwardPathWorker_DoWork);
            this.forwardPathWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.forwardPathWorker_RunWorkerCompleted);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // ForwardPathPostProcessing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ForwardPathPostProcessing";
            this.Size = new System.Drawing.Size(960, 789);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSampleoutput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationDatasource)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
