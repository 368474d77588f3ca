namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void ReadCompletedEventHandler13(object sender, ReadCompletedEventArgs13 e);
}
