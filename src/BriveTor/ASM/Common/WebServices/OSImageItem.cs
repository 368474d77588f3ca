namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class OSImageItem {
        
        private int imageidField;
        
        private int oSidField;
        
        private System.Nullable<int> layersetIDField;
        
        private string imageNameField;
        
        private string imageDescriptionField;
        
        private string oSProductNameField;
        
        private int oSMajorVersionField;
        
        private int oSMinorVersionField;
        
        private int oSBuildNumberField;
        
        private string oSCSDVersionField;
        
        private bool isSystemField;
        
        private string identifierField;
        
        /// <remarks/>
        public int Imageid {
            get {
                return this.imageidField;
            }
            set {
                this.imageidField = value;
            }
        }
        
        /// <remarks/>
        public int OSid {
            get {
                return this.oSidField;
            }
            set {
                this.oSidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> LayersetID {
            get {
                return this.layersetIDField;
            }
            set {
                this.layersetIDField = value;
            }
        }
        
        /// <remarks/>
        public string ImageName {
            get {
                return this.imageNameField;
            }
            set {
                this.imageNameField = value;
            }
        }
        
        /// <remarks/>
        public string ImageDescription {
            get {
                return this.imageDescriptionField;
            }
            set {
                this.imageDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public string OSProductName {
            get {
                return this.oSProductNameField;
            }
            set {
                this.oSProductNameField = value;
            }
        }
        
        /// <remarks/>
        public int OSMajorVersion {
            get {
                return this.oSMajorVersionField;
            }
            set {
                this.oSMajorVersionField = value;
            }
        }
        
        /// <remarks/>
        public int OSMinorVersion {
            get {
                return this.oSMinorVersionField;
            }
            set {
                this.oSMinorVersionField = value;
            }
        }
        
        /// <remarks/>
        public int OSBuildNumber {
            get {
                return this.oSBuildNumberField;
            }
            set {
                this.oSBuildNumberField = value;
            }
        }
        
        /// <remarks/>
        public string OSCSDVersion {
            get {
                return this.oSCSDVersionField;
            }
            set {
                this.oSCSDVersionField = value;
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
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
            }
        }
    }
}
