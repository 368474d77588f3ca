namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void ReadCompletedEventHandler3(object sender, ReadCompletedEventArgs3 e);
}
