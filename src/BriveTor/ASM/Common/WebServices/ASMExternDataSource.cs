namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using BriveTor.ASM.Common.WebServices;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMExternDataSourceSoap", Namespace="http://brivetor.com/ASM/")]
    public class ASMExternDataSource : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadAllOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateExternProdSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSourceMappingOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteJournalOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcceptJournalOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckAllDataSourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadDataDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadDataDataWithSourceOperationCompleted;
        
        public ASMExternDataSource() {
            this.Url = "http://localhost/ASM/ASMExternDataSource.asmx";
        }
        
        public event ReadCompletedEventHandler4 ReadCompleted;
        
        public event ReadAllCompletedEventHandler ReadAllCompleted;
        
        public event UpdateExternProdSettingsCompletedEventHandler UpdateExternProdSettingsCompleted;
        
        public event DeleteSourceMappingCompletedEventHandler DeleteSourceMappingCompleted;
        
        public event DeleteJournalCompletedEventHandler DeleteJournalCompleted;
        
        public event AcceptJournalCompletedEventHandler AcceptJournalCompleted;
        
        public event CheckAllDataSourceCompletedEventHandler CheckAllDataSourceCompleted;
        
        public event ReadDataDataCompletedEventHandler ReadDataDataCompleted;
        
        public event ReadDataDataWithSourceCompletedEventHandler ReadDataDataWithSourceCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExternDataSource[] Read(string token, int data_source_id, int rule_module_id) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        data_source_id,
                        rule_module_id});
            return ((ExternDataSource[])(results[0]));
        }
        
        public System.IAsyncResult BeginRead(string token, int data_source_id, int rule_module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        data_source_id,
                        rule_module_id}, callback, asyncState);
        }
        
        public ExternDataSource[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ExternDataSource[])(results[0]));
        }
        
        public void ReadAsync(string token, int data_source_id, int rule_module_id) {
            this.ReadAsync(token, data_source_id, rule_module_id, null);
        }
        
        public void ReadAsync(string token, int data_source_id, int rule_module_id, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        data_source_id,
                        rule_module_id}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs4(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadAll", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExternDataSource[] ReadAll(string token) {
            object[] results = this.Invoke("ReadAll", new object[] {
                        token});
            return ((ExternDataSource[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadAll(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadAll", new object[] {
                        token}, callback, asyncState);
        }
        
        public ExternDataSource[] EndReadAll(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ExternDataSource[])(results[0]));
        }
        
        public void ReadAllAsync(string token) {
            this.ReadAllAsync(token, null);
        }
        
        public void ReadAllAsync(string token, object userState) {
            if ((this.ReadAllOperationCompleted == null)) {
                this.ReadAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadAllOperationCompleted);
            }
            this.InvokeAsync("ReadAll", new object[] {
                        token}, this.ReadAllOperationCompleted, userState);
        }
        
        private void OnReadAllOperationCompleted(object arg) {
            if ((this.ReadAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadAllCompleted(this, new ReadAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateExternProdSettings", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateExternProdSettings(string token, string[] settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version) {
            object[] results = this.Invoke("UpdateExternProdSettings", new object[] {
                        token,
                        settings,
                        matched_modules,
                        source_id,
                        trustlevel,
                        ignore_whitespace,
                        case_insensitive,
                        manufacturer,
                        version});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateExternProdSettings(string token, string[] settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateExternProdSettings", new object[] {
                        token,
                        settings,
                        matched_modules,
                        source_id,
                        trustlevel,
                        ignore_whitespace,
                        case_insensitive,
                        manufacturer,
                        version}, callback, asyncState);
        }
        
        public bool EndUpdateExternProdSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateExternProdSettingsAsync(string token, string[] settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version) {
            this.UpdateExternProdSettingsAsync(token, settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version, null);
        }
        
        public void UpdateExternProdSettingsAsync(string token, string[] settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version, object userState) {
            if ((this.UpdateExternProdSettingsOperationCompleted == null)) {
                this.UpdateExternProdSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateExternProdSettingsOperationCompleted);
            }
            this.InvokeAsync("UpdateExternProdSettings", new object[] {
                        token,
                        settings,
                        matched_modules,
                        source_id,
                        trustlevel,
                        ignore_whitespace,
                        case_insensitive,
                        manufacturer,
                        version}, this.UpdateExternProdSettingsOperationCompleted, userState);
        }
        
        private void OnUpdateExternProdSettingsOperationCompleted(object arg) {
            if ((this.UpdateExternProdSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateExternProdSettingsCompleted(this, new UpdateExternProdSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSourceMapping", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSourceMapping(string token, int source_id) {
            object[] results = this.Invoke("DeleteSourceMapping", new object[] {
                        token,
                        source_id});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteSourceMapping(string token, int source_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSourceMapping", new object[] {
                        token,
                        source_id}, callback, asyncState);
        }
        
        public bool EndDeleteSourceMapping(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void DeleteSourceMappingAsync(string token, int source_id) {
            this.DeleteSourceMappingAsync(token, source_id, null);
        }
        
        public void DeleteSourceMappingAsync(string token, int source_id, object userState) {
            if ((this.DeleteSourceMappingOperationCompleted == null)) {
                this.DeleteSourceMappingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSourceMappingOperationCompleted);
            }
            this.InvokeAsync("DeleteSourceMapping", new object[] {
                        token,
                        source_id}, this.DeleteSourceMappingOperationCompleted, userState);
        }
        
        private void OnDeleteSourceMappingOperationCompleted(object arg) {
            if ((this.DeleteSourceMappingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSourceMappingCompleted(this, new DeleteSourceMappingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteJournal", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteJournal(string token, string publisher, int source_id) {
            object[] results = this.Invoke("DeleteJournal", new object[] {
                        token,
                        publisher,
                        source_id});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteJournal(string token, string publisher, int source_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteJournal", new object[] {
                        token,
                        publisher,
                        source_id}, callback, asyncState);
        }
        
        public bool EndDeleteJournal(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void DeleteJournalAsync(string token, string publisher, int source_id) {
            this.DeleteJournalAsync(token, publisher, source_id, null);
        }
        
        public void DeleteJournalAsync(string token, string publisher, int source_id, object userState) {
            if ((this.DeleteJournalOperationCompleted == null)) {
                this.DeleteJournalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteJournalOperationCompleted);
            }
            this.InvokeAsync("DeleteJournal", new object[] {
                        token,
                        publisher,
                        source_id}, this.DeleteJournalOperationCompleted, userState);
        }
        
        private void OnDeleteJournalOperationCompleted(object arg) {
            if ((this.DeleteJournalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteJournalCompleted(this, new DeleteJournalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AcceptJournal", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AcceptJournal(string token, int compatibility_comment_id) {
            this.Invoke("AcceptJournal", new object[] {
                        token,
                        compatibility_comment_id});
        }
        
        public System.IAsyncResult BeginAcceptJournal(string token, int compatibility_comment_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcceptJournal", new object[] {
                        token,
                        compatibility_comment_id}, callback, asyncState);
        }
        
        public void EndAcceptJournal(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AcceptJournalAsync(string token, int compatibility_comment_id) {
            this.AcceptJournalAsync(token, compatibility_comment_id, null);
        }
        
        public void AcceptJournalAsync(string token, int compatibility_comment_id, object userState) {
            if ((this.AcceptJournalOperationCompleted == null)) {
                this.AcceptJournalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcceptJournalOperationCompleted);
            }
            this.InvokeAsync("AcceptJournal", new object[] {
                        token,
                        compatibility_comment_id}, this.AcceptJournalOperationCompleted, userState);
        }
        
        private void OnAcceptJournalOperationCompleted(object arg) {
            if ((this.AcceptJournalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcceptJournalCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CheckAllDataSource", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CheckAllDataSource(string token, bool version, bool manufacturer, bool app_name) {
            this.Invoke("CheckAllDataSource", new object[] {
                        token,
                        version,
                        manufacturer,
                        app_name});
        }
        
        public System.IAsyncResult BeginCheckAllDataSource(string token, bool version, bool manufacturer, bool app_name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckAllDataSource", new object[] {
                        token,
                        version,
                        manufacturer,
                        app_name}, callback, asyncState);
        }
        
        public void EndCheckAllDataSource(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void CheckAllDataSourceAsync(string token, bool version, bool manufacturer, bool app_name) {
            this.CheckAllDataSourceAsync(token, version, manufacturer, app_name, null);
        }
        
        public void CheckAllDataSourceAsync(string token, bool version, bool manufacturer, bool app_name, object userState) {
            if ((this.CheckAllDataSourceOperationCompleted == null)) {
                this.CheckAllDataSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckAllDataSourceOperationCompleted);
            }
            this.InvokeAsync("CheckAllDataSource", new object[] {
                        token,
                        version,
                        manufacturer,
                        app_name}, this.CheckAllDataSourceOperationCompleted, userState);
        }
        
        private void OnCheckAllDataSourceOperationCompleted(object arg) {
            if ((this.CheckAllDataSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckAllDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadDataData", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadDataData(string token, string identifier) {
            object[] results = this.Invoke("ReadDataData", new object[] {
                        token,
                        identifier});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadDataData(string token, string identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDataData", new object[] {
                        token,
                        identifier}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadDataData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadDataDataAsync(string token, string identifier) {
            this.ReadDataDataAsync(token, identifier, null);
        }
        
        public void ReadDataDataAsync(string token, string identifier, object userState) {
            if ((this.ReadDataDataOperationCompleted == null)) {
                this.ReadDataDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadDataDataOperationCompleted);
            }
            this.InvokeAsync("ReadDataData", new object[] {
                        token,
                        identifier}, this.ReadDataDataOperationCompleted, userState);
        }
        
        private void OnReadDataDataOperationCompleted(object arg) {
            if ((this.ReadDataDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDataDataCompleted(this, new ReadDataDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadDataDataWithSource", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadDataDataWithSource(string token, string sourceID) {
            object[] results = this.Invoke("ReadDataDataWithSource", new object[] {
                        token,
                        sourceID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadDataDataWithSource(string token, string sourceID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDataDataWithSource", new object[] {
                        token,
                        sourceID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadDataDataWithSource(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadDataDataWithSourceAsync(string token, string sourceID) {
            this.ReadDataDataWithSourceAsync(token, sourceID, null);
        }
        
        public void ReadDataDataWithSourceAsync(string token, string sourceID, object userState) {
            if ((this.ReadDataDataWithSourceOperationCompleted == null)) {
                this.ReadDataDataWithSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadDataDataWithSourceOperationCompleted);
            }
            this.InvokeAsync("ReadDataDataWithSource", new object[] {
                        token,
                        sourceID}, this.ReadDataDataWithSourceOperationCompleted, userState);
        }
        
        private void OnReadDataDataWithSourceOperationCompleted(object arg) {
            if ((this.ReadDataDataWithSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDataDataWithSourceCompleted(this, new ReadDataDataWithSourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
