namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void LoadZipped3CompletedEventHandler(object sender, LoadZipped3CompletedEventArgs e);
}
