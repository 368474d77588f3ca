/*
 * Does the same work as WizardHost, but puts a ButtonToolStrip docked at the top above the page
 * panel. Pages are added hidden to the panel, so showing one is left to the caller. Button states
 * and help link text are passed to the strip and read back from it. Only finished and cancelled
 * events are offered, each fired synchronously by its Raise method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Controls;

namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    /// <summary>
    /// This class handles the controlling of Next/Prev/Cancel/Help/Configuration pages.
    /// It can also keep track of a list of said pages if you want a wizard-type feel
    /// </summary>
    public class WizardHostEmbeddable : UserControl, IWizardHostBase
    {
        private IContainer components;
        private Panel pnlPage;
        private ButtonToolStrip buttonStrip1;

        public WizardHostEmbeddable()
        {
            InitializeComponent();
        }

        public WizardControllerBase WizardController { get; set; }

        public bool Automated { get; set; }

        /// <summary>
        /// Only the host's layout is suspended here, not the panel's. The page takes the panel's
        /// current location and stays hidden until a caller shows it.
        /// </summary>
        public void AddPage(WizardPageBase page)
        {
            SuspendLayout();
            page.Location = pnlPage.Location;
            page.Visible = false;
            pnlPage.Controls.Add(page);
            ResumeLayout();
        }
        
        /// <summary>
        /// Removing a page that is not on the panel does nothing.
        /// </summary>
        public void RemovePage(WizardPageBase page)
        {
            if (pnlPage.Controls.Contains(page))
            {
                pnlPage.Controls.Remove(page);
            }
        }

        public void ShowMessage(string msg)
        {
            MessageBox.Show(this, msg);
        }

        /// <summary>
        /// The error dialog has no owner, and ShowDialog blocks the caller until it is closed.
        /// </summary>
        public void ShowError(string error, string error_details)
        {
            new ErrorForm
                {
                    Message = error,
                    Technical = error_details
                }.ShowDialog();
        }

        public event System.Action OnFinished;
        
        public event System.Action OnCancelled;

        /// <summary>
        /// The null checks let these methods run safely when no handler is attached; they then do
        /// nothing.
        /// </summary>
        public void RaiseOnFinished()
        {
            if (OnFinished != null)
            {
                OnFinished();
            }
        }
        
        public void RaiseOnCancelled()
        {
            if (OnCancelled != null)
            {
                OnCancelled();
            }
        }

        //event handler for the current page changing, this can be used for a side panel implementation
        public void InformOfPageChange(WizardPageBase pageChangingTo, List<WizardPageBase> pages)
        {
        }

        #region dependancy injection

        public UIHelper.HelpMapping HelpContextOverride { get; set; }

        /// <summary>
        /// The strip is the only store of button state; GetButtonStates returns whatever the strip
        /// currently holds.
        /// </summary>
        public void SetButtonStates(ButtonConfiguration buttonconfig)
        {
            buttonStrip1.SetButtonStates(buttonconfig);
        }

        public void SetHelpLinkText(string text)
        {
            buttonStrip1.SetHelpLinkText(text);
        }

        public ButtonConfiguration GetButtonStates()
        {
            return buttonStrip1.ButtonConfiguration;
        }

        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPage = new System.Windows.Forms.Panel();
            this.buttonStrip1 = new BriveTor.ASM.Common.WizardFramework.Controls.ButtonToolStrip();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            this.pnlPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPage.Location = new System.Drawing.Point(0, 0);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Size = new System.Drawing.Size(0, 0);
            this.pnlPage.TabIndex = 20;
            // 
            // buttonStrip1
            // 
            this.buttonStrip1.AutoSize = true;
            this.buttonStrip1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonStrip1.Dock = DockStyle.Top;
            this.buttonStrip1.Location = new System.Drawing.Point(0, 0);
            this.buttonStrip1.Name = "buttonStrip1";
            this.buttonStrip1.Size = new System.Drawing.Size(100, 33);
            this.buttonStrip1.MinimumSize = new System.Drawing.Size(100, 33);
            this.buttonStrip1.TabIndex = 21;
            // 
            // WizardHostEmbeddable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.buttonStrip1);
            this.Name = "WizardHostEmbeddable";
            this.Size = new System.Drawing.Size(0, 33);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
