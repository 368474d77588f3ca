namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="RuleCustomisation", Namespace="http://brivetor.com/ASM/")]
    public partial class RuleCustomisation1 {
        
        private string ruleIdentifierField;
        
        private string descriptionField;
        
        private System.Nullable<int> orig_ragField;
        
        private System.Nullable<int> rAGField;
        
        private bool hiddenField;
        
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
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Orig_rag {
            get {
                return this.orig_ragField;
            }
            set {
                this.orig_ragField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> RAG {
            get {
                return this.rAGField;
            }
            set {
                this.rAGField = value;
            }
        }
        
        /// <remarks/>
        public bool Hidden {
            get {
                return this.hiddenField;
            }
            set {
                this.hiddenField = value;
            }
        }
    }
}
