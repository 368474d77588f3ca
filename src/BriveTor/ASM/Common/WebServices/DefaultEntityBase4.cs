namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ApplicationComplexity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Attribute1))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportCustomisation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Rule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuleGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuleModule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingTask1))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="DefaultEntityBase", Namespace="http://vendor.example/ASM/")]
    public partial class DefaultEntityBase4 {
        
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
