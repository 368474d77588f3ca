/*
 * Holds the button-bar logic shared by strip controls: it turns a ButtonConfiguration into
 * visibility, enabled state and captions, and routes clicks to the hosting wizard. A derived
 * control overrides the protected Set hooks and the button properties. Here those hooks are empty
 * and the button properties return null, so this class alone shows no buttons. Clicks go through
 * ClickDefaultAction, which treats the parent control as the IWizardHostBase, calls the matching
 * WizardController method and reports any exception through the host's ShowError. SetButtonStates,
 * when called off the UI thread, re-queues itself onto it before touching controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Properties;

namespace BriveTor.ASM.Common.WizardFramework.Controls
{
    public class ButtonStripBase : UserControl
    {
        /// <summary>
        /// The last configuration requested, exposed through ButtonConfiguration. It is stored
        /// before the thread check, so a reader may see the new value before the UI shows it.
        /// </summary>
        protected ButtonConfiguration _buttonconfig;
        private IContainer components;
        

        public ButtonConfiguration ButtonConfiguration
        {
            get
            {
                return _buttonconfig;
            }
        }


        /// <summary>
        /// Null here; a derived strip returns its real button.
        /// </summary>
        public virtual IButtonControl BackButton
        {
            get { return null; }
        }

        public virtual IButtonControl CancelButton
        {
            get { return null; }
        }

        public virtual IButtonControl NextButton
        {
            get { return null; }
        }

        public ButtonStripBase()
        {
            InitializeComponent();
        }

        public void SetButtonStates(ButtonConfiguration buttonconfig)
        {
            _buttonconfig = buttonconfig;

            // Off the UI thread the call is queued with BeginInvoke and returns at once. The
            // queued call runs this method again on the UI thread, where InvokeRequired is false.
            if(InvokeRequired)
            {
                BeginInvoke(new ButtonStatesInvoker(SetButtonStates), new object[] { _buttonconfig });
                return;
            }

            //Make sure the root control stop grayed out, i.e. so we can maximize the wizard.
            if (this.ParentForm != null)
                this.ParentForm.ControlBox = (_buttonconfig == ButtonConfiguration.Wait) ? false : true;


            // As artificial split... different capabilities
            SetButtonVisible(Buttons.Next | Buttons.Back, _buttonconfig.Equals(ButtonConfiguration.Close) ? false : true);
            // Together with the line above, these reset the bar before the switch: Next and Back
            // visible except for Close, Cancel visible, captions back to Next and Cancel, and the
            // wait bar hidden. Enabled states are not reset, so each case sets the ones it needs,
            // and a configuration with no case keeps whatever was enabled before.
            SetButtonVisible(Buttons.Cancel, true);
            SetButtonText(Buttons.Next, "Next");
            SetButtonText(Buttons.Cancel, "Cancel");
            SetWaitVisible(false);

            // Example: BackVerbBuildCancel leaves all three buttons visible, enables them and
            // changes the Next caption to Build; Close has Next and Back hidden by the reset and
            // relabels Cancel.
            switch (buttonconfig)
            {
                case ButtonConfiguration.NOBackVerbAnalyzeClose:
                    {
                        // Back is hidden after the reset showed it; Cancel becomes the close
                        // action and Next carries the analyze verb.
                        SetButtonVisible(Buttons.Back, false);
                        SetButtonText(Buttons.Cancel, Resources.Close);
                        SetButtonText(Buttons.Next, "Analyze Now");
                        SetButtonEnabled(Buttons.Cancel, true);
                        SetButtonEnabled(Buttons.Next, true);
                    }

                    break;
                
                case ButtonConfiguration.BackVerbBuildCancel:
                    {
                        SetButtonEnabled(Buttons.Back, true);
                        SetButtonEnabled(Buttons.Next, true);
                        SetButtonText(Buttons.Next, "Build");
                        SetButtonEnabled(Buttons.Cancel, true);
                    }

                    break;

                // This case and the next three hide Cancel, leaving only Back and Next, whose
                // enabled states differ per case.
                case ButtonConfiguration.BackNoNext:
                    {
                        SetButtonVisible(Buttons.Next | Buttons.Back, true);
                        SetButtonVisible(Buttons.Cancel, false);
                        SetButtonEnabled(Buttons.Back, true);
                        SetButtonEnabled(Buttons.Next, false);
                    }

                    break;

                case ButtonConfiguration.NOBackNext:
                    {
                        SetButtonVisible(Buttons.Next | Buttons.Back, true);
                        SetButtonVisible(Buttons.Cancel, false);
                        SetButtonEnabled(Buttons.Back, false);
                        SetButtonEnabled(Buttons.Next, true);
                    }

                    break;

                case ButtonConfiguration.BackNext:
                    {
                        SetButtonVisible(Buttons.Next | Buttons.Back, true);
                        SetButtonVisible(Buttons.Cancel, false);
                        SetButtonEnabled(Buttons.Next | Buttons.Back, true);
                    }

                    break;

                case ButtonConfiguration.NOBackNoNext:
                    {
                        SetButtonVisible(Buttons.Next | Buttons.Back, true);
                        SetButtonVisible(Buttons.Cancel, false);
                        SetButtonEnabled(Buttons.Next | Buttons.Back, false);
                    }

                    break;

                case ButtonConfiguration.NOBackNextCancel:
                    {
                        SetButtonVisible(Buttons.Next | Buttons.Back | Buttons.Cancel, true);
                        SetButtonEnabled(Buttons.Next | Buttons.Cancel, true);
                        SetButtonEnabled(Buttons.Back, false);
                    }
                    break;
                case ButtonConfiguration.BackFinishCancel:
                    {
                        EnableButtonsWithNextText(Resources.Finish);
                    }

                    break;

                case ButtonConfiguration.BackNextCancel:
                    {
                        SetButtonEnabled(Buttons.Next | Buttons.Back | Buttons.Cancel, true);
                    }

                    break;

                case ButtonConfiguration.BackNONextCancel:
                    {
                        SetButtonEnabled(Buttons.Back | Buttons.Cancel, true);
                        SetButtonEnabled(Buttons.Next, false);
                    }

                    break;

                case ButtonConfiguration.BackClose:
                    {
                        SetButtonEnabled(Buttons.Back | Buttons.Cancel, true);
                        SetButtonEnabled(Buttons.Next, false);
                        SetButtonText(Buttons.Cancel, Resources.Close);
                    }

                    break;

                case ButtonConfiguration.FinishOnly:
                    {
                        SetButtonEnabled(Buttons.Next | Buttons.Back, false);
                        SetButtonEnabled(Buttons.Cancel, true);
                        // The Cancel button carries the Finish caption, so finishing here still
                        // goes through OnCancelClick and the controller's OnCancel.
                        SetButtonText(Buttons.Cancel, Resources.Finish);
                    }

                    break;
                
                // As with FinishOnly, the close action is the Cancel button and calls the
                // controller's OnCancel.
                case ButtonConfiguration.Close:
                    {
                        SetButtonEnabled(Buttons.Cancel, true);
                        SetButtonText(Buttons.Cancel , Resources.Close);
                    }
                    break;

                case ButtonConfiguration.Wait:
                    {
                        SetButtonEnabled(Buttons.Next | Buttons.Back | Buttons.Cancel, false);
                        // Disables all three buttons and shows the marquee; the parent form's
                        // control box is hidden for this configuration only.
                        SetWaitVisible(true);
                    }

                    break;
                case ButtonConfiguration.NOBackNoNextNoCancel:
                    {
                        SetButtonEnabled(Buttons.Next | Buttons.Back | Buttons.Cancel, false);
                        // Same button and wait state as Wait, but the parent form's control box
                        // stays shown.
                        SetWaitVisible(true);
                    }
                    
                    break;

                case ButtonConfiguration.Cancel:
                    {
                        SetButtonEnabled(Buttons.Next | Buttons.Back, false);
                        SetButtonEnabled(Buttons.Cancel, true);
                    }

                    break;

                case ButtonConfiguration.BackVerbConfigureCancel:
                    {
                        EnableButtonsWithNextText(Resources.Configure);
                    }

                    break;

                case ButtonConfiguration.BackVerbUpgradeCancel:
                    {
                        EnableButtonsWithNextText("Upgrade");
                    }

                    break;

                case ButtonConfiguration.BackVerbActivateCancel:
                    {
                        EnableButtonsWithNextText("Activate");
                    }

                    break;

                case ButtonConfiguration.BackVerbInspectCancel:
                    {
                        EnableButtonsWithNextText("Inspect");
                    }

                    break;

                case ButtonConfiguration.BackVerbImportCancel:
                    {
                        EnableButtonsWithNextText("Import");
                    }

                    break;

                case ButtonConfiguration.BackVerbExportCancel:
                    {
                        EnableButtonsWithNextText("Export");
                    }

                    break;
            }

            // Hook for derived strips, reached only on the UI thread; the off-thread branch
            // returns before getting here.
            OnButtonConfigurationChanged();
        }

        public void SetHelpLinkText(string text)
        {
            SetHelpText(text);
        }

        protected virtual void OnNextClick(object sender)
        {
            // Runs inside the click handler on the UI thread, so a long controller action holds
            // the bar until it returns.
            ClickDefaultAction((h) => h.WizardController.OnNext());
        }

        protected virtual void OnCancelClick(object sender)
        {
            HandleCancelClick();
        }

        protected virtual void OnBackClick(object sender)
        {
            ClickDefaultAction((h) => h.WizardController.OnBack());
        }

        protected virtual void OnButtonConfigurationChanged() { }

        protected virtual void OnHelpClick(object sender)
        {
            ClickDefaultAction((h) => h.WizardController.OnHelp());
        }

        /// <summary>
        /// Enables or disables the buttons. Pass in multple values using a bitwise or, i.e.<br></br>
        /// <br></br>
        /// SetButtonEnabled(<see cref="Buttons"/>.Back | <see cref="Buttons"/>.Cancel, true);<br></br>
        /// <br></br>
        /// </summary>
        /// <param name="buttons"></param>
        /// <param name="value"></param>
        protected virtual void SetButtonEnabled(Buttons buttons, bool value)
        {
           
        }

        /// <summary>
        /// Makes the specified button/s visible or invisible. Pass in multple values using a bitwise or as shown below.<br></br>
        /// <br></br>
        /// SetButtonVisible(<see cref="Buttons"/>.Back | <see cref="Buttons"/>.Cancel, true);<br></br>
        /// <br></br>
        /// </summary>
        /// <param name="buttons"></param>
        /// <param name="value"></param>
        protected virtual void SetButtonVisible(Buttons buttons, bool value)
        {
           
        }

        /// <summary>
        /// Like the other hooks, empty here; buttons is a flag set and value the caption for every
        /// selected button.
        /// </summary>
        protected virtual void SetButtonText(Buttons buttons, string value)
        {
            
        }

        /// <summary>
        /// Changes the text of the help link, i.e. the left hand link on the button bar.
        /// </summary>
        /// <param name="value"></param>
        protected virtual void SetHelpText(string value)
        {
            
        }

        protected virtual void SetWaitVisible(bool value)
        {
        }

        /// <summary>
        /// The strip must be a direct child of a control implementing IWizardHostBase, such as
        /// WizardHostWorkFlow, for the action and error report to reach a host. An exception's
        /// message becomes the error text and its inner exception's message, if any, the details;
        /// deeper inner exceptions and stack traces are not shown.
        /// </summary>
        private void ClickDefaultAction(Action<IWizardHostBase> clickAction)
        {
            IWizardHostBase host = this.Parent as IWizardHostBase;
            try
            {
                clickAction(host);
            }
            catch (Exception exc)
            {
                host.ShowError(exc.Message, exc.InnerException != null ? exc.InnerException.Message : string.Empty);
            }
        }

        private void HandleCancelClick()
        {
            ClickCancelAction();
        }

        private void ClickCancelAction()
        {
            ClickDefaultAction((h) => h.WizardController.OnCancel());
        }

        /// <summary>
        /// Shared by the verb cases: all three buttons enabled and the Next caption replaced by the
        /// given verb.
        /// </summary>
        private void EnableButtonsWithNextText(string nextText)
        {
            SetButtonEnabled(Buttons.Next | Buttons.Back | Buttons.Cancel, true);
            SetButtonText(Buttons.Next, nextText);
        }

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
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// Matches the SetButtonStates signature so BeginInvoke can queue it.
        /// </summary>
        private delegate void ButtonStatesInvoker(ButtonConfiguration buttonconfig);
    }
}
