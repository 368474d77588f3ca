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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMRoleSoap", Namespace="http://brivetor.com/ASM/")]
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
        public event CreateCompletedEventHandler1 CreateCompleted;
        
        /// <remarks/>
        public event ReadCompletedEventHandler ReadCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler1 UpdateCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler DeleteCompleted;
        
        /// <remarks/>
        public event ReadFacilitiesCompletedEventHandler ReadFacilitiesCompleted;
        
        /// <remarks/>
        public event AddFacilitiesCompletedEventHandler AddFacilitiesCompleted;
        
        /// <remarks/>
        public event RemoveFacilitiesCompletedEventHandler RemoveFacilitiesCompleted;
        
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadFacilities", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Facility1[] ReadFacilities(string token, int role_id) {
            object[] results = this.Invoke("ReadFacilities", new object[] {
                        token,
                        role_id});
            return ((Facility1[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadFacilities(string token, int role_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadFacilities", new object[] {
                        token,
                        role_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public Facility1[] EndReadFacilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Facility1[])(results[0]));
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
                this.ReadFacilitiesCompleted(this, new ReadFacilitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AddFacilities", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RemoveFacilities", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
