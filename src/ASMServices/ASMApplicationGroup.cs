namespace ASMServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMApplicationGroupSoap", Namespace="http://brivetor.com/ASM/")]
    public class ASMApplicationGroup : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback ReadSingleGroupOperationCompleted;

        private System.Threading.SendOrPostCallback ReadChildGroupsOperationCompleted;

        private System.Threading.SendOrPostCallback ReadOperationCompleted;

        private System.Threading.SendOrPostCallback ReadFilteredOrderedPagedOperationCompleted;

        private System.Threading.SendOrPostCallback CreateOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteOperationCompleted;

        private System.Threading.SendOrPostCallback UpdateOperationCompleted;

        private System.Threading.SendOrPostCallback ReadApplicationsOperationCompleted;

        private System.Threading.SendOrPostCallback AddApplicationsOperationCompleted;

        private System.Threading.SendOrPostCallback AddApplicationsToMultipleGroups_FromQueueOperationCompleted;

        private System.Threading.SendOrPostCallback AddApplicationsToMultipleGroupsOperationCompleted;

        private System.Threading.SendOrPostCallback RemoveApplicationsOperationCompleted;

        private System.Threading.SendOrPostCallback UpdateApplicationGroupOperationCompleted;

        private System.Threading.SendOrPostCallback UpdateGroupParentOperationCompleted;

        private System.Threading.SendOrPostCallback ReadApplicationGroupsOperationCompleted;
        public ASMApplicationGroup() {
            this.Url = "http://localhost/ASM/ASMApplicationGroup.asmx";
        }
        
        public event ReadSingleGroupCompletedEventHandler ReadSingleGroupCompleted;
        
        public event ReadChildGroupsCompletedEventHandler ReadChildGroupsCompleted;
        
        public event ReadCompletedEventHandler1 ReadCompleted;
        
        public event ReadFilteredOrderedPagedCompletedEventHandler1 ReadFilteredOrderedPagedCompleted;
        
        public event CreateCompletedEventHandler CreateCompleted;
        
        public event DeleteCompletedEventHandler1 DeleteCompleted;
        
        public event UpdateCompletedEventHandler UpdateCompleted;
        
        public event ReadApplicationsCompletedEventHandler ReadApplicationsCompleted;
        
        public event AddApplicationsCompletedEventHandler AddApplicationsCompleted;
        
        public event AddApplicationsToMultipleGroups_FromQueueCompletedEventHandler AddApplicationsToMultipleGroups_FromQueueCompleted;
        
        public event AddApplicationsToMultipleGroupsCompletedEventHandler AddApplicationsToMultipleGroupsCompleted;
        
        public event RemoveApplicationsCompletedEventHandler RemoveApplicationsCompleted;
        
        public event UpdateApplicationGroupCompletedEventHandler UpdateApplicationGroupCompleted;
        
        public event UpdateGroupParentCompletedEventHandler UpdateGroupParentCompleted;
        
        public event ReadApplicationGroupsCompletedEventHandler ReadApplicationGroupsCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadSingleGroup", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup ReadSingleGroup(string token, int group_id) {
            object[] results = this.Invoke("ReadSingleGroup", new object[] {
                        token,
                        group_id});
            return ((ApplicationGroup)(results[0]));
        }
        
        public System.IAsyncResult BeginReadSingleGroup(string token, int group_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSingleGroup", new object[] {
                        token,
                        group_id}, callback, asyncState);
        }
        
        public ApplicationGroup EndReadSingleGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup)(results[0]));
        }
        
        public void ReadSingleGroupAsync(string token, int group_id) {
            this.ReadSingleGroupAsync(token, group_id, null);
        }
        
        public void ReadSingleGroupAsync(string token, int group_id, object userState) {
            if ((this.ReadSingleGroupOperationCompleted == null)) {
                this.ReadSingleGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSingleGroupOperationCompleted);
            }
            this.InvokeAsync("ReadSingleGroup", new object[] {
                        token,
                        group_id}, this.ReadSingleGroupOperationCompleted, userState);
        }
        
        private void OnReadSingleGroupOperationCompleted(object arg) {
            if ((this.ReadSingleGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSingleGroupCompleted(this, new ReadSingleGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadChildGroups", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] ReadChildGroups(string token, ApplicationGroupType grouptype, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> parentgroupid, bool readall) {
            object[] results = this.Invoke("ReadChildGroups", new object[] {
                        token,
                        grouptype,
                        parentgroupid,
                        readall});
            return ((ApplicationGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadChildGroups(string token, ApplicationGroupType grouptype, System.Nullable<int> parentgroupid, bool readall, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadChildGroups", new object[] {
                        token,
                        grouptype,
                        parentgroupid,
                        readall}, callback, asyncState);
        }
        
        public ApplicationGroup[] EndReadChildGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        public void ReadChildGroupsAsync(string token, ApplicationGroupType grouptype, System.Nullable<int> parentgroupid, bool readall) {
            this.ReadChildGroupsAsync(token, grouptype, parentgroupid, readall, null);
        }
        
        public void ReadChildGroupsAsync(string token, ApplicationGroupType grouptype, System.Nullable<int> parentgroupid, bool readall, object userState) {
            if ((this.ReadChildGroupsOperationCompleted == null)) {
                this.ReadChildGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadChildGroupsOperationCompleted);
            }
            this.InvokeAsync("ReadChildGroups", new object[] {
                        token,
                        grouptype,
                        parentgroupid,
                        readall}, this.ReadChildGroupsOperationCompleted, userState);
        }
        
        private void OnReadChildGroupsOperationCompleted(object arg) {
            if ((this.ReadChildGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadChildGroupsCompleted(this, new ReadChildGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] Read(string token, ApplicationGroupType grouptype, int[] application_group_ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        grouptype,
                        application_group_ids});
            return ((ApplicationGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginRead(string token, ApplicationGroupType grouptype, int[] application_group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        grouptype,
                        application_group_ids}, callback, asyncState);
        }
        
        public ApplicationGroup[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        public void ReadAsync(string token, ApplicationGroupType grouptype, int[] application_group_ids) {
            this.ReadAsync(token, grouptype, application_group_ids, null);
        }
        
        public void ReadAsync(string token, ApplicationGroupType grouptype, int[] application_group_ids, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        grouptype,
                        application_group_ids}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadFilteredOrderedPaged", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] ReadFilteredOrderedPaged(string token, ApplicationGroupType type, ApplicationGroupFilterBy filterBy, object filter_value, ApplicationGroupFilterBy orderBy, int count, int offset) {
            object[] results = this.Invoke("ReadFilteredOrderedPaged", new object[] {
                        token,
                        type,
                        filterBy,
                        filter_value,
                        orderBy,
                        count,
                        offset});
            return ((ApplicationGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadFilteredOrderedPaged(string token, ApplicationGroupType type, ApplicationGroupFilterBy filterBy, object filter_value, ApplicationGroupFilterBy orderBy, int count, int offset, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadFilteredOrderedPaged", new object[] {
                        token,
                        type,
                        filterBy,
                        filter_value,
                        orderBy,
                        count,
                        offset}, callback, asyncState);
        }
        
        public ApplicationGroup[] EndReadFilteredOrderedPaged(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        public void ReadFilteredOrderedPagedAsync(string token, ApplicationGroupType type, ApplicationGroupFilterBy filterBy, object filter_value, ApplicationGroupFilterBy orderBy, int count, int offset) {
            this.ReadFilteredOrderedPagedAsync(token, type, filterBy, filter_value, orderBy, count, offset, null);
        }
        
        public void ReadFilteredOrderedPagedAsync(string token, ApplicationGroupType type, ApplicationGroupFilterBy filterBy, object filter_value, ApplicationGroupFilterBy orderBy, int count, int offset, object userState) {
            if ((this.ReadFilteredOrderedPagedOperationCompleted == null)) {
                this.ReadFilteredOrderedPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadFilteredOrderedPagedOperationCompleted);
            }
            this.InvokeAsync("ReadFilteredOrderedPaged", new object[] {
                        token,
                        type,
                        filterBy,
                        filter_value,
                        orderBy,
                        count,
                        offset}, this.ReadFilteredOrderedPagedOperationCompleted, userState);
        }
        
        private void OnReadFilteredOrderedPagedOperationCompleted(object arg) {
            if ((this.ReadFilteredOrderedPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadFilteredOrderedPagedCompleted(this, new ReadFilteredOrderedPagedCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Create", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] Create(string token, ApplicationGroup[] application_groups) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        application_groups});
            return ((ApplicationGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginCreate(string token, ApplicationGroup[] application_groups, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        application_groups}, callback, asyncState);
        }
        
        public ApplicationGroup[] EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        public void CreateAsync(string token, ApplicationGroup[] application_groups) {
            this.CreateAsync(token, application_groups, null);
        }
        
        public void CreateAsync(string token, ApplicationGroup[] application_groups, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        application_groups}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Delete", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Delete(string token, int[] application_group_ids) {
            this.Invoke("Delete", new object[] {
                        token,
                        application_group_ids});
        }
        
        public System.IAsyncResult BeginDelete(string token, int[] application_group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] {
                        token,
                        application_group_ids}, callback, asyncState);
        }
        
        public void EndDelete(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteAsync(string token, int[] application_group_ids) {
            this.DeleteAsync(token, application_group_ids, null);
        }
        
        public void DeleteAsync(string token, int[] application_group_ids, object userState) {
            if ((this.DeleteOperationCompleted == null)) {
                this.DeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] {
                        token,
                        application_group_ids}, this.DeleteOperationCompleted, userState);
        }
        
        private void OnDeleteOperationCompleted(object arg) {
            if ((this.DeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Update", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Update(string token, ApplicationGroup[] application_group_details) {
            this.Invoke("Update", new object[] {
                        token,
                        application_group_details});
        }
        
        public System.IAsyncResult BeginUpdate(string token, ApplicationGroup[] application_group_details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        token,
                        application_group_details}, callback, asyncState);
        }
        
        public void EndUpdate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateAsync(string token, ApplicationGroup[] application_group_details) {
            this.UpdateAsync(token, application_group_details, null);
        }
        
        public void UpdateAsync(string token, ApplicationGroup[] application_group_details, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        token,
                        application_group_details}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadApplications", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Application[] ReadApplications(string token, int application_group_id) {
            object[] results = this.Invoke("ReadApplications", new object[] {
                        token,
                        application_group_id});
            return ((Application[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadApplications(string token, int application_group_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplications", new object[] {
                        token,
                        application_group_id}, callback, asyncState);
        }
        
        public Application[] EndReadApplications(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Application[])(results[0]));
        }
        
        public void ReadApplicationsAsync(string token, int application_group_id) {
            this.ReadApplicationsAsync(token, application_group_id, null);
        }
        
        public void ReadApplicationsAsync(string token, int application_group_id, object userState) {
            if ((this.ReadApplicationsOperationCompleted == null)) {
                this.ReadApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationsOperationCompleted);
            }
            this.InvokeAsync("ReadApplications", new object[] {
                        token,
                        application_group_id}, this.ReadApplicationsOperationCompleted, userState);
        }
        
        private void OnReadApplicationsOperationCompleted(object arg) {
            if ((this.ReadApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationsCompleted(this, new ReadApplicationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AddApplications", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddApplications(string token, int application_group_id, int[] application_ids) {
            this.Invoke("AddApplications", new object[] {
                        token,
                        application_group_id,
                        application_ids});
        }
        
        public System.IAsyncResult BeginAddApplications(string token, int application_group_id, int[] application_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddApplications", new object[] {
                        token,
                        application_group_id,
                        application_ids}, callback, asyncState);
        }
        
        public void EndAddApplications(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AddApplicationsAsync(string token, int application_group_id, int[] application_ids) {
            this.AddApplicationsAsync(token, application_group_id, application_ids, null);
        }
        
        public void AddApplicationsAsync(string token, int application_group_id, int[] application_ids, object userState) {
            if ((this.AddApplicationsOperationCompleted == null)) {
                this.AddApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddApplicationsOperationCompleted);
            }
            this.InvokeAsync("AddApplications", new object[] {
                        token,
                        application_group_id,
                        application_ids}, this.AddApplicationsOperationCompleted, userState);
        }
        
        private void OnAddApplicationsOperationCompleted(object arg) {
            if ((this.AddApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AddApplicationsToMultipleGroups_FromQueue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddApplicationsToMultipleGroups_FromQueue(string token, int queue_item_id) {
            object[] results = this.Invoke("AddApplicationsToMultipleGroups_FromQueue", new object[] {
                        token,
                        queue_item_id});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddApplicationsToMultipleGroups_FromQueue(string token, int queue_item_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddApplicationsToMultipleGroups_FromQueue", new object[] {
                        token,
                        queue_item_id}, callback, asyncState);
        }
        
        public int EndAddApplicationsToMultipleGroups_FromQueue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddApplicationsToMultipleGroups_FromQueueAsync(string token, int queue_item_id) {
            this.AddApplicationsToMultipleGroups_FromQueueAsync(token, queue_item_id, null);
        }
        
        public void AddApplicationsToMultipleGroups_FromQueueAsync(string token, int queue_item_id, object userState) {
            if ((this.AddApplicationsToMultipleGroups_FromQueueOperationCompleted == null)) {
                this.AddApplicationsToMultipleGroups_FromQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddApplicationsToMultipleGroups_FromQueueOperationCompleted);
            }
            this.InvokeAsync("AddApplicationsToMultipleGroups_FromQueue", new object[] {
                        token,
                        queue_item_id}, this.AddApplicationsToMultipleGroups_FromQueueOperationCompleted, userState);
        }
        
        private void OnAddApplicationsToMultipleGroups_FromQueueOperationCompleted(object arg) {
            if ((this.AddApplicationsToMultipleGroups_FromQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddApplicationsToMultipleGroups_FromQueueCompleted(this, new AddApplicationsToMultipleGroups_FromQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AddApplicationsToMultipleGroups", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddApplicationsToMultipleGroups(string token, int[] application_group_id_list, string[] guid_identifiers) {
            object[] results = this.Invoke("AddApplicationsToMultipleGroups", new object[] {
                        token,
                        application_group_id_list,
                        guid_identifiers});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddApplicationsToMultipleGroups(string token, int[] application_group_id_list, string[] guid_identifiers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddApplicationsToMultipleGroups", new object[] {
                        token,
                        application_group_id_list,
                        guid_identifiers}, callback, asyncState);
        }
        
        public int EndAddApplicationsToMultipleGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddApplicationsToMultipleGroupsAsync(string token, int[] application_group_id_list, string[] guid_identifiers) {
            this.AddApplicationsToMultipleGroupsAsync(token, application_group_id_list, guid_identifiers, null);
        }
        
        public void AddApplicationsToMultipleGroupsAsync(string token, int[] application_group_id_list, string[] guid_identifiers, object userState) {
            if ((this.AddApplicationsToMultipleGroupsOperationCompleted == null)) {
                this.AddApplicationsToMultipleGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddApplicationsToMultipleGroupsOperationCompleted);
            }
            this.InvokeAsync("AddApplicationsToMultipleGroups", new object[] {
                        token,
                        application_group_id_list,
                        guid_identifiers}, this.AddApplicationsToMultipleGroupsOperationCompleted, userState);
        }
        
        private void OnAddApplicationsToMultipleGroupsOperationCompleted(object arg) {
            if ((this.AddApplicationsToMultipleGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddApplicationsToMultipleGroupsCompleted(this, new AddApplicationsToMultipleGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RemoveApplications", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveApplications(string token, int application_group_id, int[] application_ids) {
            this.Invoke("RemoveApplications", new object[] {
                        token,
                        application_group_id,
                        application_ids});
        }
        
        public System.IAsyncResult BeginRemoveApplications(string token, int application_group_id, int[] application_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveApplications", new object[] {
                        token,
                        application_group_id,
                        application_ids}, callback, asyncState);
        }
        
        public void EndRemoveApplications(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void RemoveApplicationsAsync(string token, int application_group_id, int[] application_ids) {
            this.RemoveApplicationsAsync(token, application_group_id, application_ids, null);
        }
        
        public void RemoveApplicationsAsync(string token, int application_group_id, int[] application_ids, object userState) {
            if ((this.RemoveApplicationsOperationCompleted == null)) {
                this.RemoveApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveApplicationsOperationCompleted);
            }
            this.InvokeAsync("RemoveApplications", new object[] {
                        token,
                        application_group_id,
                        application_ids}, this.RemoveApplicationsOperationCompleted, userState);
        }
        
        private void OnRemoveApplicationsOperationCompleted(object arg) {
            if ((this.RemoveApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateApplicationGroup", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateApplicationGroup(string token, int application_group_id, int[] application_ids, int new_group_id) {
            object[] results = this.Invoke("UpdateApplicationGroup", new object[] {
                        token,
                        application_group_id,
                        application_ids,
                        new_group_id});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateApplicationGroup(string token, int application_group_id, int[] application_ids, int new_group_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateApplicationGroup", new object[] {
                        token,
                        application_group_id,
                        application_ids,
                        new_group_id}, callback, asyncState);
        }
        
        public bool EndUpdateApplicationGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateApplicationGroupAsync(string token, int application_group_id, int[] application_ids, int new_group_id) {
            this.UpdateApplicationGroupAsync(token, application_group_id, application_ids, new_group_id, null);
        }
        
        public void UpdateApplicationGroupAsync(string token, int application_group_id, int[] application_ids, int new_group_id, object userState) {
            if ((this.UpdateApplicationGroupOperationCompleted == null)) {
                this.UpdateApplicationGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateApplicationGroupOperationCompleted);
            }
            this.InvokeAsync("UpdateApplicationGroup", new object[] {
                        token,
                        application_group_id,
                        application_ids,
                        new_group_id}, this.UpdateApplicationGroupOperationCompleted, userState);
        }
        
        private void OnUpdateApplicationGroupOperationCompleted(object arg) {
            if ((this.UpdateApplicationGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateApplicationGroupCompleted(this, new UpdateApplicationGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateGroupParent", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateGroupParent(string token, int group_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> new_parent_id) {
            this.Invoke("UpdateGroupParent", new object[] {
                        token,
                        group_id,
                        new_parent_id});
        }

        public System.IAsyncResult BeginUpdateGroupParent(string token, int group_id, System.Nullable<int> new_parent_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateGroupParent", new object[] {
                        token,
                        group_id,
                        new_parent_id}, callback, asyncState);
        }

        public void EndUpdateGroupParent(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void UpdateGroupParentAsync(string token, int group_id, System.Nullable<int> new_parent_id) {
            this.UpdateGroupParentAsync(token, group_id, new_parent_id, null);
        }

        public void UpdateGroupParentAsync(string token, int group_id, System.Nullable<int> new_parent_id, object userState) {
            if ((this.UpdateGroupParentOperationCompleted == null)) {
                this.UpdateGroupParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateGroupParentOperationCompleted);
            }
            this.InvokeAsync("UpdateGroupParent", new object[] {
                        token,
                        group_id,
                        new_parent_id}, this.UpdateGroupParentOperationCompleted, userState);
        }

        private void OnUpdateGroupParentOperationCompleted(object arg) {
            if ((this.UpdateGroupParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateGroupParentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadApplicationGroups", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationGroup[] ReadApplicationGroups(string token, int sticky_application_id, ApplicationGroupType filter) {
            object[] results = this.Invoke("ReadApplicationGroups", new object[] {
                        token,
                        sticky_application_id,
                        filter});
            return ((ApplicationGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadApplicationGroups(string token, int sticky_application_id, ApplicationGroupType filter, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplicationGroups", new object[] {
                        token,
                        sticky_application_id,
                        filter}, callback, asyncState);
        }
        
        public ApplicationGroup[] EndReadApplicationGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationGroup[])(results[0]));
        }
        
        public void ReadApplicationGroupsAsync(string token, int sticky_application_id, ApplicationGroupType filter) {
            this.ReadApplicationGroupsAsync(token, sticky_application_id, filter, null);
        }
        
        public void ReadApplicationGroupsAsync(string token, int sticky_application_id, ApplicationGroupType filter, object userState) {
            if ((this.ReadApplicationGroupsOperationCompleted == null)) {
                this.ReadApplicationGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationGroupsOperationCompleted);
            }
            this.InvokeAsync("ReadApplicationGroups", new object[] {
                        token,
                        sticky_application_id,
                        filter}, this.ReadApplicationGroupsOperationCompleted, userState);
        }
        
        private void OnReadApplicationGroupsOperationCompleted(object arg) {
            if ((this.ReadApplicationGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationGroupsCompleted(this, new ReadApplicationGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
