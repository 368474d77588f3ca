namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public enum CompatibilityCommentEnum {
        
        UNKNOWN,
        
        KNOWN_ISSUES,
        
        INCOMPATIBLE,
        
        COMPATIBLE,
        
        EXT_COMPATIBLE_GREEN,
        
        EXT_COMPATIBLE_AMBER,
        
        EXT_COMPATIBLE_RED,
        
        EXT_ISSUES_GREEN,
        
        EXT_ISSUES_AMBER,
        
        EXT_ISSUES_RED,
        
        EXT_INCOMPATIBLE_GREEN,
        
        EXT_INCOMPATIBLE_AMBER,
        
        EXT_INCOMPATIBLE_RED,
    }
}
