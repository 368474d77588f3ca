namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public enum Selection {
        
        /// <remarks/>
        Default,
        
        /// <remarks/>
        Analysys,
        
        /// <remarks/>
        Remediation,
        
        /// <remarks/>
        Batch,
        
        /// <remarks/>
        ReportingDataSave,
    }
}
