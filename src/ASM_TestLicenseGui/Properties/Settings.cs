namespace ASM_TestLicenseGui.Properties {
    
    
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        /// <summary>
        /// One instance, wrapped by Synchronized so that calls from several threads are serialized,
        /// backs Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string LicenseServer {
            get {
                return ((string)(this["LicenseServer"]));
            }
            set {
                this["LicenseServer"] = value;
            }
        }
        
        /// <summary>
        /// The port is kept as text, default "8079", so callers must parse it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8079")]
        public string LicenseServerPort {
            get {
                return ((string)(this["LicenseServerPort"]));
            }
            set {
                this["LicenseServerPort"] = value;
            }
        }
        
        /// <summary>
        /// Application-scoped settings are read-only at run time, which is why there is no setter.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("about:blank")]
        public string LicenseSite {
            get {
                return ((string)(this["LicenseSite"]));
            }
        }
    }
}
