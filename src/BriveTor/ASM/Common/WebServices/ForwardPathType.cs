namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://brivetor.com/ASM/")]
    public enum ForwardPathType {
        
        UserDefined,
        
        Sample,
        
        SampleAction,
        
        UserDefinedAction,
    }
}
