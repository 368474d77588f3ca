namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Solution))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SolutionTemplate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Facility1))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportCustomisation1))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExternDataSource))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ApplicationCompatibilityComment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Role2))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Attribute))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipDefinition))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Application))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingTask))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SubAction))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActionComplexity))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class DefaultEntityBase {
        
        private int idField;
        
        private string identifierField;
        
        private string nameField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
