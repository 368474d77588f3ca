using System;
using System.Windows.Forms;

namespace ASM_TestLicenseGui
{
    /// <summary>
    /// Last page of the license wizard: what the license steps did. SetWizardControl records the host and the
    /// page that was left (and the page before it), which Previous returns to.
    /// </summary>
    public class WizardComplete : UserControl
    {
        private System.Windows.Forms.Label lblComplete;
        /// <summary>
        /// These are static, so the latest SetWizardControl call applies to every WizardComplete,
        /// and it must run before TriggerPrevious.
        /// </summary>
        static LicenseConfigControl _hostcontrol;
        static UserControl _page;
        static UserControl _previous;

        /// <param name="summary">what the license steps did, as the page that ran them reports it</param>
        public WizardComplete(string summary)
        {
            InitializeComponent();
            lblComplete.Text = summary + Environment.NewLine + Environment.NewLine + "Click Finish to close the wizard.";
        }

        public static void SetWizardControl(LicenseConfigControl hostcontrol, UserControl page, UserControl previous)
        {
            _hostcontrol = hostcontrol;
            _page = page;
            _previous = previous;
        }

        public void TriggerPrevious()
        {
            // Goes back to the page passed as page, not to previous.
            _hostcontrol.SetCurrentWizardControl(_page);
        }

        public void TriggerNext()
        {
            // Ends the application's message loop, which closes every open form.
            System.Windows.Forms.Application.Exit();
        }

        private void InitializeComponent()
        {
            this.lblComplete = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // lblComplete
            //
            this.lblComplete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblComplete.Name = "lblComplete";
            this.lblComplete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // WizardComplete
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblComplete);
            this.Name = "WizardComplete";
            this.Size = new System.Drawing.Size(588, 454);
            this.ResumeLayout(false);
        }
    }
}
