namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class SingleAttribute {
        
        private int attributeIDField;
        
        private string uniqueIdentifierField;
        
        private bool isSystemField;
        
        private string nameField;
        
        private AttributeDataType datatypeField;
        
        private System.Nullable<int> pickListIdField;
        
        private bool moduleDependantField;
        
        private bool lockedField;
        
        private bool showInApplistField;
        
        private bool showInIssuesActionsField;
        
        private bool showInRemediationField;
        
        private bool showInOverviewField;
        
        private int orderField;
        
        /// <remarks/>
        public int AttributeID {
            get {
                return this.attributeIDField;
            }
            set {
                this.attributeIDField = value;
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
        public AttributeDataType Datatype {
            get {
                return this.datatypeField;
            }
            set {
                this.datatypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PickListId {
            get {
                return this.pickListIdField;
            }
            set {
                this.pickListIdField = value;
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
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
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
        public int Order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
    }
}
