namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class ModuleImageConfiguration {
        
        private System.Nullable<int> moduleConfigurationIDField;
        
        private bool doesRequirePostImageField;
        
        private bool doesRequirePreImageField;
        
        private System.Nullable<int> ruleModuleIDField;
        
        private string productIdentifierField;
        
        private string identifierField;
        
        private string moduleNameField;
        
        private OSImageItem preImageField;
        
        private bool hasChangedField;
        
        private OSImageItem imageField;
        
        private ValidImageCombination[] validImageConfigurationsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ModuleConfigurationID {
            get {
                return this.moduleConfigurationIDField;
            }
            set {
                this.moduleConfigurationIDField = value;
            }
        }
        
        /// <remarks/>
        public bool DoesRequirePostImage {
            get {
                return this.doesRequirePostImageField;
            }
            set {
                this.doesRequirePostImageField = value;
            }
        }
        
        /// <remarks/>
        public bool DoesRequirePreImage {
            get {
                return this.doesRequirePreImageField;
            }
            set {
                this.doesRequirePreImageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> RuleModuleID {
            get {
                return this.ruleModuleIDField;
            }
            set {
                this.ruleModuleIDField = value;
            }
        }
        
        /// <remarks/>
        public string ProductIdentifier {
            get {
                return this.productIdentifierField;
            }
            set {
                this.productIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
            }
        }
        
        /// <remarks/>
        public string ModuleName {
            get {
                return this.moduleNameField;
            }
            set {
                this.moduleNameField = value;
            }
        }
        
        /// <remarks/>
        public OSImageItem PreImage {
            get {
                return this.preImageField;
            }
            set {
                this.preImageField = value;
            }
        }
        
        /// <remarks/>
        public bool HasChanged {
            get {
                return this.hasChangedField;
            }
            set {
                this.hasChangedField = value;
            }
        }
        
        /// <remarks/>
        public OSImageItem Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        /// <remarks/>
        public ValidImageCombination[] ValidImageConfigurations {
            get {
                return this.validImageConfigurationsField;
            }
            set {
                this.validImageConfigurationsField = value;
            }
        }
    }
}
