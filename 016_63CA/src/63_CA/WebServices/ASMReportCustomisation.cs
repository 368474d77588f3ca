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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMReportCustomisationSoap", Namespace="http://brivetor.com/ASM/")]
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
        public event ReadCompletedEventHandler ReadCompleted;
        
        /// <remarks/>
        public event CreateCompletedEventHandler1 CreateCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler1 UpdateCompleted;
        
        /// <remarks/>
        public event RetreiveCompletedEventHandler RetreiveCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler DeleteCompleted;
        
        /// <remarks/>
        public event ExportCompletedEventHandler ExportCompleted;
        
        /// <remarks/>
        public event ImportCompletedEventHandler ImportCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Application[] Read(string token, int[] application_ids, ref string hash, out bool is_up_to_date) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        application_ids,
                        hash});
            hash = ((string)(results[1]));
            is_up_to_date = ((bool)(results[2]));
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] application_ids, string hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        application_ids,
                        hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public Application[] EndRead(System.IAsyncResult asyncResult, out string hash, out bool is_up_to_date) {
            object[] results = this.EndInvoke(asyncResult);
            hash = ((string)(results[1]));
            is_up_to_date = ((bool)(results[2]));
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] application_ids, string hash) {
            this.ReadAsync(token, application_ids, hash, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] application_ids, string hash, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        application_ids,
                        hash}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Create", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] Create(string token, Attribute[] attribute) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        attribute});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreate(string token, Attribute[] attribute, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        attribute}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateAsync(string token, Attribute[] attribute) {
            this.CreateAsync(token, attribute, null);
        }
        
        /// <remarks/>
        public void CreateAsync(string token, Attribute[] attribute, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        attribute}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Update", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] Update(string token, Attribute[] attribute_details) {
            object[] results = this.Invoke("Update", new object[] {
                        token,
                        attribute_details});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate(string token, Attribute[] attribute_details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        token,
                        attribute_details}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndUpdate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, Attribute[] attribute_details) {
            this.UpdateAsync(token, attribute_details, null);
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, Attribute[] attribute_details, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        token,
                        attribute_details}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new UpdateCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Retreive", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportCustomisation1 Retreive(string token, ReportCustomisation1 entity) {
            object[] results = this.Invoke("Retreive", new object[] {
                        token,
                        entity});
            return ((ReportCustomisation1)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRetreive(string token, ReportCustomisation1 entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Retreive", new object[] {
                        token,
                        entity}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReportCustomisation1 EndRetreive(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportCustomisation1)(results[0]));
        }
        
        /// <remarks/>
        public void RetreiveAsync(string token, ReportCustomisation1 entity) {
            this.RetreiveAsync(token, entity, null);
        }
        
        /// <remarks/>
        public void RetreiveAsync(string token, ReportCustomisation1 entity, object userState) {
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
                this.RetreiveCompleted(this, new RetreiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Delete", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask Delete(string token, int[] application_ids) {
            object[] results = this.Invoke("Delete", new object[] {
                        token,
                        application_ids});
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDelete(string token, int[] application_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] {
                        token,
                        application_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask EndDelete(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] application_ids) {
            this.DeleteAsync(token, application_ids, null);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] application_ids, object userState) {
            if ((this.DeleteOperationCompleted == null)) {
                this.DeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] {
                        token,
                        application_ids}, this.DeleteOperationCompleted, userState);
        }
        
        private void OnDeleteOperationCompleted(object arg) {
            if ((this.DeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCompleted(this, new DeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Export", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Import", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
                this.ImportCompleted(this, new ImportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
