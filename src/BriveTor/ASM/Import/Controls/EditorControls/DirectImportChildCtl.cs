using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    /// <summary>
    /// Direct import grid cell control for a transform (MST) of a file: selection and file name
    /// </summary>
    internal class DirectImportChildCtl : UserControl
    {
        #region private variables

        private DirectImportChild directImportChild;

        #endregion private variables

        #region constructor

        public DirectImportChildCtl()
        {
            InitializeComponent();
        }

        #endregion constructor

        #region public properties

        public DirectImportChild DirectImportChild
        {
            get { return directImportChild; }
            set
            {
                // Assigning the same child again changes nothing.
                if (directImportChild == value) return;
                // Unsubscribing keeps the old child from updating this control after it is
                // replaced.
                if (directImportChild != null)
                    directImportChild.PropertyChanged -= new PropertyChangedEventHandler(directImportChild_PropertyChanged);
                directImportChild = value;
                if (directImportChild != null)
                    directImportChild.PropertyChanged += new PropertyChangedEventHandler(directImportChild_PropertyChanged);
                // The checkbox and label always reflect the new value, null included.
                UpdateUI();
            }
        }

        #endregion public properties

        #region private methods

        private void UpdateUI()
        {
            // With no child, the selection is cleared and the file name is blanked.
            if (directImportChild == null)
            {
                chkSelection.Checked = false;
                txtMSTFilename.Text = null;
                return;
            }

            chkSelection.Checked = directImportChild.Selected;
            txtMSTFilename.Text = directImportChild.MSTFilename;
        }

        #endregion private methods

        #region events handlers

        private void directImportChild_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateUI();
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            // Setting Selected raises PropertyChanged, which calls UpdateUI and sets Checked
            // again. This equality test stops that loop.
            if (directImportChild != null && directImportChild.Selected != chkSelection.Checked)
            {
                directImportChild.Selected = chkSelection.Checked;
                // Keeps the transform's flag in ProcessingFile equal to Selected.
                directImportChild.ProcessingFile.Transforms[directImportChild.TransformIndex].second = chkSelection.Checked;
            }
        }

        #endregion events handlers

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraCheckEditor chkSelection;
        private UltraLabel txtMSTFilename;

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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.chkSelection = new UltraCheckEditor();
            this.txtMSTFilename = new UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.chkSelection)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSelection
            // 
            this.chkSelection.CheckAlign = ContentAlignment.MiddleCenter;
            this.chkSelection.Location = new Point(25, 1);
            this.chkSelection.Margin = new Padding(0);
            this.chkSelection.Name = "chkSelection";
            this.chkSelection.Size = new Size(24, 18);
            this.chkSelection.TabIndex = 0;
            this.chkSelection.CheckedChanged += new EventHandler(this.chk_CheckedChanged);
            // 
            // txtMSTFilename
            // 
            appearance1.BackColor = Color.White;
            appearance1.TextTrimming = TextTrimming.EllipsisCharacterWithLineLimit;
            appearance1.TextVAlignAsString = "Middle";
            this.txtMSTFilename.Appearance = appearance1;
            this.txtMSTFilename.Location = new Point(55, 1);
            this.txtMSTFilename.Margin = new Padding(0);
            this.txtMSTFilename.Name = "txtMSTFilename";
            this.txtMSTFilename.Size = new Size(400, 18);
            this.txtMSTFilename.TabIndex = 1;
            // 
            // DirectImportChildCtl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.txtMSTFilename);
            this.Controls.Add(this.chkSelection);
            this.Margin = new Padding(0);
            this.Name = "DirectImportChildCtl";
            this.Size = new Size(460, 20);
            ((System.ComponentModel.ISupportInitialize)(this.chkSelection)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion component designer generated code
    }
}
