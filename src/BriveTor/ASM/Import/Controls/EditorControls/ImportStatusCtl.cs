using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    /// <summary>
    /// Import grid cell control showing the status image and description of a ProcessingFile
    /// </summary>
    internal class ImportStatusCtl : UserControl
    {
        #region private variables

        private ProcessingFile processingFile;

        #endregion private variables

        #region constructor

        public ImportStatusCtl()
        {
            InitializeComponent();
        }

        #endregion constructor

        #region public properties

        public ProcessingFile ProcessingFile
        {
            get { return processingFile; }
            set
            {
                // The setter always re-reads the status, even for the same file. There is no
                // subscription, so changes show only when the file is set again.
                processingFile = value;
                UpdateUI();
            }
        }

        #endregion public properties

        #region private methods

        private void UpdateUI()
        {
            if (processingFile == null)
            {
                // A null file clears both the image and the text.
                lblStatus.Appearance.Image = null;
                lblStatus.Text = null;
                return;
            }

            lblStatus.Appearance.Image = processingFile.StatusImage;
            lblStatus.Text = processingFile.StatusDescription;
        }

        #endregion private methods

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraLabel lblStatus;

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
            this.lblStatus = new UltraLabel();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            appearance1.BackColor = Color.White;
            appearance1.TextTrimming = TextTrimming.EllipsisCharacterWithLineLimit;
            appearance1.TextVAlignAsString = "Middle";
            this.lblStatus.Appearance = appearance1;
            this.lblStatus.Dock = DockStyle.Fill;
            this.lblStatus.Margin = new Padding(0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.TabIndex = 0;
            // 
            // ImportStatusCtl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lblStatus);
            this.Margin = new Padding(0);
            this.Name = "ImportStatusCtl";
            this.Size = new Size(150, 20);
            this.ResumeLayout(false);
        }

        #endregion component designer generated code
    }
}
