/*
 * Provides the session-recovery helpers that the facades' catch blocks use. ExceptionIsTimeout
 * decides from the message text whether a failure means the session expired, and Login obtains a
 * fresh token. When AutoLogin is set, Login signs in with the stored credentials; otherwise it
 * loops on the login dialog until the service returns a usable result. On success it stores the
 * authenticated user and the token in the shared user profile, and the facades read that token as
 * UserProfile.Session when they retry. On failure it shows a message, calls Application.Exit and
 * returns false.
 */
using System;

using System.Windows.Forms;
using ASMws = BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Facades
{
    public static class FacadeCommon
    {
        /// <summary>
        /// Both properties redirect to BaseFacade, so the helpers here read and write the same
        /// profile and dialog as every facade.
        /// </summary>
        private static BriveTor.ASM.Facades.Interfaces.IUserProfile UserProfile
        {
            get
            {
                return ASM.Facades.BaseFacade.UserProfile;
            }
        }

        private static BriveTor.ASM.Common.Interfaces.ILoginDialog LoginDialog
        {
            get
            {
                return ASM.Facades.BaseFacade.LoginDialog;
            }
        }

        public static Boolean ExceptionIsTimeout(Exception e)
        {
            // Either substring may appear anywhere in the message, and the match is
            // case-sensitive; inner exceptions are not examined.
            if (e.Message.Contains("TIMEOUT: Session has timed out") || e.Message.Contains("BAD TOKEN: "))
                return true;
            return false;
        }

        public static Boolean Login()
        {
            ASMws.LoginResult result = null;
            if (FacadeCommon.UserProfile.AutoLogin) {
                result = UserFacade.LoginUser(FacadeCommon.UserProfile.Username, FacadeCommon.UserProfile.Password, FacadeCommon.UserProfile.DatabaseIdentifier, false, UserFacade.LoginMode.Normal);
            }
            else {
                // A login dialog must be set before any login that is not an AutoLogin.
                if (FacadeCommon.LoginDialog == null)
                    throw new NullReferenceException("Login dialog must be specified");

                int counter = 0;
                while (true) {
                    ++counter;
                    // The first pass calls ShowDialog(false) and every later pass calls
                    // ShowDialog(true), so the dialog can tell a repeat attempt from the first.
                    if (counter == 1)
                        FacadeCommon.LoginDialog.ShowDialog(false);
                    else
                        FacadeCommon.LoginDialog.ShowDialog(true);

                    string userName = String.Empty;
                    string password = String.Empty;
                    userName = FacadeCommon.LoginDialog.UserName;
                    password = FacadeCommon.LoginDialog.Password;
                    string dbId = FacadeCommon.LoginDialog.DatabaseIdentifier;

                    UserFacade.LoginMode mode = UserFacade.LoginMode.Normal;
                    if (FacadeCommon.LoginDialog.IntegratedLogin) {
                        if (FacadeCommon.LoginDialog.IgnoreAutoLogin)
                            mode = UserFacade.LoginMode.Integrated;
                        else
                            mode = UserFacade.LoginMode.AutoIntegrated;
                    }

                    result = UserFacade.LoginUser(userName, password, dbId, false, mode);
                    // The loop exits only when the result is non-null and does not read
                    // "Validation Failed". Inside the loop, the wrong-password message appears
                    // only in AutoIntegrated mode.
                    if ((result != null) && (result.ToString() == "Validation Failed"))
                        MessageBox.Show("Failed to login due to configuration. Check system configuration and try again.");
                    else if (result != null)
                        break;
                    else if (mode == UserFacade.LoginMode.AutoIntegrated)
                        MessageBox.Show("Wrong username or password, please try again.");
                }
            }

            // Because the dialog loop breaks only on a usable result, these two failure branches
            // can only be reached from the AutoLogin path.
            if ((result != null) && (result.ToString() == "Validation Failed")) {
                MessageBox.Show("Failed to login due to configuration. Check system configuration and try again.");
                Application.Exit();
                return false;
            }
            else if (result == null) {
                MessageBox.Show("Wrong username or password, please try again.");
                Application.Exit();
                return false;
            }
            else {
                FacadeCommon.UserProfile.UserInfo = result.AuthenticatedUser;
                // Replacing the session token here is what lets the caller's recursive retry use a
                // valid session.
                FacadeCommon.UserProfile.Session = result.Token;

                return true;
            }
        }
    }
}
