namespace BriveTor.ASM.Common.WebServices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void CreateOQRuleCompletedEventHandler(object sender, CreateOQRuleCompletedEventArgs e);
}
