namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ReportCustomisation", Namespace="http://brivetor.com/ASM/")]
    public partial class ReportCustomisation1 : DefaultEntityBase {
        
        private string descriptionField;
        
        private string ruleModuleIdentifierField;
        
        private RuleCustomisation1[] ruleCustomisationsField;
        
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
        public RuleCustomisation1[] RuleCustomisations {
            get {
                return this.ruleCustomisationsField;
            }
            set {
                this.ruleCustomisationsField = value;
            }
        }
    }
}
