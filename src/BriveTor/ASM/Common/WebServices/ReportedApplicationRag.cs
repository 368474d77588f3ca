namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://assessment.example/ASM/")]
    public enum ReportedApplicationRag {
        
        /// <remarks/>
        Red,
        
        /// <remarks/>
        Amber,
        
        /// <remarks/>
        Green,
        
        /// <remarks/>
        Unanalyzed,
        
        /// <remarks/>
        Locked,
    }
}
