using System;

namespace BriveTor.ASM.EmbeddedWizard
{
    /// <summary>
    /// What a wizard page asks of one of the wizard's buttons: show or enable it (State), or set its text
    /// </summary>
    public class WizardButtonEventArgs : EventArgs
    {
        /// <summary>
        /// This form leaves Text null. The text form leaves State false; which one is read depends
        /// on the event raised.
        /// </summary>
        public WizardButtonEventArgs(WizardButtonType type, bool state)
        {
            Type = type;
            State = state;
        }

        public WizardButtonEventArgs(WizardButtonType type, string text)
        {
            Type = type;
            Text = text;
        }

        public WizardButtonType Type { get; private set; }

        public bool State { get; private set; }

        public string Text { get; private set; }
    }
}
