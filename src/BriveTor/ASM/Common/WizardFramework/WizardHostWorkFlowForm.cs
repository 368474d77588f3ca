/*
 * Hosts wizard pages in a window with a header bar on top, a step side panel on the left, the page
 * panel in the middle and a button strip at the bottom; most IWizardHostBase calls are passed
 * straight to those controls. A WizardControllerBase attached through WizardController drives it:
 * AddPage stores pages hidden, InformOfPageChange refreshes the header and side panel, and
 * shortcuts and closing are routed to the controller. Key handling and FormClosing use
 * WizardController without a null check, so it must be set before the window takes key input or
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Controls;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Common.WizardFramework {
    public partial class WizardHostWorkFlowForm : Form, IWizardHostBase {
        /// <summary>
        /// Starts true to match the fixed layout the constructor applies directly, since the
        /// FixedSizedWizard setter is not run at construction.
        /// </summary>
        private bool _fixedsizedwizard = true;

        /// <summary>
        /// After InitializeComponent builds the controls, applies the same fixed-size chrome as
        /// FixedSizedWizard's true branch, then maps Enter to the strip's Next button and Esc to
        /// its Cancel button.
        /// </summary>
        public WizardHostWorkFlowForm() {
            InitializeComponent();
            base.Icon = Images.brivetor;

            base.MinimumSize = new Size(690, 490);
            base.Size = new Size(690, 490);
            base.MinimumSize = new Size(714, 481);

            base.StartPosition = FormStartPosition.CenterScreen;
            base.MaximizeBox = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximumSize = new Size(690, 490);

            AcceptButton = buttonStrip.NextButton;
            CancelButton = buttonStrip.CancelButton;

            // KeyPreview is on, so the form sees keys before the focused control; this handler
            // runs after the designer-wired WizardHostWorkFlowForm_KeyDown, which only acts on F1.
            KeyDown += HotKeyPressed;
        }

        private void HotKeyPressed(object sender, KeyEventArgs e)
        {
            bool handled = false;
            if (WizardController.GetCurrentPage() is ICheckable)
            {
                ICheckable controlswithselectables = WizardController.GetCurrentPage() as ICheckable;
                if (e.Control)
                {
                    switch(e.KeyCode)
                    {
                        case Keys.A:
                            (WizardController.GetCurrentPage() as ISelection).SelectAll();
                            handled = true;
                            break;
                        case Keys.D:
                            (WizardController.GetCurrentPage() as ISelection).DeselectAll();
                            handled = true;
                            break;
                        case Keys.I:
                            (WizardController.GetCurrentPage() as ISelection).InvertSelection();
                            handled = true;
                            break;
                        case Keys.M:
                            controlswithselectables.MarkSelection();
                            handled = true;
                            break;
                        case Keys.U:
                            controlswithselectables.UnmarkSelection();
                            handled = true;
                            break;
                    }
                }
                else
                {
                    // Only the Control modifier is tested, so Shift+Space or Alt+Delete also land
                    // here and act on the marked items.
                    if (e.KeyCode.Equals(Keys.Space))
                    {
                        controlswithselectables.InvertMarked(true);
                        handled = true;
                    }
                    else if (e.KeyCode.Equals(Keys.Delete))
                    {
                        controlswithselectables.DeleteMarked();
                        handled = true;
                    }
                }
            }
            e.Handled = handled;
        }

        /// <summary>
        /// This and the next five read-only new properties hide the base setters from callers typed
        /// as WizardHostWorkFlowForm and from the designer, so layout changes go through the
        /// constructor or FixedSizedWizard; a plain Form reference can still set them.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormStartPosition StartPosition
        {
            get
            {
                return base.StartPosition;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SizeGripStyle SizeGripStyle
        {
            get
            {
                return base.SizeGripStyle;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool MaximizeBox
        {
            get
            {
                return base.MaximizeBox;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormBorderStyle FormBorderStyle
        {
            get
            {
                return base.FormBorderStyle;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size MinimumSize
        {
            get
            {
                return base.MinimumSize;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size MaximumSize
        {
            get
            {
                return base.MaximumSize;
            }
        }

        public WizardControllerBase WizardController { get; set; }

        /// <summary>
        /// When true, FormClosing closes without consulting the controller or asking the user.
        /// </summary>
        public bool ForceClose { get; set; }

        /// <summary>
        /// Has the same close-without-prompt effect in FormClosing as ForceClose.
        /// </summary>
        public bool Automated { get; set; }

        /// <summary>
        /// True caps the window at 690 by 490 with a single border and no grip or maximize box;
        /// false makes it sizable up to 9000 by 9000. The getter returns the stored flag, not the
        /// form's current state.
        /// </summary>
        public bool FixedSizedWizard
        {
            get
            {
                return _fixedsizedwizard;
            }
            set
            {
                _fixedsizedwizard = value;

                if (_fixedsizedwizard)
                {
                    base.MaximizeBox = false;
                    base.SizeGripStyle = SizeGripStyle.Hide;
                    base.FormBorderStyle = FormBorderStyle.FixedSingle;
                    base.MaximumSize = new Size(690, 490);
                }
                else
                {
                    base.MaximizeBox = true;
                    base.SizeGripStyle = SizeGripStyle.Show;
                    base.FormBorderStyle = FormBorderStyle.Sizable;
                    base.MaximumSize = new Size(9000, 9000);
                }
            }
        }

        #region IWizardHostBase Members

        /// <summary>
        /// Pages are added hidden, so adding one never changes what is shown; layout is suspended
        /// so the panel lays out once.
        /// </summary>
        public void AddPage(WizardPageBase page)
        {
            SuspendLayout();
            page.Visible = false;
            pnlPage.Controls.Add(page);
            ResumeLayout();
        }

        public void SetHelpLinkText(string text)
        {
            buttonStrip.SetHelpLinkText(text);
        }

        public void SetButtonStates(ButtonConfiguration buttonconfig)
        {
            buttonStrip.SetButtonStates(buttonconfig);
        }

        public void ShowMessage(string msg)
        {
            MessageBox.Show(this, msg);
        }

        /// <summary>
        /// Blocks until the user closes the ErrorForm, which this window owns.
        /// </summary>
        public void ShowError(string error, string error_details)
        {
            ErrorForm form = new ErrorForm { Message = error, Technical = error_details };
            form.ShowDialog(this);
        }

        /// <summary>
        /// Removing a page the panel does not hold is a no-op; the removed page is not disposed
        /// here.
        /// </summary>
        public void RemovePage(WizardPageBase wizardPageBase)
        {
            if (pnlPage.Controls.Contains(wizardPageBase))
            {
                pnlPage.Controls.Remove(wizardPageBase);
            }
        }

        public event Action OnFinished;

        public event Action OnCancelled;

        /// <summary>
        /// With no subscribers, raising does nothing.
        /// </summary>
        public void RaiseOnFinished()
        {
            if (OnFinished != null)
                OnFinished();
        }

        public void RaiseOnCancelled()
        {
            if (OnCancelled != null)
                OnCancelled();
        }

        public void InformOfPageChange(WizardPageBase pageChangingTo, List<WizardPageBase> pages)
        {
            briveTorObrotroBar.UpdateHeader(pageChangingTo, pages);
            pnlSidePanel.UpdateList(pageChangingTo, pages);
        }

        #endregion

        private void pnlSidePanel_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D(e.Graphics, pnlSidePanel.ClientRectangle, Border3DStyle.Etched, Border3DSide.Right);
        }

        /// <summary>
        /// Only F1 goes to the controller here; every other shortcut is handled in HotKeyPressed.
        /// </summary>
        private void WizardHostWorkFlowForm_KeyDown(object sender, KeyEventArgs e)
        {
            var auxWizardHost = (IWizardHostBase)this;
            if (e.KeyCode == Keys.F1)
            {
                auxWizardHost.WizardController.HandleKeys(e.KeyCode);
            }
        }

        public ButtonConfiguration GetButtonStates()
        {
            return buttonStrip.ButtonConfiguration;
        }

        /// <summary>
        /// Write-only: applies the mapping to whichever page is current when it is set, and does
        /// nothing while no controller is attached.
        /// </summary>
        public HelpMapping HelpContextOverride
        {
            set
            {
                var auxWizardHost = (IWizardHostBase)this;
                if (auxWizardHost.WizardController != null)
                    auxWizardHost.WizardController.GetCurrentPage().HelpContext = value;
            }
        }

        /// <summary>
        /// Automated or ForceClose closes at once. Otherwise the controller's HostFormClosing gets
        /// the first say, and the user is asked only if it leaves Cancel false; any answer but Yes
        /// keeps the window open. CloseReason is not checked, so this runs for every close request.
        /// </summary>
        private void WizardHostWorkFlowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Automated || ForceClose)
            {
                e.Cancel = false;
                return;
            }

            // Exact equality picks the wording: BackClose gives the Close prompt, while
            // BackNextCancel, or BackClose combined with another flag, gives the Cancel prompt.
            bool isClose = (buttonStrip.ButtonConfiguration == ButtonConfiguration.BackClose);
            string message = (isClose) ? "Close" : "Cancel";
            string question = (isClose) ? "Are you sure you want to close?" : "Are you sure you want to cancel?";
            WizardController.HostFormClosing(e);
            if (!e.Cancel)
                if (MessageBox.Show(question, message, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
        }
    }
}
