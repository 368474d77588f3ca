namespace BriveTor.ASM.Common.WebServices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void CreateCompletedEventHandler5(object sender, CreateCompletedEventArgs5 e);
}
