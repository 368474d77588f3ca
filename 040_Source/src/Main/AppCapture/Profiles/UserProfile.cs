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
            get
            {
                string value;
                return !Preferences.TryGetValue(PrefKeyCustomReportAnalysisPrompt, out value) || value != bool.FalseString;
            }
            set
            {
                Preferences[PrefKeyCustomReportAnalysisPrompt] = value.ToString();
                SavePreferences();
            }
        }

        private const string PrefKeyCustomReportAnalysisPrompt = "BriveTor.ASM.Profiles.UserProfile.CustomReportAnalysisPrompt";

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
