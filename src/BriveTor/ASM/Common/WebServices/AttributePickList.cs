namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class AttributePickList {
        
        private string attributeUniqueIdentifierField;
        
        private int picklistIDField;
        
        /// <remarks/>
        public string AttributeUniqueIdentifier {
            get {
                return this.attributeUniqueIdentifierField;
            }
            set {
                this.attributeUniqueIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public int PicklistID {
            get {
                return this.picklistIDField;
            }
            set {
                this.picklistIDField = value;
            }
        }
    }
}
