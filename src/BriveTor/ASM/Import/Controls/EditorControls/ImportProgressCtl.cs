using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinProgressBar;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    /// <summary>
    /// Import grid cell control showing the progress of a ProcessingFile
    /// </summary>
    internal class ImportProgressCtl : UserControl
    {
        #region private variables

        private ProcessingFile processingFile;
        private Color completedColor_g1 = Color.White;
        private Color completedColor_g2 = Color.White;

        #endregion private variables

        #region constructor

        public ImportProgressCtl()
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
                // There is no equality check, so setting the same file again redraws it.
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
                // A null file empties the bar.
                pbImport.Value = 0;
                pbImport.Text = null;
                return;
            }

            processingFile.ProgressInfo.GetProgressColours(ref completedColor_g1, ref completedColor_g2);
            pbImport.FillAppearance.BackColor = completedColor_g1;
            pbImport.FillAppearance.BackColor2 = completedColor_g2;
            pbImport.FillAppearance.ForeColor = Color.Black;

            int progressLen = processingFile.ProgressInfo.GetProgressWidth(pbImport.Width);
            // Example: 30 px of a 150 px bar gives 20. A zero width gives NaN (mapped to 0) or
            // infinity (capped at 100).
            double dperc = (progressLen / (pbImport.Width * 1.0)) * 100;
            if (double.IsNaN(dperc)) dperc = 0; else if (dperc > 100) dperc = 100;
            // Convert.ToInt32 rounds half to even, so 12.5 shows 12.
            pbImport.Value = Convert.ToInt32(dperc);
            pbImport.Text = processingFile.ProgressInfo.PartStatus;
        }

        #endregion private methods

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraProgressBar pbImport;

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
            this.pbImport = new UltraProgressBar();
            this.SuspendLayout();
            // 
            // pbImport
            // 
            this.pbImport.BorderStyle = UIElementBorderStyle.WindowsVista;
            this.pbImport.Dock = DockStyle.Fill;
            this.pbImport.FillAppearance.TextHAlignAsString = "Left";
            this.pbImport.Minimum = 0;
            this.pbImport.Maximum = 100;
            this.pbImport.Margin = new Padding(0);
            this.pbImport.Name = "pbImport";
            this.pbImport.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.SegmentedPartial;
            this.pbImport.TabIndex = 0;
            this.pbImport.Text = "[Formatted]";
            this.pbImport.UseOsThemes = DefaultableBoolean.False;
            // 
            // ImportProgressCtl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.pbImport);
            this.Margin = new Padding(0);
            this.Name = "ImportProgressCtl";
            this.Size = new Size(150, 20);
            this.ResumeLayout(false);
        }

        #endregion component designer generated code
    }
}
