namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ApplicationCompatibilityComment : DefaultEntityBase {
        
        private string loginField;
        
        private System.DateTime createdField;
        
        private string commentField;
        
        private int rAGField;
        
        private CompatibilityCommentEnum valueField;
        
        private string descriptionField;
        
        private System.Nullable<TrustEnum> trustField;
        
        /// <remarks/>
        public string Login {
            get {
                return this.loginField;
            }
            set {
                this.loginField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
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
        public CompatibilityCommentEnum Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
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
        public System.Nullable<TrustEnum> Trust {
            get {
                return this.trustField;
            }
            set {
                this.trustField = value;
            }
        }
    }
}
