namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActionSuggestion))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ActionChoice {
        
        private string ruleModuleIdentifierField;
        
        private string ruleGroupIdentifierField;
        
        private string ruleIdentifierField;
        
        private string actionIdentifierField;
        
        private string subActionIdentifierField;
        
        private bool isSystemField;
        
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
        public string RuleGroupIdentifier {
            get {
                return this.ruleGroupIdentifierField;
            }
            set {
                this.ruleGroupIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string RuleIdentifier {
            get {
                return this.ruleIdentifierField;
            }
            set {
                this.ruleIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string ActionIdentifier {
            get {
                return this.actionIdentifierField;
            }
            set {
                this.actionIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string SubActionIdentifier {
            get {
                return this.subActionIdentifierField;
            }
            set {
                this.subActionIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public bool IsSystem {
            get {
                return this.isSystemField;
            }
            set {
                this.isSystemField = value;
            }
        }
    }
}
