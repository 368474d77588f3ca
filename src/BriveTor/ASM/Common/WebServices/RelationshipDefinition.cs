namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class RelationshipDefinition : DefaultEntityBase {
        
        private RelationshipTypeEnum relationshipTypeField;
        
        private string descriptionField;
        
        private RelationshipSourceEnum relationshipSourceField;
        
        private bool survivesApplicationReloadField;
        
        /// <remarks/>
        public RelationshipTypeEnum RelationshipType {
            get {
                return this.relationshipTypeField;
            }
            set {
                this.relationshipTypeField = value;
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
        public RelationshipSourceEnum RelationshipSource {
            get {
                return this.relationshipSourceField;
            }
            set {
                this.relationshipSourceField = value;
            }
        }
        
        /// <remarks/>
        public bool SurvivesApplicationReload {
            get {
                return this.survivesApplicationReloadField;
            }
            set {
                this.survivesApplicationReloadField = value;
            }
        }
    }
}
