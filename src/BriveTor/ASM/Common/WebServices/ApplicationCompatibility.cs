namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ApplicationCompatibility {
        
        private int idField;
        
        private int applicationIdField;
        
        private int ruleModuleIdField;
        
        private ApplicationCompatibilityComment[] commentsField;
        
        private ApplicationCompatibilityComment chosenCommentField;
        
        private int standardOriginalRAGField;
        
        private int customisedOriginalRAGField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public int ApplicationId {
            get {
                return this.applicationIdField;
            }
            set {
                this.applicationIdField = value;
            }
        }
        
        /// <remarks/>
        public int RuleModuleId {
            get {
                return this.ruleModuleIdField;
            }
            set {
                this.ruleModuleIdField = value;
            }
        }
        
        /// <remarks/>
        public ApplicationCompatibilityComment[] Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
            }
        }
        
        /// <remarks/>
        public ApplicationCompatibilityComment ChosenComment {
            get {
                return this.chosenCommentField;
            }
            set {
                this.chosenCommentField = value;
            }
        }
        
        /// <remarks/>
        public int StandardOriginalRAG {
            get {
                return this.standardOriginalRAGField;
            }
            set {
                this.standardOriginalRAGField = value;
            }
        }
        
        /// <remarks/>
        public int CustomisedOriginalRAG {
            get {
                return this.customisedOriginalRAGField;
            }
            set {
                this.customisedOriginalRAGField = value;
            }
        }
    }
}
