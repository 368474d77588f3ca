namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/ASM/")]
    public partial class Platform {
        
        private bool trialLicenseField;
        
        private bool enterpriseLicensedField;
        
        private System.DateTime subscriptionAdvantageDateField;
        
        private string[] platinumEntitlementsField;
        
        /// <remarks/>
        public bool TrialLicense {
            get {
                return this.trialLicenseField;
            }
            set {
                this.trialLicenseField = value;
            }
        }
        
        /// <remarks/>
        public bool EnterpriseLicensed {
            get {
                return this.enterpriseLicensedField;
            }
            set {
                this.enterpriseLicensedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime SubscriptionAdvantageDate {
            get {
                return this.subscriptionAdvantageDateField;
            }
            set {
                this.subscriptionAdvantageDateField = value;
            }
        }
        
        /// <remarks/>
        public string[] PlatinumEntitlements {
            get {
                return this.platinumEntitlementsField;
            }
            set {
                this.platinumEntitlementsField = value;
            }
        }
    }
}
