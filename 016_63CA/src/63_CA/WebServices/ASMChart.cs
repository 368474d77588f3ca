namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMChartSoap", Namespace="http://webservices.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase5))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(System.MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ForwardPathReportCell))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase4))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase3))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase2))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipBaseOfActorActorRelationshipDefinition))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase1))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActionComplexity[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ApplicationCompatibility[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportCustomisation1[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Role[]))]
    public partial class ASMChart : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetRagChartPieDataOperationCompleted;
        
        /// <remarks/>
        public ASMChart() {
            this.Url = "http://localhost/ASM/ASMChart.asmx";
        }
        
        /// <remarks/>
        public event GetRagChartPieDataCompletedEventHandler GetRagChartPieDataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/ASM/GetRagChartPieData", RequestNamespace="http://webservices.example/ASM/", ResponseNamespace="http://webservices.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Chart GetRagChartPieData(string token, string module_identifier, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id, int custom_report_id) {
            object[] results = this.Invoke("GetRagChartPieData", new object[] {
                        token,
                        module_identifier,
                        image_id,
                        pre_image_id,
                        custom_report_id});
            return ((Chart)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRagChartPieData(string token, string module_identifier, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, int custom_report_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRagChartPieData", new object[] {
                        token,
                        module_identifier,
                        image_id,
                        pre_image_id,
                        custom_report_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public Chart EndGetRagChartPieData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Chart)(results[0]));
        }
        
        /// <remarks/>
        public void GetRagChartPieDataAsync(string token, string module_identifier, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, int custom_report_id) {
            this.GetRagChartPieDataAsync(token, module_identifier, image_id, pre_image_id, custom_report_id, null);
        }
        
        /// <remarks/>
        public void GetRagChartPieDataAsync(string token, string module_identifier, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, int custom_report_id, object userState) {
            if ((this.GetRagChartPieDataOperationCompleted == null)) {
                this.GetRagChartPieDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRagChartPieDataOperationCompleted);
            }
            this.InvokeAsync("GetRagChartPieData", new object[] {
                        token,
                        module_identifier,
                        image_id,
                        pre_image_id,
                        custom_report_id}, this.GetRagChartPieDataOperationCompleted, userState);
        }
        
        private void OnGetRagChartPieDataOperationCompleted(object arg) {
            if ((this.GetRagChartPieDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRagChartPieDataCompleted(this, new GetRagChartPieDataCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
