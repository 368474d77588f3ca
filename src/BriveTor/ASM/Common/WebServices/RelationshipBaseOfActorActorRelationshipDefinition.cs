namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Relationship))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class RelationshipBaseOfActorActorRelationshipDefinition {
        
        private long idField;
        
        private Actor leftActorField;
        
        private Actor rightActorField;
        
        private RelationshipDefinition relationshipDefinitionField;
        
        private System.Nullable<long> parentIdField;
        
        private string descriptionField;
        
        /// <remarks/>
        public long Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public Actor LeftActor {
            get {
                return this.leftActorField;
            }
            set {
                this.leftActorField = value;
            }
        }
        
        /// <remarks/>
        public Actor RightActor {
            get {
                return this.rightActorField;
            }
            set {
                this.rightActorField = value;
            }
        }
        
        /// <remarks/>
        public RelationshipDefinition RelationshipDefinition {
            get {
                return this.relationshipDefinitionField;
            }
            set {
                this.relationshipDefinitionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> ParentId {
            get {
                return this.parentIdField;
            }
            set {
                this.parentIdField = value;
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
    }
}
