namespace BriveTor.ASM.Common.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMReportExtractorSoap", Namespace="http://assessment.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ForwardPathReportCell))]
    public class ASMReportExtractor : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback TestForwardPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegenerateReportingRepositoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegenerateReportingRepositoryByModulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RefreshReportingRepositoryDueToApplicationChangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerifyForwardPathLogicOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateSampleForwardPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetForwardPathResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateForwardPathLogicDefinitionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetForwardPathObjectPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveForwardPathItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSingleForwardPathItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSingleForwardPathItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetForwardPathScriptPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActiveForwardPathScriptOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetActiveScriptOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReportExpandedDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadCsvOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadPdfOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadActionDetailDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadApplicationDetailDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadSiteMapDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadEstateDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadPivotDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveForwardPathApplicationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadOverviewDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadRepositoryDefaultOverviewOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadActionModuleSummaryDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadActionDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateQueuedReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddGenerateReportTaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateReportsForTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModuleRAGforAppsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModuleRAGforAppsFromReportingRepositoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationRagsPerModuleFromRepositoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllRAGforAppsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActionEffortDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationAnalyseResultsOperationCompleted;
        
        private System.Threading.SendOrPostCallback TotalRagsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActionForAppsOperationCompleted;
        
        public ASMReportExtractor() {
            this.Url = "http://localhost/ASM/ASMReportExtractor.asmx";
        }
        
        public event TestForwardPathCompletedEventHandler TestForwardPathCompleted;
        
        public event RegenerateReportingRepositoryCompletedEventHandler RegenerateReportingRepositoryCompleted;
        
        public event RegenerateReportingRepositoryByModulesCompletedEventHandler RegenerateReportingRepositoryByModulesCompleted;
        
        public event RefreshReportingRepositoryDueToApplicationChangeCompletedEventHandler RefreshReportingRepositoryDueToApplicationChangeCompleted;
        
        public event VerifyForwardPathLogicCompletedEventHandler VerifyForwardPathLogicCompleted;
        
        public event GenerateSampleForwardPathCompletedEventHandler GenerateSampleForwardPathCompleted;
        
        public event GetForwardPathResultCompletedEventHandler GetForwardPathResultCompleted;
        
        public event CreateForwardPathLogicDefinitionCompletedEventHandler CreateForwardPathLogicDefinitionCompleted;
        
        public event GetForwardPathObjectPropertiesCompletedEventHandler GetForwardPathObjectPropertiesCompleted;
        
        public event RetrieveForwardPathItemsCompletedEventHandler RetrieveForwardPathItemsCompleted;
        
        public event UpdateSingleForwardPathItemCompletedEventHandler UpdateSingleForwardPathItemCompleted;
        
        public event DeleteSingleForwardPathItemCompletedEventHandler DeleteSingleForwardPathItemCompleted;
        
        public event GetForwardPathScriptPropertiesCompletedEventHandler GetForwardPathScriptPropertiesCompleted;
        
        public event GetActiveForwardPathScriptCompletedEventHandler GetActiveForwardPathScriptCompleted;
        
        public event SetActiveScriptCompletedEventHandler SetActiveScriptCompleted;
        
        public event ReadCompletedEventHandler10 ReadCompleted;
        
        public event GetReportExpandedDetailsCompletedEventHandler GetReportExpandedDetailsCompleted;
        
        public event ReadCsvCompletedEventHandler ReadCsvCompleted;
        
        public event ReadPdfCompletedEventHandler ReadPdfCompleted;
        
        public event ReadDataSetCompletedEventHandler ReadDataSetCompleted;
        
        public event ReadActionDetailDataSetCompletedEventHandler ReadActionDetailDataSetCompleted;
        
        public event ReadApplicationDetailDataSetCompletedEventHandler ReadApplicationDetailDataSetCompleted;
        
        public event ReadSiteMapDataSetCompletedEventHandler ReadSiteMapDataSetCompleted;
        
        public event ReadEstateDataSetCompletedEventHandler ReadEstateDataSetCompleted;
        
        public event ReadPivotDataSetCompletedEventHandler ReadPivotDataSetCompleted;
        
        public event RetrieveForwardPathApplicationsCompletedEventHandler RetrieveForwardPathApplicationsCompleted;
        
        public event ReadOverviewDataSetCompletedEventHandler ReadOverviewDataSetCompleted;
        
        public event ReadRepositoryDefaultOverviewCompletedEventHandler ReadRepositoryDefaultOverviewCompleted;
        
        public event ReadActionModuleSummaryDataSetCompletedEventHandler ReadActionModuleSummaryDataSetCompleted;
        
        public event ReadActionDataSetCompletedEventHandler ReadActionDataSetCompleted;
        
        public event GenerateQueuedReportCompletedEventHandler GenerateQueuedReportCompleted;
        
        public event GenerateReportCompletedEventHandler GenerateReportCompleted;
        
        public event AddGenerateReportTaskCompletedEventHandler AddGenerateReportTaskCompleted;
        
        public event GenerateReportsForTasksCompletedEventHandler GenerateReportsForTasksCompleted;
        
        public event GetModuleRAGforAppsCompletedEventHandler GetModuleRAGforAppsCompleted;
        
        public event GetModuleRAGforAppsFromReportingRepositoryCompletedEventHandler GetModuleRAGforAppsFromReportingRepositoryCompleted;
        
        public event GetApplicationRagsPerModuleFromRepositoryCompletedEventHandler GetApplicationRagsPerModuleFromRepositoryCompleted;
        
        public event GetAllRAGforAppsCompletedEventHandler GetAllRAGforAppsCompleted;
        
        public event GetActionEffortDataCompletedEventHandler GetActionEffortDataCompleted;
        
        public event GetApplicationAnalyseResultsCompletedEventHandler GetApplicationAnalyseResultsCompleted;
        
        public event TotalRagsCompletedEventHandler TotalRagsCompleted;
        
        public event GetActionForAppsCompletedEventHandler GetActionForAppsCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/TestForwardPath", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathReportOutput TestForwardPath(string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> selectionId) {
            object[] results = this.Invoke("TestForwardPath", new object[] {
                        token,
                        selectionId});
            return ((ForwardPathReportOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginTestForwardPath(string token, System.Nullable<int> selectionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TestForwardPath", new object[] {
                        token,
                        selectionId}, callback, asyncState);
        }
        
        public ForwardPathReportOutput EndTestForwardPath(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathReportOutput)(results[0]));
        }
        
        public void TestForwardPathAsync(string token, System.Nullable<int> selectionId) {
            this.TestForwardPathAsync(token, selectionId, null);
        }
        
        public void TestForwardPathAsync(string token, System.Nullable<int> selectionId, object userState) {
            if ((this.TestForwardPathOperationCompleted == null)) {
                this.TestForwardPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestForwardPathOperationCompleted);
            }
            this.InvokeAsync("TestForwardPath", new object[] {
                        token,
                        selectionId}, this.TestForwardPathOperationCompleted, userState);
        }
        
        private void OnTestForwardPathOperationCompleted(object arg) {
            if ((this.TestForwardPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestForwardPathCompleted(this, new TestForwardPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/RegenerateReportingRepository", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RegenerateReportingRepository(string token) {
            object[] results = this.Invoke("RegenerateReportingRepository", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRegenerateReportingRepository(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegenerateReportingRepository", new object[] {
                        token}, callback, asyncState);
        }
        
        public string EndRegenerateReportingRepository(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void RegenerateReportingRepositoryAsync(string token) {
            this.RegenerateReportingRepositoryAsync(token, null);
        }
        
        public void RegenerateReportingRepositoryAsync(string token, object userState) {
            if ((this.RegenerateReportingRepositoryOperationCompleted == null)) {
                this.RegenerateReportingRepositoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateReportingRepositoryOperationCompleted);
            }
            this.InvokeAsync("RegenerateReportingRepository", new object[] {
                        token}, this.RegenerateReportingRepositoryOperationCompleted, userState);
        }
        
        private void OnRegenerateReportingRepositoryOperationCompleted(object arg) {
            if ((this.RegenerateReportingRepositoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegenerateReportingRepositoryCompleted(this, new RegenerateReportingRepositoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/RegenerateReportingRepositoryByModules", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RegenerateReportingRepositoryByModules(string token, int[] moduleIds) {
            object[] results = this.Invoke("RegenerateReportingRepositoryByModules", new object[] {
                        token,
                        moduleIds});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRegenerateReportingRepositoryByModules(string token, int[] moduleIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegenerateReportingRepositoryByModules", new object[] {
                        token,
                        moduleIds}, callback, asyncState);
        }
        
        public string EndRegenerateReportingRepositoryByModules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void RegenerateReportingRepositoryByModulesAsync(string token, int[] moduleIds) {
            this.RegenerateReportingRepositoryByModulesAsync(token, moduleIds, null);
        }
        
        public void RegenerateReportingRepositoryByModulesAsync(string token, int[] moduleIds, object userState) {
            if ((this.RegenerateReportingRepositoryByModulesOperationCompleted == null)) {
                this.RegenerateReportingRepositoryByModulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateReportingRepositoryByModulesOperationCompleted);
            }
            this.InvokeAsync("RegenerateReportingRepositoryByModules", new object[] {
                        token,
                        moduleIds}, this.RegenerateReportingRepositoryByModulesOperationCompleted, userState);
        }
        
        private void OnRegenerateReportingRepositoryByModulesOperationCompleted(object arg) {
            if ((this.RegenerateReportingRepositoryByModulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegenerateReportingRepositoryByModulesCompleted(this, new RegenerateReportingRepositoryByModulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/RefreshReportingRepositoryDueToApplicationChange", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RefreshReportingRepositoryDueToApplicationChange(string token, int[] app_sids) {
            this.Invoke("RefreshReportingRepositoryDueToApplicationChange", new object[] {
                        token,
                        app_sids});
        }
        
        public System.IAsyncResult BeginRefreshReportingRepositoryDueToApplicationChange(string token, int[] app_sids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RefreshReportingRepositoryDueToApplicationChange", new object[] {
                        token,
                        app_sids}, callback, asyncState);
        }
        
        public void EndRefreshReportingRepositoryDueToApplicationChange(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void RefreshReportingRepositoryDueToApplicationChangeAsync(string token, int[] app_sids) {
            this.RefreshReportingRepositoryDueToApplicationChangeAsync(token, app_sids, null);
        }
        
        public void RefreshReportingRepositoryDueToApplicationChangeAsync(string token, int[] app_sids, object userState) {
            if ((this.RefreshReportingRepositoryDueToApplicationChangeOperationCompleted == null)) {
                this.RefreshReportingRepositoryDueToApplicationChangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRefreshReportingRepositoryDueToApplicationChangeOperationCompleted);
            }
            this.InvokeAsync("RefreshReportingRepositoryDueToApplicationChange", new object[] {
                        token,
                        app_sids}, this.RefreshReportingRepositoryDueToApplicationChangeOperationCompleted, userState);
        }
        
        private void OnRefreshReportingRepositoryDueToApplicationChangeOperationCompleted(object arg) {
            if ((this.RefreshReportingRepositoryDueToApplicationChangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RefreshReportingRepositoryDueToApplicationChangeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/VerifyForwardPathLogic", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathCompileResult VerifyForwardPathLogic(string token, ForwardPathItem fwitem) {
            object[] results = this.Invoke("VerifyForwardPathLogic", new object[] {
                        token,
                        fwitem});
            return ((ForwardPathCompileResult)(results[0]));
        }
        
        public System.IAsyncResult BeginVerifyForwardPathLogic(string token, ForwardPathItem fwitem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VerifyForwardPathLogic", new object[] {
                        token,
                        fwitem}, callback, asyncState);
        }
        
        public ForwardPathCompileResult EndVerifyForwardPathLogic(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathCompileResult)(results[0]));
        }
        
        public void VerifyForwardPathLogicAsync(string token, ForwardPathItem fwitem) {
            this.VerifyForwardPathLogicAsync(token, fwitem, null);
        }
        
        public void VerifyForwardPathLogicAsync(string token, ForwardPathItem fwitem, object userState) {
            if ((this.VerifyForwardPathLogicOperationCompleted == null)) {
                this.VerifyForwardPathLogicOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerifyForwardPathLogicOperationCompleted);
            }
            this.InvokeAsync("VerifyForwardPathLogic", new object[] {
                        token,
                        fwitem}, this.VerifyForwardPathLogicOperationCompleted, userState);
        }
        
        private void OnVerifyForwardPathLogicOperationCompleted(object arg) {
            if ((this.VerifyForwardPathLogicCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerifyForwardPathLogicCompleted(this, new VerifyForwardPathLogicCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GenerateSampleForwardPath", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathSampleApplication[] GenerateSampleForwardPath(string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> selectionId) {
            object[] results = this.Invoke("GenerateSampleForwardPath", new object[] {
                        token,
                        selectionId});
            return ((ForwardPathSampleApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateSampleForwardPath(string token, System.Nullable<int> selectionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateSampleForwardPath", new object[] {
                        token,
                        selectionId}, callback, asyncState);
        }
        
        public ForwardPathSampleApplication[] EndGenerateSampleForwardPath(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathSampleApplication[])(results[0]));
        }
        
        public void GenerateSampleForwardPathAsync(string token, System.Nullable<int> selectionId) {
            this.GenerateSampleForwardPathAsync(token, selectionId, null);
        }
        
        public void GenerateSampleForwardPathAsync(string token, System.Nullable<int> selectionId, object userState) {
            if ((this.GenerateSampleForwardPathOperationCompleted == null)) {
                this.GenerateSampleForwardPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateSampleForwardPathOperationCompleted);
            }
            this.InvokeAsync("GenerateSampleForwardPath", new object[] {
                        token,
                        selectionId}, this.GenerateSampleForwardPathOperationCompleted, userState);
        }
        
        private void OnGenerateSampleForwardPathOperationCompleted(object arg) {
            if ((this.GenerateSampleForwardPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateSampleForwardPathCompleted(this, new GenerateSampleForwardPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetForwardPathResult", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathReportOutput GetForwardPathResult(string token, ForwardPathGenericObject[] applicationdetails, ForwardPathScriptProperties scriptproperties, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> selectionId) {
            object[] results = this.Invoke("GetForwardPathResult", new object[] {
                        token,
                        applicationdetails,
                        scriptproperties,
                        selectionId});
            return ((ForwardPathReportOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginGetForwardPathResult(string token, ForwardPathGenericObject[] applicationdetails, ForwardPathScriptProperties scriptproperties, System.Nullable<int> selectionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetForwardPathResult", new object[] {
                        token,
                        applicationdetails,
                        scriptproperties,
                        selectionId}, callback, asyncState);
        }
        
        public ForwardPathReportOutput EndGetForwardPathResult(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathReportOutput)(results[0]));
        }
        
        public void GetForwardPathResultAsync(string token, ForwardPathGenericObject[] applicationdetails, ForwardPathScriptProperties scriptproperties, System.Nullable<int> selectionId) {
            this.GetForwardPathResultAsync(token, applicationdetails, scriptproperties, selectionId, null);
        }
        
        public void GetForwardPathResultAsync(string token, ForwardPathGenericObject[] applicationdetails, ForwardPathScriptProperties scriptproperties, System.Nullable<int> selectionId, object userState) {
            if ((this.GetForwardPathResultOperationCompleted == null)) {
                this.GetForwardPathResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetForwardPathResultOperationCompleted);
            }
            this.InvokeAsync("GetForwardPathResult", new object[] {
                        token,
                        applicationdetails,
                        scriptproperties,
                        selectionId}, this.GetForwardPathResultOperationCompleted, userState);
        }
        
        private void OnGetForwardPathResultOperationCompleted(object arg) {
            if ((this.GetForwardPathResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetForwardPathResultCompleted(this, new GetForwardPathResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/CreateForwardPathLogicDefinition", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateForwardPathLogicDefinition(string token, ForwardPathItem forwardpathitem) {
            this.Invoke("CreateForwardPathLogicDefinition", new object[] {
                        token,
                        forwardpathitem});
        }
        
        public System.IAsyncResult BeginCreateForwardPathLogicDefinition(string token, ForwardPathItem forwardpathitem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateForwardPathLogicDefinition", new object[] {
                        token,
                        forwardpathitem}, callback, asyncState);
        }
        
        public void EndCreateForwardPathLogicDefinition(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void CreateForwardPathLogicDefinitionAsync(string token, ForwardPathItem forwardpathitem) {
            this.CreateForwardPathLogicDefinitionAsync(token, forwardpathitem, null);
        }
        
        public void CreateForwardPathLogicDefinitionAsync(string token, ForwardPathItem forwardpathitem, object userState) {
            if ((this.CreateForwardPathLogicDefinitionOperationCompleted == null)) {
                this.CreateForwardPathLogicDefinitionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateForwardPathLogicDefinitionOperationCompleted);
            }
            this.InvokeAsync("CreateForwardPathLogicDefinition", new object[] {
                        token,
                        forwardpathitem}, this.CreateForwardPathLogicDefinitionOperationCompleted, userState);
        }
        
        private void OnCreateForwardPathLogicDefinitionOperationCompleted(object arg) {
            if ((this.CreateForwardPathLogicDefinitionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateForwardPathLogicDefinitionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetForwardPathObjectProperties", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathNodeCollection[] GetForwardPathObjectProperties(string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> selectionId) {
            object[] results = this.Invoke("GetForwardPathObjectProperties", new object[] {
                        token,
                        selectionId});
            return ((ForwardPathNodeCollection[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetForwardPathObjectProperties(string token, System.Nullable<int> selectionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetForwardPathObjectProperties", new object[] {
                        token,
                        selectionId}, callback, asyncState);
        }
        
        public ForwardPathNodeCollection[] EndGetForwardPathObjectProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathNodeCollection[])(results[0]));
        }
        
        public void GetForwardPathObjectPropertiesAsync(string token, System.Nullable<int> selectionId) {
            this.GetForwardPathObjectPropertiesAsync(token, selectionId, null);
        }
        
        public void GetForwardPathObjectPropertiesAsync(string token, System.Nullable<int> selectionId, object userState) {
            if ((this.GetForwardPathObjectPropertiesOperationCompleted == null)) {
                this.GetForwardPathObjectPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetForwardPathObjectPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetForwardPathObjectProperties", new object[] {
                        token,
                        selectionId}, this.GetForwardPathObjectPropertiesOperationCompleted, userState);
        }
        
        private void OnGetForwardPathObjectPropertiesOperationCompleted(object arg) {
            if ((this.GetForwardPathObjectPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetForwardPathObjectPropertiesCompleted(this, new GetForwardPathObjectPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/RetrieveForwardPathItems", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathItem[] RetrieveForwardPathItems(string token) {
            object[] results = this.Invoke("RetrieveForwardPathItems", new object[] {
                        token});
            return ((ForwardPathItem[])(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveForwardPathItems(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveForwardPathItems", new object[] {
                        token}, callback, asyncState);
        }
        
        public ForwardPathItem[] EndRetrieveForwardPathItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathItem[])(results[0]));
        }
        
        public void RetrieveForwardPathItemsAsync(string token) {
            this.RetrieveForwardPathItemsAsync(token, null);
        }
        
        public void RetrieveForwardPathItemsAsync(string token, object userState) {
            if ((this.RetrieveForwardPathItemsOperationCompleted == null)) {
                this.RetrieveForwardPathItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveForwardPathItemsOperationCompleted);
            }
            this.InvokeAsync("RetrieveForwardPathItems", new object[] {
                        token}, this.RetrieveForwardPathItemsOperationCompleted, userState);
        }
        
        private void OnRetrieveForwardPathItemsOperationCompleted(object arg) {
            if ((this.RetrieveForwardPathItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveForwardPathItemsCompleted(this, new RetrieveForwardPathItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/UpdateSingleForwardPathItem", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSingleForwardPathItem(string token, ForwardPathItem updateditem) {
            this.Invoke("UpdateSingleForwardPathItem", new object[] {
                        token,
                        updateditem});
        }
        
        public System.IAsyncResult BeginUpdateSingleForwardPathItem(string token, ForwardPathItem updateditem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSingleForwardPathItem", new object[] {
                        token,
                        updateditem}, callback, asyncState);
        }
        
        public void EndUpdateSingleForwardPathItem(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateSingleForwardPathItemAsync(string token, ForwardPathItem updateditem) {
            this.UpdateSingleForwardPathItemAsync(token, updateditem, null);
        }
        
        public void UpdateSingleForwardPathItemAsync(string token, ForwardPathItem updateditem, object userState) {
            if ((this.UpdateSingleForwardPathItemOperationCompleted == null)) {
                this.UpdateSingleForwardPathItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSingleForwardPathItemOperationCompleted);
            }
            this.InvokeAsync("UpdateSingleForwardPathItem", new object[] {
                        token,
                        updateditem}, this.UpdateSingleForwardPathItemOperationCompleted, userState);
        }
        
        private void OnUpdateSingleForwardPathItemOperationCompleted(object arg) {
            if ((this.UpdateSingleForwardPathItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSingleForwardPathItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/DeleteSingleForwardPathItem", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSingleForwardPathItem(string token, ForwardPathItem itemtodelete) {
            this.Invoke("DeleteSingleForwardPathItem", new object[] {
                        token,
                        itemtodelete});
        }
        
        public System.IAsyncResult BeginDeleteSingleForwardPathItem(string token, ForwardPathItem itemtodelete, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSingleForwardPathItem", new object[] {
                        token,
                        itemtodelete}, callback, asyncState);
        }
        
        public void EndDeleteSingleForwardPathItem(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSingleForwardPathItemAsync(string token, ForwardPathItem itemtodelete) {
            this.DeleteSingleForwardPathItemAsync(token, itemtodelete, null);
        }
        
        public void DeleteSingleForwardPathItemAsync(string token, ForwardPathItem itemtodelete, object userState) {
            if ((this.DeleteSingleForwardPathItemOperationCompleted == null)) {
                this.DeleteSingleForwardPathItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSingleForwardPathItemOperationCompleted);
            }
            this.InvokeAsync("DeleteSingleForwardPathItem", new object[] {
                        token,
                        itemtodelete}, this.DeleteSingleForwardPathItemOperationCompleted, userState);
        }
        
        private void OnDeleteSingleForwardPathItemOperationCompleted(object arg) {
            if ((this.DeleteSingleForwardPathItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSingleForwardPathItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetForwardPathScriptProperties", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathScriptProperties GetForwardPathScriptProperties(string token) {
            object[] results = this.Invoke("GetForwardPathScriptProperties", new object[] {
                        token});
            return ((ForwardPathScriptProperties)(results[0]));
        }
        
        public System.IAsyncResult BeginGetForwardPathScriptProperties(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetForwardPathScriptProperties", new object[] {
                        token}, callback, asyncState);
        }
        
        public ForwardPathScriptProperties EndGetForwardPathScriptProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathScriptProperties)(results[0]));
        }
        
        public void GetForwardPathScriptPropertiesAsync(string token) {
            this.GetForwardPathScriptPropertiesAsync(token, null);
        }
        
        public void GetForwardPathScriptPropertiesAsync(string token, object userState) {
            if ((this.GetForwardPathScriptPropertiesOperationCompleted == null)) {
                this.GetForwardPathScriptPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetForwardPathScriptPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetForwardPathScriptProperties", new object[] {
                        token}, this.GetForwardPathScriptPropertiesOperationCompleted, userState);
        }
        
        private void OnGetForwardPathScriptPropertiesOperationCompleted(object arg) {
            if ((this.GetForwardPathScriptPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetForwardPathScriptPropertiesCompleted(this, new GetForwardPathScriptPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetActiveForwardPathScript", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ForwardPathItem GetActiveForwardPathScript(string token) {
            object[] results = this.Invoke("GetActiveForwardPathScript", new object[] {
                        token});
            return ((ForwardPathItem)(results[0]));
        }
        
        public System.IAsyncResult BeginGetActiveForwardPathScript(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActiveForwardPathScript", new object[] {
                        token}, callback, asyncState);
        }
        
        public ForwardPathItem EndGetActiveForwardPathScript(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathItem)(results[0]));
        }
        
        public void GetActiveForwardPathScriptAsync(string token) {
            this.GetActiveForwardPathScriptAsync(token, null);
        }
        
        public void GetActiveForwardPathScriptAsync(string token, object userState) {
            if ((this.GetActiveForwardPathScriptOperationCompleted == null)) {
                this.GetActiveForwardPathScriptOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActiveForwardPathScriptOperationCompleted);
            }
            this.InvokeAsync("GetActiveForwardPathScript", new object[] {
                        token}, this.GetActiveForwardPathScriptOperationCompleted, userState);
        }
        
        private void OnGetActiveForwardPathScriptOperationCompleted(object arg) {
            if ((this.GetActiveForwardPathScriptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActiveForwardPathScriptCompleted(this, new GetActiveForwardPathScriptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/SetActiveScript", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetActiveScript(string token, ForwardPathItem itemtoactivate) {
            this.Invoke("SetActiveScript", new object[] {
                        token,
                        itemtoactivate});
        }
        
        public System.IAsyncResult BeginSetActiveScript(string token, ForwardPathItem itemtoactivate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetActiveScript", new object[] {
                        token,
                        itemtoactivate}, callback, asyncState);
        }
        
        public void EndSetActiveScript(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetActiveScriptAsync(string token, ForwardPathItem itemtoactivate) {
            this.SetActiveScriptAsync(token, itemtoactivate, null);
        }
        
        public void SetActiveScriptAsync(string token, ForwardPathItem itemtoactivate, object userState) {
            if ((this.SetActiveScriptOperationCompleted == null)) {
                this.SetActiveScriptOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetActiveScriptOperationCompleted);
            }
            this.InvokeAsync("SetActiveScript", new object[] {
                        token,
                        itemtoactivate}, this.SetActiveScriptOperationCompleted, userState);
        }
        
        private void OnSetActiveScriptOperationCompleted(object arg) {
            if ((this.SetActiveScriptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetActiveScriptCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/Read", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Read(string token, int[] app_sids, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> report_customisation_id, bool is_sticky, PairOfStringString[] url, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> post_image_id) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        app_sids,
                        report_customisation_id,
                        is_sticky,
                        url,
                        pre_image_id,
                        post_image_id});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRead(string token, int[] app_sids, System.Nullable<int> report_customisation_id, bool is_sticky, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        app_sids,
                        report_customisation_id,
                        is_sticky,
                        url,
                        pre_image_id,
                        post_image_id}, callback, asyncState);
        }
        
        public string EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void ReadAsync(string token, int[] app_sids, System.Nullable<int> report_customisation_id, bool is_sticky, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id) {
            this.ReadAsync(token, app_sids, report_customisation_id, is_sticky, url, pre_image_id, post_image_id, null);
        }
        
        public void ReadAsync(string token, int[] app_sids, System.Nullable<int> report_customisation_id, bool is_sticky, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        app_sids,
                        report_customisation_id,
                        is_sticky,
                        url,
                        pre_image_id,
                        post_image_id}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs10(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetReportExpandedDetails", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportExpandedDetails GetReportExpandedDetails(string token, string module_identifier, string rule_identifiers, int application_id, string conflicting_app_identifiers, string output_type) {
            object[] results = this.Invoke("GetReportExpandedDetails", new object[] {
                        token,
                        module_identifier,
                        rule_identifiers,
                        application_id,
                        conflicting_app_identifiers,
                        output_type});
            return ((ReportExpandedDetails)(results[0]));
        }
        
        public System.IAsyncResult BeginGetReportExpandedDetails(string token, string module_identifier, string rule_identifiers, int application_id, string conflicting_app_identifiers, string output_type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReportExpandedDetails", new object[] {
                        token,
                        module_identifier,
                        rule_identifiers,
                        application_id,
                        conflicting_app_identifiers,
                        output_type}, callback, asyncState);
        }
        
        public ReportExpandedDetails EndGetReportExpandedDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportExpandedDetails)(results[0]));
        }
        
        public void GetReportExpandedDetailsAsync(string token, string module_identifier, string rule_identifiers, int application_id, string conflicting_app_identifiers, string output_type) {
            this.GetReportExpandedDetailsAsync(token, module_identifier, rule_identifiers, application_id, conflicting_app_identifiers, output_type, null);
        }
        
        public void GetReportExpandedDetailsAsync(string token, string module_identifier, string rule_identifiers, int application_id, string conflicting_app_identifiers, string output_type, object userState) {
            if ((this.GetReportExpandedDetailsOperationCompleted == null)) {
                this.GetReportExpandedDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReportExpandedDetailsOperationCompleted);
            }
            this.InvokeAsync("GetReportExpandedDetails", new object[] {
                        token,
                        module_identifier,
                        rule_identifiers,
                        application_id,
                        conflicting_app_identifiers,
                        output_type}, this.GetReportExpandedDetailsOperationCompleted, userState);
        }
        
        private void OnGetReportExpandedDetailsOperationCompleted(object arg) {
            if ((this.GetReportExpandedDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReportExpandedDetailsCompleted(this, new GetReportExpandedDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadCsv", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReadCsv(string token, int[] sticky_application_ids, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> report_customisation_id, PairOfStringString[] url, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> post_image_id) {
            object[] results = this.Invoke("ReadCsv", new object[] {
                        token,
                        sticky_application_ids,
                        report_customisation_id,
                        url,
                        pre_image_id,
                        post_image_id});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginReadCsv(string token, int[] sticky_application_ids, System.Nullable<int> report_customisation_id, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadCsv", new object[] {
                        token,
                        sticky_application_ids,
                        report_customisation_id,
                        url,
                        pre_image_id,
                        post_image_id}, callback, asyncState);
        }
        
        public string EndReadCsv(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void ReadCsvAsync(string token, int[] sticky_application_ids, System.Nullable<int> report_customisation_id, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id) {
            this.ReadCsvAsync(token, sticky_application_ids, report_customisation_id, url, pre_image_id, post_image_id, null);
        }
        
        public void ReadCsvAsync(string token, int[] sticky_application_ids, System.Nullable<int> report_customisation_id, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id, object userState) {
            if ((this.ReadCsvOperationCompleted == null)) {
                this.ReadCsvOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadCsvOperationCompleted);
            }
            this.InvokeAsync("ReadCsv", new object[] {
                        token,
                        sticky_application_ids,
                        report_customisation_id,
                        url,
                        pre_image_id,
                        post_image_id}, this.ReadCsvOperationCompleted, userState);
        }
        
        private void OnReadCsvOperationCompleted(object arg) {
            if ((this.ReadCsvCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCsvCompleted(this, new ReadCsvCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadPdf", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] ReadPdf(string token, int[] sticky_application_ids, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> report_customisation_id, PairOfStringString[] url, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> post_image_id) {
            object[] results = this.Invoke("ReadPdf", new object[] {
                        token,
                        sticky_application_ids,
                        report_customisation_id,
                        url,
                        pre_image_id,
                        post_image_id});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadPdf(string token, int[] sticky_application_ids, System.Nullable<int> report_customisation_id, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadPdf", new object[] {
                        token,
                        sticky_application_ids,
                        report_customisation_id,
                        url,
                        pre_image_id,
                        post_image_id}, callback, asyncState);
        }
        
        public byte[] EndReadPdf(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void ReadPdfAsync(string token, int[] sticky_application_ids, System.Nullable<int> report_customisation_id, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id) {
            this.ReadPdfAsync(token, sticky_application_ids, report_customisation_id, url, pre_image_id, post_image_id, null);
        }
        
        public void ReadPdfAsync(string token, int[] sticky_application_ids, System.Nullable<int> report_customisation_id, PairOfStringString[] url, System.Nullable<int> pre_image_id, System.Nullable<int> post_image_id, object userState) {
            if ((this.ReadPdfOperationCompleted == null)) {
                this.ReadPdfOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadPdfOperationCompleted);
            }
            this.InvokeAsync("ReadPdf", new object[] {
                        token,
                        sticky_application_ids,
                        report_customisation_id,
                        url,
                        pre_image_id,
                        post_image_id}, this.ReadPdfOperationCompleted, userState);
        }
        
        private void OnReadPdfOperationCompleted(object arg) {
            if ((this.ReadPdfCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadPdfCompleted(this, new ReadPdfCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadDataSet(string token, int[] sticky_ids, PairOfStringString[] url, string userID) {
            object[] results = this.Invoke("ReadDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        userID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadDataSet(string token, int[] sticky_ids, PairOfStringString[] url, string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        userID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadDataSetAsync(string token, int[] sticky_ids, PairOfStringString[] url, string userID) {
            this.ReadDataSetAsync(token, sticky_ids, url, userID, null);
        }
        
        public void ReadDataSetAsync(string token, int[] sticky_ids, PairOfStringString[] url, string userID, object userState) {
            if ((this.ReadDataSetOperationCompleted == null)) {
                this.ReadDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        userID}, this.ReadDataSetOperationCompleted, userState);
        }
        
        private void OnReadDataSetOperationCompleted(object arg) {
            if ((this.ReadDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDataSetCompleted(this, new ReadDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadActionDetailDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadActionDetailDataSet(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, int user_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id, string[] merge_reports) {
            object[] results = this.Invoke("ReadActionDetailDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        user_id,
                        image_id,
                        pre_image_id,
                        merge_reports});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadActionDetailDataSet(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, int user_id, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, string[] merge_reports, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadActionDetailDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        user_id,
                        image_id,
                        pre_image_id,
                        merge_reports}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadActionDetailDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadActionDetailDataSetAsync(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, int user_id, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, string[] merge_reports) {
            this.ReadActionDetailDataSetAsync(token, sticky_ids, base_url, url, user_id, image_id, pre_image_id, merge_reports, null);
        }
        
        public void ReadActionDetailDataSetAsync(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, int user_id, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, string[] merge_reports, object userState) {
            if ((this.ReadActionDetailDataSetOperationCompleted == null)) {
                this.ReadActionDetailDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadActionDetailDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadActionDetailDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        user_id,
                        image_id,
                        pre_image_id,
                        merge_reports}, this.ReadActionDetailDataSetOperationCompleted, userState);
        }
        
        private void OnReadActionDetailDataSetOperationCompleted(object arg) {
            if ((this.ReadActionDetailDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadActionDetailDataSetCompleted(this, new ReadActionDetailDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadApplicationDetailDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadApplicationDetailDataSet(string token, int[] sticky_ids, int[] selected_ids, string module_identifier, string[] merge_reports, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id) {
            object[] results = this.Invoke("ReadApplicationDetailDataSet", new object[] {
                        token,
                        sticky_ids,
                        selected_ids,
                        module_identifier,
                        merge_reports,
                        image_id,
                        pre_image_id});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadApplicationDetailDataSet(string token, int[] sticky_ids, int[] selected_ids, string module_identifier, string[] merge_reports, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadApplicationDetailDataSet", new object[] {
                        token,
                        sticky_ids,
                        selected_ids,
                        module_identifier,
                        merge_reports,
                        image_id,
                        pre_image_id}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadApplicationDetailDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadApplicationDetailDataSetAsync(string token, int[] sticky_ids, int[] selected_ids, string module_identifier, string[] merge_reports, System.Nullable<int> image_id, System.Nullable<int> pre_image_id) {
            this.ReadApplicationDetailDataSetAsync(token, sticky_ids, selected_ids, module_identifier, merge_reports, image_id, pre_image_id, null);
        }
        
        public void ReadApplicationDetailDataSetAsync(string token, int[] sticky_ids, int[] selected_ids, string module_identifier, string[] merge_reports, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, object userState) {
            if ((this.ReadApplicationDetailDataSetOperationCompleted == null)) {
                this.ReadApplicationDetailDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadApplicationDetailDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadApplicationDetailDataSet", new object[] {
                        token,
                        sticky_ids,
                        selected_ids,
                        module_identifier,
                        merge_reports,
                        image_id,
                        pre_image_id}, this.ReadApplicationDetailDataSetOperationCompleted, userState);
        }
        
        private void OnReadApplicationDetailDataSetOperationCompleted(object arg) {
            if ((this.ReadApplicationDetailDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadApplicationDetailDataSetCompleted(this, new ReadApplicationDetailDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadSiteMapDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadSiteMapDataSet(string token, int sticky_id, string base_url, PairOfStringString[] url, string userID) {
            object[] results = this.Invoke("ReadSiteMapDataSet", new object[] {
                        token,
                        sticky_id,
                        base_url,
                        url,
                        userID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadSiteMapDataSet(string token, int sticky_id, string base_url, PairOfStringString[] url, string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSiteMapDataSet", new object[] {
                        token,
                        sticky_id,
                        base_url,
                        url,
                        userID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadSiteMapDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadSiteMapDataSetAsync(string token, int sticky_id, string base_url, PairOfStringString[] url, string userID) {
            this.ReadSiteMapDataSetAsync(token, sticky_id, base_url, url, userID, null);
        }
        
        public void ReadSiteMapDataSetAsync(string token, int sticky_id, string base_url, PairOfStringString[] url, string userID, object userState) {
            if ((this.ReadSiteMapDataSetOperationCompleted == null)) {
                this.ReadSiteMapDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSiteMapDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadSiteMapDataSet", new object[] {
                        token,
                        sticky_id,
                        base_url,
                        url,
                        userID}, this.ReadSiteMapDataSetOperationCompleted, userState);
        }
        
        private void OnReadSiteMapDataSetOperationCompleted(object arg) {
            if ((this.ReadSiteMapDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSiteMapDataSetCompleted(this, new ReadSiteMapDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadEstateDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadEstateDataSet(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID) {
            object[] results = this.Invoke("ReadEstateDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        userID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadEstateDataSet(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadEstateDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        userID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadEstateDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadEstateDataSetAsync(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID) {
            this.ReadEstateDataSetAsync(token, sticky_ids, base_url, url, userID, null);
        }
        
        public void ReadEstateDataSetAsync(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID, object userState) {
            if ((this.ReadEstateDataSetOperationCompleted == null)) {
                this.ReadEstateDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadEstateDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadEstateDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        userID}, this.ReadEstateDataSetOperationCompleted, userState);
        }
        
        private void OnReadEstateDataSetOperationCompleted(object arg) {
            if ((this.ReadEstateDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadEstateDataSetCompleted(this, new ReadEstateDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadPivotDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadPivotDataSet(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID) {
            object[] results = this.Invoke("ReadPivotDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        userID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadPivotDataSet(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadPivotDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        userID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadPivotDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadPivotDataSetAsync(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID) {
            this.ReadPivotDataSetAsync(token, sticky_ids, base_url, url, userID, null);
        }
        
        public void ReadPivotDataSetAsync(string token, int[] sticky_ids, string base_url, PairOfStringString[] url, string userID, object userState) {
            if ((this.ReadPivotDataSetOperationCompleted == null)) {
                this.ReadPivotDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadPivotDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadPivotDataSet", new object[] {
                        token,
                        sticky_ids,
                        base_url,
                        url,
                        userID}, this.ReadPivotDataSetOperationCompleted, userState);
        }
        
        private void OnReadPivotDataSetOperationCompleted(object arg) {
            if ((this.ReadPivotDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadPivotDataSetCompleted(this, new ReadPivotDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/RetrieveForwardPathApplications", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfForwardPathGenericObject")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public ForwardPathGenericObject[][] RetrieveForwardPathApplications(string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> selectionId) {
            object[] results = this.Invoke("RetrieveForwardPathApplications", new object[] {
                        token,
                        selectionId});
            return ((ForwardPathGenericObject[][])(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveForwardPathApplications(string token, System.Nullable<int> selectionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveForwardPathApplications", new object[] {
                        token,
                        selectionId}, callback, asyncState);
        }
        
        public ForwardPathGenericObject[][] EndRetrieveForwardPathApplications(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ForwardPathGenericObject[][])(results[0]));
        }
        
        public void RetrieveForwardPathApplicationsAsync(string token, System.Nullable<int> selectionId) {
            this.RetrieveForwardPathApplicationsAsync(token, selectionId, null);
        }
        
        public void RetrieveForwardPathApplicationsAsync(string token, System.Nullable<int> selectionId, object userState) {
            if ((this.RetrieveForwardPathApplicationsOperationCompleted == null)) {
                this.RetrieveForwardPathApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveForwardPathApplicationsOperationCompleted);
            }
            this.InvokeAsync("RetrieveForwardPathApplications", new object[] {
                        token,
                        selectionId}, this.RetrieveForwardPathApplicationsOperationCompleted, userState);
        }
        
        private void OnRetrieveForwardPathApplicationsOperationCompleted(object arg) {
            if ((this.RetrieveForwardPathApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveForwardPathApplicationsCompleted(this, new RetrieveForwardPathApplicationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadOverviewDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadOverviewDataSet(string token, int[] sticky_ids, PairOfStringString[] url, string userID) {
            object[] results = this.Invoke("ReadOverviewDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        userID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadOverviewDataSet(string token, int[] sticky_ids, PairOfStringString[] url, string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadOverviewDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        userID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadOverviewDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadOverviewDataSetAsync(string token, int[] sticky_ids, PairOfStringString[] url, string userID) {
            this.ReadOverviewDataSetAsync(token, sticky_ids, url, userID, null);
        }
        
        public void ReadOverviewDataSetAsync(string token, int[] sticky_ids, PairOfStringString[] url, string userID, object userState) {
            if ((this.ReadOverviewDataSetOperationCompleted == null)) {
                this.ReadOverviewDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOverviewDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadOverviewDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        userID}, this.ReadOverviewDataSetOperationCompleted, userState);
        }
        
        private void OnReadOverviewDataSetOperationCompleted(object arg) {
            if ((this.ReadOverviewDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadOverviewDataSetCompleted(this, new ReadOverviewDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadRepositoryDefaultOverview", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadRepositoryDefaultOverview(string token) {
            object[] results = this.Invoke("ReadRepositoryDefaultOverview", new object[] {
                        token});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadRepositoryDefaultOverview(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadRepositoryDefaultOverview", new object[] {
                        token}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadRepositoryDefaultOverview(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadRepositoryDefaultOverviewAsync(string token) {
            this.ReadRepositoryDefaultOverviewAsync(token, null);
        }
        
        public void ReadRepositoryDefaultOverviewAsync(string token, object userState) {
            if ((this.ReadRepositoryDefaultOverviewOperationCompleted == null)) {
                this.ReadRepositoryDefaultOverviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadRepositoryDefaultOverviewOperationCompleted);
            }
            this.InvokeAsync("ReadRepositoryDefaultOverview", new object[] {
                        token}, this.ReadRepositoryDefaultOverviewOperationCompleted, userState);
        }
        
        private void OnReadRepositoryDefaultOverviewOperationCompleted(object arg) {
            if ((this.ReadRepositoryDefaultOverviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadRepositoryDefaultOverviewCompleted(this, new ReadRepositoryDefaultOverviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadActionModuleSummaryDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadActionModuleSummaryDataSet(string token, int[] sticky_ids) {
            object[] results = this.Invoke("ReadActionModuleSummaryDataSet", new object[] {
                        token,
                        sticky_ids});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadActionModuleSummaryDataSet(string token, int[] sticky_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadActionModuleSummaryDataSet", new object[] {
                        token,
                        sticky_ids}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadActionModuleSummaryDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadActionModuleSummaryDataSetAsync(string token, int[] sticky_ids) {
            this.ReadActionModuleSummaryDataSetAsync(token, sticky_ids, null);
        }
        
        public void ReadActionModuleSummaryDataSetAsync(string token, int[] sticky_ids, object userState) {
            if ((this.ReadActionModuleSummaryDataSetOperationCompleted == null)) {
                this.ReadActionModuleSummaryDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadActionModuleSummaryDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadActionModuleSummaryDataSet", new object[] {
                        token,
                        sticky_ids}, this.ReadActionModuleSummaryDataSetOperationCompleted, userState);
        }
        
        private void OnReadActionModuleSummaryDataSetOperationCompleted(object arg) {
            if ((this.ReadActionModuleSummaryDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadActionModuleSummaryDataSetCompleted(this, new ReadActionModuleSummaryDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/ReadActionDataSet", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ReadActionDataSet(string token, int[] sticky_ids, PairOfStringString[] url, string base_url, string userID) {
            object[] results = this.Invoke("ReadActionDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        base_url,
                        userID});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginReadActionDataSet(string token, int[] sticky_ids, PairOfStringString[] url, string base_url, string userID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadActionDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        base_url,
                        userID}, callback, asyncState);
        }
        
        public System.Data.DataSet EndReadActionDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void ReadActionDataSetAsync(string token, int[] sticky_ids, PairOfStringString[] url, string base_url, string userID) {
            this.ReadActionDataSetAsync(token, sticky_ids, url, base_url, userID, null);
        }
        
        public void ReadActionDataSetAsync(string token, int[] sticky_ids, PairOfStringString[] url, string base_url, string userID, object userState) {
            if ((this.ReadActionDataSetOperationCompleted == null)) {
                this.ReadActionDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadActionDataSetOperationCompleted);
            }
            this.InvokeAsync("ReadActionDataSet", new object[] {
                        token,
                        sticky_ids,
                        url,
                        base_url,
                        userID}, this.ReadActionDataSetOperationCompleted, userState);
        }
        
        private void OnReadActionDataSetOperationCompleted(object arg) {
            if ((this.ReadActionDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadActionDataSetCompleted(this, new ReadActionDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GenerateQueuedReport", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GenerateQueuedReport(string token, int queued_item_id) {
            object[] results = this.Invoke("GenerateQueuedReport", new object[] {
                        token,
                        queued_item_id});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateQueuedReport(string token, int queued_item_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateQueuedReport", new object[] {
                        token,
                        queued_item_id}, callback, asyncState);
        }
        
        public int EndGenerateQueuedReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void GenerateQueuedReportAsync(string token, int queued_item_id) {
            this.GenerateQueuedReportAsync(token, queued_item_id, null);
        }
        
        public void GenerateQueuedReportAsync(string token, int queued_item_id, object userState) {
            if ((this.GenerateQueuedReportOperationCompleted == null)) {
                this.GenerateQueuedReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateQueuedReportOperationCompleted);
            }
            this.InvokeAsync("GenerateQueuedReport", new object[] {
                        token,
                        queued_item_id}, this.GenerateQueuedReportOperationCompleted, userState);
        }
        
        private void OnGenerateQueuedReportOperationCompleted(object arg) {
            if ((this.GenerateQueuedReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateQueuedReportCompleted(this, new GenerateQueuedReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GenerateReport", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GenerateReport(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers, bool force_reanalysis) {
            object[] results = this.Invoke("GenerateReport", new object[] {
                        token,
                        rule_module_ids,
                        sticky_application_ids,
                        useguids,
                        guid_identifiers,
                        force_reanalysis});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateReport(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers, bool force_reanalysis, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateReport", new object[] {
                        token,
                        rule_module_ids,
                        sticky_application_ids,
                        useguids,
                        guid_identifiers,
                        force_reanalysis}, callback, asyncState);
        }
        
        public int EndGenerateReport(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void GenerateReportAsync(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers, bool force_reanalysis) {
            this.GenerateReportAsync(token, rule_module_ids, sticky_application_ids, useguids, guid_identifiers, force_reanalysis, null);
        }
        
        public void GenerateReportAsync(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers, bool force_reanalysis, object userState) {
            if ((this.GenerateReportOperationCompleted == null)) {
                this.GenerateReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateReportOperationCompleted);
            }
            this.InvokeAsync("GenerateReport", new object[] {
                        token,
                        rule_module_ids,
                        sticky_application_ids,
                        useguids,
                        guid_identifiers,
                        force_reanalysis}, this.GenerateReportOperationCompleted, userState);
        }
        
        private void OnGenerateReportOperationCompleted(object arg) {
            if ((this.GenerateReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateReportCompleted(this, new GenerateReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/AddGenerateReportTask", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddGenerateReportTask(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers) {
            object[] results = this.Invoke("AddGenerateReportTask", new object[] {
                        token,
                        rule_module_ids,
                        sticky_application_ids,
                        useguids,
                        guid_identifiers});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginAddGenerateReportTask(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddGenerateReportTask", new object[] {
                        token,
                        rule_module_ids,
                        sticky_application_ids,
                        useguids,
                        guid_identifiers}, callback, asyncState);
        }
        
        public int EndAddGenerateReportTask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void AddGenerateReportTaskAsync(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers) {
            this.AddGenerateReportTaskAsync(token, rule_module_ids, sticky_application_ids, useguids, guid_identifiers, null);
        }
        
        public void AddGenerateReportTaskAsync(string token, int[] rule_module_ids, int[] sticky_application_ids, bool useguids, string[] guid_identifiers, object userState) {
            if ((this.AddGenerateReportTaskOperationCompleted == null)) {
                this.AddGenerateReportTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddGenerateReportTaskOperationCompleted);
            }
            this.InvokeAsync("AddGenerateReportTask", new object[] {
                        token,
                        rule_module_ids,
                        sticky_application_ids,
                        useguids,
                        guid_identifiers}, this.AddGenerateReportTaskOperationCompleted, userState);
        }
        
        private void OnAddGenerateReportTaskOperationCompleted(object arg) {
            if ((this.AddGenerateReportTaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddGenerateReportTaskCompleted(this, new AddGenerateReportTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GenerateReportsForTasks", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GenerateReportsForTasks(string token, int[] taskIds, bool forceReanalysis) {
            this.Invoke("GenerateReportsForTasks", new object[] {
                        token,
                        taskIds,
                        forceReanalysis});
        }
        
        public System.IAsyncResult BeginGenerateReportsForTasks(string token, int[] taskIds, bool forceReanalysis, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateReportsForTasks", new object[] {
                        token,
                        taskIds,
                        forceReanalysis}, callback, asyncState);
        }
        
        public void EndGenerateReportsForTasks(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void GenerateReportsForTasksAsync(string token, int[] taskIds, bool forceReanalysis) {
            this.GenerateReportsForTasksAsync(token, taskIds, forceReanalysis, null);
        }
        
        public void GenerateReportsForTasksAsync(string token, int[] taskIds, bool forceReanalysis, object userState) {
            if ((this.GenerateReportsForTasksOperationCompleted == null)) {
                this.GenerateReportsForTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateReportsForTasksOperationCompleted);
            }
            this.InvokeAsync("GenerateReportsForTasks", new object[] {
                        token,
                        taskIds,
                        forceReanalysis}, this.GenerateReportsForTasksOperationCompleted, userState);
        }
        
        private void OnGenerateReportsForTasksOperationCompleted(object arg) {
            if ((this.GenerateReportsForTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateReportsForTasksCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetModuleRAGforApps", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PairOfListOfInt32ListOfInt32 GetModuleRAGforApps(string token, int rule_module_id, int[] sticky_application_ids, out bool customised) {
            object[] results = this.Invoke("GetModuleRAGforApps", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids});
            customised = ((bool)(results[1]));
            return ((PairOfListOfInt32ListOfInt32)(results[0]));
        }
        
        public System.IAsyncResult BeginGetModuleRAGforApps(string token, int rule_module_id, int[] sticky_application_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetModuleRAGforApps", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids}, callback, asyncState);
        }
        
        public PairOfListOfInt32ListOfInt32 EndGetModuleRAGforApps(System.IAsyncResult asyncResult, out bool customised) {
            object[] results = this.EndInvoke(asyncResult);
            customised = ((bool)(results[1]));
            return ((PairOfListOfInt32ListOfInt32)(results[0]));
        }
        
        public void GetModuleRAGforAppsAsync(string token, int rule_module_id, int[] sticky_application_ids) {
            this.GetModuleRAGforAppsAsync(token, rule_module_id, sticky_application_ids, null);
        }
        
        public void GetModuleRAGforAppsAsync(string token, int rule_module_id, int[] sticky_application_ids, object userState) {
            if ((this.GetModuleRAGforAppsOperationCompleted == null)) {
                this.GetModuleRAGforAppsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModuleRAGforAppsOperationCompleted);
            }
            this.InvokeAsync("GetModuleRAGforApps", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids}, this.GetModuleRAGforAppsOperationCompleted, userState);
        }
        
        private void OnGetModuleRAGforAppsOperationCompleted(object arg) {
            if ((this.GetModuleRAGforAppsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetModuleRAGforAppsCompleted(this, new GetModuleRAGforAppsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetModuleRAGforAppsFromReportingRepository", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationRags[] GetModuleRAGforAppsFromReportingRepository(string token, int rule_module_id, int[] sticky_application_ids) {
            object[] results = this.Invoke("GetModuleRAGforAppsFromReportingRepository", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids});
            return ((ApplicationRags[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetModuleRAGforAppsFromReportingRepository(string token, int rule_module_id, int[] sticky_application_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetModuleRAGforAppsFromReportingRepository", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids}, callback, asyncState);
        }
        
        public ApplicationRags[] EndGetModuleRAGforAppsFromReportingRepository(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationRags[])(results[0]));
        }
        
        public void GetModuleRAGforAppsFromReportingRepositoryAsync(string token, int rule_module_id, int[] sticky_application_ids) {
            this.GetModuleRAGforAppsFromReportingRepositoryAsync(token, rule_module_id, sticky_application_ids, null);
        }
        
        public void GetModuleRAGforAppsFromReportingRepositoryAsync(string token, int rule_module_id, int[] sticky_application_ids, object userState) {
            if ((this.GetModuleRAGforAppsFromReportingRepositoryOperationCompleted == null)) {
                this.GetModuleRAGforAppsFromReportingRepositoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModuleRAGforAppsFromReportingRepositoryOperationCompleted);
            }
            this.InvokeAsync("GetModuleRAGforAppsFromReportingRepository", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids}, this.GetModuleRAGforAppsFromReportingRepositoryOperationCompleted, userState);
        }
        
        private void OnGetModuleRAGforAppsFromReportingRepositoryOperationCompleted(object arg) {
            if ((this.GetModuleRAGforAppsFromReportingRepositoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetModuleRAGforAppsFromReportingRepositoryCompleted(this, new GetModuleRAGforAppsFromReportingRepositoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetApplicationRagsPerModuleFromRepository", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationRagsPerModule[] GetApplicationRagsPerModuleFromRepository(string token, int rule_module_id, int[] sticky_application_ids, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> image_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> pre_image_id) {
            object[] results = this.Invoke("GetApplicationRagsPerModuleFromRepository", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids,
                        image_id,
                        pre_image_id});
            return ((ApplicationRagsPerModule[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationRagsPerModuleFromRepository(string token, int rule_module_id, int[] sticky_application_ids, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationRagsPerModuleFromRepository", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids,
                        image_id,
                        pre_image_id}, callback, asyncState);
        }
        
        public ApplicationRagsPerModule[] EndGetApplicationRagsPerModuleFromRepository(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationRagsPerModule[])(results[0]));
        }
        
        public void GetApplicationRagsPerModuleFromRepositoryAsync(string token, int rule_module_id, int[] sticky_application_ids, System.Nullable<int> image_id, System.Nullable<int> pre_image_id) {
            this.GetApplicationRagsPerModuleFromRepositoryAsync(token, rule_module_id, sticky_application_ids, image_id, pre_image_id, null);
        }
        
        public void GetApplicationRagsPerModuleFromRepositoryAsync(string token, int rule_module_id, int[] sticky_application_ids, System.Nullable<int> image_id, System.Nullable<int> pre_image_id, object userState) {
            if ((this.GetApplicationRagsPerModuleFromRepositoryOperationCompleted == null)) {
                this.GetApplicationRagsPerModuleFromRepositoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationRagsPerModuleFromRepositoryOperationCompleted);
            }
            this.InvokeAsync("GetApplicationRagsPerModuleFromRepository", new object[] {
                        token,
                        rule_module_id,
                        sticky_application_ids,
                        image_id,
                        pre_image_id}, this.GetApplicationRagsPerModuleFromRepositoryOperationCompleted, userState);
        }
        
        private void OnGetApplicationRagsPerModuleFromRepositoryOperationCompleted(object arg) {
            if ((this.GetApplicationRagsPerModuleFromRepositoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationRagsPerModuleFromRepositoryCompleted(this, new GetApplicationRagsPerModuleFromRepositoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetAllRAGforApps", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationReportRAGS GetAllRAGforApps(string token, int[] sticky_application_ids, int moduleId, out bool customised) {
            object[] results = this.Invoke("GetAllRAGforApps", new object[] {
                        token,
                        sticky_application_ids,
                        moduleId});
            customised = ((bool)(results[1]));
            return ((ApplicationReportRAGS)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllRAGforApps(string token, int[] sticky_application_ids, int moduleId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllRAGforApps", new object[] {
                        token,
                        sticky_application_ids,
                        moduleId}, callback, asyncState);
        }
        
        public ApplicationReportRAGS EndGetAllRAGforApps(System.IAsyncResult asyncResult, out bool customised) {
            object[] results = this.EndInvoke(asyncResult);
            customised = ((bool)(results[1]));
            return ((ApplicationReportRAGS)(results[0]));
        }
        
        public void GetAllRAGforAppsAsync(string token, int[] sticky_application_ids, int moduleId) {
            this.GetAllRAGforAppsAsync(token, sticky_application_ids, moduleId, null);
        }
        
        public void GetAllRAGforAppsAsync(string token, int[] sticky_application_ids, int moduleId, object userState) {
            if ((this.GetAllRAGforAppsOperationCompleted == null)) {
                this.GetAllRAGforAppsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllRAGforAppsOperationCompleted);
            }
            this.InvokeAsync("GetAllRAGforApps", new object[] {
                        token,
                        sticky_application_ids,
                        moduleId}, this.GetAllRAGforAppsOperationCompleted, userState);
        }
        
        private void OnGetAllRAGforAppsOperationCompleted(object arg) {
            if ((this.GetAllRAGforAppsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllRAGforAppsCompleted(this, new GetAllRAGforAppsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetActionEffortData", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionEffortData GetActionEffortData(string token, int[] app_sids, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> customisation_sid, PairOfStringString[] request_url, int[] selected_app_sids, string moduleid) {
            object[] results = this.Invoke("GetActionEffortData", new object[] {
                        token,
                        app_sids,
                        customisation_sid,
                        request_url,
                        selected_app_sids,
                        moduleid});
            return ((ActionEffortData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetActionEffortData(string token, int[] app_sids, System.Nullable<int> customisation_sid, PairOfStringString[] request_url, int[] selected_app_sids, string moduleid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActionEffortData", new object[] {
                        token,
                        app_sids,
                        customisation_sid,
                        request_url,
                        selected_app_sids,
                        moduleid}, callback, asyncState);
        }
        
        public ActionEffortData EndGetActionEffortData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ActionEffortData)(results[0]));
        }
        
        public void GetActionEffortDataAsync(string token, int[] app_sids, System.Nullable<int> customisation_sid, PairOfStringString[] request_url, int[] selected_app_sids, string moduleid) {
            this.GetActionEffortDataAsync(token, app_sids, customisation_sid, request_url, selected_app_sids, moduleid, null);
        }
        
        public void GetActionEffortDataAsync(string token, int[] app_sids, System.Nullable<int> customisation_sid, PairOfStringString[] request_url, int[] selected_app_sids, string moduleid, object userState) {
            if ((this.GetActionEffortDataOperationCompleted == null)) {
                this.GetActionEffortDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActionEffortDataOperationCompleted);
            }
            this.InvokeAsync("GetActionEffortData", new object[] {
                        token,
                        app_sids,
                        customisation_sid,
                        request_url,
                        selected_app_sids,
                        moduleid}, this.GetActionEffortDataOperationCompleted, userState);
        }
        
        private void OnGetActionEffortDataOperationCompleted(object arg) {
            if ((this.GetActionEffortDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActionEffortDataCompleted(this, new GetActionEffortDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetApplicationAnalyseResults", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationAnalyseResults[] GetApplicationAnalyseResults(string token, int[] appSids, string moduleid, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> preImageId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> imageId) {
            object[] results = this.Invoke("GetApplicationAnalyseResults", new object[] {
                        token,
                        appSids,
                        moduleid,
                        preImageId,
                        imageId});
            return ((ApplicationAnalyseResults[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationAnalyseResults(string token, int[] appSids, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationAnalyseResults", new object[] {
                        token,
                        appSids,
                        moduleid,
                        preImageId,
                        imageId}, callback, asyncState);
        }
        
        public ApplicationAnalyseResults[] EndGetApplicationAnalyseResults(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationAnalyseResults[])(results[0]));
        }
        
        public void GetApplicationAnalyseResultsAsync(string token, int[] appSids, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId) {
            this.GetApplicationAnalyseResultsAsync(token, appSids, moduleid, preImageId, imageId, null);
        }
        
        public void GetApplicationAnalyseResultsAsync(string token, int[] appSids, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId, object userState) {
            if ((this.GetApplicationAnalyseResultsOperationCompleted == null)) {
                this.GetApplicationAnalyseResultsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationAnalyseResultsOperationCompleted);
            }
            this.InvokeAsync("GetApplicationAnalyseResults", new object[] {
                        token,
                        appSids,
                        moduleid,
                        preImageId,
                        imageId}, this.GetApplicationAnalyseResultsOperationCompleted, userState);
        }
        
        private void OnGetApplicationAnalyseResultsOperationCompleted(object arg) {
            if ((this.GetApplicationAnalyseResultsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationAnalyseResultsCompleted(this, new GetApplicationAnalyseResultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/TotalRags", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rags1 TotalRags(string token, string moduleid, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> preImageId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> imageId) {
            object[] results = this.Invoke("TotalRags", new object[] {
                        token,
                        moduleid,
                        preImageId,
                        imageId});
            return ((Rags1)(results[0]));
        }
        
        public System.IAsyncResult BeginTotalRags(string token, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TotalRags", new object[] {
                        token,
                        moduleid,
                        preImageId,
                        imageId}, callback, asyncState);
        }
        
        public Rags1 EndTotalRags(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Rags1)(results[0]));
        }
        
        public void TotalRagsAsync(string token, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId) {
            this.TotalRagsAsync(token, moduleid, preImageId, imageId, null);
        }
        
        public void TotalRagsAsync(string token, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId, object userState) {
            if ((this.TotalRagsOperationCompleted == null)) {
                this.TotalRagsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTotalRagsOperationCompleted);
            }
            this.InvokeAsync("TotalRags", new object[] {
                        token,
                        moduleid,
                        preImageId,
                        imageId}, this.TotalRagsOperationCompleted, userState);
        }
        
        private void OnTotalRagsOperationCompleted(object arg) {
            if ((this.TotalRagsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TotalRagsCompleted(this, new TotalRagsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://assessment.example/ASM/GetActionForApps", RequestNamespace="http://assessment.example/ASM/", ResponseNamespace="http://assessment.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationAction[] GetActionForApps(string token, int[] appSids, string moduleid, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> preImageId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> imageId) {
            object[] results = this.Invoke("GetActionForApps", new object[] {
                        token,
                        appSids,
                        moduleid,
                        preImageId,
                        imageId});
            return ((ApplicationAction[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetActionForApps(string token, int[] appSids, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActionForApps", new object[] {
                        token,
                        appSids,
                        moduleid,
                        preImageId,
                        imageId}, callback, asyncState);
        }
        
        public ApplicationAction[] EndGetActionForApps(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationAction[])(results[0]));
        }
        
        public void GetActionForAppsAsync(string token, int[] appSids, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId) {
            this.GetActionForAppsAsync(token, appSids, moduleid, preImageId, imageId, null);
        }
        
        public void GetActionForAppsAsync(string token, int[] appSids, string moduleid, System.Nullable<int> preImageId, System.Nullable<int> imageId, object userState) {
            if ((this.GetActionForAppsOperationCompleted == null)) {
                this.GetActionForAppsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActionForAppsOperationCompleted);
            }
            this.InvokeAsync("GetActionForApps", new object[] {
                        token,
                        appSids,
                        moduleid,
                        preImageId,
                        imageId}, this.GetActionForAppsOperationCompleted, userState);
        }
        
        private void OnGetActionForAppsOperationCompleted(object arg) {
            if ((this.GetActionForAppsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActionForAppsCompleted(this, new GetActionForAppsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            System.Net.HttpWebRequest request = ((System.Net.HttpWebRequest)(base.GetWebRequest(uri)));
            request.KeepAlive = Settings.KEEPALIVE;
            request.ProtocolVersion = Settings.PROTOCOLVERSION;
            System.Net.ServicePointManager.DefaultConnectionLimit = Settings.MAXCONNECTIONS;
            return request;
        }
    }
}
