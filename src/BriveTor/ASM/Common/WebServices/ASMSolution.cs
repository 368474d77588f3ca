namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMSolutionSoap", Namespace="http://brivetor.com/ASM/")]
    public class ASMSolution : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetAllSolutionTemplatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSolutionTemplateByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSolutionTemplateByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateSolutionTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSolutionTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSolutionTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllSolutionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllSolutionsByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSolutionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSolutionByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateSolutionOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSolutionOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSolutionOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSolutionByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSettingsByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateSettingsByIdentifierOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSettingsOperationCompleted;
        
        public event GetAllSolutionTemplatesCompletedEventHandler GetAllSolutionTemplatesCompleted;
        
        public event GetSolutionTemplateByNameCompletedEventHandler GetSolutionTemplateByNameCompleted;
        
        public event GetSolutionTemplateByIdentifierCompletedEventHandler GetSolutionTemplateByIdentifierCompleted;
        
        public event CreateSolutionTemplateCompletedEventHandler CreateSolutionTemplateCompleted;
        
        public event UpdateSolutionTemplateCompletedEventHandler UpdateSolutionTemplateCompleted;
        
        public event DeleteSolutionTemplateCompletedEventHandler DeleteSolutionTemplateCompleted;
        
        public event GetAllSolutionsCompletedEventHandler GetAllSolutionsCompleted;
        
        public event GetAllSolutionsByIdentifierCompletedEventHandler GetAllSolutionsByIdentifierCompleted;
        
        public event GetSolutionCompletedEventHandler GetSolutionCompleted;
        
        public event GetSolutionByIdentifierCompletedEventHandler GetSolutionByIdentifierCompleted;
        
        public event CreateSolutionCompletedEventHandler CreateSolutionCompleted;
        
        public event UpdateSolutionCompletedEventHandler UpdateSolutionCompleted;
        
        public event DeleteSolutionCompletedEventHandler DeleteSolutionCompleted;
        
        public event DeleteSolutionByIdentifierCompletedEventHandler DeleteSolutionByIdentifierCompleted;
        
        public event GetSettingsCompletedEventHandler GetSettingsCompleted;
        
        public event GetSettingsByIdentifierCompletedEventHandler GetSettingsByIdentifierCompleted;
        
        public event CreateSettingsCompletedEventHandler CreateSettingsCompleted;
        
        public event CreateSettingsByIdentifierCompletedEventHandler CreateSettingsByIdentifierCompleted;
        
        public event UpdateSettingsCompletedEventHandler UpdateSettingsCompleted;
        
        public event DeleteSettingsCompletedEventHandler1 DeleteSettingsCompleted;
        
        public ASMSolution() {
            this.Url = "http://localhost/ASM/ASMSolution.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAllSolutionTemplates", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionTemplate[] GetAllSolutionTemplates(string token) {
            object[] results = this.Invoke("GetAllSolutionTemplates", new object[] {
                        token});
            return ((SolutionTemplate[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllSolutionTemplates(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllSolutionTemplates", new object[] {
                        token}, callback, asyncState);
        }
        
        public SolutionTemplate[] EndGetAllSolutionTemplates(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionTemplate[])(results[0]));
        }
        
        public void GetAllSolutionTemplatesAsync(string token) {
            this.GetAllSolutionTemplatesAsync(token, null);
        }
        
        public void GetAllSolutionTemplatesAsync(string token, object userState) {
            if ((this.GetAllSolutionTemplatesOperationCompleted == null)) {
                this.GetAllSolutionTemplatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllSolutionTemplatesOperationCompleted);
            }
            this.InvokeAsync("GetAllSolutionTemplates", new object[] {
                        token}, this.GetAllSolutionTemplatesOperationCompleted, userState);
        }
        
        private void OnGetAllSolutionTemplatesOperationCompleted(object arg) {
            if ((this.GetAllSolutionTemplatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllSolutionTemplatesCompleted(this, new GetAllSolutionTemplatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSolutionTemplateByName", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionTemplate GetSolutionTemplateByName(string token, string name) {
            object[] results = this.Invoke("GetSolutionTemplateByName", new object[] {
                        token,
                        name});
            return ((SolutionTemplate)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSolutionTemplateByName(string token, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSolutionTemplateByName", new object[] {
                        token,
                        name}, callback, asyncState);
        }
        
        public SolutionTemplate EndGetSolutionTemplateByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionTemplate)(results[0]));
        }
        
        public void GetSolutionTemplateByNameAsync(string token, string name) {
            this.GetSolutionTemplateByNameAsync(token, name, null);
        }
        
        public void GetSolutionTemplateByNameAsync(string token, string name, object userState) {
            if ((this.GetSolutionTemplateByNameOperationCompleted == null)) {
                this.GetSolutionTemplateByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSolutionTemplateByNameOperationCompleted);
            }
            this.InvokeAsync("GetSolutionTemplateByName", new object[] {
                        token,
                        name}, this.GetSolutionTemplateByNameOperationCompleted, userState);
        }
        
        private void OnGetSolutionTemplateByNameOperationCompleted(object arg) {
            if ((this.GetSolutionTemplateByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSolutionTemplateByNameCompleted(this, new GetSolutionTemplateByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSolutionTemplateByIdentifier", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionTemplate GetSolutionTemplateByIdentifier(string token, string identifier) {
            object[] results = this.Invoke("GetSolutionTemplateByIdentifier", new object[] {
                        token,
                        identifier});
            return ((SolutionTemplate)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSolutionTemplateByIdentifier(string token, string identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSolutionTemplateByIdentifier", new object[] {
                        token,
                        identifier}, callback, asyncState);
        }
        
        public SolutionTemplate EndGetSolutionTemplateByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionTemplate)(results[0]));
        }
        
        public void GetSolutionTemplateByIdentifierAsync(string token, string identifier) {
            this.GetSolutionTemplateByIdentifierAsync(token, identifier, null);
        }
        
        public void GetSolutionTemplateByIdentifierAsync(string token, string identifier, object userState) {
            if ((this.GetSolutionTemplateByIdentifierOperationCompleted == null)) {
                this.GetSolutionTemplateByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSolutionTemplateByIdentifierOperationCompleted);
            }
            this.InvokeAsync("GetSolutionTemplateByIdentifier", new object[] {
                        token,
                        identifier}, this.GetSolutionTemplateByIdentifierOperationCompleted, userState);
        }
        
        private void OnGetSolutionTemplateByIdentifierOperationCompleted(object arg) {
            if ((this.GetSolutionTemplateByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSolutionTemplateByIdentifierCompleted(this, new GetSolutionTemplateByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateSolutionTemplate", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionTemplate CreateSolutionTemplate(string token, SolutionTemplate template) {
            object[] results = this.Invoke("CreateSolutionTemplate", new object[] {
                        token,
                        template});
            return ((SolutionTemplate)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateSolutionTemplate(string token, SolutionTemplate template, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSolutionTemplate", new object[] {
                        token,
                        template}, callback, asyncState);
        }
        
        public SolutionTemplate EndCreateSolutionTemplate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionTemplate)(results[0]));
        }
        
        public void CreateSolutionTemplateAsync(string token, SolutionTemplate template) {
            this.CreateSolutionTemplateAsync(token, template, null);
        }
        
        public void CreateSolutionTemplateAsync(string token, SolutionTemplate template, object userState) {
            if ((this.CreateSolutionTemplateOperationCompleted == null)) {
                this.CreateSolutionTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateSolutionTemplateOperationCompleted);
            }
            this.InvokeAsync("CreateSolutionTemplate", new object[] {
                        token,
                        template}, this.CreateSolutionTemplateOperationCompleted, userState);
        }
        
        private void OnCreateSolutionTemplateOperationCompleted(object arg) {
            if ((this.CreateSolutionTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateSolutionTemplateCompleted(this, new CreateSolutionTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateSolutionTemplate", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSolutionTemplate(string token, SolutionTemplate template) {
            this.Invoke("UpdateSolutionTemplate", new object[] {
                        token,
                        template});
        }
        
        public System.IAsyncResult BeginUpdateSolutionTemplate(string token, SolutionTemplate template, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSolutionTemplate", new object[] {
                        token,
                        template}, callback, asyncState);
        }
        
        public void EndUpdateSolutionTemplate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateSolutionTemplateAsync(string token, SolutionTemplate template) {
            this.UpdateSolutionTemplateAsync(token, template, null);
        }
        
        public void UpdateSolutionTemplateAsync(string token, SolutionTemplate template, object userState) {
            if ((this.UpdateSolutionTemplateOperationCompleted == null)) {
                this.UpdateSolutionTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSolutionTemplateOperationCompleted);
            }
            this.InvokeAsync("UpdateSolutionTemplate", new object[] {
                        token,
                        template}, this.UpdateSolutionTemplateOperationCompleted, userState);
        }
        
        private void OnUpdateSolutionTemplateOperationCompleted(object arg) {
            if ((this.UpdateSolutionTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSolutionTemplateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSolutionTemplate", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSolutionTemplate(string token, string id) {
            this.Invoke("DeleteSolutionTemplate", new object[] {
                        token,
                        id});
        }
        
        public System.IAsyncResult BeginDeleteSolutionTemplate(string token, string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSolutionTemplate", new object[] {
                        token,
                        id}, callback, asyncState);
        }
        
        public void EndDeleteSolutionTemplate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSolutionTemplateAsync(string token, string id) {
            this.DeleteSolutionTemplateAsync(token, id, null);
        }
        
        public void DeleteSolutionTemplateAsync(string token, string id, object userState) {
            if ((this.DeleteSolutionTemplateOperationCompleted == null)) {
                this.DeleteSolutionTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSolutionTemplateOperationCompleted);
            }
            this.InvokeAsync("DeleteSolutionTemplate", new object[] {
                        token,
                        id}, this.DeleteSolutionTemplateOperationCompleted, userState);
        }
        
        private void OnDeleteSolutionTemplateOperationCompleted(object arg) {
            if ((this.DeleteSolutionTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSolutionTemplateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAllSolutions", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Solution[] GetAllSolutions(string token, int templateId) {
            object[] results = this.Invoke("GetAllSolutions", new object[] {
                        token,
                        templateId});
            return ((Solution[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllSolutions(string token, int templateId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllSolutions", new object[] {
                        token,
                        templateId}, callback, asyncState);
        }
        
        public Solution[] EndGetAllSolutions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Solution[])(results[0]));
        }
        
        public void GetAllSolutionsAsync(string token, int templateId) {
            this.GetAllSolutionsAsync(token, templateId, null);
        }
        
        public void GetAllSolutionsAsync(string token, int templateId, object userState) {
            if ((this.GetAllSolutionsOperationCompleted == null)) {
                this.GetAllSolutionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllSolutionsOperationCompleted);
            }
            this.InvokeAsync("GetAllSolutions", new object[] {
                        token,
                        templateId}, this.GetAllSolutionsOperationCompleted, userState);
        }
        
        private void OnGetAllSolutionsOperationCompleted(object arg) {
            if ((this.GetAllSolutionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllSolutionsCompleted(this, new GetAllSolutionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAllSolutionsByIdentifier", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Solution[] GetAllSolutionsByIdentifier(string token, string templateIdentifier) {
            object[] results = this.Invoke("GetAllSolutionsByIdentifier", new object[] {
                        token,
                        templateIdentifier});
            return ((Solution[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllSolutionsByIdentifier(string token, string templateIdentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllSolutionsByIdentifier", new object[] {
                        token,
                        templateIdentifier}, callback, asyncState);
        }
        
        public Solution[] EndGetAllSolutionsByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Solution[])(results[0]));
        }
        
        public void GetAllSolutionsByIdentifierAsync(string token, string templateIdentifier) {
            this.GetAllSolutionsByIdentifierAsync(token, templateIdentifier, null);
        }
        
        public void GetAllSolutionsByIdentifierAsync(string token, string templateIdentifier, object userState) {
            if ((this.GetAllSolutionsByIdentifierOperationCompleted == null)) {
                this.GetAllSolutionsByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllSolutionsByIdentifierOperationCompleted);
            }
            this.InvokeAsync("GetAllSolutionsByIdentifier", new object[] {
                        token,
                        templateIdentifier}, this.GetAllSolutionsByIdentifierOperationCompleted, userState);
        }
        
        private void OnGetAllSolutionsByIdentifierOperationCompleted(object arg) {
            if ((this.GetAllSolutionsByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllSolutionsByIdentifierCompleted(this, new GetAllSolutionsByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSolution", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Solution GetSolution(string token, int id) {
            object[] results = this.Invoke("GetSolution", new object[] {
                        token,
                        id});
            return ((Solution)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSolution(string token, int id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSolution", new object[] {
                        token,
                        id}, callback, asyncState);
        }
        
        public Solution EndGetSolution(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Solution)(results[0]));
        }
        
        public void GetSolutionAsync(string token, int id) {
            this.GetSolutionAsync(token, id, null);
        }
        
        public void GetSolutionAsync(string token, int id, object userState) {
            if ((this.GetSolutionOperationCompleted == null)) {
                this.GetSolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSolutionOperationCompleted);
            }
            this.InvokeAsync("GetSolution", new object[] {
                        token,
                        id}, this.GetSolutionOperationCompleted, userState);
        }
        
        private void OnGetSolutionOperationCompleted(object arg) {
            if ((this.GetSolutionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSolutionCompleted(this, new GetSolutionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSolutionByIdentifier", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Solution GetSolutionByIdentifier(string token, string identifier) {
            object[] results = this.Invoke("GetSolutionByIdentifier", new object[] {
                        token,
                        identifier});
            return ((Solution)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSolutionByIdentifier(string token, string identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSolutionByIdentifier", new object[] {
                        token,
                        identifier}, callback, asyncState);
        }
        
        public Solution EndGetSolutionByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Solution)(results[0]));
        }
        
        public void GetSolutionByIdentifierAsync(string token, string identifier) {
            this.GetSolutionByIdentifierAsync(token, identifier, null);
        }
        
        public void GetSolutionByIdentifierAsync(string token, string identifier, object userState) {
            if ((this.GetSolutionByIdentifierOperationCompleted == null)) {
                this.GetSolutionByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSolutionByIdentifierOperationCompleted);
            }
            this.InvokeAsync("GetSolutionByIdentifier", new object[] {
                        token,
                        identifier}, this.GetSolutionByIdentifierOperationCompleted, userState);
        }
        
        private void OnGetSolutionByIdentifierOperationCompleted(object arg) {
            if ((this.GetSolutionByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSolutionByIdentifierCompleted(this, new GetSolutionByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateSolution", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Solution CreateSolution(string token, Solution solution) {
            object[] results = this.Invoke("CreateSolution", new object[] {
                        token,
                        solution});
            return ((Solution)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateSolution(string token, Solution solution, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSolution", new object[] {
                        token,
                        solution}, callback, asyncState);
        }
        
        public Solution EndCreateSolution(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Solution)(results[0]));
        }
        
        public void CreateSolutionAsync(string token, Solution solution) {
            this.CreateSolutionAsync(token, solution, null);
        }
        
        public void CreateSolutionAsync(string token, Solution solution, object userState) {
            if ((this.CreateSolutionOperationCompleted == null)) {
                this.CreateSolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateSolutionOperationCompleted);
            }
            this.InvokeAsync("CreateSolution", new object[] {
                        token,
                        solution}, this.CreateSolutionOperationCompleted, userState);
        }
        
        private void OnCreateSolutionOperationCompleted(object arg) {
            if ((this.CreateSolutionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateSolutionCompleted(this, new CreateSolutionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateSolution", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSolution(string token, Solution solution) {
            this.Invoke("UpdateSolution", new object[] {
                        token,
                        solution});
        }
        
        public System.IAsyncResult BeginUpdateSolution(string token, Solution solution, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSolution", new object[] {
                        token,
                        solution}, callback, asyncState);
        }
        
        public void EndUpdateSolution(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateSolutionAsync(string token, Solution solution) {
            this.UpdateSolutionAsync(token, solution, null);
        }
        
        public void UpdateSolutionAsync(string token, Solution solution, object userState) {
            if ((this.UpdateSolutionOperationCompleted == null)) {
                this.UpdateSolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSolutionOperationCompleted);
            }
            this.InvokeAsync("UpdateSolution", new object[] {
                        token,
                        solution}, this.UpdateSolutionOperationCompleted, userState);
        }
        
        private void OnUpdateSolutionOperationCompleted(object arg) {
            if ((this.UpdateSolutionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSolutionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSolution", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSolution(string token, int id) {
            this.Invoke("DeleteSolution", new object[] {
                        token,
                        id});
        }
        
        public System.IAsyncResult BeginDeleteSolution(string token, int id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSolution", new object[] {
                        token,
                        id}, callback, asyncState);
        }
        
        public void EndDeleteSolution(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSolutionAsync(string token, int id) {
            this.DeleteSolutionAsync(token, id, null);
        }
        
        public void DeleteSolutionAsync(string token, int id, object userState) {
            if ((this.DeleteSolutionOperationCompleted == null)) {
                this.DeleteSolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSolutionOperationCompleted);
            }
            this.InvokeAsync("DeleteSolution", new object[] {
                        token,
                        id}, this.DeleteSolutionOperationCompleted, userState);
        }
        
        private void OnDeleteSolutionOperationCompleted(object arg) {
            if ((this.DeleteSolutionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSolutionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSolutionByIdentifier", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSolutionByIdentifier(string token, string identifier) {
            this.Invoke("DeleteSolutionByIdentifier", new object[] {
                        token,
                        identifier});
        }
        
        public System.IAsyncResult BeginDeleteSolutionByIdentifier(string token, string identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSolutionByIdentifier", new object[] {
                        token,
                        identifier}, callback, asyncState);
        }
        
        public void EndDeleteSolutionByIdentifier(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSolutionByIdentifierAsync(string token, string identifier) {
            this.DeleteSolutionByIdentifierAsync(token, identifier, null);
        }
        
        public void DeleteSolutionByIdentifierAsync(string token, string identifier, object userState) {
            if ((this.DeleteSolutionByIdentifierOperationCompleted == null)) {
                this.DeleteSolutionByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSolutionByIdentifierOperationCompleted);
            }
            this.InvokeAsync("DeleteSolutionByIdentifier", new object[] {
                        token,
                        identifier}, this.DeleteSolutionByIdentifierOperationCompleted, userState);
        }
        
        private void OnDeleteSolutionByIdentifierOperationCompleted(object arg) {
            if ((this.DeleteSolutionByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSolutionByIdentifierCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSettings", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionSetting[] GetSettings(string token, int solutionId) {
            object[] results = this.Invoke("GetSettings", new object[] {
                        token,
                        solutionId});
            return ((SolutionSetting[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSettings(string token, int solutionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSettings", new object[] {
                        token,
                        solutionId}, callback, asyncState);
        }
        
        public SolutionSetting[] EndGetSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionSetting[])(results[0]));
        }
        
        public void GetSettingsAsync(string token, int solutionId) {
            this.GetSettingsAsync(token, solutionId, null);
        }
        
        public void GetSettingsAsync(string token, int solutionId, object userState) {
            if ((this.GetSettingsOperationCompleted == null)) {
                this.GetSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSettingsOperationCompleted);
            }
            this.InvokeAsync("GetSettings", new object[] {
                        token,
                        solutionId}, this.GetSettingsOperationCompleted, userState);
        }
        
        private void OnGetSettingsOperationCompleted(object arg) {
            if ((this.GetSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSettingsCompleted(this, new GetSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSettingsByIdentifier", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionSetting[] GetSettingsByIdentifier(string token, string solutionIdentifier) {
            object[] results = this.Invoke("GetSettingsByIdentifier", new object[] {
                        token,
                        solutionIdentifier});
            return ((SolutionSetting[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSettingsByIdentifier(string token, string solutionIdentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSettingsByIdentifier", new object[] {
                        token,
                        solutionIdentifier}, callback, asyncState);
        }
        
        public SolutionSetting[] EndGetSettingsByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionSetting[])(results[0]));
        }
        
        public void GetSettingsByIdentifierAsync(string token, string solutionIdentifier) {
            this.GetSettingsByIdentifierAsync(token, solutionIdentifier, null);
        }
        
        public void GetSettingsByIdentifierAsync(string token, string solutionIdentifier, object userState) {
            if ((this.GetSettingsByIdentifierOperationCompleted == null)) {
                this.GetSettingsByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSettingsByIdentifierOperationCompleted);
            }
            this.InvokeAsync("GetSettingsByIdentifier", new object[] {
                        token,
                        solutionIdentifier}, this.GetSettingsByIdentifierOperationCompleted, userState);
        }
        
        private void OnGetSettingsByIdentifierOperationCompleted(object arg) {
            if ((this.GetSettingsByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSettingsByIdentifierCompleted(this, new GetSettingsByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateSettings", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionSetting[] CreateSettings(string token, int solutionId, SolutionSetting[] settings) {
            object[] results = this.Invoke("CreateSettings", new object[] {
                        token,
                        solutionId,
                        settings});
            return ((SolutionSetting[])(results[0]));
        }
        
        public System.IAsyncResult BeginCreateSettings(string token, int solutionId, SolutionSetting[] settings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSettings", new object[] {
                        token,
                        solutionId,
                        settings}, callback, asyncState);
        }
        
        public SolutionSetting[] EndCreateSettings(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionSetting[])(results[0]));
        }
        
        public void CreateSettingsAsync(string token, int solutionId, SolutionSetting[] settings) {
            this.CreateSettingsAsync(token, solutionId, settings, null);
        }
        
        public void CreateSettingsAsync(string token, int solutionId, SolutionSetting[] settings, object userState) {
            if ((this.CreateSettingsOperationCompleted == null)) {
                this.CreateSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateSettingsOperationCompleted);
            }
            this.InvokeAsync("CreateSettings", new object[] {
                        token,
                        solutionId,
                        settings}, this.CreateSettingsOperationCompleted, userState);
        }
        
        private void OnCreateSettingsOperationCompleted(object arg) {
            if ((this.CreateSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateSettingsCompleted(this, new CreateSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateSettingsByIdentifier", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SolutionSetting[] CreateSettingsByIdentifier(string token, string solutionIdentifier, SolutionSetting[] settings) {
            object[] results = this.Invoke("CreateSettingsByIdentifier", new object[] {
                        token,
                        solutionIdentifier,
                        settings});
            return ((SolutionSetting[])(results[0]));
        }
        
        public System.IAsyncResult BeginCreateSettingsByIdentifier(string token, string solutionIdentifier, SolutionSetting[] settings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSettingsByIdentifier", new object[] {
                        token,
                        solutionIdentifier,
                        settings}, callback, asyncState);
        }
        
        public SolutionSetting[] EndCreateSettingsByIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SolutionSetting[])(results[0]));
        }
        
        public void CreateSettingsByIdentifierAsync(string token, string solutionIdentifier, SolutionSetting[] settings) {
            this.CreateSettingsByIdentifierAsync(token, solutionIdentifier, settings, null);
        }
        
        public void CreateSettingsByIdentifierAsync(string token, string solutionIdentifier, SolutionSetting[] settings, object userState) {
            if ((this.CreateSettingsByIdentifierOperationCompleted == null)) {
                this.CreateSettingsByIdentifierOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateSettingsByIdentifierOperationCompleted);
            }
            this.InvokeAsync("CreateSettingsByIdentifier", new object[] {
                        token,
                        solutionIdentifier,
                        settings}, this.CreateSettingsByIdentifierOperationCompleted, userState);
        }
        
        private void OnCreateSettingsByIdentifierOperationCompleted(object arg) {
            if ((this.CreateSettingsByIdentifierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateSettingsByIdentifierCompleted(this, new CreateSettingsByIdentifierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateSettings", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSettings(string token, SolutionSetting[] settings) {
            this.Invoke("UpdateSettings", new object[] {
                        token,
                        settings});
        }
        
        public System.IAsyncResult BeginUpdateSettings(string token, SolutionSetting[] settings, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSettings", new object[] {
                        token,
                        settings}, callback, asyncState);
        }
        
        public void EndUpdateSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateSettingsAsync(string token, SolutionSetting[] settings) {
            this.UpdateSettingsAsync(token, settings, null);
        }
        
        public void UpdateSettingsAsync(string token, SolutionSetting[] settings, object userState) {
            if ((this.UpdateSettingsOperationCompleted == null)) {
                this.UpdateSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSettingsOperationCompleted);
            }
            this.InvokeAsync("UpdateSettings", new object[] {
                        token,
                        settings}, this.UpdateSettingsOperationCompleted, userState);
        }
        
        private void OnUpdateSettingsOperationCompleted(object arg) {
            if ((this.UpdateSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSettings", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSettings(string token, string[] ids) {
            this.Invoke("DeleteSettings", new object[] {
                        token,
                        ids});
        }
        
        public System.IAsyncResult BeginDeleteSettings(string token, string[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSettings", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        public void EndDeleteSettings(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteSettingsAsync(string token, string[] ids) {
            this.DeleteSettingsAsync(token, ids, null);
        }
        
        public void DeleteSettingsAsync(string token, string[] ids, object userState) {
            if ((this.DeleteSettingsOperationCompleted == null)) {
                this.DeleteSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSettingsOperationCompleted);
            }
            this.InvokeAsync("DeleteSettings", new object[] {
                        token,
                        ids}, this.DeleteSettingsOperationCompleted, userState);
        }
        
        private void OnDeleteSettingsOperationCompleted(object arg) {
            if ((this.DeleteSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
