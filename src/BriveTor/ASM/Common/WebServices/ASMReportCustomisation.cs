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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMReportCustomisationSoap", Namespace="http://vendor.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase4))]
    public partial class ASMReportCustomisation : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetreiveOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportOperationCompleted;
        
        /// <remarks/>
        public ASMReportCustomisation() {
            this.Url = "http://localhost/ASM/ASMReportCustomisation.asmx";
        }
        
        /// <remarks/>
        public event ReadCompletedEventHandler9 ReadCompleted;
        
        /// <remarks/>
        public event CreateCompletedEventHandler8 CreateCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler3 UpdateCompleted;
        
        /// <remarks/>
        public event RetreiveCompletedEventHandler RetreiveCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler5 DeleteCompleted;
        
        /// <remarks/>
        public event ExportCompletedEventHandler ExportCompleted;
        
        /// <remarks/>
        public event ImportCompletedEventHandler ImportCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Read", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportCustomisation[] Read(string token, int[] ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        ids});
            return ((ReportCustomisation[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReportCustomisation[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportCustomisation[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] ids) {
            this.ReadAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] ids, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        ids}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs12(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Create", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportCustomisation Create(string token, ReportCustomisation entity) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        entity});
            return ((ReportCustomisation)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreate(string token, ReportCustomisation entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        entity}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReportCustomisation EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportCustomisation)(results[0]));
        }
        
        /// <remarks/>
        public void CreateAsync(string token, ReportCustomisation entity) {
            this.CreateAsync(token, entity, null);
        }
        
        /// <remarks/>
        public void CreateAsync(string token, ReportCustomisation entity, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        entity}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs7(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Update", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportCustomisation Update(string token, ReportCustomisation entity) {
            object[] results = this.Invoke("Update", new object[] {
                        token,
                        entity});
            return ((ReportCustomisation)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate(string token, ReportCustomisation entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        token,
                        entity}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReportCustomisation EndUpdate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportCustomisation)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, ReportCustomisation entity) {
            this.UpdateAsync(token, entity, null);
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, ReportCustomisation entity, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        token,
                        entity}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new UpdateCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Retreive", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportCustomisation Retreive(string token, ReportCustomisation entity) {
            object[] results = this.Invoke("Retreive", new object[] {
                        token,
                        entity});
            return ((ReportCustomisation)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRetreive(string token, ReportCustomisation entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Retreive", new object[] {
                        token,
                        entity}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReportCustomisation EndRetreive(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportCustomisation)(results[0]));
        }
        
        /// <remarks/>
        public void RetreiveAsync(string token, ReportCustomisation entity) {
            this.RetreiveAsync(token, entity, null);
        }
        
        /// <remarks/>
        public void RetreiveAsync(string token, ReportCustomisation entity, object userState) {
            if ((this.RetreiveOperationCompleted == null)) {
                this.RetreiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetreiveOperationCompleted);
            }
            this.InvokeAsync("Retreive", new object[] {
                        token,
                        entity}, this.RetreiveOperationCompleted, userState);
        }
        
        private void OnRetreiveOperationCompleted(object arg) {
            if ((this.RetreiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetreiveCompleted(this, new RetreiveCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Delete", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Delete(string token, int[] ids) {
            this.Invoke("Delete", new object[] {
                        token,
                        ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDelete(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDelete(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] ids) {
            this.DeleteAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] ids, object userState) {
            if ((this.DeleteOperationCompleted == null)) {
                this.DeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] {
                        token,
                        ids}, this.DeleteOperationCompleted, userState);
        }
        
        private void OnDeleteOperationCompleted(object arg) {
            if ((this.DeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/RetrieveReportCover", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RetrieveReportCover(string token) {
            object[] results = this.Invoke("RetrieveReportCover", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Export", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Export(string token, string[] identifiers) {
            object[] results = this.Invoke("Export", new object[] {
                        token,
                        identifiers});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginExport(string token, string[] identifiers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Export", new object[] {
                        token,
                        identifiers}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndExport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ExportAsync(string token, string[] identifiers) {
            this.ExportAsync(token, identifiers, null);
        }
        
        /// <remarks/>
        public void ExportAsync(string token, string[] identifiers, object userState) {
            if ((this.ExportOperationCompleted == null)) {
                this.ExportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportOperationCompleted);
            }
            this.InvokeAsync("Export", new object[] {
                        token,
                        identifiers}, this.ExportOperationCompleted, userState);
        }
        
        private void OnExportOperationCompleted(object arg) {
            if ((this.ExportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportCompleted(this, new ExportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Import", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Import(string token, string xml) {
            object[] results = this.Invoke("Import", new object[] {
                        token,
                        xml});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginImport(string token, string xml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Import", new object[] {
                        token,
                        xml}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndImport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ImportAsync(string token, string xml) {
            this.ImportAsync(token, xml, null);
        }
        
        /// <remarks/>
        public void ImportAsync(string token, string xml, object userState) {
            if ((this.ImportOperationCompleted == null)) {
                this.ImportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportOperationCompleted);
            }
            this.InvokeAsync("Import", new object[] {
                        token,
                        xml}, this.ImportOperationCompleted, userState);
        }
        
        private void OnImportOperationCompleted(object arg) {
            if ((this.ImportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportCompleted(this, new ImportCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
