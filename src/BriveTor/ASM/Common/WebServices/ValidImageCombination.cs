namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class ValidImageCombination {
        
        private OSImageItem postImageField;
        
        private OSImageItem preImageField;
        
        /// <remarks/>
        public OSImageItem PostImage {
            get {
                return this.postImageField;
            }
            set {
                this.postImageField = value;
            }
        }
        
        /// <remarks/>
        public OSImageItem PreImage {
            get {
                return this.preImageField;
            }
            set {
                this.preImageField = value;
            }
        }
    }
}
