namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);
}
