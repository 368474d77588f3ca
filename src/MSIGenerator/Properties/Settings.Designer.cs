namespace MSIGenerator.Properties {
    
    
    /// <summary>
    /// The MSI Generator's settings: where it writes, how it harvests, and what its dialogs last held.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Saves what every setting holds: Mono saves a setting not yet set (still its default) as empty, which the next start reads.
        /// </summary>
        public override void Save() {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
        
        /// <summary>
        /// Where the generated msis go.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%LOCALAPPDATA%\\AppTitude\\MSIGenerator")]
        public string Config_GeneratedMSIFolder {
            get {
                return ((string)(this["Config_GeneratedMSIFolder"]));
            }
            set {
                this["Config_GeneratedMSIFolder"] = value;
            }
        }
        
        /// <summary>
        /// Where the task manager writes its logs.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%LOCALAPPDATA%\\AppTitude\\MSIGenerator\\Logs")]
        public string Config_LogFileLocation {
            get {
                return ((string)(this["Config_LogFileLocation"]));
            }
            set {
                this["Config_LogFileLocation"] = value;
            }
        }
        
        /// <summary>
        /// The options heat harvests the folders with (empty: the task's own).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Config_HeatOptions {
            get {
                return ((string)(this["Config_HeatOptions"]));
            }
            set {
                this["Config_HeatOptions"] = value;
            }
        }
        
        /// <summary>
        /// The folder the last search for folders looked in.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Search_Path {
            get {
                return ((string)(this["Search_Path"]));
            }
            set {
                this["Search_Path"] = value;
            }
        }
        
        /// <summary>
        /// The name pattern of the folders searched for.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*")]
        public string Search_Pattern {
            get {
                return ((string)(this["Search_Pattern"]));
            }
            set {
                this["Search_Pattern"] = value;
            }
        }
        
        /// <summary>
        /// Whether the search looks in subfolders too.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Search_Recurse {
            get {
                return ((bool)(this["Search_Recurse"]));
            }
            set {
                this["Search_Recurse"] = value;
            }
        }
        
        /// <summary>
        /// How a folder's path names its product (a mapping's name or a regular expression).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("...\\Product")]
        public string Search_DetailsMapping {
            get {
                return ((string)(this["Search_DetailsMapping"]));
            }
            set {
                this["Search_DetailsMapping"] = value;
            }
        }
        
        /// <summary>
        /// The last list of folders imported (a CSV file).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImportList_Path {
            get {
                return ((string)(this["ImportList_Path"]));
            }
            set {
                this["ImportList_Path"] = value;
            }
        }
        
        /// <summary>
        /// How an imported folder's path names its product.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<no mapping>")]
        public string ImportList_DetailsMapping {
            get {
                return ((string)(this["ImportList_DetailsMapping"]));
            }
            set {
                this["ImportList_DetailsMapping"] = value;
            }
        }
        
        /// <summary>
        /// The licence file the generator was last given.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LicensePath {
            get {
                return ((string)(this["LicensePath"]));
            }
            set {
                this["LicensePath"] = value;
            }
        }
    }
}
