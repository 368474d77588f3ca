namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMRuleModuleSoap", Namespace="http://vendor.example/ASM/")]
    public class ASMRuleModule : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModuleByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadComplexityThresholdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateComplexityThresholdsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadRuleGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadRuleCustomisationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadRuleGroupRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReportAnalysisStatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadModuleOSFamiliesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveCompletedRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRuleModulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRuleGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback HashOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadModulesGroupsRulesCustomisationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ModuleCustomisationHashOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadModuleThresholdApplicationComplexitiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadModuleApplicationComplexitiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveRuleModuleDataTableOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRuleModuleDataTableOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOQRuleGroupTDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback ApplyOpenQueryChangesOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateTemplatedOQRuleGroupWithGivenRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateTemplatedOQRuleGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOQRuleModuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOQRuleModuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSettingsByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSettingByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadSettingsByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadSettingByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOQRuleGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOQRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOQRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOQRuleGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateTemplatedOQRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOQAlgorithmOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOQRuleModuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateRuleModuleProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOQRuleGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOQRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback SuggestedOQGroupIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback SuggestedOQRuleIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteOpenQuerySQLOperationCompleted;
        
        private System.Threading.SendOrPostCallback SynchroniseModulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReInitialiseRuleModuleManagerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOSRulesOperationCompleted;
        
        public ASMRuleModule() {
            this.Url = "http://localhost/ASM/ASMRuleModule.asmx";
        }
        
        public event ReadCompletedEventHandler ReadCompleted;
        
        public event GetModuleByIdentifierCompletedEventHandler GetModuleByIdentifierCompleted;
        
        public event ReadComplexityThresholdsCompletedEventHandler ReadComplexityThresholdsCompleted;
        
        public event UpdateComplexityThresholdsCompletedEventHandler UpdateComplexityThresholdsCompleted;
        
        public event ReadRuleGroupsCompletedEventHandler ReadRuleGroupsCompleted;
        
        public event ReadRuleCustomisationsCompletedEventHandler ReadRuleCustomisationsCompleted;
        
        public event ReadRuleGroupRulesCompletedEventHandler ReadRuleGroupRulesCompleted;
        
        public event GetReportAnalysisStatesCompletedEventHandler GetReportAnalysisStatesCompleted;
        
        public event ReadModuleOSFamiliesCompletedEventHandler ReadModuleOSFamiliesCompleted;
        
        public event RetrieveCompletedRulesCompletedEventHandler RetrieveCompletedRulesCompleted;
        
        public event UpdateRuleModulesCompletedEventHandler UpdateRuleModulesCompleted;
        
        public event UpdateRulesCompletedEventHandler UpdateRulesCompleted;
        
        public event UpdateRuleGroupsCompletedEventHandler UpdateRuleGroupsCompleted;
        
        public event HashCompletedEventHandler HashCompleted;
        
        public event ReadModulesGroupsRulesCustomisationsCompletedEventHandler ReadModulesGroupsRulesCustomisationsCompleted;
        
        public event ModuleCustomisationHashCompletedEventHandler ModuleCustomisationHashCompleted;
        
        public event ReadModuleThresholdApplicationComplexitiesCompletedEventHandler ReadModuleThresholdApplicationComplexitiesCompleted;
        
        public event ReadModuleApplicationComplexitiesCompletedEventHandler ReadModuleApplicationComplexitiesCompleted;
        
        public event ReadSettingsCompletedEventHandler ReadSettingsCompleted;
        
        public event SetSettingsCompletedEventHandler SetSettingsCompleted;
        
        public event DeleteSettingsCompletedEventHandler DeleteSettingsCompleted;
        
        public event ExportXmlCompletedEventHandler ExportXmlCompleted;
        
        public event ImportXmlCompletedEventHandler ImportXmlCompleted;
        
        public event RetrieveRuleModuleDataTableCompletedEventHandler RetrieveRuleModuleDataTableCompleted;
        
        public event UpdateRuleModuleDataTableCompletedEventHandler UpdateRuleModuleDataTableCompleted;
        
        public event CreateOQRuleGroupTDSCompletedEventHandler CreateOQRuleGroupTDSCompleted;
        
        public event ApplyOpenQueryChangesCompletedEventHandler ApplyOpenQueryChangesCompleted;
        
        public event CreateTemplatedOQRuleGroupWithGivenRulesCompletedEventHandler CreateTemplatedOQRuleGroupWithGivenRulesCompleted;
        
        public event CreateTemplatedOQRuleGroupCompletedEventHandler CreateTemplatedOQRuleGroupCompleted;
        
        public event CreateOQRuleModuleCompletedEventHandler CreateOQRuleModuleCompleted;
        
        public event DeleteOQRuleModuleCompletedEventHandler DeleteOQRuleModuleCompleted;
        
        public event SetSettingsByIdentifierCompletedEventHandler SetSettingsByIdentifierCompleted;
        
        public event SetSettingByIdentifierCompletedEventHandler SetSettingByIdentifierCompleted;
        
        public event ReadSettingsByIdentifierCompletedEventHandler ReadSettingsByIdentifierCompleted;
        
        public event ReadSettingByIdentifierCompletedEventHandler ReadSettingByIdentifierCompleted;
        
        public event DeleteOQRuleGroupCompletedEventHandler DeleteOQRuleGroupCompleted;
        
        public event CreateOQRuleCompletedEventHandler CreateOQRuleCompleted;
        
        public event DeleteOQRuleCompletedEventHandler DeleteOQRuleCompleted;
        
        public event CreateOQRuleGroupCompletedEventHandler CreateOQRuleGroupCompleted;
        
        public event CreateTemplatedOQRuleCompletedEventHandler CreateTemplatedOQRuleCompleted;
        
        public event UpdateOQAlgorithmCompletedEventHandler UpdateOQAlgorithmCompleted;
        
        public event UpdateOQRuleModuleCompletedEventHandler UpdateOQRuleModuleCompleted;
        
        public event UpdateRuleModuleProductCompletedEventHandler UpdateRuleModuleProductCompleted;
        
        public event UpdateOQRuleGroupCompletedEventHandler UpdateOQRuleGroupCompleted;
        
        public event UpdateOQRuleCompletedEventHandler UpdateOQRuleCompleted;
        
        public event SuggestedOQGroupIdentifierCompletedEventHandler SuggestedOQGroupIdentifierCompleted;
        
        public event SuggestedOQRuleIdentifierCompletedEventHandler SuggestedOQRuleIdentifierCompleted;
        
        public event ExecuteOpenQuerySQLCompletedEventHandler ExecuteOpenQuerySQLCompleted;
        
        public event SynchroniseModulesCompletedEventHandler SynchroniseModulesCompleted;
        
        public event ReInitialiseRuleModuleManagerCompletedEventHandler ReInitialiseRuleModuleManagerCompleted;
        
        public event GetOSRulesCompletedEventHandler GetOSRulesCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Read", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleModule[] Read(string token, int[] rule_module_ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        rule_module_ids});
            return ((RuleModule[])(results[0]));
        }
        
        public System.IAsyncResult BeginRead(string token, int[] rule_module_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        rule_module_ids}, callback, asyncState);
        }
        
        public RuleModule[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleModule[])(results[0]));
        }
        
        public void ReadAsync(string token, int[] rule_module_ids) {
            this.ReadAsync(token, rule_module_ids, null);
        }
        
        public void ReadAsync(string token, int[] rule_module_ids, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        rule_module_ids}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetModuleByIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleModule GetModuleByIdentifier(string token, string moduleIdentifier) {
            object[] results = this.Invoke("GetModuleByIdentifier", new object[] {
                        token,
                        moduleIdentifier});
            return ((RuleModule)(results[0]));
        }
        
        public System.IAsyncResult BeginGetModuleByIdentifier(string token, string moduleIdentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetModuleByIdentifier", new object[] {
                        token,
                        moduleIdentifier}, callback, asyncState);
        }
        
        public RuleModule EndGetModuleByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleModule)(results[0]));
        }
        
        public void GetModuleByIdentifierAsync(string token, string moduleIdentifier) {
            this.GetModuleByIdentifierAsync(token, moduleIdentifier, null);
        }
        
        public void GetModuleByIdentifierAsync(string token, string moduleIdentifier, object userState) {
            if ((this.GetModuleByIdentifierOperationCompleted == null)) {
                this.GetModuleByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetModuleByIdentifierOperationCompleted);
            }
            this.InvokeAsync("GetModuleByIdentifier", new object[] {
                        token,
                        moduleIdentifier}, this.GetModuleByIdentifierOperationCompleted, userState);
        }
        
        private void OnGetModuleByIdentifierOperationCompleted(object arg) {
            if ((this.GetModuleByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetModuleByIdentifierCompleted(this, new GetModuleByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadComplexityThresholds", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Threshold[] ReadComplexityThresholds(string token, int rule_module_id) {
            object[] results = this.Invoke("ReadComplexityThresholds", new object[] {
                        token,
                        rule_module_id});
            return ((Threshold[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadComplexityThresholds(string token, int rule_module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadComplexityThresholds", new object[] {
                        token,
                        rule_module_id}, callback, asyncState);
        }
        
        public Threshold[] EndReadComplexityThresholds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Threshold[])(results[0]));
        }
        
        public void ReadComplexityThresholdsAsync(string token, int rule_module_id) {
            this.ReadComplexityThresholdsAsync(token, rule_module_id, null);
        }
        
        public void ReadComplexityThresholdsAsync(string token, int rule_module_id, object userState) {
            if ((this.ReadComplexityThresholdsOperationCompleted == null)) {
                this.ReadComplexityThresholdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadComplexityThresholdsOperationCompleted);
            }
            this.InvokeAsync("ReadComplexityThresholds", new object[] {
                        token,
                        rule_module_id}, this.ReadComplexityThresholdsOperationCompleted, userState);
        }
        
        private void OnReadComplexityThresholdsOperationCompleted(object arg) {
            if ((this.ReadComplexityThresholdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadComplexityThresholdsCompleted(this, new ReadComplexityThresholdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateComplexityThresholds", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Threshold[] UpdateComplexityThresholds(string token, int rule_module_id, Threshold[] thresholds) {
            object[] results = this.Invoke("UpdateComplexityThresholds", new object[] {
                        token,
                        rule_module_id,
                        thresholds});
            return ((Threshold[])(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateComplexityThresholds(string token, int rule_module_id, Threshold[] thresholds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateComplexityThresholds", new object[] {
                        token,
                        rule_module_id,
                        thresholds}, callback, asyncState);
        }
        
        public Threshold[] EndUpdateComplexityThresholds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Threshold[])(results[0]));
        }
        
        public void UpdateComplexityThresholdsAsync(string token, int rule_module_id, Threshold[] thresholds) {
            this.UpdateComplexityThresholdsAsync(token, rule_module_id, thresholds, null);
        }
        
        public void UpdateComplexityThresholdsAsync(string token, int rule_module_id, Threshold[] thresholds, object userState) {
            if ((this.UpdateComplexityThresholdsOperationCompleted == null)) {
                this.UpdateComplexityThresholdsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateComplexityThresholdsOperationCompleted);
            }
            this.InvokeAsync("UpdateComplexityThresholds", new object[] {
                        token,
                        rule_module_id,
                        thresholds}, this.UpdateComplexityThresholdsOperationCompleted, userState);
        }
        
        private void OnUpdateComplexityThresholdsOperationCompleted(object arg) {
            if ((this.UpdateComplexityThresholdsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateComplexityThresholdsCompleted(this, new UpdateComplexityThresholdsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadRuleGroups", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleGroup[] ReadRuleGroups(string token, int rule_module_id) {
            object[] results = this.Invoke("ReadRuleGroups", new object[] {
                        token,
                        rule_module_id});
            return ((RuleGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadRuleGroups(string token, int rule_module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadRuleGroups", new object[] {
                        token,
                        rule_module_id}, callback, asyncState);
        }
        
        public RuleGroup[] EndReadRuleGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleGroup[])(results[0]));
        }
        
        public void ReadRuleGroupsAsync(string token, int rule_module_id) {
            this.ReadRuleGroupsAsync(token, rule_module_id, null);
        }
        
        public void ReadRuleGroupsAsync(string token, int rule_module_id, object userState) {
            if ((this.ReadRuleGroupsOperationCompleted == null)) {
                this.ReadRuleGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadRuleGroupsOperationCompleted);
            }
            this.InvokeAsync("ReadRuleGroups", new object[] {
                        token,
                        rule_module_id}, this.ReadRuleGroupsOperationCompleted, userState);
        }
        
        private void OnReadRuleGroupsOperationCompleted(object arg) {
            if ((this.ReadRuleGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadRuleGroupsCompleted(this, new ReadRuleGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadRuleCustomisations", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleCustomisation[] ReadRuleCustomisations(string token, int rule_module_id) {
            object[] results = this.Invoke("ReadRuleCustomisations", new object[] {
                        token,
                        rule_module_id});
            return ((RuleCustomisation[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadRuleCustomisations(string token, int rule_module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadRuleCustomisations", new object[] {
                        token,
                        rule_module_id}, callback, asyncState);
        }
        
        public RuleCustomisation[] EndReadRuleCustomisations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleCustomisation[])(results[0]));
        }
        
        public void ReadRuleCustomisationsAsync(string token, int rule_module_id) {
            this.ReadRuleCustomisationsAsync(token, rule_module_id, null);
        }
        
        public void ReadRuleCustomisationsAsync(string token, int rule_module_id, object userState) {
            if ((this.ReadRuleCustomisationsOperationCompleted == null)) {
                this.ReadRuleCustomisationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadRuleCustomisationsOperationCompleted);
            }
            this.InvokeAsync("ReadRuleCustomisations", new object[] {
                        token,
                        rule_module_id}, this.ReadRuleCustomisationsOperationCompleted, userState);
        }
        
        private void OnReadRuleCustomisationsOperationCompleted(object arg) {
            if ((this.ReadRuleCustomisationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadRuleCustomisationsCompleted(this, new ReadRuleCustomisationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadRuleGroupRules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rule[] ReadRuleGroupRules(string token, int rule_module_id, string rule_group_identifier) {
            object[] results = this.Invoke("ReadRuleGroupRules", new object[] {
                        token,
                        rule_module_id,
                        rule_group_identifier});
            return ((Rule[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadRuleGroupRules(string token, int rule_module_id, string rule_group_identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadRuleGroupRules", new object[] {
                        token,
                        rule_module_id,
                        rule_group_identifier}, callback, asyncState);
        }
        
        public Rule[] EndReadRuleGroupRules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Rule[])(results[0]));
        }
        
        public void ReadRuleGroupRulesAsync(string token, int rule_module_id, string rule_group_identifier) {
            this.ReadRuleGroupRulesAsync(token, rule_module_id, rule_group_identifier, null);
        }
        
        public void ReadRuleGroupRulesAsync(string token, int rule_module_id, string rule_group_identifier, object userState) {
            if ((this.ReadRuleGroupRulesOperationCompleted == null)) {
                this.ReadRuleGroupRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadRuleGroupRulesOperationCompleted);
            }
            this.InvokeAsync("ReadRuleGroupRules", new object[] {
                        token,
                        rule_module_id,
                        rule_group_identifier}, this.ReadRuleGroupRulesOperationCompleted, userState);
        }
        
        private void OnReadRuleGroupRulesOperationCompleted(object arg) {
            if ((this.ReadRuleGroupRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadRuleGroupRulesCompleted(this, new ReadRuleGroupRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetReportAnalysisStates", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DashboardReports GetReportAnalysisStates(string token) {
            object[] results = this.Invoke("GetReportAnalysisStates", new object[] {
                        token});
            return ((DashboardReports)(results[0]));
        }
        
        public System.IAsyncResult BeginGetReportAnalysisStates(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReportAnalysisStates", new object[] {
                        token}, callback, asyncState);
        }
        
        public DashboardReports EndGetReportAnalysisStates(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DashboardReports)(results[0]));
        }
        
        public void GetReportAnalysisStatesAsync(string token) {
            this.GetReportAnalysisStatesAsync(token, null);
        }
        
        public void GetReportAnalysisStatesAsync(string token, object userState) {
            if ((this.GetReportAnalysisStatesOperationCompleted == null)) {
                this.GetReportAnalysisStatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReportAnalysisStatesOperationCompleted);
            }
            this.InvokeAsync("GetReportAnalysisStates", new object[] {
                        token}, this.GetReportAnalysisStatesOperationCompleted, userState);
        }
        
        private void OnGetReportAnalysisStatesOperationCompleted(object arg) {
            if ((this.GetReportAnalysisStatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReportAnalysisStatesCompleted(this, new GetReportAnalysisStatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadModuleOSFamilies", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ModuleOSDependancyItem[] ReadModuleOSFamilies(string token) {
            object[] results = this.Invoke("ReadModuleOSFamilies", new object[] {
                        token});
            return ((ModuleOSDependancyItem[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadModuleOSFamilies(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadModuleOSFamilies", new object[] {
                        token}, callback, asyncState);
        }
        
        public ModuleOSDependancyItem[] EndReadModuleOSFamilies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ModuleOSDependancyItem[])(results[0]));
        }
        
        public void ReadModuleOSFamiliesAsync(string token) {
            this.ReadModuleOSFamiliesAsync(token, null);
        }
        
        public void ReadModuleOSFamiliesAsync(string token, object userState) {
            if ((this.ReadModuleOSFamiliesOperationCompleted == null)) {
                this.ReadModuleOSFamiliesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadModuleOSFamiliesOperationCompleted);
            }
            this.InvokeAsync("ReadModuleOSFamilies", new object[] {
                        token}, this.ReadModuleOSFamiliesOperationCompleted, userState);
        }
        
        private void OnReadModuleOSFamiliesOperationCompleted(object arg) {
            if ((this.ReadModuleOSFamiliesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadModuleOSFamiliesCompleted(this, new ReadModuleOSFamiliesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/RetrieveCompletedRules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TaskRule[] RetrieveCompletedRules(string token, int task_id) {
            object[] results = this.Invoke("RetrieveCompletedRules", new object[] {
                        token,
                        task_id});
            return ((TaskRule[])(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveCompletedRules(string token, int task_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveCompletedRules", new object[] {
                        token,
                        task_id}, callback, asyncState);
        }
        
        public TaskRule[] EndRetrieveCompletedRules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TaskRule[])(results[0]));
        }
        
        public void RetrieveCompletedRulesAsync(string token, int task_id) {
            this.RetrieveCompletedRulesAsync(token, task_id, null);
        }
        
        public void RetrieveCompletedRulesAsync(string token, int task_id, object userState) {
            if ((this.RetrieveCompletedRulesOperationCompleted == null)) {
                this.RetrieveCompletedRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveCompletedRulesOperationCompleted);
            }
            this.InvokeAsync("RetrieveCompletedRules", new object[] {
                        token,
                        task_id}, this.RetrieveCompletedRulesOperationCompleted, userState);
        }
        
        private void OnRetrieveCompletedRulesOperationCompleted(object arg) {
            if ((this.RetrieveCompletedRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveCompletedRulesCompleted(this, new RetrieveCompletedRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateRuleModules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateRuleModules(string token, RuleModule[] entities) {
            this.Invoke("UpdateRuleModules", new object[] {
                        token,
                        entities});
        }
        
        public System.IAsyncResult BeginUpdateRuleModules(string token, RuleModule[] entities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRuleModules", new object[] {
                        token,
                        entities}, callback, asyncState);
        }
        
        public void EndUpdateRuleModules(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRuleModulesAsync(string token, RuleModule[] entities) {
            this.UpdateRuleModulesAsync(token, entities, null);
        }
        
        public void UpdateRuleModulesAsync(string token, RuleModule[] entities, object userState) {
            if ((this.UpdateRuleModulesOperationCompleted == null)) {
                this.UpdateRuleModulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRuleModulesOperationCompleted);
            }
            this.InvokeAsync("UpdateRuleModules", new object[] {
                        token,
                        entities}, this.UpdateRuleModulesOperationCompleted, userState);
        }
        
        private void OnUpdateRuleModulesOperationCompleted(object arg) {
            if ((this.UpdateRuleModulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRuleModulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateRules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateRules(string token, int rule_module_id, Rule[] entities) {
            this.Invoke("UpdateRules", new object[] {
                        token,
                        rule_module_id,
                        entities});
        }
        
        public System.IAsyncResult BeginUpdateRules(string token, int rule_module_id, Rule[] entities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRules", new object[] {
                        token,
                        rule_module_id,
                        entities}, callback, asyncState);
        }
        
        public void EndUpdateRules(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRulesAsync(string token, int rule_module_id, Rule[] entities) {
            this.UpdateRulesAsync(token, rule_module_id, entities, null);
        }
        
        public void UpdateRulesAsync(string token, int rule_module_id, Rule[] entities, object userState) {
            if ((this.UpdateRulesOperationCompleted == null)) {
                this.UpdateRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRulesOperationCompleted);
            }
            this.InvokeAsync("UpdateRules", new object[] {
                        token,
                        rule_module_id,
                        entities}, this.UpdateRulesOperationCompleted, userState);
        }
        
        private void OnUpdateRulesOperationCompleted(object arg) {
            if ((this.UpdateRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateRuleGroups", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateRuleGroups(string token, int rule_module_id, RuleGroup[] entities) {
            this.Invoke("UpdateRuleGroups", new object[] {
                        token,
                        rule_module_id,
                        entities});
        }
        
        public System.IAsyncResult BeginUpdateRuleGroups(string token, int rule_module_id, RuleGroup[] entities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRuleGroups", new object[] {
                        token,
                        rule_module_id,
                        entities}, callback, asyncState);
        }
        
        public void EndUpdateRuleGroups(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRuleGroupsAsync(string token, int rule_module_id, RuleGroup[] entities) {
            this.UpdateRuleGroupsAsync(token, rule_module_id, entities, null);
        }
        
        public void UpdateRuleGroupsAsync(string token, int rule_module_id, RuleGroup[] entities, object userState) {
            if ((this.UpdateRuleGroupsOperationCompleted == null)) {
                this.UpdateRuleGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRuleGroupsOperationCompleted);
            }
            this.InvokeAsync("UpdateRuleGroups", new object[] {
                        token,
                        rule_module_id,
                        entities}, this.UpdateRuleGroupsOperationCompleted, userState);
        }
        
        private void OnUpdateRuleGroupsOperationCompleted(object arg) {
            if ((this.UpdateRuleGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRuleGroupsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/Hash", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Hash(string token) {
            object[] results = this.Invoke("Hash", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginHash(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Hash", new object[] {
                        token}, callback, asyncState);
        }
        
        public string EndHash(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void HashAsync(string token) {
            this.HashAsync(token, null);
        }
        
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadModulesGroupsRulesCustomisations", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("bolo_modules")]
        public RuleModule[] ReadModulesGroupsRulesCustomisations(string token, ref string hash, out RuleGroup[] bolo_groups, out Rule[] bolo_rules, out ReportCustomisation[] bolo_customisations, out Attribute[] bolo_attributes) {
            object[] results = this.Invoke("ReadModulesGroupsRulesCustomisations", new object[] {
                        token,
                        hash});
            hash = ((string)(results[1]));
            bolo_groups = ((RuleGroup[])(results[2]));
            bolo_rules = ((Rule[])(results[3]));
            bolo_customisations = ((ReportCustomisation[])(results[4]));
            bolo_attributes = ((Attribute[])(results[5]));
            return ((RuleModule[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadModulesGroupsRulesCustomisations(string token, string hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadModulesGroupsRulesCustomisations", new object[] {
                        token,
                        hash}, callback, asyncState);
        }
        
        public RuleModule[] EndReadModulesGroupsRulesCustomisations(System.IAsyncResult asyncResult, out string hash, out RuleGroup[] bolo_groups, out Rule[] bolo_rules, out ReportCustomisation[] bolo_customisations, out Attribute[] bolo_attributes) {
            object[] results = this.EndInvoke(asyncResult);
            hash = ((string)(results[1]));
            bolo_groups = ((RuleGroup[])(results[2]));
            bolo_rules = ((Rule[])(results[3]));
            bolo_customisations = ((ReportCustomisation[])(results[4]));
            bolo_attributes = ((Attribute[])(results[5]));
            return ((RuleModule[])(results[0]));
        }
        
        public void ReadModulesGroupsRulesCustomisationsAsync(string token, string hash) {
            this.ReadModulesGroupsRulesCustomisationsAsync(token, hash, null);
        }
        
        public void ReadModulesGroupsRulesCustomisationsAsync(string token, string hash, object userState) {
            if ((this.ReadModulesGroupsRulesCustomisationsOperationCompleted == null)) {
                this.ReadModulesGroupsRulesCustomisationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadModulesGroupsRulesCustomisationsOperationCompleted);
            }
            this.InvokeAsync("ReadModulesGroupsRulesCustomisations", new object[] {
                        token,
                        hash}, this.ReadModulesGroupsRulesCustomisationsOperationCompleted, userState);
        }
        
        private void OnReadModulesGroupsRulesCustomisationsOperationCompleted(object arg) {
            if ((this.ReadModulesGroupsRulesCustomisationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadModulesGroupsRulesCustomisationsCompleted(this, new ReadModulesGroupsRulesCustomisationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ModuleCustomisationHash", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ModuleCustomisationHash(string token) {
            object[] results = this.Invoke("ModuleCustomisationHash", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginModuleCustomisationHash(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ModuleCustomisationHash", new object[] {
                        token}, callback, asyncState);
        }
        
        public string EndModuleCustomisationHash(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void ModuleCustomisationHashAsync(string token) {
            this.ModuleCustomisationHashAsync(token, null);
        }
        
        public void ModuleCustomisationHashAsync(string token, object userState) {
            if ((this.ModuleCustomisationHashOperationCompleted == null)) {
                this.ModuleCustomisationHashOperationCompleted = new System.Threading.SendOrPostCallback(this.OnModuleCustomisationHashOperationCompleted);
            }
            this.InvokeAsync("ModuleCustomisationHash", new object[] {
                        token}, this.ModuleCustomisationHashOperationCompleted, userState);
        }
        
        private void OnModuleCustomisationHashOperationCompleted(object arg) {
            if ((this.ModuleCustomisationHashCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ModuleCustomisationHashCompleted(this, new ModuleCustomisationHashCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadModuleThresholdApplicationComplexities", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationComplexity[] ReadModuleThresholdApplicationComplexities(string token, int module_id, ref Threshold[] thresholds, string app_ids) {
            object[] results = this.Invoke("ReadModuleThresholdApplicationComplexities", new object[] {
                        token,
                        module_id,
                        thresholds,
                        app_ids});
            thresholds = ((Threshold[])(results[1]));
            return ((ApplicationComplexity[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadModuleThresholdApplicationComplexities(string token, int module_id, Threshold[] thresholds, string app_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadModuleThresholdApplicationComplexities", new object[] {
                        token,
                        module_id,
                        thresholds,
                        app_ids}, callback, asyncState);
        }
        
        public ApplicationComplexity[] EndReadModuleThresholdApplicationComplexities(System.IAsyncResult asyncResult, out Threshold[] thresholds) {
            object[] results = this.EndInvoke(asyncResult);
            thresholds = ((Threshold[])(results[1]));
            return ((ApplicationComplexity[])(results[0]));
        }
        
        public void ReadModuleThresholdApplicationComplexitiesAsync(string token, int module_id, Threshold[] thresholds, string app_ids) {
            this.ReadModuleThresholdApplicationComplexitiesAsync(token, module_id, thresholds, app_ids, null);
        }
        
        public void ReadModuleThresholdApplicationComplexitiesAsync(string token, int module_id, Threshold[] thresholds, string app_ids, object userState) {
            if ((this.ReadModuleThresholdApplicationComplexitiesOperationCompleted == null)) {
                this.ReadModuleThresholdApplicationComplexitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadModuleThresholdApplicationComplexitiesOperationCompleted);
            }
            this.InvokeAsync("ReadModuleThresholdApplicationComplexities", new object[] {
                        token,
                        module_id,
                        thresholds,
                        app_ids}, this.ReadModuleThresholdApplicationComplexitiesOperationCompleted, userState);
        }
        
        private void OnReadModuleThresholdApplicationComplexitiesOperationCompleted(object arg) {
            if ((this.ReadModuleThresholdApplicationComplexitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadModuleThresholdApplicationComplexitiesCompleted(this, new ReadModuleThresholdApplicationComplexitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadModuleApplicationComplexities", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationComplexity[] ReadModuleApplicationComplexities(string token, int module_id, string app_ids) {
            object[] results = this.Invoke("ReadModuleApplicationComplexities", new object[] {
                        token,
                        module_id,
                        app_ids});
            return ((ApplicationComplexity[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadModuleApplicationComplexities(string token, int module_id, string app_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadModuleApplicationComplexities", new object[] {
                        token,
                        module_id,
                        app_ids}, callback, asyncState);
        }
        
        public ApplicationComplexity[] EndReadModuleApplicationComplexities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationComplexity[])(results[0]));
        }
        
        public void ReadModuleApplicationComplexitiesAsync(string token, int module_id, string app_ids) {
            this.ReadModuleApplicationComplexitiesAsync(token, module_id, app_ids, null);
        }
        
        public void ReadModuleApplicationComplexitiesAsync(string token, int module_id, string app_ids, object userState) {
            if ((this.ReadModuleApplicationComplexitiesOperationCompleted == null)) {
                this.ReadModuleApplicationComplexitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadModuleApplicationComplexitiesOperationCompleted);
            }
            this.InvokeAsync("ReadModuleApplicationComplexities", new object[] {
                        token,
                        module_id,
                        app_ids}, this.ReadModuleApplicationComplexitiesOperationCompleted, userState);
        }
        
        private void OnReadModuleApplicationComplexitiesOperationCompleted(object arg) {
            if ((this.ReadModuleApplicationComplexitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadModuleApplicationComplexitiesCompleted(this, new ReadModuleApplicationComplexitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadSettings", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Setting[] ReadSettings(string token, int module_id, string[] names) {
            object[] results = this.Invoke("ReadSettings", new object[] {
                        token,
                        module_id,
                        names});
            return ((Setting[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadSettings(string token, int module_id, string[] names, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSettings", new object[] {
                        token,
                        module_id,
                        names}, callback, asyncState);
        }
        
        public Setting[] EndReadSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Setting[])(results[0]));
        }
        
        public void ReadSettingsAsync(string token, int module_id, string[] names) {
            this.ReadSettingsAsync(token, module_id, names, null);
        }
        
        public void ReadSettingsAsync(string token, int module_id, string[] names, object userState) {
            if ((this.ReadSettingsOperationCompleted == null)) {
                this.ReadSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSettingsOperationCompleted);
            }
            this.InvokeAsync("ReadSettings", new object[] {
                        token,
                        module_id,
                        names}, this.ReadSettingsOperationCompleted, userState);
        }
        
        private void OnReadSettingsOperationCompleted(object arg) {
            if ((this.ReadSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSettingsCompleted(this, new ReadSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SetSettings", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSettings(string token, int module_id, Setting[] settings) {
            this.Invoke("SetSettings", new object[] {
                        token,
                        module_id,
                        settings});
        }
        
        public System.IAsyncResult BeginSetSettings(string token, int module_id, Setting[] settings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSettings", new object[] {
                        token,
                        module_id,
                        settings}, callback, asyncState);
        }
        
        public void EndSetSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetSettingsAsync(string token, int module_id, Setting[] settings) {
            this.SetSettingsAsync(token, module_id, settings, null);
        }
        
        public void SetSettingsAsync(string token, int module_id, Setting[] settings, object userState) {
            if ((this.SetSettingsOperationCompleted == null)) {
                this.SetSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSettingsOperationCompleted);
            }
            this.InvokeAsync("SetSettings", new object[] {
                        token,
                        module_id,
                        settings}, this.SetSettingsOperationCompleted, userState);
        }
        
        private void OnSetSettingsOperationCompleted(object arg) {
            if ((this.SetSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/DeleteSettings", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSettings(string token, int module_id, string[] names) {
            this.Invoke("DeleteSettings", new object[] {
                        token,
                        module_id,
                        names});
        }
        
        public System.IAsyncResult BeginDeleteSettings(string token, int module_id, string[] names, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSettings", new object[] {
                        token,
                        module_id,
                        names}, callback, asyncState);
        }
        
        public void EndDeleteSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSettingsAsync(string token, int module_id, string[] names) {
            this.DeleteSettingsAsync(token, module_id, names, null);
        }
        
        public void DeleteSettingsAsync(string token, int module_id, string[] names, object userState) {
            if ((this.DeleteSettingsOperationCompleted == null)) {
                this.DeleteSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSettingsOperationCompleted);
            }
            this.InvokeAsync("DeleteSettings", new object[] {
                        token,
                        module_id,
                        names}, this.DeleteSettingsOperationCompleted, userState);
        }
        
        private void OnDeleteSettingsOperationCompleted(object arg) {
            if ((this.DeleteSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ExportXml", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode ExportXml(string token, int[] module_ids, SerializationFlagsEnum flags, string[] calc_property_names) {
            object[] results = this.Invoke("ExportXml", new object[] {
                        token,
                        module_ids,
                        flags,
                        calc_property_names});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public System.IAsyncResult BeginExportXml(string token, int[] module_ids, SerializationFlagsEnum flags, string[] calc_property_names, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExportXml", new object[] {
                        token,
                        module_ids,
                        flags,
                        calc_property_names}, callback, asyncState);
        }
        
        public System.Xml.XmlNode EndExportXml(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public void ExportXmlAsync(string token, int[] module_ids, SerializationFlagsEnum flags, string[] calc_property_names) {
            this.ExportXmlAsync(token, module_ids, flags, calc_property_names, null);
        }
        
        public void ExportXmlAsync(string token, int[] module_ids, SerializationFlagsEnum flags, string[] calc_property_names, object userState) {
            if ((this.ExportXmlOperationCompleted == null)) {
                this.ExportXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportXmlOperationCompleted);
            }
            this.InvokeAsync("ExportXml", new object[] {
                        token,
                        module_ids,
                        flags,
                        calc_property_names}, this.ExportXmlOperationCompleted, userState);
        }
        
        private void OnExportXmlOperationCompleted(object arg) {
            if ((this.ExportXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportXmlCompleted(this, new ExportXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ImportXml", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ImportXml(string token, int[] module_ids, System.Xml.XmlNode xml, SerializationFlagsEnum flags) {
            this.Invoke("ImportXml", new object[] {
                        token,
                        module_ids,
                        xml,
                        flags});
        }
        
        public System.IAsyncResult BeginImportXml(string token, int[] module_ids, System.Xml.XmlNode xml, SerializationFlagsEnum flags, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ImportXml", new object[] {
                        token,
                        module_ids,
                        xml,
                        flags}, callback, asyncState);
        }
        
        public void EndImportXml(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ImportXmlAsync(string token, int[] module_ids, System.Xml.XmlNode xml, SerializationFlagsEnum flags) {
            this.ImportXmlAsync(token, module_ids, xml, flags, null);
        }
        
        public void ImportXmlAsync(string token, int[] module_ids, System.Xml.XmlNode xml, SerializationFlagsEnum flags, object userState) {
            if ((this.ImportXmlOperationCompleted == null)) {
                this.ImportXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportXmlOperationCompleted);
            }
            this.InvokeAsync("ImportXml", new object[] {
                        token,
                        module_ids,
                        xml,
                        flags}, this.ImportXmlOperationCompleted, userState);
        }
        
        private void OnImportXmlOperationCompleted(object arg) {
            if ((this.ImportXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportXmlCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/RetrieveRuleModuleDataTable", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleModuleDataSet RetrieveRuleModuleDataTable(string token) {
            object[] results = this.Invoke("RetrieveRuleModuleDataTable", new object[] {
                        token});
            return ((RuleModuleDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveRuleModuleDataTable(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveRuleModuleDataTable", new object[] {
                        token}, callback, asyncState);
        }
        
        public RuleModuleDataSet EndRetrieveRuleModuleDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleModuleDataSet)(results[0]));
        }
        
        public void RetrieveRuleModuleDataTableAsync(string token) {
            this.RetrieveRuleModuleDataTableAsync(token, null);
        }
        
        public void RetrieveRuleModuleDataTableAsync(string token, object userState) {
            if ((this.RetrieveRuleModuleDataTableOperationCompleted == null)) {
                this.RetrieveRuleModuleDataTableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveRuleModuleDataTableOperationCompleted);
            }
            this.InvokeAsync("RetrieveRuleModuleDataTable", new object[] {
                        token}, this.RetrieveRuleModuleDataTableOperationCompleted, userState);
        }
        
        private void OnRetrieveRuleModuleDataTableOperationCompleted(object arg) {
            if ((this.RetrieveRuleModuleDataTableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveRuleModuleDataTableCompleted(this, new RetrieveRuleModuleDataTableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateRuleModuleDataTable", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateRuleModuleDataTable(string token, RuleModuleDataSet updateDataSet) {
            object[] results = this.Invoke("UpdateRuleModuleDataTable", new object[] {
                        token,
                        updateDataSet});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateRuleModuleDataTable(string token, RuleModuleDataSet updateDataSet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRuleModuleDataTable", new object[] {
                        token,
                        updateDataSet}, callback, asyncState);
        }
        
        public bool EndUpdateRuleModuleDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateRuleModuleDataTableAsync(string token, RuleModuleDataSet updateDataSet) {
            this.UpdateRuleModuleDataTableAsync(token, updateDataSet, null);
        }
        
        public void UpdateRuleModuleDataTableAsync(string token, RuleModuleDataSet updateDataSet, object userState) {
            if ((this.UpdateRuleModuleDataTableOperationCompleted == null)) {
                this.UpdateRuleModuleDataTableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRuleModuleDataTableOperationCompleted);
            }
            this.InvokeAsync("UpdateRuleModuleDataTable", new object[] {
                        token,
                        updateDataSet}, this.UpdateRuleModuleDataTableOperationCompleted, userState);
        }
        
        private void OnUpdateRuleModuleDataTableOperationCompleted(object arg) {
            if ((this.UpdateRuleModuleDataTableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRuleModuleDataTableCompleted(this, new UpdateRuleModuleDataTableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateOQRuleGroupTDS", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateOQRuleGroupTDS(string token, RuleModuleDataSet groupDataSet) {
            object[] results = this.Invoke("CreateOQRuleGroupTDS", new object[] {
                        token,
                        groupDataSet});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateOQRuleGroupTDS(string token, RuleModuleDataSet groupDataSet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateOQRuleGroupTDS", new object[] {
                        token,
                        groupDataSet}, callback, asyncState);
        }
        
        public int EndCreateOQRuleGroupTDS(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void CreateOQRuleGroupTDSAsync(string token, RuleModuleDataSet groupDataSet) {
            this.CreateOQRuleGroupTDSAsync(token, groupDataSet, null);
        }
        
        public void CreateOQRuleGroupTDSAsync(string token, RuleModuleDataSet groupDataSet, object userState) {
            if ((this.CreateOQRuleGroupTDSOperationCompleted == null)) {
                this.CreateOQRuleGroupTDSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOQRuleGroupTDSOperationCompleted);
            }
            this.InvokeAsync("CreateOQRuleGroupTDS", new object[] {
                        token,
                        groupDataSet}, this.CreateOQRuleGroupTDSOperationCompleted, userState);
        }
        
        private void OnCreateOQRuleGroupTDSOperationCompleted(object arg) {
            if ((this.CreateOQRuleGroupTDSCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateOQRuleGroupTDSCompleted(this, new CreateOQRuleGroupTDSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ApplyOpenQueryChanges", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ApplyOpenQueryChanges(string token) {
            this.Invoke("ApplyOpenQueryChanges", new object[] {
                        token});
        }
        
        public System.IAsyncResult BeginApplyOpenQueryChanges(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ApplyOpenQueryChanges", new object[] {
                        token}, callback, asyncState);
        }
        
        public void EndApplyOpenQueryChanges(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ApplyOpenQueryChangesAsync(string token) {
            this.ApplyOpenQueryChangesAsync(token, null);
        }
        
        public void ApplyOpenQueryChangesAsync(string token, object userState) {
            if ((this.ApplyOpenQueryChangesOperationCompleted == null)) {
                this.ApplyOpenQueryChangesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnApplyOpenQueryChangesOperationCompleted);
            }
            this.InvokeAsync("ApplyOpenQueryChanges", new object[] {
                        token}, this.ApplyOpenQueryChangesOperationCompleted, userState);
        }
        
        private void OnApplyOpenQueryChangesOperationCompleted(object arg) {
            if ((this.ApplyOpenQueryChangesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ApplyOpenQueryChangesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateTemplatedOQRuleGroupWithGivenRules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomReportRuleCreationResult[] CreateTemplatedOQRuleGroupWithGivenRules(string token, int existing_rule_group_id, int module_id, int[] rulesIds) {
            object[] results = this.Invoke("CreateTemplatedOQRuleGroupWithGivenRules", new object[] {
                        token,
                        existing_rule_group_id,
                        module_id,
                        rulesIds});
            return ((CustomReportRuleCreationResult[])(results[0]));
        }
        
        public System.IAsyncResult BeginCreateTemplatedOQRuleGroupWithGivenRules(string token, int existing_rule_group_id, int module_id, int[] rulesIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTemplatedOQRuleGroupWithGivenRules", new object[] {
                        token,
                        existing_rule_group_id,
                        module_id,
                        rulesIds}, callback, asyncState);
        }
        
        public CustomReportRuleCreationResult[] EndCreateTemplatedOQRuleGroupWithGivenRules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CustomReportRuleCreationResult[])(results[0]));
        }
        
        public void CreateTemplatedOQRuleGroupWithGivenRulesAsync(string token, int existing_rule_group_id, int module_id, int[] rulesIds) {
            this.CreateTemplatedOQRuleGroupWithGivenRulesAsync(token, existing_rule_group_id, module_id, rulesIds, null);
        }
        
        public void CreateTemplatedOQRuleGroupWithGivenRulesAsync(string token, int existing_rule_group_id, int module_id, int[] rulesIds, object userState) {
            if ((this.CreateTemplatedOQRuleGroupWithGivenRulesOperationCompleted == null)) {
                this.CreateTemplatedOQRuleGroupWithGivenRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTemplatedOQRuleGroupWithGivenRulesOperationCompleted);
            }
            this.InvokeAsync("CreateTemplatedOQRuleGroupWithGivenRules", new object[] {
                        token,
                        existing_rule_group_id,
                        module_id,
                        rulesIds}, this.CreateTemplatedOQRuleGroupWithGivenRulesOperationCompleted, userState);
        }
        
        private void OnCreateTemplatedOQRuleGroupWithGivenRulesOperationCompleted(object arg) {
            if ((this.CreateTemplatedOQRuleGroupWithGivenRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTemplatedOQRuleGroupWithGivenRulesCompleted(this, new CreateTemplatedOQRuleGroupWithGivenRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateTemplatedOQRuleGroup", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomReportRuleCreationResult[] CreateTemplatedOQRuleGroup(string token, int existing_rule_group_id, int module_id) {
            object[] results = this.Invoke("CreateTemplatedOQRuleGroup", new object[] {
                        token,
                        existing_rule_group_id,
                        module_id});
            return ((CustomReportRuleCreationResult[])(results[0]));
        }
        
        public System.IAsyncResult BeginCreateTemplatedOQRuleGroup(string token, int existing_rule_group_id, int module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTemplatedOQRuleGroup", new object[] {
                        token,
                        existing_rule_group_id,
                        module_id}, callback, asyncState);
        }
        
        public CustomReportRuleCreationResult[] EndCreateTemplatedOQRuleGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CustomReportRuleCreationResult[])(results[0]));
        }
        
        public void CreateTemplatedOQRuleGroupAsync(string token, int existing_rule_group_id, int module_id) {
            this.CreateTemplatedOQRuleGroupAsync(token, existing_rule_group_id, module_id, null);
        }
        
        public void CreateTemplatedOQRuleGroupAsync(string token, int existing_rule_group_id, int module_id, object userState) {
            if ((this.CreateTemplatedOQRuleGroupOperationCompleted == null)) {
                this.CreateTemplatedOQRuleGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTemplatedOQRuleGroupOperationCompleted);
            }
            this.InvokeAsync("CreateTemplatedOQRuleGroup", new object[] {
                        token,
                        existing_rule_group_id,
                        module_id}, this.CreateTemplatedOQRuleGroupOperationCompleted, userState);
        }
        
        private void OnCreateTemplatedOQRuleGroupOperationCompleted(object arg) {
            if ((this.CreateTemplatedOQRuleGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTemplatedOQRuleGroupCompleted(this, new CreateTemplatedOQRuleGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateOQRuleModule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateOQRuleModule(string token, string modulename, string description, bool isStack) {
            object[] results = this.Invoke("CreateOQRuleModule", new object[] {
                        token,
                        modulename,
                        description,
                        isStack});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateOQRuleModule(string token, string modulename, string description, bool isStack, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateOQRuleModule", new object[] {
                        token,
                        modulename,
                        description,
                        isStack}, callback, asyncState);
        }
        
        public int EndCreateOQRuleModule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void CreateOQRuleModuleAsync(string token, string modulename, string description, bool isStack) {
            this.CreateOQRuleModuleAsync(token, modulename, description, isStack, null);
        }
        
        public void CreateOQRuleModuleAsync(string token, string modulename, string description, bool isStack, object userState) {
            if ((this.CreateOQRuleModuleOperationCompleted == null)) {
                this.CreateOQRuleModuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOQRuleModuleOperationCompleted);
            }
            this.InvokeAsync("CreateOQRuleModule", new object[] {
                        token,
                        modulename,
                        description,
                        isStack}, this.CreateOQRuleModuleOperationCompleted, userState);
        }
        
        private void OnCreateOQRuleModuleOperationCompleted(object arg) {
            if ((this.CreateOQRuleModuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateOQRuleModuleCompleted(this, new CreateOQRuleModuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/DeleteOQRuleModule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteOQRuleModule(string token, string moduleidentifier) {
            object[] results = this.Invoke("DeleteOQRuleModule", new object[] {
                        token,
                        moduleidentifier});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteOQRuleModule(string token, string moduleidentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteOQRuleModule", new object[] {
                        token,
                        moduleidentifier}, callback, asyncState);
        }
        
        public bool EndDeleteOQRuleModule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void DeleteOQRuleModuleAsync(string token, string moduleidentifier) {
            this.DeleteOQRuleModuleAsync(token, moduleidentifier, null);
        }
        
        public void DeleteOQRuleModuleAsync(string token, string moduleidentifier, object userState) {
            if ((this.DeleteOQRuleModuleOperationCompleted == null)) {
                this.DeleteOQRuleModuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOQRuleModuleOperationCompleted);
            }
            this.InvokeAsync("DeleteOQRuleModule", new object[] {
                        token,
                        moduleidentifier}, this.DeleteOQRuleModuleOperationCompleted, userState);
        }
        
        private void OnDeleteOQRuleModuleOperationCompleted(object arg) {
            if ((this.DeleteOQRuleModuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteOQRuleModuleCompleted(this, new DeleteOQRuleModuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SetSettingsByIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSettingsByIdentifier(string token, string ruleModuleIdentifier, Setting[] settings) {
            this.Invoke("SetSettingsByIdentifier", new object[] {
                        token,
                        ruleModuleIdentifier,
                        settings});
        }
        
        public System.IAsyncResult BeginSetSettingsByIdentifier(string token, string ruleModuleIdentifier, Setting[] settings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSettingsByIdentifier", new object[] {
                        token,
                        ruleModuleIdentifier,
                        settings}, callback, asyncState);
        }
        
        public void EndSetSettingsByIdentifier(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetSettingsByIdentifierAsync(string token, string ruleModuleIdentifier, Setting[] settings) {
            this.SetSettingsByIdentifierAsync(token, ruleModuleIdentifier, settings, null);
        }
        
        public void SetSettingsByIdentifierAsync(string token, string ruleModuleIdentifier, Setting[] settings, object userState) {
            if ((this.SetSettingsByIdentifierOperationCompleted == null)) {
                this.SetSettingsByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSettingsByIdentifierOperationCompleted);
            }
            this.InvokeAsync("SetSettingsByIdentifier", new object[] {
                        token,
                        ruleModuleIdentifier,
                        settings}, this.SetSettingsByIdentifierOperationCompleted, userState);
        }
        
        private void OnSetSettingsByIdentifierOperationCompleted(object arg) {
            if ((this.SetSettingsByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSettingsByIdentifierCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SetSettingByIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSettingByIdentifier(string token, string moduleIdentifier, Setting setting) {
            this.Invoke("SetSettingByIdentifier", new object[] {
                        token,
                        moduleIdentifier,
                        setting});
        }
        
        public System.IAsyncResult BeginSetSettingByIdentifier(string token, string moduleIdentifier, Setting setting, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSettingByIdentifier", new object[] {
                        token,
                        moduleIdentifier,
                        setting}, callback, asyncState);
        }
        
        public void EndSetSettingByIdentifier(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetSettingByIdentifierAsync(string token, string moduleIdentifier, Setting setting) {
            this.SetSettingByIdentifierAsync(token, moduleIdentifier, setting, null);
        }
        
        public void SetSettingByIdentifierAsync(string token, string moduleIdentifier, Setting setting, object userState) {
            if ((this.SetSettingByIdentifierOperationCompleted == null)) {
                this.SetSettingByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSettingByIdentifierOperationCompleted);
            }
            this.InvokeAsync("SetSettingByIdentifier", new object[] {
                        token,
                        moduleIdentifier,
                        setting}, this.SetSettingByIdentifierOperationCompleted, userState);
        }
        
        private void OnSetSettingByIdentifierOperationCompleted(object arg) {
            if ((this.SetSettingByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSettingByIdentifierCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadSettingsByIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Setting[] ReadSettingsByIdentifier(string token, string ruleModuleIdentifier, string[] settingNames) {
            object[] results = this.Invoke("ReadSettingsByIdentifier", new object[] {
                        token,
                        ruleModuleIdentifier,
                        settingNames});
            return ((Setting[])(results[0]));
        }
        
        public System.IAsyncResult BeginReadSettingsByIdentifier(string token, string ruleModuleIdentifier, string[] settingNames, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSettingsByIdentifier", new object[] {
                        token,
                        ruleModuleIdentifier,
                        settingNames}, callback, asyncState);
        }
        
        public Setting[] EndReadSettingsByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Setting[])(results[0]));
        }
        
        public void ReadSettingsByIdentifierAsync(string token, string ruleModuleIdentifier, string[] settingNames) {
            this.ReadSettingsByIdentifierAsync(token, ruleModuleIdentifier, settingNames, null);
        }
        
        public void ReadSettingsByIdentifierAsync(string token, string ruleModuleIdentifier, string[] settingNames, object userState) {
            if ((this.ReadSettingsByIdentifierOperationCompleted == null)) {
                this.ReadSettingsByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSettingsByIdentifierOperationCompleted);
            }
            this.InvokeAsync("ReadSettingsByIdentifier", new object[] {
                        token,
                        ruleModuleIdentifier,
                        settingNames}, this.ReadSettingsByIdentifierOperationCompleted, userState);
        }
        
        private void OnReadSettingsByIdentifierOperationCompleted(object arg) {
            if ((this.ReadSettingsByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSettingsByIdentifierCompleted(this, new ReadSettingsByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadSettingByIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReadSettingByIdentifier(string token, string moduleIdentifier, string name) {
            object[] results = this.Invoke("ReadSettingByIdentifier", new object[] {
                        token,
                        moduleIdentifier,
                        name});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginReadSettingByIdentifier(string token, string moduleIdentifier, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadSettingByIdentifier", new object[] {
                        token,
                        moduleIdentifier,
                        name}, callback, asyncState);
        }
        
        public string EndReadSettingByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void ReadSettingByIdentifierAsync(string token, string moduleIdentifier, string name) {
            this.ReadSettingByIdentifierAsync(token, moduleIdentifier, name, null);
        }
        
        public void ReadSettingByIdentifierAsync(string token, string moduleIdentifier, string name, object userState) {
            if ((this.ReadSettingByIdentifierOperationCompleted == null)) {
                this.ReadSettingByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadSettingByIdentifierOperationCompleted);
            }
            this.InvokeAsync("ReadSettingByIdentifier", new object[] {
                        token,
                        moduleIdentifier,
                        name}, this.ReadSettingByIdentifierOperationCompleted, userState);
        }
        
        private void OnReadSettingByIdentifierOperationCompleted(object arg) {
            if ((this.ReadSettingByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadSettingByIdentifierCompleted(this, new ReadSettingByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/DeleteOQRuleGroup", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteOQRuleGroup(string token, int[] rule_group_ids) {
            object[] results = this.Invoke("DeleteOQRuleGroup", new object[] {
                        token,
                        rule_group_ids});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteOQRuleGroup(string token, int[] rule_group_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteOQRuleGroup", new object[] {
                        token,
                        rule_group_ids}, callback, asyncState);
        }
        
        public bool EndDeleteOQRuleGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void DeleteOQRuleGroupAsync(string token, int[] rule_group_ids) {
            this.DeleteOQRuleGroupAsync(token, rule_group_ids, null);
        }
        
        public void DeleteOQRuleGroupAsync(string token, int[] rule_group_ids, object userState) {
            if ((this.DeleteOQRuleGroupOperationCompleted == null)) {
                this.DeleteOQRuleGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOQRuleGroupOperationCompleted);
            }
            this.InvokeAsync("DeleteOQRuleGroup", new object[] {
                        token,
                        rule_group_ids}, this.DeleteOQRuleGroupOperationCompleted, userState);
        }
        
        private void OnDeleteOQRuleGroupOperationCompleted(object arg) {
            if ((this.DeleteOQRuleGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteOQRuleGroupCompleted(this, new DeleteOQRuleGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateOQRule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CreateOQRule(string token, Rule newoqrule, string actionidentifier, string subactionidentifier) {
            object[] results = this.Invoke("CreateOQRule", new object[] {
                        token,
                        newoqrule,
                        actionidentifier,
                        subactionidentifier});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateOQRule(string token, Rule newoqrule, string actionidentifier, string subactionidentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateOQRule", new object[] {
                        token,
                        newoqrule,
                        actionidentifier,
                        subactionidentifier}, callback, asyncState);
        }
        
        public bool EndCreateOQRule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void CreateOQRuleAsync(string token, Rule newoqrule, string actionidentifier, string subactionidentifier) {
            this.CreateOQRuleAsync(token, newoqrule, actionidentifier, subactionidentifier, null);
        }
        
        public void CreateOQRuleAsync(string token, Rule newoqrule, string actionidentifier, string subactionidentifier, object userState) {
            if ((this.CreateOQRuleOperationCompleted == null)) {
                this.CreateOQRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOQRuleOperationCompleted);
            }
            this.InvokeAsync("CreateOQRule", new object[] {
                        token,
                        newoqrule,
                        actionidentifier,
                        subactionidentifier}, this.CreateOQRuleOperationCompleted, userState);
        }
        
        private void OnCreateOQRuleOperationCompleted(object arg) {
            if ((this.CreateOQRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateOQRuleCompleted(this, new CreateOQRuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/DeleteOQRule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteOQRule(string token, int[] rule_ids) {
            object[] results = this.Invoke("DeleteOQRule", new object[] {
                        token,
                        rule_ids});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteOQRule(string token, int[] rule_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteOQRule", new object[] {
                        token,
                        rule_ids}, callback, asyncState);
        }
        
        public bool EndDeleteOQRule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void DeleteOQRuleAsync(string token, int[] rule_ids) {
            this.DeleteOQRuleAsync(token, rule_ids, null);
        }
        
        public void DeleteOQRuleAsync(string token, int[] rule_ids, object userState) {
            if ((this.DeleteOQRuleOperationCompleted == null)) {
                this.DeleteOQRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOQRuleOperationCompleted);
            }
            this.InvokeAsync("DeleteOQRule", new object[] {
                        token,
                        rule_ids}, this.DeleteOQRuleOperationCompleted, userState);
        }
        
        private void OnDeleteOQRuleOperationCompleted(object arg) {
            if ((this.DeleteOQRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteOQRuleCompleted(this, new DeleteOQRuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateOQRuleGroup", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateOQRuleGroup(string token, RuleGroup newoqrulegroup) {
            object[] results = this.Invoke("CreateOQRuleGroup", new object[] {
                        token,
                        newoqrulegroup});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateOQRuleGroup(string token, RuleGroup newoqrulegroup, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateOQRuleGroup", new object[] {
                        token,
                        newoqrulegroup}, callback, asyncState);
        }
        
        public int EndCreateOQRuleGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void CreateOQRuleGroupAsync(string token, RuleGroup newoqrulegroup) {
            this.CreateOQRuleGroupAsync(token, newoqrulegroup, null);
        }
        
        public void CreateOQRuleGroupAsync(string token, RuleGroup newoqrulegroup, object userState) {
            if ((this.CreateOQRuleGroupOperationCompleted == null)) {
                this.CreateOQRuleGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOQRuleGroupOperationCompleted);
            }
            this.InvokeAsync("CreateOQRuleGroup", new object[] {
                        token,
                        newoqrulegroup}, this.CreateOQRuleGroupOperationCompleted, userState);
        }
        
        private void OnCreateOQRuleGroupOperationCompleted(object arg) {
            if ((this.CreateOQRuleGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateOQRuleGroupCompleted(this, new CreateOQRuleGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateTemplatedOQRule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomReportRuleCreationResult CreateTemplatedOQRule(string token, int existing_rule_id, int rule_group_id, int module_id) {
            object[] results = this.Invoke("CreateTemplatedOQRule", new object[] {
                        token,
                        existing_rule_id,
                        rule_group_id,
                        module_id});
            return ((CustomReportRuleCreationResult)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateTemplatedOQRule(string token, int existing_rule_id, int rule_group_id, int module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTemplatedOQRule", new object[] {
                        token,
                        existing_rule_id,
                        rule_group_id,
                        module_id}, callback, asyncState);
        }
        
        public CustomReportRuleCreationResult EndCreateTemplatedOQRule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CustomReportRuleCreationResult)(results[0]));
        }
        
        public void CreateTemplatedOQRuleAsync(string token, int existing_rule_id, int rule_group_id, int module_id) {
            this.CreateTemplatedOQRuleAsync(token, existing_rule_id, rule_group_id, module_id, null);
        }
        
        public void CreateTemplatedOQRuleAsync(string token, int existing_rule_id, int rule_group_id, int module_id, object userState) {
            if ((this.CreateTemplatedOQRuleOperationCompleted == null)) {
                this.CreateTemplatedOQRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTemplatedOQRuleOperationCompleted);
            }
            this.InvokeAsync("CreateTemplatedOQRule", new object[] {
                        token,
                        existing_rule_id,
                        rule_group_id,
                        module_id}, this.CreateTemplatedOQRuleOperationCompleted, userState);
        }
        
        private void OnCreateTemplatedOQRuleOperationCompleted(object arg) {
            if ((this.CreateTemplatedOQRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTemplatedOQRuleCompleted(this, new CreateTemplatedOQRuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateOQAlgorithm", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateOQAlgorithm(string token, string ruleidentifier, string newsqlscript) {
            object[] results = this.Invoke("UpdateOQAlgorithm", new object[] {
                        token,
                        ruleidentifier,
                        newsqlscript});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateOQAlgorithm(string token, string ruleidentifier, string newsqlscript, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOQAlgorithm", new object[] {
                        token,
                        ruleidentifier,
                        newsqlscript}, callback, asyncState);
        }
        
        public bool EndUpdateOQAlgorithm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateOQAlgorithmAsync(string token, string ruleidentifier, string newsqlscript) {
            this.UpdateOQAlgorithmAsync(token, ruleidentifier, newsqlscript, null);
        }
        
        public void UpdateOQAlgorithmAsync(string token, string ruleidentifier, string newsqlscript, object userState) {
            if ((this.UpdateOQAlgorithmOperationCompleted == null)) {
                this.UpdateOQAlgorithmOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOQAlgorithmOperationCompleted);
            }
            this.InvokeAsync("UpdateOQAlgorithm", new object[] {
                        token,
                        ruleidentifier,
                        newsqlscript}, this.UpdateOQAlgorithmOperationCompleted, userState);
        }
        
        private void OnUpdateOQAlgorithmOperationCompleted(object arg) {
            if ((this.UpdateOQAlgorithmCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateOQAlgorithmCompleted(this, new UpdateOQAlgorithmCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateOQRuleModule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateOQRuleModule(string token, int module_id, string newname, string newdescription) {
            object[] results = this.Invoke("UpdateOQRuleModule", new object[] {
                        token,
                        module_id,
                        newname,
                        newdescription});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateOQRuleModule(string token, int module_id, string newname, string newdescription, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOQRuleModule", new object[] {
                        token,
                        module_id,
                        newname,
                        newdescription}, callback, asyncState);
        }
        
        public bool EndUpdateOQRuleModule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateOQRuleModuleAsync(string token, int module_id, string newname, string newdescription) {
            this.UpdateOQRuleModuleAsync(token, module_id, newname, newdescription, null);
        }
        
        public void UpdateOQRuleModuleAsync(string token, int module_id, string newname, string newdescription, object userState) {
            if ((this.UpdateOQRuleModuleOperationCompleted == null)) {
                this.UpdateOQRuleModuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOQRuleModuleOperationCompleted);
            }
            this.InvokeAsync("UpdateOQRuleModule", new object[] {
                        token,
                        module_id,
                        newname,
                        newdescription}, this.UpdateOQRuleModuleOperationCompleted, userState);
        }
        
        private void OnUpdateOQRuleModuleOperationCompleted(object arg) {
            if ((this.UpdateOQRuleModuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateOQRuleModuleCompleted(this, new UpdateOQRuleModuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateRuleModuleProduct", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateRuleModuleProduct(string token, int module_id, string newProduct) {
            object[] results = this.Invoke("UpdateRuleModuleProduct", new object[] {
                        token,
                        module_id,
                        newProduct});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateRuleModuleProduct(string token, int module_id, string newProduct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRuleModuleProduct", new object[] {
                        token,
                        module_id,
                        newProduct}, callback, asyncState);
        }
        
        public bool EndUpdateRuleModuleProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateRuleModuleProductAsync(string token, int module_id, string newProduct) {
            this.UpdateRuleModuleProductAsync(token, module_id, newProduct, null);
        }
        
        public void UpdateRuleModuleProductAsync(string token, int module_id, string newProduct, object userState) {
            if ((this.UpdateRuleModuleProductOperationCompleted == null)) {
                this.UpdateRuleModuleProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRuleModuleProductOperationCompleted);
            }
            this.InvokeAsync("UpdateRuleModuleProduct", new object[] {
                        token,
                        module_id,
                        newProduct}, this.UpdateRuleModuleProductOperationCompleted, userState);
        }
        
        private void OnUpdateRuleModuleProductOperationCompleted(object arg) {
            if ((this.UpdateRuleModuleProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateRuleModuleProductCompleted(this, new UpdateRuleModuleProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateOQRuleGroup", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateOQRuleGroup(string token, int rule_group_id, string newidentifier, string newname, string newdescription) {
            object[] results = this.Invoke("UpdateOQRuleGroup", new object[] {
                        token,
                        rule_group_id,
                        newidentifier,
                        newname,
                        newdescription});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateOQRuleGroup(string token, int rule_group_id, string newidentifier, string newname, string newdescription, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOQRuleGroup", new object[] {
                        token,
                        rule_group_id,
                        newidentifier,
                        newname,
                        newdescription}, callback, asyncState);
        }
        
        public bool EndUpdateOQRuleGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateOQRuleGroupAsync(string token, int rule_group_id, string newidentifier, string newname, string newdescription) {
            this.UpdateOQRuleGroupAsync(token, rule_group_id, newidentifier, newname, newdescription, null);
        }
        
        public void UpdateOQRuleGroupAsync(string token, int rule_group_id, string newidentifier, string newname, string newdescription, object userState) {
            if ((this.UpdateOQRuleGroupOperationCompleted == null)) {
                this.UpdateOQRuleGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOQRuleGroupOperationCompleted);
            }
            this.InvokeAsync("UpdateOQRuleGroup", new object[] {
                        token,
                        rule_group_id,
                        newidentifier,
                        newname,
                        newdescription}, this.UpdateOQRuleGroupOperationCompleted, userState);
        }
        
        private void OnUpdateOQRuleGroupOperationCompleted(object arg) {
            if ((this.UpdateOQRuleGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateOQRuleGroupCompleted(this, new UpdateOQRuleGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateOQRule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateOQRule(string token, int rule_id, Rule updatedoqrule, string updatedaction, string updatedsubaction) {
            object[] results = this.Invoke("UpdateOQRule", new object[] {
                        token,
                        rule_id,
                        updatedoqrule,
                        updatedaction,
                        updatedsubaction});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateOQRule(string token, int rule_id, Rule updatedoqrule, string updatedaction, string updatedsubaction, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOQRule", new object[] {
                        token,
                        rule_id,
                        updatedoqrule,
                        updatedaction,
                        updatedsubaction}, callback, asyncState);
        }
        
        public bool EndUpdateOQRule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void UpdateOQRuleAsync(string token, int rule_id, Rule updatedoqrule, string updatedaction, string updatedsubaction) {
            this.UpdateOQRuleAsync(token, rule_id, updatedoqrule, updatedaction, updatedsubaction, null);
        }
        
        public void UpdateOQRuleAsync(string token, int rule_id, Rule updatedoqrule, string updatedaction, string updatedsubaction, object userState) {
            if ((this.UpdateOQRuleOperationCompleted == null)) {
                this.UpdateOQRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOQRuleOperationCompleted);
            }
            this.InvokeAsync("UpdateOQRule", new object[] {
                        token,
                        rule_id,
                        updatedoqrule,
                        updatedaction,
                        updatedsubaction}, this.UpdateOQRuleOperationCompleted, userState);
        }
        
        private void OnUpdateOQRuleOperationCompleted(object arg) {
            if ((this.UpdateOQRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateOQRuleCompleted(this, new UpdateOQRuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SuggestedOQGroupIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SuggestedOQGroupIdentifier(string token, string proposedidentifier) {
            object[] results = this.Invoke("SuggestedOQGroupIdentifier", new object[] {
                        token,
                        proposedidentifier});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginSuggestedOQGroupIdentifier(string token, string proposedidentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SuggestedOQGroupIdentifier", new object[] {
                        token,
                        proposedidentifier}, callback, asyncState);
        }
        
        public string EndSuggestedOQGroupIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void SuggestedOQGroupIdentifierAsync(string token, string proposedidentifier) {
            this.SuggestedOQGroupIdentifierAsync(token, proposedidentifier, null);
        }
        
        public void SuggestedOQGroupIdentifierAsync(string token, string proposedidentifier, object userState) {
            if ((this.SuggestedOQGroupIdentifierOperationCompleted == null)) {
                this.SuggestedOQGroupIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSuggestedOQGroupIdentifierOperationCompleted);
            }
            this.InvokeAsync("SuggestedOQGroupIdentifier", new object[] {
                        token,
                        proposedidentifier}, this.SuggestedOQGroupIdentifierOperationCompleted, userState);
        }
        
        private void OnSuggestedOQGroupIdentifierOperationCompleted(object arg) {
            if ((this.SuggestedOQGroupIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SuggestedOQGroupIdentifierCompleted(this, new SuggestedOQGroupIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SuggestedOQRuleIdentifier", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SuggestedOQRuleIdentifier(string token, string proposedidentifier) {
            object[] results = this.Invoke("SuggestedOQRuleIdentifier", new object[] {
                        token,
                        proposedidentifier});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginSuggestedOQRuleIdentifier(string token, string proposedidentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SuggestedOQRuleIdentifier", new object[] {
                        token,
                        proposedidentifier}, callback, asyncState);
        }
        
        public string EndSuggestedOQRuleIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void SuggestedOQRuleIdentifierAsync(string token, string proposedidentifier) {
            this.SuggestedOQRuleIdentifierAsync(token, proposedidentifier, null);
        }
        
        public void SuggestedOQRuleIdentifierAsync(string token, string proposedidentifier, object userState) {
            if ((this.SuggestedOQRuleIdentifierOperationCompleted == null)) {
                this.SuggestedOQRuleIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSuggestedOQRuleIdentifierOperationCompleted);
            }
            this.InvokeAsync("SuggestedOQRuleIdentifier", new object[] {
                        token,
                        proposedidentifier}, this.SuggestedOQRuleIdentifierOperationCompleted, userState);
        }
        
        private void OnSuggestedOQRuleIdentifierOperationCompleted(object arg) {
            if ((this.SuggestedOQRuleIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SuggestedOQRuleIdentifierCompleted(this, new SuggestedOQRuleIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ExecuteOpenQuerySQL", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ExecuteOpenQuerySQL(string token, string sqltorun) {
            object[] results = this.Invoke("ExecuteOpenQuerySQL", new object[] {
                        token,
                        sqltorun});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public System.IAsyncResult BeginExecuteOpenQuerySQL(string token, string sqltorun, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExecuteOpenQuerySQL", new object[] {
                        token,
                        sqltorun}, callback, asyncState);
        }
        
        public System.Data.DataTable EndExecuteOpenQuerySQL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void ExecuteOpenQuerySQLAsync(string token, string sqltorun) {
            this.ExecuteOpenQuerySQLAsync(token, sqltorun, null);
        }
        
        public void ExecuteOpenQuerySQLAsync(string token, string sqltorun, object userState) {
            if ((this.ExecuteOpenQuerySQLOperationCompleted == null)) {
                this.ExecuteOpenQuerySQLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteOpenQuerySQLOperationCompleted);
            }
            this.InvokeAsync("ExecuteOpenQuerySQL", new object[] {
                        token,
                        sqltorun}, this.ExecuteOpenQuerySQLOperationCompleted, userState);
        }
        
        private void OnExecuteOpenQuerySQLOperationCompleted(object arg) {
            if ((this.ExecuteOpenQuerySQLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecuteOpenQuerySQLCompleted(this, new ExecuteOpenQuerySQLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SynchroniseModules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SynchroniseModules(string token) {
            object[] results = this.Invoke("SynchroniseModules", new object[] {
                        token});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginSynchroniseModules(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SynchroniseModules", new object[] {
                        token}, callback, asyncState);
        }
        
        public bool EndSynchroniseModules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void SynchroniseModulesAsync(string token) {
            this.SynchroniseModulesAsync(token, null);
        }
        
        public void SynchroniseModulesAsync(string token, object userState) {
            if ((this.SynchroniseModulesOperationCompleted == null)) {
                this.SynchroniseModulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchroniseModulesOperationCompleted);
            }
            this.InvokeAsync("SynchroniseModules", new object[] {
                        token}, this.SynchroniseModulesOperationCompleted, userState);
        }
        
        private void OnSynchroniseModulesOperationCompleted(object arg) {
            if ((this.SynchroniseModulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchroniseModulesCompleted(this, new SynchroniseModulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReInitialiseRuleModuleManager", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReInitialiseRuleModuleManager(string token) {
            this.Invoke("ReInitialiseRuleModuleManager", new object[] {
                        token});
        }
        
        public System.IAsyncResult BeginReInitialiseRuleModuleManager(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReInitialiseRuleModuleManager", new object[] {
                        token}, callback, asyncState);
        }
        
        public void EndReInitialiseRuleModuleManager(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ReInitialiseRuleModuleManagerAsync(string token) {
            this.ReInitialiseRuleModuleManagerAsync(token, null);
        }
        
        public void ReInitialiseRuleModuleManagerAsync(string token, object userState) {
            if ((this.ReInitialiseRuleModuleManagerOperationCompleted == null)) {
                this.ReInitialiseRuleModuleManagerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReInitialiseRuleModuleManagerOperationCompleted);
            }
            this.InvokeAsync("ReInitialiseRuleModuleManager", new object[] {
                        token}, this.ReInitialiseRuleModuleManagerOperationCompleted, userState);
        }
        
        private void OnReInitialiseRuleModuleManagerOperationCompleted(object arg) {
            if ((this.ReInitialiseRuleModuleManagerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReInitialiseRuleModuleManagerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetOSRules", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleOSDependency[] GetOSRules(string token, int rule_module_id) {
            object[] results = this.Invoke("GetOSRules", new object[] {
                        token,
                        rule_module_id});
            return ((RuleOSDependency[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetOSRules(string token, int rule_module_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOSRules", new object[] {
                        token,
                        rule_module_id}, callback, asyncState);
        }
        
        public RuleOSDependency[] EndGetOSRules(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleOSDependency[])(results[0]));
        }
        
        public void GetOSRulesAsync(string token, int rule_module_id) {
            this.GetOSRulesAsync(token, rule_module_id, null);
        }
        
        public void GetOSRulesAsync(string token, int rule_module_id, object userState) {
            if ((this.GetOSRulesOperationCompleted == null)) {
                this.GetOSRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOSRulesOperationCompleted);
            }
            this.InvokeAsync("GetOSRules", new object[] {
                        token,
                        rule_module_id}, this.GetOSRulesOperationCompleted, userState);
        }
        
        private void OnGetOSRulesOperationCompleted(object arg) {
            if ((this.GetOSRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOSRulesCompleted(this, new GetOSRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            webRequest.KeepAlive = Settings.KEEPALIVE;
            webRequest.ProtocolVersion = Settings.PROTOCOLVERSION;
            System.Net.ServicePointManager.DefaultConnectionLimit = Settings.MAXCONNECTIONS;
            return webRequest;
        }

    }
}
