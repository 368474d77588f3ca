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

        #region Web capture (DirectedSpider) preferences

        public bool DirectedSpider_DetectForms { get { return bool.Parse(WebCapturePreference("DetectForms", "True")); } }

        public bool DirectedSpider_IncludeSubdomains { get { return bool.Parse(WebCapturePreference("IncludeSubdomains", "False")); } }

        /// <summary>
        /// The other domains the spider may follow links into (';' between them)
        /// </summary>
        public string[] DirectedSpider_InclusionList { get { return WebCapturePreference("InclusionList", "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries); } }

        public int DirectedSpider_Depth { get { return int.Parse(WebCapturePreference("Depth", "2")); } }

        public bool DirectedSpider_VirtualDirectoryRestriction { get { return bool.Parse(WebCapturePreference("VirtualDirectoryRestriction", "False")); } }

        public bool DirectedSpider_AutoCloseDialogs { get { return bool.Parse(WebCapturePreference("AutoCloseDialogs", "True")); } }

        /// <summary>
        /// Seconds the spider waits for a page
        /// </summary>
        public int DirectedSpider_Timeout { get { return int.Parse(WebCapturePreference("Timeout", "60")); } }

        public bool DirectedSpider_AllowProxyAuthentication { get { return bool.Parse(WebCapturePreference("AllowProxyAuthentication", "False")); } }

        public bool DirectedSpider_AllowDuplicates { get { return bool.Parse(WebCapturePreference("AllowDuplicates", "False")); } }

        public int DirectedSpider_AllowedDuplicatesCount { get { return int.Parse(WebCapturePreference("AllowedDuplicatesCount", "3")); } }

        public int DirectedSpider_CaptureDuplicatesDiffRatio { get { return int.Parse(WebCapturePreference("CaptureDuplicatesDiffRatio", "10")); } }

        public bool DirectedSpider_CaptureDelay { get { return bool.Parse(WebCapturePreference("CaptureDelay", "False")); } }

        public int DirectedSpider_CaptureDelayValue { get { return int.Parse(WebCapturePreference("CaptureDelayValue", "0")); } }

        /// <summary>
        /// Where the spider writes the captured sites
        /// </summary>
        public string WebSpider_ResultsLocation { get { return WebCapturePreference("ResultsLocation", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "WebCapture")); } }

        private static string WebCapturePreference(string name, string defaultValue)
        {
            string value;
            return Preferences.TryGetValue("BriveTor.ASM.Profiles.UserProfile.DirectedSpider_" + name, out value) && !string.IsNullOrEmpty(value) ? value : defaultValue;
        }

        #endregion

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
