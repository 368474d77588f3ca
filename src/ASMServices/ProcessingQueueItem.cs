namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public partial class ProcessingQueueItem {
        
        private int queueItemIDField;
        
        private Queues queueField;
        
        private QueueStatus queue_StatusField;
        
        private ProductOperation operationField;
        
        private string usernameField;
        
        private System.DateTime timeQueuedField;
        
        private System.DateTime timeProcessingField;
        
        private System.Nullable<int> taskIDField;
        
        private System.DateTime timeProcessedField;
        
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
        public Queues Queue {
            get {
                return this.queueField;
            }
            set {
                this.queueField = value;
            }
        }
        
        /// <remarks/>
        public QueueStatus Queue_Status {
            get {
                return this.queue_StatusField;
            }
            set {
                this.queue_StatusField = value;
            }
        }
        
        /// <remarks/>
        public ProductOperation Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> TaskID {
            get {
                return this.taskIDField;
            }
            set {
                this.taskIDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeProcessed {
            get {
                return this.timeProcessedField;
            }
            set {
                this.timeProcessedField = value;
            }
        }
    }
}
