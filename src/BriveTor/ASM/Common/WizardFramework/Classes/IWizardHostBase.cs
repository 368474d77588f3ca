/*
 * Contract between a wizard controller and the window hosting it: the controller is attached
 * through WizardController, then adds and removes pages, sets the button layout and help text,
 * shows messages or errors, reports page changes and raises the finished and cancelled events;
 * Automated is a read-write host flag.
 */
using System;
using System.Collections.Generic;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    public interface IWizardHostBase
    {
        WizardControllerBase WizardController { set; get; }

        void AddPage(WizardPageBase page);
        void SetHelpLinkText(string text);
        void SetButtonStates(ButtonConfiguration buttonconfig);
        ButtonConfiguration GetButtonStates();
        HelpMapping HelpContextOverride { set; }
        void ShowMessage(string msg);
        void ShowError(string error, string error_details);
        void RemovePage(WizardPageBase wizardPageBase);
        event System.Action OnFinished;
        event System.Action OnCancelled;
        void RaiseOnFinished();
        void RaiseOnCancelled();
        void InformOfPageChange(WizardPageBase pageChangingTo, List<WizardPageBase> pages);
        bool Automated { get; set; }
    }
}
