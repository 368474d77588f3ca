namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void ReadFacilitiesCompletedEventHandler(object sender, ReadFacilitiesCompletedEventArgs3 e);
}
