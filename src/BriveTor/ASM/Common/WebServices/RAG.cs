namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://assessment.example/ASM/")]
    public enum RAG {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Red,
        
        /// <remarks/>
        Amber,
        
        /// <remarks/>
        Green,
        
        /// <remarks/>
        Locked,
    }
}
