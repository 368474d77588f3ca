/*
 * Wraps a SOAP web service behind a client class whose methods each turn one typed call into one
 * HTTP request, and turn the reply back into a typed value. Every operation comes in three shapes
 * that reach the same endpoint: a blocking method, a Begin/End pair for the IAsyncResult pattern,
 * and an ...Async method whose outcome arrives through a matching Completed event. Each shape
 * packs its arguments into an object array in parameter order and hands it, with the operation
 * name, to the base protocol class. Where the operation returns something, the value is read from
 * slot 0 of the result array. All calls on one instance share its Url, and every outgoing request
 * passes through GetWebRequest, which applies connection settings taken from Settings.
 */
namespace BriveTor.ASM.Common.WebServices {
    /// <summary>
    /// Client proxy for one SOAP binding. The binding attribute fixes the binding name and XML
    /// namespace, and each per-method SoapDocumentMethod attribute below uses that same namespace
    /// for its request and response elements. DesignerCategory "code" keeps designers from opening
    /// the class as a component. DebuggerStepThrough makes the debugger step over these thin
    /// forwarding methods.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="ASMPlatformSoap", Namespace="http://vendor.example/ASM/")]
    public class ASMPlatform : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Completion callbacks, one per operation. Each is created on the first ...Async call for
        /// its operation and then reused by later calls. The base class runs it on the
        /// synchronization context captured when the call started, so a handler started from a UI
        /// thread runs back on that thread.
        /// </summary>
        private System.Threading.SendOrPostCallback ReadLicenseInfoOperationCompleted;
        
        /// <summary>
        /// Used only by CreateDeprecatedTablesAsync. That operation returns nothing, so its handler
        /// can report only the error, the cancel flag and the user state.
        /// </summary>
        private System.Threading.SendOrPostCallback CreateDeprecatedTablesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadLoadedSnapshotsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadLoadedOSImagesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadDeprecatedOSMappingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateDeprecatedOSMappingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadDatabaseNameOperationCompleted;
        
        /// <summary>
        /// Used by PerformMaintenanceAsync. It is kept separate from
        /// PerformMaintenanceFromQueueOperationCompleted because each callback raises a different
        /// event with different args.
        /// </summary>
        private System.Threading.SendOrPostCallback PerformMaintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback PerformMaintenanceFromQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteLoadedImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback RenameLoadedImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetImageConfigurationProfilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetImageConfigurationForModuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateProfileWithDefaultsOperationCompleted;
        
        /// <summary>
        /// Last of the lazily built callbacks. It follows the same null-check-then-create pattern
        /// as the others in SaveImageConfigurationProfileAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback SaveImageConfigurationProfileOperationCompleted;

        /// <summary>
        /// Starts with a fixed default endpoint. To target another host, assign Url after
        /// construction and before the first call, because each request reads Url when it is built.
        /// </summary>
        public ASMPlatform() {
            this.Url = "http://localhost/ASM/ASMPlatform.asmx";
        }

        /// <summary>
        /// Raised once for each ReadLicenseInfoAsync call, whether the call succeeded, failed or
        /// was cancelled. Handlers should check Error and Cancelled before using the result. If no
        /// handler is attached, the outcome is discarded.
        /// </summary>
        public event ReadLicenseInfoCompletedEventHandler ReadLicenseInfoCompleted;
        
        /// <summary>
        /// Carries no result, only plain AsyncCompletedEventArgs, because the operation is void.
        /// </summary>
        public event CreateDeprecatedTablesCompletedEventHandler CreateDeprecatedTablesCompleted;
        
        public event ReadLoadedSnapshotsCompletedEventHandler ReadLoadedSnapshotsCompleted;
        
        public event ReadLoadedOSImagesCompletedEventHandler ReadLoadedOSImagesCompleted;
        
        public event ReadDeprecatedOSMappingsCompletedEventHandler ReadDeprecatedOSMappingsCompleted;
        
        public event UpdateDeprecatedOSMappingsCompletedEventHandler UpdateDeprecatedOSMappingsCompleted;
        
        public event ReadDatabaseNameCompletedEventHandler ReadDatabaseNameCompleted;
        
