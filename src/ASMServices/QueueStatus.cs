namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public enum QueueStatus {
        
        /// <remarks/>
        Processing,
        
        /// <remarks/>
        Queued,
        
        /// <remarks/>
        Completed,
        
        /// <remarks/>
        All,
        
        /// <remarks/>
        Failed,
        
        /// <remarks/>
        New,
        
        /// <remarks/>
        Deferred,
        
        /// <remarks/>
        ReadyForProcessing,
        
        /// <remarks/>
        Discarded,
        
        /// <remarks/>
        Pending,
        
        /// <remarks/>
        Collected,
    }
}
