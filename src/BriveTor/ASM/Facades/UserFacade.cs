/*
 * Routes user, country, settings and selection calls to WebServiceFactory.ASMUser, and login and
 * logoff to WebServiceFactory.ASMAuthoriser. The simple create, read, update and delete calls send
 * UserProfile.Session and pass failures to BaseFacade.HandleError through UserFacade_ErrorHandler,
 * then return null or false. LoginUser stores the username, password and database identifier in
 * UserProfile, and LogOff later reads that username along with the session. The selection and
 * application-group calls use a Begin/End asynchronous pair with a ServiceCallForm's
 * ServiceFinished as callback; they rethrow ServiceCallForm.CancelledException, log any other
 * failure and then return a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.WebServices;
using Version = System.Version;

namespace BriveTor.ASM.Facades
{
    /// <summary>
    /// Holds only static members; all shared state lives in UserProfile.
    /// </summary>
    public class UserFacade : BaseFacade
    {
        /// <summary>
        /// Chooses the credentials LoginUser sends. Normal uses the caller's values, while
        /// Integrated and AutoIntegrated both take them from the current Windows identity.
        /// AutoIntegrated differs only in that general login errors are not shown in a dialog.
        /// </summary>
        public enum LoginMode
        {
            Normal,
            Integrated,
            AutoIntegrated
        }

        /// <summary>
        /// Returns the service's countries, or null after HandleError has dealt with a failure.
        /// </summary>
        public static Country[] GetAllCountries()
        {
            try
            {
                return WebServiceFactory.ASMUser.ReadCountries(UserProfile.Session);
            }
            catch (Exception exception)
            {
                UserFacade_ErrorHandler(exception, "There was an error retrieving countries");
            }
            return null;
        }

        /// <summary>
        /// Sends every failure from the simple user calls to BaseFacade.HandleError with a fixed
        /// file label and the caller's message, so those methods only have to choose their fallback
        /// value.
        /// </summary>
        private static void UserFacade_ErrorHandler(Exception se, string err_str)
        {
            BaseFacade.HandleError("BriveTor.ASM.Facades.UserFacade.cs", err_str, se);
        }

        /// <summary>
        /// Passes an empty id array to Read and returns the array the service gives; null means the
        /// request failed.
        /// </summary>
        public static User[] GetAllUsers()
        {
            try
            {
                return WebServiceFactory.ASMUser.Read(UserProfile.Session, new int[0]);
            }
            catch (Exception exception)
            {
                UserFacade_ErrorHandler(exception, "There were errors retrieving user data");
            }
            return null;
        }

        /// <summary>
        /// Wraps the single user in a one-element array for Create and returns the service's array
        /// as received. Returns null on failure.
        /// </summary>
        public static User[] CreateNewUser(User user)
        {
            try
            {
                return WebServiceFactory.ASMUser.Create(UserProfile.Session, new User[]
                {
                    user
                });
            }
            catch (Exception exception)
            {
                UserFacade_ErrorHandler(exception, "There were errors creating a new user");
            }
            return null;
        }

        /// <summary>
        /// Returns true only when Update returned without throwing; any response from the service
        /// is not examined.
        /// </summary>
        public static bool UpdateUser(User user)
        {
            try
            {
                WebServiceFactory.ASMUser.Update(UserProfile.Session, new User[]
                {
                    user
                });
                return true;
            }
            catch (Exception exception)
            {
                UserFacade_ErrorHandler(exception, "There were errors saving an existing user");
            }
            return false;
        }

        /// <summary>
        /// Sends the id array unchanged to Delete. True means only that the call did not throw.
        /// </summary>
        public static bool DeleteUsers(int[] userId)
        {
            try
            {
                WebServiceFactory.ASMUser.Delete(UserProfile.Session, userId);
                return true;
            }
            catch (Exception exception)
            {
                UserFacade_ErrorHandler(exception, "There were errors deleting users");
            }
            return false;
        }

        /// <summary>
        /// Returns one of three outcomes: the service's LoginResult; a LoginResult built here whose
        /// Token holds a failure message instead of a value from the service; or null, when the
        /// failure was already shown to the user or is not reported at all. ForceLogOff is
        /// forwarded as given and is forced to true only when the user confirms the
        /// already-logged-in prompt.
        /// </summary>
        public static LoginResult LoginUser(string user, string pswd, string db_identifier, bool ForceLogOff, UserFacade.LoginMode mode)
        {
            // The running assembly's version is sent as four separate numbers with every login
            // attempt, including the forced retry below.
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            try
            {
                // Credentials are written to UserProfile before the service call, so they stay set
                // even if the login fails.
                switch (mode)
                {
                    case UserFacade.LoginMode.Normal:
                    {
                        UserProfile.Username = user;
                        UserProfile.Password = pswd;
                        break;
                    }
                    // The Windows account name becomes the username, and the password is whatever
                    // PasswordHelper.EncryptIntegrated returns for that name. The user and pswd
                    // arguments are ignored in these modes.
                    case UserFacade.LoginMode.Integrated:
                    case UserFacade.LoginMode.AutoIntegrated:
                    {
                        UserProfile.Username = WindowsIdentity.GetCurrent().Name;
                        UserProfile.Password = PasswordHelper.EncryptIntegrated(UserProfile.Username);
                        break;
                    }
                    // Reached only by an enum value outside the three declared, for example
                    // (LoginMode)5, and behaves like Normal.
                    default:
                    {
                        UserProfile.Username = user;
                        UserProfile.Password = pswd;
                        break;
                    }
                }
                // Stored before the call so the forced retry inside the catch can read it back
                // from UserProfile.
                UserProfile.DatabaseIdentifier = db_identifier;
                return WebServiceFactory.ASMAuthoriser.Login(UserProfile.Username, UserProfile.Password, UserProfile.DatabaseIdentifier, ForceLogOff, version.Major, version.Minor, version.Build, version.Revision);
            }
            catch (Exception exception)
            {
                // Placeholder kept for the log entry below in case reading WebServicesBaseUrl
                // throws.
                string webBaseURL;
                webBaseURL = "!!! not configured in app settings !!!";
                // A message beginning with the HTTP 404 text is handled before any other check,
                // with no dialog and no logging. The connection-failure text is returned in Token.
                if (exception.Message.StartsWith("The request failed with HTTP status 404: Not Found."))
                {
                    LoginResult result = new LoginResult
                    {
                        Token = Resources.UserFacade_LoginUser_Failed_to_connect_to_the_web_site
                    };
                    return result;
                }
                // Reading the base URL can fail on its own; the empty catch stops that failure
                // from hiding the original login error.
                try
                {
                    webBaseURL = WebServiceFactory.WebServicesBaseUrl;
                }
                catch (Exception)
                {
                }
                // Matched by type name inside the message text rather than by exception type. A
                // license-server failure shows a themed dialog and returns null.
                if (exception.Message.Contains("BriveTor.ASM.Common.Exceptions.LicenseServerException"))
                {
                    new ThemedMessageBox(Resources.UserFacade_LoginUser_Warning, Resources.UserFacade_LoginUser_Error_attempting_login, Resources.UserFacade_LoginUser_Failed_to_connect_to_the_license_server).ShowDialog();
                    return null;
                }
                try
                {
                    // Frame 0 of a new StackTrace is this method, so the declaring type name is
                    // UserFacade's full name.
                    MethodBase method = new StackTrace().GetFrame(0).GetMethod();
                    WebServiceFactory.handle_service_exception(method.DeclaringType.FullName, exception);
                }
                catch (Exception ex3)
                {
                    // The remaining outcomes depend on the exception that handle_service_exception
                    // throws, not on the original one. If it returns normally, the method ends
                    // with null.
                    if (ex3.Message.StartsWith("USERALLREADYLOGGEDINASSERT: "))
                    {
                        DialogResult dialogResult = new ThemedMessageBox(Resources.UserFacade_LoginUser_Warning, Resources.UserFacade_LoginUser_Error_attempting_login, Resources.UserFacade_LoginUser_The_user_you_are_attempting_to_log_on_already_appears_to_be_logged_in___If_you_continue_the_current_user_will_be_logged_off, true).ShowDialog();
                        if (dialogResult == DialogResult.OK)
                        {
                            // Repeats the login with ForceLogOff set to true, using the
                            // credentials already stored in UserProfile. An exception from this
                            // second call is not caught here and reaches the caller.
                            return WebServiceFactory.ASMAuthoriser.Login(UserProfile.Username, UserProfile.Password, UserProfile.DatabaseIdentifier, true, version.Major, version.Minor, version.Build, version.Revision);
                        }
                        // Declining the prompt yields a failure LoginResult whose Token holds the
                        // already-logged-in text.
                        LoginResult result = new LoginResult
                        {
                            Token = Resources.UserFacade_LoginUser_User_already_logged_in
                        };
                        return result;
                    }
                    // Logged for every remaining case, together with the base URL or its
                    // placeholder.
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.LoginUser", exception);
                    Logger.Error(Resources.UserFacade_LoginUser_Website_Base_URL_is___0__, new object[]
                    {
                        webBaseURL
                    });
                    // Detected by searching the handler's message for a resource string. This case
                    // shows a message box and ends with null.
                    if (ex3.Message.Contains(Resources.UserFacade_LoginUser_The_database_is_not_compatible_with_the_current_code_))
                    {
                        MessageBox.Show(Resources.UserFacade_LoginUser_Your_database_is_not_compatible_with_the_current_version_of_the_software__Please_upgrade_your_database_, Resources.UserFacade_LoginUser_Database_upgrade_needed_, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // Appends each inner exception's message on its own line. For example, an
                        // exception "A" wrapping "B", which wraps nothing, yields "A", a newline,
                        // then "B". The loop leaves ex3 null.
                        string fullErrorMessage = ex3.Message;
                        while (ex3 != null)
                        {
                            ex3 = ex3.InnerException;
                            if (ex3 != null)
                            {
                                fullErrorMessage = fullErrorMessage + Environment.NewLine + ex3.Message;
                            }
                        }
                        // Invalid-credential messages are never shown in a dialog; they are
                        // returned in Token instead. Any other message is shown unless the mode is
                        // AutoIntegrated, in which case it is only logged and the method returns
                        // null.
                        if (mode != UserFacade.LoginMode.AutoIntegrated && !fullErrorMessage.Contains(Resources.UserFacade_LoginUser_Invalid_username_or_password))
                        {
                            BaseFacade.ShowWarningMessageDialog(Resources.UserFacade_LoginUser_Error_attempting_login, fullErrorMessage);
                        }
                        else if (fullErrorMessage.Contains(Resources.UserFacade_LoginUser_Invalid_username_or_password))
                        {
                            LoginResult result = new LoginResult
                            {
                                Token = fullErrorMessage
                            };
                            return result;
                        }
                    }
                }
            }
            // Reached after every handled failure that did not return a LoginResult.
            return null;
        }

        /// <summary>
        /// Uses the username and session stored in UserProfile. Failures go to
        /// handle_service_exception under a fixed name with no further try, so anything it throws
        /// reaches the caller.
        /// </summary>
        public static void LogOff()
        {
            try
            {
                WebServiceFactory.ASMAuthoriser.LogOff(UserProfile.Username, UserProfile.Session);
            }
            catch (Exception exception)
            {
                WebServiceFactory.handle_service_exception("BriveTor.ASM.WebServiceFactory.ASMAuthoriser.LogOff", exception);
            }
        }

        /// <summary>
        /// Sends the application ids and a selection name. EndSetSelectionByName blocks until the
        /// asynchronous call finishes, and its int is returned. int.MaxValue marks a logged
        /// failure.
        /// </summary>
        public static int SetSelectionByName(List<int> applicationIds, string selectionName)
        {
            using (ServiceCallForm serviceCallForm = new ServiceCallForm("Setting selection", false))
            {
                try
                {
                    IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginSetSelectionByName(UserProfile.Session, applicationIds.ToArray(), selectionName, serviceCallForm.ServiceFinished, null);
                    return WebServiceFactory.ASMUser.EndSetSelectionByName(asyncResult);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    // Cancellation is rethrown unchanged, so it escapes while every other
                    // exception is only logged. The using block still disposes the form.
                    throw;
                }
                catch (Exception exception)
                {
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.SetSelectionByName", exception);
                }
                // Failure sentinel; a real result equal to int.MaxValue would look the same.
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Follows the same flow as SetSelectionByName but passes a Selection value.
        /// SetUserApplicationList relies on its int.MaxValue failure sentinel.
        /// </summary>
        public static int SetSelection(List<int> applicationIds, Selection selection)
        {
            using (ServiceCallForm serviceCallForm = new ServiceCallForm("Setting selection", false))
            {
                try
                {
                    IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginSetSelection(UserProfile.Session, applicationIds.ToArray(), selection, serviceCallForm.ServiceFinished, null);
                    return WebServiceFactory.ASMUser.EndSetSelection(asyncResult);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.SetSelection", exception);
                }
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Returns the ids of a selection as a List. A logged failure yields an empty list, the
        /// same as an empty selection, while cancellation propagates.
        /// </summary>
        public static List<int> GetSelection(Selection selection)
        {
            using (ServiceCallForm serviceCallForm = new ServiceCallForm("Getting selection", false))
            {
                try
                {
                    IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginGetSelection(UserProfile.Session, selection, serviceCallForm.ServiceFinished, null);
                    return WebServiceFactory.ASMUser.EndGetSelection(asyncResult).ToList<int>();
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.GetSelection", exception);
                }
                return new List<int>();
            }
        }

        /// <summary>
        /// Name-based counterpart of GetSelection, with the same empty-list fallback and rethrown
        /// cancellation.
        /// </summary>
        public static List<int> GetSelectionByName(string selectionName)
        {
            using (ServiceCallForm serviceCallForm = new ServiceCallForm("Getting selection", false))
            {
                try
                {
                    IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginGetSelectionByName(UserProfile.Session, selectionName, serviceCallForm.ServiceFinished, null);
                    return WebServiceFactory.ASMUser.EndGetSelectionByName(asyncResult).ToList<int>();
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.SetSelectionByName", exception);
                }
                return new List<int>();
            }
        }

        public static bool SetUserApplicationList(List<int> applicationIds)
        {
            // Returns true unless SetSelection returned its int.MaxValue failure sentinel.
            // Cancellation from SetSelection still propagates.
            return SetSelection(applicationIds, Selection.Default) != int.MaxValue;
        }

        /// <summary>
        /// Unlike the selection setters, this returns false from inside the catch, and true only
        /// after the End call returned without throwing.
        /// </summary>
        public static bool SetUserApplicationGroupList(int userId, int[] application_group_ids)
        {
            using (ServiceCallForm serviceCallForm = new ServiceCallForm("Setting module settings", false))
            {
                try
                {
                    IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginUpdateSelectedApplicationGroups(UserProfile.Session, userId, application_group_ids, serviceCallForm.ServiceFinished, null);
                    WebServiceFactory.ASMUser.EndUpdateSelectedApplicationGroups(asyncResult);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.BeginUpdateSelectedApplicationGroups", exception);
                    return false;
                }
                return true;
            }
        }

        public static ApplicationGroup[] GetUserApplicationGroupList(int userId)
        {
            // Initialised to an empty array before the call, so a logged failure returns it rather
            // than null.
            ApplicationGroup[] result = new ApplicationGroup[0];
            using (ServiceCallForm serviceCallForm = new ServiceCallForm("Setting module settings", false))
            {
                try
                {
                    IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginReadSelectedApplicationGroups(UserProfile.Session, userId, serviceCallForm.ServiceFinished, null);
                    result = WebServiceFactory.ASMUser.EndReadSelectedApplicationGroups(asyncResult);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Logger.Exception("BriveTor.ASM.Facades.UserFacade.BeginReadSelectedApplicationGroups", exception);
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the calls above, it creates no ServiceCallForm and passes no callback, though
        /// EndReadSettings still waits for completion. Null is returned on failure, and
        /// cancellation gets no special handling.
        /// </summary>
        public static Setting[] ReadSettings(string[] settingNames)
        {
            Setting[] result = null;
            try
            {
                IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginReadSettings(UserProfile.Session, settingNames, null, null);
                result = WebServiceFactory.ASMUser.EndReadSettings(asyncResult);
            }
            catch (Exception exception)
            {
                Logger.Exception("BriveTor.ASM.Facades.UserFacade.ReadSettings", exception);
            }
            return result;
        }

        /// <summary>
        /// Failures are logged and swallowed, so callers get no signal that the settings were not
        /// stored.
        /// </summary>
        public static void SetSettings(Setting[] settings)
        {
            try
            {
                IAsyncResult asyncResult = WebServiceFactory.ASMUser.BeginSetSettings(UserProfile.Session, settings, null, null);
                WebServiceFactory.ASMUser.EndSetSettings(asyncResult);
            }
            catch (Exception exception)
            {
                Logger.Exception("BriveTor.ASM.Facades.UserFacade.SetSettings", exception);
            }
        }

        /// <summary>
        /// Reads the Default selection, the same one SetUserApplicationList writes.
        /// </summary>
        public static List<int> GetUserApplicationList()
        {
            return GetSelection(Selection.Default);
        }
    }
}
