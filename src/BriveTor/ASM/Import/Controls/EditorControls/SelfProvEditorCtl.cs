/*
 * Edits one self-provisioning item (the InstallCaptureChild) and shows the result: its execution
 * profiles, quick-edit values, Automatic and Load Input File flags, the expanded launch command
 * and the published manifest path. It also shows the capture log and exports a package zip.
 * Setting InstallCaptureChild subscribes to the item's PropertyChanged, so any model change calls
 * RefreshRenderControl. While RefreshRenderControl fills controls from code, the isRefreshing flag
 * stops the selection and text handlers from writing back to the model. The first edit of a
 * profile swaps in a clone whose name ends in "*", and later edits keep using that marked profile.
 * Auto-click counters on the parent SelfProvisioning form follow the profile's use-auto-click
 * replaceable.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using AppCapture;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Ionic.Zip;
using TaskManager.Tasks;
using ClientWrapperUI;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    /// <summary>
    ///  Self provisioning process rendering control
    /// </summary>
    partial class SelfProvEditorCtl : UserControl
    {
        /// <summary>
        /// Supplies the Replaceables passed to the profile editor, so it must be set before the
        /// Edit Profile button is used.
        /// </summary>
        public SelfProvisioning.Config Config { get; set; }
        public string LaunchCommandText
        {
            get
            {
                string sCommandText = "";
                // If several commands are named "Launch Command", the last one wins. If there are
                // none, the label gets an empty string.
                foreach (VMExecutionProfile.Command command in installCaptureChild.ProcessingFile.ExecutionProfile.Commands)
                {
                    if (command.Name == "Launch Command")
                    {
                        // The output folder and file name are left as the literal placeholders
                        // "{output_folder}" and "{output_filename}".
                        sCommandText = command.BuildCommandLine(installCaptureChild.ProcessingFile.FileFullName, "{output_folder}", "{output_filename}");
                        sCommandText = VMExecutionProfile.Command.ExpandReplaceables(sCommandText, installCaptureChild.ProcessingFile.ExecutionProfile.ProfileReplaceables, false, true);
                    }
                }
                return sCommandText;
            }
        }
        
        public InstallCaptureChild InstallCaptureChild 
        {
            get
            {
                return installCaptureChild;
            }
            set
            {
                // Assigning the same instance again returns early, which avoids a second
                // subscription and a redundant refresh.
                if (installCaptureChild == value)
                {
                    return;
                }
                if (installCaptureChild != null)
                {
                    // Detach from the old item so its later changes no longer redraw this control.
                    installCaptureChild.PropertyChanged -= installCaptureChild_PropertyChanged;
                }
                installCaptureChild = value;
                // When the new value is null, RefreshRenderControl returns at once and the
                // controls keep their previous contents.
                RefreshRenderControl();
                if (installCaptureChild != null)
                {
                    installCaptureChild.PropertyChanged += installCaptureChild_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Events handler for a property change in a Selfprovisioning process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void installCaptureChild_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RefreshRenderControl();
        }

        /// <summary>
        /// The replaceable name and value that mean "use auto-click", read from application
        /// settings when the control is constructed.
        /// </summary>
        private string _useAutoClickRepName = Properties.Settings.Default.UseAutoClickReplaceableName;
        private string _useAutoClickRepValue = Properties.Settings.Default.UseAutoClickReplaceableValue;
        /// <summary>
        /// Parent import form, found lazily by GetImportFormInstance and then cached.
        /// </summary>
        private SelfProvisioning _importFormInstance;
        /// <summary>
        /// True while controls are filled from code. Handlers check it so they do not treat
        /// programmatic changes as user edits.
        /// </summary>
        private bool isRefreshing;
        private InstallCaptureChild installCaptureChild;

        public SelfProvEditorCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handler for check changed in for a selfprovisioning
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            // Both check boxes share this handler. Each writes the same flag to the processing
            // file and to the item. It is not guarded by isRefreshing, so a refresh also writes
            // the same values back.
            if (sender == chkAutomatic)
            {
                installCaptureChild.ProcessingFile.Automatic = chkAutomatic.Checked;
                installCaptureChild.Automatic = chkAutomatic.Checked;
            }
            else if (sender == chkLoadInputFile)
            {
                installCaptureChild.ProcessingFile.SetOutputFileToInputFile = chkLoadInputFile.Checked;
                installCaptureChild.LoadInputFile = chkLoadInputFile.Checked;
            }
        }

        /// <summary>
        /// Event handler for text change in quick edit box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtQuickEdit_TextChanged(object sender, EventArgs e)
        {
            // Any exception raised while applying the edit is caught and ignored.
            try
            {
                if (!isRefreshing)
                {


                    VMExecutionProfile profile = installCaptureChild.ProcessingFile.ExecutionProfile;

                    // A trailing "*" marks a profile that has already been customised for this
                    // item.
                    bool profileUpdated = profile.Name.EndsWith("*");

                    if (!profileUpdated)
                    {
                        // On the first edit, a profile named "Default" is cloned and renamed
                        // "Default*". The next edit finds the "*" and skips this block.
                        profile = (VMExecutionProfile) profile.Clone();
                        profile.Name += "*";
                        installCaptureChild.SetExecutionProfile(profile, false);
                    }

                    // Stores the typed text against whichever field is selected in the quick-edit
                    // combo.
                    installCaptureChild.SetQuickEditValue(cboQuickEdit, txtQuickEdit.Text);

                    // txtQuickEdit.IsUpdating is passed as needToUpdate. When it is true, the
                    // auto-click counters are left alone.
                    RefreshTopLevelAutoClickCheckbox(((UltraTextEditor) sender).UIElement.Control, cboQuickEdit.Text, txtQuickEdit.Text, txtQuickEdit.IsUpdating);

                    RefreshRenderControl();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Event handler for customizing or editing a process profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEditProfile_Click(object sender, EventArgs e)
        {

            // The dialog edits the current profile together with the configured replaceables. Any
            // result other than OK discards the changes.
            ExecutionProfileEditor xpe = new ExecutionProfileEditor(installCaptureChild.ProcessingFile.ExecutionProfile, Config.Replaceables);
            DialogResult outcome = xpe.ShowDialog(this);
            if (outcome == DialogResult.OK)
            {
                // profileUpdated records whether the edited profile already carried the "*" and is
                // passed on to SetExecutionProfile.
                bool profileUpdated = xpe.Profile.Name.EndsWith("*");
                if (!profileUpdated)
                {
                    xpe.Profile.Name += "*";
                }

                installCaptureChild.SetExecutionProfile(xpe.Profile, profileUpdated);
                RefreshRenderControl();
            }
       }

        /// <summary>
        /// Update Profile
        /// </summary>
        /// <param name="profile"></param>
        private void UpdateProfile(VMExecutionProfile profile)
        {

            // The profile is assigned first so PerformProfileAutoCustomisation works on it.
            // Because of short-circuiting, that method runs only for profiles not yet marked with
            // "*".
            installCaptureChild.ProcessingFile.ExecutionProfile = profile;
            if (!(installCaptureChild.ProcessingFile.ExecutionProfile.Name.EndsWith("*")) && installCaptureChild.ProcessingFile.PerformProfileAutoCustomisation())
            {
                // auto customisation of profile options has occured ...
                isRefreshing = true;
                // When auto-customisation reports a change, the profile is replaced by a clone
                // marked with "*", the same scheme txtQuickEdit_TextChanged uses.
                profile = (VMExecutionProfile)profile.Clone();
                profile.Name += "*";
                installCaptureChild.SetExecutionProfile(profile, false);
                isRefreshing = false;
            }

            RefreshRenderControl();
        }

        /// <summary>
        /// Event handler for profile selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboProfile_SelectionChanged(object sender, EventArgs e)
        {
            if (cboProfile.SelectedItem != null)
            {
                if (!isRefreshing)
                {
                    ValueListItem item = cboProfile.SelectedItem;
                    var profile = item.DataValue as VMExecutionProfile;
                    // If the profile has no auto-click replaceable, an empty string is used, which
                    // counts as not using auto-click.
                    string useAutoClickValue = profile.ProfileReplaceables.ContainsKey(_useAutoClickRepName) ? profile.ProfileReplaceables[_useAutoClickRepName] : String.Empty;
                    // needToUpdate is false, so choosing a profile always lets the auto-click
                    // counters be adjusted.
                    RefreshTopLevelAutoClickCheckbox(((UltraComboEditor) sender).UIElement.Control, _useAutoClickRepName, useAutoClickValue, false);

                    UpdateProfile(profile);
                }
            }
        }

        /// <summary>
        /// Event handler for quick edit selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboQuickEdit_SelectionChanged(object sender, EventArgs e)
        {
            if (cboQuickEdit.SelectedItem != null )
            {
                if (!isRefreshing)
                {
                    // Raising the flag stops the Text assignment below from re-entering
                    // txtQuickEdit_TextChanged and writing the same value back.
                    isRefreshing = true;
                    txtQuickEdit.Text = installCaptureChild.GetQuickEditText(cboQuickEdit);
                    installCaptureChild.LastUsedQuickEditIndex = cboQuickEdit.SelectedIndex;
                    // The text box is enabled only when the combo has at least one field to edit.
                    txtQuickEdit.Enabled = cboQuickEdit.Items.Count != 0;
                    isRefreshing = false;
                }
            }
        }
    #region Common methods
        /// <summary>
        /// Common method for Use Auto-click top level checkbox refresh
        /// </summary>
        /// <param name="control"></param>
        /// <param name="replaceableName"></param>
        /// <param name="currentAutoClickValue"></param>
        /// <param name="needToUpdate"></param>
        private void RefreshTopLevelAutoClickCheckbox(Control control, string replaceableName, string currentAutoClickValue, bool needToUpdate)
        {
            // Acts only on the use-auto-click replaceable, and not while the text editor reports
            // that it is updating.
            if (replaceableName != _useAutoClickRepName || needToUpdate) return;

            var form = GetImportFormInstance(control);

            if(form == null) return;

            // Counters move only when the value crosses the configured auto-click value. For
            // example, if the previous text was "" and the new text equals the value,
            // useAutoClickCount rises by 1 and notUseAutoClickCount falls by 1. Changing away from
            // the value reverses this. Any other change leaves both counters as they are.
            if (currentAutoClickValue == _useAutoClickRepValue && currentAutoClickValue != InstallCaptureChild.UseAutoClickPrevText) {
                form.useAutoClickCount = form.useAutoClickCount + 1;
                form.notUseAutoClickCount = form.notUseAutoClickCount - 1;
            }
            else if (!(currentAutoClickValue == _useAutoClickRepValue) && InstallCaptureChild.UseAutoClickPrevText == _useAutoClickRepValue)
            {
                form.useAutoClickCount = form.useAutoClickCount - 1;
                form.notUseAutoClickCount = form.notUseAutoClickCount + 1;        
            }

            // The current value is saved as the baseline for the next comparison before the form
            // redraws its option.
            InstallCaptureChild.UseAutoClickPrevText = currentAutoClickValue;
            form.RefreshAutoClickOption();
        }

        /// <summary>
        /// Common methods used to get import form instance
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private SelfProvisioning GetImportFormInstance(Control control)
        {
            if (_importFormInstance == null)
            {
                // Walks exactly four Parent levels up, so a shallower parent chain throws a
                // NullReferenceException. If the ancestor is not a SelfProvisioning form, null is
                // returned and the lookup is tried again on the next call.
                var beginUltraTextEditor = control.Parent.Parent.Parent.Parent;

                if (beginUltraTextEditor is SelfProvisioning)
                    _importFormInstance = (SelfProvisioning) beginUltraTextEditor;
            }

            return _importFormInstance;
        }
        #endregion

        /// <summary>
        /// Refresh rendering control
        /// </summary>
        public void RefreshRenderControl()
        {
            if (installCaptureChild == null) return;

            // Suppresses the selection and text handlers while combos and text boxes are
            // repopulated.
            isRefreshing = true;
            cboProfile.Items.Clear();

            int selectedItem = -1;
            int ctr = 0;
            foreach (VMExecutionProfile profile in installCaptureChild.Profiles)
            {
                cboProfile.Items.Add(profile);
                // The current profile is matched by reference. If it is not in Profiles, index -1
                // leaves the combo with no selection.
                if (profile == installCaptureChild.ProcessingFile.ExecutionProfile)
                {
                    selectedItem = ctr;
                }
                ctr++;
            }
            cboProfile.SelectedIndex = selectedItem;

            installCaptureChild.InitQuickEditCombo(cboQuickEdit);
            chkAutomatic.Checked = installCaptureChild.Automatic;
            // Load Input File is offered only when the extension is "msi", in any letter case.
            chkLoadInputFile.Enabled = installCaptureChild.ProcessingFile.FileExtension.ToLower() == "msi";
            chkLoadInputFile.Checked = installCaptureChild.LoadInputFile;
            txtQuickEdit.Text = installCaptureChild.GetQuickEditText(cboQuickEdit);
            lblLaunchCommand.Text = LaunchCommandText;
            txtQuickEdit.Enabled = cboQuickEdit.Items.Count != 0;

            SelfProvPackage package = installCaptureChild.ProcessingFile as SelfProvPackage;

            // A processing file that is not a SelfProvPackage, or a database null in
            // PublishedFile, gives an empty manifest path.
            object manifestFile = package == null ? string.Empty : package.Row["PublishedFile"];
            if (manifestFile == DBNull.Value)
            {
                manifestFile = string.Empty;
            }
            this.txtManifestFile.Text = (string)manifestFile;

            isRefreshing = false;
        }

        /// <summary>
        /// Event handlerfor the copy button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopyManifest_Click(object sender, EventArgs e)
        {
            try
            {
                // A clipboard failure, such as another process holding the clipboard, is reported
                // in a message box.
                Clipboard.SetData(DataFormats.StringFormat, this.txtManifestFile.Text);
            }
            catch 
            {
                ShowError("Failed to set the clipboard data");
            }
        }

        /// <summary>
        /// Shows an error message
        /// </summary>
        /// <param name="p"></param>
        private void ShowError(string p)
        {
            MessageBox.Show(this, p, "Error");
        }

        /// <summary>
        /// Event handler for showing capture log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShowLog_Click(object sender, EventArgs e)
        {
            try
            {
                SelfProvPackage package = this.InstallCaptureChild.ProcessingFile as SelfProvPackage;
                // A processing file that is not a SelfProvPackage makes package null. The
                // resulting exception is reported by the catch below.
                if (package.Manifest != null && !string.IsNullOrEmpty(package.Manifest.LogFile) ) 
                {
                    // FileShare.ReadWrite lets the log be read even while another process still
                    // has it open for writing.
                    using (FileStream fs = new FileStream(package.Manifest.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            var msgBox = new ThemedMessageBox("Application Capture Log", "Log for: " + package.Manifest.InputFile, sr.ReadToEnd());
                            msgBox.btnCancel.Visible = false;
                            // Word wrap is turned off and the box is tripled in size so long log
                            // lines stay readable.
                            msgBox.txtMessage.WordWrap = false;
                            msgBox.Height *= 3;
                            msgBox.Width *= 3;
                            msgBox.ShowDialog(this);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure to open or read the log is shown in a themed box without a Cancel
                // button.
                new ThemedMessageBox("Application Capture Log", "Error retrieving log", ex.Message) { btnCancel = { Visible = false } }.ShowDialog(this);
            }
        }

        /// <summary>
        /// Event handler for exporting capture binary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                var package = this.InstallCaptureChild.ProcessingFile as SelfProvPackage;
                // Export requires a recorded published file that still exists on disk. Otherwise
                // the user is asked to publish first.
                if(package.Row["PublishedFile"] == null ||
                    package.Row["PublishedFile"] == DBNull.Value ||
                    !File.Exists((string)package.Row["PublishedFile"]))
                {
                    MessageBox.Show(this, "The published file does not exist. Please publish first", "Export error");
                    return;
                }

                string pkgPath = (string)package.Row["PublishedFile"];
                string profilePath = package.Manifest.ExecutionProfilePath;
                string folder = Path.GetDirectoryName(pkgPath);

                // Default output sits next to the published file. For example, a published file in
                // C:\out and the input D:\apps\setup.exe give C:\out\setup.exe.appcapture_pkg.
                string outputPkgPath = Path.Combine(folder, Path.GetFileName(package.Manifest.InputFile) + ".appcapture_pkg");

                var form = new SelfProvExportForm(outputPkgPath);
                form.ClientInputPath = package.Manifest.InputFile;
                form.ResultsFolder = folder;

                // Any dialog result other than Cancel continues with the export, using the paths
                // the user may have changed.
                if (form.ShowDialog(this) != DialogResult.Cancel)
                {
                    // The fixup records the client-side input path and results folder, plus the
                    // package Guid.
                    ExportFixup fixup = new ExportFixup()
                    {
                        ClientInputPath = form.ClientInputPath,
                        ClientResultFolder = form.ResultsFolder,
                        Guid = package.Guid
                    };

                    // The fixup XML is written beside the published file with ".fixup" appended,
                    // replacing any existing file.
                    string fixupPath = (string) package.Row["PublishedFile"] + ".fixup";
                    using (FileStream fs = new FileStream(fixupPath, FileMode.Create, FileAccess.Write))
                    {
                        var serializer = new XmlSerializer(typeof (ExportFixup));
                        serializer.Serialize(fs, fixup);
                    }

                    using (ZipFile zip = new ZipFile())
                    {
                        // Lets entry names with non-ASCII characters be stored in Unicode.
                        zip.UseUnicodeAsNecessary = true;
                        // The fixup, the execution profile and the published package are all
                        // placed at the root of the archive.
                        zip.AddFiles(new string[] { fixupPath, profilePath, pkgPath}, "");
                        zip.Save(form.PackagePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during export, including a missing manifest, is reported with its
                // exception message.
                MessageBox.Show(this, "Error occurred: " + ex.Message, "Error Exporting");
            }
        }
    }
}
