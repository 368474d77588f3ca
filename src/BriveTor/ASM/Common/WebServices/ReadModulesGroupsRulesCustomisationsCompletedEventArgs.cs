namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReadModulesGroupsRulesCustomisationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadModulesGroupsRulesCustomisationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RuleModule[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RuleModule[])(this.results[0]));
            }
        }
        
        /// <remarks/>
        public string hash {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
        
        /// <remarks/>
        public RuleGroup[] bolo_groups {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RuleGroup[])(this.results[2]));
            }
        }
        
        /// <remarks/>
        public Rule[] bolo_rules {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Rule[])(this.results[3]));
            }
        }
        
        /// <remarks/>
        public ReportCustomisation[] bolo_customisations {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReportCustomisation[])(this.results[4]));
            }
        }
        
        /// <remarks/>
        public Attribute1[] bolo_attributes {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Attribute1[])(this.results[5]));
            }
        }
    }
}
