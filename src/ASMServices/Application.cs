namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class Application : DefaultEntityBase {
        
        private string productNameField;
        
        private string productLanguageField;
        
        private string manufacturerField;
        
        private string sourceFileField;
        
        private string originalSourceFileField;
        
        private string packageCodeField;
        
        private string productCodeField;
        
        private System.DateTime dateLoadedField;
        
        private string loadedByField;
        
        private string versionStringField;
        
        private string upgradeCodeField;
        
        private int[] ruleModulesWithDataField;
        
        private string stateField;
        
        private string importErrorsField;
        
        private long versionNumberField;
        
        private bool srcWasCachedMsiField;
        
        private bool srcFromVMField;
        
        private AttributeValue[] attributesField;
        
        private SourceCategoryEnum sourceCategoryField;
        
        private string realProductNameField;
        
        private string realManufacturerField;
        
        private string realVersionStringField;
        
        private long realVersionNumberField;
        
        /// <remarks/>
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        /// <remarks/>
        public string ProductLanguage {
            get {
                return this.productLanguageField;
            }
            set {
                this.productLanguageField = value;
            }
        }
        
        /// <remarks/>
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string SourceFile {
            get {
                return this.sourceFileField;
            }
            set {
                this.sourceFileField = value;
            }
        }
        
        /// <remarks/>
        public string OriginalSourceFile {
            get {
                return this.originalSourceFileField;
            }
            set {
                this.originalSourceFileField = value;
            }
        }
        
        /// <remarks/>
        public string PackageCode {
            get {
                return this.packageCodeField;
            }
            set {
                this.packageCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ProductCode {
            get {
                return this.productCodeField;
            }
            set {
                this.productCodeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DateLoaded {
            get {
                return this.dateLoadedField;
            }
            set {
                this.dateLoadedField = value;
            }
        }
        
        /// <remarks/>
        public string LoadedBy {
            get {
                return this.loadedByField;
            }
            set {
                this.loadedByField = value;
            }
        }
        
        /// <remarks/>
        public string VersionString {
            get {
                return this.versionStringField;
            }
            set {
                this.versionStringField = value;
            }
        }
        
        /// <remarks/>
        public string UpgradeCode {
            get {
                return this.upgradeCodeField;
            }
            set {
                this.upgradeCodeField = value;
            }
        }
        
        /// <remarks/>
        public int[] RuleModulesWithData {
            get {
                return this.ruleModulesWithDataField;
            }
            set {
                this.ruleModulesWithDataField = value;
            }
        }
        
        /// <remarks/>
        public string State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        /// <remarks/>
        public string ImportErrors {
            get {
                return this.importErrorsField;
            }
            set {
                this.importErrorsField = value;
            }
        }
        
        /// <remarks/>
        public long VersionNumber {
            get {
                return this.versionNumberField;
            }
            set {
                this.versionNumberField = value;
            }
        }
        
        /// <remarks/>
        public bool SrcWasCachedMsi {
            get {
                return this.srcWasCachedMsiField;
            }
            set {
                this.srcWasCachedMsiField = value;
            }
        }
        
        /// <remarks/>
        public bool SrcFromVM {
            get {
                return this.srcFromVMField;
            }
            set {
                this.srcFromVMField = value;
            }
        }
        
        /// <remarks/>
        public AttributeValue[] Attributes {
            get {
                return this.attributesField;
            }
            set {
                this.attributesField = value;
            }
        }
        
        /// <remarks/>
        public SourceCategoryEnum SourceCategory {
            get {
                return this.sourceCategoryField;
            }
            set {
                this.sourceCategoryField = value;
            }
        }
        
        /// <remarks/>
        public string RealProductName {
            get {
                return this.realProductNameField;
            }
            set {
                this.realProductNameField = value;
            }
        }
        
        /// <remarks/>
        public string RealManufacturer {
            get {
                return this.realManufacturerField;
            }
            set {
                this.realManufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string RealVersionString {
            get {
                return this.realVersionStringField;
            }
            set {
                this.realVersionStringField = value;
            }
        }
        
        /// <remarks/>
        public long RealVersionNumber {
            get {
                return this.realVersionNumberField;
            }
            set {
                this.realVersionNumberField = value;
            }
        }
    }
}
