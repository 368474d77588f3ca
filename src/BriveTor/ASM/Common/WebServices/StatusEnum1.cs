namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="StatusEnum", Namespace="http://vendor.example/ASM/")]
    public enum StatusEnum1 {
        
        /// <remarks/>
        QUEUED,
        
        /// <remarks/>
        PAUSED,
        
        /// <remarks/>
        RUNNING,
        
        /// <remarks/>
        CANCELLED,
        
        /// <remarks/>
        FAILED,
        
        /// <remarks/>
        COMPLETED,
    }
}
