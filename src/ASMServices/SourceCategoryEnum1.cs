namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SourceCategoryEnum", Namespace="http://tools.example/ASM/")]
    public enum SourceCategoryEnum1 {
        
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
