/*
 * Hosts wizard pages in a panel that fills the control above a button strip docked at the bottom.
 * AddPage puts each page into that panel hidden, so the caller must make a page visible to show
 * it. Button states and help link text go straight to the strip, and GetButtonStates reads them
 * back from it. The Raise methods fire parameterless finished, next and cancelled events for
 * subscribers, and messages and errors appear as modal dialogs.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Controls;

#endregion

namespace BriveTor.ASM.Common.WizardFramework.Classes {
    /// <summary>
    ///   This class handles the controlling of Next/Prev/Cancel/Help/Configuration pages.
    ///   It can also keep track of a list of said pages if you want a wizard-type feel
    /// </summary>
    public sealed class WizardHost : UserControl, IWizardHostBase {
        private IContainer components;
        private Panel pnlPage;
        private ButtonStrip buttonStrip1;
        public WizardHost() {
            InitializeComponent();
        }

        public WizardControllerBase WizardController { get; set; }

        public Boolean Automated { get; set; }

        /// <summary>
        /// Both the host and the panel suspend layout, so adding the page causes one layout pass
        /// when they resume. The page is hidden before it joins the panel, so adding it never draws
        /// it over the page already shown.
        /// </summary>
        public void AddPage(WizardPageBase page) {
            SuspendLayout();
            pnlPage.SuspendLayout();
            page.Visible = false;
            pnlPage.Controls.Add(page);

            pnlPage.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// The Contains check makes removing a page that is not on the panel a no-op.
        /// </summary>
        public void RemovePage(WizardPageBase page) {
            if (pnlPage.Controls.Contains(page)) {
                pnlPage.Controls.Remove(page);
            }
        }

        public void ShowMessage(string msg) {
            MessageBox.Show(this, msg);
        }

        /// <summary>
        /// ErrorForm is shown modally with no owner and blocks until it closes; error becomes the
        /// message and error_details the technical text.
        /// </summary>
        public void ShowError(string error, string error_details) {
            new ErrorForm {
                              Message = error,
                              Technical = error_details
                          }.ShowDialog();
        }

        public event Action OnFinished;
        public event Action OnNext;
        public event Action OnCancelled;

        /// <summary>
        /// Each Raise method calls its subscribers synchronously on the calling thread. With no
        /// subscribers the event is null, and the method does nothing.
        /// </summary>
        public void RaiseOnFinished() {
            if (OnFinished != null) {
                OnFinished();
            }
        }

        public void RaiseOnNext() {
            if (OnNext != null) {
                OnNext();
            }
        }

        public void RaiseOnCancelled() {
            if (OnCancelled != null) {
                OnCancelled();
            }
        }

        //event handler for the current page changing, this can be used for a side panel implementation
        public void InformOfPageChange(WizardPageBase pageChangingTo, List<WizardPageBase> pages) {}

        #region dependancy injection

        public UIHelper.HelpMapping HelpContextOverride { get; set; }

        /// <summary>
        /// The button strip holds the button state, so SetButtonStates and GetButtonStates both go
        /// through it and the host keeps no copy.
        /// </summary>
        public void SetButtonStates(ButtonConfiguration buttonconfig) {
            buttonStrip1.SetButtonStates(buttonconfig);
        }

        public void SetHelpLinkText(String text) {
            buttonStrip1.SetHelpLinkText(text);
        }

        public ButtonConfiguration GetButtonStates() {
            return buttonStrip1.ButtonConfiguration;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        /// <param name = "disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            pnlPage = new Panel();
            buttonStrip1 = new ButtonStrip();
            SuspendLayout();
            // 
            // pnlPage
            // 
            pnlPage.Dock = DockStyle.Fill;
            pnlPage.Location = new System.Drawing.Point(0, 0);
            pnlPage.Name = "pnlPage";
            pnlPage.Size = new System.Drawing.Size(0, 0);
            pnlPage.TabIndex = 5;
            // 
            // buttonStrip1
            // 
            buttonStrip1.AutoSize = true;
            buttonStrip1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonStrip1.Dock = DockStyle.Bottom;
            buttonStrip1.Location = new System.Drawing.Point(0, 0);
            buttonStrip1.MinimumSize = new System.Drawing.Size(100, 33);
            buttonStrip1.Name = "buttonStrip1";
            buttonStrip1.Padding = new Padding(10, 0, 0, 0);
            buttonStrip1.Size = new System.Drawing.Size(100, 33);
            buttonStrip1.TabIndex = 15;
            // 
            // WizardHost
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(pnlPage);
            Controls.Add(buttonStrip1);
            Name = "WizardHost";
            Size = new System.Drawing.Size(0, 33);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
    }
}
