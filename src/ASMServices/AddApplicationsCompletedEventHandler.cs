namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void AddApplicationsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
