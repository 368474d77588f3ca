#pragma warning disable 1591

namespace BriveTor.ASM.Common.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMMoeSoap", Namespace="http://vendor.example/ASM/")]
    public class ASMMoe : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback QueueImportOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportFromQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestImportOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDeployedPackagesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDeployedPackagesByGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetImportTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback LinkInstallationsToApplicationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGroups2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetComputersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetComputersCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetComputersPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback PrepareExportToolDownloadOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateDiscoveredApplicationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSelectedItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSelectedItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSCCMStateDataOperationCompleted;
        
        /// <remarks/>
        public event QueueImportCompletedEventHandler QueueImportCompleted;
        
        /// <remarks/>
        public event ImportFromQueueCompletedEventHandler ImportFromQueueCompleted;
        
        /// <remarks/>
        public event GetLatestImportCompletedEventHandler GetLatestImportCompleted;
        
        /// <remarks/>
        public event GetDeployedPackagesCompletedEventHandler GetDeployedPackagesCompleted;
        
        /// <remarks/>
        public event GetDeployedPackagesByGroupCompletedEventHandler GetDeployedPackagesByGroupCompleted;
        
        /// <remarks/>
        public event GetImportTasksCompletedEventHandler GetImportTasksCompleted;
        
        /// <remarks/>
        public event LinkInstallationsToApplicationsCompletedEventHandler LinkInstallationsToApplicationsCompleted;
        
        /// <remarks/>
        public event GetGroupsCompletedEventHandler GetGroupsCompleted;
        
        /// <remarks/>
        public event GetGroups2CompletedEventHandler GetGroups2Completed;
        
        /// <remarks/>
        public event GetUsersCompletedEventHandler GetUsersCompleted;
        
        /// <remarks/>
        public event GetUsersCountCompletedEventHandler GetUsersCountCompleted;
        
        /// <remarks/>
        public event GetUsersPagedCompletedEventHandler GetUsersPagedCompleted;
        
        /// <remarks/>
        public event GetComputersCompletedEventHandler GetComputersCompleted;
        
        /// <remarks/>
        public event GetComputersCountCompletedEventHandler GetComputersCountCompleted;
        
        /// <remarks/>
        public event GetComputersPagedCompletedEventHandler GetComputersPagedCompleted;
        
        /// <remarks/>
        public event PrepareExportToolDownloadCompletedEventHandler PrepareExportToolDownloadCompleted;
        
        /// <remarks/>
        public event UpdateDiscoveredApplicationsCompletedEventHandler UpdateDiscoveredApplicationsCompleted;
        
        /// <remarks/>
        public event GetSelectedItemsCompletedEventHandler GetSelectedItemsCompleted;
        
        /// <remarks/>
        public event SetSelectedItemsCompletedEventHandler SetSelectedItemsCompleted;
        
        /// <remarks/>
        public event GetSCCMStateDataCompletedEventHandler GetSCCMStateDataCompleted;
        
        /// <remarks/>
        public ASMMoe() {
            this.Url = "http://localhost/ASM/ASMMoe.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/QueueImport", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int QueueImport(string token, string description, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] hash) {
            object[] results = this.Invoke("QueueImport", new object[] {
                        token,
                        description,
                        hash});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginQueueImport(string token, string description, byte[] hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QueueImport", new object[] {
                        token,
                        description,
                        hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndQueueImport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void QueueImportAsync(string token, string description, byte[] hash) {
            this.QueueImportAsync(token, description, hash, null);
        }
        
        /// <remarks/>
        public void QueueImportAsync(string token, string description, byte[] hash, object userState) {
            if ((this.QueueImportOperationCompleted == null)) {
                this.QueueImportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueueImportOperationCompleted);
            }
            this.InvokeAsync("QueueImport", new object[] {
                        token,
                        description,
                        hash}, this.QueueImportOperationCompleted, userState);
        }
        
        private void OnQueueImportOperationCompleted(object arg) {
            if ((this.QueueImportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QueueImportCompleted(this, new QueueImportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ImportFromQueue", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ImportFromQueue(string token, int queue_item_id) {
            this.Invoke("ImportFromQueue", new object[] {
                        token,
                        queue_item_id});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginImportFromQueue(string token, int queue_item_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ImportFromQueue", new object[] {
                        token,
                        queue_item_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndImportFromQueue(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ImportFromQueueAsync(string token, int queue_item_id) {
            this.ImportFromQueueAsync(token, queue_item_id, null);
        }
        
        /// <remarks/>
        public void ImportFromQueueAsync(string token, int queue_item_id, object userState) {
            if ((this.ImportFromQueueOperationCompleted == null)) {
                this.ImportFromQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportFromQueueOperationCompleted);
            }
            this.InvokeAsync("ImportFromQueue", new object[] {
                        token,
                        queue_item_id}, this.ImportFromQueueOperationCompleted, userState);
        }
        
        private void OnImportFromQueueOperationCompleted(object arg) {
            if ((this.ImportFromQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportFromQueueCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetLatestImport", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetLatestImport(string token) {
            object[] results = this.Invoke("GetLatestImport", new object[] {
                        token});
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLatestImport(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLatestImport", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.DateTime EndGetLatestImport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public void GetLatestImportAsync(string token) {
            this.GetLatestImportAsync(token, null);
        }
        
        /// <remarks/>
        public void GetLatestImportAsync(string token, object userState) {
            if ((this.GetLatestImportOperationCompleted == null)) {
                this.GetLatestImportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLatestImportOperationCompleted);
            }
            this.InvokeAsync("GetLatestImport", new object[] {
                        token}, this.GetLatestImportOperationCompleted, userState);
        }
        
        private void OnGetLatestImportOperationCompleted(object arg) {
            if ((this.GetLatestImportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLatestImportCompleted(this, new GetLatestImportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetDeployedPackages", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DeployedPackage[] GetDeployedPackages(string token, int[] sticky_app_ids) {
            object[] results = this.Invoke("GetDeployedPackages", new object[] {
                        token,
                        sticky_app_ids});
            return ((DeployedPackage[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDeployedPackages(string token, int[] sticky_app_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDeployedPackages", new object[] {
                        token,
                        sticky_app_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public DeployedPackage[] EndGetDeployedPackages(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeployedPackage[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDeployedPackagesAsync(string token, int[] sticky_app_ids) {
            this.GetDeployedPackagesAsync(token, sticky_app_ids, null);
        }
        
        /// <remarks/>
        public void GetDeployedPackagesAsync(string token, int[] sticky_app_ids, object userState) {
            if ((this.GetDeployedPackagesOperationCompleted == null)) {
                this.GetDeployedPackagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDeployedPackagesOperationCompleted);
            }
            this.InvokeAsync("GetDeployedPackages", new object[] {
                        token,
                        sticky_app_ids}, this.GetDeployedPackagesOperationCompleted, userState);
        }
        
        private void OnGetDeployedPackagesOperationCompleted(object arg) {
            if ((this.GetDeployedPackagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDeployedPackagesCompleted(this, new GetDeployedPackagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetDeployedPackagesByGroup", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DeployedPackage[] GetDeployedPackagesByGroup(string token, long[] group_ids) {
            object[] results = this.Invoke("GetDeployedPackagesByGroup", new object[] {
                        token,
                        group_ids});
            return ((DeployedPackage[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDeployedPackagesByGroup(string token, long[] group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDeployedPackagesByGroup", new object[] {
                        token,
                        group_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public DeployedPackage[] EndGetDeployedPackagesByGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeployedPackage[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDeployedPackagesByGroupAsync(string token, long[] group_ids) {
            this.GetDeployedPackagesByGroupAsync(token, group_ids, null);
        }
        
        /// <remarks/>
        public void GetDeployedPackagesByGroupAsync(string token, long[] group_ids, object userState) {
            if ((this.GetDeployedPackagesByGroupOperationCompleted == null)) {
                this.GetDeployedPackagesByGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDeployedPackagesByGroupOperationCompleted);
            }
            this.InvokeAsync("GetDeployedPackagesByGroup", new object[] {
                        token,
                        group_ids}, this.GetDeployedPackagesByGroupOperationCompleted, userState);
        }
        
        private void OnGetDeployedPackagesByGroupOperationCompleted(object arg) {
            if ((this.GetDeployedPackagesByGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDeployedPackagesByGroupCompleted(this, new GetDeployedPackagesByGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetImportTasks", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask[] GetImportTasks(string token, bool in_progress_only) {
            object[] results = this.Invoke("GetImportTasks", new object[] {
                        token,
                        in_progress_only});
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetImportTasks(string token, bool in_progress_only, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetImportTasks", new object[] {
                        token,
                        in_progress_only}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask[] EndGetImportTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        public void GetImportTasksAsync(string token, bool in_progress_only) {
            this.GetImportTasksAsync(token, in_progress_only, null);
        }
        
        /// <remarks/>
        public void GetImportTasksAsync(string token, bool in_progress_only, object userState) {
            if ((this.GetImportTasksOperationCompleted == null)) {
                this.GetImportTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetImportTasksOperationCompleted);
            }
            this.InvokeAsync("GetImportTasks", new object[] {
                        token,
                        in_progress_only}, this.GetImportTasksOperationCompleted, userState);
        }
        
        private void OnGetImportTasksOperationCompleted(object arg) {
            if ((this.GetImportTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetImportTasksCompleted(this, new GetImportTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/LinkInstallationsToApplications", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LinkInstallationsToApplications(string token, long[] installids, [System.Xml.Serialization.XmlArrayItemAttribute()] System.Nullable<int>[] appids) {
            this.Invoke("LinkInstallationsToApplications", new object[] {
                        token,
                        installids,
                        appids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLinkInstallationsToApplications(string token, long[] installids, System.Nullable<int>[] appids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LinkInstallationsToApplications", new object[] {
                        token,
                        installids,
                        appids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndLinkInstallationsToApplications(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void LinkInstallationsToApplicationsAsync(string token, long[] installids, System.Nullable<int>[] appids) {
            this.LinkInstallationsToApplicationsAsync(token, installids, appids, null);
        }
        
        /// <remarks/>
        public void LinkInstallationsToApplicationsAsync(string token, long[] installids, System.Nullable<int>[] appids, object userState) {
            if ((this.LinkInstallationsToApplicationsOperationCompleted == null)) {
                this.LinkInstallationsToApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLinkInstallationsToApplicationsOperationCompleted);
            }
            this.InvokeAsync("LinkInstallationsToApplications", new object[] {
                        token,
                        installids,
                        appids}, this.LinkInstallationsToApplicationsOperationCompleted, userState);
        }
        
        private void OnLinkInstallationsToApplicationsOperationCompleted(object arg) {
            if ((this.LinkInstallationsToApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LinkInstallationsToApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetGroups", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoeGroup[] GetGroups(string token) {
            object[] results = this.Invoke("GetGroups", new object[] {
                        token});
            return ((MoeGroup[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetGroups(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGroups", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public MoeGroup[] EndGetGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MoeGroup[])(results[0]));
        }
        
        /// <remarks/>
        public void GetGroupsAsync(string token) {
            this.GetGroupsAsync(token, null);
        }
        
        /// <remarks/>
        public void GetGroupsAsync(string token, object userState) {
            if ((this.GetGroupsOperationCompleted == null)) {
                this.GetGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGroupsOperationCompleted);
            }
            this.InvokeAsync("GetGroups", new object[] {
                        token}, this.GetGroupsOperationCompleted, userState);
        }
        
        private void OnGetGroupsOperationCompleted(object arg) {
            if ((this.GetGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGroupsCompleted(this, new GetGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetGroups2", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoeGroup2[] GetGroups2(string token, string type) {
            object[] results = this.Invoke("GetGroups2", new object[] {
                        token,
                        type});
            return ((MoeGroup2[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetGroups2(string token, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGroups2", new object[] {
                        token,
                        type}, callback, asyncState);
        }
        
        /// <remarks/>
        public MoeGroup2[] EndGetGroups2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MoeGroup2[])(results[0]));
        }
        
        /// <remarks/>
        public void GetGroups2Async(string token, string type) {
            this.GetGroups2Async(token, type, null);
        }
        
        /// <remarks/>
        public void GetGroups2Async(string token, string type, object userState) {
            if ((this.GetGroups2OperationCompleted == null)) {
                this.GetGroups2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGroups2OperationCompleted);
            }
            this.InvokeAsync("GetGroups2", new object[] {
                        token,
                        type}, this.GetGroups2OperationCompleted, userState);
        }
        
        private void OnGetGroups2OperationCompleted(object arg) {
            if ((this.GetGroups2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGroups2Completed(this, new GetGroups2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetUsers", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoeUser[] GetUsers(string token, string group_name, string group_type) {
            object[] results = this.Invoke("GetUsers", new object[] {
                        token,
                        group_name,
                        group_type});
            return ((MoeUser[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUsers(string token, string group_name, string group_type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUsers", new object[] {
                        token,
                        group_name,
                        group_type}, callback, asyncState);
        }
        
        /// <remarks/>
        public MoeUser[] EndGetUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MoeUser[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUsersAsync(string token, string group_name, string group_type) {
            this.GetUsersAsync(token, group_name, group_type, null);
        }
        
        /// <remarks/>
        public void GetUsersAsync(string token, string group_name, string group_type, object userState) {
            if ((this.GetUsersOperationCompleted == null)) {
                this.GetUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUsersOperationCompleted);
            }
            this.InvokeAsync("GetUsers", new object[] {
                        token,
                        group_name,
                        group_type}, this.GetUsersOperationCompleted, userState);
        }
        
        private void OnGetUsersOperationCompleted(object arg) {
            if ((this.GetUsersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUsersCompleted(this, new GetUsersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetUsersCount", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetUsersCount(string token, string group_name, string group_type) {
            object[] results = this.Invoke("GetUsersCount", new object[] {
                        token,
                        group_name,
                        group_type});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUsersCount(string token, string group_name, string group_type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUsersCount", new object[] {
                        token,
                        group_name,
                        group_type}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetUsersCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetUsersCountAsync(string token, string group_name, string group_type) {
            this.GetUsersCountAsync(token, group_name, group_type, null);
        }
        
        /// <remarks/>
        public void GetUsersCountAsync(string token, string group_name, string group_type, object userState) {
            if ((this.GetUsersCountOperationCompleted == null)) {
                this.GetUsersCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUsersCountOperationCompleted);
            }
            this.InvokeAsync("GetUsersCount", new object[] {
                        token,
                        group_name,
                        group_type}, this.GetUsersCountOperationCompleted, userState);
        }
        
        private void OnGetUsersCountOperationCompleted(object arg) {
            if ((this.GetUsersCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUsersCountCompleted(this, new GetUsersCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetUsersPaged", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoeUser[] GetUsersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber) {
            object[] results = this.Invoke("GetUsersPaged", new object[] {
                        token,
                        group_name,
                        group_type,
                        pageSize,
                        pageNumber});
            return ((MoeUser[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUsersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUsersPaged", new object[] {
                        token,
                        group_name,
                        group_type,
                        pageSize,
                        pageNumber}, callback, asyncState);
        }
        
        /// <remarks/>
        public MoeUser[] EndGetUsersPaged(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MoeUser[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUsersPagedAsync(string token, string group_name, string group_type, int pageSize, int pageNumber) {
            this.GetUsersPagedAsync(token, group_name, group_type, pageSize, pageNumber, null);
        }
        
        /// <remarks/>
        public void GetUsersPagedAsync(string token, string group_name, string group_type, int pageSize, int pageNumber, object userState) {
            if ((this.GetUsersPagedOperationCompleted == null)) {
                this.GetUsersPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUsersPagedOperationCompleted);
            }
            this.InvokeAsync("GetUsersPaged", new object[] {
                        token,
                        group_name,
                        group_type,
                        pageSize,
                        pageNumber}, this.GetUsersPagedOperationCompleted, userState);
        }
        
        private void OnGetUsersPagedOperationCompleted(object arg) {
            if ((this.GetUsersPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUsersPagedCompleted(this, new GetUsersPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetComputers", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoeComputer[] GetComputers(string token, string group_name, string group_type) {
            object[] results = this.Invoke("GetComputers", new object[] {
                        token,
                        group_name,
                        group_type});
            return ((MoeComputer[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetComputers(string token, string group_name, string group_type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetComputers", new object[] {
                        token,
                        group_name,
                        group_type}, callback, asyncState);
        }
        
        /// <remarks/>
        public MoeComputer[] EndGetComputers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MoeComputer[])(results[0]));
        }
        
        /// <remarks/>
        public void GetComputersAsync(string token, string group_name, string group_type) {
            this.GetComputersAsync(token, group_name, group_type, null);
        }
        
        /// <remarks/>
        public void GetComputersAsync(string token, string group_name, string group_type, object userState) {
            if ((this.GetComputersOperationCompleted == null)) {
                this.GetComputersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetComputersOperationCompleted);
            }
            this.InvokeAsync("GetComputers", new object[] {
                        token,
                        group_name,
                        group_type}, this.GetComputersOperationCompleted, userState);
        }
        
        private void OnGetComputersOperationCompleted(object arg) {
            if ((this.GetComputersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetComputersCompleted(this, new GetComputersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetComputersCount", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetComputersCount(string token, string group_name, string group_type) {
            object[] results = this.Invoke("GetComputersCount", new object[] {
                        token,
                        group_name,
                        group_type});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetComputersCount(string token, string group_name, string group_type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetComputersCount", new object[] {
                        token,
                        group_name,
                        group_type}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetComputersCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetComputersCountAsync(string token, string group_name, string group_type) {
            this.GetComputersCountAsync(token, group_name, group_type, null);
        }
        
        /// <remarks/>
        public void GetComputersCountAsync(string token, string group_name, string group_type, object userState) {
            if ((this.GetComputersCountOperationCompleted == null)) {
                this.GetComputersCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetComputersCountOperationCompleted);
            }
            this.InvokeAsync("GetComputersCount", new object[] {
                        token,
                        group_name,
                        group_type}, this.GetComputersCountOperationCompleted, userState);
        }
        
        private void OnGetComputersCountOperationCompleted(object arg) {
            if ((this.GetComputersCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetComputersCountCompleted(this, new GetComputersCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetComputersPaged", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MoeComputer[] GetComputersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber) {
            object[] results = this.Invoke("GetComputersPaged", new object[] {
                        token,
                        group_name,
                        group_type,
                        pageSize,
                        pageNumber});
            return ((MoeComputer[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetComputersPaged(string token, string group_name, string group_type, int pageSize, int pageNumber, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetComputersPaged", new object[] {
                        token,
                        group_name,
                        group_type,
                        pageSize,
                        pageNumber}, callback, asyncState);
        }
        
        /// <remarks/>
        public MoeComputer[] EndGetComputersPaged(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MoeComputer[])(results[0]));
        }
        
        /// <remarks/>
        public void GetComputersPagedAsync(string token, string group_name, string group_type, int pageSize, int pageNumber) {
            this.GetComputersPagedAsync(token, group_name, group_type, pageSize, pageNumber, null);
        }
        
        /// <remarks/>
        public void GetComputersPagedAsync(string token, string group_name, string group_type, int pageSize, int pageNumber, object userState) {
            if ((this.GetComputersPagedOperationCompleted == null)) {
                this.GetComputersPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetComputersPagedOperationCompleted);
            }
            this.InvokeAsync("GetComputersPaged", new object[] {
                        token,
                        group_name,
                        group_type,
                        pageSize,
                        pageNumber}, this.GetComputersPagedOperationCompleted, userState);
        }
        
        private void OnGetComputersPagedOperationCompleted(object arg) {
            if ((this.GetComputersPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetComputersPagedCompleted(this, new GetComputersPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/PrepareExportToolDownload", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string PrepareExportToolDownload(string token) {
            object[] results = this.Invoke("PrepareExportToolDownload", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPrepareExportToolDownload(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PrepareExportToolDownload", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndPrepareExportToolDownload(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void PrepareExportToolDownloadAsync(string token) {
            this.PrepareExportToolDownloadAsync(token, null);
        }
        
        /// <remarks/>
        public void PrepareExportToolDownloadAsync(string token, object userState) {
            if ((this.PrepareExportToolDownloadOperationCompleted == null)) {
                this.PrepareExportToolDownloadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPrepareExportToolDownloadOperationCompleted);
            }
            this.InvokeAsync("PrepareExportToolDownload", new object[] {
                        token}, this.PrepareExportToolDownloadOperationCompleted, userState);
        }
        
        private void OnPrepareExportToolDownloadOperationCompleted(object arg) {
            if ((this.PrepareExportToolDownloadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PrepareExportToolDownloadCompleted(this, new PrepareExportToolDownloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateDiscoveredApplications", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DeployedPackage[] UpdateDiscoveredApplications(string token, DeployedPackage[] changed_deployed_packages, DeployedPackage[] changed_discovered_packages) {
            object[] results = this.Invoke("UpdateDiscoveredApplications", new object[] {
                        token,
                        changed_deployed_packages,
                        changed_discovered_packages});
            return ((DeployedPackage[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateDiscoveredApplications(string token, DeployedPackage[] changed_deployed_packages, DeployedPackage[] changed_discovered_packages, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateDiscoveredApplications", new object[] {
                        token,
                        changed_deployed_packages,
                        changed_discovered_packages}, callback, asyncState);
        }
        
        /// <remarks/>
        public DeployedPackage[] EndUpdateDiscoveredApplications(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeployedPackage[])(results[0]));
        }
        
        /// <remarks/>
        public void UpdateDiscoveredApplicationsAsync(string token, DeployedPackage[] changed_deployed_packages, DeployedPackage[] changed_discovered_packages) {
            this.UpdateDiscoveredApplicationsAsync(token, changed_deployed_packages, changed_discovered_packages, null);
        }
        
        /// <remarks/>
        public void UpdateDiscoveredApplicationsAsync(string token, DeployedPackage[] changed_deployed_packages, DeployedPackage[] changed_discovered_packages, object userState) {
            if ((this.UpdateDiscoveredApplicationsOperationCompleted == null)) {
                this.UpdateDiscoveredApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDiscoveredApplicationsOperationCompleted);
            }
            this.InvokeAsync("UpdateDiscoveredApplications", new object[] {
                        token,
                        changed_deployed_packages,
                        changed_discovered_packages}, this.UpdateDiscoveredApplicationsOperationCompleted, userState);
        }
        
        private void OnUpdateDiscoveredApplicationsOperationCompleted(object arg) {
            if ((this.UpdateDiscoveredApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateDiscoveredApplicationsCompleted(this, new UpdateDiscoveredApplicationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetSelectedItems", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetSelectedItems(string token, string item_type) {
            object[] results = this.Invoke("GetSelectedItems", new object[] {
                        token,
                        item_type});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSelectedItems(string token, string item_type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSelectedItems", new object[] {
                        token,
                        item_type}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndGetSelectedItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetSelectedItemsAsync(string token, string item_type) {
            this.GetSelectedItemsAsync(token, item_type, null);
        }
        
        /// <remarks/>
        public void GetSelectedItemsAsync(string token, string item_type, object userState) {
            if ((this.GetSelectedItemsOperationCompleted == null)) {
                this.GetSelectedItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSelectedItemsOperationCompleted);
            }
            this.InvokeAsync("GetSelectedItems", new object[] {
                        token,
                        item_type}, this.GetSelectedItemsOperationCompleted, userState);
        }
        
        private void OnGetSelectedItemsOperationCompleted(object arg) {
            if ((this.GetSelectedItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSelectedItemsCompleted(this, new GetSelectedItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SetSelectedItems", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSelectedItems(string token, string item_type, string[] names) {
            this.Invoke("SetSelectedItems", new object[] {
                        token,
                        item_type,
                        names});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSelectedItems(string token, string item_type, string[] names, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSelectedItems", new object[] {
                        token,
                        item_type,
                        names}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetSelectedItems(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetSelectedItemsAsync(string token, string item_type, string[] names) {
            this.SetSelectedItemsAsync(token, item_type, names, null);
        }
        
        /// <remarks/>
        public void SetSelectedItemsAsync(string token, string item_type, string[] names, object userState) {
            if ((this.SetSelectedItemsOperationCompleted == null)) {
                this.SetSelectedItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSelectedItemsOperationCompleted);
            }
            this.InvokeAsync("SetSelectedItems", new object[] {
                        token,
                        item_type,
                        names}, this.SetSelectedItemsOperationCompleted, userState);
        }
        
        private void OnSetSelectedItemsOperationCompleted(object arg) {
            if ((this.SetSelectedItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSelectedItemsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetSCCMStateData", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSCCMStateData(string token) {
            object[] results = this.Invoke("GetSCCMStateData", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSCCMStateData(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSCCMStateData", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetSCCMStateData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSCCMStateDataAsync(string token) {
            this.GetSCCMStateDataAsync(token, null);
        }
        
        /// <remarks/>
        public void GetSCCMStateDataAsync(string token, object userState) {
            if ((this.GetSCCMStateDataOperationCompleted == null)) {
                this.GetSCCMStateDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSCCMStateDataOperationCompleted);
            }
            this.InvokeAsync("GetSCCMStateData", new object[] {
                        token}, this.GetSCCMStateDataOperationCompleted, userState);
        }
        
        private void OnGetSCCMStateDataOperationCompleted(object arg) {
            if ((this.GetSCCMStateDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSCCMStateDataCompleted(this, new GetSCCMStateDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

#pragma warning restore 1591
