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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMApplicationRelationshipSoap", Namespace="http://brivetor.com/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipBaseOfActorActorRelationshipDefinition))]
    public partial class ASMApplicationRelationship : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadDirectOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadApplicationRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateDirectOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDirectOperationCompleted;
        
        private System.Threading.SendOrPostCallback RebuildAnalysedRelationshipsOperationCompleted;
        
        /// <remarks/>
        public ASMApplicationRelationship() {
            this.Url = "http://localhost/ASM/ASMApplicationRelationship.asmx";
        }
        
        /// <remarks/>
        public event ReadDirectCompletedEventHandler ReadDirectCompleted;
        
        /// <remarks/>
        public event ReadApplicationRelationshipsCompletedEventHandler ReadApplicationRelationshipsCompleted;
        
        /// <remarks/>
        public event CreateDirectCompletedEventHandler CreateDirectCompleted;
        
        /// <remarks/>
        public event DeleteDirectCompletedEventHandler DeleteDirectCompleted;
        
        /// <remarks/>
        public event RebuildAnalysedRelationshipsCompletedEventHandler RebuildAnalysedRelationshipsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadDirect", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Relationship[] ReadDirect(string token, long[] ids) {
            object[] results = this.Invoke("ReadDirect", new object[] {
                        token,
                        ids});
            return ((Relationship[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadDirect(string token, long[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDirect", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public Relationship[] EndReadDirect(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Relationship[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadDirectAsync(string token, long[] ids) {
            this.ReadDirectAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void ReadDirectAsync(string token, long[] ids, object userState) {
            if ((this.ReadDirectOperationCompleted == null)) {
                this.ReadDirectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadDirectOperationCompleted);
            }
            this.InvokeAsync("ReadDirect", new object[] {
                        token,
                        ids}, this.ReadDirectOperationCompleted, userState);
        }
        
        private void OnReadDirectOperationCompleted(object arg) {
            if ((this.ReadDirectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDirectCompleted(this, new ReadDirectCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadApplicationRelationships", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationRelationship[] ReadApplicationRelationships(string token, int application_id) {
            object[] results = this.Invoke("ReadApplicationRelationships", new object[] {
                        token,
                        application_id});
            return ((ApplicationRelationship[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadApplicationRelationships(string token, int application_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplicationRelationships", new object[] {
                        token,
                        application_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ApplicationRelationship[] EndReadApplicationRelationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationRelationship[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadApplicationRelationshipsAsync(string token, int application_id) {
            this.ReadApplicationRelationshipsAsync(token, application_id, null);
        }
        
        /// <remarks/>
        public void ReadApplicationRelationshipsAsync(string token, int application_id, object userState) {
            if ((this.ReadApplicationRelationshipsOperationCompleted == null)) {
                this.ReadApplicationRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationRelationshipsOperationCompleted);
            }
            this.InvokeAsync("ReadApplicationRelationships", new object[] {
                        token,
                        application_id}, this.ReadApplicationRelationshipsOperationCompleted, userState);
        }
        
        private void OnReadApplicationRelationshipsOperationCompleted(object arg) {
            if ((this.ReadApplicationRelationshipsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationRelationshipsCompleted(this, new ReadApplicationRelationshipsCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateDirect", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Relationship[] CreateDirect(string token, Relationship[] relationships) {
            object[] results = this.Invoke("CreateDirect", new object[] {
                        token,
                        relationships});
            return ((Relationship[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateDirect(string token, Relationship[] relationships, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDirect", new object[] {
                        token,
                        relationships}, callback, asyncState);
        }
        
        /// <remarks/>
        public Relationship[] EndCreateDirect(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Relationship[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateDirectAsync(string token, Relationship[] relationships) {
            this.CreateDirectAsync(token, relationships, null);
        }
        
        /// <remarks/>
        public void CreateDirectAsync(string token, Relationship[] relationships, object userState) {
            if ((this.CreateDirectOperationCompleted == null)) {
                this.CreateDirectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDirectOperationCompleted);
            }
            this.InvokeAsync("CreateDirect", new object[] {
                        token,
                        relationships}, this.CreateDirectOperationCompleted, userState);
        }
        
        private void OnCreateDirectOperationCompleted(object arg) {
            if ((this.CreateDirectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateDirectCompleted(this, new CreateDirectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteDirect", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDirect(string token, long[] ids) {
            this.Invoke("DeleteDirect", new object[] {
                        token,
                        ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteDirect(string token, long[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDirect", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteDirect(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteDirectAsync(string token, long[] ids) {
            this.DeleteDirectAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void DeleteDirectAsync(string token, long[] ids, object userState) {
            if ((this.DeleteDirectOperationCompleted == null)) {
                this.DeleteDirectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDirectOperationCompleted);
            }
            this.InvokeAsync("DeleteDirect", new object[] {
                        token,
                        ids}, this.DeleteDirectOperationCompleted, userState);
        }
        
        private void OnDeleteDirectOperationCompleted(object arg) {
            if ((this.DeleteDirectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDirectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RebuildAnalysedRelationships", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask RebuildAnalysedRelationships(string token, long[] application_ids) {
            object[] results = this.Invoke("RebuildAnalysedRelationships", new object[] {
                        token,
                        application_ids});
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRebuildAnalysedRelationships(string token, long[] application_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RebuildAnalysedRelationships", new object[] {
                        token,
                        application_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask EndRebuildAnalysedRelationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public void RebuildAnalysedRelationshipsAsync(string token, long[] application_ids) {
            this.RebuildAnalysedRelationshipsAsync(token, application_ids, null);
        }
        
        /// <remarks/>
        public void RebuildAnalysedRelationshipsAsync(string token, long[] application_ids, object userState) {
            if ((this.RebuildAnalysedRelationshipsOperationCompleted == null)) {
                this.RebuildAnalysedRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRebuildAnalysedRelationshipsOperationCompleted);
            }
            this.InvokeAsync("RebuildAnalysedRelationships", new object[] {
                        token,
                        application_ids}, this.RebuildAnalysedRelationshipsOperationCompleted, userState);
        }
        
        private void OnRebuildAnalysedRelationshipsOperationCompleted(object arg) {
            if ((this.RebuildAnalysedRelationshipsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RebuildAnalysedRelationshipsCompleted(this, new RebuildAnalysedRelationshipsCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
