/*
 * Keeps the current user's preferences in a static name-to-value dictionary that every BaseProfile
 * instance shares. LoadPreferences replaces its contents with the settings read from the ASM user
 * web service, and SavePreferences sends them back. GetPreference does not use that dictionary: it
 * asks the service again on each call. Each of these three methods first checks the caller's role
 * privileges through RoleFacade. Each catches and logs its own exceptions, so a failure leaves the
 * cache as it stood and the caller gets no error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.WebServices.Security;

namespace BriveTor.ASM.Profiles
{
    class BaseProfile
    {
        /// <summary>
        /// Static, so all profile instances read and write the same preferences; the getter creates
        /// the dictionary on first use.
        /// </summary>
        static Dictionary<String, String> _preferences = null;
        protected static Dictionary<String, String> Preferences
        {
            get {
                if (_preferences == null)
                    _preferences = new Dictionary<String, String>();
                return _preferences;
            }
        }

        static List<String> _preferencesKeys = null;
        /// <summary>
        /// Each read clears and refills one shared static list from the current keys, so a list
        /// returned earlier changes with it; until the dictionary exists the list stays empty.
        /// </summary>
        protected List<String> PreferencesKeys
        {
            get
            {
                if (_preferencesKeys == null)
                    _preferencesKeys = new List<String>();
                // Checks the field rather than the Preferences property, so reading the keys does
                // not create the dictionary.
                if (_preferences != null) {
                    _preferencesKeys.Clear();
                    foreach (String key in Preferences.Keys)
                        _preferencesKeys.Add(key);
                }
                return _preferencesKeys;
            }
        }

        public BaseProfile()
        {
        }

        public virtual void SavePreferences()
        {
            // Without one of these privileges the method does nothing and reports nothing.
            if (BriveTor.ASM.Facades.RoleFacade.CheckRolePermission(new string[] { UIPrivileges.Users_Manage_Settings, UIPrivileges.Users_Administer })){
                try
                {
                    Setting setting = null;
                    List<Setting> settings = new List<Setting>();
                    foreach (KeyValuePair<string, string> pair in Preferences)
                    {
                        // After loading, the running-tasks entry holds only an empty placeholder,
                        // so it is left out of what gets sent.
                        if (pair.Key != PreferenceKeys.PREFKEY_RUNNINGTASKS)
                        {
                            setting = new Setting();
                            setting.Name = pair.Key;
                            setting.Value = pair.Value;
                            settings.Add(setting);
                        }
                    }
                    WebServiceFactory.ASMUser.SetSettings(UserProfile.Instance.Session, settings.ToArray());
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, so the caller cannot tell whether the
                    // save succeeded.
                    Logger.Exception("BaseProfile.cs", ex);
                }
            }
        }

        public virtual void LoadPreferences()
        {

            if (BriveTor.ASM.Facades.RoleFacade.CheckRolePermission(new string[] { UIPrivileges.Users_Read, UIPrivileges.Users_Manage_Settings, UIPrivileges.Users_Administer }))
            {
                try
                {
                    // Passes an empty name array to ReadSettings and then caches every setting it
                    // returns.
                    Setting[] settings = WebServiceFactory.ASMUser.ReadSettings(UserProfile.Instance.Session, new string[] { });
                    // Clearing first makes the cache mirror the service. If an exception occurs
                    // partway through, including one from Add on a repeated setting name, the
                    // cache is left partly filled.
                    Preferences.Clear();
                    String truncatedValue;

                    foreach (Setting setting in settings)
                    {
                        // Truncation affects only the log line: a 3000-character value logs its
                        // first 1024 characters but is stored whole, and a null value logs as an
                        // empty string.
                        truncatedValue = (setting.Value != null) ? setting.Value.Substring(0, Math.Min(setting.Value.Length, 1024)) : String.Empty;
                        Logger.Info(@"Webservice setting ""{0}"" set to ""{1}""", setting.Name, truncatedValue);

                        if (setting.Name == PreferenceKeys.PREFKEY_RUNNINGTASKS)
                        {
                            // No need to deserialize
                            Preferences.Add(setting.Name, "");
                        }
                        else
                        {
                            Preferences.Add(setting.Name, setting.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception("BaseProfile.cs", ex);
                }
            }

        }

        /// <summary>
        /// Returns one setting fetched directly from the service, not from the Preferences cache.
        /// </summary>
        public virtual String GetPreference(String name)
        {
            String value = String.Empty;
            if (BriveTor.ASM.Facades.RoleFacade.CheckRolePermission(new string[] { UIPrivileges.Users_Read, UIPrivileges.Users_Manage_Settings, UIPrivileges.Users_Administer }))
            {
                try
                {
                    Setting[] settings = WebServiceFactory.ASMUser.ReadSettings(UserProfile.Instance.Session, new string[] { });
                    String truncatedValue;

                    foreach (Setting setting in settings)
                    {
                        if (name == setting.Name)
                        {
                            // Unlike LoadPreferences, this truncates the returned value itself, so
                            // a 1500-character setting comes back as its first 1024 characters.
                            truncatedValue = (setting.Value != null) ? setting.Value.Substring(0, Math.Min(setting.Value.Length, 1024)) : String.Empty;
                            value = truncatedValue;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception("BaseProfile.cs", ex);
                }
            }
            // Returns an empty string when the name is absent, the value is null, the privilege
            // check fails or the call throws.
            return value;

        }
    }
}
