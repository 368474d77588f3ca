namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public enum SourceCategoryEnum {
        
        /// <remarks/>
        Packaged,
        
        /// <remarks/>
        Cached,
        
        /// <remarks/>
        Snapshot,
        
        /// <remarks/>
        WebApplication,
        
        /// <remarks/>
        Unknown,
    }
}
