namespace ASMServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using Settings = BriveTor.ASM.Common.WebServices.Settings;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMApplicationSoap", Namespace="http://brivetor.com/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(xmlBinaryChunkerOut))]
    public class ASMApplication : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetValidSchemaDefinitionOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConvertGUIDListToAppSIDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback FilterGuidsByFingerprintsOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoadQueuedApplicationOperationCompleted;
        
        private System.Threading.SendOrPostCallback RefreshUnanalysedApplicationImageCombinationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoadZipped3OperationCompleted;
        
        private System.Threading.SendOrPostCallback LoadZippedICEOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttachExtraDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttachExtraDataFromQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadApplicationStatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadFilteredOrderedPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllUserSelectedApplicationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetImportedApplicationsCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback SearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadApplicationAliasesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetApplicationAliasOperationCompleted;
        
        private System.Threading.SendOrPostCallback ClearApplicationAliasOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetFingerprintAliasOperationCompleted;
        
        private System.Threading.SendOrPostCallback ClearFingerprintAliasOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoadOSSnapshotZippedOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSelectionByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSelectionByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSelectionByNameOperationCompleted;
        
        /// <remarks/>
        public ASMApplication() {
            this.Url = "http://localhost/ASM/ASMApplication.asmx";
        }
        
        /// <remarks/>
        public event GetValidSchemaDefinitionCompletedEventHandler GetValidSchemaDefinitionCompleted;
        
        /// <remarks/>
        public event ConvertGUIDListToAppSIDsCompletedEventHandler ConvertGUIDListToAppSIDsCompleted;
        
        /// <remarks/>
        public event FilterGuidsByFingerprintsCompletedEventHandler FilterGuidsByFingerprintsCompleted;
        
        /// <remarks/>
        public event LoadQueuedApplicationCompletedEventHandler LoadQueuedApplicationCompleted;
        
        /// <remarks/>
        public event RefreshUnanalysedApplicationImageCombinationsCompletedEventHandler RefreshUnanalysedApplicationImageCombinationsCompleted;
        
        /// <remarks/>
        public event LoadZipped3CompletedEventHandler LoadZipped3Completed;
        
        /// <remarks/>
        public event LoadZippedICECompletedEventHandler LoadZippedICECompleted;
        
        /// <remarks/>
        public event AttachExtraDataCompletedEventHandler AttachExtraDataCompleted;
        
        /// <remarks/>
        public event AttachExtraDataFromQueueCompletedEventHandler AttachExtraDataFromQueueCompleted;
        
        /// <remarks/>
        public event ReadCompletedEventHandler ReadCompleted;
        
        /// <remarks/>
        public event ReadApplicationStatesCompletedEventHandler ReadApplicationStatesCompleted;
        
        /// <remarks/>
        public event ReadFilteredOrderedPagedCompletedEventHandler ReadFilteredOrderedPagedCompleted;
        
        /// <remarks/>
        public event GetAllUserSelectedApplicationsCompletedEventHandler GetAllUserSelectedApplicationsCompleted;
        
        /// <remarks/>
        public event GetImportedApplicationsCountCompletedEventHandler GetImportedApplicationsCountCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler DeleteCompleted;
        
        /// <remarks/>
        public event SearchCompletedEventHandler SearchCompleted;
        
        /// <remarks/>
        public event ReadApplicationAliasesCompletedEventHandler ReadApplicationAliasesCompleted;
        
        /// <remarks/>
        public event SetApplicationAliasCompletedEventHandler SetApplicationAliasCompleted;
        
        /// <remarks/>
        public event ClearApplicationAliasCompletedEventHandler ClearApplicationAliasCompleted;
        
        /// <remarks/>
        public event SetFingerprintAliasCompletedEventHandler SetFingerprintAliasCompleted;
        
        /// <remarks/>
        public event ClearFingerprintAliasCompletedEventHandler ClearFingerprintAliasCompleted;
        
        /// <remarks/>
        public event LoadOSSnapshotZippedCompletedEventHandler LoadOSSnapshotZippedCompleted;
        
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetValidSchemaDefinition", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetValidSchemaDefinition(string token) {
            object[] results = this.Invoke("GetValidSchemaDefinition", new object[] {
                        token});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetValidSchemaDefinition(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetValidSchemaDefinition", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetValidSchemaDefinition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetValidSchemaDefinitionAsync(string token) {
            this.GetValidSchemaDefinitionAsync(token, null);
        }
        
        /// <remarks/>
        public void GetValidSchemaDefinitionAsync(string token, object userState) {
            if ((this.GetValidSchemaDefinitionOperationCompleted == null)) {
                this.GetValidSchemaDefinitionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetValidSchemaDefinitionOperationCompleted);
            }
            this.InvokeAsync("GetValidSchemaDefinition", new object[] {
                        token}, this.GetValidSchemaDefinitionOperationCompleted, userState);
        }
        
        private void OnGetValidSchemaDefinitionOperationCompleted(object arg) {
            if ((this.GetValidSchemaDefinitionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetValidSchemaDefinitionCompleted(this, new GetValidSchemaDefinitionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ConvertGUIDListToAppSIDs", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] ConvertGUIDListToAppSIDs(string token, string[] guidlist) {
            object[] results = this.Invoke("ConvertGUIDListToAppSIDs", new object[] {
                        token,
                        guidlist});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginConvertGUIDListToAppSIDs(string token, string[] guidlist, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConvertGUIDListToAppSIDs", new object[] {
                        token,
                        guidlist}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndConvertGUIDListToAppSIDs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void ConvertGUIDListToAppSIDsAsync(string token, string[] guidlist) {
            this.ConvertGUIDListToAppSIDsAsync(token, guidlist, null);
        }
        
        /// <remarks/>
        public void ConvertGUIDListToAppSIDsAsync(string token, string[] guidlist, object userState) {
            if ((this.ConvertGUIDListToAppSIDsOperationCompleted == null)) {
                this.ConvertGUIDListToAppSIDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConvertGUIDListToAppSIDsOperationCompleted);
            }
            this.InvokeAsync("ConvertGUIDListToAppSIDs", new object[] {
                        token,
                        guidlist}, this.ConvertGUIDListToAppSIDsOperationCompleted, userState);
        }
        
        private void OnConvertGUIDListToAppSIDsOperationCompleted(object arg) {
            if ((this.ConvertGUIDListToAppSIDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConvertGUIDListToAppSIDsCompleted(this, new ConvertGUIDListToAppSIDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/FilterGuidsByFingerprints", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] FilterGuidsByFingerprints(string token, string[] guidList) {
            object[] results = this.Invoke("FilterGuidsByFingerprints", new object[] {
                        token,
                        guidList});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFilterGuidsByFingerprints(string token, string[] guidList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FilterGuidsByFingerprints", new object[] {
                        token,
                        guidList}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndFilterGuidsByFingerprints(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void FilterGuidsByFingerprintsAsync(string token, string[] guidList) {
            this.FilterGuidsByFingerprintsAsync(token, guidList, null);
        }
        
        /// <remarks/>
        public void FilterGuidsByFingerprintsAsync(string token, string[] guidList, object userState) {
            if ((this.FilterGuidsByFingerprintsOperationCompleted == null)) {
                this.FilterGuidsByFingerprintsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFilterGuidsByFingerprintsOperationCompleted);
            }
            this.InvokeAsync("FilterGuidsByFingerprints", new object[] {
                        token,
                        guidList}, this.FilterGuidsByFingerprintsOperationCompleted, userState);
        }
        
        private void OnFilterGuidsByFingerprintsOperationCompleted(object arg) {
            if ((this.FilterGuidsByFingerprintsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FilterGuidsByFingerprintsCompleted(this, new FilterGuidsByFingerprintsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadQueuedApplication", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int LoadQueuedApplication(string token, int queue_item_id) {
            object[] results = this.Invoke("LoadQueuedApplication", new object[] {
                        token,
                        queue_item_id});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadQueuedApplication(string token, int queue_item_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadQueuedApplication", new object[] {
                        token,
                        queue_item_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndLoadQueuedApplication(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void LoadQueuedApplicationAsync(string token, int queue_item_id) {
            this.LoadQueuedApplicationAsync(token, queue_item_id, null);
        }
        
        /// <remarks/>
        public void LoadQueuedApplicationAsync(string token, int queue_item_id, object userState) {
            if ((this.LoadQueuedApplicationOperationCompleted == null)) {
                this.LoadQueuedApplicationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadQueuedApplicationOperationCompleted);
            }
            this.InvokeAsync("LoadQueuedApplication", new object[] {
                        token,
                        queue_item_id}, this.LoadQueuedApplicationOperationCompleted, userState);
        }
        
        private void OnLoadQueuedApplicationOperationCompleted(object arg) {
            if ((this.LoadQueuedApplicationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadQueuedApplicationCompleted(this, new LoadQueuedApplicationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RefreshUnanalysedApplicationImageCombinations", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RefreshUnanalysedApplicationImageCombinations(string token) {
            this.Invoke("RefreshUnanalysedApplicationImageCombinations", new object[] {
                        token});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRefreshUnanalysedApplicationImageCombinations(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RefreshUnanalysedApplicationImageCombinations", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndRefreshUnanalysedApplicationImageCombinations(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void RefreshUnanalysedApplicationImageCombinationsAsync(string token) {
            this.RefreshUnanalysedApplicationImageCombinationsAsync(token, null);
        }
        
        /// <remarks/>
        public void RefreshUnanalysedApplicationImageCombinationsAsync(string token, object userState) {
            if ((this.RefreshUnanalysedApplicationImageCombinationsOperationCompleted == null)) {
                this.RefreshUnanalysedApplicationImageCombinationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRefreshUnanalysedApplicationImageCombinationsOperationCompleted);
            }
            this.InvokeAsync("RefreshUnanalysedApplicationImageCombinations", new object[] {
                        token}, this.RefreshUnanalysedApplicationImageCombinationsOperationCompleted, userState);
        }
        
        private void OnRefreshUnanalysedApplicationImageCombinationsOperationCompleted(object arg) {
            if ((this.RefreshUnanalysedApplicationImageCombinationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RefreshUnanalysedApplicationImageCombinationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadZipped3", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int LoadZipped3(string token, string src_file, string original_src_file, bool src_is_signed, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_known_msi_tables, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_unknown_msi_tables, bool replace_existing, string import_errors, bool src_was_cached_msi, bool src_from_vm, bool loaded_msi_was_input_file, bool isWebApplication, string guid_identifier, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<long> installation_id, AttributeValue[] attributes) {
            object[] results = this.Invoke("LoadZipped3", new object[] {
                        token,
                        src_file,
                        original_src_file,
                        src_is_signed,
                        gzipped_known_msi_tables,
                        gzipped_unknown_msi_tables,
                        replace_existing,
                        import_errors,
                        src_was_cached_msi,
                        src_from_vm,
                        loaded_msi_was_input_file,
                        isWebApplication,
                        guid_identifier,
                        installation_id,
                        attributes});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadZipped3(string token, string src_file, string original_src_file, bool src_is_signed, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_known_msi_tables, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_unknown_msi_tables, bool replace_existing, string import_errors, bool src_was_cached_msi, bool src_from_vm, bool loaded_msi_was_input_file, bool isWebApplication, string guid_identifier, System.Nullable<long> installation_id, AttributeValue[] attributes, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadZipped3", new object[] {
                        token,
                        src_file,
                        original_src_file,
                        src_is_signed,
                        gzipped_known_msi_tables,
                        gzipped_unknown_msi_tables,
                        replace_existing,
                        import_errors,
                        src_was_cached_msi,
                        src_from_vm,
                        loaded_msi_was_input_file,
                        isWebApplication,
                        guid_identifier,
                        installation_id,
                        attributes}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndLoadZipped3(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void LoadZipped3Async(string token, string src_file, string original_src_file, bool src_is_signed, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_known_msi_tables, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_unknown_msi_tables, bool replace_existing, string import_errors, bool src_was_cached_msi, bool src_from_vm, bool loaded_msi_was_input_file, bool isWebApplication, string guid_identifier, System.Nullable<long> installation_id, AttributeValue[] attributes) {
            this.LoadZipped3Async(token, src_file, original_src_file, src_is_signed, gzipped_known_msi_tables, gzipped_unknown_msi_tables, replace_existing, import_errors, src_was_cached_msi, src_from_vm, loaded_msi_was_input_file, isWebApplication, guid_identifier, installation_id, attributes, null);
        }
        
        /// <remarks/>
        public void LoadZipped3Async(string token, string src_file, string original_src_file, bool src_is_signed, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_known_msi_tables, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_unknown_msi_tables, bool replace_existing, string import_errors, bool src_was_cached_msi, bool src_from_vm, bool loaded_msi_was_input_file, bool isWebApplication, string guid_identifier, System.Nullable<long> installation_id, AttributeValue[] attributes, object userState) {
            if ((this.LoadZipped3OperationCompleted == null)) {
                this.LoadZipped3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadZipped3OperationCompleted);
            }
            this.InvokeAsync("LoadZipped3", new object[] {
                        token,
                        src_file,
                        original_src_file,
                        src_is_signed,
                        gzipped_known_msi_tables,
                        gzipped_unknown_msi_tables,
                        replace_existing,
                        import_errors,
                        src_was_cached_msi,
                        src_from_vm,
                        loaded_msi_was_input_file,
                        isWebApplication,
                        guid_identifier,
                        installation_id,
                        attributes}, this.LoadZipped3OperationCompleted, userState);
        }
        
        private void OnLoadZipped3OperationCompleted(object arg) {
            if ((this.LoadZipped3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadZipped3Completed(this, new LoadZipped3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadZippedICE", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask LoadZippedICE(string token, int app_id, string profile_name, string profile_desc, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("LoadZippedICE", new object[] {
                        token,
                        app_id,
                        profile_name,
                        profile_desc,
                        data});
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadZippedICE(string token, int app_id, string profile_name, string profile_desc, byte[] data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadZippedICE", new object[] {
                        token,
                        app_id,
                        profile_name,
                        profile_desc,
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask EndLoadZippedICE(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public void LoadZippedICEAsync(string token, int app_id, string profile_name, string profile_desc, byte[] data) {
            this.LoadZippedICEAsync(token, app_id, profile_name, profile_desc, data, null);
        }
        
        /// <remarks/>
        public void LoadZippedICEAsync(string token, int app_id, string profile_name, string profile_desc, byte[] data, object userState) {
            if ((this.LoadZippedICEOperationCompleted == null)) {
                this.LoadZippedICEOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadZippedICEOperationCompleted);
            }
            this.InvokeAsync("LoadZippedICE", new object[] {
                        token,
                        app_id,
                        profile_name,
                        profile_desc,
                        data}, this.LoadZippedICEOperationCompleted, userState);
        }
        
        private void OnLoadZippedICEOperationCompleted(object arg) {
            if ((this.LoadZippedICECompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadZippedICECompleted(this, new LoadZippedICECompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AttachExtraData", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AttachExtraData(string token, string guid_identifier, string identifier, string context, string src_path, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gzipped_data) {
            object[] results = this.Invoke("AttachExtraData", new object[] {
                        token,
                        guid_identifier,
                        identifier,
                        context,
                        src_path,
                        gzipped_data});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttachExtraData(string token, string guid_identifier, string identifier, string context, string src_path, byte[] gzipped_data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AttachExtraData", new object[] {
                        token,
                        guid_identifier,
                        identifier,
                        context,
                        src_path,
                        gzipped_data}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndAttachExtraData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AttachExtraDataAsync(string token, string guid_identifier, string identifier, string context, string src_path, byte[] gzipped_data) {
            this.AttachExtraDataAsync(token, guid_identifier, identifier, context, src_path, gzipped_data, null);
        }
        
        /// <remarks/>
        public void AttachExtraDataAsync(string token, string guid_identifier, string identifier, string context, string src_path, byte[] gzipped_data, object userState) {
            if ((this.AttachExtraDataOperationCompleted == null)) {
                this.AttachExtraDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttachExtraDataOperationCompleted);
            }
            this.InvokeAsync("AttachExtraData", new object[] {
                        token,
                        guid_identifier,
                        identifier,
                        context,
                        src_path,
                        gzipped_data}, this.AttachExtraDataOperationCompleted, userState);
        }
        
        private void OnAttachExtraDataOperationCompleted(object arg) {
            if ((this.AttachExtraDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttachExtraDataCompleted(this, new AttachExtraDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AttachExtraDataFromQueue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AttachExtraDataFromQueue(string token, int queue_item_id) {
            object[] results = this.Invoke("AttachExtraDataFromQueue", new object[] {
                        token,
                        queue_item_id});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAttachExtraDataFromQueue(string token, int queue_item_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AttachExtraDataFromQueue", new object[] {
                        token,
                        queue_item_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndAttachExtraDataFromQueue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AttachExtraDataFromQueueAsync(string token, int queue_item_id) {
            this.AttachExtraDataFromQueueAsync(token, queue_item_id, null);
        }
        
        /// <remarks/>
        public void AttachExtraDataFromQueueAsync(string token, int queue_item_id, object userState) {
            if ((this.AttachExtraDataFromQueueOperationCompleted == null)) {
                this.AttachExtraDataFromQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttachExtraDataFromQueueOperationCompleted);
            }
            this.InvokeAsync("AttachExtraDataFromQueue", new object[] {
                        token,
                        queue_item_id}, this.AttachExtraDataFromQueueOperationCompleted, userState);
        }
        
        private void OnAttachExtraDataFromQueueOperationCompleted(object arg) {
            if ((this.AttachExtraDataFromQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AttachExtraDataFromQueueCompleted(this, new AttachExtraDataFromQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadApplicationStates", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationRuleModuleState[] ReadApplicationStates(string token, int[] applicationIds, int[] moduleIds) {
            object[] results = this.Invoke("ReadApplicationStates", new object[] {
                        token,
                        applicationIds,
                        moduleIds});
            return ((ApplicationRuleModuleState[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadApplicationStates(string token, int[] applicationIds, int[] moduleIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplicationStates", new object[] {
                        token,
                        applicationIds,
                        moduleIds}, callback, asyncState);
        }
        
        /// <remarks/>
        public ApplicationRuleModuleState[] EndReadApplicationStates(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationRuleModuleState[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadApplicationStatesAsync(string token, int[] applicationIds, int[] moduleIds) {
            this.ReadApplicationStatesAsync(token, applicationIds, moduleIds, null);
        }
        
        /// <remarks/>
        public void ReadApplicationStatesAsync(string token, int[] applicationIds, int[] moduleIds, object userState) {
            if ((this.ReadApplicationStatesOperationCompleted == null)) {
                this.ReadApplicationStatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationStatesOperationCompleted);
            }
            this.InvokeAsync("ReadApplicationStates", new object[] {
                        token,
                        applicationIds,
                        moduleIds}, this.ReadApplicationStatesOperationCompleted, userState);
        }
        
        private void OnReadApplicationStatesOperationCompleted(object arg) {
            if ((this.ReadApplicationStatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationStatesCompleted(this, new ReadApplicationStatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadFilteredOrderedPaged", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Application[] ReadFilteredOrderedPaged(string token, ApplicationFilterBy filterBy, object filter_value, ApplicationFilterBy orderBy, int count, int offset) {
            object[] results = this.Invoke("ReadFilteredOrderedPaged", new object[] {
                        token,
                        filterBy,
                        filter_value,
                        orderBy,
                        count,
                        offset});
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadFilteredOrderedPaged(string token, ApplicationFilterBy filterBy, object filter_value, ApplicationFilterBy orderBy, int count, int offset, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadFilteredOrderedPaged", new object[] {
                        token,
                        filterBy,
                        filter_value,
                        orderBy,
                        count,
                        offset}, callback, asyncState);
        }
        
        /// <remarks/>
        public Application[] EndReadFilteredOrderedPaged(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadFilteredOrderedPagedAsync(string token, ApplicationFilterBy filterBy, object filter_value, ApplicationFilterBy orderBy, int count, int offset) {
            this.ReadFilteredOrderedPagedAsync(token, filterBy, filter_value, orderBy, count, offset, null);
        }
        
        /// <remarks/>
        public void ReadFilteredOrderedPagedAsync(string token, ApplicationFilterBy filterBy, object filter_value, ApplicationFilterBy orderBy, int count, int offset, object userState) {
            if ((this.ReadFilteredOrderedPagedOperationCompleted == null)) {
                this.ReadFilteredOrderedPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadFilteredOrderedPagedOperationCompleted);
            }
            this.InvokeAsync("ReadFilteredOrderedPaged", new object[] {
                        token,
                        filterBy,
                        filter_value,
                        orderBy,
                        count,
                        offset}, this.ReadFilteredOrderedPagedOperationCompleted, userState);
        }
        
        private void OnReadFilteredOrderedPagedOperationCompleted(object arg) {
            if ((this.ReadFilteredOrderedPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadFilteredOrderedPagedCompleted(this, new ReadFilteredOrderedPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAllUserSelectedApplications", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Application[] GetAllUserSelectedApplications(string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> selectionId) {
            object[] results = this.Invoke("GetAllUserSelectedApplications", new object[] {
                        token,
                        selectionId});
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllUserSelectedApplications(string token, System.Nullable<int> selectionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllUserSelectedApplications", new object[] {
                        token,
                        selectionId}, callback, asyncState);
        }
        
        /// <remarks/>
        public Application[] EndGetAllUserSelectedApplications(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllUserSelectedApplicationsAsync(string token, System.Nullable<int> selectionId) {
            this.GetAllUserSelectedApplicationsAsync(token, selectionId, null);
        }
        
        /// <remarks/>
        public void GetAllUserSelectedApplicationsAsync(string token, System.Nullable<int> selectionId, object userState) {
            if ((this.GetAllUserSelectedApplicationsOperationCompleted == null)) {
                this.GetAllUserSelectedApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllUserSelectedApplicationsOperationCompleted);
            }
            this.InvokeAsync("GetAllUserSelectedApplications", new object[] {
                        token,
                        selectionId}, this.GetAllUserSelectedApplicationsOperationCompleted, userState);
        }
        
        private void OnGetAllUserSelectedApplicationsOperationCompleted(object arg) {
            if ((this.GetAllUserSelectedApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllUserSelectedApplicationsCompleted(this, new GetAllUserSelectedApplicationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetImportedApplicationsCount", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetImportedApplicationsCount(string token) {
            object[] results = this.Invoke("GetImportedApplicationsCount", new object[] {
                        token});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetImportedApplicationsCount(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetImportedApplicationsCount", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetImportedApplicationsCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetImportedApplicationsCountAsync(string token) {
            this.GetImportedApplicationsCountAsync(token, null);
        }
        
        /// <remarks/>
        public void GetImportedApplicationsCountAsync(string token, object userState) {
            if ((this.GetImportedApplicationsCountOperationCompleted == null)) {
                this.GetImportedApplicationsCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetImportedApplicationsCountOperationCompleted);
            }
            this.InvokeAsync("GetImportedApplicationsCount", new object[] {
                        token}, this.GetImportedApplicationsCountOperationCompleted, userState);
        }
        
        private void OnGetImportedApplicationsCountOperationCompleted(object arg) {
            if ((this.GetImportedApplicationsCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetImportedApplicationsCountCompleted(this, new GetImportedApplicationsCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Search", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfApplication")]
        public Application[][] Search(string token, Application[] application_details) {
            object[] results = this.Invoke("Search", new object[] {
                        token,
                        application_details});
            return ((Application[][])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSearch(string token, Application[] application_details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Search", new object[] {
                        token,
                        application_details}, callback, asyncState);
        }
        
        /// <remarks/>
        public Application[][] EndSearch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Application[][])(results[0]));
        }
        
        /// <remarks/>
        public void SearchAsync(string token, Application[] application_details) {
            this.SearchAsync(token, application_details, null);
        }
        
        /// <remarks/>
        public void SearchAsync(string token, Application[] application_details, object userState) {
            if ((this.SearchOperationCompleted == null)) {
                this.SearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchOperationCompleted);
            }
            this.InvokeAsync("Search", new object[] {
                        token,
                        application_details}, this.SearchOperationCompleted, userState);
        }
        
        private void OnSearchOperationCompleted(object arg) {
            if ((this.SearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SearchCompleted(this, new SearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadApplicationAliases", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Application[] ReadApplicationAliases(string token, int[] sticky_ids, ref string hash, out bool is_up_to_date) {
            object[] results = this.Invoke("ReadApplicationAliases", new object[] {
                        token,
                        sticky_ids,
                        hash});
            hash = ((string)(results[1]));
            is_up_to_date = ((bool)(results[2]));
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadApplicationAliases(string token, int[] sticky_ids, string hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplicationAliases", new object[] {
                        token,
                        sticky_ids,
                        hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public Application[] EndReadApplicationAliases(System.IAsyncResult asyncResult, out string hash, out bool is_up_to_date) {
            object[] results = this.EndInvoke(asyncResult);
            hash = ((string)(results[1]));
            is_up_to_date = ((bool)(results[2]));
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadApplicationAliasesAsync(string token, int[] sticky_ids, string hash) {
            this.ReadApplicationAliasesAsync(token, sticky_ids, hash, null);
        }
        
        /// <remarks/>
        public void ReadApplicationAliasesAsync(string token, int[] sticky_ids, string hash, object userState) {
            if ((this.ReadApplicationAliasesOperationCompleted == null)) {
                this.ReadApplicationAliasesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationAliasesOperationCompleted);
            }
            this.InvokeAsync("ReadApplicationAliases", new object[] {
                        token,
                        sticky_ids,
                        hash}, this.ReadApplicationAliasesOperationCompleted, userState);
        }
        
        private void OnReadApplicationAliasesOperationCompleted(object arg) {
            if ((this.ReadApplicationAliasesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationAliasesCompleted(this, new ReadApplicationAliasesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetApplicationAlias", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetApplicationAlias(string token, int app_sid, string product_name, string manufacturer, string version_string) {
            this.Invoke("SetApplicationAlias", new object[] {
                        token,
                        app_sid,
                        product_name,
                        manufacturer,
                        version_string});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetApplicationAlias(string token, int app_sid, string product_name, string manufacturer, string version_string, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetApplicationAlias", new object[] {
                        token,
                        app_sid,
                        product_name,
                        manufacturer,
                        version_string}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetApplicationAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetApplicationAliasAsync(string token, int app_sid, string product_name, string manufacturer, string version_string) {
            this.SetApplicationAliasAsync(token, app_sid, product_name, manufacturer, version_string, null);
        }
        
        /// <remarks/>
        public void SetApplicationAliasAsync(string token, int app_sid, string product_name, string manufacturer, string version_string, object userState) {
            if ((this.SetApplicationAliasOperationCompleted == null)) {
                this.SetApplicationAliasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetApplicationAliasOperationCompleted);
            }
            this.InvokeAsync("SetApplicationAlias", new object[] {
                        token,
                        app_sid,
                        product_name,
                        manufacturer,
                        version_string}, this.SetApplicationAliasOperationCompleted, userState);
        }
        
        private void OnSetApplicationAliasOperationCompleted(object arg) {
            if ((this.SetApplicationAliasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetApplicationAliasCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ClearApplicationAlias", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearApplicationAlias(string token, int app_sid) {
            this.Invoke("ClearApplicationAlias", new object[] {
                        token,
                        app_sid});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginClearApplicationAlias(string token, int app_sid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ClearApplicationAlias", new object[] {
                        token,
                        app_sid}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndClearApplicationAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ClearApplicationAliasAsync(string token, int app_sid) {
            this.ClearApplicationAliasAsync(token, app_sid, null);
        }
        
        /// <remarks/>
        public void ClearApplicationAliasAsync(string token, int app_sid, object userState) {
            if ((this.ClearApplicationAliasOperationCompleted == null)) {
                this.ClearApplicationAliasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnClearApplicationAliasOperationCompleted);
            }
            this.InvokeAsync("ClearApplicationAlias", new object[] {
                        token,
                        app_sid}, this.ClearApplicationAliasOperationCompleted, userState);
        }
        
        private void OnClearApplicationAliasOperationCompleted(object arg) {
            if ((this.ClearApplicationAliasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ClearApplicationAliasCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetFingerprintAlias", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetFingerprintAlias(string token, int fp_id, string product_name, string manufacturer, string version_string) {
            this.Invoke("SetFingerprintAlias", new object[] {
                        token,
                        fp_id,
                        product_name,
                        manufacturer,
                        version_string});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetFingerprintAlias(string token, int fp_id, string product_name, string manufacturer, string version_string, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetFingerprintAlias", new object[] {
                        token,
                        fp_id,
                        product_name,
                        manufacturer,
                        version_string}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetFingerprintAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetFingerprintAliasAsync(string token, int fp_id, string product_name, string manufacturer, string version_string) {
            this.SetFingerprintAliasAsync(token, fp_id, product_name, manufacturer, version_string, null);
        }
        
        /// <remarks/>
        public void SetFingerprintAliasAsync(string token, int fp_id, string product_name, string manufacturer, string version_string, object userState) {
            if ((this.SetFingerprintAliasOperationCompleted == null)) {
                this.SetFingerprintAliasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetFingerprintAliasOperationCompleted);
            }
            this.InvokeAsync("SetFingerprintAlias", new object[] {
                        token,
                        fp_id,
                        product_name,
                        manufacturer,
                        version_string}, this.SetFingerprintAliasOperationCompleted, userState);
        }
        
        private void OnSetFingerprintAliasOperationCompleted(object arg) {
            if ((this.SetFingerprintAliasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetFingerprintAliasCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ClearFingerprintAlias", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearFingerprintAlias(string token, int fp_id) {
            this.Invoke("ClearFingerprintAlias", new object[] {
                        token,
                        fp_id});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginClearFingerprintAlias(string token, int fp_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ClearFingerprintAlias", new object[] {
                        token,
                        fp_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndClearFingerprintAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ClearFingerprintAliasAsync(string token, int fp_id) {
            this.ClearFingerprintAliasAsync(token, fp_id, null);
        }
        
        /// <remarks/>
        public void ClearFingerprintAliasAsync(string token, int fp_id, object userState) {
            if ((this.ClearFingerprintAliasOperationCompleted == null)) {
                this.ClearFingerprintAliasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnClearFingerprintAliasOperationCompleted);
            }
            this.InvokeAsync("ClearFingerprintAlias", new object[] {
                        token,
                        fp_id}, this.ClearFingerprintAliasOperationCompleted, userState);
        }
        
        private void OnClearFingerprintAliasOperationCompleted(object arg) {
            if ((this.ClearFingerprintAliasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ClearFingerprintAliasCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadOSSnapshotZipped", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask LoadOSSnapshotZipped(string token, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription) {
            object[] results = this.Invoke("LoadOSSnapshotZipped", new object[] {
                        token,
                        gzipped_os_snap_xml,
                        overwriteexisting,
                        existingosid,
                        imagename,
                        imagedescription});
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadOSSnapshotZipped(string token, byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadOSSnapshotZipped", new object[] {
                        token,
                        gzipped_os_snap_xml,
                        overwriteexisting,
                        existingosid,
                        imagename,
                        imagedescription}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask EndLoadOSSnapshotZipped(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask)(results[0]));
        }
        
        /// <remarks/>
        public void LoadOSSnapshotZippedAsync(string token, byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription) {
            this.LoadOSSnapshotZippedAsync(token, gzipped_os_snap_xml, overwriteexisting, existingosid, imagename, imagedescription, null);
        }
        
        /// <remarks/>
        public void LoadOSSnapshotZippedAsync(string token, byte[] gzipped_os_snap_xml, bool overwriteexisting, int existingosid, string imagename, string imagedescription, object userState) {
            if ((this.LoadOSSnapshotZippedOperationCompleted == null)) {
                this.LoadOSSnapshotZippedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadOSSnapshotZippedOperationCompleted);
            }
            this.InvokeAsync("LoadOSSnapshotZipped", new object[] {
                        token,
                        gzipped_os_snap_xml,
                        overwriteexisting,
                        existingosid,
                        imagename,
                        imagedescription}, this.LoadOSSnapshotZippedOperationCompleted, userState);
        }
        
        private void OnLoadOSSnapshotZippedOperationCompleted(object arg) {
            if ((this.LoadOSSnapshotZippedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadOSSnapshotZippedCompleted(this, new LoadOSSnapshotZippedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetSelection", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetSelectionByName", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSelection", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSelectionByName", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSelection", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSelectionByName", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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

        /// <remarks/>
        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            webRequest.KeepAlive = Settings.KEEPALIVE;
            webRequest.ProtocolVersion = Settings.PROTOCOLVERSION;
            return webRequest;
        }
    }
}
