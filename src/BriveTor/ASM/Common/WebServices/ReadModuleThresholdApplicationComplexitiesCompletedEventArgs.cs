namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReadModuleThresholdApplicationComplexitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadModuleThresholdApplicationComplexitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ApplicationComplexity[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ApplicationComplexity[])(this.results[0]));
            }
        }
        
        /// <remarks/>
        public Threshold[] thresholds {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Threshold[])(this.results[1]));
            }
        }
    }
}
