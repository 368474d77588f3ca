using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;
using TaskManager.Tasks;

namespace BriveTor.ASM.Import.Controls.EditorControls.EditorClasses
{
    /// <summary>
    /// Install capture settings of a file: execution profile, quick edit of its replaceables, automatic run
    /// </summary>
    class InstallCaptureChild : INotifyPropertyChanged
    {
        private IProcessingFile file;
        private List<VMExecutionProfile> profiles;
        private bool automatic;
        private bool loadInputFile;
        private int lastUsedQuickEditIndex = 0;

        /// <summary>
        /// Last "use auto-click" replaceable value seen by the editors (counts of the top level checkbox)
        /// </summary>
        public static string UseAutoClickPrevText = String.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public InstallCaptureChild(IProcessingFile file, List<VMExecutionProfile> profiles)
        {
            this.file = file;
            // The list is copied, so customised profiles added here do not change the caller's
            // list.
            this.profiles = new List<VMExecutionProfile>(profiles);
            // Both flags are read from the file only once. Later changes must be set on both, as
            // InstallCaptureChildCtl does.
            this.automatic = file.Automatic;
            this.loadInputFile = file.SetOutputFileToInputFile;
        }

        public IProcessingFile ProcessingFile
        {
            get { return this.file; }
        }

        public List<VMExecutionProfile> Profiles
        {
            get { return this.profiles; }
        }

        public bool Automatic
        {
            get { return this.automatic; }
            set
            {
                // No event is raised for an unchanged value, so listeners only refresh on real
                // changes.
                if (this.automatic == value) return;
                this.automatic = value;
                this.OnPropertyChanged("Automatic");
            }
        }

        public bool LoadInputFile
        {
            get { return this.loadInputFile; }
            set
            {
                if (this.loadInputFile == value) return;
                this.loadInputFile = value;
                this.OnPropertyChanged("LoadInputFile");
            }
        }

        public int LastUsedQuickEditIndex
        {
            get { return this.lastUsedQuickEditIndex; }
            set { this.lastUsedQuickEditIndex = value; }
        }

        /// <summary>
        /// Sets the file's profile; a profile customised for this file ("name*") joins the list,
        /// or replaces the current one when it was already customised (profileUpdated)
        /// </summary>
        public void SetExecutionProfile(VMExecutionProfile profile, bool profileUpdated)
        {
            // The index is looked up before the file's profile is replaced. With -1 (not in the
            // list) the profile is appended even when profileUpdated is true.
            int index = this.profiles.IndexOf(this.file.ExecutionProfile);
            if (profileUpdated && index >= 0)
            {
                this.profiles[index] = profile;
            }
            else
            {
                this.profiles.Add(profile);
            }
            this.file.ExecutionProfile = profile;
        }

        /// <summary>
        /// Fills the quick edit combo with the replaceables of the file's profile
        /// </summary>
        public void InitQuickEditCombo(UltraComboEditor combo)
        {
            combo.Items.Clear();
            foreach (string name in this.file.ExecutionProfile.ProfileReplaceables.Keys)
            {
                combo.Items.Add(name, name);
            }
            if (combo.Items.Count != 0)
            {
                // The last index is kept while it is still in range, otherwise the first item is
                // used: last 5 with 3 items selects 0. With no replaceables the combo has no
                // selection.
                combo.SelectedIndex = this.lastUsedQuickEditIndex < combo.Items.Count ? this.lastUsedQuickEditIndex : 0;
            }
        }

        public string GetQuickEditText(UltraComboEditor combo)
        {
            string value;
            // This returns empty when nothing is selected or the key is not in the replaceables.
            if (combo.SelectedItem == null || !this.file.ExecutionProfile.ProfileReplaceables.TryGetValue((string)combo.SelectedItem.DataValue, out value))
            {
                return String.Empty;
            }
            return value;
        }

        public void SetQuickEditValue(UltraComboEditor combo, string text)
        {
            if (combo.SelectedItem == null) return;
            // This writes straight into the file's current profile. InstallCaptureChildCtl
            // switches to a "*" copy first, so the listed original is not edited.
            this.file.ExecutionProfile.ProfileReplaceables[(string)combo.SelectedItem.DataValue] = text;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so the null check and the call use the same
            // delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
