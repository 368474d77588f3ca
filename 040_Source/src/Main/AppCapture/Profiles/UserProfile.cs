using System;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Facades.Interfaces;

namespace BriveTor.ASM.Profiles
{
    /// <summary>
    /// The profile of the user logged in to this client: the session the server gave at login, the user's
    /// details, and the preferences (kept on the server) the client works with.
    /// </summary>
    class UserProfile : BaseProfile, IUserProfile
    {
        private static UserProfile _instance;

        /// <summary>
        /// The one profile of this client
        /// </summary>
        public static UserProfile Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UserProfile();
                return _instance;
            }
        }

        private readonly PersistentData _persistentData;
        private readonly SessionData _sessionData = new SessionData();
        private readonly UserPreferences _guiPreferences;

        private UserProfile()
        {
            _persistentData = new PersistentData();
            _guiPreferences = new UserPreferences();
        }

        #region IUserProfile

        public User UserInfo { get; set; }

        public string Session { get; set; }

        public bool AutoLogin { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string DatabaseIdentifier { get; set; }

        public IPersistentData Data
        {
            get { return _persistentData; }
        }

        #endregion

        /// <summary>
        /// Preferences of the user kept between sessions
        /// </summary>
        public PersistentData PersistentData
        {
            get { return _persistentData; }
        }

        /// <summary>
        /// What the user works on in this session
        /// </summary>
        public SessionData SessionData
        {
            get { return _sessionData; }
        }

        /// <summary>
        /// How the user likes the views laid out
        /// </summary>
        public UserPreferences GuiPreferences
        {
            get { return _guiPreferences; }
        }

        /// <summary>
        /// Whether the custom reports view offers to analyze the applications after its changes are saved
        /// (until the user ticks "Don't show this again"); kept with the user's settings on the server
        /// </summary>
        public bool CustomReportAnalysisPrompt
        {
            get { return GetUserSetting(PrefKeyCustomReportAnalysisPrompt) != bool.FalseString; }
            set { SetUserSetting(PrefKeyCustomReportAnalysisPrompt, value.ToString()); }
        }

        private const string PrefKeyCustomReportAnalysisPrompt = "BriveTor.ASM.Profiles.UserProfile.CustomReportAnalysisPrompt";

        /// <summary>
        /// A setting of the user, kept with the preferences on the server ("" when the user has none)
        /// </summary>
        public string GetUserSetting(string name)
        {
            string value;
            return Preferences.TryGetValue(name, out value) && value != null ? value : String.Empty;
        }

        /// <summary>
        /// Sets a setting of the user and saves the preferences on the server
        /// </summary>
        public void SetUserSetting(string name, string value)
        {
            Preferences[name] = value;
            SavePreferences();
        }

        public bool IsProductionManagerEnabled()
        {
            return LicensingFacade.HasEntitlement("Production Manager");
        }

        public override void LoadPreferences()
        {
            base.LoadPreferences();
            _persistentData.AfterLoadPreferences();
        }

        public override void SavePreferences()
        {
            _persistentData.BeforeSavePreferences();
            base.SavePreferences();
        }
    }
}
