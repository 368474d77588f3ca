namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ApplicationRelationship {
        
        private Application leftApplicationField;
        
        private Application rightApplicationField;
        
        private ProviderToProviderRelationship[] providerRelationshipsField;
        
        private Relationship[] directRelationshipsField;
        
        /// <remarks/>
        public Application LeftApplication {
            get {
                return this.leftApplicationField;
            }
            set {
                this.leftApplicationField = value;
            }
        }
        
        /// <remarks/>
        public Application RightApplication {
            get {
                return this.rightApplicationField;
            }
            set {
                this.rightApplicationField = value;
            }
        }
        
        /// <remarks/>
        public ProviderToProviderRelationship[] ProviderRelationships {
            get {
                return this.providerRelationshipsField;
            }
            set {
                this.providerRelationshipsField = value;
            }
        }
        
        /// <remarks/>
        public Relationship[] DirectRelationships {
            get {
                return this.directRelationshipsField;
            }
            set {
                this.directRelationshipsField = value;
            }
        }
    }
}
