namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ActionVisibility {
        
        private string actionIdentifierField;
        
        private string ruleModuleIdentifierField;
        
        private bool isSystemField;
        
        private bool invisibleField;
        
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
        public string RuleModuleIdentifier {
            get {
                return this.ruleModuleIdentifierField;
            }
            set {
                this.ruleModuleIdentifierField = value;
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
        
        /// <remarks/>
        public bool Invisible {
            get {
                return this.invisibleField;
            }
            set {
                this.invisibleField = value;
            }
        }
    }
}
