using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using TaskManager.Tasks;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    /// <summary>
    /// Install capture grid cell control: execution profile, quick edit of its replaceables, automatic run
    /// </summary>
    internal class InstallCaptureChildCtl : UserControl
    {
        #region private variables

        private InstallCaptureChild installCaptureChild;
        /// <summary>
        /// When false, this is the grid's render control and user input is ignored.
        /// </summary>
        private bool editing;
        /// <summary>
        /// This is set while values are pushed into the editors, so the handlers do not write them
        /// back. For example, the txtQuickEdit assignment would otherwise clone the profile.
        /// </summary>
        private bool isRefreshing;

        #endregion private variables

        #region constructor

        /// <param name="editing">true for the grid's editing control, false for its rendering control</param>
        public InstallCaptureChildCtl(bool editing)
        {
            this.editing = editing;
            InitializeComponent();
        }

        #endregion constructor

        #region public properties

        public InstallCaptureChild InstallCaptureChild
        {
            get { return installCaptureChild; }
            set
            {
                if (installCaptureChild == value) return;
                // The old child is unhooked so only the current child refreshes this control.
                if (installCaptureChild != null)
                    installCaptureChild.PropertyChanged -= new PropertyChangedEventHandler(installCaptureChild_PropertyChanged);
                installCaptureChild = value;
                if (installCaptureChild != null)
                    installCaptureChild.PropertyChanged += new PropertyChangedEventHandler(installCaptureChild_PropertyChanged);
                RefreshRenderControl();
            }
        }

        #endregion public properties

        #region private methods

        private void RefreshRenderControl()
        {
            if (installCaptureChild == null) return;

            isRefreshing = true;
            cboProfile.Items.Clear();
            int selectedItem = -1;
            int ctr = 0;
            foreach (VMExecutionProfile profile in installCaptureChild.Profiles)
            {
                cboProfile.Items.Add(profile);
                // The selected item is the list entry equal (==) to the file's profile, and it
                // stays at -1 when there is none.
                if (profile == installCaptureChild.ProcessingFile.ExecutionProfile)
                {
                    selectedItem = ctr;
                }
                ctr++;
            }
            cboProfile.SelectedIndex = selectedItem;

            installCaptureChild.InitQuickEditCombo(cboQuickEdit);
            chkAutomatic.Checked = installCaptureChild.Automatic;
            // The option is enabled only for "msi" files, in any case. The stored value is still
            // shown while it is disabled.
            chkLoadInputFile.Enabled = installCaptureChild.ProcessingFile.FileExtension.ToLower() == "msi";
            chkLoadInputFile.Checked = installCaptureChild.LoadInputFile;
            // This must follow InitQuickEditCombo, which sets the selection the text is read from.
            txtQuickEdit.Text = installCaptureChild.GetQuickEditText(cboQuickEdit);
            txtQuickEdit.Enabled = cboQuickEdit.Items.Count != 0;
            isRefreshing = false;
        }

        #endregion private methods

        #region events handlers

        private void installCaptureChild_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshRenderControl();
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            if (!editing || isRefreshing || installCaptureChild == null) return;

            if (sender == chkAutomatic)
            {
                // The file is updated first, because the child's setter raises PropertyChanged and
                // triggers a full refresh.
                installCaptureChild.ProcessingFile.Automatic = chkAutomatic.Checked;
                installCaptureChild.Automatic = chkAutomatic.Checked;
            }
            else if (sender == chkLoadInputFile)
            {
                installCaptureChild.ProcessingFile.SetOutputFileToInputFile = chkLoadInputFile.Checked;
                installCaptureChild.LoadInputFile = chkLoadInputFile.Checked;
            }
        }

        private void cboProfile_SelectionChanged(object sender, EventArgs e)
        {
            if (!editing || isRefreshing || installCaptureChild == null || cboProfile.SelectedItem == null) return;

            VMExecutionProfile profile = (VMExecutionProfile)cboProfile.SelectedItem.DataValue;
            installCaptureChild.ProcessingFile.ExecutionProfile = profile;
            // A "*" name marks a profile already customised for this file. Otherwise, when auto
            // customisation reports changes, a "*" copy is added and made current.
            if (!profile.Name.EndsWith("*") && installCaptureChild.ProcessingFile.PerformProfileAutoCustomisation())
            {
                // auto customisation of profile options has occured ...
                profile = (VMExecutionProfile)profile.Clone();
                profile.Name += "*";
                installCaptureChild.SetExecutionProfile(profile, false);
            }
            RefreshRenderControl();
        }

        private void cboQuickEdit_SelectionChanged(object sender, EventArgs e)
        {
            if (!editing || isRefreshing || installCaptureChild == null || cboQuickEdit.SelectedItem == null) return;

            // The guard stops the text assignment from counting as an edit in
            // txtQuickEdit_TextChanged.
            isRefreshing = true;
            txtQuickEdit.Text = installCaptureChild.GetQuickEditText(cboQuickEdit);
            installCaptureChild.LastUsedQuickEditIndex = cboQuickEdit.SelectedIndex;
            isRefreshing = false;
        }

        private void txtQuickEdit_TextChanged(object sender, EventArgs e)
        {
            if (!editing || isRefreshing || installCaptureChild == null) return;

            VMExecutionProfile profile = installCaptureChild.ProcessingFile.ExecutionProfile;
            // The first edit of a listed profile switches the file to a "*" copy. Later edits
            // reuse that copy, so the listed profile keeps its values.
            if (!profile.Name.EndsWith("*"))
            {
                profile = (VMExecutionProfile)profile.Clone();
                profile.Name += "*";
                installCaptureChild.SetExecutionProfile(profile, false);
            }
            installCaptureChild.SetQuickEditValue(cboQuickEdit, txtQuickEdit.Text);
        }

        #endregion events handlers

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraComboEditor cboProfile;
        private UltraCheckEditor chkAutomatic;
        private UltraCheckEditor chkLoadInputFile;
        private UltraComboEditor cboQuickEdit;
        private UltraTextEditor txtQuickEdit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cboProfile = new UltraComboEditor();
            this.chkAutomatic = new UltraCheckEditor();
            this.chkLoadInputFile = new UltraCheckEditor();
            this.cboQuickEdit = new UltraComboEditor();
            this.txtQuickEdit = new UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.cboProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutomatic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoadInputFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboQuickEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuickEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // cboProfile
            // 
            this.cboProfile.DropDownStyle = DropDownStyle.DropDownList;
            this.cboProfile.Location = new Point(5, 1);
            this.cboProfile.Margin = new Padding(0);
            this.cboProfile.Name = "cboProfile";
            this.cboProfile.Size = new Size(200, 21);
            this.cboProfile.TabIndex = 0;
            this.cboProfile.SelectionChanged += new EventHandler(this.cboProfile_SelectionChanged);
            // 
            // chkAutomatic
            // 
            this.chkAutomatic.Location = new Point(215, 2);
            this.chkAutomatic.Margin = new Padding(0);
            this.chkAutomatic.Name = "chkAutomatic";
            this.chkAutomatic.Size = new Size(80, 18);
            this.chkAutomatic.TabIndex = 1;
            this.chkAutomatic.Text = "Automatic";
            this.chkAutomatic.CheckedChanged += new EventHandler(this.chk_CheckedChanged);
            // 
            // chkLoadInputFile
            // 
            this.chkLoadInputFile.Location = new Point(300, 2);
            this.chkLoadInputFile.Margin = new Padding(0);
            this.chkLoadInputFile.Name = "chkLoadInputFile";
            this.chkLoadInputFile.Size = new Size(110, 18);
            this.chkLoadInputFile.TabIndex = 2;
            this.chkLoadInputFile.Text = "Load input file";
            this.chkLoadInputFile.CheckedChanged += new EventHandler(this.chk_CheckedChanged);
            // 
            // cboQuickEdit
            // 
            this.cboQuickEdit.DropDownStyle = DropDownStyle.DropDownList;
            this.cboQuickEdit.Location = new Point(420, 1);
            this.cboQuickEdit.Margin = new Padding(0);
            this.cboQuickEdit.Name = "cboQuickEdit";
            this.cboQuickEdit.Size = new Size(150, 21);
            this.cboQuickEdit.TabIndex = 3;
            this.cboQuickEdit.SelectionChanged += new EventHandler(this.cboQuickEdit_SelectionChanged);
            // 
            // txtQuickEdit
            // 
            this.txtQuickEdit.Location = new Point(575, 1);
            this.txtQuickEdit.Margin = new Padding(0);
            this.txtQuickEdit.Name = "txtQuickEdit";
            this.txtQuickEdit.Size = new Size(300, 21);
            this.txtQuickEdit.TabIndex = 4;
            this.txtQuickEdit.TextChanged += new EventHandler(this.txtQuickEdit_TextChanged);
            // 
            // InstallCaptureChildCtl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.txtQuickEdit);
            this.Controls.Add(this.cboQuickEdit);
            this.Controls.Add(this.chkLoadInputFile);
            this.Controls.Add(this.chkAutomatic);
            this.Controls.Add(this.cboProfile);
            this.Margin = new Padding(0);
            this.Name = "InstallCaptureChildCtl";
            this.Size = new Size(880, 24);
            ((System.ComponentModel.ISupportInitialize)(this.cboProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutomatic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoadInputFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboQuickEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuickEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion component designer generated code
    }
}
