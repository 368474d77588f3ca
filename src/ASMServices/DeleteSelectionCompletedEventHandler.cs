namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void DeleteSelectionCompletedEventHandler(object sender, DeleteSelectionCompletedEventArgs e);
}
