namespace BriveTor.ASM.Common.WebServices {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    public delegate void ReadFilteredOrderedPagedCompletedEventHandler1(object sender, ReadFilteredOrderedPagedCompletedEventArgs1 e);
}
