namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ProcessingTask", Namespace="http://vendor.example/ASM/")]
    public partial class ProcessingTask1 : DefaultEntityBase4 {
        
        private string descriptionField;
        
        private StatusEnum1 statusField;
        
        private System.Nullable<int> progressField;
        
        private string currentActionField;
        
        private string currentActionDetailField;
        
        private string resultField;
        
        private bool cancelRequestedField;
        
        private System.DateTime dateStartedField;
        
        private System.Nullable<System.DateTime> dateEndedField;
        
        private string loginField;
        
        private object dataField;
        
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
        public StatusEnum1 Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Progress {
            get {
                return this.progressField;
            }
            set {
                this.progressField = value;
            }
        }
        
        /// <remarks/>
        public string CurrentAction {
            get {
                return this.currentActionField;
            }
            set {
                this.currentActionField = value;
            }
        }
        
        /// <remarks/>
        public string CurrentActionDetail {
            get {
                return this.currentActionDetailField;
            }
            set {
                this.currentActionDetailField = value;
            }
        }
        
        /// <remarks/>
        public string Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        /// <remarks/>
        public bool CancelRequested {
            get {
                return this.cancelRequestedField;
            }
            set {
                this.cancelRequestedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DateStarted {
            get {
                return this.dateStartedField;
            }
            set {
                this.dateStartedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateEnded {
            get {
                return this.dateEndedField;
            }
            set {
                this.dateEndedField = value;
            }
        }
        
        /// <remarks/>
        public string Login {
            get {
                return this.loginField;
            }
            set {
                this.loginField = value;
            }
        }
        
        /// <remarks/>
        public object Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
}
