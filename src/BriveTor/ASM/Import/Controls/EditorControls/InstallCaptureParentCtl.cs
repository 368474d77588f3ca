/*
 * Displays one install-capture item as a single row: file name, path, extension, a selection
 * checkbox, a progress bar and two clickable pictures. Assigning the InstallCaptureParent property
 * moves the PropertyChanged subscription to the new object and refreshes the row through UpdateUI.
 * Later property changes refresh the row again, except VMTag, which only updates the VM picture's
 * Tag. User actions leave through three events: a checkbox change writes Selected back and raises
 * InstallCaptureUpdateProfileEvent, and clicks on the log and VM pictures raise
 * InstallCaptureLogEvent and InstallCaptureVMStateEvent. While Importing is true, every repaint
 * also refreshes the row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinProgressBar;
using ProgressBarStyle = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle;
using System.Data.SqlClient;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    internal class InstallCaptureParentCtl : UserControl
    {
        #region event delegates

        public event LogFileEventHandler InstallCaptureLogEvent;
        public event VMStateEventHandler InstallCaptureVMStateEvent;
        public event UpdateProfileEventHandler InstallCaptureUpdateProfileEvent;

        #endregion event delegates

        #region private variables

        /// <summary>
        /// The field is assigned directly rather than through the property setter, so no
        /// PropertyChanged handler is attached to this default object.
        /// </summary>
        InstallCaptureParent installCaptureParent = new InstallCaptureParent(new ProcessingFile(0, ""), 0);

        /// <summary>
        /// These hold the gradient fill colours that GetProgressColours writes through its ref
        /// parameters on each refresh.
        /// </summary>
        Color completedColor_g1 = Color.White;
        Color completedColor_g2 = Color.White;

        #endregion private variables

        #region constructor

        public InstallCaptureParentCtl()
        {
            InitializeComponent();
        }

        #endregion constructor

        #region public properties

        public InstallCaptureParent InstallCaptureParent
        {
            get { return installCaptureParent; }
            set
            {
                // The reference check skips reassigning the same object, which would otherwise
                // re-subscribe and redraw for nothing.
                if(installCaptureParent == value) return;
                // Unsubscribe from the old object first, so its later changes no longer redraw
                // this control.
                if (installCaptureParent != null)
                    installCaptureParent.PropertyChanged -= new PropertyChangedEventHandler(installCaptureParent_PropertyChanged);
                installCaptureParent = value;
                if (installCaptureParent != null)
                    installCaptureParent.PropertyChanged += new PropertyChangedEventHandler(installCaptureParent_PropertyChanged);
                UpdateUI();
            }
        }

        #endregion public properties

        #region private methods


        private void UpdateUI()
        {
            // reset contents if profile is null
            if (installCaptureParent == null)
            {
                // A null model clears the labels and checkbox but leaves the progress bar as it
                // was.
                ResetInstallCaptureParent();
                return;
            }

            txtFilename.Text = installCaptureParent.ProcessingFile.FileName;
            txtPath.Text = installCaptureParent.ProcessingFile.FileFullName;
            txtType.Text = installCaptureParent.ProcessingFile.FileExtension;
            // The comparison with true leaves the box unchecked for any value other than true.
            chkSelection.Checked = installCaptureParent.Selected == true;

            // progress bar
            installCaptureParent.ProcessingFile.ProgressInfo.GetProgressColours(ref completedColor_g1, ref completedColor_g2);
            pbInstallCapture.FillAppearance.BackColor = completedColor_g1;
            pbInstallCapture.FillAppearance.BackColor2 = completedColor_g2;
            pbInstallCapture.FillAppearance.ForeColor = Color.Black;

            // The progress width comes in pixels and is turned into a 0 to 100 percentage. For
            // example, 102 pixels of a 205-pixel bar gives 49.76, which is stored as 50.
            int progressLen = installCaptureParent.ProcessingFile.ProgressInfo.GetProgressWidth(this.pbInstallCapture.Width);
            double dperc = (double)(progressLen / (this.pbInstallCapture.Width * 1.0)) * 100;
            // A zero-width bar with zero progress yields 0/0, which is NaN and is forced to 0.
            // Positive progress on a zero-width bar yields infinity, which is capped at 100.
            if (double.IsNaN(dperc)) dperc = 0; else if (dperc > 100) dperc = 100;
            this.pbInstallCapture.Value = Convert.ToInt32(dperc);
            this.pbInstallCapture.Text = installCaptureParent.ProcessingFile.ProgressInfo.PartStatus;

            return;

        }

        private void ResetInstallCaptureParent()
        {
            txtFilename.Text = null;
            txtPath.Text = null;
            txtType.Text = null;
            chkSelection.Checked = false;

        }

        public void UpdateVMState(string tag, string tooltip)
        {
            picVMView.Tag = tag;
        }


        #endregion private methods

        #region events handlers

        private void installCaptureParent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A VMTag change only retags the VM picture, so there is no full refresh.
            if (e.PropertyName == "VMTag")
            {
                picVMView.Tag = ((InstallCaptureParent)sender).VMTag;
            }
            else
            {
                // generic property event handler
                UpdateUI();
            }
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            // UpdateUI sets chkSelection.Checked, which fires this handler. The inequality test
            // makes that programmatic echo a no-op, so only a real user change writes Selected and
            // raises the event.
            if (sender == chkSelection && installCaptureParent != null)
                if (installCaptureParent.Selected != ((UltraCheckEditor)sender).Checked)
                {
                    installCaptureParent.Selected = ((UltraCheckEditor)sender).Checked;
                    if (InstallCaptureUpdateProfileEvent != null) InstallCaptureUpdateProfileEvent(sender, new UpdateProfileEventArgs(this.installCaptureParent.ProcessingFile));
                }
        }

        private void picLogView_Click(object sender, EventArgs e)
        {
            // The log event carries the whole InstallCaptureParent, while the profile event
            // carries only its ProcessingFile.
            if (InstallCaptureLogEvent != null) InstallCaptureLogEvent(this, new LogFileEventArgs(this.installCaptureParent));
        }

        private void InstallCaptureParentCtl_Load(object sender, EventArgs e)
        {
            // A range of 0 to 100 matches the percentage that UpdateUI computes.
            pbInstallCapture.Minimum = 0;
            pbInstallCapture.Maximum = 100;
            pbInstallCapture.Step = 1;

        }

        private void InstallCaptureParentCtl_Paint(object sender, PaintEventArgs e)
        {
            // Refreshing on paint keeps the progress bar current during an import, as often as the
            // row repaints.
            if (this.installCaptureParent != null && this.installCaptureParent.Importing) UpdateUI();
        }


        private void picVMView_Click(object sender, EventArgs e)
        {
            if (this.InstallCaptureVMStateEvent != null) InstallCaptureVMStateEvent(this, new VMStateEventArgs(this.installCaptureParent));

        }

        #endregion event handlers

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraCheckEditor chkSelection;
        private UltraPictureBox ultraPictureBox1;
        private UltraLabel txtFilename;
        private UltraLabel txtPath;
        private UltraLabel txtType;
        private UltraPictureBox picLogView;
        private UltraPictureBox picVMView;
        private UltraProgressBar pbInstallCapture;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallCaptureParentCtl));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.chkSelection = new UltraCheckEditor();
            this.ultraPictureBox1 = new UltraPictureBox();
            this.txtFilename = new UltraLabel();
            this.txtPath = new UltraLabel();
            this.txtType = new UltraLabel();
            this.picLogView = new UltraPictureBox();
            this.picVMView = new UltraPictureBox();
            this.pbInstallCapture = new UltraProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.chkSelection)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSelection
            // 
            this.chkSelection.CheckAlign = ContentAlignment.MiddleCenter;
            this.chkSelection.Location = new Point(5, 0);
            this.chkSelection.Margin = new Padding(0);
            this.chkSelection.Name = "chkSelection";
            this.chkSelection.Size = new Size(24, 18);
            this.chkSelection.TabIndex = 0;
            this.chkSelection.CheckedChanged += new EventHandler(this.chk_CheckedChanged);
            // 
            // ultraPictureBox1
            // 
            appearance1.BackColor = Color.FromArgb(255, 255, 192);
            this.ultraPictureBox1.Appearance = appearance1;
            this.ultraPictureBox1.BackColor = Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = Color.Empty;
            this.ultraPictureBox1.Image = resources.GetObject("ultraPictureBox1.Image");
            this.ultraPictureBox1.Location = new Point(42, 1);
            this.ultraPictureBox1.Margin = new Padding(0);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new Size(27, 18);
            this.ultraPictureBox1.TabIndex = 1;
            // 
            // txtFilename
            // 
            appearance2.BackColor = Color.FromArgb(255, 255, 192);
            appearance2.TextTrimming = TextTrimming.EllipsisCharacterWithLineLimit;
            appearance2.TextVAlignAsString = "Middle";
            this.txtFilename.Appearance = appearance2;
            this.txtFilename.Location = new Point(96, 1);
            this.txtFilename.Margin = new Padding(0);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new Size(286, 17);
            this.txtFilename.TabIndex = 3;
            // 
            // txtPath
            // 
            appearance3.BackColor = Color.FromArgb(255, 255, 192);
            appearance3.TextTrimming = TextTrimming.EllipsisCharacterWithLineLimit;
            appearance3.TextVAlignAsString = "Middle";
            this.txtPath.Appearance = appearance3;
            this.txtPath.Location = new Point(383, 2);
            this.txtPath.Margin = new Padding(0);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new Size(265, 17);
            this.txtPath.TabIndex = 4;
            // 
            // txtType
            // 
            appearance4.BackColor = Color.FromArgb(255, 255, 192);
            this.txtType.Appearance = appearance4;
            this.txtType.Location = new Point(654, 2);
            this.txtType.Margin = new Padding(0);
            this.txtType.Name = "txtType";
            this.txtType.Size = new Size(41, 17);
            this.txtType.TabIndex = 5;
            // 
            // picLogView
            // 
            appearance5.BackColor = Color.White;
            this.picLogView.Appearance = appearance5;
            this.picLogView.BorderShadowColor = Color.Empty;
            this.picLogView.Image = resources.GetObject("picLogView.Image");
            this.picLogView.Location = new Point(926, 2);
            this.picLogView.Margin = new Padding(0);
            this.picLogView.Name = "picLogView";
            this.picLogView.Size = new Size(40, 18);
            this.picLogView.TabIndex = 6;
            this.picLogView.Click += new EventHandler(this.picLogView_Click);
            // 
            // picVMView
            // 
            appearance6.BackColor = Color.White;
            this.picVMView.Appearance = appearance6;
            this.picVMView.BackColor = Color.White;
            this.picVMView.BorderShadowColor = Color.Empty;
            this.picVMView.Image = resources.GetObject("picVMView.Image");
            this.picVMView.Location = new Point(977, 2);
            this.picVMView.Margin = new Padding(0);
            this.picVMView.Name = "picVMView";
            this.picVMView.Size = new Size(33, 18);
            this.picVMView.TabIndex = 7;
            this.picVMView.Click += new EventHandler(this.picVMView_Click);
            // 
            // pbInstallCapture
            // 
            appearance7.BackColor = Color.White;
            appearance7.TextHAlignAsString = "Left";
            this.pbInstallCapture.Appearance = appearance7;
            this.pbInstallCapture.BorderStyle = UIElementBorderStyle.WindowsVista;
            appearance8.TextHAlignAsString = "Left";
            this.pbInstallCapture.FillAppearance = appearance8;
            this.pbInstallCapture.Location = new Point(712, 1);
            this.pbInstallCapture.Margin = new Padding(0);
            this.pbInstallCapture.Name = "pbInstallCapture";
            this.pbInstallCapture.Size = new Size(205, 17);
            this.pbInstallCapture.Style = ProgressBarStyle.SegmentedPartial;
            this.pbInstallCapture.TabIndex = 18;
            this.pbInstallCapture.Text = "[Formatted]";
            this.pbInstallCapture.UseOsThemes = DefaultableBoolean.False;
            // 
            // InstallCaptureParentCtl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(255, 255, 192);
            this.Controls.Add(this.pbInstallCapture);
            this.Controls.Add(this.picVMView);
            this.Controls.Add(this.picLogView);
            this.Controls.Add(this.txtType);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.ultraPictureBox1);
            this.Controls.Add(this.chkSelection);
            this.Margin = new Padding(0);
            this.Name = "InstallCaptureParentCtl";
            this.Size = new Size(1025, 18);
            this.Load += new EventHandler(this.InstallCaptureParentCtl_Load);
            this.Paint += new PaintEventHandler(this.InstallCaptureParentCtl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.chkSelection)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion component designer generated code

    }
}
