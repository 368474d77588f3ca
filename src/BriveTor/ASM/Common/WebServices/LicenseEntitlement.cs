namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class LicenseEntitlement {
        
        private string moduleField;
        
        private int usageLimitField;
        
        private int initialUsageField;
        
        private int currentUsageField;
        
        private string commentField;
        
        private System.DateTime startField;
        
        private System.DateTime endField;
        
        /// <remarks/>
        public string Module {
            get {
                return this.moduleField;
            }
            set {
                this.moduleField = value;
            }
        }
        
        /// <remarks/>
        public int UsageLimit {
            get {
                return this.usageLimitField;
            }
            set {
                this.usageLimitField = value;
            }
        }
        
        /// <remarks/>
        public int InitialUsage {
            get {
                return this.initialUsageField;
            }
            set {
                this.initialUsageField = value;
            }
        }
        
        /// <remarks/>
        public int CurrentUsage {
            get {
                return this.currentUsageField;
            }
            set {
                this.currentUsageField = value;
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
        public System.DateTime Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime End {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
    }
}
