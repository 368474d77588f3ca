namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AttributeDataType", Namespace="http://tools.example/ASM/")]
    public enum AttributeDataType1 {
        
        /// <remarks/>
        FLOAT,
        
        /// <remarks/>
        STRING,
        
        /// <remarks/>
        BOOLEAN,
        
        /// <remarks/>
        LIST,
        
        /// <remarks/>
        DATE,
        
        /// <remarks/>
        RAG,
    }
}
