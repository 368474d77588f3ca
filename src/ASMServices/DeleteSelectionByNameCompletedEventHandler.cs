namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void DeleteSelectionByNameCompletedEventHandler(object sender, DeleteSelectionByNameCompletedEventArgs e);
}
