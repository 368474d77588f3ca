namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://softwaremanager.example/ASM/")]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public class ExternDataSource : DefaultEntityBase {
        
        private int type_idField;
        
        private string typeField;
        
        private int[] column_mapp_idField;
        
        private string[] prod_settingField;
        
        private int source_idField;
        
        private bool enabledField;
        
        private int trust_idField;
        
        private bool matchManufacturerField;
        
        private bool matchVersionField;
        
        private bool caseInsensitiveField;
        
        private bool whitespaceField;
        
        private string trust_levelField;
        
        private string[] matched_moduleField;
        
        private string dSNameField;
        
        private string sourceField;
        
        private string publisherField;
        
        private string spaceSettingField;
        
        private string caseSettingField;
        
        private string appMatchField;
        
        private string dataDataField;

        /// <remarks/>
        public int Type_id {
            get {
                return this.type_idField;
            }
            set {
                this.type_idField = value;
            }
        }

        /// <remarks/>
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public int[] Column_mapp_id {
            get {
                return this.column_mapp_idField;
            }
            set {
                this.column_mapp_idField = value;
            }
        }

        /// <remarks/>
        public string[] Prod_setting {
            get {
                return this.prod_settingField;
            }
            set {
                this.prod_settingField = value;
            }
        }

        /// <remarks/>
        public int Source_id {
            get {
                return this.source_idField;
            }
            set {
                this.source_idField = value;
            }
        }

        /// <remarks/>
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }

        /// <remarks/>
        public int Trust_id {
            get {
                return this.trust_idField;
            }
            set {
                this.trust_idField = value;
            }
        }

        /// <remarks/>
        public bool MatchManufacturer {
            get {
                return this.matchManufacturerField;
            }
            set {
                this.matchManufacturerField = value;
            }
        }

        /// <remarks/>
        public bool MatchVersion {
            get {
                return this.matchVersionField;
            }
            set {
                this.matchVersionField = value;
            }
        }

        /// <remarks/>
        public bool CaseInsensitive {
            get {
                return this.caseInsensitiveField;
            }
            set {
                this.caseInsensitiveField = value;
            }
        }

        /// <remarks/>
        public bool Whitespace {
            get {
                return this.whitespaceField;
            }
            set {
                this.whitespaceField = value;
            }
        }

        /// <remarks/>
        public string Trust_level {
            get {
                return this.trust_levelField;
            }
            set {
                this.trust_levelField = value;
            }
        }

        /// <remarks/>
        public string[] Matched_module {
            get {
                return this.matched_moduleField;
            }
            set {
                this.matched_moduleField = value;
            }
        }

        /// <remarks/>
        public string DSName {
            get {
                return this.dSNameField;
            }
            set {
                this.dSNameField = value;
            }
        }

        /// <remarks/>
        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }

        /// <remarks/>
        public string Publisher {
            get {
                return this.publisherField;
            }
            set {
                this.publisherField = value;
            }
        }

        /// <remarks/>
        public string SpaceSetting {
            get {
                return this.spaceSettingField;
            }
            set {
                this.spaceSettingField = value;
            }
        }

        /// <remarks/>
        public string CaseSetting {
            get {
                return this.caseSettingField;
            }
            set {
                this.caseSettingField = value;
            }
        }

        /// <remarks/>
        public string appMatch {
            get {
                return this.appMatchField;
            }
            set {
                this.appMatchField = value;
            }
        }

        /// <remarks/>
        public string DataData {
            get {
                return this.dataDataField;
            }
            set {
                this.dataDataField = value;
            }
        }
        
        public ExternDataSource() {
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class ReadCompletedEventArgs4 : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadCompletedEventArgs4(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExternDataSource[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ExternDataSource[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class ReadAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExternDataSource[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ExternDataSource[])(this.results[0]));
            }
        }
    }
}
