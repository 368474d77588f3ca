namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.FlagsAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public enum SerializationFlagsEnum {
        
        /// <remarks/>
        RuleDefinitions = 1,
        
        /// <remarks/>
        RuleModuleActions = 2,
        
        /// <remarks/>
        RuleModuleCustomisations = 4,
        
        /// <remarks/>
        RuleModuleCalculatorProperties = 8,
    }
}
