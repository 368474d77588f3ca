namespace BriveTor.ASM.Common.WebServices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void CreateCompletedEventHandler1(object sender, CreateCompletedEventArgs1 e);
}
