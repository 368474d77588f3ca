namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ProviderToProviderRelationship {
        
        private Relationship leftProviderRelationshipField;
        
        private Relationship rightProviderRelationshipField;
        
        private Relationship resourceRelationshipField;
        
        /// <remarks/>
        public Relationship LeftProviderRelationship {
            get {
                return this.leftProviderRelationshipField;
            }
            set {
                this.leftProviderRelationshipField = value;
            }
        }
        
        /// <remarks/>
        public Relationship RightProviderRelationship {
            get {
                return this.rightProviderRelationshipField;
            }
            set {
                this.rightProviderRelationshipField = value;
            }
        }
        
        /// <remarks/>
        public Relationship ResourceRelationship {
            get {
                return this.resourceRelationshipField;
            }
            set {
                this.resourceRelationshipField = value;
            }
        }
    }
}
