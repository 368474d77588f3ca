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
    public partial class ASMChart : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetIssueDistributionBarChartOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRagChartImageBytesFromRagsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRagChartPieDataOperationCompleted;
        
        /// <remarks/>
        public ASMChart() {
            this.Url = "http://localhost/ASM/ASMChart.asmx";
        }
        
        /// <remarks/>
        public event GetIssueDistributionBarChartCompletedEventHandler GetIssueDistributionBarChartCompleted;
        
        /// <remarks/>
        public event GetRagChartImageBytesFromRagsCompletedEventHandler GetRagChartImageBytesFromRagsCompleted;
        
        /// <remarks/>
        public event GetRagChartPieDataCompletedEventHandler GetRagChartPieDataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/ASM/GetIssueDistributionBarChart", RequestNamespace="http://webservices.example/ASM/", ResponseNamespace="http://webservices.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetIssueDistributionBarChart(string token, int[] app_sids, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> customisation_id, PairOfStringString[] parameters, int[] selected_app_sids) {
            object[] results = this.Invoke("GetIssueDistributionBarChart", new object[] {
                        token,
                        app_sids,
                        customisation_id,
                        parameters,
                        selected_app_sids});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetIssueDistributionBarChart(string token, int[] app_sids, System.Nullable<int> customisation_id, PairOfStringString[] parameters, int[] selected_app_sids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetIssueDistributionBarChart", new object[] {
                        token,
                        app_sids,
                        customisation_id,
                        parameters,
                        selected_app_sids}, callback, asyncState);
        }
        
        /// <remarks/>
        public byte[] EndGetIssueDistributionBarChart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void GetIssueDistributionBarChartAsync(string token, int[] app_sids, System.Nullable<int> customisation_id, PairOfStringString[] parameters, int[] selected_app_sids) {
            this.GetIssueDistributionBarChartAsync(token, app_sids, customisation_id, parameters, selected_app_sids, null);
        }
        
        /// <remarks/>
        public void GetIssueDistributionBarChartAsync(string token, int[] app_sids, System.Nullable<int> customisation_id, PairOfStringString[] parameters, int[] selected_app_sids, object userState) {
            if ((this.GetIssueDistributionBarChartOperationCompleted == null)) {
                this.GetIssueDistributionBarChartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIssueDistributionBarChartOperationCompleted);
            }
            this.InvokeAsync("GetIssueDistributionBarChart", new object[] {
                        token,
                        app_sids,
                        customisation_id,
                        parameters,
                        selected_app_sids}, this.GetIssueDistributionBarChartOperationCompleted, userState);
        }
        
        private void OnGetIssueDistributionBarChartOperationCompleted(object arg) {
            if ((this.GetIssueDistributionBarChartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIssueDistributionBarChartCompleted(this, new GetIssueDistributionBarChartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/ASM/GetRagChartImageBytesFromRags", RequestNamespace="http://webservices.example/ASM/", ResponseNamespace="http://webservices.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetRagChartImageBytesFromRags(Rags rags, ChartAppearance chart_params) {
            object[] results = this.Invoke("GetRagChartImageBytesFromRags", new object[] {
                        rags,
                        chart_params});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRagChartImageBytesFromRags(Rags rags, ChartAppearance chart_params, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRagChartImageBytesFromRags", new object[] {
                        rags,
                        chart_params}, callback, asyncState);
        }
        
        /// <remarks/>
        public byte[] EndGetRagChartImageBytesFromRags(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void GetRagChartImageBytesFromRagsAsync(Rags rags, ChartAppearance chart_params) {
            this.GetRagChartImageBytesFromRagsAsync(rags, chart_params, null);
        }
        
        /// <remarks/>
        public void GetRagChartImageBytesFromRagsAsync(Rags rags, ChartAppearance chart_params, object userState) {
            if ((this.GetRagChartImageBytesFromRagsOperationCompleted == null)) {
                this.GetRagChartImageBytesFromRagsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRagChartImageBytesFromRagsOperationCompleted);
            }
            this.InvokeAsync("GetRagChartImageBytesFromRags", new object[] {
                        rags,
                        chart_params}, this.GetRagChartImageBytesFromRagsOperationCompleted, userState);
        }
        
        private void OnGetRagChartImageBytesFromRagsOperationCompleted(object arg) {
            if ((this.GetRagChartImageBytesFromRagsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRagChartImageBytesFromRagsCompleted(this, new GetRagChartImageBytesFromRagsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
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
                this.GetRagChartPieDataCompleted(this, new GetRagChartPieDataCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
