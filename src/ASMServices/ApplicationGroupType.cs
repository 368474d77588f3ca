namespace ASMServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tools.example/ASM/")]
    public enum ApplicationGroupType {
        
        /// <remarks/>
        Middleware,
        
        /// <remarks/>
        Group,
        
        /// <remarks/>
        Collection,
        
        /// <remarks/>
        Suite,
    }
}
