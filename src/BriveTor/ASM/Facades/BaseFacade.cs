/*
 * Holds process-wide static state shared by every facade, namely the current user profile and a
 * login dialog, plus helpers for warning dialogs. HandleError hands an exception to
 * WebServiceFactory.handle_service_exception, and shows a warning box only if that call itself
 * throws. UserProfile must be assigned before it is read.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Facades.Interfaces;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Interfaces;

namespace BriveTor.ASM.Facades
{
    /// <summary>
    /// Base facade
    /// </summary>
    public class BaseFacade
    {
        /// <summary>
        /// Static, so one profile is shared by all facades and threads; it stays null until the
        /// setter runs.
        /// </summary>
        private static IUserProfile userProfile = null;
        private static ILoginDialog loginDialog = null;

        /// <summary>
        /// WithoutGui is zero, meaning no flag is set; WithGui | AllowCancel gives 0x0003.
        /// </summary>
        [FlagsAttribute]
        public enum OptionsEnum
        {
            WithoutGui = 0x0000,
            WithGui = 0x0001,
            AllowCancel = 0x0002
        }
        /// <summary>
        /// Gets or sets the user profile.
        /// </summary>
        /// <value>The user profile.</value>
        public static IUserProfile UserProfile
        {
            get
            {
                // Reading before any assignment throws instead of returning null.
                if (userProfile == null)
                {
                    throw new ArgumentNullException("User profile must be set");
                }
                return userProfile;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("User profile must not be null");
                userProfile = value;
            }
        }

        /// <summary>
        /// Gets or sets the login dialog.
        /// </summary>
        /// <value>The login dialog.</value>
        public static ILoginDialog LoginDialog
        {
            get { return loginDialog; }
            set { loginDialog = value; }
        }

        protected internal static void ShowWarningMessageDialog(String messageTitle,
            String messagetContent)
        {
            ShowMessageDialog("Warning",
                messageTitle, messagetContent);
        }

        /// <summary>
        /// Shows the message dialog.
        /// </summary>
        /// <param name="dialogTitle">The dialog title.</param>
        /// <param name="messageTitle">The message title.</param>
        /// <param name="messagetContent">Content of the message.</param>
        protected internal static void ShowMessageDialog(String dialogTitle, String messageTitle,
            String messagetContent)
        {
            // Shows a single OK button with a warning icon; DefaultDesktopOnly shows the box on
            // the active desktop.
            System.Windows.Forms.MessageBox.Show(messagetContent, messageTitle,
               MessageBoxButtons.OK, MessageBoxIcon.Warning,
               MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        
        /// <summary>
        /// Handles error.
        /// </summary>
        /// <param name="facade_name">Name of the facade.</param>
        /// <param name="err_str">The error title.</param>
        /// <param name="se">The exception.</param>
        protected internal static void HandleError(String facade_name, String err_str,
           Exception se)
        {
            try
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                // Frame 0 is HandleError itself, so the name passed on is BaseFacade's full name,
                // whichever facade called it.
                System.Reflection.MethodBase m = stackTrace.GetFrame(0).GetMethod();

                WebServiceFactory.handle_service_exception(m.DeclaringType.FullName, se);
            }
            catch (Exception exc1)
            {
                // Joins the thrown message with each inner message, one per line; a message "A"
                // with inner "B" becomes "A", newline, "B".
                string err_text = exc1.Message;
                Exception ex = exc1.InnerException;
                while (ex != null)
                {
                    err_text += Environment.NewLine + ex.Message;
                    ex = ex.InnerException;
                }
                ShowWarningMessageDialog(err_str, err_text);
            }
        }
    }
}
