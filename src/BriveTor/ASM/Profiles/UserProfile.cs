using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BriveTor.ASM.Common.Extensions;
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
                // Created on first use; every caller shares this one profile.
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
        /// The report last picked after an analysis (the analysis wizard opens it again).
        /// </summary>
        public string AnalysisSelectedReport { get; set; }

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

        #region Import and web import options

        /// <summary>
        /// The intermediate folder of App-V (SFT) conversions changed
        /// </summary>
        public event EventHandler<PathEventArgs> SFTFolderLocationChanged;

        /// <summary>
        /// Whether the MSI detail extractor tasks keep their logs changed
        /// </summary>
        public event Action<object, object> SaveMsiDetailExtractorTaskLogsLocationChanged;

        /// <summary>
        /// The number of simultaneous imports changed
        /// </summary>
        public event Action<object, object> TMThreadCountChanged;

        public bool AutoAnalyze
        {
            get { return ReadPreference("AutoAnalyze", false); }
            set { WritePreference("AutoAnalyze", value); }
        }

        public string SFTIntermediateFolder
        {
            get { return ReadPreference("SFTIntermediateFolder", string.Empty); }
            set
            {
                // An unchanged value returns early, so the event is raised only on a real change.
                if (value == SFTIntermediateFolder)
                    return;
                WritePreference("SFTIntermediateFolder", value);
                if (SFTFolderLocationChanged != null)
                    SFTFolderLocationChanged(this, new PathEventArgs(value));
            }
        }

        public bool SaveMsiDetailExtractorTaskLogs
        {
            get { return ReadPreference("SaveMsiDetailExtractorTaskLogs", false); }
            set
            {
                // As above, no event when the value is unchanged.
                if (value == SaveMsiDetailExtractorTaskLogs)
                    return;
                WritePreference("SaveMsiDetailExtractorTaskLogs", value);
                if (SaveMsiDetailExtractorTaskLogsLocationChanged != null)
                    SaveMsiDetailExtractorTaskLogsLocationChanged(this, value);
            }
        }

        public int TMThreadCount
        {
            get { return ReadPreference("TMThreadCount", 1); }
            set
            {
                // As above, no event when the value is unchanged; one import at a time when unset.
                if (value == TMThreadCount)
                    return;
                WritePreference("TMThreadCount", value);
                if (TMThreadCountChanged != null)
                    TMThreadCountChanged(this, value);
            }
        }

        public bool SelectAllMSTsOnLoadingMSIs
        {
            get { return ReadPreference("SelectAllMSTsOnLoadingMSIs", false); }
            set { WritePreference("SelectAllMSTsOnLoadingMSIs", value); }
        }

        public bool ExpandAllMSTsOnLoadingMSIs
        {
            get { return ReadPreference("ExpandAllMSTsOnLoadingMSIs", false); }
            set { WritePreference("ExpandAllMSTsOnLoadingMSIs", value); }
        }

        public bool ImportIceEnabled
        {
            get { return ReadPreference("ImportIceEnabled", false); }
            set { WritePreference("ImportIceEnabled", value); }
        }

        public string ImportIceCub
        {
            get { return ReadPreference("ImportIceCub", string.Empty); }
            set { WritePreference("ImportIceCub", value); }
        }

        public string ImportIceEngine
        {
            get { return ReadPreference("ImportIceEngine", string.Empty); }
            set { WritePreference("ImportIceEngine", value); }
        }

        public string ImportIceParameters
        {
            get { return ReadPreference("ImportIceParameters", string.Empty); }
            set { WritePreference("ImportIceParameters", value); }
        }

        /// <summary>
        /// The keys of the ICE settings above, as the import reads them with GetUserSetting
        /// </summary>
        public const string CFGKEY_IMPORT_ICE_ENABLED = PreferencePrefix + "ImportIceEnabled";
        public const string CFGKEY_IMPORT_ICE_CUB = PreferencePrefix + "ImportIceCub";
        public const string CFGKEY_IMPORT_ICE_EXE = PreferencePrefix + "ImportIceEngine";
        public const string CFGKEY_IMPORT_ICE_PARAMS = PreferencePrefix + "ImportIceParameters";

        /// <summary>
        /// The folder the VM provider plug-ins are loaded from (VMPlugins beside the client)
        /// </summary>
        public string ImportVMPluginPath
        {
            // Fixed beside the client's executable; not a stored preference.
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VMPlugins"); }
        }

        /// <summary>
        /// The file the import's list was last saved to (the restore offers it again)
        /// </summary>
        public string ImportBackupLocation
        {
            get { return ReadPreference("ImportBackupLocation", string.Empty); }
            set { WritePreference("ImportBackupLocation", value); }
        }

        /// <summary>
        /// The application groups the files added to the import are put in (comma separated ids; none by default)
        /// </summary>
        public List<int> ImportGroupIds
        {
            get { return ReadPreference("ImportGroupIds", string.Empty).ToListOfInt(); }
        }

        public string[] DirectedSpider_InclusionList
        {
            // Entries are stored joined by line breaks, and empty entries are dropped on reading,
            // e.g. {"a", "", "b"} is saved as "a\n\nb" and read back as {"a", "b"}.
            get { return ReadPreference("DirectedSpider_InclusionList", string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries); }
            // An entry that itself contains a line break comes back split in two.
            set { WritePreference("DirectedSpider_InclusionList", string.Join("\n", value)); }
        }

        public bool DirectedSpider_SavePackageLogs
        {
            get { return ReadPreference("DirectedSpider_SavePackageLogs", false); }
            set { WritePreference("DirectedSpider_SavePackageLogs", value); }
        }

        public int DirectedSpider_Timeout
        {
            get { return ReadPreference("DirectedSpider_Timeout", 60); }
            set { WritePreference("DirectedSpider_Timeout", value); }
        }

        public int DirectedSpider_Depth
        {
            get { return ReadPreference("DirectedSpider_Depth", 3); }
            set { WritePreference("DirectedSpider_Depth", value); }
        }

        public bool DirectedSpider_AutoCloseDialogs
        {
            get { return ReadPreference("DirectedSpider_AutoCloseDialogs", true); }
            set { WritePreference("DirectedSpider_AutoCloseDialogs", value); }
        }

        public string WebSpider_ResultsLocation
        {
            // The default is a WebCapture folder in the user's temp path, used until a value is
            // written.
            get { return ReadPreference("WebSpider_ResultsLocation", Path.Combine(Path.GetTempPath(), "WebCapture")); }
            set { WritePreference("WebSpider_ResultsLocation", value); }
        }

        public int DirectedSpider_ThreadCount
        {
            get { return ReadPreference("DirectedSpider_ThreadCount", 1); }
            set { WritePreference("DirectedSpider_ThreadCount", value); }
        }

        public bool DirectedSpider_VirtualDirectoryRestriction
        {
            get { return ReadPreference("DirectedSpider_VirtualDirectoryRestriction", true); }
            set { WritePreference("DirectedSpider_VirtualDirectoryRestriction", value); }
        }

        public bool DirectedSpider_DetectForms
        {
            get { return ReadPreference("DirectedSpider_DetectForms", true); }
            set { WritePreference("DirectedSpider_DetectForms", value); }
        }

        public bool DirectedSpider_IncludeSubdomains
        {
            get { return ReadPreference("DirectedSpider_IncludeSubdomains", false); }
            set { WritePreference("DirectedSpider_IncludeSubdomains", value); }
        }

        public bool DirectedSpider_AllowProxyAuthentication
        {
            get { return ReadPreference("DirectedSpider_AllowProxyAuthentication", false); }
            set { WritePreference("DirectedSpider_AllowProxyAuthentication", value); }
        }

        public bool DirectedSpider_CaptureDelay
        {
            get { return ReadPreference("DirectedSpider_CaptureDelay", false); }
            set { WritePreference("DirectedSpider_CaptureDelay", value); }
        }

        public int DirectedSpider_CaptureDelayValue
        {
            get { return ReadPreference("DirectedSpider_CaptureDelayValue", 1000); }
            set { WritePreference("DirectedSpider_CaptureDelayValue", value); }
        }

        public bool DirectedSpider_AllowDuplicates
        {
            get { return ReadPreference("DirectedSpider_AllowDuplicates", false); }
            set { WritePreference("DirectedSpider_AllowDuplicates", value); }
        }

        public int DirectedSpider_CaptureDuplicatesDiffRatio
        {
            get { return ReadPreference("DirectedSpider_CaptureDuplicatesDiffRatio", 10); }
            set { WritePreference("DirectedSpider_CaptureDuplicatesDiffRatio", value); }
        }

        public int DirectedSpider_AllowedDuplicatesCount
        {
            get { return ReadPreference("DirectedSpider_AllowedDuplicatesCount", 5); }
            set { WritePreference("DirectedSpider_AllowedDuplicatesCount", value); }
        }

        /// <summary>
        /// Reads the user's preference of the name, or the default when it isn't set
        /// </summary>
        private static T ReadPreference<T>(string name, T defaultValue)
        {
            string value;
            // A missing or empty stored string gives the default, so an empty string can't be kept
            // as a value distinct from the default.
            if (!Preferences.TryGetValue(PreferencePrefix + name, out value) || string.IsNullOrEmpty(value))
                return defaultValue;
            // Parsed with the invariant culture, e.g. "True" gives true and "60" gives 60; a
            // stored string that doesn't convert to T throws FormatException.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the user's preference of the name; SavePreferences keeps it on the server
        /// </summary>
        private static void WritePreference(string name, object value)
        {
            // Written with the invariant culture so ReadPreference parses it back the same on any
            // locale; kept only in memory until SavePreferences runs.
            Preferences[PreferencePrefix + name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every key ReadPreference and WritePreference use starts with this, e.g.
        /// BriveTor.ASM.Profiles.UserPreferences.TMThreadCount; the CFGKEY constants repeat it.
        /// </summary>
        private const string PreferencePrefix = "BriveTor.ASM.Profiles.UserPreferences.";

        #endregion

        /// <summary>
        /// Whether the custom reports view offers to analyze the applications after its changes are saved
        /// (until the user ticks "Don't show this again"); kept with the user's settings on the server
        /// </summary>
        public bool CustomReportAnalysisPrompt
        {
            // Only the exact string "False" turns it off; an unset setting reads as "" and so as
            // true.
            get { return GetUserSetting(PrefKeyCustomReportAnalysisPrompt) != bool.FalseString; }
            // bool.ToString gives "True" or "False", matching the check above; SetUserSetting
            // saves it on the server at once.
            set { SetUserSetting(PrefKeyCustomReportAnalysisPrompt, value.ToString()); }
        }

        private const string PrefKeyCustomReportAnalysisPrompt = "BriveTor.ASM.Profiles.UserProfile.CustomReportAnalysisPrompt";

        /// <summary>
        /// The folder the client writes its temporary files (exports, reports, lists) to
        /// </summary>
        public string FilesTempLocation
        {
            // CreateDirectory makes the folder when it is missing and returns the existing one
            // otherwise, so the folder exists after every read, at the cost of a file-system call
            // each time.
            get { return System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "LanroNia")).FullName; }
        }

        /// <summary>
        /// The folder the import's tasks write their logs and results to
        /// </summary>
        public string FilesLogLocation
        {
            // Nested under FilesTempLocation, so reading it creates both folders.
            get { return System.IO.Directory.CreateDirectory(System.IO.Path.Combine(FilesTempLocation, "Logs")).FullName; }
        }

        /// <summary>
        /// A setting of the user, kept with the preferences on the server ("" when the user has none)
        /// </summary>
        public string GetUserSetting(string name)
        {
            string value;
            // A missing or null value reads as "".
            return Preferences.TryGetValue(name, out value) && value != null ? value : String.Empty;
        }

        /// <summary>
        /// Sets a setting of the user and saves the preferences on the server
        /// </summary>
        public void SetUserSetting(string name, string value)
        {
            Preferences[name] = value;
            // Unlike WritePreference, this saves the whole preference set on the server at once.
            SavePreferences();
        }

        public bool IsProductionManagerEnabled()
        {
            return LicensingFacade.HasEntitlement("Production Manager");
        }

        public override void LoadPreferences()
        {
            // The base loads the preferences first so the persistent data reads the fresh values.
            base.LoadPreferences();
            _persistentData.AfterLoadPreferences();
        }

        public override void SavePreferences()
        {
            // The persistent data writes itself into the preferences before the base saves them;
            // the other order would save stale values.
            _persistentData.BeforeSavePreferences();
            base.SavePreferences();
        }
    }
}
