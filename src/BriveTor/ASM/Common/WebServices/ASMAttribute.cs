namespace BriveTor.ASM.Common.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMAttributeSoap", Namespace="http://brivetor.com/ASM/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ASMAttribute : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateGenericAttributeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadAttributeNamesForEntityTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadAllEntityTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadAttributesForEntityTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddSingleAttributeOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSingleAttributeOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAttributeExOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSingleAttributeValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSingleAttributeValueInBulkOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSingleAttributeValuesInBulkOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSingleAttributeValueOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAttributesForApplicationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAttributeValuesForApplicationOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAttributeByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAttributeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllAttributesOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateAttributeListOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateAttributeListOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAttributeListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAttributeListsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddAttributeListItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateAttributeListItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAttributeListItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllAttributePickListsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAttributeListValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AssignPickListOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAttributeListValueOrderOperationCompleted;

        /// <remarks/>
        public ASMAttribute() {
            this.Url = "http://localhost/ASM/ASMAttribute.asmx";
        }
        
        /// <remarks/>
        public event CreateCompletedEventHandler1 CreateCompleted;
        
        /// <remarks/>
        public event CreateGenericAttributeCompletedEventHandler CreateGenericAttributeCompleted;
        
        /// <remarks/>
        public event ReadAttributeNamesForEntityTypeCompletedEventHandler ReadAttributeNamesForEntityTypeCompleted;
        
        /// <remarks/>
        public event ReadAllEntityTypesCompletedEventHandler ReadAllEntityTypesCompleted;
        
        /// <remarks/>
        public event ReadAttributesForEntityTypeCompletedEventHandler ReadAttributesForEntityTypeCompleted;
        
        /// <remarks/>
        public event ReadCompletedEventHandler2 ReadCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler1 UpdateCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler2 DeleteCompleted;
        
        /// <remarks/>
        public event AddSingleAttributeCompletedEventHandler AddSingleAttributeCompleted;
        
        /// <remarks/>
        public event UpdateSingleAttributeCompletedEventHandler UpdateSingleAttributeCompleted;
        
        /// <remarks/>
        public event DeleteAttributeExCompletedEventHandler DeleteAttributeExCompleted;
        
        /// <remarks/>
        public event SetSingleAttributeValueCompletedEventHandler SetSingleAttributeValueCompleted;
        
        /// <remarks/>
        public event SetSingleAttributeValueInBulkCompletedEventHandler SetSingleAttributeValueInBulkCompleted;
        
        /// <remarks/>
        public event SetSingleAttributeValuesInBulkCompletedEventHandler SetSingleAttributeValuesInBulkCompleted;
        
        /// <remarks/>
        public event DeleteSingleAttributeValueCompletedEventHandler DeleteSingleAttributeValueCompleted;
        
        /// <remarks/>
        public event GetAttributesForApplicationCompletedEventHandler GetAttributesForApplicationCompleted;
        
        /// <remarks/>
        public event GetAttributeValuesForApplicationCompletedEventHandler GetAttributeValuesForApplicationCompleted;
        
        /// <remarks/>
        public event DeleteAttributeByNameCompletedEventHandler DeleteAttributeByNameCompleted;
        
        /// <remarks/>
        public event DeleteAttributeCompletedEventHandler DeleteAttributeCompleted;
        
        /// <remarks/>
        public event GetAllAttributesCompletedEventHandler GetAllAttributesCompleted;
        
        /// <remarks/>
        public event CreateAttributeListCompletedEventHandler CreateAttributeListCompleted;
        
        /// <remarks/>
        public event UpdateAttributeListCompletedEventHandler UpdateAttributeListCompleted;
        
        /// <remarks/>
        public event DeleteAttributeListCompletedEventHandler DeleteAttributeListCompleted;
        
        /// <remarks/>
        public event GetAttributeListsCompletedEventHandler GetAttributeListsCompleted;
        
        /// <remarks/>
        public event AddAttributeListItemCompletedEventHandler AddAttributeListItemCompleted;
        
        /// <remarks/>
        public event UpdateAttributeListItemCompletedEventHandler UpdateAttributeListItemCompleted;
        
        /// <remarks/>
        public event DeleteAttributeListItemCompletedEventHandler DeleteAttributeListItemCompleted;
        
        /// <remarks/>
        public event GetAllAttributePickListsCompletedEventHandler GetAllAttributePickListsCompleted;
        
        /// <remarks/>
        public event GetAttributeListValuesCompletedEventHandler GetAttributeListValuesCompleted;
        
        /// <remarks/>
        public event AssignPickListCompletedEventHandler AssignPickListCompleted;
        
        /// <remarks/>
        public event SetAttributeListValueOrderCompletedEventHandler SetAttributeListValueOrderCompleted;
        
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateGenericAttribute", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateGenericAttribute(string token, Attribute attribute) {
            object[] results = this.Invoke("CreateGenericAttribute", new object[] {
                        token,
                        attribute});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateGenericAttribute(string token, Attribute attribute, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateGenericAttribute", new object[] {
                        token,
                        attribute}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndCreateGenericAttribute(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void CreateGenericAttributeAsync(string token, Attribute attribute) {
            this.CreateGenericAttributeAsync(token, attribute, null);
        }
        
        /// <remarks/>
        public void CreateGenericAttributeAsync(string token, Attribute attribute, object userState) {
            if ((this.CreateGenericAttributeOperationCompleted == null)) {
                this.CreateGenericAttributeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateGenericAttributeOperationCompleted);
            }
            this.InvokeAsync("CreateGenericAttribute", new object[] {
                        token,
                        attribute}, this.CreateGenericAttributeOperationCompleted, userState);
        }
        
        private void OnCreateGenericAttributeOperationCompleted(object arg) {
            if ((this.CreateGenericAttributeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateGenericAttributeCompleted(this, new CreateGenericAttributeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadAttributeNamesForEntityType", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Attribute[] ReadAttributeNamesForEntityType(string token, string EntityType) {
            object[] results = this.Invoke("ReadAttributeNamesForEntityType", new object[] {
                        token,
                        EntityType});
            return ((Attribute[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadAttributeNamesForEntityType(string token, string EntityType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadAttributeNamesForEntityType", new object[] {
                        token,
                        EntityType}, callback, asyncState);
        }
        
        /// <remarks/>
        public Attribute[] EndReadAttributeNamesForEntityType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Attribute[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAttributeNamesForEntityTypeAsync(string token, string EntityType) {
            this.ReadAttributeNamesForEntityTypeAsync(token, EntityType, null);
        }
        
        /// <remarks/>
        public void ReadAttributeNamesForEntityTypeAsync(string token, string EntityType, object userState) {
            if ((this.ReadAttributeNamesForEntityTypeOperationCompleted == null)) {
                this.ReadAttributeNamesForEntityTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadAttributeNamesForEntityTypeOperationCompleted);
            }
            this.InvokeAsync("ReadAttributeNamesForEntityType", new object[] {
                        token,
                        EntityType}, this.ReadAttributeNamesForEntityTypeOperationCompleted, userState);
        }
        
        private void OnReadAttributeNamesForEntityTypeOperationCompleted(object arg) {
            if ((this.ReadAttributeNamesForEntityTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadAttributeNamesForEntityTypeCompleted(this, new ReadAttributeNamesForEntityTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadAllEntityTypes", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] ReadAllEntityTypes(string token) {
            object[] results = this.Invoke("ReadAllEntityTypes", new object[] {
                        token});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadAllEntityTypes(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadAllEntityTypes", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndReadAllEntityTypes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAllEntityTypesAsync(string token) {
            this.ReadAllEntityTypesAsync(token, null);
        }
        
        /// <remarks/>
        public void ReadAllEntityTypesAsync(string token, object userState) {
            if ((this.ReadAllEntityTypesOperationCompleted == null)) {
                this.ReadAllEntityTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadAllEntityTypesOperationCompleted);
            }
            this.InvokeAsync("ReadAllEntityTypes", new object[] {
                        token}, this.ReadAllEntityTypesOperationCompleted, userState);
        }
        
        private void OnReadAllEntityTypesOperationCompleted(object arg) {
            if ((this.ReadAllEntityTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadAllEntityTypesCompleted(this, new ReadAllEntityTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadAttributesForEntityType", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Attribute[] ReadAttributesForEntityType(string token, string entityType, int entityId) {
            object[] results = this.Invoke("ReadAttributesForEntityType", new object[] {
                        token,
                        entityType,
                        entityId});
            return ((Attribute[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadAttributesForEntityType(string token, string entityType, int entityId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadAttributesForEntityType", new object[] {
                        token,
                        entityType,
                        entityId}, callback, asyncState);
        }
        
        /// <remarks/>
        public Attribute[] EndReadAttributesForEntityType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Attribute[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAttributesForEntityTypeAsync(string token, string entityType, int entityId) {
            this.ReadAttributesForEntityTypeAsync(token, entityType, entityId, null);
        }
        
        /// <remarks/>
        public void ReadAttributesForEntityTypeAsync(string token, string entityType, int entityId, object userState) {
            if ((this.ReadAttributesForEntityTypeOperationCompleted == null)) {
                this.ReadAttributesForEntityTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadAttributesForEntityTypeOperationCompleted);
            }
            this.InvokeAsync("ReadAttributesForEntityType", new object[] {
                        token,
                        entityType,
                        entityId}, this.ReadAttributesForEntityTypeOperationCompleted, userState);
        }
        
        private void OnReadAttributesForEntityTypeOperationCompleted(object arg) {
            if ((this.ReadAttributesForEntityTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadAttributesForEntityTypeCompleted(this, new ReadAttributesForEntityTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Attribute[] Read(string token, string entityType, int[] attributeIds) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        entityType,
                        attributeIds});
            return ((Attribute[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, string entityType, int[] attributeIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        entityType,
                        attributeIds}, callback, asyncState);
        }
        
        /// <remarks/>
        public Attribute[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Attribute[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, string entityType, int[] attributeIds) {
            this.ReadAsync(token, entityType, attributeIds, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, string entityType, int[] attributeIds, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        entityType,
                        attributeIds}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
        public int[] Delete(string token, string entityType, int[] attributeIds) {
            object[] results = this.Invoke("Delete", new object[] {
                        token,
                        entityType,
                        attributeIds});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDelete(string token, string entityType, int[] attributeIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] {
                        token,
                        entityType,
                        attributeIds}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndDelete(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, string entityType, int[] attributeIds) {
            this.DeleteAsync(token, entityType, attributeIds, null);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, string entityType, int[] attributeIds, object userState) {
            if ((this.DeleteOperationCompleted == null)) {
                this.DeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] {
                        token,
                        entityType,
                        attributeIds}, this.DeleteOperationCompleted, userState);
        }
        
        private void OnDeleteOperationCompleted(object arg) {
            if ((this.DeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCompleted(this, new DeleteCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AddSingleAttribute", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddSingleAttribute(string token, SingleAttribute singleattribute) {
            object[] results = this.Invoke("AddSingleAttribute", new object[] {
                        token,
                        singleattribute});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddSingleAttribute(string token, SingleAttribute singleattribute, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddSingleAttribute", new object[] {
                        token,
                        singleattribute}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndAddSingleAttribute(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void AddSingleAttributeAsync(string token, SingleAttribute singleattribute) {
            this.AddSingleAttributeAsync(token, singleattribute, null);
        }
        
        /// <remarks/>
        public void AddSingleAttributeAsync(string token, SingleAttribute singleattribute, object userState) {
            if ((this.AddSingleAttributeOperationCompleted == null)) {
                this.AddSingleAttributeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddSingleAttributeOperationCompleted);
            }
            this.InvokeAsync("AddSingleAttribute", new object[] {
                        token,
                        singleattribute}, this.AddSingleAttributeOperationCompleted, userState);
        }
        
        private void OnAddSingleAttributeOperationCompleted(object arg) {
            if ((this.AddSingleAttributeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddSingleAttributeCompleted(this, new AddSingleAttributeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateSingleAttribute", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSingleAttribute(string token, SingleAttribute singleattribute) {
            this.Invoke("UpdateSingleAttribute", new object[] {
                        token,
                        singleattribute});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateSingleAttribute(string token, SingleAttribute singleattribute, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSingleAttribute", new object[] {
                        token,
                        singleattribute}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateSingleAttribute(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateSingleAttributeAsync(string token, SingleAttribute singleattribute) {
            this.UpdateSingleAttributeAsync(token, singleattribute, null);
        }
        
        /// <remarks/>
        public void UpdateSingleAttributeAsync(string token, SingleAttribute singleattribute, object userState) {
            if ((this.UpdateSingleAttributeOperationCompleted == null)) {
                this.UpdateSingleAttributeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSingleAttributeOperationCompleted);
            }
            this.InvokeAsync("UpdateSingleAttribute", new object[] {
                        token,
                        singleattribute}, this.UpdateSingleAttributeOperationCompleted, userState);
        }
        
        private void OnUpdateSingleAttributeOperationCompleted(object arg) {
            if ((this.UpdateSingleAttributeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSingleAttributeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteAttributeEx", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteAttributeEx(string token, string unique_identifier) {
            this.Invoke("DeleteAttributeEx", new object[] {
                        token,
                        unique_identifier});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteAttributeEx(string token, string unique_identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAttributeEx", new object[] {
                        token,
                        unique_identifier}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteAttributeEx(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteAttributeExAsync(string token, string unique_identifier) {
            this.DeleteAttributeExAsync(token, unique_identifier, null);
        }
        
        /// <remarks/>
        public void DeleteAttributeExAsync(string token, string unique_identifier, object userState) {
            if ((this.DeleteAttributeExOperationCompleted == null)) {
                this.DeleteAttributeExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAttributeExOperationCompleted);
            }
            this.InvokeAsync("DeleteAttributeEx", new object[] {
                        token,
                        unique_identifier}, this.DeleteAttributeExOperationCompleted, userState);
        }
        
        private void OnDeleteAttributeExOperationCompleted(object arg) {
            if ((this.DeleteAttributeExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAttributeExCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetSingleAttributeValue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSingleAttributeValue(string token, AttributeValue attvalue) {
            this.Invoke("SetSingleAttributeValue", new object[] {
                        token,
                        attvalue});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSingleAttributeValue(string token, AttributeValue attvalue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSingleAttributeValue", new object[] {
                        token,
                        attvalue}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetSingleAttributeValue(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetSingleAttributeValueAsync(string token, AttributeValue attvalue) {
            this.SetSingleAttributeValueAsync(token, attvalue, null);
        }
        
        /// <remarks/>
        public void SetSingleAttributeValueAsync(string token, AttributeValue attvalue, object userState) {
            if ((this.SetSingleAttributeValueOperationCompleted == null)) {
                this.SetSingleAttributeValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSingleAttributeValueOperationCompleted);
            }
            this.InvokeAsync("SetSingleAttributeValue", new object[] {
                        token,
                        attvalue}, this.SetSingleAttributeValueOperationCompleted, userState);
        }
        
        private void OnSetSingleAttributeValueOperationCompleted(object arg) {
            if ((this.SetSingleAttributeValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSingleAttributeValueCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetSingleAttributeValueInBulk", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSingleAttributeValueInBulk(string token, AttributeValue value, int[] app_ids) {
            this.Invoke("SetSingleAttributeValueInBulk", new object[] {
                        token,
                        value,
                        app_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSingleAttributeValueInBulk(string token, AttributeValue value, int[] app_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSingleAttributeValueInBulk", new object[] {
                        token,
                        value,
                        app_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetSingleAttributeValueInBulk(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetSingleAttributeValueInBulkAsync(string token, AttributeValue value, int[] app_ids) {
            this.SetSingleAttributeValueInBulkAsync(token, value, app_ids, null);
        }
        
        /// <remarks/>
        public void SetSingleAttributeValueInBulkAsync(string token, AttributeValue value, int[] app_ids, object userState) {
            if ((this.SetSingleAttributeValueInBulkOperationCompleted == null)) {
                this.SetSingleAttributeValueInBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSingleAttributeValueInBulkOperationCompleted);
            }
            this.InvokeAsync("SetSingleAttributeValueInBulk", new object[] {
                        token,
                        value,
                        app_ids}, this.SetSingleAttributeValueInBulkOperationCompleted, userState);
        }
        
        private void OnSetSingleAttributeValueInBulkOperationCompleted(object arg) {
            if ((this.SetSingleAttributeValueInBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSingleAttributeValueInBulkCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetSingleAttributeValuesInBulk", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetSingleAttributeValuesInBulk(string token, AttributeValue[] values, int[] app_ids) {
            this.Invoke("SetSingleAttributeValuesInBulk", new object[] {
                        token,
                        values,
                        app_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetSingleAttributeValuesInBulk(string token, AttributeValue[] values, int[] app_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSingleAttributeValuesInBulk", new object[] {
                        token,
                        values,
                        app_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetSingleAttributeValuesInBulk(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetSingleAttributeValuesInBulkAsync(string token, AttributeValue[] values, int[] app_ids) {
            this.SetSingleAttributeValuesInBulkAsync(token, values, app_ids, null);
        }
        
        /// <remarks/>
        public void SetSingleAttributeValuesInBulkAsync(string token, AttributeValue[] values, int[] app_ids, object userState) {
            if ((this.SetSingleAttributeValuesInBulkOperationCompleted == null)) {
                this.SetSingleAttributeValuesInBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSingleAttributeValuesInBulkOperationCompleted);
            }
            this.InvokeAsync("SetSingleAttributeValuesInBulk", new object[] {
                        token,
                        values,
                        app_ids}, this.SetSingleAttributeValuesInBulkOperationCompleted, userState);
        }
        
        private void OnSetSingleAttributeValuesInBulkOperationCompleted(object arg) {
            if ((this.SetSingleAttributeValuesInBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSingleAttributeValuesInBulkCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteSingleAttributeValue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSingleAttributeValue(string token, AttributeValue attvalue) {
            this.Invoke("DeleteSingleAttributeValue", new object[] {
                        token,
                        attvalue});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteSingleAttributeValue(string token, AttributeValue attvalue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSingleAttributeValue", new object[] {
                        token,
                        attvalue}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteSingleAttributeValue(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteSingleAttributeValueAsync(string token, AttributeValue attvalue) {
            this.DeleteSingleAttributeValueAsync(token, attvalue, null);
        }
        
        /// <remarks/>
        public void DeleteSingleAttributeValueAsync(string token, AttributeValue attvalue, object userState) {
            if ((this.DeleteSingleAttributeValueOperationCompleted == null)) {
                this.DeleteSingleAttributeValueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSingleAttributeValueOperationCompleted);
            }
            this.InvokeAsync("DeleteSingleAttributeValue", new object[] {
                        token,
                        attvalue}, this.DeleteSingleAttributeValueOperationCompleted, userState);
        }
        
        private void OnDeleteSingleAttributeValueOperationCompleted(object arg) {
            if ((this.DeleteSingleAttributeValueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSingleAttributeValueCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAttributesForApplication", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SingleAttribute[] GetAttributesForApplication(string token, int sticky_app_id) {
            object[] results = this.Invoke("GetAttributesForApplication", new object[] {
                        token,
                        sticky_app_id});
            return ((SingleAttribute[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAttributesForApplication(string token, int sticky_app_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttributesForApplication", new object[] {
                        token,
                        sticky_app_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public SingleAttribute[] EndGetAttributesForApplication(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SingleAttribute[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAttributesForApplicationAsync(string token, int sticky_app_id) {
            this.GetAttributesForApplicationAsync(token, sticky_app_id, null);
        }
        
        /// <remarks/>
        public void GetAttributesForApplicationAsync(string token, int sticky_app_id, object userState) {
            if ((this.GetAttributesForApplicationOperationCompleted == null)) {
                this.GetAttributesForApplicationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttributesForApplicationOperationCompleted);
            }
            this.InvokeAsync("GetAttributesForApplication", new object[] {
                        token,
                        sticky_app_id}, this.GetAttributesForApplicationOperationCompleted, userState);
        }
        
        private void OnGetAttributesForApplicationOperationCompleted(object arg) {
            if ((this.GetAttributesForApplicationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAttributesForApplicationCompleted(this, new GetAttributesForApplicationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAttributeValuesForApplication", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AttributeValue[] GetAttributeValuesForApplication(string token, int sticky_app_id) {
            object[] results = this.Invoke("GetAttributeValuesForApplication", new object[] {
                        token,
                        sticky_app_id});
            return ((AttributeValue[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAttributeValuesForApplication(string token, int sticky_app_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttributeValuesForApplication", new object[] {
                        token,
                        sticky_app_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public AttributeValue[] EndGetAttributeValuesForApplication(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AttributeValue[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAttributeValuesForApplicationAsync(string token, int sticky_app_id) {
            this.GetAttributeValuesForApplicationAsync(token, sticky_app_id, null);
        }
        
        /// <remarks/>
        public void GetAttributeValuesForApplicationAsync(string token, int sticky_app_id, object userState) {
            if ((this.GetAttributeValuesForApplicationOperationCompleted == null)) {
                this.GetAttributeValuesForApplicationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttributeValuesForApplicationOperationCompleted);
            }
            this.InvokeAsync("GetAttributeValuesForApplication", new object[] {
                        token,
                        sticky_app_id}, this.GetAttributeValuesForApplicationOperationCompleted, userState);
        }
        
        private void OnGetAttributeValuesForApplicationOperationCompleted(object arg) {
            if ((this.GetAttributeValuesForApplicationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAttributeValuesForApplicationCompleted(this, new GetAttributeValuesForApplicationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteAttributeByName", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] DeleteAttributeByName(string token, string entityType, string attributeName) {
            object[] results = this.Invoke("DeleteAttributeByName", new object[] {
                        token,
                        entityType,
                        attributeName});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteAttributeByName(string token, string entityType, string attributeName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAttributeByName", new object[] {
                        token,
                        entityType,
                        attributeName}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndDeleteAttributeByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void DeleteAttributeByNameAsync(string token, string entityType, string attributeName) {
            this.DeleteAttributeByNameAsync(token, entityType, attributeName, null);
        }
        
        /// <remarks/>
        public void DeleteAttributeByNameAsync(string token, string entityType, string attributeName, object userState) {
            if ((this.DeleteAttributeByNameOperationCompleted == null)) {
                this.DeleteAttributeByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAttributeByNameOperationCompleted);
            }
            this.InvokeAsync("DeleteAttributeByName", new object[] {
                        token,
                        entityType,
                        attributeName}, this.DeleteAttributeByNameOperationCompleted, userState);
        }
        
        private void OnDeleteAttributeByNameOperationCompleted(object arg) {
            if ((this.DeleteAttributeByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAttributeByNameCompleted(this, new DeleteAttributeByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteAttribute", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteAttribute(string token, string entityType, int entityId, string attributeName, string attributeIdentifier) {
            object[] results = this.Invoke("DeleteAttribute", new object[] {
                        token,
                        entityType,
                        entityId,
                        attributeName,
                        attributeIdentifier});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteAttribute(string token, string entityType, int entityId, string attributeName, string attributeIdentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAttribute", new object[] {
                        token,
                        entityType,
                        entityId,
                        attributeName,
                        attributeIdentifier}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndDeleteAttribute(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteAttributeAsync(string token, string entityType, int entityId, string attributeName, string attributeIdentifier) {
            this.DeleteAttributeAsync(token, entityType, entityId, attributeName, attributeIdentifier, null);
        }
        
        /// <remarks/>
        public void DeleteAttributeAsync(string token, string entityType, int entityId, string attributeName, string attributeIdentifier, object userState) {
            if ((this.DeleteAttributeOperationCompleted == null)) {
                this.DeleteAttributeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAttributeOperationCompleted);
            }
            this.InvokeAsync("DeleteAttribute", new object[] {
                        token,
                        entityType,
                        entityId,
                        attributeName,
                        attributeIdentifier}, this.DeleteAttributeOperationCompleted, userState);
        }
        
        private void OnDeleteAttributeOperationCompleted(object arg) {
            if ((this.DeleteAttributeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAttributeCompleted(this, new DeleteAttributeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAllAttributes", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SingleAttribute[] GetAllAttributes(string token) {
            object[] results = this.Invoke("GetAllAttributes", new object[] {
                        token});
            return ((SingleAttribute[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllAttributes(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllAttributes", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public SingleAttribute[] EndGetAllAttributes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SingleAttribute[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllAttributesAsync(string token) {
            this.GetAllAttributesAsync(token, null);
        }
        
        /// <remarks/>
        public void GetAllAttributesAsync(string token, object userState) {
            if ((this.GetAllAttributesOperationCompleted == null)) {
                this.GetAllAttributesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllAttributesOperationCompleted);
            }
            this.InvokeAsync("GetAllAttributes", new object[] {
                        token}, this.GetAllAttributesOperationCompleted, userState);
        }
        
        private void OnGetAllAttributesOperationCompleted(object arg) {
            if ((this.GetAllAttributesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllAttributesCompleted(this, new GetAllAttributesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CreateAttributeList", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateAttributeList(string token, string name, string description) {
            object[] results = this.Invoke("CreateAttributeList", new object[] {
                        token,
                        name,
                        description});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateAttributeList(string token, string name, string description, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateAttributeList", new object[] {
                        token,
                        name,
                        description}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndCreateAttributeList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void CreateAttributeListAsync(string token, string name, string description) {
            this.CreateAttributeListAsync(token, name, description, null);
        }
        
        /// <remarks/>
        public void CreateAttributeListAsync(string token, string name, string description, object userState) {
            if ((this.CreateAttributeListOperationCompleted == null)) {
                this.CreateAttributeListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAttributeListOperationCompleted);
            }
            this.InvokeAsync("CreateAttributeList", new object[] {
                        token,
                        name,
                        description}, this.CreateAttributeListOperationCompleted, userState);
        }
        
        private void OnCreateAttributeListOperationCompleted(object arg) {
            if ((this.CreateAttributeListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAttributeListCompleted(this, new CreateAttributeListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateAttributeList", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateAttributeList(string token, int picklistid, string newname, string newdescription) {
            this.Invoke("UpdateAttributeList", new object[] {
                        token,
                        picklistid,
                        newname,
                        newdescription});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateAttributeList(string token, int picklistid, string newname, string newdescription, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateAttributeList", new object[] {
                        token,
                        picklistid,
                        newname,
                        newdescription}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateAttributeList(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateAttributeListAsync(string token, int picklistid, string newname, string newdescription) {
            this.UpdateAttributeListAsync(token, picklistid, newname, newdescription, null);
        }
        
        /// <remarks/>
        public void UpdateAttributeListAsync(string token, int picklistid, string newname, string newdescription, object userState) {
            if ((this.UpdateAttributeListOperationCompleted == null)) {
                this.UpdateAttributeListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateAttributeListOperationCompleted);
            }
            this.InvokeAsync("UpdateAttributeList", new object[] {
                        token,
                        picklistid,
                        newname,
                        newdescription}, this.UpdateAttributeListOperationCompleted, userState);
        }
        
        private void OnUpdateAttributeListOperationCompleted(object arg) {
            if ((this.UpdateAttributeListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateAttributeListCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteAttributeList", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteAttributeList(string token, int picklistid) {
            this.Invoke("DeleteAttributeList", new object[] {
                        token,
                        picklistid});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteAttributeList(string token, int picklistid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAttributeList", new object[] {
                        token,
                        picklistid}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteAttributeList(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteAttributeListAsync(string token, int picklistid) {
            this.DeleteAttributeListAsync(token, picklistid, null);
        }
        
        /// <remarks/>
        public void DeleteAttributeListAsync(string token, int picklistid, object userState) {
            if ((this.DeleteAttributeListOperationCompleted == null)) {
                this.DeleteAttributeListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAttributeListOperationCompleted);
            }
            this.InvokeAsync("DeleteAttributeList", new object[] {
                        token,
                        picklistid}, this.DeleteAttributeListOperationCompleted, userState);
        }
        
        private void OnDeleteAttributeListOperationCompleted(object arg) {
            if ((this.DeleteAttributeListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAttributeListCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAttributeLists", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AttributeList[] GetAttributeLists(string token) {
            object[] results = this.Invoke("GetAttributeLists", new object[] {
                        token});
            return ((AttributeList[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAttributeLists(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttributeLists", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public AttributeList[] EndGetAttributeLists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AttributeList[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAttributeListsAsync(string token) {
            this.GetAttributeListsAsync(token, null);
        }
        
        /// <remarks/>
        public void GetAttributeListsAsync(string token, object userState) {
            if ((this.GetAttributeListsOperationCompleted == null)) {
                this.GetAttributeListsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttributeListsOperationCompleted);
            }
            this.InvokeAsync("GetAttributeLists", new object[] {
                        token}, this.GetAttributeListsOperationCompleted, userState);
        }
        
        private void OnGetAttributeListsOperationCompleted(object arg) {
            if ((this.GetAttributeListsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAttributeListsCompleted(this, new GetAttributeListsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AddAttributeListItem", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddAttributeListItem(string token, int picklistid, string value) {
            object[] results = this.Invoke("AddAttributeListItem", new object[] {
                        token,
                        picklistid,
                        value});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddAttributeListItem(string token, int picklistid, string value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAttributeListItem", new object[] {
                        token,
                        picklistid,
                        value}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndAddAttributeListItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void AddAttributeListItemAsync(string token, int picklistid, string value) {
            this.AddAttributeListItemAsync(token, picklistid, value, null);
        }
        
        /// <remarks/>
        public void AddAttributeListItemAsync(string token, int picklistid, string value, object userState) {
            if ((this.AddAttributeListItemOperationCompleted == null)) {
                this.AddAttributeListItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddAttributeListItemOperationCompleted);
            }
            this.InvokeAsync("AddAttributeListItem", new object[] {
                        token,
                        picklistid,
                        value}, this.AddAttributeListItemOperationCompleted, userState);
        }
        
        private void OnAddAttributeListItemOperationCompleted(object arg) {
            if ((this.AddAttributeListItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddAttributeListItemCompleted(this, new AddAttributeListItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateAttributeListItem", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateAttributeListItem(string token, int pickvalueid, string newvalue) {
            this.Invoke("UpdateAttributeListItem", new object[] {
                        token,
                        pickvalueid,
                        newvalue});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateAttributeListItem(string token, int pickvalueid, string newvalue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateAttributeListItem", new object[] {
                        token,
                        pickvalueid,
                        newvalue}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateAttributeListItem(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateAttributeListItemAsync(string token, int pickvalueid, string newvalue) {
            this.UpdateAttributeListItemAsync(token, pickvalueid, newvalue, null);
        }
        
        /// <remarks/>
        public void UpdateAttributeListItemAsync(string token, int pickvalueid, string newvalue, object userState) {
            if ((this.UpdateAttributeListItemOperationCompleted == null)) {
                this.UpdateAttributeListItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateAttributeListItemOperationCompleted);
            }
            this.InvokeAsync("UpdateAttributeListItem", new object[] {
                        token,
                        pickvalueid,
                        newvalue}, this.UpdateAttributeListItemOperationCompleted, userState);
        }
        
        private void OnUpdateAttributeListItemOperationCompleted(object arg) {
            if ((this.UpdateAttributeListItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateAttributeListItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteAttributeListItem", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteAttributeListItem(string token, int pickvalueid) {
            this.Invoke("DeleteAttributeListItem", new object[] {
                        token,
                        pickvalueid});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteAttributeListItem(string token, int pickvalueid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAttributeListItem", new object[] {
                        token,
                        pickvalueid}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteAttributeListItem(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteAttributeListItemAsync(string token, int pickvalueid) {
            this.DeleteAttributeListItemAsync(token, pickvalueid, null);
        }
        
        /// <remarks/>
        public void DeleteAttributeListItemAsync(string token, int pickvalueid, object userState) {
            if ((this.DeleteAttributeListItemOperationCompleted == null)) {
                this.DeleteAttributeListItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAttributeListItemOperationCompleted);
            }
            this.InvokeAsync("DeleteAttributeListItem", new object[] {
                        token,
                        pickvalueid}, this.DeleteAttributeListItemOperationCompleted, userState);
        }
        
        private void OnDeleteAttributeListItemOperationCompleted(object arg) {
            if ((this.DeleteAttributeListItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAttributeListItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAllAttributePickLists", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AttributePickList[] GetAllAttributePickLists(string token) {
            object[] results = this.Invoke("GetAllAttributePickLists", new object[] {
                        token});
            return ((AttributePickList[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllAttributePickLists(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllAttributePickLists", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public AttributePickList[] EndGetAllAttributePickLists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AttributePickList[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllAttributePickListsAsync(string token) {
            this.GetAllAttributePickListsAsync(token, null);
        }
        
        /// <remarks/>
        public void GetAllAttributePickListsAsync(string token, object userState) {
            if ((this.GetAllAttributePickListsOperationCompleted == null)) {
                this.GetAllAttributePickListsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllAttributePickListsOperationCompleted);
            }
            this.InvokeAsync("GetAllAttributePickLists", new object[] {
                        token}, this.GetAllAttributePickListsOperationCompleted, userState);
        }
        
        private void OnGetAllAttributePickListsOperationCompleted(object arg) {
            if ((this.GetAllAttributePickListsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllAttributePickListsCompleted(this, new GetAllAttributePickListsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetAttributeListValues", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AttributeListValue[] GetAttributeListValues(string token, int picklistid) {
            object[] results = this.Invoke("GetAttributeListValues", new object[] {
                        token,
                        picklistid});
            return ((AttributeListValue[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAttributeListValues(string token, int picklistid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttributeListValues", new object[] {
                        token,
                        picklistid}, callback, asyncState);
        }
        
        /// <remarks/>
        public AttributeListValue[] EndGetAttributeListValues(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AttributeListValue[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAttributeListValuesAsync(string token, int picklistid) {
            this.GetAttributeListValuesAsync(token, picklistid, null);
        }
        
        /// <remarks/>
        public void GetAttributeListValuesAsync(string token, int picklistid, object userState) {
            if ((this.GetAttributeListValuesOperationCompleted == null)) {
                this.GetAttributeListValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttributeListValuesOperationCompleted);
            }
            this.InvokeAsync("GetAttributeListValues", new object[] {
                        token,
                        picklistid}, this.GetAttributeListValuesOperationCompleted, userState);
        }
        
        private void OnGetAttributeListValuesOperationCompleted(object arg) {
            if ((this.GetAttributeListValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAttributeListValuesCompleted(this, new GetAttributeListValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/AssignPickList", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AssignPickList(string token, int pick_list_id, string attribute_unique_identifier) {
            this.Invoke("AssignPickList", new object[] {
                        token,
                        pick_list_id,
                        attribute_unique_identifier});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAssignPickList(string token, int pick_list_id, string attribute_unique_identifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AssignPickList", new object[] {
                        token,
                        pick_list_id,
                        attribute_unique_identifier}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndAssignPickList(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void AssignPickListAsync(string token, int pick_list_id, string attribute_unique_identifier) {
            this.AssignPickListAsync(token, pick_list_id, attribute_unique_identifier, null);
        }
        
        /// <remarks/>
        public void AssignPickListAsync(string token, int pick_list_id, string attribute_unique_identifier, object userState) {
            if ((this.AssignPickListOperationCompleted == null)) {
                this.AssignPickListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAssignPickListOperationCompleted);
            }
            this.InvokeAsync("AssignPickList", new object[] {
                        token,
                        pick_list_id,
                        attribute_unique_identifier}, this.AssignPickListOperationCompleted, userState);
        }
        
        private void OnAssignPickListOperationCompleted(object arg) {
            if ((this.AssignPickListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AssignPickListCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetAttributeListValueOrder", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetAttributeListValueOrder(string token, int value_id, int new_order) {
            this.Invoke("SetAttributeListValueOrder", new object[] {
                        token,
                        value_id,
                        new_order});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetAttributeListValueOrder(string token, int value_id, int new_order, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetAttributeListValueOrder", new object[] {
                        token,
                        value_id,
                        new_order}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetAttributeListValueOrder(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetAttributeListValueOrderAsync(string token, int value_id, int new_order) {
            this.SetAttributeListValueOrderAsync(token, value_id, new_order, null);
        }
        
        /// <remarks/>
        public void SetAttributeListValueOrderAsync(string token, int value_id, int new_order, object userState) {
            if ((this.SetAttributeListValueOrderOperationCompleted == null)) {
                this.SetAttributeListValueOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAttributeListValueOrderOperationCompleted);
            }
            this.InvokeAsync("SetAttributeListValueOrder", new object[] {
                        token,
                        value_id,
                        new_order}, this.SetAttributeListValueOrderOperationCompleted, userState);
        }
        
        private void OnSetAttributeListValueOrderOperationCompleted(object arg) {
            if ((this.SetAttributeListValueOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAttributeListValueOrderCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest hwr = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            hwr.KeepAlive = Settings.KEEPALIVE;
            hwr.ProtocolVersion = Settings.PROTOCOLVERSION;
            System.Net.ServicePointManager.DefaultConnectionLimit = Settings.MAXCONNECTIONS;
            return hwr;
        }
    }
}
