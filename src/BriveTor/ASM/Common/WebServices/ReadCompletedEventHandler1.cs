namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void ReadCompletedEventHandler1(object sender, ReadCompletedEventArgs1 e);
}
