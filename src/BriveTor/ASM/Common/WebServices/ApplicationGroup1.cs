namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ApplicationGroup", Namespace="http://asm-services.example/ASM/")]
    public partial class ApplicationGroup1 : DefaultEntityBase5 {
        
        private ApplicationGroupType1 groupTypeField;
        
        private string descriptionField;
        
        private System.Nullable<int> parentIDField;
        
        private System.Nullable<int> owningUserIdField;
        
        private System.Nullable<int> primaryApplicationIdField;
        
        private string productNameField;
        
        private string manufacturerField;
        
        private string versionField;
        
        private int numChildrenField;
        
        private int numAppsField;
        
        /// <remarks/>
        public ApplicationGroupType1 GroupType {
            get {
                return this.groupTypeField;
            }
            set {
                this.groupTypeField = value;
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
        public System.Nullable<int> ParentID {
            get {
                return this.parentIDField;
            }
            set {
                this.parentIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> OwningUserId {
            get {
                return this.owningUserIdField;
            }
            set {
                this.owningUserIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PrimaryApplicationId {
            get {
                return this.primaryApplicationIdField;
            }
            set {
                this.primaryApplicationIdField = value;
            }
        }
        
        /// <remarks/>
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        /// <remarks/>
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public int NumChildren {
            get {
                return this.numChildrenField;
            }
            set {
                this.numChildrenField = value;
            }
        }
        
        /// <remarks/>
        public int NumApps {
            get {
                return this.numAppsField;
            }
            set {
                this.numAppsField = value;
            }
        }
    }
}
