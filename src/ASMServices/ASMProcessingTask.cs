namespace ASMServices {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The proxy of the server's ASMProcessingTask service as the tasks poll it: the server tasks' states, and cancel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMProcessingTaskSoap", Namespace="http://brivetor.com/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    public class ASMProcessingTask : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask[] Read(string token, int[] ids) {
            // Invoke throws when the server returns a SOAP fault. results[0] holds the single
            // return value.
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        ids});
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Cancel", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Cancel(string token, int[] ids) {
            // No value comes back, so a failed cancel shows only as an exception from Invoke.
            this.Invoke("Cancel", new object[] {
                        token,
                        ids});
        }
    }
}
