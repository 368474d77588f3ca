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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMRoleSoap", Namespace="http://softwaremanager.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase2))]
    public partial class ASMRole : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadFacilitiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddFacilitiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveFacilitiesOperationCompleted;
        
        /// <remarks/>
        public ASMRole() {
            this.Url = "http://localhost/ASM/ASMRole.asmx";
        }
        
        /// <remarks/>
        public event CreateCompletedEventHandler7 CreateCompleted;
        
        /// <remarks/>
        public event ReadCompletedEventHandler8 ReadCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler2 UpdateCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler4 DeleteCompleted;
        
        /// <remarks/>
        public event ReadFacilitiesCompletedEventHandler ReadFacilitiesCompleted;
        
        /// <remarks/>
        public event AddFacilitiesCompletedEventHandler AddFacilitiesCompleted;
        
        /// <remarks/>
        public event RemoveFacilitiesCompletedEventHandler RemoveFacilitiesCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/Create", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Role[] Create(string token, Role[] roles) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        roles});
            return ((Role[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreate(string token, Role[] roles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        roles}, callback, asyncState);
        }
        
        /// <remarks/>
        public Role[] EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Role[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateAsync(string token, Role[] roles) {
            this.CreateAsync(token, roles, null);
        }
        
        /// <remarks/>
        public void CreateAsync(string token, Role[] roles, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        roles}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs8(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/Read", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Role[] Read(string token, int[] ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        ids});
            return ((Role[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public Role[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Role[])(results[0]));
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
                this.ReadCompleted(this, new ReadCompletedEventArgs14(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/Update", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Update(string token, Role[] roles) {
            this.Invoke("Update", new object[] {
                        token,
                        roles});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate(string token, Role[] roles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        token,
                        roles}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, Role[] roles) {
            this.UpdateAsync(token, roles, null);
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, Role[] roles, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        token,
                        roles}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/Delete", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/ReadFacilities", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Facility[] ReadFacilities(string token, int role_id) {
            object[] results = this.Invoke("ReadFacilities", new object[] {
                        token,
                        role_id});
            return ((Facility[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadFacilities(string token, int role_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadFacilities", new object[] {
                        token,
                        role_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public Facility[] EndReadFacilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Facility[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadFacilitiesAsync(string token, int role_id) {
            this.ReadFacilitiesAsync(token, role_id, null);
        }
        
        /// <remarks/>
        public void ReadFacilitiesAsync(string token, int role_id, object userState) {
            if ((this.ReadFacilitiesOperationCompleted == null)) {
                this.ReadFacilitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadFacilitiesOperationCompleted);
            }
            this.InvokeAsync("ReadFacilities", new object[] {
                        token,
                        role_id}, this.ReadFacilitiesOperationCompleted, userState);
        }
        
        private void OnReadFacilitiesOperationCompleted(object arg) {
            if ((this.ReadFacilitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadFacilitiesCompleted(this, new ReadFacilitiesCompletedEventArgs3(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/AddFacilities", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddFacilities(string token, int role_id, int[] facility_ids) {
            this.Invoke("AddFacilities", new object[] {
                        token,
                        role_id,
                        facility_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddFacilities(string token, int role_id, int[] facility_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddFacilities", new object[] {
                        token,
                        role_id,
                        facility_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndAddFacilities(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void AddFacilitiesAsync(string token, int role_id, int[] facility_ids) {
            this.AddFacilitiesAsync(token, role_id, facility_ids, null);
        }
        
        /// <remarks/>
        public void AddFacilitiesAsync(string token, int role_id, int[] facility_ids, object userState) {
            if ((this.AddFacilitiesOperationCompleted == null)) {
                this.AddFacilitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddFacilitiesOperationCompleted);
            }
            this.InvokeAsync("AddFacilities", new object[] {
                        token,
                        role_id,
                        facility_ids}, this.AddFacilitiesOperationCompleted, userState);
        }
        
        private void OnAddFacilitiesOperationCompleted(object arg) {
            if ((this.AddFacilitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddFacilitiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/RemoveFacilities", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveFacilities(string token, int role_id, int[] facility_ids) {
            this.Invoke("RemoveFacilities", new object[] {
                        token,
                        role_id,
                        facility_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRemoveFacilities(string token, int role_id, int[] facility_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveFacilities", new object[] {
                        token,
                        role_id,
                        facility_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndRemoveFacilities(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void RemoveFacilitiesAsync(string token, int role_id, int[] facility_ids) {
            this.RemoveFacilitiesAsync(token, role_id, facility_ids, null);
        }
        
        /// <remarks/>
        public void RemoveFacilitiesAsync(string token, int role_id, int[] facility_ids, object userState) {
            if ((this.RemoveFacilitiesOperationCompleted == null)) {
                this.RemoveFacilitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveFacilitiesOperationCompleted);
            }
            this.InvokeAsync("RemoveFacilities", new object[] {
                        token,
                        role_id,
                        facility_ids}, this.RemoveFacilitiesOperationCompleted, userState);
        }
        
        private void OnRemoveFacilitiesOperationCompleted(object arg) {
            if ((this.RemoveFacilitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveFacilitiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
