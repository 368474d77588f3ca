namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void ReadSingleGroupCompletedEventHandler(object sender, ReadSingleGroupCompletedEventArgs e);
}
