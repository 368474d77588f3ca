namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ProcessingQueueTask {
        
        private int queueItemIDField;
        
        private int itemTaskIDField;
        
        private string queueStatusField;
        
        private string queueOperationField;
        
        private string taskStatusField;
        
        private string usernameField;
        
        private string taskNameField;
        
        private string taskPurposeField;
        
        private string taskResultField;
        
        private System.DateTime timeQueuedField;
        
        private System.DateTime timeProcessingField;
        
        /// <remarks/>
        public int QueueItemID {
            get {
                return this.queueItemIDField;
            }
            set {
                this.queueItemIDField = value;
            }
        }
        
        /// <remarks/>
        public int ItemTaskID {
            get {
                return this.itemTaskIDField;
            }
            set {
                this.itemTaskIDField = value;
            }
        }
        
        /// <remarks/>
        public string QueueStatus {
            get {
                return this.queueStatusField;
            }
            set {
                this.queueStatusField = value;
            }
        }
        
        /// <remarks/>
        public string QueueOperation {
            get {
                return this.queueOperationField;
            }
            set {
                this.queueOperationField = value;
            }
        }
        
        /// <remarks/>
        public string TaskStatus {
            get {
                return this.taskStatusField;
            }
            set {
                this.taskStatusField = value;
            }
        }
        
        /// <remarks/>
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        public string TaskName {
            get {
                return this.taskNameField;
            }
            set {
                this.taskNameField = value;
            }
        }
        
        /// <remarks/>
        public string TaskPurpose {
            get {
                return this.taskPurposeField;
            }
            set {
                this.taskPurposeField = value;
            }
        }
        
        /// <remarks/>
        public string TaskResult {
            get {
                return this.taskResultField;
            }
            set {
                this.taskResultField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeQueued {
            get {
                return this.timeQueuedField;
            }
            set {
                this.timeQueuedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeProcessing {
            get {
                return this.timeProcessingField;
            }
            set {
                this.timeProcessingField = value;
            }
        }
    }
}
