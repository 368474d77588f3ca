using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;

namespace ASM_TestLicenseGui
{
    /// <summary>
    /// Hosts the pages of the license wizard, with the Previous and Next buttons
    /// that drive the current page.
    /// </summary>
    public class LicenseConfigControl : UserControl
    {
        private System.Windows.Forms.Panel pnlPage;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private UserControl _current;

        public LicenseConfigControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The database whose license is configured.
        /// </summary>
        public DBConfiguration DBConfiguration { get; set; }

        /// <summary>
        /// A null page is ignored and the current one stays. Next reads "Finish" only while the
        /// completion page is shown.
        /// </summary>
        public void SetCurrentWizardControl(UserControl control)
        {
            if (control == null)
                return;
            pnlPage.Controls.Clear();
            control.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(control);
            _current = control;
            btnNext.Text = control is WizardComplete ? "Finish" : "Next >";
        }

        public void TriggerLicenseWizardFinished()
        {
            WizardComplete.SetWizardControl(this, _current, null);
            // The cast holds only while a ManageLicenseServer page is current. That page is the
            // one calling this, through its TriggerNext.
            SetCurrentWizardControl(new WizardComplete(((ManageLicenseServer)_current).Summary));
        }

        /// <summary>
        /// Only these two page types are driven. On any other page, Previous and Next do nothing.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            if (_current is ManageLicenseServer)
                ((ManageLicenseServer)_current).TriggerPrevious();
            else if (_current is WizardComplete)
                ((WizardComplete)_current).TriggerPrevious();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (_current is ManageLicenseServer)
                ((ManageLicenseServer)_current).TriggerNext();
            else if (_current is WizardComplete)
                ((WizardComplete)_current).TriggerNext();
        }

        private void InitializeComponent()
        {
            this.pnlPage = new System.Windows.Forms.Panel();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // pnlPage
            //
            this.pnlPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPage.Location = new System.Drawing.Point(0, 0);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Size = new System.Drawing.Size(588, 454);
            //
            // btnPrevious
            //
            this.btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrevious.Location = new System.Drawing.Point(422, 462);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(75, 23);
            this.btnPrevious.Text = "< Previous";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            //
            // btnNext
            //
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(505, 462);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            //
            // LicenseConfigControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnNext);
            this.Name = "LicenseConfigControl";
            this.Size = new System.Drawing.Size(588, 493);
            this.ResumeLayout(false);
        }
    }
}
