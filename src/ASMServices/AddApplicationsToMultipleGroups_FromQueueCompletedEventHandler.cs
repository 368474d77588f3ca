namespace ASMServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void AddApplicationsToMultipleGroups_FromQueueCompletedEventHandler(object sender, AddApplicationsToMultipleGroups_FromQueueCompletedEventArgs e);
}
