using System.Windows.Forms;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Represents standard message box types which can be
    /// used in code.
    /// </summary>
    public static class StandardMessageBox
    {
        /// <summary>
        /// Shows standard message box.
        /// </summary>
        public static void Show(string text, string caption)
        {
            // Uses the ShowMessageBox defaults: one OK button and no icon.
            ShowMessageBox(text, caption);
        }

        /// <summary>
        /// Shows standard exclamation message box.
        /// </summary>
        public static void Exclamation(string text, string caption)
        {
            ShowMessageBox(text, caption, 
                           MessageBoxButtons.OK, 
                           MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Shows standard error message box.
        /// </summary>
        public static void Error(string text, string caption)
        {
            ShowMessageBox(text, caption, 
                           MessageBoxButtons.OK, 
                           MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows standard question message box.
        /// </summary>
        public static DialogResult Question(string text, string caption)
        {
            // Takes the Button2 default, so No is preselected and pressing Enter returns No. Only
            // Yes or No comes back.
            return ShowMessageBox(text, caption, 
                                  MessageBoxButtons.YesNo, 
                                  MessageBoxIcon.Question);
        }

        /// <summary>
        /// Shows standard information message box.
        /// </summary>
        public static void Info(string text, string caption)
        {
            ShowMessageBox(text, caption, 
                           MessageBoxButtons.OK, 
                           MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows MessageBox with given parameters.
        /// </summary>
        private static DialogResult ShowMessageBox
                (string text, string caption, 
                    MessageBoxButtons buttons = MessageBoxButtons.OK, 
                    MessageBoxIcon icon = MessageBoxIcon.None, 
                    MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button2)
        {
            // Every helper calls through here, so the buttons, icon and default button stay the
            // same across the app. Button2 preselects the second button whenever the box has one.
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}
