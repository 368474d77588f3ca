namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class ReportCustomisation : DefaultEntityBase4 {
        
        private string descriptionField;
        
        private string ruleModuleIdentifierField;
        
        private RuleCustomisation[] ruleCustomisationsField;
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string RuleModuleIdentifier {
            get {
                return this.ruleModuleIdentifierField;
            }
            set {
                this.ruleModuleIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public RuleCustomisation[] RuleCustomisations {
            get {
                return this.ruleCustomisationsField;
            }
            set {
                this.ruleCustomisationsField = value;
            }
        }
    }
}
