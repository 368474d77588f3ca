namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class Use {
        
        private int appSIDField;
        
        private string productIdentifierField;
        
        private Validness validityField;
        
        /// <remarks/>
        public int AppSID {
            get {
                return this.appSIDField;
            }
            set {
                this.appSIDField = value;
            }
        }
        
        /// <remarks/>
        public string ProductIdentifier {
            get {
                return this.productIdentifierField;
            }
            set {
                this.productIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public Validness Validity {
            get {
                return this.validityField;
            }
            set {
                this.validityField = value;
            }
        }
    }
}
