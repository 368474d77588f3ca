namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void GetQueueEnabledCompletedEventHandler(object sender, GetQueueEnabledCompletedEventArgs e);
}