        /// <summary>
        /// Fires for PerformMaintenanceAsync only. Calls made through the blocking or Begin/End
        /// forms never raise these events.
        /// </summary>
        public event PerformMaintenanceCompletedEventHandler PerformMaintenanceCompleted;
        
        /// <summary>
        /// Its args wrap a result that can be null, as the blocking PerformMaintenanceFromQueue
        /// shows. Handlers must expect a missing value.
        /// </summary>
        public event PerformMaintenanceFromQueueCompletedEventHandler PerformMaintenanceFromQueueCompleted;
        
        public event DeleteLoadedImageCompletedEventHandler DeleteLoadedImageCompleted;
        
        public event RenameLoadedImageCompletedEventHandler RenameLoadedImageCompleted;
        
        public event GetImageConfigurationProfilesCompletedEventHandler GetImageConfigurationProfilesCompleted;
        
        public event GetImageConfigurationForModuleCompletedEventHandler GetImageConfigurationForModuleCompleted;
        
        public event UpdateProfileWithDefaultsCompletedEventHandler UpdateProfileWithDefaultsCompleted;
        
        /// <summary>
        /// Fires for SaveImageConfigurationProfileAsync. The args carry the service's bool reply in
        /// their Results array.
        /// </summary>
        public event SaveImageConfigurationProfileCompletedEventHandler SaveImageConfigurationProfileCompleted;

