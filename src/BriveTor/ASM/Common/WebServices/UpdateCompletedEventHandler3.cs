namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void UpdateCompletedEventHandler3(object sender, UpdateCompletedEventArgs2 e);
}
