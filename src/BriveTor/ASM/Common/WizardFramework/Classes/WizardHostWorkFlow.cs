/*
 * Hosts a wizard inside one user control: a header bar across the top, a step list down the left,
 * a button strip along the bottom, and a scrolling panel that fills the rest and holds the pages.
 * The assigned WizardController drives the flow. It adds and removes pages here and asks for
 * messages and error dialogs. It calls InformOfPageChange so that header and side panel redraw for
 * the new page, and SetButtonStates to reconfigure the strip. Button clicks travel the other way:
 * the strip treats this control as its parent host and calls into its WizardController.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Controls;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Controls;
using System.Drawing.Drawing2D;

namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    /// <summary>
    /// The <b>WizardHost</b> control provides the framework for the wizards, implementing <see cref="IWizardHostBase"/>. It
    /// uses a <see cref="WizardController"/> to handle flow. It can be dropped onto a form containing the 3 other elements:
    /// <see cref="ButtonStrip"/>, <see cref="WizardSidePanel"/>, and <see cref="BriveTorObrotroBar"/>.
    /// </summary>
    public sealed class WizardHostWorkFlow : UserControl, IWizardHostBase
    {
        private IContainer components;
        private Panel pnlPage;
        private WizardSidePanel pnlSidePanel;
        private BriveTorObrotroBar briveTorObrotroBar;
        private ButtonStrip buttonStrip1;

        public WizardHostWorkFlow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// A <see cref="WizardController"/> that governs the behaviour of the individual <see cref="WizardPage"/>s and their flow.
        /// </summary>
        public WizardControllerBase WizardController { get; set; }
        public bool Automated { get; set; }

        #region IWizardHostBase Members

        /// <summary>
        /// Add a <see cref="WizardPage"/> to the hosted page area.
        /// </summary>
        /// <param name="page"></param>
        public void AddPage(WizardPageBase page)
        {
            // Suspending layout lets the add and the reorder share a single layout pass on
            // ResumeLayout.
            this.SuspendLayout();
            page.Visible = false;   // So that it doesn't show in the designer if it is the only control in there
            pnlPage.Controls.Add(page);
            // Index 0 is the front of the z-order, so the newest page sits above pages added
            // earlier.
            pnlPage.Controls.SetChildIndex(page, 0);
            this.ResumeLayout();
        }

        /// <summary>
        /// Remove a <see cref="WizardPage"/> from the hosted page area.
        /// </summary>
        /// <param name="page"></param>
        public void RemovePage(WizardPageBase page)
        {
            // Removing a page that is not hosted does nothing, and a removed page is detached but
            // not disposed.
            if (pnlPage.Controls.Contains(page))
                pnlPage.Controls.Remove(page);
        }


        /// <summary>
        /// Show a standard message box.
        /// </summary>
        /// <param name="msg"></param>
        public void ShowMessage(string msg)
        {
            MessageBox.Show(this, msg);
        }

        public void ShowError(string error, string error_details)
        {
            // Shown modally with no owner, so the call blocks until the user closes the form; the
            // strip sends exceptions caught during button clicks here.
            ErrorForm form = new ErrorForm();
            form.Message = error;
            form.Technical = error_details;
            form.ShowDialog();
        }

        /// <summary>
        /// Event raised when the wizard completes normally.
        /// </summary>
        public event Action OnFinished;

        /// <summary>
        /// Event raised when the wizard is aborted by the user.
        /// </summary>
        public event Action OnCancelled;
        #endregion

        #region IObrotroWizardHostWorkflow Members

        public void RaiseOnFinished()
        {
            // With no subscriber the event is null and nothing is raised.
            if (OnFinished != null) OnFinished();
        }

        public void RaiseOnCancelled()
        {
            if (OnCancelled != null) OnCancelled();
        }
        #endregion

        #region IWizardHostInform Members

        public void InformOfPageChange(WizardPageBase pageChangingTo, List<WizardPageBase> pages)
        {
            // Header and side panel receive the same page and list in one call, so they stay in
            // step.
            briveTorObrotroBar.UpdateHeader(pageChangingTo, pages);
            pnlSidePanel.UpdateList(pageChangingTo, pages);
        }

        #endregion

        private void briveTorObrotroBar_Paint(object sender, PaintEventArgs e)
        {
            // An etched line along the bottom edge separates the header from the page area.
            ControlPaint.DrawBorder3D(e.Graphics, briveTorObrotroBar.ClientRectangle, Border3DStyle.Etched, Border3DSide.Bottom);
        }

        private void pnlSidePanel_Paint(object sender, PaintEventArgs e)
        {
            // An etched line along the right edge separates the step list from the page area.
            ControlPaint.DrawBorder3D(e.Graphics, pnlSidePanel.ClientRectangle, Border3DStyle.Etched, Border3DSide.Right);
        }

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

        public UIHelper.HelpMapping HelpContextOverride { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out from the last-added control backwards: the strip takes the bottom
        /// and the header the top at full width, the side panel takes the left of what remains, and
        /// pnlPage, added first, fills the rest, so reordering the Controls.Add calls changes the
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPage = new Panel();
            this.pnlSidePanel = new WizardSidePanel();
            this.briveTorObrotroBar = new BriveTorObrotroBar();
            this.buttonStrip1 = new ButtonStrip();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            this.pnlPage.AutoScroll = true;
            this.pnlPage.Dock = DockStyle.Fill;
            this.pnlPage.Location = new Point(140, 55);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Padding = new Padding(15);
            this.pnlPage.Size = new Size(0, 0);
            this.pnlPage.TabIndex = 5;
            // 
            // pnlSidePanel
            // 
            this.pnlSidePanel.AutoSize = true;
            this.pnlSidePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlSidePanel.BackColor = SystemColors.Control;
            this.pnlSidePanel.Dock = DockStyle.Left;
            this.pnlSidePanel.Location = new Point(0, 55);
            this.pnlSidePanel.MinimumSize = new Size(140, 100);
            this.pnlSidePanel.Name = "pnlSidePanel";
            this.pnlSidePanel.Padding = new Padding(5, 10, 7, 0);
            this.pnlSidePanel.Size = new Size(140, 100);
            this.pnlSidePanel.TabIndex = 7;
            this.pnlSidePanel.TabStop = false;
            this.pnlSidePanel.Paint += new PaintEventHandler(this.pnlSidePanel_Paint);
            // 
            // briveTorObrotroBar
            // 
            this.briveTorObrotroBar.AutoSize = true;
            this.briveTorObrotroBar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.briveTorObrotroBar.BackColor = Color.Transparent;
            this.briveTorObrotroBar.Dock = DockStyle.Top;
            this.briveTorObrotroBar.Location = new Point(0, 0);
            this.briveTorObrotroBar.MinimumSize = new Size(300, 55);
            this.briveTorObrotroBar.Name = "briveTorObrotroBar";
            this.briveTorObrotroBar.Size = new Size(300, 55);
            this.briveTorObrotroBar.TabIndex = 0;
            this.briveTorObrotroBar.Paint += new PaintEventHandler(this.briveTorObrotroBar_Paint);
            // 
            // buttonStrip1
            // 
            this.buttonStrip1.AutoSize = true;
            this.buttonStrip1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonStrip1.Dock = DockStyle.Bottom;
            this.buttonStrip1.Location = new Point(0, 55);
            this.buttonStrip1.MinimumSize = new Size(100, 33);
            this.buttonStrip1.Name = "buttonStrip1";
            this.buttonStrip1.Padding = new Padding(10, 0, 0, 0);
            this.buttonStrip1.Size = new Size(140, 33);
            this.buttonStrip1.TabIndex = 16;
            // 
            // WizardHostWorkFlow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.pnlSidePanel);
            this.Controls.Add(this.briveTorObrotroBar);
            this.Controls.Add(this.buttonStrip1);
            this.Name = "WizardHostWorkFlow";
            this.Size = new Size(140, 88);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// The <see cref="EventArgs"/> for the custom UpdateSidePanel.
    /// </summary>
    public class UpdateSidePanelEventArgs:EventArgs
    {
        public CONFIG_WIZARD_OPTION Option;
        public UpdateSidePanelEventArgs(CONFIG_WIZARD_OPTION option)
        {
            Option = option;
        }
    }

    /// <summary>
    /// The <see cref="EventArgs"/> for the custom UpdateInstallationMode.
    /// </summary>
    public class UpdateInstallationModeEventArgs : EventArgs
    {
        public Boolean IsUpgradeMode;
       
        public UpdateInstallationModeEventArgs(Boolean isUpgradeMode)
        {
            IsUpgradeMode = isUpgradeMode;
        }
    }

}