        /// <summary>
        /// The first attribute argument is the SOAPAction header value. Literal use with Wrapped
        /// style means the request body is one element named after the operation, holding one child
        /// element per parameter. The response is wrapped the same way.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadLicenseInfo", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Platform ReadLicenseInfo(string token) {
            // The name passed to Invoke must equal this method's own name, because the base class
            // finds the serialization metadata by that name. That metadata is built from this
            // method's attributes and signature. Invoke blocks until the reply arrives. A SOAP
            // fault surfaces as SoapException and an HTTP failure as WebException.
            object[] results = this.Invoke("ReadLicenseInfo", new object[] {
                        token});
            // Slot 0 holds the deserialized return value, already built as the type in the
            // signature, so the cast only retypes the reference.
            return ((Platform)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request and returns at once. The callback runs when the reply is in, on
        /// a thread chosen by the runtime rather than the caller's context. asyncState comes back
        /// as IAsyncResult.AsyncState.
        /// </summary>
        public global::System.IAsyncResult BeginReadLicenseInfo(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadLicenseInfo", new object[] {
                        token}, callback, asyncState);
        }
        
        public Platform EndReadLicenseInfo(global::System.IAsyncResult asyncResult) {
            // EndInvoke waits if the call has not finished yet. It then rethrows any error from
            // the call, so failures of a Begin call appear here rather than in Begin. Each Begin
            // needs exactly one matching End with its IAsyncResult.
            object[] results = this.EndInvoke(asyncResult);
            return ((Platform)(results[0]));
        }
        
        /// <summary>
        /// Passes a null user state. Only one such call per client can then be told apart for
        /// CancelAsync or matched in the Completed event.
        /// </summary>
        public void ReadLicenseInfoAsync(string token) {
            this.ReadLicenseInfoAsync(token, null);
        }
        
        /// <summary>
        /// Event-based form. userState is returned in the Completed event and is the key that
        /// CancelAsync uses. Each call still pending therefore needs a distinct value, and the base
        /// class rejects a new call that reuses the state of one still in flight.
        /// </summary>
        public void ReadLicenseInfoAsync(string token, object userState) {
            // The callback is built on first use and cached in the field, so repeated calls reuse
            // one delegate instead of allocating a new one each time.
            if ((this.ReadLicenseInfoOperationCompleted == null)) {
                this.ReadLicenseInfoOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnReadLicenseInfoOperationCompleted);
            }
            // InvokeAsync returns immediately. When the call ends, the base class posts the cached
            // callback with an InvokeCompletedEventArgs holding the results, the error, the cancel
            // flag and the user state.
            this.InvokeAsync("ReadLicenseInfo", new object[] {
                        token}, this.ReadLicenseInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured synchronization context. If nobody has subscribed, the outcome,
        /// including any error, is dropped without notice.
        /// </summary>
        private void OnReadLicenseInfoOperationCompleted(object arg) {
            if ((this.ReadLicenseInfoCompleted != null)) {
                // The base class passes an InvokeCompletedEventArgs as the argument, so the cast
                // matches what arrives here.
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array is handed over whole, together with the error, cancel flag
                // and user state. The typed args class is what exposes the result to the handler.
                this.ReadLicenseInfoCompleted(this, new ReadLicenseInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same namespace and style as the other operations. The difference is that the response
        /// wrapper carries no return element.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/CreateDeprecatedTables", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateDeprecatedTables(string token) {
            // Void operation, so the result array is ignored. The call still blocks until the
            // service answers and still throws if the service returns a fault.
            this.Invoke("CreateDeprecatedTables", new object[] {
                        token});
        }
        
        public global::System.IAsyncResult BeginCreateDeprecatedTables(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDeprecatedTables", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <summary>
        /// End must still be called even though there is no result, because it is where a failure
        /// of the Begin call is rethrown.
        /// </summary>
        public void EndCreateDeprecatedTables(global::System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void CreateDeprecatedTablesAsync(string token) {
            this.CreateDeprecatedTablesAsync(token, null);
        }
        
        public void CreateDeprecatedTablesAsync(string token, object userState) {
            if ((this.CreateDeprecatedTablesOperationCompleted == null)) {
                this.CreateDeprecatedTablesOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnCreateDeprecatedTablesOperationCompleted);
            }
            this.InvokeAsync("CreateDeprecatedTables", new object[] {
                        token}, this.CreateDeprecatedTablesOperationCompleted, userState);
        }
        
        private void OnCreateDeprecatedTablesOperationCompleted(object arg) {
            if ((this.CreateDeprecatedTablesCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // With no result to carry, plain AsyncCompletedEventArgs is enough. The handler
                // sees only Error, Cancelled and UserState.
                this.CreateDeprecatedTablesCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadLoadedSnapshots", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OSSnapshot[] ReadLoadedSnapshots(string token) {
            object[] results = this.Invoke("ReadLoadedSnapshots", new object[] {
                        token});
            // An array return is deserialized into a typed array. XmlSerializer gives null when
            // the element is absent and an empty array when it is present with no items, so
            // callers should test for both.
            return ((OSSnapshot[])(results[0]));
        }
        
        public global::System.IAsyncResult BeginReadLoadedSnapshots(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadLoadedSnapshots", new object[] {
                        token}, callback, asyncState);
        }
        
        public OSSnapshot[] EndReadLoadedSnapshots(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OSSnapshot[])(results[0]));
        }
        
        public void ReadLoadedSnapshotsAsync(string token) {
            this.ReadLoadedSnapshotsAsync(token, null);
        }
        
        /// <summary>
        /// Same pattern as ReadLicenseInfoAsync. The cached delegate here points at
        /// OnReadLoadedSnapshotsOperationCompleted, so the two operations never share a completion
        /// path.
        /// </summary>
        public void ReadLoadedSnapshotsAsync(string token, object userState) {
            if ((this.ReadLoadedSnapshotsOperationCompleted == null)) {
                this.ReadLoadedSnapshotsOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnReadLoadedSnapshotsOperationCompleted);
            }
            this.InvokeAsync("ReadLoadedSnapshots", new object[] {
                        token}, this.ReadLoadedSnapshotsOperationCompleted, userState);
        }
        
        private void OnReadLoadedSnapshotsOperationCompleted(object arg) {
            if ((this.ReadLoadedSnapshotsCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is forwarded unconverted. Turning slot 0 into an OSSnapshot array is
                // left to the typed args.
                this.ReadLoadedSnapshotsCompleted(this, new ReadLoadedSnapshotsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadLoadedOSImages", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OSImageItem[] ReadLoadedOSImages(string token) {
            object[] results = this.Invoke("ReadLoadedOSImages", new object[] {
                        token});
            // Deserialized into OSImageItem elements. The same null-versus-empty distinction
            // applies as for ReadLoadedSnapshots.
            return ((OSImageItem[])(results[0]));
        }
        
        public global::System.IAsyncResult BeginReadLoadedOSImages(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadLoadedOSImages", new object[] {
                        token}, callback, asyncState);
        }
        
        public OSImageItem[] EndReadLoadedOSImages(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((OSImageItem[])(results[0]));
        }
        
        public void ReadLoadedOSImagesAsync(string token) {
            this.ReadLoadedOSImagesAsync(token, null);
        }
        
        public void ReadLoadedOSImagesAsync(string token, object userState) {
            if ((this.ReadLoadedOSImagesOperationCompleted == null)) {
                this.ReadLoadedOSImagesOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnReadLoadedOSImagesOperationCompleted);
            }
            this.InvokeAsync("ReadLoadedOSImages", new object[] {
                        token}, this.ReadLoadedOSImagesOperationCompleted, userState);
        }
        
        private void OnReadLoadedOSImagesOperationCompleted(object arg) {
            if ((this.ReadLoadedOSImagesCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadLoadedOSImagesCompleted(this, new ReadLoadedOSImagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadDeprecatedOSMappings", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DeprecatedMappingItem[] ReadDeprecatedOSMappings(string token) {
            object[] results = this.Invoke("ReadDeprecatedOSMappings", new object[] {
                        token});
            // The mappings are returned as an array of DeprecatedMappingItem.
            // UpdateDeprecatedOSMappings accepts the same type when the array is sent back.
            return ((DeprecatedMappingItem[])(results[0]));
        }
        
        public global::System.IAsyncResult BeginReadDeprecatedOSMappings(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDeprecatedOSMappings", new object[] {
                        token}, callback, asyncState);
        }
        
        public DeprecatedMappingItem[] EndReadDeprecatedOSMappings(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeprecatedMappingItem[])(results[0]));
        }
        
        /// <summary>
        /// Convenience overload. A null userState means this call cannot be cancelled apart from
        /// another null-state call.
        /// </summary>
        public void ReadDeprecatedOSMappingsAsync(string token) {
            this.ReadDeprecatedOSMappingsAsync(token, null);
        }
        
        public void ReadDeprecatedOSMappingsAsync(string token, object userState) {
            if ((this.ReadDeprecatedOSMappingsOperationCompleted == null)) {
                this.ReadDeprecatedOSMappingsOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnReadDeprecatedOSMappingsOperationCompleted);
            }
            this.InvokeAsync("ReadDeprecatedOSMappings", new object[] {
                        token}, this.ReadDeprecatedOSMappingsOperationCompleted, userState);
        }
        
        private void OnReadDeprecatedOSMappingsOperationCompleted(object arg) {
            if ((this.ReadDeprecatedOSMappingsCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDeprecatedOSMappingsCompleted(this, new ReadDeprecatedOSMappingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void operation with two parameters. Both the order and the names matter, because wrapped
        /// style sends each parameter as a child element named after it.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateDeprecatedOSMappings", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDeprecatedOSMappings(string token, DeprecatedMappingItem[] newmappings) {
            // The token goes in slot 0 and the array in slot 1, matching the signature. The
            // serializer maps slot i to parameter i, so swapping them here would mis-send both.
            this.Invoke("UpdateDeprecatedOSMappings", new object[] {
                        token,
                        newmappings});
        }
        
        public global::System.IAsyncResult BeginUpdateDeprecatedOSMappings(string token, DeprecatedMappingItem[] newmappings, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateDeprecatedOSMappings", new object[] {
                        token,
                        newmappings}, callback, asyncState);
        }
        
        public void EndUpdateDeprecatedOSMappings(global::System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Forwards with a null user state. The array reference is stored in the argument array and
        /// only serialized when the request is written, so changing it before the call goes out
        /// could change what is sent.
        /// </summary>
        public void UpdateDeprecatedOSMappingsAsync(string token, DeprecatedMappingItem[] newmappings) {
            this.UpdateDeprecatedOSMappingsAsync(token, newmappings, null);
        }
        
        public void UpdateDeprecatedOSMappingsAsync(string token, DeprecatedMappingItem[] newmappings, object userState) {
            if ((this.UpdateDeprecatedOSMappingsOperationCompleted == null)) {
                this.UpdateDeprecatedOSMappingsOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnUpdateDeprecatedOSMappingsOperationCompleted);
            }
            this.InvokeAsync("UpdateDeprecatedOSMappings", new object[] {
                        token,
                        newmappings}, this.UpdateDeprecatedOSMappingsOperationCompleted, userState);
        }
        
        private void OnUpdateDeprecatedOSMappingsOperationCompleted(object arg) {
            if ((this.UpdateDeprecatedOSMappingsCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Void operation, so the handler gets AsyncCompletedEventArgs with no result, the
                // same as CreateDeprecatedTables.
                this.UpdateDeprecatedOSMappingsCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/ReadDatabaseName", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReadDatabaseName(string token) {
            object[] results = this.Invoke("ReadDatabaseName", new object[] {
                        token});
            // A string return needs no unboxing. An absent or nil return element yields null.
            return ((string)(results[0]));
        }
        
        public global::System.IAsyncResult BeginReadDatabaseName(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadDatabaseName", new object[] {
                        token}, callback, asyncState);
        }
        
        public string EndReadDatabaseName(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void ReadDatabaseNameAsync(string token) {
            this.ReadDatabaseNameAsync(token, null);
        }
        
        public void ReadDatabaseNameAsync(string token, object userState) {
            if ((this.ReadDatabaseNameOperationCompleted == null)) {
                this.ReadDatabaseNameOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnReadDatabaseNameOperationCompleted);
            }
            this.InvokeAsync("ReadDatabaseName", new object[] {
                        token}, this.ReadDatabaseNameOperationCompleted, userState);
        }
        
        private void OnReadDatabaseNameOperationCompleted(object arg) {
            if ((this.ReadDatabaseNameCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadDatabaseNameCompleted(this, new ReadDatabaseNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/PerformMaintenance", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int PerformMaintenance(string token) {
            // The int result comes back boxed in slot 0.
            object[] results = this.Invoke("PerformMaintenance", new object[] {
                        token});
            // The value is unboxed directly to int. This operation's return element is not marked
            // nillable, unlike PerformMaintenanceFromQueue below.
            return ((int)(results[0]));
        }
        
        public global::System.IAsyncResult BeginPerformMaintenance(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PerformMaintenance", new object[] {
                        token}, callback, asyncState);
        }
        
        public int EndPerformMaintenance(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        public void PerformMaintenanceAsync(string token) {
            this.PerformMaintenanceAsync(token, null);
        }
        
        public void PerformMaintenanceAsync(string token, object userState) {
            if ((this.PerformMaintenanceOperationCompleted == null)) {
                this.PerformMaintenanceOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnPerformMaintenanceOperationCompleted);
            }
            this.InvokeAsync("PerformMaintenance", new object[] {
                        token}, this.PerformMaintenanceOperationCompleted, userState);
        }
        
        private void OnPerformMaintenanceOperationCompleted(object arg) {
            if ((this.PerformMaintenanceCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PerformMaintenanceCompleted(this, new PerformMaintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/PerformMaintenanceFromQueue", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PerformMaintenanceFromQueue(string token, int queued_item_id) {
            // queued_item_id is boxed as an int into slot 1 and sent as a child element named
            // after the parameter.
            object[] results = this.Invoke("PerformMaintenanceFromQueue", new object[] {
                        token,
                        queued_item_id});
            // Casting a null object to int? gives a null value rather than throwing, so callers
            // must check HasValue. For example, a nil reply yields null and a reply of 5 yields 5.
            return ((System.Nullable<int>)(results[0]));
        }
        
        public global::System.IAsyncResult BeginPerformMaintenanceFromQueue(string token, int queued_item_id, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PerformMaintenanceFromQueue", new object[] {
                        token,
                        queued_item_id}, callback, asyncState);
        }
        
        public System.Nullable<int> EndPerformMaintenanceFromQueue(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same nullable handling as the blocking form. A nil reply surfaces here as null
            // rather than as an exception.
            return ((System.Nullable<int>)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void PerformMaintenanceFromQueueAsync(string token, int queued_item_id) {
            this.PerformMaintenanceFromQueueAsync(token, queued_item_id, null);
        }
        
        public void PerformMaintenanceFromQueueAsync(string token, int queued_item_id, object userState) {
            if ((this.PerformMaintenanceFromQueueOperationCompleted == null)) {
                this.PerformMaintenanceFromQueueOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnPerformMaintenanceFromQueueOperationCompleted);
            }
            this.InvokeAsync("PerformMaintenanceFromQueue", new object[] {
                        token,
                        queued_item_id}, this.PerformMaintenanceFromQueueOperationCompleted, userState);
        }
        
        private void OnPerformMaintenanceFromQueueOperationCompleted(object arg) {
            if ((this.PerformMaintenanceFromQueueCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PerformMaintenanceFromQueueCompleted(this, new PerformMaintenanceFromQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/DeleteLoadedImage", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLoadedImage(string token, int image_id) {
            // image_id travels as a child element named after the parameter. Renaming the C#
            // parameter would therefore change the element name the service receives.
            this.Invoke("DeleteLoadedImage", new object[] {
                        token,
                        image_id});
        }
        
        public global::System.IAsyncResult BeginDeleteLoadedImage(string token, int image_id, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteLoadedImage", new object[] {
                        token,
                        image_id}, callback, asyncState);
        }
        
        public void EndDeleteLoadedImage(global::System.IAsyncResult asyncResult) {
            // Even with nothing to return, this rethrows any fault from BeginDeleteLoadedImage.
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteLoadedImageAsync(string token, int image_id) {
            this.DeleteLoadedImageAsync(token, image_id, null);
        }
        
        public void DeleteLoadedImageAsync(string token, int image_id, object userState) {
            if ((this.DeleteLoadedImageOperationCompleted == null)) {
                this.DeleteLoadedImageOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnDeleteLoadedImageOperationCompleted);
            }
            this.InvokeAsync("DeleteLoadedImage", new object[] {
                        token,
                        image_id}, this.DeleteLoadedImageOperationCompleted, userState);
        }
        
        private void OnDeleteLoadedImageOperationCompleted(object arg) {
            if ((this.DeleteLoadedImageCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteLoadedImageCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/RenameLoadedImage", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RenameLoadedImage(string token, int image_id, string newname, string newdescription) {
            // Four arguments in signature order. Swapping newname and newdescription in this array
            // would send each value under the other's element.
            this.Invoke("RenameLoadedImage", new object[] {
                        token,
                        image_id,
                        newname,
                        newdescription});
        }
        
        public global::System.IAsyncResult BeginRenameLoadedImage(string token, int image_id, string newname, string newdescription, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RenameLoadedImage", new object[] {
                        token,
                        image_id,
                        newname,
                        newdescription}, callback, asyncState);
        }
        
        public void EndRenameLoadedImage(global::System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Passes all four values plus a null user state to the full overload.
        /// </summary>
        public void RenameLoadedImageAsync(string token, int image_id, string newname, string newdescription) {
            this.RenameLoadedImageAsync(token, image_id, newname, newdescription, null);
        }
        
        public void RenameLoadedImageAsync(string token, int image_id, string newname, string newdescription, object userState) {
            if ((this.RenameLoadedImageOperationCompleted == null)) {
                this.RenameLoadedImageOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnRenameLoadedImageOperationCompleted);
            }
            this.InvokeAsync("RenameLoadedImage", new object[] {
                        token,
                        image_id,
                        newname,
                        newdescription}, this.RenameLoadedImageOperationCompleted, userState);
        }
        
        private void OnRenameLoadedImageOperationCompleted(object arg) {
            if ((this.RenameLoadedImageCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Void operation, reported through plain AsyncCompletedEventArgs.
                this.RenameLoadedImageCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetImageConfigurationProfiles", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ImageConfigurationProfile[] GetImageConfigurationProfiles(string token) {
            object[] results = this.Invoke("GetImageConfigurationProfiles", new object[] {
                        token});
            // Returns the full list of profiles as an array. One of these can be passed back to
            // UpdateProfileWithDefaults or SaveImageConfigurationProfile.
            return ((ImageConfigurationProfile[])(results[0]));
        }
        
        public global::System.IAsyncResult BeginGetImageConfigurationProfiles(string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetImageConfigurationProfiles", new object[] {
                        token}, callback, asyncState);
        }
        
        public ImageConfigurationProfile[] EndGetImageConfigurationProfiles(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ImageConfigurationProfile[])(results[0]));
        }
        
        public void GetImageConfigurationProfilesAsync(string token) {
            this.GetImageConfigurationProfilesAsync(token, null);
        }
        
        public void GetImageConfigurationProfilesAsync(string token, object userState) {
            if ((this.GetImageConfigurationProfilesOperationCompleted == null)) {
                this.GetImageConfigurationProfilesOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnGetImageConfigurationProfilesOperationCompleted);
            }
            this.InvokeAsync("GetImageConfigurationProfiles", new object[] {
                        token}, this.GetImageConfigurationProfilesOperationCompleted, userState);
        }
        
        private void OnGetImageConfigurationProfilesOperationCompleted(object arg) {
            if ((this.GetImageConfigurationProfilesCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetImageConfigurationProfilesCompleted(this, new GetImageConfigurationProfilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/GetImageConfigurationForModule", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ModuleImageConfiguration GetImageConfigurationForModule(string token, string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots) {
            // All five slots are required, in signature order. The two bools are boxed and sent as
            // boolean child elements.
            object[] results = this.Invoke("GetImageConfigurationForModule", new object[] {
                        token,
                        profile,
                        mod_identifier,
                        get_images,
                        use_loaded_snapshots});
            // A single object return, deserialized into a new ModuleImageConfiguration built from
            // the reply.
            return ((ModuleImageConfiguration)(results[0]));
        }
        
        public global::System.IAsyncResult BeginGetImageConfigurationForModule(string token, string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetImageConfigurationForModule", new object[] {
                        token,
                        profile,
                        mod_identifier,
                        get_images,
                        use_loaded_snapshots}, callback, asyncState);
        }
        
        public ModuleImageConfiguration EndGetImageConfigurationForModule(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ModuleImageConfiguration)(results[0]));
        }
        
        /// <summary>
        /// Forwards the five operation arguments with a null user state.
        /// </summary>
        public void GetImageConfigurationForModuleAsync(string token, string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots) {
            this.GetImageConfigurationForModuleAsync(token, profile, mod_identifier, get_images, use_loaded_snapshots, null);
        }
        
        public void GetImageConfigurationForModuleAsync(string token, string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots, object userState) {
            if ((this.GetImageConfigurationForModuleOperationCompleted == null)) {
                this.GetImageConfigurationForModuleOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnGetImageConfigurationForModuleOperationCompleted);
            }
            this.InvokeAsync("GetImageConfigurationForModule", new object[] {
                        token,
                        profile,
                        mod_identifier,
                        get_images,
                        use_loaded_snapshots}, this.GetImageConfigurationForModuleOperationCompleted, userState);
        }
        
        private void OnGetImageConfigurationForModuleOperationCompleted(object arg) {
            if ((this.GetImageConfigurationForModuleCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only the Results array is passed on. Converting it to ModuleImageConfiguration
                // is left to the typed args.
                this.GetImageConfigurationForModuleCompleted(this, new GetImageConfigurationForModuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/UpdateProfileWithDefaults", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ImageConfigurationProfile UpdateProfileWithDefaults(string token, ImageConfigurationProfile profileToUpdate) {
            // The profile is serialized into the request, and a new object is deserialized from
            // the reply. The returned profile is therefore a separate instance from
            // profileToUpdate, and any values the service sets appear only in the return value.
            object[] results = this.Invoke("UpdateProfileWithDefaults", new object[] {
                        token,
                        profileToUpdate});
            return ((ImageConfigurationProfile)(results[0]));
        }
        
        public global::System.IAsyncResult BeginUpdateProfileWithDefaults(string token, ImageConfigurationProfile profileToUpdate, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateProfileWithDefaults", new object[] {
                        token,
                        profileToUpdate}, callback, asyncState);
        }
        
        public ImageConfigurationProfile EndUpdateProfileWithDefaults(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The returned instance is likewise a fresh object, not profileToUpdate.
            return ((ImageConfigurationProfile)(results[0]));
        }
        
        public void UpdateProfileWithDefaultsAsync(string token, ImageConfigurationProfile profileToUpdate) {
            this.UpdateProfileWithDefaultsAsync(token, profileToUpdate, null);
        }
        
        public void UpdateProfileWithDefaultsAsync(string token, ImageConfigurationProfile profileToUpdate, object userState) {
            if ((this.UpdateProfileWithDefaultsOperationCompleted == null)) {
                this.UpdateProfileWithDefaultsOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnUpdateProfileWithDefaultsOperationCompleted);
            }
            this.InvokeAsync("UpdateProfileWithDefaults", new object[] {
                        token,
                        profileToUpdate}, this.UpdateProfileWithDefaultsOperationCompleted, userState);
        }
        
        private void OnUpdateProfileWithDefaultsOperationCompleted(object arg) {
            if ((this.UpdateProfileWithDefaultsCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateProfileWithDefaultsCompleted(this, new UpdateProfileWithDefaultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Here the profile comes before the token, unlike every other operation in this class.
        /// Call sites that pass arguments by position must not assume the token comes first.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/ASM/SaveImageConfigurationProfile", RequestNamespace="http://vendor.example/ASM/", ResponseNamespace="http://vendor.example/ASM/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SaveImageConfigurationProfile(ImageConfigurationProfile changedProfile, string token) {
            // The slot order follows this method's signature, with the profile in slot 0 and the
            // token in slot 1.
            object[] results = this.Invoke("SaveImageConfigurationProfile", new object[] {
                        changedProfile,
                        token});
            // The bool result is unboxed from slot 0.
            return ((bool)(results[0]));
        }
        
        public global::System.IAsyncResult BeginSaveImageConfigurationProfile(ImageConfigurationProfile changedProfile, string token, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveImageConfigurationProfile", new object[] {
                        changedProfile,
                        token}, callback, asyncState);
        }
        
        public bool EndSaveImageConfigurationProfile(global::System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the same bool after EndInvoke has rethrown any failure.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Keeps the profile-then-token order and adds a null user state.
        /// </summary>
        public void SaveImageConfigurationProfileAsync(ImageConfigurationProfile changedProfile, string token) {
            this.SaveImageConfigurationProfileAsync(changedProfile, token, null);
        }
        
        public void SaveImageConfigurationProfileAsync(ImageConfigurationProfile changedProfile, string token, object userState) {
            if ((this.SaveImageConfigurationProfileOperationCompleted == null)) {
                this.SaveImageConfigurationProfileOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnSaveImageConfigurationProfileOperationCompleted);
            }
            this.InvokeAsync("SaveImageConfigurationProfile", new object[] {
                        changedProfile,
                        token}, this.SaveImageConfigurationProfileOperationCompleted, userState);
        }
        
        private void OnSaveImageConfigurationProfileOperationCompleted(object arg) {
            if ((this.SaveImageConfigurationProfileCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The bool reply stays inside Results, and the typed args expose it to the
                // handler.
                this.SaveImageConfigurationProfileCompleted(this, new SaveImageConfigurationProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The base CancelAsync is protected, and this public method only forwards to it so callers
        /// can cancel by the userState they supplied. Only calls started through the ...Async
        /// methods are keyed by user state, so this reaches those calls alone.
        /// </summary>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        /// <summary>
        /// Gets a WebRequest configured with the connection settings
        /// (keep-alive, protocol version and connection limit).
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            // The base class creates the request from the URI. The cast assumes an http or https
            // Url: any other scheme yields a different WebRequest type, and the cast would then
            // throw InvalidCastException.
            System.Net.HttpWebRequest request = ((System.Net.HttpWebRequest)(base.GetWebRequest(uri)));
            // This method runs for every outgoing call, whether blocking, Begin/End or ...Async.
            // The same keep-alive and protocol version therefore apply to all operations of this
            // client.
            request.KeepAlive = Settings.KEEPALIVE;
            request.ProtocolVersion = Settings.PROTOCOLVERSION;
            // DefaultConnectionLimit is a process-wide static. This line changes the limit for
            // every HTTP client in the process, not only this proxy, and it is reassigned on each
            // request. The new limit applies to ServicePoint objects created after the assignment;
            // one already made for a host keeps the limit it had.
            System.Net.ServicePointManager.DefaultConnectionLimit = Settings.MAXCONNECTIONS;
            return request;
        }
    }
}
