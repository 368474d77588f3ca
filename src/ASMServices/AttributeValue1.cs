namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AttributeValue", Namespace="http://tools.example/ASM/")]
    public partial class AttributeValue1 {
        
        private int stickyApplicationIDField;
        
        private string uniqueIdentifierField;
        
        private bool isSystemField;
        
        private string nameField;
        
        private AttributeDataType1 dataTypeField;
        
        private bool moduleDependantField;
        
        private System.Nullable<int> moduleIDField;
        
        private string pickValueField;
        
        private string textValueField;
        
        private System.Nullable<double> floatValueField;
        
        private System.DateTime dateValueField;
        
        private System.Nullable<bool> boolValueField;
        
        private System.Nullable<int> pickValueIdField;
        
        private bool showInApplistField;
        
        private System.Nullable<int> ragValueField;
        
        private bool lockedField;
        
        private bool showInOverviewField;
        
        private bool showInIssuesActionsField;
        
        private bool showInRemediationField;
        
        /// <remarks/>
        public int StickyApplicationID {
            get {
                return this.stickyApplicationIDField;
            }
            set {
                this.stickyApplicationIDField = value;
            }
        }
        
        /// <remarks/>
        public string UniqueIdentifier {
            get {
                return this.uniqueIdentifierField;
            }
            set {
                this.uniqueIdentifierField = value;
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
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public AttributeDataType1 DataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        /// <remarks/>
        public bool ModuleDependant {
            get {
                return this.moduleDependantField;
            }
            set {
                this.moduleDependantField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ModuleID {
            get {
                return this.moduleIDField;
            }
            set {
                this.moduleIDField = value;
            }
        }
        
        /// <remarks/>
        public string PickValue {
            get {
                return this.pickValueField;
            }
            set {
                this.pickValueField = value;
            }
        }
        
        /// <remarks/>
        public string TextValue {
            get {
                return this.textValueField;
            }
            set {
                this.textValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> FloatValue {
            get {
                return this.floatValueField;
            }
            set {
                this.floatValueField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DateValue {
            get {
                return this.dateValueField;
            }
            set {
                this.dateValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> BoolValue {
            get {
                return this.boolValueField;
            }
            set {
                this.boolValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PickValueId {
            get {
                return this.pickValueIdField;
            }
            set {
                this.pickValueIdField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowInApplist {
            get {
                return this.showInApplistField;
            }
            set {
                this.showInApplistField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> RagValue {
            get {
                return this.ragValueField;
            }
            set {
                this.ragValueField = value;
            }
        }
        
        /// <remarks/>
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowInOverview {
            get {
                return this.showInOverviewField;
            }
            set {
                this.showInOverviewField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowInIssuesActions {
            get {
                return this.showInIssuesActionsField;
            }
            set {
                this.showInIssuesActionsField = value;
            }
        }
        
        /// <remarks/>
        public bool ShowInRemediation {
            get {
                return this.showInRemediationField;
            }
            set {
                this.showInRemediationField = value;
            }
        }
    }
}
