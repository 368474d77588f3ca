namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ApplicationGroupType", Namespace="http://asm-services.example/ASM/")]
    public enum ApplicationGroupType1 {
        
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
