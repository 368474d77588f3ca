namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMUserSoap", Namespace="http://asm-services.example/ASM/")]
    public class ASMUser : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadCountriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSelectedApplicationGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AssignApplicationGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnassignApplicationGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadApplicationGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadSelectedApplicationGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback HashOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSelectionByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSelectionByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSelectionByNameOperationCompleted;
        
        /// <remarks/>
        public ASMUser() {
            this.Url = "http://localhost/ASM/ASMUser.asmx";
        }
        
        /// <remarks/>
        public event ReadCompletedEventHandler13 ReadCompleted;
        
        /// <remarks/>
        public event ReadCountriesCompletedEventHandler ReadCountriesCompleted;
        
        /// <remarks/>
        public event CreateCompletedEventHandler5 CreateCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler1 DeleteCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler4 UpdateCompleted;
        
        /// <remarks/>
        public event UpdateSelectedApplicationGroupsCompletedEventHandler UpdateSelectedApplicationGroupsCompleted;
        
        /// <remarks/>
        public event AssignApplicationGroupsCompletedEventHandler AssignApplicationGroupsCompleted;
        
        /// <remarks/>
        public event UnassignApplicationGroupsCompletedEventHandler UnassignApplicationGroupsCompleted;
        
        /// <remarks/>
        public event ReadApplicationGroupsCompletedEventHandler1 ReadApplicationGroupsCompleted;
        
        /// <remarks/>
        public event ReadSelectedApplicationGroupsCompletedEventHandler ReadSelectedApplicationGroupsCompleted;
        
        /// <remarks/>
        public event ReadSettingsCompletedEventHandler1 ReadSettingsCompleted;
        
        /// <remarks/>
        public event SetSettingsCompletedEventHandler1 SetSettingsCompleted;
        
        /// <remarks/>
        public event HashCompletedEventHandler HashCompleted;
        
        /// <remarks/>
        public event SetSelectionCompletedEventHandler SetSelectionCompleted;
        
        /// <remarks/>
        public event SetSelectionByNameCompletedEventHandler SetSelectionByNameCompleted;
        
        /// <remarks/>
        public event GetSelectionCompletedEventHandler GetSelectionCompleted;
        
        /// <remarks/>
        public event GetSelectionByNameCompletedEventHandler GetSelectionByNameCompleted;
        
        /// <remarks/>
        public event DeleteSelectionCompletedEventHandler DeleteSelectionCompleted;
        
        /// <remarks/>
        public event DeleteSelectionByNameCompletedEventHandler DeleteSelectionByNameCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/Read", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public User[] Read(string token, int[] user_ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        user_ids});
            return ((User[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] user_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        user_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public User[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((User[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] user_ids) {
            this.ReadAsync(token, user_ids, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] user_ids, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        user_ids}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs13(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/ReadCountries", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Country[] ReadCountries(string token) {
            object[] results = this.Invoke("ReadCountries", new object[] {
                        token});
            return ((Country[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadCountries(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadCountries", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public Country[] EndReadCountries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Country[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadCountriesAsync(string token) {
            this.ReadCountriesAsync(token, null);
        }
        
        /// <remarks/>
        public void ReadCountriesAsync(string token, object userState) {
            if ((this.ReadCountriesOperationCompleted == null)) {
                this.ReadCountriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadCountriesOperationCompleted);
            }
            this.InvokeAsync("ReadCountries", new object[] {
                        token}, this.ReadCountriesOperationCompleted, userState);
        }
        
        private void OnReadCountriesOperationCompleted(object arg) {
            if ((this.ReadCountriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCountriesCompleted(this, new ReadCountriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/Create", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public User[] Create(string token, User[] users) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        users});
            return ((User[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreate(string token, User[] users, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        users}, callback, asyncState);
        }
        
        /// <remarks/>
        public User[] EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((User[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateAsync(string token, User[] users) {
            this.CreateAsync(token, users, null);
        }
        
        /// <remarks/>
        public void CreateAsync(string token, User[] users, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        users}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs5(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/Delete", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Delete(string token, int[] user_ids) {
            this.Invoke("Delete", new object[] {
                        token,
                        user_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDelete(string token, int[] user_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] {
                        token,
                        user_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDelete(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] user_ids) {
            this.DeleteAsync(token, user_ids, null);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] user_ids, object userState) {
            if ((this.DeleteOperationCompleted == null)) {
                this.DeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] {
                        token,
                        user_ids}, this.DeleteOperationCompleted, userState);
        }
        
        private void OnDeleteOperationCompleted(object arg) {
            if ((this.DeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/Update", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Update(string token, User[] user_details) {
            this.Invoke("Update", new object[] {
                        token,
                        user_details});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate(string token, User[] user_details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        token,
                        user_details}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, User[] user_details) {
            this.UpdateAsync(token, user_details, null);
        }
        
        /// <remarks/>
        public void UpdateAsync(string token, User[] user_details, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        token,
                        user_details}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/UpdateSelectedApplicationGroups", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSelectedApplicationGroups(string token, int user_id, int[] application_group_ids) {
            this.Invoke("UpdateSelectedApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateSelectedApplicationGroups(string token, int user_id, int[] application_group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSelectedApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateSelectedApplicationGroups(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateSelectedApplicationGroupsAsync(string token, int user_id, int[] application_group_ids) {
            this.UpdateSelectedApplicationGroupsAsync(token, user_id, application_group_ids, null);
        }
        
        /// <remarks/>
        public void UpdateSelectedApplicationGroupsAsync(string token, int user_id, int[] application_group_ids, object userState) {
            if ((this.UpdateSelectedApplicationGroupsOperationCompleted == null)) {
                this.UpdateSelectedApplicationGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSelectedApplicationGroupsOperationCompleted);
            }
            this.InvokeAsync("UpdateSelectedApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids}, this.UpdateSelectedApplicationGroupsOperationCompleted, userState);
        }
        
        private void OnUpdateSelectedApplicationGroupsOperationCompleted(object arg) {
            if ((this.UpdateSelectedApplicationGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSelectedApplicationGroupsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/AssignApplicationGroups", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AssignApplicationGroups(string token, int user_id, int[] application_group_ids) {
            this.Invoke("AssignApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAssignApplicationGroups(string token, int user_id, int[] application_group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AssignApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndAssignApplicationGroups(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void AssignApplicationGroupsAsync(string token, int user_id, int[] application_group_ids) {
            this.AssignApplicationGroupsAsync(token, user_id, application_group_ids, null);
        }
        
        /// <remarks/>
        public void AssignApplicationGroupsAsync(string token, int user_id, int[] application_group_ids, object userState) {
            if ((this.AssignApplicationGroupsOperationCompleted == null)) {
                this.AssignApplicationGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAssignApplicationGroupsOperationCompleted);
            }
            this.InvokeAsync("AssignApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids}, this.AssignApplicationGroupsOperationCompleted, userState);
        }
        
        private void OnAssignApplicationGroupsOperationCompleted(object arg) {
            if ((this.AssignApplicationGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AssignApplicationGroupsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/UnassignApplicationGroups", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnassignApplicationGroups(string token, int user_id, int[] application_group_ids) {
            this.Invoke("UnassignApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUnassignApplicationGroups(string token, int user_id, int[] application_group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnassignApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUnassignApplicationGroups(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UnassignApplicationGroupsAsync(string token, int user_id, int[] application_group_ids) {
            this.UnassignApplicationGroupsAsync(token, user_id, application_group_ids, null);
        }
        
        /// <remarks/>
        public void UnassignApplicationGroupsAsync(string token, int user_id, int[] application_group_ids, object userState) {
            if ((this.UnassignApplicationGroupsOperationCompleted == null)) {
                this.UnassignApplicationGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnassignApplicationGroupsOperationCompleted);
            }
            this.InvokeAsync("UnassignApplicationGroups", new object[] {
                        token,
                        user_id,
                        application_group_ids}, this.UnassignApplicationGroupsOperationCompleted, userState);
        }
        
        private void OnUnassignApplicationGroupsOperationCompleted(object arg) {
            if ((this.UnassignApplicationGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnassignApplicationGroupsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/ReadApplicationGroups", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] ReadApplicationGroups(string token, int user_id) {
            object[] results = this.Invoke("ReadApplicationGroups", new object[] {
                        token,
                        user_id});
            return ((ApplicationGroup[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadApplicationGroups(string token, int user_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplicationGroups", new object[] {
                        token,
                        user_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ApplicationGroup[] EndReadApplicationGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadApplicationGroupsAsync(string token, int user_id) {
            this.ReadApplicationGroupsAsync(token, user_id, null);
        }
        
        /// <remarks/>
        public void ReadApplicationGroupsAsync(string token, int user_id, object userState) {
            if ((this.ReadApplicationGroupsOperationCompleted == null)) {
                this.ReadApplicationGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationGroupsOperationCompleted);
            }
            this.InvokeAsync("ReadApplicationGroups", new object[] {
                        token,
                        user_id}, this.ReadApplicationGroupsOperationCompleted, userState);
        }
        
        private void OnReadApplicationGroupsOperationCompleted(object arg) {
            if ((this.ReadApplicationGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationGroupsCompleted(this, new ReadApplicationGroupsCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/ReadSelectedApplicationGroups", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] ReadSelectedApplicationGroups(string token, int user_id) {
            object[] results = this.Invoke("ReadSelectedApplicationGroups", new object[] {
                        token,
                        user_id});
            return ((ApplicationGroup[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadSelectedApplicationGroups(string token, int user_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSelectedApplicationGroups", new object[] {
                        token,
                        user_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ApplicationGroup[] EndReadSelectedApplicationGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadSelectedApplicationGroupsAsync(string token, int user_id) {
            this.ReadSelectedApplicationGroupsAsync(token, user_id, null);
        }
        
        /// <remarks/>
        public void ReadSelectedApplicationGroupsAsync(string token, int user_id, object userState) {
            if ((this.ReadSelectedApplicationGroupsOperationCompleted == null)) {
                this.ReadSelectedApplicationGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSelectedApplicationGroupsOperationCompleted);
            }
            this.InvokeAsync("ReadSelectedApplicationGroups", new object[] {
                        token,
                        user_id}, this.ReadSelectedApplicationGroupsOperationCompleted, userState);
        }
        
        private void OnReadSelectedApplicationGroupsOperationCompleted(object arg) {
            if ((this.ReadSelectedApplicationGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSelectedApplicationGroupsCompleted(this, new ReadSelectedApplicationGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/ReadSettings", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Setting[] ReadSettings(string token, string[] settings_names) {
            object[] results = this.Invoke("ReadSettings", new object[] {
                        token,
                        settings_names});
            return ((Setting[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadSettings(string token, string[] settings_names, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSettings", new object[] {
                        token,
                        settings_names}, callback, asyncState);
        }
        
        /// <remarks/>
        public Setting[] EndReadSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Setting[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadSettingsAsync(string token, string[] settings_names) {
            this.ReadSettingsAsync(token, settings_names, null);
        }
        
        /// <remarks/>
        public void ReadSettingsAsync(string token, string[] settings_names, object userState) {
            if ((this.ReadSettingsOperationCompleted == null)) {
                this.ReadSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSettingsOperationCompleted);
            }
            this.InvokeAsync("ReadSettings", new object[] {
                        token,
                        settings_names}, this.ReadSettingsOperationCompleted, userState);
        }
        
        private void OnReadSettingsOperationCompleted(object arg) {
            if ((this.ReadSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSettingsCompleted(this, new ReadSettingsCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/SetSettings", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSettings(string token, Setting[] settings) {
            this.Invoke("SetSettings", new object[] {
                        token,
                        settings});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSettings(string token, Setting[] settings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSettings", new object[] {
                        token,
                        settings}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetSettingsAsync(string token, Setting[] settings) {
            this.SetSettingsAsync(token, settings, null);
        }
        
        /// <remarks/>
        public void SetSettingsAsync(string token, Setting[] settings, object userState) {
            if ((this.SetSettingsOperationCompleted == null)) {
                this.SetSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSettingsOperationCompleted);
            }
            this.InvokeAsync("SetSettings", new object[] {
                        token,
                        settings}, this.SetSettingsOperationCompleted, userState);
        }
        
        private void OnSetSettingsOperationCompleted(object arg) {
            if ((this.SetSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/Hash", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Hash(string token) {
            object[] results = this.Invoke("Hash", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHash(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Hash", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndHash(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void HashAsync(string token) {
            this.HashAsync(token, null);
        }
        
        /// <remarks/>
        public void HashAsync(string token, object userState) {
            if ((this.HashOperationCompleted == null)) {
                this.HashOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHashOperationCompleted);
            }
            this.InvokeAsync("Hash", new object[] {
                        token}, this.HashOperationCompleted, userState);
        }
        
        private void OnHashOperationCompleted(object arg) {
            if ((this.HashCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HashCompleted(this, new HashCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/SetSelection", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetSelection(string token, int[] applicationIds, Selection selection) {
            object[] results = this.Invoke("SetSelection", new object[] {
                        token,
                        applicationIds,
                        selection});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSelection(string token, int[] applicationIds, Selection selection, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSelection", new object[] {
                        token,
                        applicationIds,
                        selection}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSetSelection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetSelectionAsync(string token, int[] applicationIds, Selection selection) {
            this.SetSelectionAsync(token, applicationIds, selection, null);
        }
        
        /// <remarks/>
        public void SetSelectionAsync(string token, int[] applicationIds, Selection selection, object userState) {
            if ((this.SetSelectionOperationCompleted == null)) {
                this.SetSelectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSelectionOperationCompleted);
            }
            this.InvokeAsync("SetSelection", new object[] {
                        token,
                        applicationIds,
                        selection}, this.SetSelectionOperationCompleted, userState);
        }
        
        private void OnSetSelectionOperationCompleted(object arg) {
            if ((this.SetSelectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSelectionCompleted(this, new SetSelectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/SetSelectionByName", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetSelectionByName(string token, int[] applicationIds, string selectionName) {
            object[] results = this.Invoke("SetSelectionByName", new object[] {
                        token,
                        applicationIds,
                        selectionName});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSelectionByName(string token, int[] applicationIds, string selectionName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSelectionByName", new object[] {
                        token,
                        applicationIds,
                        selectionName}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSetSelectionByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void SetSelectionByNameAsync(string token, int[] applicationIds, string selectionName) {
            this.SetSelectionByNameAsync(token, applicationIds, selectionName, null);
        }
        
        /// <remarks/>
        public void SetSelectionByNameAsync(string token, int[] applicationIds, string selectionName, object userState) {
            if ((this.SetSelectionByNameOperationCompleted == null)) {
                this.SetSelectionByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSelectionByNameOperationCompleted);
            }
            this.InvokeAsync("SetSelectionByName", new object[] {
                        token,
                        applicationIds,
                        selectionName}, this.SetSelectionByNameOperationCompleted, userState);
        }
        
        private void OnSetSelectionByNameOperationCompleted(object arg) {
            if ((this.SetSelectionByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSelectionByNameCompleted(this, new SetSelectionByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/GetSelection", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetSelection(string token, Selection selection) {
            object[] results = this.Invoke("GetSelection", new object[] {
                        token,
                        selection});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSelection(string token, Selection selection, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSelection", new object[] {
                        token,
                        selection}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetSelection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void GetSelectionAsync(string token, Selection selection) {
            this.GetSelectionAsync(token, selection, null);
        }
        
        /// <remarks/>
        public void GetSelectionAsync(string token, Selection selection, object userState) {
            if ((this.GetSelectionOperationCompleted == null)) {
                this.GetSelectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSelectionOperationCompleted);
            }
            this.InvokeAsync("GetSelection", new object[] {
                        token,
                        selection}, this.GetSelectionOperationCompleted, userState);
        }
        
        private void OnGetSelectionOperationCompleted(object arg) {
            if ((this.GetSelectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSelectionCompleted(this, new GetSelectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/GetSelectionByName", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetSelectionByName(string token, string selectionName) {
            object[] results = this.Invoke("GetSelectionByName", new object[] {
                        token,
                        selectionName});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSelectionByName(string token, string selectionName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSelectionByName", new object[] {
                        token,
                        selectionName}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetSelectionByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void GetSelectionByNameAsync(string token, string selectionName) {
            this.GetSelectionByNameAsync(token, selectionName, null);
        }
        
        /// <remarks/>
        public void GetSelectionByNameAsync(string token, string selectionName, object userState) {
            if ((this.GetSelectionByNameOperationCompleted == null)) {
                this.GetSelectionByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSelectionByNameOperationCompleted);
            }
            this.InvokeAsync("GetSelectionByName", new object[] {
                        token,
                        selectionName}, this.GetSelectionByNameOperationCompleted, userState);
        }
        
        private void OnGetSelectionByNameOperationCompleted(object arg) {
            if ((this.GetSelectionByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSelectionByNameCompleted(this, new GetSelectionByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/DeleteSelection", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSelection(string token, Selection selection) {
            object[] results = this.Invoke("DeleteSelection", new object[] {
                        token,
                        selection});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteSelection(string token, Selection selection, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSelection", new object[] {
                        token,
                        selection}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndDeleteSelection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteSelectionAsync(string token, Selection selection) {
            this.DeleteSelectionAsync(token, selection, null);
        }
        
        /// <remarks/>
        public void DeleteSelectionAsync(string token, Selection selection, object userState) {
            if ((this.DeleteSelectionOperationCompleted == null)) {
                this.DeleteSelectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSelectionOperationCompleted);
            }
            this.InvokeAsync("DeleteSelection", new object[] {
                        token,
                        selection}, this.DeleteSelectionOperationCompleted, userState);
        }
        
        private void OnDeleteSelectionOperationCompleted(object arg) {
            if ((this.DeleteSelectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSelectionCompleted(this, new DeleteSelectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/DeleteSelectionByName", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSelectionByName(string token, string selectionName) {
            object[] results = this.Invoke("DeleteSelectionByName", new object[] {
                        token,
                        selectionName});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteSelectionByName(string token, string selectionName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSelectionByName", new object[] {
                        token,
                        selectionName}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndDeleteSelectionByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteSelectionByNameAsync(string token, string selectionName) {
            this.DeleteSelectionByNameAsync(token, selectionName, null);
        }
        
        /// <remarks/>
        public void DeleteSelectionByNameAsync(string token, string selectionName, object userState) {
            if ((this.DeleteSelectionByNameOperationCompleted == null)) {
                this.DeleteSelectionByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSelectionByNameOperationCompleted);
            }
            this.InvokeAsync("DeleteSelectionByName", new object[] {
                        token,
                        selectionName}, this.DeleteSelectionByNameOperationCompleted, userState);
        }
        
        private void OnDeleteSelectionByNameOperationCompleted(object arg) {
            if ((this.DeleteSelectionByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSelectionByNameCompleted(this, new DeleteSelectionByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest) base.GetWebRequest(uri);
            request.KeepAlive = Settings.KEEPALIVE;
            request.ProtocolVersion = Settings.PROTOCOLVERSION;
            System.Net.ServicePointManager.DefaultConnectionLimit = Settings.MAXCONNECTIONS;
            return request;
        }
    }
}
