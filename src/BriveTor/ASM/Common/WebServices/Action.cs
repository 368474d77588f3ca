namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class Action {
        
        private string identifierField;
        
        private string nameField;
        
        private string descriptionField;
        
        private int rAGField;
        
        private string complexityIdentifierField;
        
        private bool isSystemField;
        
        private SubAction[] subActionsField;
        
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
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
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
        public int RAG {
            get {
                return this.rAGField;
            }
            set {
                this.rAGField = value;
            }
        }
        
        /// <remarks/>
        public string ComplexityIdentifier {
            get {
                return this.complexityIdentifierField;
            }
            set {
                this.complexityIdentifierField = value;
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
        public SubAction[] SubActions {
            get {
                return this.subActionsField;
            }
            set {
                this.subActionsField = value;
            }
        }
    }
}
