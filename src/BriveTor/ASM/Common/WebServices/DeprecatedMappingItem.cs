namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class DeprecatedMappingItem {
        
        private int deltaIdField;
        
        private int preOSIdField;
        
        private int postOSIdField;
        
        private string preOSNameField;
        
        private string postOSNameField;
        
        private string preImageNameField;
        
        private string postImageNameField;
        
        private int preImageIdField;
        
        private int postImageIdField;
        
        private string preImageIdentifierField;
        
        private string postImageIdentifierField;
        
        /// <remarks/>
        public int DeltaId {
            get {
                return this.deltaIdField;
            }
            set {
                this.deltaIdField = value;
            }
        }
        
        /// <remarks/>
        public int PreOSId {
            get {
                return this.preOSIdField;
            }
            set {
                this.preOSIdField = value;
            }
        }
        
        /// <remarks/>
        public int PostOSId {
            get {
                return this.postOSIdField;
            }
            set {
                this.postOSIdField = value;
            }
        }
        
        /// <remarks/>
        public string PreOSName {
            get {
                return this.preOSNameField;
            }
            set {
                this.preOSNameField = value;
            }
        }
        
        /// <remarks/>
        public string PostOSName {
            get {
                return this.postOSNameField;
            }
            set {
                this.postOSNameField = value;
            }
        }
        
        /// <remarks/>
        public string PreImageName {
            get {
                return this.preImageNameField;
            }
            set {
                this.preImageNameField = value;
            }
        }
        
        /// <remarks/>
        public string PostImageName {
            get {
                return this.postImageNameField;
            }
            set {
                this.postImageNameField = value;
            }
        }
        
        /// <remarks/>
        public int PreImageId {
            get {
                return this.preImageIdField;
            }
            set {
                this.preImageIdField = value;
            }
        }
        
        /// <remarks/>
        public int PostImageId {
            get {
                return this.postImageIdField;
            }
            set {
                this.postImageIdField = value;
            }
        }
        
        /// <remarks/>
        public string PreImageIdentifier {
            get {
                return this.preImageIdentifierField;
            }
            set {
                this.preImageIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string PostImageIdentifier {
            get {
                return this.postImageIdentifierField;
            }
            set {
                this.postImageIdentifierField = value;
            }
        }
    }
}
